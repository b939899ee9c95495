namespace Common
{
    /// <summary>
    /// Repeat cycle of a schedule.
    /// </summary>
    public enum RepeatCycle
    {
        None = 0,
        Once = 1,
        ASAP = 2,
        Daily = 3,
        Weekly = 4,
        Biweekly = 5,
        Monthly = 6
    }
}

namespace Common
{
    /// <summary>
    /// Task list filter of the user interface.
    /// </summary>
    public enum TaskStateFilter
    {
        Unknown = 0,
        Scheduled = 1,
        Running = 2,
        Failed = 3,
        Canceled = 4
    }
}

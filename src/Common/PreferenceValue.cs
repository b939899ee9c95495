namespace Common
{
    /// <summary>
    /// Value of a user preference (stored by name).
    /// </summary>
    public enum PreferenceValue
    {
        TwelveHour = 0,
        TwentyFourHour = 1
    }
}

namespace Common
{
    /// <summary>
    /// A user preference (UserPreferences table, stored by name).
    /// </summary>
    public enum PreferenceName
    {
        TimeFormat = 0
    }
}

namespace Common
{
    /// <summary>
    /// Result of verifying settings.
    /// </summary>
    public enum SettingStatus
    {
        Successful = 0,
        Failed = 1
    }
}

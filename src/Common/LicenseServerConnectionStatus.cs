namespace Common
{
    /// <summary>
    /// Result of talking to the licence server.
    /// </summary>
    public enum LicenseServerConnectionStatus
    {
        Ok = 0,
        Error = 1,
        NotEnoughLicenses = 2
    }
}

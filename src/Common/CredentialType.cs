namespace Common
{
    /// <summary>
    /// Which credentials are used for a device.
    /// </summary>
    public enum CredentialType
    {
        Unknown = 0,
        Default = 1,
        Global = 2,
        NoCredentials = 3,
        NONE = NoCredentials,
        USER_PASS = 4
    }
}

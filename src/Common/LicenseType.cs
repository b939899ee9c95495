namespace Common
{
    /// <summary>
    /// Kind of device licence.
    /// </summary>
    public enum LicenseType
    {
        Demo = 0,
        LimitedPolicy = 1,
        AllSecuritySettings = 2,
        CMPS = 3
    }
}

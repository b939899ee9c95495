namespace TrustedPlatformManagement
{
    /// <summary>
    /// Which firmware index web site a stored index came from (setting PRINTER_FW_URL or
    /// JD_FW_URL).
    /// </summary>
    public enum FirmwareIndexLocationType
    {
        HPWEBSITE = 0,
        JDHPWEBSITE = 1
    }
}

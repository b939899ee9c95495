namespace TrustedPlatformManagement
{
    /// <summary>
    /// A firmware record that stands for no image yet: the firmware check uses it to reach the
    /// firmware table (look-ups, deleting and saving a list of images).
    /// </summary>
    public class UnknownFirmwareInfo : FirmwareInfo
    {
    }
}

namespace Common
{
    /// <summary>
    /// Kind of firmware index.
    /// </summary>
    public enum FirmwareType
    {
        DEVICE_FIRMWARE = 0,
        JETDIRECT_FIRMWARE = 1
    }
}

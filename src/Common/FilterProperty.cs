namespace Common
{
    /// <summary>
    /// Device property a group filter constraint tests.
    /// </summary>
    public enum FilterProperty
    {
        DEVICE_STATUS = 0,
        DeviceStatus = DEVICE_STATUS,
        IP_ADDRESS = 1,
        GROUP_NAME = 2,
        HAS_CHILD_DEVICES = 3,
        HOST_NAME = 4,
        MODEL = 5,
        DEVICE_NAME = 6,
        DEVICE_ENABLED = 7,
        MODEL_TYPE = 8,
        VENDOR_TYPE = 9
    }
}

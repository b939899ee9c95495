namespace Common
{
    /// <summary>
    /// Name of the DeviceVO property a group filter constraint reads (used through
    /// reflection, so the names are property names).
    /// </summary>
    public enum FilterPropertyInternalName
    {
        DeviceStatus = 0,
        IP_ADDRESS = 1,
        GROUP_NAME = 2,
        HAS_CHILD_DEVICES = 3,
        HOST_NAME = 4,
        MODEL = 5
    }
}

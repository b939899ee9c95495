namespace Common
{
    /// <summary>
    /// Device filter on whether the device is supported (same values as LSSupportedStatus;
    /// a device without information is stored as 3).
    /// </summary>
    public enum IsDeviceSupportedFilter
    {
        Unknown = 0,
        IsSupported = 1,
        IsNotSupported = 2,
        NoInformation = 3
    }
}

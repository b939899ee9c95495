namespace Common
{
    /// <summary>
    /// Device filter on the connectivity state.
    /// </summary>
    public enum DeviceConnectivityStateFilter
    {
        NoDeviceConnection = 0,
        ConnectedToDevice = 1,
        ErrorConnectingToDevice = 2
    }
}

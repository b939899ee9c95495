namespace Common
{
    /// <summary>
    /// Result of the last attempt to reach a device (DeviceTable.ConnectivityStatus). None and
    /// Success are the names the reports match ToString against; declared in value order, Mono's
    /// ToString gives them for 0 and 1.
    /// </summary>
    public enum ConnectivityStatus
    {
        None = 0,
        unknown = None,
        Success = 1,
        connected = Success,
        ValidIPAndSupportedDevice = Success,
        communicationFailure = 2,
        Not_Connectable = communicationFailure,
        deviceExceptionNotFound = 3,
        WRONG_CREDENTIALS = 4,
        MISSING_DEVICE_COMPONENTS = 5,
        Unexpected = 6
    }
}

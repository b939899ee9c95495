namespace Common
{
    /// <summary>
    /// Result of the last attempt to reach a device (DeviceTable.ConnectivityStatus).
    /// </summary>
    public enum ConnectivityStatus
    {
        unknown = 0,
        connected = 1,
        ValidIPAndSupportedDevice = connected,
        communicationFailure = 2,
        Not_Connectable = communicationFailure,
        deviceExceptionNotFound = 3,
        WRONG_CREDENTIALS = 4,
        MISSING_DEVICE_COMPONENTS = 5,
        Unexpected = 6
    }
}

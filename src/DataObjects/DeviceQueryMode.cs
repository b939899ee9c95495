namespace DataObjects
{
    /// <summary>
    /// Which part of a connection DBSession.GetDeviceListViaConnection matches devices on.
    /// </summary>
    public enum DeviceQueryMode
    {
        UseMacAddressOnly,
        UseIPAddressOnly,
        UseIPAddressIfNoMacAddress,
        UseHostName
    }
}

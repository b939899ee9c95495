namespace Common
{
    /// <summary>
    /// How a device connecting to the listener is authenticated.
    /// </summary>
    public enum HdapAuthenticationMode
    {
        AuthenticationUndefined = 0,
        Certificate = 1,
        DeviceAuthenticationCertificate = Certificate,
        SerialNumber = 2,
        DeviceSerialNumberAuthentication = SerialNumber
    }
}

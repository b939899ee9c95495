// Stand-in for the device-communication platform: how each credential of a request fared on one
// device.
namespace EapDeviceLib
{
    public class DeviceAuthenticationResponse
    {
        /// <summary>
        /// Reaching the device's embedded web server at all.
        /// </summary>
        public CredentialAuthenticationResponse AdminConnectionResponse { get; internal set; }

        /// <summary>
        /// The admin password on the embedded web server.
        /// </summary>
        public CredentialAuthenticationResponse AdminResponse { get; internal set; }

        /// <summary>
        /// Reading with the SNMPv1 get community name.
        /// </summary>
        public CredentialAuthenticationResponse SnmpV1ReadResponse { get; internal set; }

        /// <summary>
        /// Reading with the SNMPv1 set community name.
        /// </summary>
        public CredentialAuthenticationResponse SnmpV1ReadWriteReadResponse { get; internal set; }

        /// <summary>
        /// Writing with the SNMPv1 set community name.
        /// </summary>
        public CredentialAuthenticationResponse SnmpV1ReadWriteWriteResponse { get; internal set; }

        public CredentialAuthenticationResponse SnmpV3Response { get; internal set; }

        public CredentialAuthenticationResponse PingResponse { get; internal set; }

        /// <summary>
        /// The device allows SNMPv1 reads only (it has no set community name).
        /// </summary>
        public bool SnmpV1ReadOnlyMode { get; internal set; }
    }
}

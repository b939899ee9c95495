// Stand-in for the device-communication platform: the credentials a request uses on one device.
// An empty or null credential is not tried (its answer is eapCredentialBlocked).
namespace EapDeviceLib
{
    public class DeviceCredentials
    {
        public enum SnmpV3AuthenticationProtocolType
        {
            Md5,
            MD5 = Md5,
            Sha
        }

        public enum SnmpV3PrivacyProtocolType
        {
            Des,
            des56 = Des,
            Aes
        }

        public DeviceCredentials()
        {
        }

        public DeviceCredentials(DeviceCredentials other)
        {
            this.AdminPassword = other.AdminPassword;
            this.BootLoaderPassword = other.BootLoaderPassword;
            this.FileSystemPassword = other.FileSystemPassword;
            this.PjlPassword = other.PjlPassword;
            this.SnmpGetCommunityName = other.SnmpGetCommunityName;
            this.SnmpSetCommunityName = other.SnmpSetCommunityName;
            this.SnmpV3Username = other.SnmpV3Username;
            this.SnmpV3AuthenticationPassword = other.SnmpV3AuthenticationPassword;
            this.SnmpV3PrivacyPassword = other.SnmpV3PrivacyPassword;
            this.SnmpV3AuthenticationProtocol = other.SnmpV3AuthenticationProtocol;
            this.SnmpV3PrivacyProtocol = other.SnmpV3PrivacyProtocol;
            this.EnablePublicFallback = other.EnablePublicFallback;
            this.RequireValidTLSCertificate = other.RequireValidTLSCertificate;
        }

        public string AdminPassword { get; set; }

        public string BootLoaderPassword { get; set; }

        public string FileSystemPassword { get; set; }

        public string PjlPassword { get; set; }

        public string SnmpGetCommunityName { get; set; }

        public string SnmpSetCommunityName { get; set; }

        public string SnmpV3Username { get; set; }

        public string SnmpV3AuthenticationPassword { get; set; }

        public string SnmpV3PrivacyPassword { get; set; }

        public SnmpV3AuthenticationProtocolType SnmpV3AuthenticationProtocol { get; set; }

        public SnmpV3PrivacyProtocolType SnmpV3PrivacyProtocol { get; set; }

        /// <summary>
        /// Whether the platform may also try well-known public credentials. The stand-in tries only
        /// the credentials given.
        /// </summary>
        public bool EnablePublicFallback { get; set; }

        /// <summary>
        /// Whether the device's TLS certificate must be valid for the embedded web server to be
        /// used (a device whose certificate the file marks invalid then fails the admin checks).
        /// </summary>
        public bool RequireValidTLSCertificate { get; set; }
    }
}

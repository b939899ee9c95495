// Stand-in for the device-communication platform's discovery library: one SNMPv3 credential to
// discover with.
namespace HP.IndependentDiscovery
{
    public class SnmpV3Credential
    {
        public string userName;

        public string authPassword;

        public string privPassword;

        public SnmpV3AuthenticationProtocolType snmpV3AuthenticationProtocolType;

        public SnmpV3PrivacyProtocolType snmpV3PrivacyProtocolType;
    }
}

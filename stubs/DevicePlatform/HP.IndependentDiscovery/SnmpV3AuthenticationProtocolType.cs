// Stand-in for the device-communication platform's discovery library: SNMPv3 authentication of a
// discovery credential.
namespace HP.IndependentDiscovery
{
    public enum SnmpV3AuthenticationProtocolType
    {
        None,
        Sha1
    }
}

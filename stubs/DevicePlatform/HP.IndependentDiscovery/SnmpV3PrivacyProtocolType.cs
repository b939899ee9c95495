// Stand-in for the device-communication platform's discovery library: SNMPv3 privacy of a
// discovery credential.
namespace HP.IndependentDiscovery
{
    public enum SnmpV3PrivacyProtocolType
    {
        None,
        Aes128
    }
}

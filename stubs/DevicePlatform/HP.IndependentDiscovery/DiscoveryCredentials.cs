// Stand-in for the device-communication platform's discovery library: the SNMP credentials to
// discover with. The simulated devices are found without them (see DiscoveryFacade).
namespace HP.IndependentDiscovery
{
    public class DiscoveryCredentials
    {
        public string[] snmpV1credentials;

        public SnmpV3Credential[] snmpV3credentials;
    }
}

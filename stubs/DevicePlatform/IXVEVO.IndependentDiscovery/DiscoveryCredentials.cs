// Stand-in for the device-communication platform's discovery library under its later namespace:
// the credentials of HP.IndependentDiscovery.
namespace IXVEVO.IndependentDiscovery
{
    public class DiscoveryCredentials : HP.IndependentDiscovery.DiscoveryCredentials
    {
    }
}

// Stand-in for the device-communication platform's discovery library under its later namespace:
// the address ranges of HP.IndependentDiscovery.
namespace IXVEVO.IndependentDiscovery
{
    public class IPRangeCollection : HP.IndependentDiscovery.IPRangeCollection
    {
    }
}

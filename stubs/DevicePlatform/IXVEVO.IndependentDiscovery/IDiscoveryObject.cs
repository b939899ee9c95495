// Stand-in for the device-communication platform's discovery library under its later namespace:
// the receiver of HP.IndependentDiscovery.
namespace IXVEVO.IndependentDiscovery
{
    public interface IDiscoveryObject : HP.IndependentDiscovery.IDiscoveryObject
    {
    }
}

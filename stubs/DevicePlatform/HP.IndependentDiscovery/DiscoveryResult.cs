// Stand-in for the device-communication platform's discovery library: how a discovery ended.
namespace HP.IndependentDiscovery
{
    public enum DiscoveryResult
    {
        Success,
        Cancelled
    }
}

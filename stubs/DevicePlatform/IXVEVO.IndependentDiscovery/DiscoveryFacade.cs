// Stand-in for the device-communication platform's discovery library under its later namespace:
// the same discovery as HP.IndependentDiscovery.DiscoveryFacade.
namespace IXVEVO.IndependentDiscovery
{
    public class DiscoveryFacade : HP.IndependentDiscovery.DiscoveryFacade
    {
        /// <summary>
        /// Whether to reload the device data before discovering. The stand-in reads the device file
        /// for every discovery, so it is always fresh.
        /// </summary>
        public bool RefreshConfigurationItems { get; set; }
    }
}

// Stand-in for the device-communication platform's discovery library: the address ranges of a
// range discovery.
using System.Collections.ObjectModel;

namespace HP.IndependentDiscovery
{
    public class IPRangeCollection : Collection<IPRange>
    {
    }
}

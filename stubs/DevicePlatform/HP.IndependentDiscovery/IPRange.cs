// Stand-in for the device-communication platform's discovery library: an IPv4 address range, both
// ends included.
namespace HP.IndependentDiscovery
{
    public class IPRange
    {
        public IPRange(string startAddress, string endAddress)
        {
            this.StartAddress = startAddress;
            this.EndAddress = endAddress;
        }

        internal string StartAddress { get; private set; }

        internal string EndAddress { get; private set; }
    }
}

// Stand-in for the device-communication platform's discovery library: what a caller of a
// discovery implements to receive the devices found (in batches) and the end of the discovery.
using System;

namespace HP.IndependentDiscovery
{
    public interface IDiscoveryObject
    {
        void NodesDiscovered(PrinterIdentificationTicketCollection ticketCollection);

        void DiscoveryComplete(Guid discoveryId, DiscoveryResult result, int totalCount);
    }
}

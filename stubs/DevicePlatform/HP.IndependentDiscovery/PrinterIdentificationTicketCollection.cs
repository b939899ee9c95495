// Stand-in for the device-communication platform's discovery library: one batch of devices found.
using System.Collections.ObjectModel;

namespace HP.IndependentDiscovery
{
    public class PrinterIdentificationTicketCollection : Collection<PrinterIdentificationTicket>
    {
    }
}

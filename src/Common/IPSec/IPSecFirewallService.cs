/*
 * Describes one network service with strings; send and receive ports each use a port-range object
 * holding a RangeType, a single Port and a Range, all as text.
 */
namespace Common
{
    /// <summary>
    /// A network service (protocol and ports).
    /// </summary>
    public class IPSecFirewallService
    {
        public string ServiceName { get; set; }

        public string ServiceId { get; set; }

        public string ServiceType { get; set; }

        public string ServiceTransportType { get; set; }

        public string ConfiguredBy { get; set; }

        public IPSecFirewallServicesServicePortRange ServiceSendPortRange { get; set; }

        public IPSecFirewallServicesServicePortRange ServiceRecvPortRange { get; set; }
    }
}

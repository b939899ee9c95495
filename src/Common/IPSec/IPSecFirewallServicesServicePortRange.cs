namespace Common
{
    /// <summary>
    /// Ports of a service: a single port or a range.
    /// </summary>
    public class IPSecFirewallServicesServicePortRange
    {
        public string RangeType { get; set; }

        public string Port { get; set; }

        public PortRange Range { get; set; }
    }
}

namespace Common
{
    /// <summary>
    /// One side of an address template: a single address or a range.
    /// </summary>
    public class IPSecFirewallAddressTemplateAddressRange
    {
        public string RangeType { get; set; }

        public string IPAddress { get; set; }

        public IPAddressRangeAddressTemplate IPAddressRange { get; set; }
    }
}

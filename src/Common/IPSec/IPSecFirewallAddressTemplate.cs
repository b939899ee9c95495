namespace Common
{
    /// <summary>
    /// Local and remote addresses an IPsec rule applies to.
    /// </summary>
    public class IPSecFirewallAddressTemplate
    {
        public string AddressTemplateName { get; set; }

        public string AddressTemplateType { get; set; }

        public IPSecFirewallAddressTemplateAddressRange LocalAddressRange { get; set; }

        public IPSecFirewallAddressTemplateAddressRange RemoteAddressRange { get; set; }
    }
}

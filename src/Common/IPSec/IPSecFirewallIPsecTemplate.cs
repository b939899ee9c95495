/*
 * Describes one IPsec template; rule actions carry a matching IPSecTemplateName string rather than
 * a reference. Protocol and IKEv1 settings sit in nested objects.
 */
namespace Common
{
    /// <summary>
    /// Protection settings an IPsec rule applies.
    /// </summary>
    public class IPSecFirewallIPsecTemplate
    {
        public string IPsecTemplateName { get; set; }

        public string IPsecTemplateType { get; set; }

        public string NegotiationMethodField { get; set; }

        public IPSecFirewallIPsecTemplatesIPsecTemplateProtocolInfo ProtocolInfo { get; set; }

        public IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1Config IKEv1Config { get; set; }
    }
}

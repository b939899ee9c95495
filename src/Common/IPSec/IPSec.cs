/*
 * Holds an IPsec/firewall policy as plain settable properties with no validation. Policy rules
 * refer to address and service templates, and their actions to IPsec templates, through name
 * strings rather than object references.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// The IPsec/firewall policy of a device or a policy label.
    /// </summary>
    public class IPSec
    {
        public IPSecSpecificSettings IPSecSpecificSettings { get; set; }

        public string PolicyStatus { get; set; }

        public IPSecFirewallAdvancedPolicyOptions AdvancedPolicyOptions { get; set; }

        public List<IPSecFirewallPolicyRule> PolicyRules { get; set; }

        public List<IPSecFirewallAddressTemplate> AddressTemplates { get; set; }

        public List<IPSecFirewallServiceTemplate> ServiceTemplates { get; set; }

        public List<IPSecFirewallIPsecTemplate> IPsecTemplates { get; set; }

        public List<IPSecFirewallService> Services { get; set; }
    }
}

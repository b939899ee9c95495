using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Named set of services an IPsec rule applies to.
    /// </summary>
    public class IPSecFirewallServiceTemplate
    {
        public string ServiceTemplateName { get; set; }

        public string ServiceTemplateType { get; set; }

        public List<string> Services { get; set; }
    }
}

using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Perfect forward secrecy settings.
    /// </summary>
    public class IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1ConfigPFS
    {
        public List<string> DHGroupField { get; set; }

        public string PfsFlagsField { get; set; }
    }
}

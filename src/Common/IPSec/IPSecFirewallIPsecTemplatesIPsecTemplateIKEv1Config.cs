/*
 * Carries the IKEv1 settings of an IPsec template as strings and string lists; every value,
 * numbers included, stays text and nothing here checks it.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// IKEv1 settings of an IPsec template.
    /// </summary>
    public class IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1Config
    {
        public List<string> AuthenticationMethod { get; set; }

        public List<string> DHGroup { get; set; }

        public List<string> EncryptionMethod { get; set; }

        public IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1ConfigPFS Pfs { get; set; }

        public IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1ConfigPhase1Authentication Phase1Authentication { get; set; }

        public string Phase1NegotiationMode { get; set; }

        public string ReplayDetection { get; set; }

        /// <summary>
        /// Phase 1 and phase 2 share the SALifetime shape, which gives kilobyte and second limits
        /// as strings.
        /// </summary>
        public SALifetime Phase1SALifetime { get; set; }

        public SALifetime Phase2SALifetime { get; set; }
    }
}

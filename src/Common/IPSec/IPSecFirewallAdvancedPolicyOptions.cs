using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Advanced options of an IPsec policy.
    /// </summary>
    public class IPSecFirewallAdvancedPolicyOptions
    {
        public string FailsafeOption { get; set; }

        public List<string> BroadcastMulticastBypassService { get; set; }
    }
}

namespace Common
{
    /// <summary>
    /// What an IPsec rule does with matching traffic.
    /// </summary>
    public class IPSecFirewallPolicyRulesPolicyRuleRuleAction
    {
        public string ActionType { get; set; }

        public string IPSecTemplateName { get; set; }
    }
}

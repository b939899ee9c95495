/*
 * Describes one policy rule, linking templates by their name strings; RulePrecedence is text, so
 * ordering rules numerically needs parsing first.
 */
namespace Common
{
    /// <summary>
    /// A rule of an IPsec policy.
    /// </summary>
    public class IPSecFirewallPolicyRule
    {
        public string RulePrecedence { get; set; }

        public string RuleStatus { get; set; }

        public string RuleType { get; set; }

        public string AddressTemplateName { get; set; }

        public string ServiceTemplateName { get; set; }

        public IPSecFirewallPolicyRulesPolicyRuleRuleAction RuleAction { get; set; }
    }
}

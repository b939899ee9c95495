using System;
using PolicyFramework;

namespace DataObjects
{
    /// <summary>
    /// A policy by its database ID, name and policy set ID, as recorded with recommendations,
    /// assessment logs and device filters.
    /// </summary>
    public class PolicyReference
    {
        public PolicyReference()
        {
            this.PolicyName = string.Empty;
            this.PolicySetId = string.Empty;
        }

        public PolicyReference(Guid policyDBRef, string policyName)
            : this()
        {
            this.PolicyDBRef = policyDBRef;
            this.PolicyName = policyName ?? string.Empty;
        }

        public PolicyReference(PolicyDB policy)
            : this(policy.ID, policy.Name)
        {
            this.PolicySetId = policy.PolicySetId;
        }

        public PolicyReference(Policy policy)
            : this(policy.PolicyID, policy.PolicyName)
        {
            this.PolicySetId = policy.PolicySetId ?? string.Empty;
        }

        public Guid PolicyDBRef { get; set; }

        public string PolicyName { get; set; }

        public string PolicySetId { get; set; }
    }
}

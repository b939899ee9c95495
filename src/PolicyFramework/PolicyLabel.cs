using Common;

namespace PolicyFramework
{
    /// <summary>
    /// A policy label as a policy holds it. Policy hands out one instance per label, so a value
    /// set on it is seen by every later reader of the same policy object; the policy document
    /// changes only through Policy.SetPolicyValue.
    /// </summary>
    public class PolicyLabel
    {
        internal PolicyLabel(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public LabelValue Value { get; set; }

        public SeverityType Severity { get; internal set; }

        public RemediationType Remediation { get; internal set; }

        public UnsupportedBehaviorType UnsupportedBehavior { get; internal set; }

        /// <summary>
        /// The label is part of the policy.
        /// </summary>
        public bool IsIncluded { get; internal set; }

        /// <summary>
        /// The label's value applies: false when a choice of the label it depends on turns it off.
        /// </summary>
        public bool IsValid { get; internal set; }
    }
}

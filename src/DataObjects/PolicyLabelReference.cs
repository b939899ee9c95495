namespace DataObjects
{
    /// <summary>
    /// A policy label by name, with the name of the feature usage it belongs to.
    /// </summary>
    public class PolicyLabelReference
    {
        public PolicyLabelReference()
        {
            this.PolicyLabelName = string.Empty;
            this.UsageReferenceName = string.Empty;
        }

        public string PolicyLabelName { get; set; }

        public string UsageReferenceName { get; set; }
    }
}

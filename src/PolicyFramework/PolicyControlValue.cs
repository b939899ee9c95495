using Common;

namespace PolicyFramework
{
    /// <summary>
    /// One setting of a policy label (or of a display container) taken from a policy: the
    /// identity, the kind of setting and its value. Changing it changes the policy only when it
    /// is handed to Policy.SetPolicyValue or Policy.FinalizePolicyValue.
    /// </summary>
    public class PolicyControlValue
    {
        private readonly bool active;

        internal PolicyControlValue(ItemId identity, PolicyControlValueType type, LabelValue value, bool active)
        {
            ControlValueIdentity = identity;
            ControlValueType = type;
            Value = value;
            this.active = active;
        }

        public ItemId ControlValueIdentity { get; set; }

        public PolicyControlValueType ControlValueType { get; private set; }

        public LabelValue Value { get; private set; }

        /// <summary>
        /// True when the label was included and valid in the policy this value came from.
        /// </summary>
        public bool GetActive()
        {
            return active;
        }

        public void SetValue(bool value)
        {
            Value = Policy.CreateBoolValue(value);
        }

        public void SetValue(string value)
        {
            Value = new LabelValue(value, ValueContentsType.Simple, Value.ValueType);
        }
    }
}

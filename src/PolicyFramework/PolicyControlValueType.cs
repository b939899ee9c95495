namespace PolicyFramework
{
    /// <summary>
    /// Which setting of a policy label a PolicyControlValue carries.
    /// </summary>
    public enum PolicyControlValueType
    {
        /// <summary>The label's value, as assessment reads it.</summary>
        ControlValue,
        /// <summary>The label's identity; GetActive tells whether the label is in force.</summary>
        ControlValueIdentity,
        /// <summary>The label's current value, as conditions read it.</summary>
        hpCurrent,
        /// <summary>The label's value, as the policy editor sets it.</summary>
        ItemValue,
        /// <summary>Whether the label's value is valid (Valid).</summary>
        BooleanValue,
        /// <summary>Whether the label is part of the policy (Included).</summary>
        IncludesValue,
        DisplayControllingProperty,
        ValueControllingProperty,
        ValidationControllingProperty
    }
}

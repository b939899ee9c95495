namespace Common
{
    /// <summary>
    /// Type of the value of a group filter constraint.
    /// </summary>
    public enum FilterValueType
    {
        ValueType_String = 0,
        ValueStringType = ValueType_String,
        ValueType_Enum = 1,
        ValueEnumType = ValueType_Enum,
        ValueType_Boolean = 2,
        ValueBoolType = ValueType_Boolean
    }
}

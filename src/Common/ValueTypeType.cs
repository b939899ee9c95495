/*
 * Lists the kinds of value a LabelValue can hold; alias names share their target's number, so a
 * comparison made through any alias gives the same result.
 */
namespace Common
{
    /// <summary>
    /// Type of the value held by a LabelValue.
    /// </summary>
    public enum ValueTypeType
    {
        None = 0,
        String = 1,
        /// <summary>
        /// STRING, STR and StringType are aliases of String (1).
        /// </summary>
        STRING = String,
        STR = String,
        StringType = String,
        STRING_ARRAY = 2,
        StringIpAddress = 3,
        String256 = 4,
        TrueFalse = 5,
        /// <summary>
        /// TrueFalse (5) and Bool (6) are distinct members, so a test for Bool does not match
        /// TrueFalse; BooleanValue aliases Bool, and EnumValue aliases Enum (9).
        /// </summary>
        Bool = 6,
        BooleanValue = Bool,
        IntegerValue = 7,
        FloatValue = 8,
        Enum = 9,
        EnumValue = Enum,
        DateTime = 10,
        Binary = 11,
        RawBytesValue = 12,
        Password = 13,
        Thumbprint = 14,
        CaCert = 15,
        Mixed = 16,
        CollectionValue = 17,
        ViewValue = 18,
        IndicesValue = 19,
        RecordValue = 20,
        RangeValue = 21,
        AccelerationEta = 22,
        PCIndex = 23,
        DiskIndex = 24,
        FrequencyDowngrade = 25,
        RpmIndex = 26,
        RbacValue = 27,
        AssignedRole = 28,
        Ipsec = 29,
        PolicyResource = 30,
        McoAndPolicyRemediateStaticCertificate = 31,
        Logical = 32,
        NotUsed = 33
    }
}

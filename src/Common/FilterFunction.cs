/*
 * Lists the comparisons a group filter constraint can apply; several names are aliases sharing one
 * value, such as EQ and Eq for equality.
 */
namespace Common
{
    /// <summary>
    /// Comparison of a group filter constraint.
    /// </summary>
    public enum FilterFunction
    {
        Function_IsEqualTo = 0,
        EQ = Function_IsEqualTo,
        Eq = Function_IsEqualTo,
        Function_BeginsWith = 1,
        StartsWith = Function_BeginsWith,
        Function_Contains = 2,
        Contains = Function_Contains,
        EndsWith = 3,
        Function_IPAddressLocatedIn = 4
    }
}

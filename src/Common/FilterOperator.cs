namespace Common
{
    /// <summary>
    /// How group filter constraints are combined.
    /// </summary>
    public enum FilterOperator
    {
        Operator_None = 0,
        Operator_And = 1,
        Operator_Or = 2
    }
}

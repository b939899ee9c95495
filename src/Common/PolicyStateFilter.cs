namespace Common
{
    /// <summary>
    /// Policy state filter of a policy query.
    /// </summary>
    public enum PolicyStateFilter
    {
        EXAMINING = 0,
        AUTO_EXECUTE = 1
    }
}

namespace Common
{
    /// <summary>
    /// Options of a group filter comparison.
    /// </summary>
    [System.Flags]
    public enum GroupFilterOption
    {
        None = 0,
        GroupFilterOption_None = None,
        MatchCase = 1,
        GroupFilterOption_Not = 2
    }
}

namespace Common
{
    /// <summary>
    /// Sort order of a query.
    /// </summary>
    public enum LSSortOrder
    {
        Ascending = 0,
        ASCENDING = Ascending,
        ASC = Ascending,
        Descending = 1
    }
}

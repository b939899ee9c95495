namespace Common
{
    /// <summary>
    /// Operation a duplicate-name check is made for.
    /// </summary>
    public enum ModifyCrudOperation
    {
        None = 0,
        Edit = 1
    }
}

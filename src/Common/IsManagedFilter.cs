namespace Common
{
    /// <summary>
    /// Device filter: managed or not.
    /// </summary>
    public enum IsManagedFilter
    {
        IsManaged = 0,
        IsNotManaged = 1
    }
}

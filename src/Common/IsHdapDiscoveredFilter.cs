namespace Common
{
    /// <summary>
    /// Device filter: discovered through the listener or not.
    /// </summary>
    public enum IsHdapDiscoveredFilter
    {
        IsHdapDiscovered = 0,
        IsNotHdapDiscovered = 1
    }
}

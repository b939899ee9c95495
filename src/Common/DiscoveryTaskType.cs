namespace Common
{
    /// <summary>
    /// Kind of discovery.
    /// </summary>
    public enum DiscoveryTaskType
    {
        Subnet = 0,
        Range = 1
    }
}

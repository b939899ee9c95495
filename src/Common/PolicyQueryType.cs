namespace Common
{
    /// <summary>
    /// Kind of policy query.
    /// </summary>
    public enum PolicyQueryType
    {
        AllPolicies = 0,
        ACTIVE_POLICIES = 1,
        ALL_EXCLUDE_DEVICE_ASSIGNED = 2,
        IN_DEVICE = 3,
        ByExactMatch = 4,
        PENDING_DELETION_POLICIES = 5,
        Deleted = 6
    }
}

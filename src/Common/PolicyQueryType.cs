namespace Common
{
    /// <summary>
    /// Kind of policy query. The policy search knows two: the active policies (with the id, name
    /// and state filters) and the policies pending deletion; the callers' other names are aliases
    /// of these.
    /// </summary>
    public enum PolicyQueryType
    {
        ACTIVE_POLICIES = 1,
        AllPolicies = ACTIVE_POLICIES,
        ALL_EXCLUDE_DEVICE_ASSIGNED = ACTIVE_POLICIES,
        IN_DEVICE = ACTIVE_POLICIES,
        ByExactMatch = ACTIVE_POLICIES,
        PENDING_DELETION_POLICIES = 5,
        Deleted = PENDING_DELETION_POLICIES
    }
}

namespace Common
{
    /// <summary>
    /// Validation state of a policy.
    /// </summary>
    public enum PolicyState
    {
        NotConfigured = 0,
        NEW_POLICY = 1,
        Imported = 2,
        InProgress = 3,
        Valid = 4,
        VALID_POLICY = Valid,
        Verified = Valid,
        // Tasks run only a policy whose state is Active: a valid one.
        Active = Valid,
        // Only a valid policy can be the instant-on policy.
        Ready = Valid,
        ACTIVE_EXAMINING = 7,
        ACTIVE_AUTO_EXECUTE = 8
    }
}

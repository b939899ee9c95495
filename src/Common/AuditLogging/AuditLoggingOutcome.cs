namespace Common.AuditLogging
{
    /// <summary>
    /// Outcome written with an audit entry.
    /// </summary>
    public enum AuditLoggingOutcome
    {
        Success = 0,
        SUCCESS = Success
    }
}

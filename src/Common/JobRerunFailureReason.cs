namespace Common
{
    /// <summary>
    /// Why a task could not be run again.
    /// </summary>
    public enum JobRerunFailureReason
    {
        Unknown = 0,
        Preempted = 1,
        Throttled = 2,
        Cancelled = 3
    }
}

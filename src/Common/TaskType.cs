namespace Common
{
    /// <summary>
    /// How a task is scheduled (stored in ScheduledTaskTable.TaskType). RunOnce is the name the
    /// task and scheduled-report lists select the scheduled tasks by.
    /// </summary>
    public enum TaskType
    {
        Scheduled = 0,
        RunOnce = Scheduled,
        onDemand = 2,
        Parent = 4,
        Worker = 5,
        // The per-device tasks the code makes for a parent's devices (remediation, certificate,
        // CSR) are its workers.
        Immediate = Worker
    }
}

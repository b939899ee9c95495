namespace Common
{
    /// <summary>
    /// How a task is scheduled (stored in ScheduledTaskTable.TaskType).
    /// </summary>
    public enum TaskType
    {
        Scheduled = 0,
        RunOnce = 1,
        onDemand = 2,
        Immediate = 3,
        Parent = 4,
        Worker = 5
    }
}

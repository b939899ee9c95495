namespace Common
{
    /// <summary>
    /// Step a scheduled task has reached in the scheduler.
    /// </summary>
    public enum TaskProcessingStep
    {
        NotStarted = 0,
        Step2 = 1,
        TaskExpanded = 2,
        Discovery = 3
    }
}

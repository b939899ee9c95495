namespace Common
{
    /// <summary>
    /// Kind of task query.
    /// </summary>
    public enum TaskQueryType
    {
        TASKS = 0,
        List = TASKS,
        DISPLAY = 1,
        TASK_CHILDREN = 2,
        Children = TASK_CHILDREN,
        READY_FOR_DELETION = 3,
        All_Delete_Pending = READY_FOR_DELETION,
        READY_TO_MARK_FOR_DELETION = 4,
        Old = READY_TO_MARK_FOR_DELETION,
        // The console's task list (GetTaskDataSet): the active tasks the task search selects.
        PendingTask = TASKS
    }
}

namespace Common
{
    /// <summary>
    /// Life-cycle state of a stored object (the State column of the tables). The queries
    /// rely on active being 2.
    /// </summary>
    public enum State
    {
        NEW = 0,
        New = NEW,
        Pending = 1,
        Waiting = Pending,
        Enqueued = Pending,
        TASK_IN_PROCESS = Pending,
        Active = 2,
        active = Active,
        ACTIVE = Active,
        Activated = Active,
        Existing = Active,
        ENABLED = Active,
        Ready = Active,
        // A finished task's row stays Active; its Status says Completed.
        Completed = Active,
        pendingDeletion = 3,
        MarkedForDeletion = pendingDeletion,
        TO_BE_DELETED = pendingDeletion,
        Deleting = pendingDeletion,
        Deleted = 4,
        deleted = Deleted,
        DELETED = Deleted,
        Disabled = 5,
        EXPIRED = 6,
        Done = 7
    }
}

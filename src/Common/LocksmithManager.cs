/*
 * Numbers the background managers 0 to 5; all but THREAD_POOL_MGR also carry an alias of equal
 * value, so either name parses alike.
 */
namespace Common
{
    /// <summary>
    /// The background managers the task supervisor runs.
    /// </summary>
    public enum LocksmithManager
    {
        SCHEDULED_TASKS = 0,
        ScheduleTaskManager = SCHEDULED_TASKS,
        MAINTENANCE = 1,
        MaintenanceTaskManager = MAINTENANCE,
        THREAD_POOL_MGR = 2,
        LICENSE_MANAGER = 3,
        License = LICENSE_MANAGER,
        AUTO_GROUPS_MANAGER = 4,
        AutoGroupsMan = AUTO_GROUPS_MANAGER,
        PORT_LISTENER = 5,
        HdapConnectionListener = PORT_LISTENER
    }
}

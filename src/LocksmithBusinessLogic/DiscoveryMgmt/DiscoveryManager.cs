/*
 * Checks a discovery request and hands it to the business-logic manager to be created as a task.
 * AddDevice rejects a null task or a blank name, writes audit entries (including the IP bounds for
 * range discoveries), requires the target group to exist and not be an auto group, then returns
 * what BizLogicMgr.Instance.CreateTask returns.
 */
namespace LocksmithBusinessLogic.DiscoveryMgmt
{
    using System;
    using System.Threading.Tasks;
    using BusinessObjects;
    using Common;
    using Common.AuditLogging;
    using DataObjects;
    using LocksmithCore;
    using TaskManager;

	public class DiscoveryManager : IDiscoveryManager
		{
            /// <summary>
            /// constructor.
            /// </summary>
			public DiscoveryManager()
			{
            }

            /// <summary>
            /// A new discovery task should be added to the task queue.
            /// </summary>
            /// <param name="task">The discovery task.</param>
            /// <returns>TaskVO.</returns>
            /// <exception cref="System.ArgumentException">Task name passed is not valid.</exception>
            /// <exception cref="LocksmithCore.ExceptionNotFound">Group not found.</exception>
            public ScheduledTaskVO AddDevice(ScheduledTaskVO task)
			{
                Common.LocksmithLog.ServiceLogger.Debug("AddDevice");

                Microsoft.Practices.Unity.Utility.Guard.ArgumentNotNull(task, "task");
                Microsoft.Practices.Unity.Utility.Guard.ArgumentNotNullOrEmpty(task.Name, "task.Name");

                // The guard above rejects null or empty names; this check also rejects names made
                // only of whitespace, such as "   ".
                if (string.IsNullOrWhiteSpace(task.Name))
                {
                    throw new System.ArgumentException("Task name passed is not valid.");
                }

                // Audit entries are written before the group is checked, so a request later
                // rejected for its group still leaves an "initiated" entry.
                BizLogicMgr.AuditLog.Info(task.DiscoveryVO.DiscoveryType + " Discovery initiated", LogUtils.GetUserName(), LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);

                if ( task.DiscoveryVO.DiscoveryType == DiscoveryTaskType.Range)
                {
                    BizLogicMgr.AuditLog.Info(task.DiscoveryVO.DiscoveryType + " Discovery initiated, Start IP Address = " + task.DiscoveryVO.StartIPRange + ", End IP Address = " + task.DiscoveryVO.EndIPRange , LogUtils.GetUserName(), LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
                }

                LSGroup lSGroup, parent;
                // FindGroup also returns the parent group, which is not used here.
                if (!BizLogicMgr.Instance.FindGroup( task.DiscoveryVO.GroupID, out lSGroup, out parent))
                {
                    throw new ExceptionNotFound(string.Format("Group id {0} not found.", task.DiscoveryVO.GroupID));
                }
                else if (lSGroup.IsAutoGroup)
                {
                    throw new System.ArgumentException("Discovery on Auto group" + lSGroup.Name.ToString() + " is not allowed");
                }

                // The three flags are passed to CreateTask as they are, and the task it returns is
                // the result of this call.
                return BizLogicMgr.Instance.CreateTask(task, false, true, false);
            }

            private static readonly object ScheduleTaskSyncObject = new object();

        }
}

/*
 * Runs one pass of a background job that deletes the data tied to policies marked for pending
 * deletion. DoWork first refuses to run after a critical database error or a failed server
 * configuration, then takes a lock shared by every instance in the process. Inside the lock it
 * refreshes the worker state, registers with the background and schedule task managers, collects
 * the pending policy IDs and deletes each one in turn. Each exception type maps to a final status
 * and message, and the finally block always unregisters with that status so the schedule task
 * manager records the outcome.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.Properties;
using LocksmithCore;
using LocksmithLog = Common.LocksmithLog;

#endregion

namespace TaskManager
{
    public class BackgroundTask : TaskBase
    {
        private readonly BackgroundTaskManager backgroundTaskManager = new BackgroundTaskManager();
        /// <summary>
        /// Static, so DoWork calls on different instances also run one at a time.
        /// </summary>
        private static readonly object backgroundTaskSyncObject = new object();
        /// <summary>
        /// Guards RegisterTask and UnRegisterTask so each registration is matched by at most one
        /// unregistration.
        /// </summary>
        private bool hasTaskRegistered;
        private TaskInfo taskInfo;

        /// <summary>
        /// Overwritten on completion or in any catch. The shutdown return leaves it unchanged, so
        /// UnRegisterTask then reports whatever value it already held.
        /// </summary>
        private TaskStatus finalTaskStatus = TaskStatus.Invalid;
        private readonly ScheduleTaskManager scheduleTaskManager = new ScheduleTaskManager();
        /// <summary>
        /// Passed to the background task manager on both Register and Unregister, so it must be
        /// filled in by UpdateWorkerTaskState before RegisterTask runs.
        /// </summary>
        internal WorkerTaskState workerTaskState = new WorkerTaskState();

        public BackgroundTask()
        {
        }

        /// <summary>
        /// The argument is ignored, and the call goes to the parameterless overload.
        /// </summary>
        public override void DoWork(object o)
        {
            DoWork();
        }

        public override void DoWork()
        {
            // Stays empty on success, so the unregister step reports an empty message in that
            // case.
            var strMsg = string.Empty;
            //Dont perform scheduling if we detect an Critical Database Error was detected at any point in the system
            if (BizLogicMgr.Instance.HasCriticalDBError ||
                !BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized)
            {
                LocksmithLog.ServiceLogger.Error(
                    "BackgroundTask.DoWork Has Critical DB Error OR ServerConfig was not succesfully initialized - skipping");
                return;
            }

            lock (backgroundTaskSyncObject)
            {
                try
                {
                    LocksmithLog.ServiceLogger.Info("BackgroundTask.DoWork - Starting");

                    new TaskInfo("Policy Deletion Background Task:" +
                                 DateTime.Now.ToString("M/d/yy hh:mm"), Thread.CurrentThread, this);

                    // Must run before RegisterTask. It fills workerTaskState and sets taskInfo,
                    // and UnRegisterTask only reports the final status when taskInfo is non-null.
                    UpdateWorkerTaskState();
                    RegisterTask();
                    // The shutdown check comes after registration, so the finally block still
                    // unregisters and reports the shutdown message.
                    if (Shutdown)
                    {
                        strMsg = string.Format(Resources.TaskShutdown);
                        return;
                    }

                    var pendingPolicyDeletionIds = GetPolicyIdsToDelete();
                    // Deletions run one ID at a time. An exception from any deletion skips the
                    // remaining IDs and goes to the matching catch below.
                    foreach (var id in pendingPolicyDeletionIds) BizLogicMgr.Instance.DeletePendingPolicyAssociatedData(id);

                    finalTaskStatus = TaskStatus.Completed;
                    LocksmithLog.ServiceLogger.Info(
                        "BackgroundTask.DoWork - Policy Deletion Background Task Ending");
                }
                catch (ExceptionDatabaseConnection)
                {
                    // Setting HasCriticalDBError makes every later DoWork call return at the first
                    // check without doing any work.
                    finalTaskStatus = TaskStatus.ErrorDBDown;
                    strMsg = string.Format(Resources.DatabaseConnectiveError);
                    LocksmithLog.ServiceLogger.Error("BackgroundTask Task: " + strMsg);
                    System.Diagnostics.EventLog.WriteEntry("Locksmith Security Manager", " BackgroundTask: " + strMsg,
                        System.Diagnostics.EventLogEntryType.Error);
                    BizLogicMgr.Instance.HasCriticalDBError = true;
                }
                catch (ExceptionDatabaseFull)
                {
                    finalTaskStatus = TaskStatus.ErrorDBExceptionDBFull;
                    strMsg = string.Format(Resources.DatabaseErrorFull);
                    LocksmithLog.ServiceLogger.Error("BackgroundTask Task: " + strMsg);
                    System.Diagnostics.EventLog.WriteEntry("Locksmith Security Manager", " BackgroundTask: " + strMsg,
                        System.Diagnostics.EventLogEntryType.Error);
                }
                catch (ExceptionCertificateProcessing e)
                {
                    // Certificate processing failures are only logged as a warning and are not
                    // written to the event log.
                    finalTaskStatus = TaskStatus.ErrorTaskGeneric;
                    strMsg = string.Format(Resources.TaskCertificateProcessingError);
                    LocksmithLog.ServiceLogger.Warn("CertificateTask: " + e.Message);
                }
                catch (ApplicationException e)
                {
                    // Catch blocks are tried in order, so ApplicationException and SystemException
                    // get their own handling before the general Exception case. That general case
                    // hides the details in the message and only logs them.
                    finalTaskStatus = TaskStatus.ErrorTaskGeneric;
                    strMsg = string.Format(Resources.TaskError, e.ToString());
                    LocksmithLog.ServiceLogger.Error("BackgroundTask.DoWork - Unexpected Error: " + e.ToString());
                    System.Diagnostics.EventLog.WriteEntry("Locksmith Security Manager", " BackgroundTask: " + strMsg,
                        System.Diagnostics.EventLogEntryType.Error);
                }
                catch (SystemException e)
                {
                    finalTaskStatus = TaskStatus.ErrorTaskGeneric;
                    strMsg = string.Format(Resources.TaskError, e.ToString());
                    LocksmithLog.ServiceLogger.Error("BackgroundTask.DoWork - Unexpected Error: " + strMsg);
                    System.Diagnostics.EventLog.WriteEntry("Locksmith Security Manager", " BackgroundTask: " + strMsg,
                        System.Diagnostics.EventLogEntryType.Error);
                }
                catch (Exception e)
                {
                    finalTaskStatus = TaskStatus.ErrorTaskGeneric;
                    strMsg = string.Format(Resources.TaskError, Resources.InternalError);
                    LocksmithLog.ServiceLogger.Error("BackgroundTask.DoWork - Unexpected Error: " + e.ToString());
                    System.Diagnostics.EventLog.WriteEntry("Locksmith Security Manager", " BackgroundTask: " + strMsg,
                        System.Diagnostics.EventLogEntryType.Error);
                }
                finally
                {
                    // Keeps any failure during unregistration from leaving the finally block, so
                    // the lock is still released normally.
                    try
                    {
                        UnRegisterTask(strMsg, finalTaskStatus);
                    }
                    catch (Exception e)
                    {
                        LocksmithLog.ServiceLogger.Error(
                            "BackgroundTask.DoWork - UnregisterAndSetTaskMsg Unexpected Exception: " + e.ToString());
                    }
                }
            }
        }

        private void UpdateWorkerTaskState()
        {
            // Creates a fresh TaskInfo bound to the current thread on every run.
            taskInfo = new TaskInfo(Name, Thread.CurrentThread, this);
            // Records how many devices remain at the moment of registration.
            workerTaskState.NumDevices = DevicesRemaining.Count;
            workerTaskState.TaskInfo = taskInfo;
            workerTaskState.ParentID = ParentID;
        }

        private void RegisterTask()
        {
            // A second call during the same run does nothing, which avoids a duplicate
            // registration and a duplicate Registered status.
            if (!hasTaskRegistered)
            {
                LocksmithLog.ServiceLogger.Debug("BackgroundTask.RegisterTask: " + Name);
                var backgroundTaskManager = new BackgroundTaskManager();
                backgroundTaskManager.Register(workerTaskState);
                hasTaskRegistered = true;
                // Reports the Registered status with an empty message under this task's ID.
                scheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr(TaskStatus.Registered, string.Empty, ID);
            }
        }

        private IList<Guid> GetPolicyIdsToDelete()
        {
            IList<Guid> policyIds = new List<Guid>();
            var bm = new BizLogicMgrHelper();
            var qfp = new QueryFilterPolicy();
            try
            {
                //Only query policies that are marked for pending deletion
                DataSet ds = bm.GetPolicyDataSet(qfp, PolicyQueryType.Deleted);

                for (var i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    var dt = ds.Tables[0].Rows[i];

                    // Rows whose first column is DBNull are skipped; otherwise the ID column is
                    // cast to Guid.
                    if (!(dt.ItemArray[0] == DBNull.Value))
                    {
                        var policyId = (Guid)(dt["ID"]);
                        policyIds.Add(policyId);
                    }
                }
            }
            catch (ExceptionDatabaseConnection)
            {
                // Database connection and database-full errors pass through unchanged, so DoWork
                // can set the matching status and message.
                throw;
            }
            catch (ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(
                    "BackgroundTask.GetPolicyIdsToDelete unexpected error: " + ex.ToString());
                // Other errors are logged here and then rethrown, so DoWork's general handlers log
                // them a second time.
                throw;
            }

            LocksmithLog.ServiceLogger.DebugFormat(
                "BackgroundTask.GetPolicyIdsToDelete returning # pending deletion policies: " + policyIds.Count);
            return policyIds;
        }

        private void UnRegisterTask(string msg, TaskStatus finalTaskStatus)
        {
            try
            {
                if (hasTaskRegistered)
                {
                    LocksmithLog.ServiceLogger.Debug("BackgroundTask.UnRegisterTask: " + Name);
                    var backgroundTaskManager = new BackgroundTaskManager();

                    // The final status and message go to the schedule task manager before the
                    // worker state is unregistered.
                    if (hasTaskRegistered && taskInfo != null)
                    {
                        scheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr(finalTaskStatus, msg, ID);
                        backgroundTaskManager.Unregister(workerTaskState, msg, false, finalTaskStatus);
                    }

                    // Clearing the flag lets the next DoWork run register again.
                    hasTaskRegistered = false;
                }
                else
                {
                    LocksmithLog.ServiceLogger.Warn("BackgroundTask.UnRegisterTask:  Warning - No task to unregister " +
                                                    this.Name);
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged and not rethrown, so an unregistration failure never
                // changes the outcome already recorded by DoWork.
                LocksmithLog.ServiceLogger.Error("BackgroundTask unRegister error: " + ex.ToString());
            }
        }
    }
}

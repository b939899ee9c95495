/*
 * Performs one auto-group filter run on the thread started by AutoGroupsManager's dispatcher. It
 * skips the run when a critical database error is flagged or server configuration did not
 * initialize. Otherwise it registers itself with AutoGroupsManager and applies the filters under a
 * static lock. Errors are written to the service log and the event log rather than thrown. Once
 * the checks pass, the task always unregisters at the end.
 */
using System;
using System.Diagnostics;
using System.Threading;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithCore;
using log4net;
using Properties = LocksmithBusinessLogic.Properties;

namespace TaskManager
{
    public class AutoGroupsProcessor : TaskBase
    {
        /// <summary>
        /// Static, so filter application is serialized across all processor instances, not just
        /// within one.
        /// </summary>
        private static object autoGroupsSyncObject = new object();
        /// <summary>
        /// Records the Guid that the finally block later passes to Unregister; Name and State come
        /// from the caller's object initializer.
        /// </summary>
        public AutoGroupsProcessor(Guid id)
        {
            this.ID = id;
            //We don't need to do anything here for now
        }

        public override void DoWork()
        {
            string logMessageSys = string.Empty;

            // This check is before the try, so a skipped run neither registers nor reaches the
            // Unregister in the finally block.
            if (BizLogicMgr.Instance.HasCriticalDBError || !BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized)
            {
                LocksmithLog.ServiceLogger.Error("AutoGroupsTask.DoWork Has Critical DB Error  OR ServerConfig was not succesfully initialized - skipping");
                return;
            }
            try
            {
                LocksmithLog.ServiceLogger.Info("AutoGroupsTask.DoWork - Starting");

                // Register and ApplyFiltersOnAutoGroups run under the same lock, so a second
                // processor cannot apply filters at the same time.
                lock (autoGroupsSyncObject)
                {
                    //Register this thread as a running task
                    TaskInfo task = new TaskInfo("AutoGroupsTask:" + DateTime.Now.ToString("M/d/yy hh:mm"), Thread.CurrentThread, this);
                    AutoGroupsManager.Register(task);
                    LocksmithLog.ServiceLogger.Debug("AutoGroups.DoWork - After Register");

                    BizLogicMgr.Instance.ApplyFiltersOnAutoGroups();
                }

                LocksmithLog.ServiceLogger.Info("AutoGroupsTask.DoWork - Filters execution complete.");
            }
            catch (ExceptionDatabaseConnection exc)
            {
                logMessageSys = string.Format(Properties.Resources.DatabaseConnectiveError);
                LocksmithLog.ServiceLogger.Error("AutoGroupsTask: " + logMessageSys);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", logMessageSys + " AutoGroupsTask", EventLogEntryType.Error);
                // Sets the global critical-error flag, so processors created by later dispatches
                // return at the first check.
                BizLogicMgr.Instance.HasCriticalDBError = true;
            }
            catch (ExceptionDatabaseFull exc)
            {
                logMessageSys = string.Format(Properties.Resources.DatabaseErrorFull);
                LocksmithLog.ServiceLogger.Error("AutoGroupsTask: " + logMessageSys);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", logMessageSys + " AutoGroupsTask", EventLogEntryType.Error);
            }
            catch (ExceptionDatabase dbEx)
            {
                logMessageSys = string.Format(Properties.Resources.DatabaseError, dbEx.ToString());
                LocksmithLog.ServiceLogger.Error("AutoGroupsTask: " + logMessageSys);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", logMessageSys + " AutoGroupsTask", EventLogEntryType.Error);
            }
            catch (System.ApplicationException e)
            {
                // This and the two handlers below log in the same way, covering exception types
                // the database handlers do not catch.
                logMessageSys = string.Format(Properties.Resources.TaskError, e.ToString());
                LocksmithLog.ServiceLogger.Error("AutoGroupsTask - DoWork - Unexpected Error: " + logMessageSys);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", logMessageSys + " AutoGroupsTask: " + logMessageSys, EventLogEntryType.Error);

            }
            catch (System.SystemException e)
            {
                logMessageSys = string.Format(Properties.Resources.TaskError, e.ToString());
                LocksmithLog.ServiceLogger.Error("AutoGroupsTask - DoWork - Unexpected Error: " + logMessageSys);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", logMessageSys + " AutoGroupsTask: " + logMessageSys, EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                logMessageSys = string.Format(Properties.Resources.TaskError, e.ToString());
                LocksmithLog.ServiceLogger.Error("AutoGroupsTask - DoWork - Unexpected Error: " + logMessageSys);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", logMessageSys + " AutoGroupsTask: " + logMessageSys, EventLogEntryType.Error);
            }
            finally
            {
                // Removes this run from activeTasks, so the manager's next dispatch can start a
                // new one and the wait in ShutdownAllRunningTask can end.
                AutoGroupsManager.Unregister(this.ID);
            }
        }
    }
}

/*
 * Runs one pass of periodic database cleanup through BizLogicMgr.Instance, covering
 * recommendations, tasks, device changes, devices and tokens. DoWork skips the pass when the
 * database is flagged with a critical error or server configuration did not initialize, and runs
 * the cleanup only when DataConstants.manageDB is set. The cleanup runs under a lock on a static
 * object, so two passes in the same application domain never overlap. The pass is registered with
 * MaintenanceTaskManager inside the lock and unregistered in a finally block. Exceptions raised
 * during the pass are caught and logged to both the service log and the event log.
 */
namespace TaskManager
{
    using System;
    using System.ServiceProcess;
    using System.Diagnostics;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Lifetime;
    using DataObjects;
    using LocksmithBusinessLogic;
    using LocksmithBusinessLogic.Properties;
    using Common;
    using System.Threading;
    using Microsoft.Practices.Unity;
    using LocksmithCore;
    using LocksmithBusinessLogic.LicenseMgmt;
    using System.Linq;
    using LocksmithBusinessLogic.SystemMgmt;

    /**
     * MaintenanceTask implements a recurring task that removes old recommendations, tasks,
     * devices, device changes and expired tokens from the database.
     */
    public class MaintenanceTask: TaskBase
	{
        #region Fields / Constructors

        /** Used to syncronization using Monitor.
         * 
         **/
        private static object maintenanceTaskSyncObject = new Object();

        /**
         * Maintenance Task constructor
         * @param id not used; a new task id is generated
         */
        public MaintenanceTask(Guid id)
		{
            // DoWork calls Unregister with this generated ID, which matches the task object
            // recorded at registration.
            this.ID = Guid.NewGuid();
		}

        #endregion // Fields / Constructors

        #region Override

        /**
         * Perform database maintenance. Skipped when the database has a critical error or the
         * server configuration was not initialized.
         */
        public override void DoWork()
        {
            string errorMessage = string.Empty;
            // This guard sits outside the try, so a skipped pass neither registers nor
            // unregisters. The connection-error handler below sets HasCriticalDBError, so after
            // one connection failure later passes stop here while the flag stays set.
            if (BizLogicMgr.Instance.HasCriticalDBError || !BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized)
            {
                LocksmithLog.ServiceLogger.Error("MaintenanceTask.DoWork Has Critical DB Error  OR ServerConfig was not succesfully initialized - skipping");
                return;
            }

            try
            {
                if (DataConstants.manageDB)
                {
                    LocksmithLog.ServiceLogger.Info("MaintenanceTask.DoWork - Starting");

                    // Because the lock object is static, a second pass started from any instance
                    // waits for the running one to finish rather than skipping.
                    lock (maintenanceTaskSyncObject)
                    {
                        // The label holds local time to the minute, with hours in 12-hour form and
                        // no AM/PM marker, along with the current thread and this task.
                        TaskInfo ti = new TaskInfo("MaintenanceTask:" + DateTime.Now.ToString("M/d/yy hh:mm"), Thread.CurrentThread, this);
                        MaintenanceTaskManager.Register(ti);
                        LocksmithLog.ServiceLogger.Debug("MaintenanceTask.DoWork - After Register");

                        // The cleanup calls run in this fixed order. An exception from any of them
                        // ends the pass and the remaining steps are not run.
                        BizLogicMgr.Instance.RemoveOldRecommendations();
                        BizLogicMgr.Instance.RemoveOldTasks();

                        BizLogicMgr.Instance.MarkOldTasksForDeletion();
                        BizLogicMgr.Instance.RemoveMarkedForDeletionDeviceChanges();
                        
                        BizLogicMgr.Instance.RemoveMarkedForDeletionDevices();

                        BizLogicMgr.Instance.DeleteExpiredTokensFromDB();
                        BizLogicMgr.Instance.MarkExpiredTokensForDeletion();
                    }
                    LocksmithLog.ServiceLogger.Info("MaintenanceTask.DoWork - Maintenance Task Ending");
                }
            }
            catch (ExceptionDatabaseConnection)
            {
                errorMessage = string.Format(Resources.DatabaseConnectiveError);
                LocksmithLog.ServiceLogger.Error("MaintenanceTask: " + errorMessage);
                EventLog.WriteEntry("Fleet Guard Console", errorMessage + " MaintenanceTask", EventLogEntryType.Error);
                // Only connection failures set the critical flag; a full database or other
                // database errors are logged, and the next pass runs normally.
                BizLogicMgr.Instance.HasCriticalDBError = true;
            }
            catch (ExceptionDatabaseFull)
            {
                errorMessage = string.Format(Resources.DatabaseErrorFull);
                LocksmithLog.ServiceLogger.Error("MaintenanceTask: " + errorMessage);
                EventLog.WriteEntry("Fleet Guard Console", errorMessage + " MaintenanceTask", EventLogEntryType.Error);
            }
            catch (ExceptionDatabase ex)
            {
                errorMessage = string.Format(Resources.DatabaseError, ex.ToString());
                LocksmithLog.ServiceLogger.Error("MaintenanceTask: " + errorMessage);
                EventLog.WriteEntry("Fleet Guard Console", errorMessage + " MaintenanceTask", EventLogEntryType.Error);
            }
            catch (ApplicationException e)
            {
                errorMessage = string.Format(Resources.TaskError, e.ToString());
                LocksmithLog.ServiceLogger.Error("MaintenanceTask - DoWork - Unexpected Error: " + errorMessage);
                EventLog.WriteEntry("Fleet Guard Console", errorMessage + " MaintenanceTask: " + errorMessage, EventLogEntryType.Error);
            }
            catch (SystemException e)
            {
                errorMessage = string.Format(Resources.TaskError, e.ToString());
                LocksmithLog.ServiceLogger.Error("MaintenanceTask - DoWork - Unexpected Error: " + errorMessage);
                EventLog.WriteEntry("Fleet Guard Console", errorMessage + " MaintenanceTask: " + errorMessage, EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                errorMessage = string.Format(Resources.TaskError, e.ToString());
                LocksmithLog.ServiceLogger.Error("MaintenanceTask - DoWork - Unexpected Error: " + errorMessage);
                EventLog.WriteEntry("Fleet Guard Console", errorMessage + " MaintenanceTask: " + errorMessage, EventLogEntryType.Error);
            }
            finally
            {
                // Runs whenever the try was entered, including when manageDB is false and nothing
                // was registered, so Unregister is always called with this ID after the guard
                // passes.
                MaintenanceTaskManager.Unregister(ID);
            }
        }
        #endregion
    }
}

/*
 * Scheduled work item that runs one license heartbeat through LicenseMgr and turns its failures
 * into throttled log and event-log entries. DoWork skips the run while BizLogicMgr reports a
 * critical database error or an uninitialised server config. Otherwise it registers itself with
 * LicenseTaskManager, runs the heartbeat, and unregisters in a finally block. Shared timestamps on
 * LicenseTaskManager decide through ShouldLogError whether an error is logged, and a database
 * connection failure sets the critical flag that stops later runs at the guard.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using DataObjects;
using Common;
using LocksmithCore;
using LocksmithBusinessLogic.Properties;

namespace TaskManager
{
    public class LicenseTask : TaskBase
    {
        public LicenseTask(Guid id)
            : base()
        {
            // A fresh Guid each time; DoWork unregisters by this ID.
            ID = Guid.NewGuid();
        }

        #region TaskBase Members

        public override void DoWork()
        {
            string message = string.Empty;
            bool isNewState;
            // This guard has its own timestamp, LastTimeLoggingDBError, so skip messages are
            // throttled separately from heartbeat errors.
            if ((LocksmithBusinessLogic.BizLogicMgr.Instance.HasCriticalDBError) || (!LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized))
            {
                if (ShouldLogError(LicenseTaskManager.LastTimeLoggingDBError, out isNewState))
                {
                    LocksmithLog.ServiceLogger.Error("License.DoWork Heartbeat task skipping - Has Critical DB Error OR ServerConfig was not succesfully initialized");
                    LicenseTaskManager.LastTimeLoggingDBError = DateTime.Now;
                }
                // Returns before Register, so there is nothing to unregister.
                return;
            }
            try
            {
                LocksmithLog.ServiceLogger.Debug("License Heartbeat Task Starting");

                TaskInfo taskInfo = new TaskInfo(this.Name, Thread.CurrentThread, this);
                // Registered under the current thread before the heartbeat and removed in the
                // finally block whatever happens.
                LicenseTaskManager.Register(taskInfo);

                // Arguments are evaluated left to right, so ShouldLogError has already set
                // isNewState when it is passed; the Instance access may also run Init here.
                LicenseMgr.Instance.Heartbeat(ShouldLogError(LicenseTaskManager.LastTimeLoggingError, out isNewState), isNewState);
                LocksmithLog.ServiceLogger.Debug("License Heartbeat Task Ending");
            }
            catch (ExceptionDatabaseConnection)
            {
                if (ShouldLogError(LicenseTaskManager.LastTimeLoggingError, out isNewState))
                {
                    // The timestamp moves only when an error is actually logged, so the throttling
                    // window starts from the last logged error.
                    LicenseTaskManager.LastTimeLoggingError = DateTime.Now;
                    message = String.Format(LocksmithBusinessLogic.Properties.Resources.DatabaseConnectiveError);
                    LocksmithLog.ServiceLogger.Error("License Task: " + message);
                    if (isNewState)
                    {
                        EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", " License Task: " + message, EventLogEntryType.Error);
                    }
                }
                // Set regardless of throttling; from then on the guard at the top skips every run
                // while the flag stays set.
                LocksmithBusinessLogic.BizLogicMgr.Instance.HasCriticalDBError = true;
            }
            catch (ExceptionDatabaseFull)
            {
                // Unlike the connection case, a full database does not set the critical flag, so
                // the next run tries again.
                if (ShouldLogError(LicenseTaskManager.LastTimeLoggingError, out isNewState))
                {
                    LicenseTaskManager.LastTimeLoggingError = DateTime.Now;
                    message = String.Format(LocksmithBusinessLogic.Properties.Resources.DatabaseErrorFull);
                    LocksmithLog.ServiceLogger.Error("License Task: " + message);
                    if (isNewState)
                    {
                        EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", " LicenseTask: " + message, EventLogEntryType.Error);
                    }
                }
            }
            catch (ExceptionDatabase ex)
            {
                if (ShouldLogError(LicenseTaskManager.LastTimeLoggingError, out isNewState))
                {
                    LicenseTaskManager.LastTimeLoggingError = DateTime.Now;
                    message = String.Format(LocksmithBusinessLogic.Properties.Resources.DatabaseError, ex.ToString());
                    LocksmithLog.ServiceLogger.Error("License Task: " + message);
                    if (isNewState)
                    {
                        EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", " LicenseTask: " + message, EventLogEntryType.Error);
                    }
                }
            }
            catch (ExceptionCertificateProcessing ex)
            {
                // Certificate errors produce a warning on every occurrence, without the throttling
                // the other handlers apply.
                message = String.Format(LocksmithBusinessLogic.Properties.Resources.TaskCertificateProcessingError);
                LocksmithLog.ServiceLogger.Warn("DiscoveryTask: " + ex.Message);
            }
            catch (ApplicationException ex)
            {
                // The last three handlers share one pattern, a throttled log plus an event-log
                // entry only on a new state; only this one puts the exception text in the event
                // log rather than in the service log.
                if (ShouldLogError(LicenseTaskManager.LastTimeLoggingError, out isNewState))
                {
                    LicenseTaskManager.LastTimeLoggingError = DateTime.Now;
                    message = String.Format(LocksmithBusinessLogic.Properties.Resources.TaskError, LocksmithBusinessLogic.Properties.Resources.InternalError);
                    LocksmithLog.ServiceLogger.Error("License.DoWork - Unexpected Error: " + message);
                    if (isNewState)
                    {
                        EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", " LicensedTask: " + message + ex.ToString(), EventLogEntryType.Error);
                    }
                }
            }
            catch (SystemException ex)
            {
                if (ShouldLogError(LicenseTaskManager.LastTimeLoggingError, out isNewState))
                {
                    LicenseTaskManager.LastTimeLoggingError = DateTime.Now;
                    message = String.Format(LocksmithBusinessLogic.Properties.Resources.TaskError, LocksmithBusinessLogic.Properties.Resources.InternalError);
                    LocksmithLog.ServiceLogger.Error("License.DoWork - Unexpected Error: " + ex.ToString());
                    if (isNewState)
                    {
                        EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", " LicensedTask: " + message, EventLogEntryType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ShouldLogError(LicenseTaskManager.LastTimeLoggingError, out isNewState))
                {
                    LicenseTaskManager.LastTimeLoggingError = DateTime.Now;
                    message = String.Format(LocksmithBusinessLogic.Properties.Resources.TaskError, LocksmithBusinessLogic.Properties.Resources.InternalError);
                    LocksmithLog.ServiceLogger.Error("License.DoWork - Unexpected Error: " + ex.ToString());
                    if (isNewState)
                    {
                        EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", " LicensedTask: " + message, EventLogEntryType.Error);
                    }
                }
            }
            finally
            {
                // Runs after every caught exception, so a failed heartbeat does not leave this
                // task registered.
                LicenseTaskManager.Unregister(ID);
            }
        }

        #endregion

        /// <summary>
        /// Provides me a bool value whether we should log an licensing error if any to windows event viewer (log)
        /// </summary>
        public static bool ShouldLogError(DateTime lastTimeLogged, out bool firstTime)
        {
            // Delegates to ScheduleTaskManager.ShouldLogError; callers use firstTime to decide
            // whether to write an event-log entry.
            return ScheduleTaskManager.ShouldLogError(lastTimeLogged, out firstTime);
        }
    }
}

using DataObjects;
using BusinessObjects;
using Common;
using Common.AuditLogging;
using LocksmithCore;
using PolicyManager;
using System;
using System.Diagnostics;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// Runs one scheduled report job: either splits the work into worker tasks or, as a single
    /// worker, builds, exports and e-mails the reports.
    /// </summary>
    class ScheduledReportsTask : TaskManager.Task
    {
        public ScheduledReportsTask(TaskBase taskBase) : base(taskBase)
        {
        }

        internal override void ExecuteTask(object o)
        {
            ExecuteTask();
        }

        internal override void ExecuteTask()
        {
            bool parentTaskStopped = false;

            // Cleared first so that the finally block reports no message unless a catch below sets
            // one.
            shutdownMsg = string.Empty;
            Common.LocksmithLog.ServiceLogger.Debug("ScheduledReportsTask - ExecuteTask Started:  " + TaskBase.Name + " job: " + TaskBase.TaskJob + " processing step: " + TaskBase.TaskProcessingStep + " for task dbID: " + TaskBase.ID);
            try
            {
                // Each check returns early. The finally block still unregisters the task with the
                // current finalTaskStatus.
                if (ShutDown())
                    return;
                if (!ProcessTask())
                    return;
                if (!DatabaseStatus())
                    return;

                // After the execution of this method parentTaskStopped indicates the next course of action -
                // If the worker task has to process the reports , create worker tasks only when more than one device is available
                // - parentTaskStopped -> true, indicates that multiple individual tasks are formed and has to start
                // - parentTaskStopped -> false, indicates single worker is process the report(Single individual task)
                // false -indicates failure
                if (!OptimizeNumberOfTasksAndSetupCheckPointRestart(out parentTaskStopped))
                    return;
                // Worker and Parent going through the following steps
                // Parent task decided to stop(created workers) or wait(for worker completion) OR
                // Only worker continues, the parent has nothing to do

                if (parentTaskStopped)
                {
                    // The parent's job ends once workers exist. The workers produce the reports
                    // themselves.
                    Common.LocksmithLog.ServiceLogger.Debug(" Parent task stopping, created workers: " + base.taskBase.Name);
                    return;
                }
                // Worker task - what's left to complete( only worker continues to these steps)
                Common.LocksmithLog.ServiceLogger.Debug(" worker task: " + base.taskBase.Name + "  remaining # devices to process: " + base.taskBase.DevicesRemaining.Count);
                // assignment for task status on last Execution
                UpdateWorkerTaskState();

                // register task
                RegisterTask();

                ScheduledReportsTaskProcessor scheduledReportsTaskProcessor = new ScheduledReportsTaskProcessor();

                    // The report settings are rebuilt from the task's stored ScheduledReports data
                    // rather than passed in.
                    ScheduledReportsVO scheduledReportsVO = VOHelper.CreateScheduledReportsVO(TaskBase.ScheduledReports);
                    scheduledReportsTaskProcessor.SendAndExportReports(scheduledReportsVO);

                // Complete is set only when no shutdown was requested during sending. Otherwise
                // the status is left as it was.
                if (!ShutDown())
                {
                    shutdownMsg = string.Empty;
                    finalTaskStatus = TaskStatus.Complete;
                }
                Common.LocksmithLog.ServiceLogger.Debug("ScheduledReportsTask - ExecuteTask Ended:  " + taskBase.Name + " job: " + taskBase.TaskJob + " for task: " + taskBase.ID);
            }
            catch (ExceptionDatabaseConnection)
            {
                finalTaskStatus = TaskStatus.Cancelled;
                ProcessTaskError(String.Format(Properties.Resources.DatabaseConnectiveError), TaskStatus.Cancelled);

                shutdownMsg = String.Format(Properties.Resources.DatabaseConnectiveError);
                Common.LocksmithLog.ServiceLogger.Error("ScheduledReportsTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("Printer Fleet Sentinel", shutdownMsg, EventLogEntryType.Error);
                // Only a lost connection sets the service-wide critical DB flag. A full or other
                // database error does not.
                BizLogicMgr.Instance.HasCriticalDBError = true;
            }
            catch (ExceptionDatabaseFull)
            {
                // A full database stops the task instead of cancelling it or marking it as an
                // error.
                finalTaskStatus = TaskStatus.Stopped;
                ProcessTaskError(String.Format(Properties.Resources.DatabaseErrorFull), TaskStatus.Stopped);

                shutdownMsg = String.Format(Properties.Resources.DatabaseErrorFull);
                Common.LocksmithLog.ServiceLogger.Error("ScheduledReportsTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("Printer Fleet Sentinel", shutdownMsg, EventLogEntryType.Error);
            }
            catch (ExceptionDatabase e)
            {
                finalTaskStatus = TaskStatus.Error;
                ProcessTaskError(String.Format(Properties.Resources.DatabaseError, e.ToString()), TaskStatus.Error);

                shutdownMsg = String.Format(Properties.Resources.DatabaseError, e.ToString());
                Common.LocksmithLog.ServiceLogger.Error("ScheduledReportsTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("Printer Fleet Sentinel", shutdownMsg,
                EventLogEntryType.Error);
            }
            catch (ExceptionCertificateProcessing e)
            {
                // A certificate error is only logged as a warning, with no event log entry, and
                // the task is marked completed with errors.
                finalTaskStatus = TaskStatus.CompletedErrors;
                ProcessTaskError(String.Format(Properties.Resources.TaskCertificateProcessingError), TaskStatus.CompletedErrors);

                shutdownMsg = String.Format(Properties.Resources.TaskCertificateProcessingError);
                Common.LocksmithLog.ServiceLogger.Warn("ScheduledReportsTask: " + e.Message);
            }
            catch (Exception e)
            {
                finalTaskStatus = TaskStatus.CompletedErrors;
                ProcessTaskError(String.Format(Properties.Resources.TaskError, Properties.Resources.InternalError), TaskStatus.CompletedErrors);

                shutdownMsg = String.Format(Properties.Resources.TaskError, Properties.Resources.InternalError);
                Common.LocksmithLog.ServiceLogger.Error("ScheduledReportsTask: " + e.ToString());
                System.Diagnostics.EventLog.WriteEntry("Printer Fleet Sentinel", shutdownMsg,
                EventLogEntryType.Error);
            }
            finally
            {
                // Wrapped so that a failure while unregistering is logged and cannot replace the
                // exception already handled above.
                try
                {
                    // try again to send error to task - unlock the task -place a log msg for the tasks
                    UnregisterAndSetTaskMsg(shutdownMsg, false, finalTaskStatus);
                }
                catch (Exception e)
                {
                    Common.LocksmithLog.ServiceLogger.Error("AssessmentTask.ExecuteTask - UnregisterAndSetTaskMsg Unexpected Exception: " + e.ToString());
                }
            }
        }
    }
}

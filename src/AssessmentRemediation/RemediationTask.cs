/*
 * Runs one remediation job for a set of devices as a task-manager task. It first checks shutdown,
 * task and database state and licenses, and then a call splits the work. A parent that has found
 * every device stops after creating worker tasks, while a worker goes on to process its remaining
 * devices. The worker builds a policy and one working result set, which a response manager and a
 * device request share; it then submits the request, processes the responses and cleans up. Caught
 * exceptions are mapped to a failure status and message, and the finally block unregisters the
 * task with whatever status and message were reached.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using Common;
using DataObjects;
using LocksmithCore;
using TaskManager;
using PolicyFramework;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.Properties;
using System.ServiceModel;

namespace AssessmentRemediation
{
    #region Task to remediate devices

    /// <summary>
    /// Inherits taskBase, TaskBase, shutdownMsg and finalTaskStatus from TaskManager.Task;
    /// ExecuteTask reads and sets them instead of keeping its own state.
    /// </summary>
    internal class RemediationTask : TaskManager.Task {

        /// <summary>
        /// Source name for every Windows Event Log entry this task writes; if the source is not
        /// registered, EventLog.WriteEntry tries to create it, which needs administrative rights.
        /// </summary>
        private const string EventLogSource = "HP JetAdvantage Security Manager";

        public RemediationTask(DataObjects.TaskBase taskBase) : base(taskBase) { 
        }

        /// <summary>
        /// The argument is ignored, so both overloads run the same logic.
        /// </summary>
        internal override void ExecuteTask(object o) {
            ExecuteTask();
        }

        internal override void ExecuteTask() {
            bool allDevicesFound = false;
            bool multipleTasks;
            PolicyFramework.Policy finalPolicy = null;
            // Reset so that the early returns below hand an empty message to
            // UnregisterAndSetTaskMsg in the finally block.
            shutdownMsg = string.Empty;

            Common.LocksmithLog.ServiceLogger.Debug("RemediationTask - ExecuteTask Started:  " + TaskBase.Name + " job: " + TaskBase.TaskJob.ToString() + " processing step: " + TaskBase.TaskProcessingStep.ToString() + " for task dbID: " + TaskBase.ID.ToString());

            Guid mcoResponseId = Guid.Empty;
            AssessmentResults workingResults;
            RemediationMcoResponseMgr responseMgr;
            RemediationMcoRequest request;

            try {
                // A return inside the try still runs the finally block, so the task is
                // unregistered even when it never starts work.
                if (ShutDown() || !ProcessTask() || !DatabaseStatus()) return;

                // If validation throws ExceptionLicenses, the handler below marks the task
                // FailedNotEnoughLicenses and updates the license manager.
                ValidateLicenses();

                // A false result ends this run; true with allDevicesFound means this instance is
                // the parent that created workers; true without it means this instance is a worker
                // with DevicesRemaining to process.
                multipleTasks = OptimizeNumberOfTasksAndSetupCheckPointRestart(out allDevicesFound);
                if (!multipleTasks) return;
                if (allDevicesFound) { 
                    Common.LocksmithLog.ServiceLogger.Debug(" Parent task stopping, created workers: " + taskBase.Name);
                    return;
                }

                Common.LocksmithLog.ServiceLogger.Debug(" worker task: " + taskBase.Name + "  remaining # devices to process: " + taskBase.DevicesRemaining.Count);
                // Worker state is updated before the task registers itself.
                UpdateWorkerTaskState();
                RegisterTask();

                // The policy is built first because both the response manager and the request take
                // it, and both receive the same workingResults instance, so they work on one
                // result set.
                finalPolicy = GetPolicyFromTasksQueryFilter(false);
                workingResults = new AssessmentResults(GetRecommendationsToProcess());
                responseMgr = new RemediationMcoResponseMgr(workingResults, finalPolicy);
                request = new RemediationMcoRequest(workingResults, taskBase.DevicesRemaining, finalPolicy);
                
                // This is the last shutdown check before devices are contacted; once submitted,
                // the request is followed through response processing and Cleanup.
                if (ShutDown()) return;
                // The request reports through the response manager's event sink, and the returned
                // id is what Cleanup needs afterwards.
                mcoResponseId = request.SubmitRequest(responseMgr.McoEvents, true);
                responseMgr.ProcessMcoResponses(this, request);
                Cleanup(mcoResponseId); // clean up memory and side effects

                // On shutdown the Done status and finish message are skipped, so finalTaskStatus
                // and shutdownMsg keep their earlier values.
                if (!ShutDown()) {
                    shutdownMsg = string.Format(Resources.TaskFinishedTalkingWithPrinters);
                    finalTaskStatus = TaskStatus.Done;
                }
                Common.LocksmithLog.ServiceLogger.Debug("RemediationTask - ExecuteTask Ended:  " + taskBase.Name + " job: " + taskBase.TaskJob.ToString() + " for task: " + taskBase.ID.ToString());
            } catch (ExceptionDatabaseConnection) {
                finalTaskStatus = TaskStatus.FailedDatabaseConnection;
                ProcessTaskError(string.Format(Resources.DatabaseConnectiveError), TaskStatus.FailedDatabaseConnection);
                shutdownMsg = string.Format(Resources.DatabaseConnectiveError);
                Common.LocksmithLog.ServiceLogger.Error("RemediationTask: " + shutdownMsg);
                EventLog.WriteEntry(EventLogSource, shutdownMsg, EventLogEntryType.Error);
                // Only a lost connection sets the service-wide critical database flag.
                BizLogicMgr.Instance.HasCriticalDBError = true;
            } catch (ExceptionDatabaseFull) {
                finalTaskStatus = TaskStatus.FailedDatabaseFull;
                ProcessTaskError(string.Format(Resources.DatabaseErrorFull), TaskStatus.FailedDatabaseFull);
                shutdownMsg = string.Format(Resources.DatabaseErrorFull);
                Common.LocksmithLog.ServiceLogger.Error("RemediationTask: " + shutdownMsg);
                EventLog.WriteEntry(EventLogSource, shutdownMsg, EventLogEntryType.Error);
            } catch (ExceptionDatabase edb) {
                finalTaskStatus = TaskStatus.FailedDatabase;
                ProcessTaskError(string.Format(Resources.DatabaseError, edb.ToString()), TaskStatus.FailedDatabase);
                shutdownMsg = string.Format(Resources.DatabaseError, edb.ToString());
                Common.LocksmithLog.ServiceLogger.Error("RemediationTask: " + shutdownMsg);
                EventLog.WriteEntry(EventLogSource, shutdownMsg, EventLogEntryType.Error);
            } catch (EapDeviceLib.EapException e) {
                finalTaskStatus = TaskStatus.FailedInternalEAPError;
                // The task error gets only e.Message, while shutdownMsg, the log and the event
                // entry get e.ToString() with its stack trace.
                ProcessTaskError(string.Format(Resources.TaskEAPProcessingError, e.Message), TaskStatus.FailedInternalEAPError);
                shutdownMsg = string.Format(Resources.TaskEAPProcessingError, e.ToString());
                Common.LocksmithLog.ServiceLogger.Error("RemediationTask: " + shutdownMsg);
                EventLog.WriteEntry(EventLogSource, shutdownMsg, EventLogEntryType.Error);
            } catch (ExceptionNoDevicesFound) {
                finalTaskStatus = TaskStatus.FailedNoDevicesFound;
                ProcessTaskError(string.Format(Resources.TaskInvalidFilterNoDevices), TaskStatus.FailedNoDevicesFound);
                shutdownMsg = string.Format(Resources.TaskInvalidFilterNoDevices);
                Common.LocksmithLog.ServiceLogger.Debug("RemediationTask: " + shutdownMsg);
            } catch (ExceptionInvalidPolicy e) {
                finalTaskStatus = TaskStatus.FailedInalidPolicy;
                ProcessTaskError(string.Format(Resources.TaskInvalidPolicy), TaskStatus.FailedInalidPolicy);
                // Here and in the next two handlers, the exception message is appended to
                // shutdownMsg but not to the task error text.
                shutdownMsg = string.Format(Resources.TaskInvalidPolicy) + e.Message;
                Common.LocksmithLog.ServiceLogger.Warn("RemediationTask: " + shutdownMsg);
            } catch (ExceptionLicenses e) {
                finalTaskStatus = TaskStatus.FailedNotEnoughLicenses;
                ProcessTaskError(string.Format(Resources.TaskLicenseError), TaskStatus.FailedNotEnoughLicenses);
                shutdownMsg = string.Format(Resources.TaskLicenseError) + e.Message;
                Common.LocksmithLog.ServiceLogger.Warn("RemediationTask: " + shutdownMsg);
                TaskManager.LicenseMgr.Instance.UpdateStatusNotEnoughLicenses();
            } catch (ExceptionNoValidRecommendations e) {
                finalTaskStatus = TaskStatus.FailedNoValidRecommendations;
                ProcessTaskError(string.Format(Resources.TaskNoValidRecommendations), TaskStatus.FailedNoValidRecommendations);
                shutdownMsg = string.Format(Resources.TaskNoValidRecommendations) + e.Message;
                Common.LocksmithLog.ServiceLogger.Warn("RemediationTask: " + shutdownMsg);
            }
            catch (ExceptionCertificateProcessing ece)
            {
                // Certificate failures share the internal EAP error status and log only the
                // exception message.
                finalTaskStatus = TaskStatus.FailedInternalEAPError;
                ProcessTaskError(string.Format(Resources.TaskCertificateProcessingError), TaskStatus.FailedInternalEAPError);
                shutdownMsg = string.Format(Resources.TaskCertificateProcessingError);
                Common.LocksmithLog.ServiceLogger.Warn("RemediationTask: " + ece.Message);
            } catch (Exception e) {
                // Any other exception: the full exception goes to the service log, and a generic
                // internal-error text goes to the task and event log.
                finalTaskStatus = TaskStatus.FailedInternalEAPError;
                ProcessTaskError(string.Format(Resources.TaskError, Resources.InternalError), TaskStatus.FailedInternalEAPError);
                shutdownMsg = string.Format(Resources.TaskError, Resources.InternalError);
                Common.LocksmithLog.ServiceLogger.Error("RemediationTask: " + e.ToString());
                EventLog.WriteEntry(EventLogSource, shutdownMsg, EventLogEntryType.Error);
            } finally {
                // Wrapped so that a failure while unregistering is logged instead of escaping
                // ExecuteTask.
                try {
                UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
                } catch (Exception e) {
                Common.LocksmithLog.ServiceLogger.Error("RemediationTask.ExecuteTask  - UnregisterAndSetTaskMsg Unexpected Exception: " + e.ToString());
                }
            }
        } // end ExecuteTask()
    } // end Task Class
#endregion
}

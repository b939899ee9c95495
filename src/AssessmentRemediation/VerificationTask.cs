/*
 * Verifies a set of devices as one scheduled task run. It first checks shutdown, whether the task
 * should run and database status. It may then split the work into worker tasks and stop as the
 * parent. A worker registers, submits its remaining devices as one verification request and
 * processes the responses. Each exception type sets its own final TaskStatus and message, and the
 * finally block always clears the recommendation mapping and unregisters the task with that
 * status.
 */
using System;
using System.Diagnostics;
using Common;
using static Common.LocksmithLog;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithCore;
using McoTranslation.Message;
using TaskManager;
using Properties = LocksmithBusinessLogic.Properties;

namespace AssessmentRemediation
{
    /// <summary>
    /// The taskBase, shutdownMsg and finalTaskStatus members used here are inherited from Task, as
    /// are the ShutDown, ProcessTask and DatabaseStatus checks.
    /// </summary>
    internal class VerificationTask : Task
    {
        public VerificationTask(TaskBase taskBase) : base(taskBase) {}

        /// <summary>
        /// Ignores its argument and runs the parameterless version, so the task can be started
        /// through a callback that passes an object.
        /// </summary>
        internal override void ExecuteTask(object o)
        {
            ExecuteTask();
        }

        internal override void ExecuteTask()
        {
            // Initialised only to satisfy the compiler; the out parameter of
            // OptimizeNumberOfTasksAndSetupCheckPointRestart assigns the real value.
            var createWorkerTask = false;
            // Reset at the start so that an early return hands an empty message, not a stale one,
            // to UnregisterAndSetTaskMsg in finally.
            shutdownMsg = string.Empty;
            ServiceLogger.Debug("VerificationTask - ExecuteTask Started:  " + TaskBase.Name + " job: " + TaskBase.TaskJob +
                                                 " processing step: " + TaskBase.TaskProcessingStep +
                                                 " for task dbID: " + TaskBase.ID);
            try
            {
                // check that this task should be processed.
                if (ShutDown() || !ProcessTask() || !DatabaseStatus())
                {
                    // A return still runs finally, which unregisters with whatever finalTaskStatus
                    // holds at that point.
                    return;
                }

                // A false result ends the run. On success, createWorkerTask tells whether this
                // instance split the devices into worker tasks.
                if (!OptimizeNumberOfTasksAndSetupCheckPointRestart(out createWorkerTask))
                {
                    return;
                }

                if (createWorkerTask)
                {
                    // A parent that created workers does no device work itself; the workers
                    // process the remaining devices.
                    ServiceLogger.Debug(" Parent task stopping, created workers: " + taskBase.Name);
                    return;
                }
            
                ServiceLogger.Debug(" worker task: " + taskBase.Name + "  remaining # devices to process: " +  taskBase.DevicesRemaining.Count);

                // Worker state is updated and the task registered before any request is submitted.
                UpdateWorkerTaskState();

                RegisterTask();

                // Created before the request because its McoEvents member is passed to
                // SubmitRequest as the callback for responses.
                var mcoResponseMgr = new VerificationMcoResponseMgr();

                // Last shutdown check before devices are contacted; after submission the run
                // continues through response processing and cleanup.
                if (ShutDown()) return;
                 
                var verificationRequest = new VerificationMcoRequest(taskBase.DevicesRemaining);
                // The returned id is kept so Cleanup can release the tracking for this exact
                // request.
                var requestId = verificationRequest.SubmitRequest(mcoResponseMgr.McoEvents, false);

                // Handles the responses for this task and request through the same manager whose
                // callback was registered at submission.
                mcoResponseMgr.ProcessMcoResponses(this, verificationRequest);

                Cleanup(requestId);
               
                // Completed is set only when no shutdown was requested. Otherwise finalTaskStatus
                // and shutdownMsg are left unchanged here.
                if (!ShutDown())
                {
                    shutdownMsg = String.Format(Properties.Resources.TaskFinishedTalkingWithPrinters);
                    finalTaskStatus = TaskStatus.Completed;
                }
                ServiceLogger.Debug("VerificationTask - ExecuteTask Ended:  " + taskBase.Name + " job: " +
                                                     taskBase.TaskJob + " for task: " + taskBase.ID);
            }
            catch (ExceptionDatabaseConnection)
            {
                // Each catch sets finalTaskStatus, records the error through ProcessTaskError and
                // builds shutdownMsg for finally to report. Only the connection failure also
                // raises HasCriticalDBError.
                finalTaskStatus = TaskStatus.FailedDatabaseConnectionFailure;
                ProcessTaskError(String.Format(Properties.Resources.DatabaseConnectiveError), TaskStatus.FailedDatabaseConnectionFailure);
                shutdownMsg = String.Format(Properties.Resources.DatabaseConnectiveError);
                ServiceLogger.Error("VerificationTask: " + shutdownMsg);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", shutdownMsg, EventLogEntryType.Error);
                BizLogicMgr.Instance.HasCriticalDBError = true;
            }
            catch (ExceptionDatabaseFull)
            {
                finalTaskStatus = TaskStatus.FailedDatabaseFull;
                ProcessTaskError(String.Format(Properties.Resources.DatabaseErrorFull), TaskStatus.FailedDatabaseFull);
                shutdownMsg = String.Format(Properties.Resources.DatabaseErrorFull);
                ServiceLogger.Error("VerificationTask: " + shutdownMsg);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", shutdownMsg, EventLogEntryType.Error);
            }
            catch (ExceptionDatabase e)
            {
                finalTaskStatus = TaskStatus.FailedDatabaseError;
                ProcessTaskError(String.Format(Properties.Resources.DatabaseError, e), TaskStatus.FailedDatabaseError);
                shutdownMsg = String.Format(Properties.Resources.DatabaseError, e);
                ServiceLogger.Error("VerificationTask: " + shutdownMsg);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", shutdownMsg, EventLogEntryType.Error);
            }
            catch(EapDeviceLib.EapException e)
            {
                finalTaskStatus = TaskStatus.FailedEAPProcessingError;
                ProcessTaskError(String.Format(Properties.Resources.TaskEAPProcessingError, e.Message), TaskStatus.FailedEAPProcessingError);
                shutdownMsg = String.Format(Properties.Resources.TaskEAPProcessingError, e);
                ServiceLogger.Error("VerificationTask: " + shutdownMsg);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", shutdownMsg, EventLogEntryType.Error);
            }
            catch (ExceptionNoDevicesFound)
            {
                finalTaskStatus = TaskStatus.FailedInvalidFilterNoDevices;
                ProcessTaskError(String.Format(Properties.Resources.TaskInvalidFilterNoDevices),
                    TaskStatus.FailedInvalidFilterNoDevices);
                shutdownMsg = String.Format(Properties.Resources.TaskInvalidFilterNoDevices);
                // A filter matching no devices is logged at Debug level and is not written to the
                // Windows event log.
                ServiceLogger.Debug("VerificationTask: " + shutdownMsg);
            }
            catch (ExceptionLicenses e)
            {
                finalTaskStatus = TaskStatus.FailedNoMoreLicenses;
                ProcessTaskError(String.Format(Properties.Resources.TaskLicenseError), TaskStatus.FailedNoMoreLicenses);
                shutdownMsg = String.Format(Properties.Resources.TaskLicenseError) + e.Message;
                ServiceLogger.Warn("VerificationTask: " + shutdownMsg);
                // Besides failing the task, marks the license manager as short of licenses. The
                // exception text is appended to the message.
                LicenseMgr.Instance.UpdateStatusNotEnoughLicenses();
            }
            catch (ExceptionNoValidRecommendations e)
            {
                finalTaskStatus = TaskStatus.FailedNoValidRecommendations;
                ProcessTaskError(String.Format(Properties.Resources.TaskNoValidRecommendations),
                    TaskStatus.FailedNoValidRecommendations);
                shutdownMsg = String.Format(Properties.Resources.TaskNoValidRecommendations) + e.Message;
                ServiceLogger.Warn("VerificationTask: " + shutdownMsg);
            }
            catch (ExceptionCertificateProcessing ex)
            {
                // Certificate processing failures reuse the FailedEAPProcessingError status, with
                // a certificate-specific message.
                finalTaskStatus = TaskStatus.FailedEAPProcessingError;
                ProcessTaskError(string.Format(Properties.Resources.TaskCertificateProcessingError),TaskStatus.FailedEAPProcessingError);
                shutdownMsg = string.Format(Properties.Resources.TaskCertificateProcessingError);
                ServiceLogger.Warn("VerificationTask: " + ex.Message);
            }
            catch (Exception e)
            {
                // Any other exception also maps to FailedEAPProcessingError, with a generic
                // internal-error message; only e.Message goes to the service log.
                finalTaskStatus = TaskStatus.FailedEAPProcessingError;
                ProcessTaskError(String.Format(Properties.Resources.TaskError, Properties.Resources.InternalError), TaskStatus.FailedEAPProcessingError);
                shutdownMsg = String.Format(Properties.Resources.TaskError, Properties.Resources.InternalError);
                ServiceLogger.Error("VerificationTask: " + e.Message);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", shutdownMsg, EventLogEntryType.Error);
            }
            finally
            {
                // always make sure we clean up this task tracking
                try
                {
                    // The inner catch keeps a cleanup failure from escaping ExecuteTask; such a
                    // failure is only logged.
                    taskBase.ClearRecommendationsToEapID();
                    UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
                }
                catch (Exception e)
                {
                    ServiceLogger.Error("VerificationTask.ExecuteTask  - UnregisterAndSetTaskMsg Unexpected Exception: " + e.ToString());
                }
            }
        }
    } // end class VerificationTask 
} // end name space AssessmentRemediation

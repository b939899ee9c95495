/*
 * Runs one assessment job as a task. It first passes a chain of gates: shutdown, whether the task
 * should process, database status and license validation. Then
 * OptimizeNumberOfTasksAndSetupCheckPointRestart decides whether this instance is a parent that
 * only created workers or a worker with devices to process. A worker builds an Assessment from the
 * task's policy, submits an MCO request for its remaining devices and hands the responses to
 * AssessmentMcoResponseManager. Each failure kind is caught separately and mapped to its own
 * TaskStatus and resource message. The finally block always calls UnregisterAndSetTaskMsg with the
 * message and final status, propagating them to the parent.
 */
using System;
using BusinessObjects;
using Common;
using Common.AuditLogging;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithCore;
using log4net;
using PolicyFramework;
using TaskManager;
using Properties = LocksmithBusinessLogic.Properties;

namespace AssessmentRemediation
{
    /// <summary>
    /// Task subclass whose only work is the assessment flow in ExecuteTask; the constructor just
    /// forwards the TaskBase to the base class.
    /// </summary>
    internal class AssessmentTask : Task
    {
        public AssessmentTask(TaskBase taskBase) :
            base(taskBase)
        {
        }

        /// <summary>
        /// The object argument is ignored; both overloads run the same flow.
        /// </summary>
        internal override void ExecuteTask(object o)
        {
            ExecuteTask();
        }

        internal override void ExecuteTask()
        {
            // Set by the optimization step; true means this instance acted as a parent that
            // created worker tasks and must exit without processing devices itself.
            bool parentTaskStopping = false;
            // Reset so that a return from an early gate hands an empty message to the finally
            // block.
            shutdownMsg = string.Empty;

            Policy policy = null;
            Assessment assess = null;

            LocksmithLog.ServiceLogger.Debug("AssessmentTask - ExecuteTask Started:  " + TaskBase.Name + " job: " + TaskBase.TaskJob.ToString() + " processing step: " + TaskBase.TaskProcessingStep.ToString() + " for task dbID: " + TaskBase.ID.ToString());
            Guid session;
            AssessmentMcoResponseManager mcoRespMgr;
            AssessmentMcoRequest mcoRequest;

            try
            {

                // Each early return here still runs the finally block, so the task is reported
                // with an empty message and whatever finalTaskStatus already held.
                if (ShutDown()) return;
                if (!ProcessTask()) return;

                if (!DatabaseStatus()) return;

                // Before we do anything, let's validate licenses are okay/not expired
                // an exception could be thrown (ExceptionLicenses) if licenses are not valid
                ValidateLicenses();

                // A false result stops the task outright; otherwise parentTaskStopping tells
                // whether this instance only split the work and must return now.
                if (!OptimizeNumberOfTasksAndSetupCheckPointRestart(out parentTaskStopping)) return;

                if (parentTaskStopping)
                {
                    LocksmithLog.ServiceLogger.Debug(" Parent task stopping, created workers: " + taskBase.Name);
                    return;
                }

                LocksmithLog.ServiceLogger.Debug(" worker task: " + taskBase.Name + "  remaining # devices to process: " +
                                  taskBase.DevicesRemaining.Count);
                // These two calls come after the parent check, so a parent that only created
                // workers returns before it updates worker state or registers.
                UpdateWorkerTaskState();
                RegisterTask();

                // The Assessment is built from this policy, and the same policy is handed to both
                // the response manager and the request.
                policy = GetPolicyFromTasksQueryFilter(false);
                assess = new Assessment(policy);

                //Switch to a lightweight mco request with a reference to the existing assessment
                // to allow workers greater control of device retrieval

                mcoRespMgr = new AssessmentMcoResponseManager(assess, policy);
                // The request carries the assessment's device items together with
                // taskBase.DevicesRemaining, the devices this worker still has to process as
                // logged above.
                mcoRequest = new AssessmentMcoRequest(assess.GetDeviceItems(), taskBase.DevicesRemaining, policy);
                //make sure we aren't quitting
                if (ShutDown()) return;

                //Submit the mco request for devices, listening for MCO events
                session = mcoRequest.SubmitRequest(mcoRespMgr.McoEvents, true);

                // Responses are processed with this task passed in. Cleanup then receives the
                // session id returned by SubmitRequest.
                mcoRespMgr.ProcessMcoResponses(this, mcoRequest);
                Cleanup(session);

                // Success is recorded only if no shutdown was requested during processing; a
                // shutdown leaves finalTaskStatus and the empty message unchanged.
                if (!ShutDown())
                {
                    // string.Format with no arguments yields the resource text itself.
                    shutdownMsg = string.Format(Properties.Resources.TaskFinishedTalkingWithPrinters);
                    finalTaskStatus = TaskStatus.TaskAssessmentSucceeded;
                }
                LocksmithLog.ServiceLogger.Debug("AssessmentTask - ExecuteTask Ended:  " + taskBase.Name + " job: " +
                                  taskBase.TaskJob.ToString() + " for task: " + taskBase.ID.ToString());
            }
            catch (ExceptionDatabaseConnection exc)
            {
                // A lost connection also sets the global HasCriticalDBError flag, which
                // AutoGroupsProcessor and AutoGroupsManager check before doing work or waiting on
                // shutdown.
                finalTaskStatus = TaskStatus.TaskDatabaseConnectionError;
                ProcessTaskError(string.Format(Properties.Resources.DatabaseConnectiveError), TaskStatus.TaskDatabaseConnectionError);
                shutdownMsg = string.Format(Properties.Resources.DatabaseConnectiveError);
                LocksmithLog.ServiceLogger.Error("AssessmentTask: " + shutdownMsg);
                // Serious failures go to the Windows event log as well as the service log. The
                // no-devices, policy, license, recommendation and certificate cases below log only
                // to the service log.
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", shutdownMsg, System.Diagnostics.EventLogEntryType.Error);
                BizLogicMgr.Instance.HasCriticalDBError = true;
            }
            catch (ExceptionDatabaseFull exc)
            {
                finalTaskStatus = TaskStatus.TaskDatabaseFull;
                ProcessTaskError(string.Format(Properties.Resources.DatabaseErrorFull), TaskStatus.TaskDatabaseFull);
                shutdownMsg = string.Format(Properties.Resources.DatabaseErrorFull);
                LocksmithLog.ServiceLogger.Error("AssessmentTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", shutdownMsg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (ExceptionDatabase dbEx)
            {
                // This handler sees database exceptions not matched by the two handlers above. The
                // full dbEx.ToString() text goes into both the task error and the log.
                finalTaskStatus = TaskStatus.TaskDatabaseError;
                ProcessTaskError(string.Format(Properties.Resources.DatabaseError, dbEx.ToString()), TaskStatus.TaskDatabaseError);
                shutdownMsg = string.Format(Properties.Resources.DatabaseError, dbEx.ToString());
                LocksmithLog.ServiceLogger.Error("AssessmentTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", shutdownMsg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (EapDeviceLib.EapException exc2)
            {
                finalTaskStatus = TaskStatus.TaskEAPError;
                // The task error shows only exc2.Message, while the log gets the full
                // exc2.ToString() with the stack trace.
                ProcessTaskError(string.Format(Properties.Resources.TaskEAPProcessingError, exc2.Message), TaskStatus.TaskEAPError);
                shutdownMsg = string.Format(Properties.Resources.TaskEAPProcessingError, exc2.ToString());
                LocksmithLog.ServiceLogger.Error("AssessmentTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", shutdownMsg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (ExceptionNoDevicesFound e)
            {
                // An empty device set is treated as a filter outcome and logged at Debug level
                // only.
                finalTaskStatus = TaskStatus.TaskNoDevicesFound;
                ProcessTaskError(
                            string.Format(
                  Properties.Resources.TaskInvalidFilterNoDevices), TaskStatus.TaskNoDevicesFound);

                shutdownMsg = string.Format(Properties.Resources.TaskInvalidFilterNoDevices);
                LocksmithLog.ServiceLogger.Debug("AssessmentTask: " + shutdownMsg);
            }
            catch (ExceptionNoLicensedDevicesFound e)
            {
                finalTaskStatus = TaskStatus.TaskNoLicensedDevicesFound;
                ProcessTaskError(
                            string.Format(
                  Properties.Resources.TaskInvalidFilterNoLicensedDevices), TaskStatus.TaskNoLicensedDevicesFound);

                shutdownMsg = string.Format(Properties.Resources.TaskInvalidFilterNoLicensedDevices);
                LocksmithLog.ServiceLogger.Debug("AssessmentTask: " + shutdownMsg);
            }
            catch (ExceptionInvalidPolicy e)
            {
                finalTaskStatus = TaskStatus.TaskPolicyError;
                ProcessTaskError(
                            string.Format(
                                Properties.Resources.TaskInvalidPolicy), TaskStatus.TaskPolicyError);

                // The exception message is appended only to the logged text, not to the error
                // stored through ProcessTaskError.
                shutdownMsg = string.Format(Properties.Resources.TaskInvalidPolicy) + e.Message;
                LocksmithLog.ServiceLogger.Warn("AssessmentTask: " + shutdownMsg);
            }
            catch (ExceptionLicenses e)
            {
                finalTaskStatus = TaskStatus.TaskLicenseError;
                ProcessTaskError(
                            string.Format(
                                Properties.Resources.TaskLicenseError), TaskStatus.TaskLicenseError);

                shutdownMsg = string.Format(Properties.Resources.TaskLicenseError) + e.Message;
                LocksmithLog.ServiceLogger.Warn("AssessmentTask: " + shutdownMsg);

                // License failures also update the global license status before the finally block
                // reports the task.
                LicenseMgr.Instance.UpdateStatusNotEnoughLicenses();

            }
            catch (ExceptionNoValidRecommendations e)
            {
                finalTaskStatus = TaskStatus.TaskNoValidRecommendations;
                ProcessTaskError(
                            string.Format(
                                Properties.Resources.TaskNoValidRecommendations), TaskStatus.TaskNoValidRecommendations);

                shutdownMsg = string.Format(Properties.Resources.TaskNoValidRecommendations) + e.Message;
                LocksmithLog.ServiceLogger.Warn("AssessmentTask: " + shutdownMsg);

            }
            catch (ExceptionCertificateProcessing e)
            {
                // Certificate processing failures reuse the TaskEAPError status but keep their own
                // message.
                finalTaskStatus = TaskStatus.TaskEAPError;
                ProcessTaskError(
                            string.Format(
                                Properties.Resources.TaskCertificateProcessingError), TaskStatus.TaskEAPError);

                shutdownMsg = string.Format(Properties.Resources.TaskCertificateProcessingError) + e.Message;
                LocksmithLog.ServiceLogger.Warn("AssessmentTask: " + shutdownMsg);
            }
            catch (Exception e)
            {
                // Any other exception is reported to the task as a generic internal error with
                // TaskEAPError status. The full exception text goes only to the logs.
                finalTaskStatus = TaskStatus.TaskEAPError;
                ProcessTaskError(
                            string.Format(
                                Properties.Resources.TaskError, Properties.Resources.InternalError), TaskStatus.TaskEAPError);
                shutdownMsg = string.Format(Properties.Resources.TaskError, e.ToString());
                LocksmithLog.ServiceLogger.Error("AssessmentTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", shutdownMsg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                // Reporting is wrapped in its own try, so a failure there is logged and does not
                // escape ExecuteTask.
                try
                {
                    UnregisterAndSetTaskMsg(shutdownMsg, propagateStatusMsgToParent: true, finalTaskStatus: finalTaskStatus);                                      
                }
                catch (Exception exc)
                {
                    LocksmithLog.ServiceLogger.Error("AssessmentTask.ExecuteTask - UnregisterAndSetTaskMsg Unexpected Exception: " + exc.ToString());

                }
            }
        }
    }
}

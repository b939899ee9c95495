/*
 * Runs certificate work for one device under the task manager. It passes the base task's shutdown,
 * database, license and checkpoint steps, and a parent task that spawns workers stops there. A
 * worker loads its first remaining device and the assessment results. From the
 * identity-certificate recommendation's policy it builds a parameter dictionary: the PKI provider
 * from PLCertificateCreator plus every active policy label. These parameters go to an HPCMRequest,
 * whose response manager then processes the asynchronous reply. Each known exception type maps to
 * its own final task status and message, and the finally block always unregisters the task with
 * whatever status and message were reached.
 */
using DataObjects;
using LocksmithCore;
using PolicyFramework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using TaskManager;

using BusinessObjects;

using CAManager;
using McoTranslation.Message;
using LocksmithBusinessLogic.Properties;
using Common;

namespace AssessmentRemediation
{
    internal class CertificateTask : Task
    {
        /// <summary>
        /// Constructs the task object on a host
        /// </summary>
        /// <param name="taskBase"></param>
        public CertificateTask(TaskBase taskBase)
            : base(taskBase) { }

        #region Methods
        #region Entry point from Thread Manager execute methods
        /// <summary>
        /// Main entry point for most task thread assessment work.
        /// </summary>
        /// <param name="o"></param>
        override internal void ExecuteTask(object o)
        {
            // The thread-manager entry ignores its argument and runs the parameterless overload.
            ExecuteTask();
        }

        /// <summary>
        /// Main method for assessment work, broken out to be more callable.
        /// </summary>
        override internal void ExecuteTask()
        {
            bool taskNeedsReschedule = false;
            // Reset so the finally block never reports a message left from an earlier run; the
            // early returns below leave it empty.
            shutdownMsg = string.Empty;

            Common.LocksmithLog.ServiceLogger.Debug("CertificateTask - ExecuteTask Started:  " + TaskBase.Name + " job: " + TaskBase.TaskJob.ToString() + " processing step: " + TaskBase.TaskProcessingStep.ToString() + " for task dbID: " + TaskBase.ID);

            try
            {

                // Do some preliminary job steps to start the task
                if (ShutDown() || !ProcessTask() || !DatabaseStatus())
                    return;

                //Check licenses now that its a worker
                ValidateLicenses();

                // For task recovery/shutdown support, make so that we can't get into a partial state
                if (!OptimizeNumberOfTasksAndSetupCheckPointRestart(out taskNeedsReschedule))
                    return;

                //Originating user task has created additional worker tasks, normal after above call
                if (taskNeedsReschedule)
                {
                    // Returning here still runs the finally block, which unregisters the parent
                    // with its current status.
                    Common.LocksmithLog.ServiceLogger.Debug(" Parent task stopping, created workers: " + taskBase.Name);
                    return;
                }

                Common.LocksmithLog.ServiceLogger.Debug(" worker task: " + taskBase.Name + "  remaining # devices to process: " + taskBase.DevicesRemaining.Count);

                // Worker state is updated and the task registered before any device work, so the
                // unregister in finally has something to undo.
                UpdateWorkerTaskState();

                RegisterTask();

                // Built from the recommendations the task selects to process; the certificate
                // recommendation is looked up in these results below.
                AssessmentResults assessmentResults = new AssessmentResults(GetRecommendationsToProcess());

                if (ShutDown())
                    return;

                DataObjects.Device device = null;
                Guid taskDeviceID = Guid.Empty;
                // Only the first remaining device is processed. An empty DevicesRemaining makes
                // First throw InvalidOperationException, which the catch-all handler turns into
                // ERROR_CERTIFICATE_PROCESSING.
                taskBase.DevicesRemaining.TryGetValue(taskBase.DevicesRemaining.Keys.First(), out taskDeviceID);
                if (taskDeviceID == Guid.Empty)
                {
                    Common.LocksmithLog.ServiceLogger.Error("Got a Guid.Empty from taskBase.DevicesRemaining which means that there was not a valid device ID");
                    throw new LocksmithCore.ExceptionNoDevicesFound("Got a Guid.Empty from taskBase.DevicesRemaining");
                }
                else
                    device = (Device)Device.Get(taskDeviceID, typeof(Device));

                if (device == null)
                {
                    // A device that no longer loads is counted as completed and skipped, without
                    // setting COMPLETED.
                    workerTaskState.NumRemediationDevicesCompleted++;
                    Common.LocksmithLog.ServiceLogger.Debug("AssessmentDatResponseMgr.ProcessDeviceResponse   Device null skipping");
                    return;
                }
                else
                {
                    DataObjects.Recommendation identityCertificateRecommendation = null;
                    // Without an identity certificate recommendation, nothing is requested and the
                    // task still finishes as COMPLETED when not shutting down.
                    if (assessmentResults.GetIdentityCertificateRecommendation(out identityCertificateRecommendation))
                        if (identityCertificateRecommendation != null)
                        {
                            DataObjects.CertifcateRequestInformation certificateRequestInfo = identityCertificateRecommendation.CertificateRequestInfo;

                            // The policy is loaded from the recommendation's own policy reference;
                            // the state and policy-state outputs are not used afterwards.
                            PolicyVO policyVO = LocksmithBusinessLogic.BizLogicMgr.Instance.GetPolicy(identityCertificateRecommendation.PolicyRef.PolicyDBRef, false, false, false, "", "", out Common.State locksmithState, out Common.PolicyState policyState);
                            PolicyFramework.Policy policy = new PolicyFramework.Policy(policyVO);

                            // These are used as the parameters for the certificate request
                            System.Collections.Generic.Dictionary<string, string> remediationParameters = new System.Collections.Generic.Dictionary<string, string>();

                            // The certificate provider comes from the effective policy
                            Common.ItemId certificateCreatorItemId = new Common.ItemId("PLCertificateCreator");
                            // Throws if the policy has no PLCertificateCreator label or value, and
                            // the catch-all handler then takes over.
                            string certificateCreatorLabelValue = policy.GetPolicyLabelInstance(certificateCreatorItemId).Value.ValueAsString();

                            // Added first, so an active label with the same name fails its Add in
                            // the loop below and the provider value wins.
                            remediationParameters.Add("PkiProviderName", certificateCreatorLabelValue);

                            foreach (PolicyFramework.PolicyLabel label in policy.ActivePolicyLabels)
                            {
                                try
                                {
                                    // Each label is added on its own; a duplicate name or a
                                    // failing ValueAsString is logged at debug level and skipped
                                    // without stopping the loop.
                                    if (label != null && label.Value != null)
                                        remediationParameters.Add(label.Name, label.Value.ValueAsString());
                                }
                                catch (Exception ex)
                                {
                                    LocksmithLog.ServiceLogger.Debug(ex.Message);
                                }
                            }

                            HPCMResponseManager hpcmResponseManager = new HPCMResponseManager(device, assessmentResults);
                            HPCMRequest hpcmRequest = new HPCMRequest(assessmentResults, device, hpcmResponseManager);
                            // The out argument of SubmitRequest replaces this value.
                            Guid requestId = Guid.NewGuid();
                            if (hpcmRequest.SubmitRequest(this, remediationParameters, out requestId))
                            {
                                Common.LocksmithLog.ServiceLogger.Debug("Submitted HPCM Request ID : " + requestId.ToString());
                                // Runs only when SubmitRequest reports a submission; the response
                                // manager handles the reply for this request id.
                                hpcmResponseManager.ProcessAsyncHPCMResponse(this, requestId);
                            }
                        }
                }

                // COMPLETED is set only when no shutdown was requested; otherwise the status
                // reached earlier is kept.
                if (!ShutDown())
                {
                    shutdownMsg = string.Format(Resources.TaskFinishedTalkingWithPrinters);
                    finalTaskStatus = TaskStatus.COMPLETED;
                }

                Common.LocksmithLog.ServiceLogger.Debug("CertificateTask - ExecuteTask Ended:  " + taskBase.Name + " job: " + taskBase.TaskJob.ToString() + " for task: " + taskBase.ID);

            }
            catch (ExceptionDatabaseConnection)
            {
                finalTaskStatus = TaskStatus.ERROR_DATABASE_CONNECTIVE;
                ProcessTaskError(String.Format(Resources.DatabaseConnectiveError), TaskStatus.ERROR_DATABASE_CONNECTIVE);
                shutdownMsg = String.Format(Resources.DatabaseConnectiveError);
                Common.LocksmithLog.ServiceLogger.Error("CertificateTask: " + shutdownMsg);
                EventLog.WriteEntry("Fleet Guard Service", shutdownMsg, EventLogEntryType.Error);
                // A connectivity failure also raises the business logic's critical database flag,
                // which the other database errors leave alone.
                LocksmithBusinessLogic.BizLogicMgr.Instance.HasCriticalDBError = true;

            }
            catch (ExceptionDatabaseFull)
            {
                finalTaskStatus = TaskStatus.ERROR_DATABASE_FULL;
                ProcessTaskError(String.Format(Resources.DatabaseErrorFull), TaskStatus.ERROR_DATABASE_FULL);
                shutdownMsg = String.Format(Resources.DatabaseErrorFull);
                Common.LocksmithLog.ServiceLogger.Error("CertificateTask: " + shutdownMsg);
                EventLog.WriteEntry("Fleet Guard Service", shutdownMsg, EventLogEntryType.Error);
            }
            catch (ExceptionDatabase e)
            {
                finalTaskStatus = TaskStatus.ERROR_DATABASE;
                ProcessTaskError(String.Format(Resources.DatabaseError, e.ToString()), TaskStatus.ERROR_DATABASE);
                shutdownMsg = String.Format(Resources.DatabaseError, e.ToString());
                Common.LocksmithLog.ServiceLogger.Error("CertificateTask: " + shutdownMsg);
                EventLog.WriteEntry("Fleet Guard Service", shutdownMsg, EventLogEntryType.Error);
            }
            catch (ExceptionNoDevicesFound)
            {
                // Also reached through the Guid.Empty device id check above; logged at debug level
                // only.
                finalTaskStatus = TaskStatus.ERROR_NO_DEVICES;
                ProcessTaskError(String.Format(Resources.TaskInvalidFilterNoDevices), TaskStatus.ERROR_NO_DEVICES);
                shutdownMsg = String.Format(Resources.TaskInvalidFilterNoDevices);
                Common.LocksmithLog.ServiceLogger.Debug("CertificateTask: " + shutdownMsg);
            }
            catch (ExceptionLicenses e)
            {
                finalTaskStatus = TaskStatus.ERROR_LICENSES;
                ProcessTaskError(String.Format(Resources.TaskLicenseError), TaskStatus.ERROR_LICENSES);
                shutdownMsg = String.Format(Resources.TaskLicenseError) + e.Message;
                Common.LocksmithLog.ServiceLogger.Warn("CertificateTask: " + shutdownMsg);
                // License failures also update the license manager's not-enough-licenses status.
                LicenseMgr.Instance.UpdateStatusNotEnoughLicenses();
            }
            catch (ExceptionNoValidRecommendations e)
            {
                // Carries ExceptionNoValidRecommendations from the work above, with its message
                // appended to the task message.
                finalTaskStatus = TaskStatus.ERROR_NO_VALID_RECS;
                ProcessTaskError(String.Format(Resources.TaskNoValidRecommendations), TaskStatus.ERROR_NO_VALID_RECS);
                shutdownMsg = String.Format(Resources.TaskNoValidRecommendations) + e.Message;
                Common.LocksmithLog.ServiceLogger.Warn("CertificateTask: " + shutdownMsg);
            }
            catch (ExceptionCertificateProcessing e)
            {
                finalTaskStatus = TaskStatus.ERROR_CERTIFICATE_PROCESSING;
                ProcessTaskError(String.Format(Resources.TaskCertificateProcessingError), TaskStatus.ERROR_CERTIFICATE_PROCESSING);
                shutdownMsg = String.Format(Resources.TaskCertificateProcessingError);
                Common.LocksmithLog.ServiceLogger.Warn("CertificateTask: " + e.Message);
            }
            catch (Exception e)
            {
                // Any other exception, including the First call on an empty device list, is
                // reported as a certificate-processing error with an internal-error message.
                finalTaskStatus = TaskStatus.ERROR_CERTIFICATE_PROCESSING;
                ProcessTaskError(String.Format(Resources.TaskError, Resources.InternalError), TaskStatus.ERROR_CERTIFICATE_PROCESSING);
                shutdownMsg = String.Format(Resources.TaskError, Resources.InternalError);
                Common.LocksmithLog.ServiceLogger.Error("CertificateTask: " + e.Message);
                EventLog.WriteEntry("Fleet Guard Service", shutdownMsg, EventLogEntryType.Error);

            }
            finally
            {
                try
                {
                    // Exceptions from unregistering are logged and swallowed, so none escapes the
                    // finally block.
                    UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
                }
                catch (Exception unexpectedException)
                {
                    Common.LocksmithLog.ServiceLogger.Error("CertificateTask.ExecuteTask  - UnregisterAndSetTaskMsg Unexpected Exception: " + unexpectedException.ToString());
                }
            }
        }
        #endregion Entry point from Thread Manager execute methods
        #endregion Methods
    }
}

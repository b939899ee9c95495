/*
 * Processes one device's response during an assessment task and decides what follow-up work, if
 * any, that device gets. The response is resolved to a stored device. Null, deleted or
 * inaccessible devices are counted through the error-or-skip path and stop there, and inaccessible
 * ones may first be queued for a credential retry. Accessible devices are assessed against the
 * policy. At most one follow-up task is then queued: a device CSR, a certificate or a remediation
 * task. Otherwise the device is counted as remediation-complete. Missing identity info marks the
 * requested device as having wrong credentials, and any other exception is only logged.
 */
using System;
using System.Linq;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using PolicyFramework;
using LocksmithCore;
using TaskManager;
using System.Net;
using static Common.LocksmithLog;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace AssessmentRemediation
{
    /// <summary>
    /// Holds the assessment and policy given at construction, and uses the same pair for every
    /// response it processes.
    /// </summary>
    class AssessmentMcoResponseManager : McoResponseManager
    {
        Policy policy;
        Assessment assessment;

        public AssessmentMcoResponseManager(Assessment assessment, Policy policy)
        {
            this.assessment = assessment;
            this.policy = policy;
        }


        /// <summary>
        /// The device is taken from the response itself; deviceRequested is only used when identity
        /// info is missing.
        /// </summary>
        internal override void ProcessDeviceResponse(McoDatResponse mcoResponse, Task task, DataObjects.Device deviceRequested) {
            try
            {
                ServiceLogger.Debug("====== AssessmentDatResponseMgr.ProcessDeviceResponse  Processing Supported Device - task job: " + task.TaskBase.TaskJob );

                Device device = GetDevice(mcoResponse);

                // A null device gets the same count update as a deleted or inaccessible one, so
                // the task's device totals still advance.
                if (device == null)
                {
                    UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);

                    ServiceLogger.Debug("AssessmentDatResponseMgr.ProcessDeviceResponse   Device null skipping");
                    return;
                }

                if (device.State == Common.State.DELETED)
                {
                    ServiceLogger.Debug("AssessmentDatResponseMgr.ProcessDeviceResponse   Supported Device deleted skipping: " + device.IPAddress);

                    UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                    return;
                }

                // A false result ends processing for this device. When the device flags a
                // credential retry, the worker task is created before the skip count is updated.
                if (!DetermineDeviceStatusAndUpdate(mcoResponse, device, task))
                {
                    ServiceLogger.Debug("Device not supported or cannot access. Skipping processing device: " + device.IPAddress);

                    // queue for credential retry
                    if (device.IsCredentialRetryRequired)
                    {
                        CreateDeviceWorkerTask(task, device);
                    }

                    UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                    return;
                }

                // The assessment count grows only for devices that passed every check above, so
                // skipped devices never add to it.
                task.workerTaskState.NumAssessmentDevicesCompleted++;

                // clear unmanaged credential type since we now have the correct one
                if (!device.IsCredentialRetryRequired)
                {
                    device.Credentialtype = Common.CredentialType.NONE;
                    device.Save();
                }  

                // The remediation permission passed here is checked again below before any task is
                // queued.
                AssessmentResults assessmentResults = assessment.Assess( mcoResponse, device, task.AllowRemediation());

                ServiceLogger.Debug("AssessmentDatResponseMgr.ProcessDeviceResponse - Assessment Results - # Recommendations: " + assessmentResults.Recommendations.Count() +
                    " , HasFixableAutomaticRecommendations: " + assessmentResults.HasFixableAutomaticRecommendations());

                // Only one branch runs per device. The identity-certificate recommendation takes
                // precedence, and even then the full recommendation list is handed to the task
                // that gets created.
                if (task.AllowRemediation()  && assessmentResults.Recommendations.Count > 0 )    
                {
                    Recommendation recommendation = null;

                    ServiceLogger.Debug("\n ======== Processing Automatic Recommendations");

                    // Identity Certificate
                    if (assessmentResults.GetIdentityCertificateRecommendation(out recommendation) && recommendation.OkForAutomaticRemediation())                      
                    {
                        
                        // A CSR task is created only when the device generates the CSR and no
                        // approval is pending. A pending approval falls through to a certificate
                        // task.
                        if (recommendation.CertificateRequestInfo.DeviceGeneratedCsr  &&  !device.CertifcateApprovalPending )
                        {
                            BizLogicMgr.Instance.CreateDeviceCsrTask(assessmentResults.Recommendations, device, true, DataObjects.VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)),
                                                            task.TaskBase.IsTaskBlocking(), task.TaskBase.ParentID, task.TaskBase.ParentName, task.GetTaskJobForDeviceCsr());
                        }
                        else
                        {
                            BizLogicMgr.Instance.CreateCertificateTask(assessmentResults.Recommendations, device, true, DataObjects.VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)),
                                                                 task.TaskBase.IsTaskBlocking(), task.TaskBase.ParentID, task.TaskBase.ParentName, task.GetTaskJobForCertificate());
                        }

                    }
                    else if (assessmentResults.HasFixableAutomaticRecommendations())
                    {
                        // In debug mode a message is formatted with a fixed count of 1 and the
                        // connection's IP address.
                        if (DataConstants.inDebugMode)
                        {
                            string msg = string.Format(LocksmithBusinessLogic.Properties.Resources.RemediationTask, 1, device.ActiveConnectionRef.ConnectionRefIPAddress);
                            task.scheduleTaskManager.LogMsgToScheduledTaskMgr(msg, task.TaskBase.ID);
                        }

                        BizLogicMgr.Instance.CreateRemediationTask(assessmentResults.Recommendations, device, true, DataObjects.VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)),
                                                               task.TaskBase.IsTaskBlocking(), task.TaskBase.ParentID, task.TaskBase.ParentName, task.GetTaskJobForRemediation(), "");

                    }
                    else
                    {
                        // Here and in the outer else, a device that gets no follow-up task is
                        // counted as remediation-complete right away. Queued devices are not
                        // counted here.
                        task.workerTaskState.NumRemediationDevicesCompleted++;
                        ServiceLogger.Debug("AssessmentDatResponseMgr.ProcessDeviceResponse - No automatic recommendation can be processed");
                    }
                }
                else
                {
                    task.workerTaskState.NumRemediationDevicesCompleted++;
                    ServiceLogger.Debug("AssessmentDatResponseMgr.ProcessDeviceResponse - No automatic recommendation can be processed");
                }               
            }
            catch (LocksmithCore.ExceptionMissingDeviceIdentityInfo ) 
            {
                // The requested device, not the resolved one, gets the wrong-credentials status,
                // because resolution may not have completed.
                string strError = string.Format(LocksmithBusinessLogic.Properties.Resources.TaskMissingIdentityInfo);

                ServiceLogger.Error("AssessmentDatResponseMgr.ProcessDeviceResponse - ExceptionMissingDeviceIdentityInfo: ");

                task.SetTaskMsg(strError);

                SetDeviceConnectivityStatus(deviceRequested, ConnectivityStatus.WRONG_CREDENTIALS);
            }
            catch (Exception e)
            {
                // No task count or device status is changed for this device here.
                ServiceLogger.Error("AssessmentDatResponseMgr.ProcessDeviceResponse (device supported) - Unexpected exception: " + e.ToString());
            }
        }
    }
}

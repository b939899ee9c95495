/*
 * Handles a device's reply to the CSR request by reading the CSR value through the same DeviceItem
 * that was added to the request. If a non-empty CSR comes back as supported, it is stored on the
 * device and a certificate task is created under the constructor's policy. Otherwise the
 * identity-certificate recommendation is raised to high severity with a reason, and a remediation
 * task is created if any automatic fix exists. Every path that stops work for the device calls
 * UpdateTaskCountWithErrorOrSkipDeviceProcessing at most once; the ExceptionNoValidRecommendations
 * path calls it before throwing, so the catch-all skips it.
 */
using System;
using System.Linq;
using Common;
using DataObjects;
using EapDeviceLib;
using LocksmithBusinessLogic;
using LocksmithCore;
using LocksmithBusinessLogic.Properties;
using PolicyFramework;
using TaskManager;

namespace AssessmentRemediation
{
    internal class DeviceCsrMcoResponseMgr : McoResponseManager
    {
        // data
        private Policy policy;
        /// <summary>
        /// Recommendations for the device being handled; its identity-certificate recommendation is
        /// updated when no usable CSR arrives, and its full list goes to the certificate or
        /// remediation task.
        /// </summary>
        private AssessmentResults assessmentResults;
        /// <summary>
        /// Must be the same item instance that DeviceCsrMcoRequest added to the request, so
        /// GetDeviceValue can find its value in the response.
        /// </summary>
        private DeviceItem csrDeviceItem;

        // methods
        public DeviceCsrMcoResponseMgr(AssessmentResults assessmentResults, Policy policy, DeviceItem csrDeviceItem)
        {
            this.assessmentResults = assessmentResults;
            this.policy = policy;
            this.csrDeviceItem = csrDeviceItem;
        }

        // ============= implementation of base class abstract
        internal override void   ProcessDeviceResponse(McoDatResponse response, TaskManager.Task task, Device deviceRequested)
        {
            // Only successful device results are handled; any other result code leaves the method
            // without touching the task count.
            if (response.DeviceResponse.DeviceResultCode == DeviceResultCode.Success)
            {
                LocksmithLog.ServiceLogger.Debug("=============== DeviceCsrMcoResponseMgr.ProcessDeviceResponse  Processing Supported Device -  task job: " + task.TaskBase.TaskJob);
                try
                {
                    Device deviceResponded = GetDevice(response);
                    if (deviceResponded == null)
                    {
                        UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                        LocksmithLog.ServiceLogger.Debug("DeviceCsrMcoResponseMgr.ProcessDeviceResponse   Device null skipping");
                        return;
                    }
                    // deal with device deleted after request submitted 
                    if (deviceResponded.State == State.Deleted)
                    {
                        LocksmithLog.ServiceLogger.Debug("DeviceCsrMcoResponseMgr.ProcessDeviceResponse   Supported Device deleted skipping: " + deviceResponded.IPAddress);
                        UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                        return;
                    }
                    // If was removed from supported list update DorL etc and return
                    if (!DetermineDeviceStatusAndUpdate(response, deviceResponded, task))
                    {
                        // DetermineDeviceStatusAndUpdate returned false, so the device is saved to
                        // keep whatever status that call set before the task count is updated.
                        LocksmithLog.ServiceLogger.Debug("Device not supported or cannot access. Skipping processing device: " + deviceResponded.IPAddress);
                        deviceResponded.Save();
                        UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                        return;
                    }

                    DeviceValue csrValues = csrDeviceItem.GetDeviceValue(response);
                    // The certificate path needs both a SUPPORTED status and a non-empty string; a
                    // supported but empty CSR falls through to the recommendation path below.
                    if (csrValues.ValueStatus == AttributeStatus.SUPPORTED && !string.IsNullOrEmpty(csrValues.Value.ValueAsString()))
                    {
                        deviceResponded.DeviceIdentityCsr = csrValues.Value.ValueAsString();
                        deviceResponded.Save();
                        // The policy reference comes from the constructor's policy, while the
                        // remediation path below takes its policy from the task's query filter.
                        BizLogicMgr.Instance.CreateCertificateTask(assessmentResults.Recommendations, deviceResponded, true, VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)), task.TaskBase.IsTaskBlocking(), task.TaskBase.ParentID, task.TaskBase.ParentName, task.GetTaskJobForCertificate());
                    }
                    else
                    {
                        // Update identity recommendation
                        Recommendation identityRecommendation;
                        if (assessmentResults.GetIdentityCertificateRecommendation(out identityRecommendation))
                        {
                            // A missing or unusable CSR is treated as high severity on the
                            // identity certificate recommendation before its state is
                            // recalculated.
                            identityRecommendation.RecAssessmentStatus = RecommendationAssessmentStatus.highSeverity;
                            identityRecommendation.UpdateRecommendationState();

                            var reasonValues = new System.Collections.Generic.Dictionary<ReasonValueName, ReasonValue>();

                            ReasonId reasonId = csrValues.GetReasonId();
                            // An empty value gets DeviceCsrEmpty in place of the status-derived
                            // reason, except when the reason is already StorageFileDoesNotExist.
                            // For example, a supported but empty value becomes DeviceCsrEmpty.
                            if (string.IsNullOrEmpty(csrValues.Value.ValueAsString()) && reasonId != ReasonId.StorageFileDoesNotExist)
                            {
                                reasonId = ReasonId.DeviceCsrEmpty;
                            }

                            // The reason is created with an empty value map and marked
                            // ActionRequired.
                            Reason reason = new Reason(reasonId, reasonValues, new ItemId("PLCertificateRequestCreator"),
                                ReasonStatus.ActionRequired);
                            identityRecommendation.Reasons.Add(reason);
                            identityRecommendation.Save();
                        }
                        else
                        {
                            string message =
                                "DeviceCsrMcoResponseMgr.ProcessDeviceResponse - Identity certificate recommendations do not exist";
                            LocksmithLog.ServiceLogger.Error(message);
                            // A missing identity recommendation only aborts the device when there
                            // are no recommendations at all. The count is updated here before the
                            // throw, and the generic catch below checks the exception type so it
                            // is not updated twice.
                            if (assessmentResults.Recommendations.Count() == 0)
                            {
                                UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                                throw new ExceptionNoValidRecommendations(message);
                            }
                        }

                        // Reached both after the identity recommendation was updated and after the
                        // error log. A remediation task is created only when an automatic fix
                        // exists; otherwise the device is counted as skipped.
                        if (assessmentResults.HasFixableAutomaticRecommendations())
                        {
                            BizLogicMgr.Instance.CreateRemediationTask(assessmentResults.Recommendations, deviceResponded, true, VOHelper.CreatePolicyReferenceVO(new PolicyReference(task.GetPolicyFromTasksQueryFilter(false))), task.TaskBase.IsTaskBlocking(), task.TaskBase.ParentID, task.TaskBase.ParentName, task.GetTaskJobForRemediation(), ""); // empty string = no user auth
                        }
                        else
                        {
                            UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                        }
                    }
                }
                catch (ExceptionMissingDeviceIdentityInfo)
                {
                    // Missing identity info sets the task message and marks the device
                    // connectivity Unexpected; other exceptions are logged and update the task
                    // count with an error.
                    string taskError = string.Format(Resources.TaskMissingIdentityInfo);
                    // Unlike the generic catch, this path does not update the task count.
                    LocksmithLog.ServiceLogger.Error("DeviceCsrMcoResponseMgr.ProcessDeviceResponse - ExceptionMissingDeviceIdentityInfo: ");
                    task.SetTaskMsg(taskError);
                    // The status goes on the requested device, because the responding device may
                    // not have been resolved when the exception was thrown.
                    SetDeviceConnectivityStatus(deviceRequested, ConnectivityStatus.Unexpected);
                }
                catch (Exception e)
                {
                    LocksmithLog.ServiceLogger.Error("DeviceCsrMcoResponseMgr.ProcessDeviceResponse (device supported) - Unexpected exception: " + e.ToString());
                    // ExceptionNoValidRecommendations already updated the task count before it was
                    // thrown, so only other exceptions update it here.
                    if (!(e is ExceptionNoValidRecommendations))
                    {
                        UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                    }
                }
            }
        }
    }
}

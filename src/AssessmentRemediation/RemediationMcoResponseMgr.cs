/*
 * Takes a device's response to a remediation task and turns it into stored recommendation results.
 * ProcessDeviceResponse acts only on a successful device result. It resets the device's
 * credential-retry state, then calls ProcessRemediationResults. That method re-checks each
 * recommendation still marked NotRemediated against the response, and copies newly working
 * credentials onto the device through SetDeviceAccessCredentialsIfChanged. The rebuilt
 * recommendations are saved, added back into the shared assessmentResults and rolled up into a
 * per-device summary, and every record from one pass carries the same fresh assessment id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BizLogicMgr = LocksmithBusinessLogic.BizLogicMgr;

using Common;
using EapDeviceLib;
using PolicyFramework;
using DataObjects;
using LocksmithBusinessLogic.Properties;


using TaskManager;
using LocksmithCore;
using System.Security.Cryptography.X509Certificates;
using McoTranslation.Message;
using McoCommonLib.MCObjectModel;
using LocksmithBusinessLogic;

namespace AssessmentRemediation
{
    /// <summary>
    /// Response manager used for remediation tasks. One instance keeps the policy and the results
    /// collection and uses them for every device response it handles.
    /// </summary>
    internal class RemediationMcoResponseMgr : McoResponseManager
    {
        /// <summary>
        /// Used to build the parser, look up policy labels and their severities, check
        /// reporting-suppression flags, and stamp the policy name and id on the device.
        /// </summary>
        private readonly Policy policy;
        /// <summary>
        /// Read as the list of recommendations to re-check, and appended to with the rebuilt ones,
        /// so it is both the input and the output of each pass.
        /// </summary>
        private readonly AssessmentResults assessmentResults;

        /// <summary>
        /// The remediate response manager, which is used to prase the Mco result set returned by the DAT and then 
        /// save the ones that have been remediated.
        /// </summary>
        /// <param name="assessmentResults">Results that are saved real time and, at the end, in the database.</param>
        /// <param name="policy">The policy being applied.</param>
        public RemediationMcoResponseMgr(AssessmentResults assessmentResults, Policy policy)
        {
            // Both references are stored as given with no null check, so a null argument only
            // fails later, when it is first used.
            this.assessmentResults = assessmentResults;
            this.policy = policy;
        }

        /// <summary>
        /// Nothing at all happens for any DeviceResultCode other than Success: no log entry, no
        /// task counter change and no device update. On the success path,
        /// NumRemediationDevicesCompleted goes up only if every step in the try block completes.
        /// </summary>
        internal override void ProcessDeviceResponse(McoDatResponse mcoResponse, Task task, Device device)
        {
            if (mcoResponse.DeviceResponse.DeviceResultCode == DeviceResultCode.Success)
            {
                LocksmithLog.ServiceLogger.Debug("=============== RemediationDatResponseMgr.ProcessDeviceResponse  Processing Supported Device -  task job: " + task.TaskBase.TaskJob);
                try
                {
                    // A null device and a disabled device are both counted through the same
                    // helper, then the method returns before any record is written.
                    if (device == null)
                    {
                        // This should never happen
                        LocksmithLog.ServiceLogger.Debug("RemediationDatResponseMgr.ProcessDeviceResponse   Device null skipping");
                        UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                        return;
                    }

                    if(device.State == State.Disabled)
                    {
                        // This could happen if user deletes the device at the same time task is running
                        LocksmithLog.ServiceLogger.Debug("RemediationDatResponseMgr.ProcessDeviceResponse   Supported Device deleted skipping: " + device.IPAddress);
                        UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                        return;
                    }

                    // Runs before the credential fields below are reset and saved, and receives
                    // the raw response and the task.
                    DetermineDeviceStatusAndUpdate(mcoResponse, device, task);

                    // reset device credentials being used (used later to retry control on other credentials again)
                    device.Credentialtype = CredentialType.NoCredentials;
                    // The reset is saved at once, before any recommendation work. It therefore
                    // stays in the database even if a later step throws.
                    device.IsCredentialRetryRequired = false;
                    device.Save();

                    DeviceAssessmentSummary summaryForDevice = new DeviceAssessmentSummary();
                    // One new id per device per pass. ProcessRemediationResults, the assessment
                    // log and the device status update all receive this same value, which ties
                    // their records together.
                    Guid assessmentId = Guid.NewGuid();

                    //  this processes what has been fixed by the DAT
                    List<Recommendation> newRecommendations = ProcessRemediationResults(mcoResponse, device, assessmentId, task);

                    // now make the data available in the real-time
                    // and also update the device's status depending on its assessment results
                    foreach (Recommendation recommendation in newRecommendations)
                    {
                        // The summary keeps the highest state seen across all recommendations.
                        // Severity is raised only from recommendations that report failure.
                        summaryForDevice.UpdateToHighestAssessedRecommendationState(recommendation.RecAssessmentStatus);
                        recommendation.UpdateRecommendationState();
                        // The state is updated before the save, so the stored row holds the
                        // updated state. Recommendations created in ProcessRemediationResults are
                        // saved once there and then saved again here.
                        recommendation.Save();                        
                        if (recommendation.IsFailed())
                        {
                            summaryForDevice.UpdateToHighestAssessedPLSeverityLevel(recommendation.Severity);
                        }  
                        // Adding to the shared results is what makes each recommendation visible
                        // to real-time readers before the device summary is written.
                        assessmentResults.AddRecommendation(recommendation);                         
                    }
                    // This is logged only. Processing goes on, and the summary below is still
                    // written with that state.
                    if (RecommendationAssessmentStatus.NotAssessed == summaryForDevice.HighestAssessedRecommendationState)
                    {
                        LocksmithLog.ServiceLogger.Debug("Assessment - Error RecommendationState is NotAssessed");
                    }

                    // update data that is persisted in the EAPDeviceInfo in the database
                    summaryForDevice.UpdateAndSaveAssessmentLog(device, assessmentId, policy);
                    // Local time from DateTime.Now, in the same style as the other timestamps in
                    // this file.
                    device.LastAssessed = DateTime.Now;
                    device.LastAssessedPolicyName = policy.PolicyName;
                    device.LastAssessedPolicyId = policy.PolicyID;
                    summaryForDevice.UpdateDevicesStatusAfterAssessmentAndSave(device, assessmentId);
                    // Reached only after every save above succeeds. Any exception skips this
                    // increment.
                    task.workerTaskState.NumRemediationDevicesCompleted += 1;
                }
                catch (ExceptionMissingDeviceIdentityInfo)
                {
                    string taskStatus = string.Format(Resources.TaskMissingIdentityInfo);
                    LocksmithLog.ServiceLogger.Error("RemediationDatResponseMgr.ProcessDeviceResponse - ExceptionMissingDeviceIdentityInfo: ");
                    // The resource text becomes the task message. The device is then marked as a
                    // valid, supported device, and the completed-device counter is not
                    // incremented.
                    task.SetTaskMsg(taskStatus);
                    SetDeviceConnectivityStatus(device, ConnectivityStatus.ValidIPAndSupportedDevice);
                }
                catch (Exception e)
                {
                    // Any other exception is logged and swallowed. Saves made before the failure,
                    // such as the credential reset and recommendations already saved, are not
                    // rolled back.
                    LocksmithLog.ServiceLogger.Error("RemediationDatResponseMgr.ProcessDeviceResponse (device supported) - Unexpected exception: " + e);
                }
            }
        }

        /// <summary>
        /// Walks every recommendation in assessmentResults. A recommendation that is not
        /// NotRemediated is restamped and passed through. A NotRemediated one is re-evaluated
        /// action by action, and a new recommendation is built from its worst action status. That
        /// new one is returned only if its status is not Remediated, or if the server config asks
        /// for passed recommendations. For example, three NotRemediated recommendations that all
        /// end up Remediated, with that setting off, contribute nothing to the returned list.
        /// </summary>
        internal List<Recommendation> ProcessRemediationResults(McoDatResponse mcoResponse, Device device, Guid assessmentId, Task task)
        {                        
            // The parser maps each action's DeviceItemId to the DeviceItem that knows how to read
            // its value out of the response.
            AssessmentParser aParser = new AssessmentParser(policy);
            List<Recommendation> newRecommendations = new List<Recommendation>();
            
            foreach (Recommendation r in assessmentResults.Recommendations)
            {
                // Only these recommendations are looked at again against the response. Every other
                // status goes to the else branch at the bottom.
                if (r.RecAssessmentStatus == RecommendationAssessmentStatus.NotRemediated)
                {
                    DeviceItem deviceItem = null;
                    DeviceValue deviceValue = null;
                    RecommendationAssessmentStatus recAssessmentStatus = RecommendationAssessmentStatus.NotAssessed;
                    RecommendationAssessmentStatus recActionStatus = RecommendationAssessmentStatus.NotAssessed;
                    // Starts at Low. Each action that is still not remediated overwrites it, so
                    // the label severity of the last such action is kept. It is then only raised
                    // to r.Severity when there are no-fix reasons.
                    SeverityType severityLevel = SeverityType.Low;
                    Reason reasonActionResult = null;
                    List<Reason> reasons = new List<Reason>();
                    Recommendation newRecommendation = new Recommendation();
                    // A single empty dictionary is shared by every Reason built for this
                    // recommendation. Nothing in this method adds entries to it.
                    IDictionary<Common.ReasonValueName, ReasonValue> reasonValuesDictionary = new Dictionary<Common.ReasonValueName, ReasonValue>();

                    // Set only when a certificate item succeeded. It triggers clearing and saving
                    // the original recommendation's actions after the loop.
                    bool isSavedChangesToRecAction = false;
                    //  foreach action (mco) determine if it was remediated
                    foreach (RecommendationAction recActionfromrec in r.RecommendationActions)
                    {
                        // Reset for each action so the previous action's reason is not added to
                        // the list a second time.
                        reasonActionResult = null;

                        //   First figure out the payload in the mco
                        deviceItem = aParser.GetDeviceItem(recActionfromrec.DeviceItemId);
                        // For a device identity certificate, the response value is a base64
                        // string. It is decoded into an X509Certificate2 and written back into the
                        // response's Mco, so that GetDeviceValue below reads a certificate object
                        // and not the raw text.
                        if (deviceItem.DatItemId.Name.Equals("CertDeviceIdentity"))
                        {
                            string p12Password = null;
                            KeyValuePair<Mco, McoResponseResult> mcoInfo;
                            // If the response holds no Mco for this item's config id, the value is
                            // left untouched and GetDeviceValue works from whatever the response
                            // contains.
                            if (mcoResponse.GetMcoFromResponse(DatUtil.GetConfigItemId(deviceItem.DatItemId), out mcoInfo))
                            {
                                object payLoadObj = mcoInfo.Key.Value;
                                if (recActionfromrec.Parameters.ContainsKey("password"))
                                {
                                    p12Password = recActionfromrec.Parameters["password"];
                                }
                                // The password parameter is optional and stays null when absent. A
                                // payload that is not a string becomes null, and
                                // Convert.FromBase64String then throws. The exception leaves this
                                // method and is caught by ProcessDeviceResponse's general handler.
                                X509Certificate2 certificate = new X509Certificate2(Convert.FromBase64String(payLoadObj as string), p12Password);
                                mcoInfo.Key.Value = certificate;
                            }
                        }


                        deviceValue = deviceItem.GetDeviceValue(mcoResponse);
                        PolicyLabel label = null;

                        // A valid value read back from the device counts as a successful
                        // remediation of this action.
                        if (DeviceValueStatus.ValidValue == deviceValue.ValueStatus)
                        {

                            recActionStatus = RecommendationAssessmentStatus.Remediated;
                            // Copies a credential onto the device only for the credential item
                            // names handled in that method. For every other item the call does
                            // nothing.
                            SetDeviceAccessCredentialsIfChanged(recActionfromrec, deviceValue, device);

                            DeviceChange change = null;
                            // A certificate item always gets a change record with a SimpleSuccess
                            // reason, and SSL validation is switched on for the device. Any other
                            // item gets a change record unless the policy suppresses reporting for
                            // its label.
                            if (deviceItem.DatItemId.Name.Equals("CertDeviceIdentity") || deviceItem.DatItemId.Name.Equals("CertInstallFromCSR"))
                            {
                                device.EnforceSslCertifcateValidation = true;
                                device.SslValidCert = Common.LSCredentialStatus.Works;
                                change = new DeviceChange(r, recActionfromrec, ReasonId.SimpleSuccess, task.GetChangeRecordTaskName(), System.DateTime.Now, deviceValue.Value);
                                isSavedChangesToRecAction = true;
                            }
                            else
                            {
                                string policyLabelName = policy.GetPolicyLabelInstance(recActionfromrec.PolicyItemId).Name;
                                if (!IsReportingToBeSupressed(policyLabelName))
                                {
                                    change = new DeviceChange(r, recActionfromrec, task.GetChangeRecordTaskName(), System.DateTime.Now, deviceValue.Value);
                                }
                            }
                            // change stays null only when reporting was suppressed. In that case
                            // LastChangedWhen is not updated either.
                            if (change != null)
                            {
                                change.Save();
                                device.LastChangedWhen = System.DateTime.Now;
                            }
                        }
                        else // still not remediated result
                        {
                            label = policy.GetPolicyLabelInstance(recActionfromrec.PolicyItemId);
                            // capture severity of unsupported item for total device severity assignment
                            severityLevel = label.Severity;
                            // The call itself succeeded, but the value is not valid, which means
                            // the device does not support the setting. The label's
                            // UnsupportedBehavior decides whether that counts as a pass
                            // (Remediated) or a fail (NoFixReason).
                            if (McoResultCode.Success == deviceValue.Result)  // unsupported setting
                            {
                                if (UnsupportedBehaviorType.UnsupportedIsPass == label.UnsupportedBehavior)
                                {
                                    // record behavior indicates result was pass even though device data value was unsupported
                                    // set reason to unsupported setting
                                    reasonActionResult = new Reason(ReasonId.CouldNotFixUsingDat, reasonValuesDictionary, recActionfromrec.PolicyItemId, ReasonStatus.Pass);                                            
                                    recActionStatus = RecommendationAssessmentStatus.Remediated;
                                }
                                else  // unsupported is fail
                                {
                                    reasonActionResult = new Reason(ReasonId.CouldNotRetrieveValueUsingDat, reasonValuesDictionary, recActionfromrec.PolicyItemId, ReasonStatus.Fail);                                           
                                    recActionStatus = RecommendationAssessmentStatus.NoFixReason;
                                }
                            }
                            else  // device failure gets reported as a NoFixReason
                            {
                                // Any failed call takes its reason id from the device value and is
                                // always reported as NoFixReason.
                                reasonActionResult = new Reason(deviceValue.GetReasonId(), reasonValuesDictionary, recActionfromrec.PolicyItemId, ReasonStatus.Fail);
                                recActionStatus = RecommendationAssessmentStatus.NoFixReason;
                            }
                            // Checked after the branches above, whatever their outcome. It only
                            // changes the in-memory device; nothing in this method saves it.
                            if (deviceValue.Reason == McoResultReason.InvalidSignatureFromDevice)
                            {
                                device.SslValidCert = Common.LSCredentialStatus.SslValidationFailed;
                            }
                        }
                        if (reasonActionResult != null)
                        {
                            reasons.Add(reasonActionResult);
                        }

                        // save the worst case status of all actions within the recommendation
                        if (recActionStatus > recAssessmentStatus)
                        {
                            recAssessmentStatus = recActionStatus;
                        }
                    }
                    if (isSavedChangesToRecAction)
                    {
                        // Done after the action loop, so the collection is not changed while it is
                        // being enumerated.
                        r.RecommendationActions.Clear();
                        r.Save();
                    }
                    // now need to check and save "no fix" results for recommendations that are comprised of multiple policy labels
                    List<Reason> noFixReasons = r.GetNoFixReasons();
                    reasons.AddRange(noFixReasons);

                    // save the severity and highest status of all the actions that failed
                    if (noFixReasons.Count > 0)
                    {
                        // Any no-fix reason lifts the status to at least NoFixReason and the
                        // severity to at least the recommendation's own severity, even if every
                        // action was remediated.
                        if (recAssessmentStatus < RecommendationAssessmentStatus.NoFixReason)
                        {
                            recAssessmentStatus = RecommendationAssessmentStatus.NoFixReason;
                        }
                        if (severityLevel < r.Severity)
                        {
                            severityLevel = r.Severity;
                        }
                    }
                    // A failed result is always recorded. A fully remediated result is recorded
                    // only when the server config asks for passed recommendations.
                    if (recAssessmentStatus != RecommendationAssessmentStatus.Remediated || BizLogicMgr.Instance.ServerConfig.GeneratePassedRecommendations)
                    {
                        // finally create a recommendation with all of the results for this recommendation
                        // (Note: some recommendations do not necessarily have any actions)
                        DeviceReference device1 = new DeviceReference(device);
                        PolicyReference policy1=new PolicyReference(policy);
                        ServerReference server = new ServerReference(BizLogicMgr.Instance.ServerConfig.Server);
                        List<RecommendationAction> emptyActionsList = new List<RecommendationAction>();
                        // The new record has no actions, only reasons. It links back to the
                        // original through AssessmentItemId, and to this pass through
                        // assessmentId.
                        newRecommendation = new Recommendation(device1, policy1, server, DateTime.Now, assessmentId,
                                                               severityLevel, device.Name, emptyActionsList, reasons,
                                                               recAssessmentStatus, r.AssessmentItemId);
                        newRecommendation.Save();
                        newRecommendations.Add(newRecommendation);
                    }
                }
                else
                {
                    // Recommendations in any other state keep their status. They only get the new
                    // assessment id and time, so they belong to this pass.
                    r.AssessmentAndPolicyUniqueID = assessmentId;
                    r.Date = System.DateTime.Now;
                    r.Save();
                    newRecommendations.Add(r);
                }
                
                
            }

            return newRecommendations;
        }

        /// <summary>
        /// Checks five password labels, each against its own suppress-flag label. It returns true
        /// only if an active label with the matching flag name exists and its value reads as true.
        /// For example, "PL8021xPassword" with an active "PL8021xSuppressReporting" set to true
        /// returns true, and no change record is made. Any name not in the chain returns false.
        /// </summary>
        private bool IsReportingToBeSupressed(string policyName)
        {
            if (policyName.Equals("PLBootloaderPassword"))
            {
                // Null entries in ActivePolicyLabels are skipped, so they never match.
                if (policy.ActivePolicyLabels.Any(p=>p!=null && p.Name.Equals("PLBootLoaderSuppressReporting") && p.Value.ValueAsBool().Equals(true)))
                    return true;
            }
            else if(policyName.Equals("PL8021xPassword"))
            {
                if (policy.ActivePolicyLabels.Any(p => p != null && p.Name.Equals("PL8021xSuppressReporting") && p.Value.ValueAsBool().Equals(true)))
                    return true;
            }
            else if (policyName.Equals("PLServiceAccessCode"))
            {
                if (policy.ActivePolicyLabels.Any(p => p != null && p.Name.Equals("PLServiceAccessCodeSuppressReporting") && p.Value.ValueAsBool().Equals(true)))
                    return true;
            }
            else if (policyName.Equals("PLWifiDirectPasscode"))
            {
                if (policy.ActivePolicyLabels.Any(p => p != null && p.Name.Equals("PLWifiDirectPasscodeSuppressReporting") && p.Value.ValueAsBool().Equals(true)))
                    return true;
            }
            else if (policyName.Equals("PL8021xWirelessPassword"))
            {
                if (policy.ActivePolicyLabels.Any(p => p != null && p.Name.Equals("PL8021xWirelessSuppressReporting") && p.Value.ValueAsBool().Equals(true)))
                    return true;
            }            
            return false;
        }

        /// <summary>
        /// When a remediated value shows that passwords/credentials now work, saves the credential values into the database.
        /// </summary>
        protected internal void SetDeviceAccessCredentialsIfChanged(RecommendationAction recAction, DeviceValue deviceValue, Device device)
        {
            bool savedChangesToDevice = false;

            if (deviceValue.DeviceItemId.Name.Equals("DVUnifiedPassword"))
            {
                if (DeviceValueStatus.ValidValue == deviceValue.ValueStatus)
                {
                    // The stored password comes from the value the action asked for, not from
                    // anything read back from the device.
                    device.Credentials.AdminPassword = recAction.ActionValue.LabelValue.ValueAsString();
                    device.Credentials.FlagAdminPasswordSet = true;
                    device.AdminCredentialWorks = LSCredentialStatus.Works;
                    savedChangesToDevice = true;
                    LocksmithLog.ServiceLogger.Debug("Saved the value because it changed for " + deviceValue.DeviceItemId.Name);
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug("Did not save the value for " + deviceValue.DeviceItemId.Name + " because the status is " + deviceValue.ValueStatus);
                }
            }
            else if (deviceValue.DeviceItemId.Name.Equals("DVSnmpV3"))
            {
                if (DeviceValueStatus.ValidValue == deviceValue.ValueStatus)
                {
                    // if the current status indicates SNMP is off, then we want to delete the credentials because they are no longer necessary
                    if(!deviceValue.Value.ValueAsBool())
                    {
                        device.Credentials.SnmpV3UserName = string.Empty;
                        device.Credentials.FlagSnmpV3UserNameSet = false;
                        device.Credentials.SnmpV3AuthenticationPassword = string.Empty;
                        device.Credentials.FlagSnmpV3AuthenticationPasswordSet = false;
                        device.Credentials.SnmpV3PrivacyPassword = string.Empty;
                        device.Credentials.FlagSnmpV3PrivacyPasswordSet = false;
                        LocksmithLog.ServiceLogger.Debug("Saved the value because it changed for " + deviceValue.DeviceItemId.Name);
                    }

                    savedChangesToDevice = true;
                    LocksmithLog.ServiceLogger.Debug("Saved the value because it changed for " + deviceValue.DeviceItemId.Name);
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug("Did not save the value for " + deviceValue.DeviceItemId.Name + " because the status is " + deviceValue.ValueStatus);
                }
            }
            else if (deviceValue.DeviceItemId.Name.Equals("DVSnmpV3Credentials"))
            {
                if (DeviceValueStatus.ValidValue == deviceValue.ValueStatus)
                {
                    string errorMessage;
                    string tempString;

                    // username, authPassword and privacyPassword are required; a missing one is
                    // logged and throws ApplicationException. Fields already assigned stay on the
                    // in-memory device, but the save at the end is skipped. The exception reaches
                    // ProcessDeviceResponse's general handler.
                    if (recAction.Parameters.TryGetValue("username", out tempString))
                    {
                        device.Credentials.SnmpV3UserName = tempString;
                        device.Credentials.FlagSnmpV3UserNameSet = true;
                    }
                    else
                    {
                        errorMessage = "ResponseManager.SetDeviceCredentialsIfChanged - Error username is not in the parameters list for SnmpV3";
                        LocksmithLog.ServiceLogger.Error(errorMessage);
                        throw new ApplicationException(errorMessage);
                    }
                    if (recAction.Parameters.TryGetValue("authPassword", out tempString))
                    {
                        device.Credentials.SnmpV3AuthenticationPassword = tempString;
                        device.Credentials.FlagSnmpV3AuthenticationPasswordSet = true;
                    }
                    else
                    {
                        errorMessage = "ResponseManager.SetDeviceCredentialsIfChanged - Error authPassword is not in the parameters list for SnmpV3";
                        LocksmithLog.ServiceLogger.Error(errorMessage);
                        throw new ApplicationException(errorMessage);
                    }
                    // authProtocol and privacyProtocol are optional. When present they must match
                    // an enum member name exactly and case-sensitively: "Sha" maps to Sha, while
                    // "sha" throws.
                    if (recAction.Parameters.TryGetValue("authProtocol", out tempString))
                    {
                        if (tempString.Equals(LSSnmpV3AuthenticationProtocolType.Md5.ToString()))
                            device.Credentials.SnmpV3AuthenticationProtocol = LSSnmpV3AuthenticationProtocolType.Md5;
                        else if (tempString.Equals(LSSnmpV3AuthenticationProtocolType.Sha.ToString()))
                            device.Credentials.SnmpV3AuthenticationProtocol = LSSnmpV3AuthenticationProtocolType.Sha;
                        else
                        {
                            errorMessage = "ResponseManager.SetDeviceCredentialsIfChanged - Error authProtocols has an invalid value: " + tempString;
                            LocksmithLog.ServiceLogger.Error(errorMessage);
                            throw new ApplicationException(errorMessage);
                        }
                        // The set-flag is raised only after a valid protocol value has been
                        // stored.
                        device.Credentials.FlagSnmpV3AuthenticationProtocolSet = true;
                    }
                    if (recAction.Parameters.TryGetValue("privacyPassword", out tempString))
                    {
                        device.Credentials.SnmpV3PrivacyPassword = tempString;
                        device.Credentials.FlagSnmpV3PrivacyPasswordSet = true;
                    }
                    else
                    {
                        errorMessage = "ResponseManager.SetDeviceCredentialsIfChanged - Error privacyPassword is not in the parameters list for SnmpV3";
                        LocksmithLog.ServiceLogger.Error(errorMessage);
                        throw new ApplicationException(errorMessage);
                    }
                    if (recAction.Parameters.TryGetValue("privacyProtocol", out tempString))
                    {
                        if (tempString.Equals(LSSnmpV3PrivacyProtocolType.Des.ToString()))
                            device.Credentials.SnmpV3PrivacyProtocol = LSSnmpV3PrivacyProtocolType.Des;
                        else if (tempString.Equals(LSSnmpV3PrivacyProtocolType.Aes128.ToString()))
                            device.Credentials.SnmpV3PrivacyProtocol = LSSnmpV3PrivacyProtocolType.Aes128;
                        else
                        {
                            errorMessage = "ResponseManager.SetDeviceCredentialsIfChanged - Error privacyProtocol has an invalid value: " + tempString;
                            LocksmithLog.ServiceLogger.Error(errorMessage);
                            throw new ApplicationException(errorMessage);
                        }
                        device.Credentials.FlagSnmpV3PrivacyProtocolSet = true;
                    }

                    // setting the Works logical status here is ONLY done to save the time of doing another discovery. It may be reset in the assess task 
                    // immediately following if it is overruled by the assessment response manager.
                    device.SnmpV3Works = Common.LSCredentialStatus.Works;
                    device.SnmpV3WorksWhen = DateTime.Now;

                    savedChangesToDevice = true;
                    LocksmithLog.ServiceLogger.Debug("Saved the value because it changed for " + deviceValue.DeviceItemId.Name);
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug("Did not save the value for " + deviceValue.DeviceItemId.Name + " because the status is " + deviceValue.ValueStatus);
                }
            }
            else if (deviceValue.DeviceItemId.Name.Equals("DVGetCommunityName"))
            {
                if (DeviceValueStatus.ValidValue == deviceValue.ValueStatus)
                {
                    // The community names are taken from the action's requested value. Each also
                    // marks its SNMPv1 access as working, with the current time.
                    device.Credentials.SnmpV1GetCommunityName = recAction.ActionValue.LabelValue.ValueAsString();
                    device.Credentials.FlagSnmpV1GetCommunityNameSet = true;

                    // setting the Works logical status here is ONLY done to save the time of doing another discovery. It may be reset in the assess task 
                    // immediately following if it is overruled by the assessment response manager.
                    device.SnmpV1ReadWorks = Common.LSCredentialStatus.Works;
                    device.SnmpV1ReadWorksWhen = DateTime.Now;

                    savedChangesToDevice = true;
                    LocksmithLog.ServiceLogger.Debug("Saved the value because it changed for " + deviceValue.DeviceItemId.Name);
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug("Did not save the value for " + deviceValue.DeviceItemId.Name + " because the status is " + deviceValue.ValueStatus);
                }
            }
            else if (deviceValue.DeviceItemId.Name.Equals("DVSetCommunityName"))
            {
                if (DeviceValueStatus.ValidValue == deviceValue.ValueStatus)
                {
                    device.Credentials.SnmpV1SetCommunityName = recAction.ActionValue.LabelValue.ValueAsString();
                    device.Credentials.FlagSnmpV1SetCommunityNameSet = true;

                    // setting the Works logical status here is ONLY done to save the time of doing another discovery. It may be reset in the assess task 
                    // immediately following if it is overruled by the assessment response manager.
                    device.SnmpV1ReadWriteWorks = Common.LSCredentialStatus.Works;
                    device.SnmpV1ReadWriteWorksWhen = DateTime.Now;

                    savedChangesToDevice = true;
                    LocksmithLog.ServiceLogger.Debug("Saved the value because it changed for " + deviceValue.DeviceItemId.Name);
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug("Did not save the value for " + deviceValue.DeviceItemId.Name + " because the status is " + deviceValue.ValueStatus);
                }
            }
            else if (deviceValue.DeviceItemId.Name.Equals("DVPjlPassword"))
            {
                if (DeviceValueStatus.ValidValue == deviceValue.ValueStatus)
                {
                    // The PJL, bootloader and file-system passwords follow the same pattern, but
                    // no working-status flag is changed for them.
                    device.Credentials.PjlPassword = recAction.ActionValue.LabelValue.ValueAsString();
                    device.Credentials.FlagPjlPasswordSet = true;
                    savedChangesToDevice = true;
                    LocksmithLog.ServiceLogger.Debug("Saved the value because it changed for " + deviceValue.DeviceItemId.Name);
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug("Did not save the value for " + deviceValue.DeviceItemId.Name + " because the status is " + deviceValue.ValueStatus);
                }
            }
            else if (deviceValue.DeviceItemId.Name.Equals("DVBootloaderPassword"))
            {
                if (DeviceValueStatus.ValidValue == deviceValue.ValueStatus)
                {
                    device.Credentials.BootloaderPassword = recAction.ActionValue.LabelValue.ValueAsString();
                    device.Credentials.FlagBootloaderPasswordSet = true;
                    savedChangesToDevice = true;
                    LocksmithLog.ServiceLogger.Debug("Saved the value because it changed for " + deviceValue.DeviceItemId.Name);
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug("Did not save the value for " + deviceValue.DeviceItemId.Name + " because the status is " + deviceValue.ValueStatus);
                }
            }
            else if (deviceValue.DeviceItemId.Name.Equals("DVFileSystemPassword"))
            {
                if (DeviceValueStatus.ValidValue == deviceValue.ValueStatus)
                {
                    device.Credentials.FileSystemPassword = recAction.ActionValue.LabelValue.ValueAsString();
                    device.Credentials.FlagFileSystemPasswordSet = true;
                    savedChangesToDevice = true;
                    LocksmithLog.ServiceLogger.Debug("Saved the value because it changed for " + deviceValue.DeviceItemId.Name);
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug("Did not save the value for " + deviceValue.DeviceItemId.Name + " because the status is " + deviceValue.ValueStatus);
                }
            }
            // A single save covers whichever branch changed the device. When no branch matched, or
            // the status was not valid, nothing is written.
            if (savedChangesToDevice)
                device.Save();
        }
    }
}

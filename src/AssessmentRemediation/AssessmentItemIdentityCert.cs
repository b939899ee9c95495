/*
 * Assesses a device's identity certificate settings against a policy and, when a certificate
 * action can be offered, builds and saves a recommendation that carries certificate request
 * details. Assess walks the policy items once. User-name items fill the request's user name
 * through GetUserNameFromPolicyLabel and IdentifyHostNameFromFullyQualifiedHostName. The
 * request-creator item picks the conditional device item that decides whether the device generates
 * the CSR, and the other items are assessed normally, with a failing subject alternative name item
 * checked again through SanValueValidation. The certificateRequestInfo object is created once in
 * the constructor and reused by every Assess call, so request fields that a call does not set keep
 * their values from earlier calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using McoCommonLib;
using McoCommonLib.MCObjectModel;
using McoTranslation.Message;
using DataObjects;
using PolicyFramework;

namespace AssessmentRemediation
{
    /// <summary>
    /// This class is used by certificate based assessment items that use the certificate credential assessmentn only
    /// </summary>
    internal class AssessmentItemIdentityCert : AssessmentItem
    {
        public AssessmentItemIdentityCert(string name, Policy policy)
            : base(name, policy)
        {
            // Built once per assessment item from the same policy. Assess resets only
            // SubjectAlternativeName every time, and UserName only when a domain name is set.
            certificateRequestInfo = new CertifcateRequestInformation(policy);
        }

        /// <summary>
        /// Performs the assessment against the device as provided in a DAT response mco object.  The mco object is passed to the
        /// device assessment and this object is then passed through to the respective policy items that promote values from the
        /// DAT response.
        /// </summary>
        /// <param name="response"></param>
        /// <param name="device"></param>
        /// <param name="assessmentId"></param>
        /// <param name="allowRemediation"></param>
        /// <returns></returns>
        public override Recommendation Assess(McoDatResponse response, Device device, Guid assessmentId, bool allowRemediation)
        {
            // These are declared outside the loop because the request-creator branch sets
            // conditionalDevItem and deviceCertActionItemId, and the action built after the loop
            // reads them. If no such item is seen, they stay null and the action gets null ids.
            ItemId credentialItemId = null;
            DeviceItemConditional conditionalDevItem = null;
            Common.ItemId deviceCertActionItemId = null;
            // Stays null unless one of the two creation branches runs. It is also null after a
            // caught exception that happens before creation, so callers get null both when there
            // is nothing to report and on early errors.
            Recommendation recommendation = null;

            try
            {
                ClearAssessState();
                // The SAN text is set again only when the subject alternative name item fails, so
                // a passing SAN item leaves it empty in the saved request info.
                certificateRequestInfo.SubjectAlternativeName = "";

                //get sansupport value from request
                McoCommonLib.MCObjectModel.Mco mcoResponse = (from mco in ((McoResponse)response.DeviceResponse).McoResponses.Keys
                                                              where mco.Name == "SupportsSanInCsr"
                                                              select mco).SingleOrDefault();
                // SingleOrDefault gives null when no response entry is named SupportsSanInCsr,
                // which leaves IsSanSupportedInCSR at its earlier value. Two or more such entries
                // throw, and the catch ends the assessment.
                if (mcoResponse != null)
                {
                    // If the value cannot be converted to a boolean, the exception goes to the
                    // outer catch and no recommendation is built.
                    certificateRequestInfo.IsSanSupportedInCSR = Convert.ToBoolean(mcoResponse.Value);
                }

                // With a domain name set, the user name is rebuilt on every call from the
                // user-name labels below. Without one, UserName keeps its earlier value and the
                // user-name branch changes nothing.
                if(!string.IsNullOrEmpty(certificateRequestInfo.DomainName))
                {
                    certificateRequestInfo.UserName = string.Empty;
                }

                //iterate each of the policy label items
                foreach (PolicyItem policyItem in PolicyItems)
                {
                    // Both the wired and the wireless certificate user-name items come here, and
                    // each re-reads both labels. VerifyExistingUserName stops the second pass from
                    // appending the same names again. These items are never assessed, so they add
                    // no reasons, actions or status.
                    if(policyItem.Identity.Name.Equals("PL8021xUsernameCert")
                        || policyItem.Identity.Name.Equals("PL8021xWirelessUsernameCert"))
                    {
                        if (!string.IsNullOrEmpty(certificateRequestInfo.DomainName))
                        {
                            // The wired label is applied first and the wireless one second, so
                            // with both active the result is a comma list, e.g. label values
                            // 'userA' then 'userB' give 'userA,userB'.
                            if (policy.ActivePolicyLabels.Any(pi => pi.Name == "PL8021xUsername"))
                            {
                                credentialItemId = new ItemId("PL8021xUsername");

                                certificateRequestInfo.UserName = GetUserNameFromPolicyLabel(credentialItemId,
                                    certificateRequestInfo.UserName,
                                    device.HostName);
                            }

                            // The else-if below pairs only with this wireless check. It runs when
                            // no wireless label is active and the name is still empty after the
                            // wired step.
                            if (policy.ActivePolicyLabels.Any(pi => pi.Name == "PL8021xWirelessUsername"))
                            {
                                credentialItemId = new ItemId("PL8021xWirelessUsername");

                                certificateRequestInfo.UserName = GetUserNameFromPolicyLabel(credentialItemId,
                                    certificateRequestInfo.UserName,
                                    device.HostName);
                            }
                            else if (string.IsNullOrEmpty(certificateRequestInfo.UserName))
                            {
                                // Falls back to the first device item of the current user-name
                                // policy item. If DeviceItems is empty, the index throws and the
                                // catch ends the assessment.
                                DeviceValue dv = policyItem.DeviceItems[0].GetDeviceValue(response, device);

                                certificateRequestInfo.UserName = dv.Value.ValueAsString();

                                //check for new device certificate.
                                if (!string.IsNullOrEmpty(dv.Value.ValueAsString()))
                                {
                                    certificateRequestInfo.UserName = dv.Value.ValueAsString();
                                }
                                else
                                {
                                    // When the device value is empty, the name becomes the first
                                    // dot-separated part of the host name, e.g. 'a1.b.c' gives
                                    // 'a1'.
                                    certificateRequestInfo.UserName = IdentifyHostNameFromFullyQualifiedHostName(device.HostName,
                                        certificateRequestInfo.UserName);
                                }
                            }
                        }
                    }
                    else if (policyItem.Identity.Name.Equals("PLCertificateRequestCreator"))
                    {
                        // Holds only non-conditional device values that were read with Success
                        // status. These values are what the conditional item's SetMatchingItem
                        // receives.
                        List<DeviceValue> dvList = new List<DeviceValue>();

                        //Retrieve Values
                        foreach (DeviceItem di in policyItem.DeviceItems)
                        {
                            if (!(di is DeviceItemConditional))
                            {
                                DeviceValue dv = di.GetDeviceValue(response, device);
                                if (dv.ValueStatus == DeviceValueStatus.Success)
                                {
                                    dvList.Add(dv);
                                }
                            }
                            else
                            {
                                // If there are several conditional device items, the last one seen
                                // is the one used.
                                conditionalDevItem = di as DeviceItemConditional;
                            }
                        }

                        //Process Conditional Values
                        if (conditionalDevItem != null)
                        {
                            conditionalDevItem.SetMatchingItem(device, dvList);

                            // DeviceGeneratedCsr is true only when the conditional item's
                            // DatItemId is named CertInstallFromCSR, and it is read after
                            // SetMatchingItem has run. With no conditional item, the flag keeps
                            // its earlier value.
                            if (conditionalDevItem.DatItemId.Name.Equals("CertInstallFromCSR"))
                            {
                                certificateRequestInfo.DeviceGeneratedCsr = true;
                            }
                            else
                            {
                                certificateRequestInfo.DeviceGeneratedCsr = false;
                            }
                        }

                        //sets the generate csr item id for action
                        deviceCertActionItemId = policyItem.Identity;
                    }
                    else if (policyItem.Identity.Name.Equals("PLHpipscCertificate"))
                    {
                        // This item is skipped entirely: it is not assessed and adds nothing to
                        // status, severity or reasons.
                        continue;
                    }
                    else
                    {
                        // The status from this result goes to UpdateStatus only after the SAN
                        // branch below may have turned a failure into Passed.
                        PolicyItemAssessmentResult result = policyItem.Assess(response, device, allowRemediation);

                        if (result.Status != RecommendationAssessmentStatus.Passed)
                        {
                            if (policyItem.Identity.Name.Equals("PLSubjectAlternativeName"))
                            {
                                // The first device item is treated as the SAN of the existing
                                // certificate and the second as the SAN for the request, so
                                // DeviceItems needs at least two entries.
                                DeviceValue deviceCertSanValue = policyItem.DeviceItems[0].GetDeviceValue(response, device);
                                DeviceValue certRequestSanValue = policyItem.DeviceItems[1].GetDeviceValue(response, device);

                                // Stored even when the checks below later pass the item, so the
                                // request info holds the request SAN whenever this item failed its
                                // own assessment.
                                certificateRequestInfo.SubjectAlternativeName = certRequestSanValue.Value.ValueAsString();

                                //If device identity certificate already has both dns and Ip address
                                //so the combined value are ignored
                                if (!certificateRequestInfo.DeviceGeneratedCsr && !certificateRequestInfo.BestGeneratedCsr)
                                {
                                    if (SanValueValidation(deviceCertSanValue.Value.ValueAsString(),
                                        certRequestSanValue.Value.ValueAsString(),
                                        certificateRequestInfo,
                                        device))
                                    {
                                        // A SAN that already matches counts as a pass, and this
                                        // item's reasons are dropped.
                                        result.Status = RecommendationAssessmentStatus.Passed;
                                    }
                                    else if (certRequestSanValue.ValueStatus == DeviceValueStatus.Success && certRequestSanValue.Value.ValueAsString() != string.Empty)
                                    {
                                        // Reasons are kept only when the request SAN was read and
                                        // is not empty. Otherwise the mismatch still counts in the
                                        // status but adds no reason.
                                        reasons.AddRange(result.Reasons);
                                    }
                                }
                                else if ((deviceCertSanValue.ValueStatus == DeviceValueStatus.Success
                                     && deviceCertSanValue.Value.ValueAsString().Equals(String.Empty)
                                     && certRequestSanValue.ValueStatus == DeviceValueStatus.Success
                                     && !certRequestSanValue.Value.ValueAsString().Equals(String.Empty))
                                     //If the best parameter satisifies then don't report the devicecertificate assessment failure
                                     || (certRequestSanValue.Result == McoResultCode.AssessmentFailure && deviceCertSanValue.ValueStatus == DeviceValueStatus.Success
                                     && deviceCertSanValue.Value.ValueAsString().Equals(String.Empty)))
                                {
                                    // The failure is ignored when the device certificate's SAN was
                                    // read as empty and either the request SAN was read and is not
                                    // empty, or reading the request SAN returned an
                                    // assessment-failure result code.
                                    result.Status = RecommendationAssessmentStatus.Passed;
                                }
                                else if (certRequestSanValue.ValueStatus == DeviceValueStatus.Success
                                    && certRequestSanValue.Value.ValueAsString() != string.Empty)
                                {
                                    reasons.AddRange(result.Reasons);
                                }
                            }
                            else
                            {
                                // Any other item that did not pass always keeps its reasons.
                                reasons.AddRange(result.Reasons);
                            }
                        }

                        //Status is passed only when alllowed options and best generation option is passed.
                        UpdateStatus(result.Status, result.Severity);
                    }
                }

                // Overrides the gathered outcome when the device would generate the CSR, the
                // response did not report SAN support in the CSR, and the CA flag on the request
                // info is set.
                if (certificateRequestInfo.DeviceGeneratedCsr && !certificateRequestInfo.IsSanSupportedInCSR && certificateRequestInfo.SymantecCa)
                {
                    //Limitation if CA doesnt support SAN in CSR then device should not generate CSR
                    LabelValue actionValue = new LabelValue(ValueContentsType.Value, ValueTypeType.TrueFalse);
                    Dictionary<ReasonValueName, ReasonValue> reasonValue = new Dictionary<ReasonValueName, ReasonValue>
                                {{ReasonValueName.InvalidCsrConfigurationFound, new ReasonValue(actionValue)}};

                    // Marked as a failure with no action available, so the outcome is reported
                    // without a remediation step.
                    Reason reason = new Reason(ReasonId.CSRConfigurationNotsupported,
                        reasonValue,
                        new ItemId("PLCertificateCreator"),
                        ReasonStatus.FailureWithNoActionAvailable);

                    reasons.Add(reason);
                    // With haveRemediatableItem cleared, control goes to the second branch, which
                    // accepts FailureWithNoActionAvailable. A recommendation is still saved, but
                    // without the certificate action and request info.
                    haveRemediatableItem = false;
                    Status = RecommendationAssessmentStatus.FailureWithNoActionAvailable;
                }

                //only create a recommendation if there is a request policy label
                if (haveRemediatableItem)
                {
                    // This branch adds one certificate action and attaches the request info to the
                    // recommendation. Apart from the CSR limit above, this method never changes
                    // haveRemediatableItem.
                    Dictionary<string, string> actionParameterDictionary = new Dictionary<string, string>(1);

                    if (!certificateRequestInfo.DeviceGeneratedCsr)
                    {
                        // The password parameter is added only when the CSR is not generated by
                        // the device.
                        actionParameterDictionary.Add("password", "empty");
                    }

                    LabelValue deviceActionValue = new LabelValue(ValueContentsType.Undefined, ValueTypeType.String);
                    // Without a conditional item, the action's item id and DatItemId are null.
                    // deviceCertActionItemId is likewise null if no request-creator item was seen.
                    AssessmentValue deviceActionAssessmentValue = new AssessmentValue(conditionalDevItem != null ? conditionalDevItem.Identity : null, deviceActionValue);

                    RecommendationAction action = new RecommendationAction(deviceActionAssessmentValue,
                                                                         conditionalDevItem != null ? conditionalDevItem.DatItemId : null,
                                                                         conditionalDevItem != null ? conditionalDevItem.Identity : null,
                                                                         deviceCertActionItemId,
                                                                         actionParameterDictionary,
                                                                         new LabelValue(ValueContentsType.Undefined, ValueTypeType.McoAndPolicyRemediateStaticCertificate));
                    actions.Add(action);

                    // Only this branch sets CertificateRequestInfo; recommendations from the other
                    // branch carry no request details.
                    recommendation = new Recommendation(new DeviceReference(device),
                           new PolicyReference(policy),
                           new ServerReference(LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.Server),
                           DateTime.Now,
                           assessmentId,
                           Severity,
                           device.Name,
                           actions,
                           reasons,
                           Status,
                           new ItemId(name))
                           {CertificateRequestInfo = certificateRequestInfo};
                }
                else if ((RecommendationAssessmentStatus.Passed == Status
                    && LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.GeneratePassedRecommendations)
                    || (RecommendationAssessmentStatus.FailureWithNoActionAvailable == Status)
                    || (RecommendationAssessmentStatus.ConfigurationActionRequired == Status)
                    || (RecommendationAssessmentStatus.ErrorWhileTestingRemediationAction == Status)
                    || (RecommendationAssessmentStatus.RemediationActionTestFailure == Status))
                {
                    //If the assessment pass or prebaseline failure with configuration action required then generates the basic assessment result
                    recommendation = new Recommendation(new DeviceReference(device),
                                                        new PolicyReference(policy),
                                                        new ServerReference(LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.Server),
                                                        DateTime.Now,
                                                        assessmentId,
                                                        Severity,
                                                        device.Name,
                                                        actions,
                                                        reasons,
                                                        Status,
                                                        new ItemId(name));
                }

                // A Passed status without the passed-recommendation setting, and any status
                // outside the listed set, produce no recommendation and nothing is saved.
                if (recommendation != null)
                {
                    //Create recommendation state and save to database so we can update it later as necessary.
                    recommendation.UpdateRecommendationState();
                    recommendation.Save();
                }
            }
            catch (Exception ex)
            {
                // Every exception is only logged with its message. If the recommendation was
                // already built when UpdateRecommendationState or Save threw, that unsaved object
                // is still returned.
                Common.LocksmithLog.ServiceLogger.Error("AssessmentItem.Assess - Error: " + ex.Message);
            }

            return recommendation;
        }

        /// <summary>
        /// Method used for adding UserName value from PolicyLabel to identity certificate assessment
        /// </summary>
        /// <param name="policyItem"></param>
        /// <param name="existingUserName"></param>
        /// <param name="hostName"></param>
        /// <returns></returns>
        private string GetUserNameFromPolicyLabel(ItemId policyItem,
                                                    string existingUserName,
                                                    string hostName)
        {
            // Starts from the existing name, so a label value that is already present leaves the
            // name unchanged.
            string sUsername = existingUserName;

            PolicyLabel pL = policy.GetPolicyLabelInstance(policyItem);

            // The label's ValueList needs at least one entry. An empty first value falls back to
            // the host name, and that fallback still keeps a non-empty existing name.
            if (!string.IsNullOrEmpty(pL.Value.ValueList[0].ToString()))
            {
                // Compares case-insensitively against each comma-separated part of the existing
                // name, e.g. existing 'userA,userB' and label 'USERB' match, so nothing is
                // appended.
                bool isUserNameMatching = VerifyExistingUserName(existingUserName, pL.Value.ValueList[0].ToString());

                if (!isUserNameMatching)
                {
                    if (string.IsNullOrEmpty(existingUserName))
                    {
                        sUsername = pL.Value.ValueList[0];
                    }
                    else
                    {
                        // Appends with a comma and no space, the same separator
                        // VerifyExistingUserName splits on.
                        sUsername = string.Format("{0},{1}", existingUserName, pL.Value.ValueList[0]);
                    }
                }
            }
            else
            {
                sUsername = IdentifyHostNameFromFullyQualifiedHostName(hostName, existingUserName);

            }

            return sUsername;
        }

        /// <summary>
        /// Method to avoid loading multiple username to the certificate
        /// </summary>
        /// <param name="existingUsername"></param>
        /// <param name="newUserName"></param>
        /// <returns></returns>
        private bool VerifyExistingUserName(string existingUsername, string newUserName)
        {
            // An empty existing name splits into one empty token. The caller passes only non-empty
            // label values, so that token never matches and the label value is used.
            string[] sList = existingUsername.Split(new[] { ',' }, StringSplitOptions.None);

            // ToUpper uses the current culture for the case-insensitive comparison.
            bool success = sList.Any(token => token.ToUpper().Equals(newUserName.ToUpper()));

            return success;
        }

        /// <summary>
        /// Method used to edit FQDN for standard or classic hosts to retrieve only the hostName 
        /// Used for UserName value to be added to the identity certificate policy
        /// </summary>
        /// <param name="fullyQualifiedHostname"></param>
        /// <param name="certificateUserName"></param>
        /// <returns></returns>
        private string IdentifyHostNameFromFullyQualifiedHostName(string fullyQualifiedHostname,
            string certificateUserName)
        {
            // Returns an empty string when both inputs are empty.
            string machineName = string.Empty;

            // An existing user name always wins; the host name is used only when no name is set
            // yet.
            if (!string.IsNullOrEmpty(fullyQualifiedHostname)
                && string.IsNullOrEmpty(certificateUserName))
            {
                if (fullyQualifiedHostname.Contains("."))
                {
                    // Keeps only the first part; a host name that starts with a dot gives an empty
                    // result.
                    string[] hostName = fullyQualifiedHostname.Split('.');

                    machineName = hostName[0];
                }
                else
                {
                    machineName = fullyQualifiedHostname;
                }

            }
            else if (!string.IsNullOrEmpty(certificateUserName))
            {
                machineName = certificateUserName;
            }

            return machineName;
        }

        /// <summary>
        /// This method is used to validate SAN value from Identity certificate
        /// to SAN value policy
        /// </summary>
        /// <param name="certSANvalue"></param>
        /// <param name="deviceSANvalue"></param>
        /// <returns></returns>
        public bool SanValueValidation(string certSANvalue, string deviceSANvalue,
                                            CertifcateRequestInformation certInfo, Device device)
        {
            // Each check below returns false as soon as it fails, so reaching the end means every
            // check passed.
            bool isValid = true;

            // Both SAN strings are '|'-separated lists. Assess passes the first device item's SAN
            // as certSANvalue and the request SAN as deviceSANvalue.
            var certSANList = certSANvalue.Split('|');
            var deviceSANList = deviceSANvalue.Split('|');

            string certHostName = string.Empty;
            string deviceHostName = string.Empty;
            string certIPAddr = string.Empty;
            string getCertIpAddstring = string.Empty;

            //SKU from the subject name for Common name SAN value
            List<string> certCNSKU = new List<string>();
            List<string> deviceCNSKU = new List<string>();

            // AddSAN settles the empty case: no SAN wanted and none present passes. A SAN wanted
            // but empty fails, and a SAN present but not wanted fails.
            if (!certInfo.AddSAN && string.IsNullOrEmpty(certSANvalue))
            {
                return true;
            }

            if (certInfo.AddSAN && string.IsNullOrEmpty(certSANvalue))
            {
                return false;
            }
            else if (!certInfo.AddSAN && !(string.IsNullOrEmpty(certSANvalue)))
            {
                return false;
            }

            // Dotted entries become the host name unless IsAnIPAddress accepts them, in which case
            // they become the IP. Dotted entries containing 'IP Address=' are skipped, and entries
            // without a dot are collected in certCNSKU. When several entries qualify, the last one
            // wins.
            foreach (string val in certSANList)
            {
                if (val.Contains("."))
                {
                    if (!IsAnIPAddress(val) && !val.Contains("IP Address="))
                    {
                        certHostName = val; //FQDN
                    }
                    else if (IsAnIPAddress(val) && !val.Contains("IP Address="))
                    {
                        getCertIpAddstring = val; //Connected IP address of device
                    }

                }
                else if (!string.IsNullOrEmpty(val))
                {
                    certCNSKU.Add(val);
                }
            }

            foreach (string val in deviceSANList)
            {
                // Device SAN entries are not checked for IP form: any dotted entry, an IP
                // included, becomes deviceHostName, and the last one wins.
                if (val.Contains("."))
                {
                    deviceHostName = val;
                }
                else if (!string.IsNullOrEmpty(val))
                {
                    deviceCNSKU.Add(val);
                }
            }

            // The host name passes if the certificate's host equals either the host from the
            // request SAN or device.HostName, compared case-sensitively.
            if (!certHostName.Equals(deviceHostName))
            {
                if (!certHostName.Equals(device.HostName))
                {
                    return false;
                }

            }

            // At least one dot-free entry must be in both lists. If either list has none, this
            // returns false, so a SAN made only of a host name and an IP never passes.
            if (!deviceCNSKU.Intersect(certCNSKU).Any())
            {
                return false;
            }

            // When the certificate lists no IP, getCertIpAddstring stays empty and this check
            // fails unless device.IPAddress equals an empty string.
            if (!getCertIpAddstring.Equals(device.IPAddress))
            {
                return false;
            }

            return isValid;
        }

        /// <summary>
        /// This value will return true if string pass AddressFamily.InterNetwork.
        /// </summary>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        private static bool IsAnIPAddress(string inputValue)
        {
            System.Net.IPAddress address;

            // The result is whatever IPAddress.TryParse accepts; the parsed address itself is
            // discarded.
            return (!string.IsNullOrEmpty(inputValue) && System.Net.IPAddress.TryParse(inputValue, out address));
        }

    }
}

using System.Collections.Generic;
using Common;
using PolicyFramework;
using LocksmithBusinessLogic;
using McoTranslation.Message;
using DataObjects;
using System.Linq;

namespace AssessmentRemediation
{
    /// <summary>
    /// Base class for assessing one policy setting against device configuration values, and for
    /// building remediation actions when they are allowed.
    /// </summary>
    public abstract class PolicyItem
    {
        public const string CertificateRequestCreatorPolicyItemId = "PLCertificateRequestCreator";
        public const string certificateAuthorityPolicyItemId = "PLCertificateAuthority";
        public const string templateNamePolicyItemId = "PLTemplateName";
        public const string commonNamePolicyItemId = "PLCommonName";
        public const string organizatioPolicyItemId = "PLOrganization";
        public const string organizationalUnithPolicyItemId = "PLOrganizationalUnit";
        public const string cityPolicyItemId = "PLCity";
        public const string statePolicyItemId = "PLState";
        public const string countryPolicyItemId = "PLCountry";
        public const string signatureAlgorithmPolicyItemId = "PLSignatureAlgorithm";
        public const string keyLengthPolicyItemId = "PLKeyLength";
        public const string certificateRequestCreator = "PLCertificateRequestCreator";
        public const string caCertificatePolicyItemId = "PLCaCertificate";
        public const string certificateCreatorPolicyItemId = "PLCertificateCreator";
        public const string certificateProfileOidPolicyItemId = "PLCertificateProfileOid";
        public const string certificatePolicyItemId = "IdentityCertificate";
        public const string subjectNamePolictItemId = "SubjectName";
        
        protected Policy policy;

        internal ItemId Identity { get; set; }
        internal List<DeviceItem> DeviceItems { get; set; }

        public PolicyItem(ItemId itemId, Policy policy)
        {
            Identity = itemId;
            this.policy = policy;
            DeviceItems = new List<DeviceItem>();
        }

        /// <summary>
        /// Assess a value against a configuration label for this policy item.
        /// Implementation must determine and set the resulting assessment status
        /// and reason (if not. pass) as appropriate.
        /// </summary>
        /// <param name="policyLabel">PolicyLabel that contains configuration label for this Policy Item</param>
        /// <param name="deviceValue">DeviceValue that contains device configuration value for this PolicyItem</param>
        /// <param name="result">AssessmentResult to set the assessment status and reason for this value assessment</param>
        internal virtual void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
        }

        /// <summary>
        /// Every device item is assessed in turn into one validation result; the merged result
        /// keeps only the worst status seen and that status's reasons.
        /// </summary>
        internal virtual PolicyItemAssessmentResult Assess(McoDatResponse response, DataObjects.Device device, bool allowRemediation)
        {
            PolicyLabel policyLabel = policy.GetPolicyLabelInstance(Identity);
            PolicyItemAssessmentResult mergedResult = new PolicyItemAssessmentResult();
            mergedResult.Severity = policyLabel.Severity;
            // This result is recreated for each device item, so each item's status and reasons
            // are assessed on their own.
            PolicyItemAssessmentResult validationResult = new PolicyItemAssessmentResult();

            foreach (DeviceItem deviceItem in DeviceItems)
            {
                validationResult = new PolicyItemAssessmentResult();
                // Get a device value for a device item based on the device item parsing
                // information.  Each device item can provide a different value from the
                // same DatResponse for the device
                DeviceValue deviceValue = deviceItem.GetDeviceValue(response);

                // If This was a successful device configuration value (RETURNED_OK),
                // then pass to policy item for a comparison of policy value (Contents)
                // against device value (Value).  This method
                // may be overridden for policy item specific assessing, but
                // any changes made by any policy item still need to be made
                // to the device item processing.
                if (DeviceValueStatusType.Success == deviceValue.ValueStatus)
                {
                    AssessValue(policyLabel, deviceValue, validationResult);
                }
                else
                {
                    ProcessDeviceValueFailureResult(deviceValue, policyLabel, validationResult);
                }

                // If this is a new or different recommendation from the one returned in
                // the scenario where the device value does not match the policy contents,
                // then create a new recommendation
                if ((RecommendationAssessmentStatus.RemediationRecommended == validationResult.Status) &&
                    (true == allowRemediation) &&
                    (RemediationType.AutomaticAndManual == policyLabel.Remediation))
                {
                    AddRecommendationActionToAssessResult(deviceItem, policyLabel.Value, deviceValue, mergedResult);
                }
                UpdateAssessStatus(mergedResult, validationResult);
            }
            return mergedResult;
        }

        /// <summary>
        /// Determines the fail status of a policy item assessment.  It is assumed
        /// the assessment result status and reason status are currently set to
        /// NotAssessed.
        /// </summary>
        /// <param name="remediationType">Remediation type of the policy item</param>
        /// <param name="plName">The logical name of the policy item</param>
        /// <param name="assessResult">TThe result of the policy item assessment</param>
        /// <param name="reason"></param>
        internal void DetermineFailAssessmentStatus(Common.RemediationType remediationType, string plName, PolicyItemAssessmentResult assessResult, DataObjects.Reason reason)
        {
            assessResult.Status = RecommendationAssessmentStatus.Noncompliant;
            reason.AssessmentStatus = ReasonStatus.Noncompliant;
            // Password failures in this list always stay Noncompliant, whatever the label's
            // remediation type.
            ReasonId[] reasonId = { ReasonId.AdminPasswordFormatFailed,
                                    ReasonId.AdminPasswordNotWritableFailed,
                                    ReasonId.AdminPasswordAccessFailed,
                                    ReasonId.AuthenticationPasswordFormatFailed,
                                    ReasonId.AuthenticationPasswordNotWritableFailed,
                                    ReasonId.AuthenticationPasswordAccessFailed
                                  };
            if (!reasonId.Contains(reason.ReasonId))
            {
                // Any other remediation type leaves the status Noncompliant.
                if (RemediationType.ManualOnly == remediationType)
                {
                    assessResult.Status = RecommendationAssessmentStatus.ManualReviewRequired;
                    reason.AssessmentStatus = ReasonStatus.ManualReviewRequired;
                }
                else if (RemediationType.AutomaticAndManual == remediationType)
                {
                    assessResult.Status = RecommendationAssessmentStatus.RemediationRecommended;
                    reason.AssessmentStatus = ReasonStatus.RemediationRecommended;
                }
            }
        }
        /// <summary>
        /// This method should be called when the device value status is
        /// a failure (not RETURNED_OK) and needs processing based on the
        /// Assessment result for each McoResultCode value.
        /// 
        /// A failure for a result code may be related to the entire PolicyItem,
        /// so ONLY assess for the result, node status, and reason.
        /// 
        /// The DeviceValueStatusType.FailureNotValuePresent case needs extra
        /// processing by the PolicyItem, so the results are not allways
        /// the same and therefore not implementted in this method.
        /// The same is true for MCO Failed and Unsupported, but the
        /// interface is only for way the Device Item would be able to
        /// obtained a device value that was in a failure state, they would
        /// be redundant code if this method handles it.
        /// </summary>
        /// <param name="deviceValue">The device value where the reason for failure would be obtained</param>
        /// <param name="policyLabel">Desired configuration value</param>
        /// <param name="assessResult">Reason and status of the failed result code</param>
        internal void ProcessDeviceValueFailureResult(DeviceValue deviceValue, PolicyLabel policyLabel, PolicyItemAssessmentResult assessResult)
        {
            //The reason object to populate and add to the assessResult
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;
            // Unsupported and Failed results pass or fail only by the label's unsupported
            // behavior; remediation is never offered for them.
            if (McoResultCode.Unsupported == deviceValue.Result ||
                McoResultCode.Failed == deviceValue.Result)
            {
                reason.ReasonId = ReasonId.ValueUnsupported;

                if (UnsupportedBehaviorType.Pass == policyLabel.UnsupportedBehavior)
                {
                    assessResult.Status = RecommendationAssessmentStatus.Pass;
                    reason.AssessmentStatus = ReasonStatus.Pass;
                }
                else
                {
                    assessResult.Status = RecommendationAssessmentStatus.Noncompliant;
                    reason.AssessmentStatus = ReasonStatus.Noncompliant;
                }
            }
            else if (DeviceValueStatusType.FailureValueNotPresent == deviceValue.ValueStatus ||
                deviceValue.Reason == McoResultReason.ValueNotPresent)
            {
                // Passcode items get their own reason ID when no value is present.
                if (reason.PolicyItemId.Name.Equals("PLWifiDirectPasscode") ||
                    reason.PolicyItemId.Name.Equals("PLServiceAccessCode"))
                {
                    reason.ReasonId = ReasonId.DeviceConfigItemPasscodeNoValuePresent;
                }
                else
                {
                    reason.ReasonId = ReasonId.DeviceConfigItemNoValuePresent;
                }
                reason.ReasonValues.Add(ReasonValueName.Policy, new ReasonValue(policyLabel.Value));
                reason.ReasonValues.Add(ReasonValueName.Device, new ReasonValue(deviceValue.Value));
                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, assessResult, reason);
            }
            else
            {
                assessResult.Status = RecommendationAssessmentStatus.Noncompliant;
                reason.ReasonId = deviceValue.GetReasonId();
                reason.AssessmentStatus = ReasonStatus.Noncompliant;
            }
            // Exactly one reason is appended per call, whichever branch was taken.
            assessResult.Reasons.Add(reason);
        }
        /// <summary>
        /// This method creates the associated recommendation action for this policy item. This method will be
        /// invoked if the status of the result is a Recommendation(for manual tasks) or Non -compliant
        /// </summary>
        /// <param name="deviceItem">Device item associated with Policy item that was assessed</param>
        /// <param name="desiredValue">The desired value sturcture of the policy label</param>
        /// <param name="deviceValue">Device value associated with the Device item that was used to determine assessment Status</param>
        /// <param name="assessResult">The PolicyitemAssessmentResult that will update with the created recommendation action</param>
        internal void AddRecommendationActionToAssessResult(DeviceItem deviceItem, LabelValue desiredValue, DeviceValue deviceValue, PolicyItemAssessmentResult assessResult)
        {
            LabelValue value = null;

            // The policy stores this size in KB but the device takes bytes, for example 20 KB
            // becomes 20 * 1024 = 20480.
            if (deviceItem.DatItemId.Name.Equals("EmailMaxAttachmentSize"))
            {
                //Convert KB to byte.
                //Do not change the existing policy item as it will update DB. Let us work off of a copy of it.
                LabelValue desiredConvertedVal = new LabelValue(desiredValue);
                desiredConvertedVal.SetValue((desiredConvertedVal.ValueAsInt() * 1024).ToString());
                deviceItem.CreateConfigItemValue(desiredConvertedVal, out value);
            }
            else
            {
                deviceItem.CreateConfigItemValue(desiredValue, out value);
            }
            AssessmentValue assessValue = new AssessmentValue(Identity, value);
            RecommendationAction recommendedAction = new RecommendationAction(assessValue, deviceItem.DatItemId,
                                                                              deviceItem.Identity, Identity,
                                                                              deviceItem.GetParametersForRemediation(),
                                                                              deviceValue.Value);

            assessResult.RecommendationActions.Add(recommendedAction);
        }

        /// <summary>
        /// A reason list is replaced only on a strictly worse status, so equal statuses keep the
        /// first reasons recorded. This relies on the enum order putting worse statuses at higher
        /// values.
        /// </summary>
        protected void UpdateAssessStatus(PolicyItemAssessmentResult assessResult, PolicyItemAssessmentResult latestResult)
        {
            if (assessResult.Status < latestResult.Status)
            {
                assessResult.Status = latestResult.Status;
                assessResult.Reasons.Clear();
                assessResult.Reasons.AddRange(latestResult.Reasons);
            }
        }

        protected void SetPassStatus(PolicyItemAssessmentResult result, Reason reason)
        {
            result.Status = RecommendationAssessmentStatus.Pass;
            reason.AssessmentStatus = ReasonStatus.Pass;
            reason.ReasonId = ReasonId.ValueMatch;
        }
    }
}

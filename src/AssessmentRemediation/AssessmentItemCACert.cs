/*
 * Assesses the CA certificate policy items and builds its own remediation actions instead of using
 * those of the results. Reasons of non-passed results are kept. A failure of the expiration or
 * validity label sets failNoFix, which forces the CertificateExpirationParseFailure status once
 * all items have been assessed. While iterating, the code records the identities and first
 * remediation device items of the certificate and replace-flag labels, and reads the prohibited
 * certificates from the replace-flag result. Error states, and Passed when passes are recorded,
 * get a recommendation without actions. Failed gets up to two actions: one to set the policy's
 * certificate and one to replace the prohibited certificates.
 */
using DataObjects;

namespace AssessmentRemediation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using PolicyFramework;
    using DataObjects;
    using LocksmithBusinessLogic;

    internal class AssessmentItemCACert : AssessmentItem
    {
        /// <summary>
        /// Labels whose non-passed result sets failNoFix.
        /// </summary>
        const string expirationPLName = "PLRenewalThresholdCa";
        const string certValidityPLName = "PLCaCertificateValid";
        /// <summary>
        /// Label whose identity and remediation device item drive the set-certificate action.
        /// </summary>
        const string caCertificatePLName = "PLCaCertificate";
        /// <summary>
        /// Label whose result supplies the prohibited certificates for the replace action.
        /// </summary>
        const string caCertPLReplaceFlag = "PLCertReplaceFlag";
        /// <summary>
        /// These fields are not cleared by ClearAssessState; failNoFix is reset at the start of
        /// each Assess call.
        /// </summary>
        bool failNoFix = false;
        /// <summary>
        /// First remediation device item of the PLCaCertificate policy item; the set-certificate
        /// action targets it.
        /// </summary>
        DeviceItem caCertDeviceItem = null;
        /// <summary>
        /// First remediation device item of the replace-flag policy item; the replace action
        /// targets it.
        /// </summary>
        DeviceItem caCertReplaceDeviceItem = null;
        /// <summary>
        /// When non-null, a Failed assessment adds the set-certificate action.
        /// </summary>
        ItemId caCertPolicyItemId = null;
        ItemId caCertReplaceItemId = null;
        public AssessmentItemCACert(string name, Policy policy): base(name, policy)
        {
        }

        public override Recommendation Assess(McoDatResponse response, Device device, Guid assessmentId,bool allowRemediation)
        {
            Recommendation recommendation = null;
            // Stays empty unless the replace-flag result reports an actual value, and in that case
            // no replace action is built.
            List<string> prohibitedCerts = new List<string>();
            try
            {
                ClearAssessState();
                this.failNoFix = false;

                foreach (PolicyItem policyItem in this.PolicyItems)
                {
                                        // Actions in the results are never collected here; the
                                        // Failed branch builds its own.
                                        PolicyItemAssessmentResult result = policyItem.Assess(response, device, allowRemediation);

                    //get all the reasons;
                    if (result.Status != RecommendationAssessmentStatus.Passed)
                    {
                        this.reasons.AddRange(result.Reasons);
                        // Any non-passed result of these labels marks the whole item, whatever
                        // UpdateStatus decides.
                        if (expirationPLName.Equals(policyItem.Identity.Name) || certValidityPLName.Equals(policyItem.Identity.Name))
                        {
                            this.failNoFix = true;
                        }
                    }

                    // Only the first device item flagged for remediation is taken.
                    if (policyItem.Identity.Name.Equals(caCertificatePLName))
                    {
                        this.caCertPolicyItemId = policyItem.Identity;
                        foreach (DeviceItem deviceItem in policyItem.DeviceItems)
                        {
                            if (deviceItem.IsRemediationItem)
                            {
                                caCertDeviceItem = deviceItem;
                                break;
                            }
                        }
                    }

                   // This is a separate check from the one above, so an item is matched only by
                   // its own label name.
                   if (policyItem.Identity.Name.Equals(caCertPLReplaceFlag))
                    {   
                        this.caCertReplaceItemId = policyItem.Identity;
                        foreach (DeviceItem deviceItem in policyItem.DeviceItems)
                        {
                            if (deviceItem.IsRemediationItem)
                            {
                                caCertReplaceDeviceItem = deviceItem;
                                break;
                            }
                        }                  
          
                        
                        // The prohibited certificate list comes from the ActualValue of the first
                        // reason; if there are no reasons, the list stays empty.
                        var firstReason = result.Reasons.FirstOrDefault();
                        if (firstReason != null)
                        {
                            // When no reason value has the key ActualValue, FirstOrDefault yields
                            // a default pair whose Value is null, which the next check catches.
                            var values = firstReason.ReasonValues.FirstOrDefault(reasonValue => reasonValue.Key.ToString() == "ActualValue");
                            if (values.Value != null)
                            {
                                prohibitedCerts = values.Value.LabelValue.ValueAsList();
                            }
                        }
                    }

                    this.UpdateStatus(result.Status, result.Severity);
                }
                // Overrides the folded status, Failed included, so no remediation actions are
                // built when the expiration or validity check failed.
                if (this.failNoFix)
                {
                    this.Status = RecommendationAssessmentStatus.CertificateExpirationParseFailure;
                }
                // These statuses get a recommendation with no actions. Failed is handled below,
                // and other statuses such as NotAssessed, Noncompliant or ManualReviewRequired get
                // none.
                if ((Status == RecommendationAssessmentStatus.CertificateExpirationParseFailure) ||
                    (Status == RecommendationAssessmentStatus.PasswordDecryptError) ||
                    (Status == RecommendationAssessmentStatus.InternalApplicationError) ||
                    (Status == RecommendationAssessmentStatus.DataNotFoundOnDevice) ||
                    ((Status == RecommendationAssessmentStatus.Passed) && (BizLogicMgr.Instance.ServerConfig.GeneratePassedRecommendations)))
                {
                    recommendation = new Recommendation(new DeviceReference(device), new PolicyReference(policy),
                        new ServerReference(BizLogicMgr.Instance.ServerConfig.Server), DateTime.Now, assessmentId, Severity,
                        device.Name, this.actions, this.reasons, Status,new ItemId(this.name));
                }
                else if (Status == RecommendationAssessmentStatus.Failed)
                {
                    AssessmentValue assessmentValue = null;
                    LabelValue parsedValue = null;
                    
                    if (caCertPolicyItemId != null)
                    {
                        // The device item converts the policy's configured certificate value into
                        // the value to write and returns it through the out parameter.
                        PolicyLabel label = this.policy.GetPolicyLabelInstance(new ItemId(caCertificatePLName));
                        caCertDeviceItem.CreateConfigItemValue(label.Value, out parsedValue);
                        assessmentValue = new AssessmentValue(this.caCertPolicyItemId, parsedValue);

                        // Each action carries a translated value that is typed as an automatic
                        // translation of a string.
                        LabelValue translatedValue = new LabelValue(ValueContentsType.AUTOMATICTRANSLATION, ValueTypeType.STRING);
                        RecommendationAction action = new RecommendationAction(assessmentValue, caCertDeviceItem.DatItemId,
                                                                               caCertDeviceItem.Identity, this.caCertPolicyItemId,
                                                                               caCertDeviceItem.GetParametersForRemediation(), translatedValue);


                        this.actions.Add(action);
                    }

                    // Needs both the replace-flag item and at least one prohibited certificate.
                    // Example: an ActualValue list of two certificates yields one action that
                    // carries both as a single literal string array.
                    if ((caCertReplaceItemId != null) && (prohibitedCerts.Count > 0))
                    {
                        parsedValue = null;
                        assessmentValue = null;

                        LabelValue labelValue = new LabelValue { ValueList = prohibitedCerts, ValueContents = ValueContentsType.LITERAL, ValueType = ValueTypeType.STRING_ARRAY };
                        caCertReplaceDeviceItem.CreateConfigItemValue(labelValue, out parsedValue);

                        
                        assessmentValue = new AssessmentValue(this.caCertPolicyItemId, parsedValue);
                        LabelValue translatedValue = new LabelValue(ValueContentsType.AUTOMATICTRANSLATION, ValueTypeType.STRING);

                        RecommendationAction action = new RecommendationAction(assessmentValue, caCertReplaceDeviceItem.DatItemId,
                                                                                caCertReplaceDeviceItem.Identity, this.caCertReplaceItemId,
                                                                                caCertReplaceDeviceItem.GetParametersForRemediation(),
                                                                                translatedValue);
                        this.actions.Add(action);
                    }

                    recommendation = new Recommendation(new DeviceReference(device), new PolicyReference(policy),
                                        new ServerReference(BizLogicMgr.Instance.ServerConfig.Server), DateTime.Now, assessmentId, Severity,
                                        device.Name, this.actions, this.reasons, Status, new ItemId(this.name));
                }

                // Only a recommendation built above is updated and saved; a passed item with pass
                // recording off returns null.
                if (recommendation != null)
                {
                    recommendation.UpdateRecommendationState();

                    // save the recommendation.
                    recommendation.Save();
                }
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("AssessmentItemCACert.Assess - Error: " + ex.Message);
            }

            return recommendation;
        }
    }
}

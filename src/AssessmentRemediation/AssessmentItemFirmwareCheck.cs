/*
 * Assesses only the latest-firmware and latest-network-firmware check items and ignores every
 * other policy item. Results add reasons when they did not pass and fold into Status and Severity
 * through UpdateStatus, but they never add actions, so any recommendation carries none. A
 * recommendation is built and saved only for the statuses listed below.
 */
using DataObjects;

namespace AssessmentRemediation
{
    using System;
    using System.Collections.Generic;
    using Common;
    using PolicyFramework;
    using DataObjects;
    using LocksmithBusinessLogic;

    internal class AssessmentItemFirmwareCheck : AssessmentItem
    {
        public AssessmentItemFirmwareCheck(string name, Policy policy): base(name, policy)
        {
        }

        public override Recommendation Assess(McoDatResponse response, Device device, Guid assessmentId,bool allowRemediation)
        {
            Recommendation recommendation = null;
            try
            {
                //clear the recommendation actions, reasons, status.
                ClearAssessState();

                foreach (PolicyItem policyItem in this.PolicyItems)
                {
                    // Other items in PolicyItems are skipped entirely and have no effect on the
                    // status.
                    if (policyItem.Identity.Name.Equals("PLCheckForLatestFirmware") ||
                        policyItem.Identity.Name.Equals("PLCheckForLatestNetworkFirmware"))
                    {
                        PolicyItemAssessmentResult result = policyItem.Assess(response, device, allowRemediation);

                        //get all the reasons;
                        if (result.Status != RecommendationAssessmentStatus.Passed)
                        {
                            // Actions in the result are not collected.
                            this.reasons.AddRange(result.Reasons);
                        }
                        this.UpdateStatus(result.Status, result.Severity);
                    }
                }

                // Error states, failures, and Passed when passed recommendations are enabled, get
                // a recommendation.
                if ((Status == RecommendationAssessmentStatus.CertificateExpirationParseFailure) ||
                    (Status == RecommendationAssessmentStatus.PasswordDecryptError) ||
                    (Status == RecommendationAssessmentStatus.InternalApplicationError) ||
                    (Status == RecommendationAssessmentStatus.DataNotFoundOnDevice) ||
                    (Status == RecommendationAssessmentStatus.Failed) ||
                    (Status == RecommendationAssessmentStatus.Noncompliant) ||
                    (Status == RecommendationAssessmentStatus.ManualReviewRequired) ||
                    ((Status == RecommendationAssessmentStatus.Passed) && (BizLogicMgr.Instance.ServerConfig.GeneratePassedRecommendations)))
                {
                    recommendation = new Recommendation(new DeviceReference(device), new PolicyReference(policy),
                        new ServerReference(BizLogicMgr.Instance.ServerConfig.Server), DateTime.Now, assessmentId, Severity,
                        device.Name, this.actions, this.reasons, Status,new ItemId(this.name));
                }

                // Unlike the base class, statuses outside the list above produce no recommendation
                // and null is returned; NotAssessed, for example, when neither check item is
                // present.
                if (recommendation != null)
                {
                    recommendation.UpdateRecommendationState();
                    recommendation.Save();
                }
            }
            catch(Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("AssessmentItem.Assess - Error: " + ex.Message);
            }            

            return recommendation;
        }
    }
}

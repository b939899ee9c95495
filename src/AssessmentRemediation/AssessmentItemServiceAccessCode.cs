/*
 * Assesses the service access code policy items. The always-remediate label is not assessed; its
 * boolean value sets doRemediation. Under remediation, each value mismatch reason turns the result
 * into Passed with Critical severity unless doRemediation is set, and any other reason keeps the
 * result's actions and reasons. Without remediation, every non-passed result is kept. The
 * recommendation is then built and saved as in the base class.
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

    internal class AssessmentItemServiceAccessCode : AssessmentItem
    {
        private const string PLServiceAccessCodeAlwaysRemediate = "PLServiceAccessCodeAlwaysRemediate";
        public AssessmentItemServiceAccessCode(string name, Policy policy): base(name, policy)
        {
        }

        public override Recommendation Assess(McoDatResponse response, Device device, Guid assessmentId,bool allowRemediation)
        {
            Recommendation recommendation = null;
            // Reset on every call; only items that come after the always-remediate label in
            // PolicyItems can see it set.
            bool doRemediation = false;
            bool isPassAssessment = false;
            try
            {
                //clear the recommendation actions, reasons, status.
                ClearAssessState();

                foreach (PolicyItem policyItem in this.PolicyItems)
                {
                    isPassAssessment = false;
                    if (policyItem.Identity.Name.Equals(PLServiceAccessCodeAlwaysRemediate))
                    {
                        doRemediation = this.policy.GetPolicyLabelInstance(policyItem.Identity).Value.ValueAsBool();
                    }
                    else
                    {
                        PolicyItemAssessmentResult result = policyItem.Assess(response, device, allowRemediation);

                        // Passed results skip the filter and leave isPassAssessment false, so
                        // their actions are dropped.
                        if (result.Status != RecommendationAssessmentStatus.Passed)
                        {
                            if (allowRemediation)
                            {
                                foreach (Reason reason in result.Reasons)
                                {
                                    // Example: the reasons [ValueMismatch] with doRemediation
                                    // false give a Passed, Critical result that contributes
                                    // nothing but its severity; with doRemediation true, the same
                                    // result keeps its status, actions and reasons.
                                    if ((reason.ReasonId.Equals(ReasonId.ValueMismatch)) && (!doRemediation))
                                    {
                                        result.Status = RecommendationAssessmentStatus.Passed;
                                        // The Passed status keeps the Failed flag unset, while
                                        // Critical still raises the item's Severity.
                                        result.Severity = SeverityType.Critical;
                                    }
                                    else
                                    {
                                        isPassAssessment = true;
                                    }
                                }
                            }
                            else
                            {
                                // Without remediation, filtering is skipped and the result is kept
                                // as reported.
                                isPassAssessment = true;
                            }
                        }

                        if (isPassAssessment)
                        {
                            //get all actions
                            foreach (RecommendationAction action in result.RecommendationActions)
                            {
                                this.actions.Add(action);
                            }

                            //get all the reasons;
                            if (result.Status != RecommendationAssessmentStatus.Passed)
                            {
                                this.reasons.AddRange(result.Reasons);
                            }

                        }
                        // Folds the status after filtering, so the forced Passed counts as a pass.
                        this.UpdateStatus(result.Status, result.Severity);
                    }
                }                

                if ((Status == RecommendationAssessmentStatus.Passed) && (!BizLogicMgr.Instance.ServerConfig.GeneratePassedRecommendations))
                {
                    recommendation = null;
                }
                else
                {
                    recommendation = new Recommendation(new DeviceReference(device), new PolicyReference(policy),
                        new ServerReference(BizLogicMgr.Instance.ServerConfig.Server), DateTime.Now, assessmentId, Severity,
                        device.Name, this.actions, this.reasons, Status, new ItemId(this.name));
                    recommendation.UpdateRecommendationState();                    

                    // save the recommendation.
                    recommendation.Save();
                }
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("AssessmentItemServiceAccessCode.Assess - Error: " + ex.Message);
            }

            return recommendation;
        }
    }
}

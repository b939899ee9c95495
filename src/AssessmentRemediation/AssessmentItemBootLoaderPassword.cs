/*
 * Assesses the boot loader password policy items. The always-remediate label is not assessed; its
 * boolean value sets doRemediation. Under remediation, a value mismatch reason turns the result
 * into Passed with Critical severity unless doRemediation is set, and any other reason keeps the
 * result's actions and reasons. Without remediation, every non-passed result is kept. Status
 * folding and the save follow the base class.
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

    internal class AssessmentItemBootLoaderPassword : AssessmentItem
    {
        private const string PLBootLoaderAlwaysRemediate = "PLBootLoaderAlwaysRemediate";
        public AssessmentItemBootLoaderPassword(string name, Policy policy): base(name, policy)
        {
        }

        public override Recommendation Assess(McoDatResponse response, Device device, Guid assessmentId,bool allowRemediation)
        {
            Recommendation recommendation = null;
            // A local, so it starts false on every call; items that come before the
            // always-remediate label in PolicyItems always see false.
            bool doRemediation = false;
            bool isPassAssessment = false;
            try
            {
                //clear the recommendation actions, reasons, status.
                ClearAssessState();
                
                foreach (PolicyItem policyItem in this.PolicyItems)
                {
                    isPassAssessment = false;
                    if (policyItem.Identity.Name.Equals(PLBootLoaderAlwaysRemediate))
                    {
                        doRemediation = this.policy.GetPolicyLabelInstance(policyItem.Identity).Value.ValueAsBool();
                    }
                    else
                    {
                        PolicyItemAssessmentResult result = policyItem.Assess(response, device, allowRemediation);

                        // A result that already passed leaves isPassAssessment false, so its
                        // actions are not collected.
                        if (result.Status != RecommendationAssessmentStatus.Passed)
                        {
                            if (allowRemediation)
                            {
                                foreach (Reason reason in result.Reasons)
                                {
                                    // Each reason is judged on its own. Example: the reasons
                                    // [ValueMismatch, DataNotFound] with doRemediation false make
                                    // the result Passed and Critical and also set
                                    // isPassAssessment. Its actions are then kept, but its reasons
                                    // are not, because the status is now Passed.
                                    if ((reason.ReasonId.Equals(ReasonId.ValueMismatch)) && (!doRemediation) )
                                    {
                                        result.Status = RecommendationAssessmentStatus.Passed;
                                        // Critical still raises the item's Severity in
                                        // UpdateStatus, even though the status is Passed.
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
                        // Status is folded after the filtering, so a result turned Passed never
                        // sets the Failed flag.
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
                LocksmithLog.ServiceLogger.Error("AssessmentItemBootLoaderPassword.Assess - Error: " + ex.Message);
            }

            return recommendation;
        }
    }
}

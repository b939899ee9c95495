/*
 * Assesses the 802.1x authentication policy items and filters the wired and wireless password
 * items. The always-remediate labels are not assessed; their boolean policy value sets
 * doRemediation. Under remediation, a password result is kept only when it has a reason other than
 * a value mismatch or missing data, or when doRemediation is set; otherwise it is dropped and
 * counted as Passed. Kept results add their actions and, if not passed, their reasons. Every
 * assessed result goes through UpdateStatus, and the recommendation is then built and saved as in
 * the base class.
 */
using DataObjects;

namespace AssessmentRemediation
{
    using System;
    using System.Collections.Generic;
    using McoCommonLib.MCObjectModel;
    using AssessmentRemediation;
    using Common;
    using PolicyFramework;
    using DataObjects;
    using LocksmithBusinessLogic;

    internal class AssessmentItem8021xAuthentication : AssessmentItem
    {
        /// <summary>
        /// Label names of the wired and wireless password items that are filtered below.
        /// </summary>
        private const string PL8021xPassword = "PL8021xPassword";
        private const string DatPasswordConfigitem = "Dot1xPassword";
        /// <summary>
        /// Names of the labels whose boolean value sets doRemediation.
        /// </summary>
        private const string AlwaysRemediate = "PL8021xAlwaysRemediate";
        private const string AlwaysRemediateWireless = "PL8021xWirelessAlwaysRemediate";
        private const string PL8021xWirelessPassword = "PL8021xWirelessPassword";
        /// <summary>
        /// Held on the instance and reset neither by ClearAssessState nor at the start of Assess;
        /// within a call, password items that come after an always-remediate item read the value it
        /// set, so the order of PolicyItems matters.
        /// </summary>
        private bool doRemediation = false;
        public AssessmentItem8021xAuthentication(string name, Policy policy): base(name, policy)
        {
        }

        public override Recommendation Assess(McoDatResponse response, Device device, Guid assessmentId, bool allowRemediation)
        {
            Recommendation recommendation = null;

            try
            {
                ClearAssessState();
                bool isPassAssessment;
                foreach (PolicyItem policyItem in this.PolicyItems)
                {
                    isPassAssessment = false;
                    // These items add no status, actions or reasons of their own.
                    if (policyItem.Identity.Name.Equals(AlwaysRemediate) || policyItem.Identity.Name.Equals(AlwaysRemediateWireless))
                    {
                        this.doRemediation = this.policy.GetPolicyLabelInstance(policyItem.Identity).Value.ValueAsBool();
                    }
                    else
                    {
                        PolicyItemAssessmentResult result = policyItem.Assess(response, device, allowRemediation);

                        if (policyItem.Identity.Name.Equals(PL8021xPassword) || policyItem.Identity.Name.Equals(PL8021xWirelessPassword))
                        {
                            if (allowRemediation)
                            {
                                foreach (Reason reason in result.Reasons)
                                {
                                    // Groups as (not ValueMismatch and not DataNotFound) or
                                    // doRemediation. Example: with doRemediation false, the
                                    // reasons [ValueMismatch] leave the flag false and the result
                                    // is dropped, while adding a reason of any other kind keeps
                                    // it. A result with no reasons is dropped too.
                                    if((!reason.ReasonId.Equals(ReasonId.ValueMismatch)) && (!reason.ReasonId.Equals(ReasonId.DataNotFound)) || (this.doRemediation))
                                    {
                                        isPassAssessment = true;
                                    }
                                }                                
                            }
                            else
                            {
                                // Without remediation, every password result is kept unfiltered.
                                isPassAssessment = true;
                            }
                        }
                        else
                        {
                            isPassAssessment = true;
                        }

                        // As in the password items of the other classes, a filtered result counts
                        // as passed; only its severity still raises the item's severity below.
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
                        else
                        {
                            // Forcing Passed keeps a dropped result from setting the Failed flag
                            // in UpdateStatus.
                            result.Status = RecommendationAssessmentStatus.Passed;
                        }
                        this.UpdateStatus(result.Status, result.Severity);
                    }
                }                

                // This uses the same skip rule as the base class.
                if ((Status == RecommendationAssessmentStatus.Passed) && (!BizLogicMgr.Instance.ServerConfig.GeneratePassedRecommendations))
                {
                    recommendation = null;
                }
                else
                {
                    recommendation = new Recommendation(new DeviceReference(device), new PolicyReference(policy),
                        new ServerReference(BizLogicMgr.Instance.ServerConfig.Server), DateTime.Now, assessmentId, Severity,
                        device.Name, this.actions, this.reasons, Status,new ItemId(this.name));
                    recommendation.UpdateRecommendationState();

                    // save the recommendation.
                    recommendation.Save();
                }
                
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("AssessmentItem802.1xAuthentication.Assess - Error: " + ex.Message);
            }

            return recommendation;
        }
    }
}

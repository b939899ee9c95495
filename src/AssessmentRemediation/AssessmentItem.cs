/*
 * Groups the policy items of one policy into one assessable item and turns their results for a
 * device into at most one saved Recommendation. Assess runs each PolicyItem in list order,
 * collects its actions, keeps the reasons of results that did not pass, and folds each status and
 * severity into Status and Severity through UpdateStatus. Those fields and the actions and reasons
 * lists live on the instance and are reused by every call, so ClearAssessState has to run first.
 * Subclasses override Assess to filter results but reuse the same state, UpdateStatus and
 * ClearAssessState.
 */
using DataObjects;

namespace AssessmentRemediation
{
    using System;
    using System.Collections.Generic;
    using McoCommonLib.MCObjectModel;
    using McoTranslation.Message;
    using PolicyFramework;
    using DataObjects;
    using Common;
    using LocksmithBusinessLogic;

    /// <summary>
    /// Represent and Item that belongs to a specific Policy
    /// </summary>
    public class AssessmentItem
    {
        /// <summary>
        /// Folded status of the current Assess call; ClearAssessState resets it to NotAssessed, and
        /// only UpdateStatus raises it.
        /// </summary>
        protected RecommendationAssessmentStatus Status { get; set; }
        protected SeverityType Severity { get; set; }
        internal List<PolicyItem> PolicyItems { get; set; }
        /// <summary>
        /// Device items gathered through AddDeviceItem; Assessment.GetDeviceItems joins these lists
        /// across all items.
        /// </summary>
        public List<DeviceItem> DeviceItems { get; set; }
        protected List<RecommendationAction> actions = new List<RecommendationAction>();
        protected List<Reason> reasons = new List<Reason>();
        protected string name;
        protected Policy policy;
        /// <summary>
        /// Set once any result in the current call is Failed, and kept until ClearAssessState, so
        /// Status stays Failed for the rest of the call.
        /// </summary>
        protected bool haveRemediatableItem;
        protected CertifcateRequestInformation certificateRequestInfo = new CertifcateRequestInformation();

        public AssessmentItem(string name, Policy policy)
        {
            this.name = name;
            this.policy = policy;
            this.Status = RecommendationAssessmentStatus.NotAssessed;
            this.Severity = SeverityType.Unknown;
            this.PolicyItems = new List<PolicyItem>();
            this.DeviceItems = new List<DeviceItem>();
        }

        public void AddPolicyItem(PolicyItem policyItem)
        {
            this.PolicyItems.Add(policyItem);
        }

        public void AddDeviceItem(DeviceItem deviceItem)
        {
            this.DeviceItems.Add(deviceItem);
        }

        /// <summary>
        /// Any exception is logged and swallowed, so the caller gets whatever recommendation was
        /// built before it, which may be null; Assessment.Assess skips null results.
        /// </summary>
        public virtual Recommendation Assess(McoDatResponse response, Device device, Guid assessmentId,bool allowRemediation)
        {
            Recommendation recommendation = null;

            try
            {
                // Without this reset, actions and reasons from a previous device would be carried
                // into this recommendation.
                ClearAssessState();
              
                foreach (PolicyItem policyItem in this.PolicyItems)
                {
                    PolicyItemAssessmentResult result = policyItem.Assess(response, device, allowRemediation);

                    //get all actions
                    foreach (RecommendationAction action in result.RecommendationActions)
                    {
                        this.actions.Add(action);
                    }

                    //get all the reasons;
                    if (result.Status != RecommendationAssessmentStatus.Passed)
                    {
                        // Passed results still add their actions, but they add no reasons.
                        this.reasons.AddRange(result.Reasons);
                    }
                    this.UpdateStatus(result.Status, result.Severity);
                }

                // Only a wholly passed item can be skipped, and only when the server does not
                // record passes; every other status gets a recommendation, including NotAssessed
                // when PolicyItems is empty.
                if ((Status == RecommendationAssessmentStatus.Passed) && (!BizLogicMgr.Instance.ServerConfig.GeneratePassedRecommendations))
                {
                    recommendation = null;
                }
                else
                {
                    recommendation = new Recommendation(new DeviceReference(device), new PolicyReference(policy),
                        new ServerReference(BizLogicMgr.Instance.ServerConfig.Server), DateTime.Now, assessmentId, Severity,
                        device.Name, this.actions, this.reasons, Status, new ItemId(this.name));
                    // The state is updated before Save so that the stored record carries it.
                    recommendation.UpdateRecommendationState();

                    // save the recommendation.
                    recommendation.Save();
                }
            }
            catch(Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("AssessmentItem.Assess - Error: " + ex.Message); 
            }
                       
            return recommendation;
        }

        /// <summary>
        /// Updates the AssessmentStatus.
        /// Also, as long as at least one remediable item was encounter, sets the status to Failed. since remediation is true.
        /// </summary>
        /// <param name="status"></param>
        protected void UpdateStatus(RecommendationAssessmentStatus status, SeverityType severity)
        {
            // Example: the statuses Passed, Failed and then any other status, in that order, end
            // as Failed, because the flag set by the second result bypasses the comparison for the
            // third.
            if (status == RecommendationAssessmentStatus.Failed)
            {
                this.haveRemediatableItem = true;
            }

            if (this.haveRemediatableItem)
            {
                this.Status = RecommendationAssessmentStatus.Failed;
            }
            else
            {
                // With no failure so far, Status keeps the highest status seen, compared by the
                // enum's underlying order.
                if (this.Status < status)
                {
                    this.Status = status;
                }
            }

            // Severity keeps the highest value seen whatever the status, so a passed result can
            // still raise it.
            if (this.Severity < severity)
            {
                this.Severity = severity;
            }
        }

        /// <summary>
        /// Resets only the base per-call state; fields declared in subclasses are left as they are.
        /// </summary>
        protected void ClearAssessState()
        {
            actions.Clear();
            reasons.Clear();
            this.Severity = SeverityType.Unknown;
            this.Status = RecommendationAssessmentStatus.NotAssessed;
            this.haveRemediatableItem = false;
        }
    }
}

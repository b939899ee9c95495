/*
 * Assesses a device against a policy's secure disk password items and saves a recommendation,
 * except for a pass while passed recommendations are turned off. Each policy item is assessed in
 * order, and its actions, reasons and status are gathered in state inherited from the base class.
 * While the password-option item is handled, if its label asks for generateRandomPassword and the
 * second policy item reads SecureDiskPassword, that second item's label value is replaced before
 * the option item is assessed. If the option item then fails while remediation is allowed, a
 * local-action reason pointing at the second item is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using McoCommonLib;
using McoCommonLib.MCObjectModel;
using McoTranslation.Message;
using PolicyFramework;

namespace AssessmentRemediation
{
    internal class AssessmentItemSecureDiskPassword : AssessmentItem
    {
        private const string PLSecureDiskPassword = "PLSecureDiskPasswordOption";
        private const string SecureDiskPassword = "SecureDiskPassword";
        private bool failNoFix;

        public AssessmentItemSecureDiskPassword(string name, Policy policy)
            : base(name, policy)
        {
        }

        public override DataObjects.Recommendation Assess(McoDatResponse response, DataObjects.Device device, Guid assessmentId, bool allowRemediation)
        {
            DataObjects.Recommendation recommendation = null;
            PolicyFramework.PolicyLabel secureDiskPassword = null;
            try
            {
                ClearAssessState();
                failNoFix = false;

                foreach (var item in PolicyItems)
                {
                    // Reset for each item so the extra reason is attached only to the option item
                    // that caused the label replacement.
                    secureDiskPassword = null;

                    // PolicyItems[1] is taken to be the password item. If fewer than two items
                    // exist, reaching the option item throws, and the catch returns null.
                    if (item.Identity.Name.Equals(PLSecureDiskPassword)
                        && PolicyItems[1].DeviceItems[0].DatItemId.Name.Equals(SecureDiskPassword))
                    {
                        PolicyLabel secureDiskPasswordOption = policy.GetPolicyLabelInstance(item.Identity);

                        // The fetched label's value list must also contain generateRandomPassword
                        // before anything is replaced.
                        if (secureDiskPasswordOption.Name.Equals(PLSecureDiskPassword)
                            && secureDiskPasswordOption.Value.ValueList.Contains("generateRandomPassword")
                            && PolicyItems[1].DeviceItems[0].DatItemId.Name.Equals(SecureDiskPassword))
                        {
                            secureDiskPassword = policy.GetPolicyLabelInstance(PolicyItems[1].Identity);

                            var values = new List<string> { string.Empty };

                            // Replaces the password label's value with a one-entry list holding an
                            // empty string, typed TrueFalse.
                            secureDiskPassword.Value = new LabelValue((object)values, ValueContentsType.Value, ValueTypeType.TrueFalse);
                        }
                    }

                    var result = item.Assess(response, device, allowRemediation);

                    // Actions are collected from every item, whether or not it passed.
                    foreach (var recommendationAction in result.RecommendationActions)
                    {
                        actions.Add(recommendationAction);
                    }

                    if (result.Status != RecommendationAssessmentStatus.Passed)
                    {
                        if (secureDiskPassword != null)
                        {
                            if (allowRemediation)
                            {
                                // The reason points at the password item rather than the option
                                // item being assessed, and it carries the replaced label value.
                                var reason = new DataObjects.Reason { PolicyItemId = PolicyItems[1].Identity };

                                reason.ReasonValues.Add(ReasonValueName.LocalAction, new DataObjects.ReasonValue(secureDiskPassword.Value));
                                result.Reasons.Add(reason);
                            }
                        }

                        reasons.AddRange(result.Reasons);
                    }

                    UpdateStatus(result.Status, result.Severity);
                }

                if (failNoFix)
                {
                    Status = RecommendationAssessmentStatus.FailureWithNoActionAvailable;

                    actions.Clear();
                }

                // Only generate recommendations when needed.
                if (RecommendationAssessmentStatus.Passed == Status && !LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.GeneratePassedRecommendations)
                {
                    recommendation = null;
                }
                else
                {
                    recommendation = new DataObjects.Recommendation(new DataObjects.DeviceReference(device), new DataObjects.PolicyReference(policy), new DataObjects.ServerReference(LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.Server),
                                          DateTime.Now, assessmentId, Severity, device.Name, actions, reasons, Status, new ItemId(name));

                    // Create recommendation state and save to database so we can update it later as necessary.
                    recommendation.UpdateRecommendationState();
                    recommendation.Save();
                }

            }
            catch (Exception ex)
            {
                // Exceptions are only logged. If UpdateRecommendationState or Save throws, the
                // recommendation already built is still returned.
                LocksmithLog.ServiceLogger.Error("AssessmentItemSecureDiskPassword.Assess - Error: " + ex.Message);
            }

            return recommendation;
        }
    }
}

using System;
using Common;
using McoCommonLib;
using McoCommonLib.MCObjectModel;
using McoTranslation.Message;
using PolicyFramework;

namespace AssessmentRemediation
{
    /// <summary>
    /// Assesses SNMPv3 settings; a credentials failure that can only be fixed by configuration
    /// makes the whole item unfixable.
    /// </summary>
    internal class AssessmentItemSnmpV3 : AssessmentItem
    {
        private const string v3CredPLName = "PLSnmpV3Credentials";
        private bool failNoFix;

        public AssessmentItemSnmpV3(string name, Policy policy)
            : base(name, policy)
        {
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
        public override DataObjects.Recommendation Assess(McoDatResponse response, DataObjects.Device device, Guid assessmentId, bool allowRemediation)
        {
            DataObjects.Recommendation recommendation = null;
            try
            {
                ClearAssessState();
                failNoFix = false;

                foreach (PolicyItem policyItem in PolicyItems)
                {
                    PolicyItemAssessmentResult result = policyItem.Assess(response, device, allowRemediation);

                    foreach (DataObjects.RecommendationAction recommendationAction in result.RecommendationActions)
                    {
                        actions.Add(recommendationAction);
                    }

                    if (result.Status != RecommendationAssessmentStatus.Passed)
                    {
                        reasons.AddRange(result.Reasons);

                        // Only the credentials label can force no-fix; other items keep their
                        // actions.
                        if (policyItem.Identity.Name.Equals(v3CredPLName))
                        {
                            if ((result.Status == RecommendationAssessmentStatus.FailureWithNoActionAvailable) ||
                                  (result.Status == RecommendationAssessmentStatus.ConfigurationActionRequired))
                            {
                                failNoFix = true;
                            }
                        }

                    }

                    UpdateStatus(result.Status, result.Severity);
                }

                if (failNoFix)
                {
                    // This overrides the status combined by UpdateStatus and drops every collected
                    // action, including those from items that would otherwise be fixable.
                    Status = RecommendationAssessmentStatus.FailureWithNoActionAvailable;

                    actions.Clear();
                }

                // Only generate recommendations when needed.
                if (RecommendationAssessmentStatus.Passed == Status && !LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.GeneratePassedRecommendations)
                {
                    // A passed result is stored only when the server is configured to keep passed
                    // recommendations; every other status is saved.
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
                // Errors are logged and null is returned unless the recommendation was already
                // built.
                Common.LocksmithLog.ServiceLogger.Error("AssessmentItemSnmpV3.Assess - Error: " + ex.Message);
            }

            return recommendation;
        }
    }
}

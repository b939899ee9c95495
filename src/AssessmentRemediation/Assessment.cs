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

    /// <summary>
    /// Define Assessment Class
    /// </summary>
    public class Assessment
    {
        /// <summary>
        /// Assessement
        /// </summary>
        /// <param name="policy">Assessment Policy</param>
        public Assessment(Policy policy)
        {
            // The item list is built once here from the policy and reused on every call to Assess,
            // so items hold per-call state that each Assess must reset.
            this.policy = policy;
            this.assessmentId = Guid.NewGuid();
            this.assessmentItems = new AssessmentParser(policy).CreateAssessmentItems();
        }

        #region properties

        private Policy policy;

        /// <summary>
        /// AssessmentId
        /// </summary>
        public Guid AssessmentId
        {
            get { return this.assessmentId; }
            set { this.assessmentId = value; }
        }
        private Guid assessmentId;

        private List<AssessmentItem> assessmentItems = new List<AssessmentItem>();

        #endregion properties

        /// <summary>
        /// Creates the AssessmentResults Instance
        /// </summary>
        /// <param name="response">McoDatResult structure from McoDat</param>
        /// <param name="device">DataObjects.Device</param>
        /// <param name="allowRemediation">remediate - true, or trigger - false</param>
        /// <returns>AssessmentResult class, containing the AssessmentItems and the status for each, also the Recommendations got added in the DB</returns>
        public AssessmentResults Assess(McoDatResponse response, Device device, bool allowRemediation)
        {
            #region set variables
            AssessmentResults assessmentResults = new AssessmentResults();

            DeviceAssessmentSummary deviceAssessmentSummary = new DeviceAssessmentSummary();

            Recommendation recommendation = null;

            #endregion
           
            // Items that return null (passed and not reported, or failed with an exception) add
            // nothing to the summary or the results.
            foreach (AssessmentItem assessmentItem in assessmentItems)
            {                  
                recommendation = assessmentItem.Assess(response, device, assessmentId,allowRemediation);
                if (recommendation != null)
                {
                    // The summary keeps the highest state seen across all recommendations, while
                    // severity only counts failed ones.
                    deviceAssessmentSummary.UpdateToHighestAssessedRecommendationState(recommendation.RecAssessmentStatus);
                    if (recommendation.IsFailed())
                    {
                        deviceAssessmentSummary.UpdateToHighestAssessedPLSeverityLevel(recommendation.Severity);
                    }
                    assessmentResults.AddRecommendation(recommendation);                    
                }               
            }

            // Still NotAssessed here means no item produced a recommendation; this is only logged,
            // and the assessment log and device status are saved anyway.
            if(RecommendationAssessmentStatus.NotAssessed == deviceAssessmentSummary.HighestAssessedRecommendationState)
            {
                LocksmithLog.ServiceLogger.Debug("Assessment - Error RecommendationState is NotAssessed");
            }

           

            // The log is written before the device fields below change; the device save that
            // follows is what stores LastAssessed and the policy name and id.
            deviceAssessmentSummary.UpdateAndSaveAssessmentLog(device, assessmentId, policy);

            // Local time, not UTC.
            device.LastAssessed = DateTime.Now;
            device.LastAssessedPolicyName = policy.PolicyName;
            device.LastAssessedPolicyId = policy.PolicyID;

            deviceAssessmentSummary.UpdateDevicesStatusAfterAssessmentAndSave(device, AssessmentId);

            return assessmentResults;
        }

        /// <summary>
        /// Get the PolicyItem statuses for a policy assessment to show
        /// </summary>
        /// <returns>List of PolicyItems deemed important enough to display</returns>
        public List<AssessmentItem> AssessmentItems
        {
            get
            {
                return this.assessmentItems;
            }
        }

        /// <summary>
        /// Get all the DeviceItems from all AssessmentItems
        /// </summary>
        public List<DeviceItem> GetDeviceItems()
        {
            // Items with no device items are skipped; items that have them contribute every entry,
            // so duplicates across items are kept.
            var result = new List<DeviceItem>();

            foreach (var assessmentItem in assessmentItems)
            {
                var deviceItems = assessmentItem.DeviceItems;
                if (deviceItems.Count != 0)
                {
                    result.AddRange(deviceItems);
                }
            }

            return result;
        }

    }
}

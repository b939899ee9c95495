/*
 * Holds one policy item's assessment outcome: status, severity, reasons and recommended actions.
 * It starts NotAssessed with empty lists, so PolicyItem.UpdateAssessStatus replaces its status and
 * reasons whenever a later result ranks higher.
 */
using System.Collections.Generic;
using Common;
using PolicyFramework;
using DataObjects;

namespace AssessmentRemediation
{
    public class PolicyItemAssessmentResult
    {
        internal List<RecommendationAction> RecommendationActions { get; set; }
        internal List<Reason> Reasons { get; set; }
        internal RecommendationAssessmentStatus Status { get; set; }
        internal Common.SeverityType Severity { get; set; }
        public PolicyItemAssessmentResult()
        {
            RecommendationActions = new List<RecommendationAction>();
            Reasons = new List<Reason>();
            Status = RecommendationAssessmentStatus.NotAssessed;
            Severity = Common.SeverityType.NotAssessed;
        }
    }
}

/*
 * Fetches the recommendation score counts for one group and copies them into a plain result
 * object. The manager rejects an empty group id, builds a recommendation filter for the group and
 * asks the shared BizLogicMgr instance for a score report. A private converter then copies that
 * report's seven counters into RecommendationsScore.
 */
using HP.Imaging.Wjp.Core.Framework.Utility;

using System;

namespace LocksmithBusinessLogic.ReportMgmt
{
    /// <summary>
    /// The NoPass counters count recommendations per severity, while the WithPass counters count
    /// entries named PLs per severity; NumRecsPass has no severity split.
    /// </summary>
    public class RecommendationsScore
    {
        public int NumRecsHighSeverityNoPass { get; set; }
        public int NumRecsMediumSeverityNoPass { get; set; }
        public int NumRecsLowSeverityNoPass { get; set; }
        public int NumRecsPass { get; set; }
        public int NumPLsHighSeverityWithPass { get; set; }
        public int NumPLsMediumSeverityWithPass { get; set; }
        public int NumPLsLowSeverityWithPass { get; set; }
    }

    public class RecommendationsScoreManager : IRecommendationsScore
    {
        /// <summary>
        /// The empty-Guid check runs before the try, so that ArgumentException reaches the caller.
        /// Any exception inside the try, including one from the converter's null guard, is logged
        /// with its message only, and the method returns null. Callers must therefore treat null as
        /// a failed lookup.
        /// </summary>
        public RecommendationsScore GetRecommendationsScore(Guid groupId)
        {
            Common.LocksmithLog.ServiceLogger.Debug("GetRecommendationsScore");
            RecommendationsScore recommendationsScore = null;
            if (groupId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty Group id.");
            }

            try
            {
                // The filter wraps a value object that carries only the group id.
                DataObjects.QueryFilterRecommendation filter = new DataObjects.QueryFilterRecommendation(new BusinessObjects.QueryFilterRecommendationVO() { GroupID = groupId });
                BusinessObjects.ScoreReportVO scoreReport = BizLogicMgr.Instance.GetScoreReport(filter);
                recommendationsScore = ConvertToBlRecommendationsScore(scoreReport);
            }
            catch (Exception e)
            {                
                Common.LocksmithLog.ServiceLogger.ErrorFormat("Failed to retrieve recommendations score. Error - {0}", e.Message);
            }

            return recommendationsScore;
        }

        private static RecommendationsScore ConvertToBlRecommendationsScore(BusinessObjects.ScoreReportVO scoreReport)
        {
            Guard.ArgumentNotNull(scoreReport, nameof(scoreReport));
            // Maps each field by the same name from the report; adding a counter means updating
            // both classes and this initializer.
            return new RecommendationsScore() { NumPLsHighSeverityWithPass = scoreReport.NumPLsHighSeverityWithPass
                                              , NumPLsMediumSeverityWithPass = scoreReport.NumPLsMediumSeverityWithPass
                                              , NumPLsLowSeverityWithPass = scoreReport.NumPLsLowSeverityWithPass
                                              , NumRecsHighSeverityNoPass = scoreReport.NumRecsHighSeverityNoPass
                                              , NumRecsMediumSeverityNoPass = scoreReport.NumRecsMediumSeverityNoPass
                                              , NumRecsLowSeverityNoPass = scoreReport.NumRecsLowSeverityNoPass
                                              , NumRecsPass = scoreReport.NumRecsPass };
        }

    }
}

namespace Common
{
    /// <summary>
    /// Kind of recommendation query. The score report's counts (COUNT_...) are the score report
    /// detail queries, which select the counts under the names the score report reads.
    /// </summary>
    public enum RecommendationQueryType
    {
        NORMAL = 0,
        ALL = NORMAL,
        State = 1,
        ResultStatus = 2,
        Severity = 3,
        SeverityTotals = 4,
        SeverityTotalsAndDevices = 5,
        COUNT_RECS_ASSESSMENT_OBSOLETE = 6,
        COUNT_RECS_WITH_ASSESSMENT_UNIQUE_ID_NOT_SET = 7,
        RECS_FOR_REPORTING_BY_ID = 8,
        DELETION = 9,
        SCORE_REPORT_DETAILS_SELECTED_HIGH = 10,
        SCORE_REPORT_DETAILS_SELECTED_MEDIUM = 11,
        SCORE_REPORT_DETAILS_SELECTED_LOW = 12,
        SCORE_REPORT_DETAILS_SELECTED_PASSED = 13,
        SCORE_REPORT_DETAILS_HIGH_PLS = 14,
        SCORE_REPORT_DETAILS_MEDIUM_PLS = 15,
        SCORE_REPORT_DETAILS_LOW_PLS = 16,
        SCORECARD_RECOMMENDATION = 17,
        REPORT_RECOMMENDATION_PASSED = 18,
        COUNT_RECS_WITH_SEVERITY_NO_PASS_HIGH = SCORE_REPORT_DETAILS_SELECTED_HIGH,
        COUNT_RECS_WITH_SEVERITY_NO_PASS_MEDIUM = SCORE_REPORT_DETAILS_SELECTED_MEDIUM,
        COUNT_RECS_WITH_SEVERITY_NO_PASS_LOW = SCORE_REPORT_DETAILS_SELECTED_LOW,
        COUNT_RECS_WITH_SEVERITY_PASS = SCORE_REPORT_DETAILS_SELECTED_PASSED,
        COUNT_PL_WITH_PASS_AND_SEVERITY_HIGH = SCORE_REPORT_DETAILS_HIGH_PLS,
        COUNT_PL_WITH_PASS_AND_SEVERITY_MEDIUM = SCORE_REPORT_DETAILS_MEDIUM_PLS,
        COUNT_PL_WITH_PASS_AND_SEVERITY_LOW = SCORE_REPORT_DETAILS_LOW_PLS,
        Table = 26,
        Chart = 27,
        GetMarkedForDeleteRecommendations = DELETION,
        GetUnusedRecommendations = 29,
        // The recommendation data set over WCF (compact or full): the recommendation search.
        OVERALL = NORMAL,
        GROUPBY_DEVICE = NORMAL
    }
}

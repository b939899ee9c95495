namespace Common
{
    /// <summary>
    /// Kind of recommendation query.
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
        COUNT_RECS_WITH_SEVERITY_NO_PASS_HIGH = 19,
        COUNT_RECS_WITH_SEVERITY_NO_PASS_MEDIUM = 20,
        COUNT_RECS_WITH_SEVERITY_NO_PASS_LOW = 21,
        COUNT_RECS_WITH_SEVERITY_PASS = 22,
        COUNT_PL_WITH_PASS_AND_SEVERITY_HIGH = 23,
        COUNT_PL_WITH_PASS_AND_SEVERITY_MEDIUM = 24,
        COUNT_PL_WITH_PASS_AND_SEVERITY_LOW = 25,
        Table = 26,
        Chart = 27,
        GetMarkedForDeleteRecommendations = 28,
        GetUnusedRecommendations = 29,
        OVERALL = 30,
        GROUPBY_DEVICE = 31
    }
}

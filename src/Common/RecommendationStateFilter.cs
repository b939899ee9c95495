namespace Common
{
    /// <summary>
    /// Recommendation state filter of a recommendation query. The reports' two filters are the
    /// "all" filter: every state of a recommendation not yet passed or remediated.
    /// </summary>
    public enum RecommendationStateFilter
    {
        All = 0,
        recommendationState_all = All,
        Manual = 1,
        Open = 2,
        ESPMOpen = 3,
        OpenPolicyIgnored = 4,
        CommandFailed = 5,
        ESPMIncompatible = 6,
        ESPMManual = 7,
        OpenAutoRemediation = 8,
        ESPMOpenManual = 9,
        ESPMAll = 10,
        ESPMOpenIncompatible = 11,
        OpenIgnored = 12,
        INCLUDE_ALL_BUT_DELETED = 13,
        INCLUDE_ALL_FAILURE_STATES = 14,
        RecommendationsPreRemediationNotApprovedPostRemediation = All,
        AllPagesUnApprovedPostRemediation = All
    }
}

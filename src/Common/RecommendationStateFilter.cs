namespace Common
{
    /// <summary>
    /// Recommendation state filter of a recommendation query.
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
        RecommendationsPreRemediationNotApprovedPostRemediation = 15,
        AllPagesUnApprovedPostRemediation = 16
    }
}

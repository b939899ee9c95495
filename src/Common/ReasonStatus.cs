/*
 * Lists the outcomes a reason can report, from Unknown (0) to COMPLETED (14), each under one
 * number except FailRemediate.
 */
namespace Common
{
    /// <summary>
    /// Status of a reason attached to a recommendation.
    /// </summary>
    public enum ReasonStatus
    {
        Unknown = 0,
        Pass = 1,
        Warning = 2,
        NotApplicable = 3,
        ManualReviewRequired = 4,
        RemediationRecommended = 5,
        ActionRequired = 6,
        Noncompliant = 7,
        NotFixable = 8,
        FailureWithNoActionAvailable = 9,
        Fail = 10,
        Error = 11,
        Fail_Error = 12,
        RemediationFailed = 13,
        /// <summary>
        /// An alias, so it stores and compares as 13.
        /// </summary>
        FailRemediate = RemediationFailed,
        COMPLETED = 14
    }
}

namespace Common
{
    /// <summary>
    /// Result of assessing a policy item or recommendation (stored as int). A higher value is a
    /// worse result: the code keeps the maximum (e.g. Remediated and NoFixReason give
    /// NoFixReason), starting from informational or NotAssessed.
    /// </summary>
    public enum RecommendationAssessmentStatus
    {
        none = 0,
        informational = 1,
        NotAssessed = 2,
        notAssessed = NotAssessed,
        NOT_ASSESSED = NotAssessed,
        Passed = 3,
        Pass = Passed,
        Remediated = 4,
        Warning = 5,
        ManualReviewRequired = 7,
        RemediationRecommended = 8,
        // A failed item with a remediation recommended is not remediated yet.
        NotRemediated = RemediationRecommended,
        // An issued identity certificate waits for the remediation that installs it.
        PendingCertConsumption = RemediationRecommended,
        ConfigurationActionRequired = 9,
        ConfigurationMismatch = 10,
        Noncompliant = 11,
        NoFixReason = 12,
        NoFix = NoFixReason,
        FailureWithNoActionAvailable = 13,
        FailAutomatedRemediation = 14,
        RemediationActionTestFailure = 15,
        ErrorWhileTestingRemediationAction = 16,
        // The code checks Fail where its items record a failure they can remediate.
        Failed = RemediationRecommended,
        Fail = Failed,
        highSeverity = 19,
        RECOMMENDATION_EVAL_STATUS_COMPLETED_DEVIATION = 20,
        RECOMMENDATION_EVAL_STATUS_COMPLETED_SUSPENDED = 21,
        PermanentFailureEnrollDenied = 22,
        ItemAssessmentError = 23,
        DataNotFoundOnDevice = 24,
        CertificateExpirationParseFailure = 25,
        PasswordDecryptError = 26,
        InternalApplicationError = 27
    }
}

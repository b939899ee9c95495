namespace Common
{
    /// <summary>
    /// Assessment status of a device as the user interface shows it.
    /// </summary>
    public enum UIAssessmentStatus
    {
        Unassessed = 0,
        UnAssessed = Unassessed,
        Spinner = 1,
        NotApplicable = 2,
        Passed = 3,
        AssessedSuccess = Passed,
        LowRisk = 4,
        AssessedLowSeverity = LowRisk,
        MediumRisk = 5,
        AssessedMedSeverity = MediumRisk,
        HighRisk = 6,
        AssessedHighSeverity = HighRisk,
        Error = 7
    }
}

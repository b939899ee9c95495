namespace Common
{
    /// <summary>
    /// Assessment status of a device as the user interface shows it, numbered as the device
    /// table's uiAssessmentStatus column and the device search's status filters number it:
    /// passed 1, not assessed 2, low, medium and high risk 3 to 5, none 0.
    /// </summary>
    public enum UIAssessmentStatus
    {
        NotApplicable = 0,
        Passed = 1,
        AssessedSuccess = Passed,
        Unassessed = 2,
        UnAssessed = Unassessed,
        LowRisk = 3,
        AssessedLowSeverity = LowRisk,
        MediumRisk = 4,
        AssessedMedSeverity = MediumRisk,
        HighRisk = 5,
        AssessedHighSeverity = HighRisk,
        Spinner = 6,
        Error = 7
    }
}

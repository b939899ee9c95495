namespace Common
{
    /// <summary>
    /// Overall assessment status of a device (DeviceTable.MaxAssessmentStatus).
    /// </summary>
    public enum MaxAssessmentStatus
    {
        Unknown = 0,
        NotAssessed = 1,
        Secure = 2,
        LowSeverity = 3,
        MediumSeverity = 4,
        HighSeverity = 5
    }
}

namespace Common
{
    /// <summary>
    /// Kind of report.
    /// </summary>
    public enum ReportType
    {
        AssessmentReport = 0,
        DeviceNotAssessedReport = 1,
        RecommendationsScanOnlyReport = 2,
        RemediationReport = 3,
        Recommendation = 4,
        Configuration = 5,
        Compliance = 6,
        Summary = 7,
        DeviceSummaryTimePeriod = 8,
        NotAssessed = 9,
        Group = 10,
        BitLevel = 11,
        DeviceExceptionReport = 12,
        DeviceComplianceReport = 13,
        DeviceNonComplianceReport = 14,
        DevicesAssessed = 15,
        DevicesNotAssessed = 16,
        Remediation = 17
    }
}

namespace Common
{
    /// <summary>
    /// Kind of report. Each report has one member; the other names the report files use for it
    /// (the scheduled reports, the device report manager, the PDF and CSV writers) are aliases.
    /// Assessed, Unassessed, Recommendations and Remediated are the names the reports' texts are
    /// keyed by (stringReport...DisplayText, the CSV's "REMEDIATED"): declared in value order, they
    /// stand where Mono's ToString, a binary search over the names, finds each value.
    /// </summary>
    public enum ReportType
    {
        AssessmentReport = 0,
        Summary = AssessmentReport,
        Group = AssessmentReport,
        DevicesAssessed = AssessmentReport,
        Assessed = AssessmentReport,
        DeviceComplianceReport = AssessmentReport,
        DeviceNotAssessedReport = 1,
        Configuration = DeviceNotAssessedReport,
        NotAssessed = DeviceNotAssessedReport,
        DevicesNotAssessed = DeviceNotAssessedReport,
        Unassessed = DeviceNotAssessedReport,
        DeviceExceptionReport = DeviceNotAssessedReport,
        RecommendationsScanOnlyReport = 2,
        BitLevel = RecommendationsScanOnlyReport,
        DeviceNonComplianceReport = RecommendationsScanOnlyReport,
        Recommendation = RecommendationsScanOnlyReport,
        Recommendations = RecommendationsScanOnlyReport,
        RemediationReport = 3,
        Remediation = RemediationReport,
        Remediated = RemediationReport,
        Compliance = RemediationReport,
        DeviceSummaryTimePeriod = RemediationReport
    }
}

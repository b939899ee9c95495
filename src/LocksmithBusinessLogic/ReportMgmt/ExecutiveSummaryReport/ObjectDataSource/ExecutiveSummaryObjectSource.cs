/*
 * Holds the labels, headings and figures for an executive summary report as plain settable
 * properties, grouped by report section: device and policy-item assessment, not-assessed reasons,
 * feature categories, risk summary by policy item, and licensing. Each member is an auto-property
 * with no logic, validation or derived value, so whatever code creates an instance must fill every
 * field before it is read. Most figures arrive as already formatted strings, while a few counts
 * and scores are kept as int or double. Nothing here checks that the paired text and number fields
 * agree.
 */
using System;
using LocksmithBusinessLogic.ReportMgmt.Utility;
using Telerik.Reporting;
using LocksmithBusinessLogic.ReportMgmt.Utility.Object_DataSource;

namespace LocksmithBusinessLogic.ReportMgmt.ExecutiveSummaryReport.ObjectDataSource
{
    /// <summary>
    /// Executive Summary Object Data Source
    /// </summary>
    public class ExecutiveSummaryObjectSource
    {
        /// <summary>
        /// Summary headings are text, while TotalDevices below is an int that reads 0 until it is
        /// set.
        /// </summary>
        public string DeviceAssessmentSummaryString { get; set; }
        public string PolicyItemsAssessedSummaryString { get; set; }
        public int TotalDevices { get; set; }
        /// <summary>
        /// Header, date, group, paging and footer fields keep their lowercase names, which form
        /// part of this type's public surface, so renaming one changes what callers can read.
        /// </summary>
        public string reportHeader { get; set; }
        public string reportDate { get; set; }
        public string groupString { get; set; }
        public string stringPage { get; set; }
        public string stringOf { get; set; }
        public string reportFooter { get; set; }

        public string AssessmentStatusByDevicesString { get; set; }
        public string AssessmentStatusString { get; set; }
        public string AssessmentStatusDescriptionLine1String { get; set; }
        public string AssessmentStatusDescriptionLine2String { get; set; }
        public string AssessedString { get; set; }
        public string NotAssessedString { get; set; }
        public string AssessmentStatusLegendHeaderString { get; set; }

        public string NotAssessedStatusByDevicesString { get; set; }
        public string NotAssessedStatusString { get; set; }
        public string NotAssessmentStatusDescriptionLine1String { get; set; }
        public string NotAssessmentStatusDescriptionLine2String { get; set; }
        public string NotAssessedStatusLegendHeaderString { get; set; }
        /// <summary>
        /// The not-assessed count is an int, but its percentage is a ready-made string, so the
        /// percentage is never computed from TotalNotAssessedDevices here.
        /// </summary>
        public int TotalNotAssessedDevices { get; set; }
        public string NotAssessedDevicesPctString { get; set; }

        /// <summary>
        /// Each not-assessed reason has its own legend string, and each one is set independently of
        /// the others.
        /// </summary>
        public string ConnectionRefusedLegend { get; set; }
        public string CredentialsFailedLegend { get; set; }
        public string DeviceNotAuthorizedLegend { get; set; }
        public string DeviceNotSupportedLegend { get; set; }
        public string GeneralErrorLegend { get; set; }
        public string HostnameResolutionErrorLegend { get; set; }
        public string LicenseRequiredAssessmentLegend { get; set; }
        public string NetworkConnectionErrorLegend { get; set; }

        /// <summary>
        /// This legend sits apart from the reason legends above but is just another independent
        /// string.
        /// </summary>
        public string IdentityCertNotValidErrorLegend { get; set; }

        public string AssessedStatusByPolicyItemssString { get; set; }
        public string AssessedStatusString { get; set; }
        public string AssessedStatusByPolicyItemsDescriptionLine1String { get; set; }
        public string AssessedStatusByPolicyItemsLegendHeaderString { get; set; }
        /// <summary>
        /// TotalPolicyItems is an int that stays 0 unless it is assigned.
        /// </summary>
        public int TotalPolicyItems { get; set; }

        public string AssessedStatusByFeatureCategoryString { get; set; }
        public string FeatureCategoryString { get; set; }
        public string AssessedStatusByFeatureCategoryDescriptionLine1String { get; set; }
        public string AssessedStatusByFeatureCategoryDescriptionLine2String { get; set; }
        public string AssessedStatusByFeatureCategoryDescriptionLine3String { get; set; }
        public string AssessedStatusByFeatureCategoryDescriptionLine4String { get; set; }
        public string AssessedStatusByFeatureCategoryDescriptionLine5String { get; set; }
        #region Risk Summary By Policy Item Strings
        /// <summary>
        /// For each risk level (high, medium, low) and for passed items, the failure label,
        /// recommendation count, factor, total and worst case are all strings, so any number must
        /// be formatted before it is assigned.
        /// </summary>
        public string riskSummaryByPolicyItemsString { get; set; }
        public string riskSummaryByPolicyItemsInfoLine1String { get; set; }
        public string riskSummaryByPolicyItemsInfoLine2String { get; set; }
        public string lowOverAllRiskString { get; set; }
        public string noOfRecoString { get; set; }
        public string riskFactorString { get; set; }
        public string totalRiskString { get; set; }
        public string worstCaseString { get; set; }

        public string recomendationScoreNoDataAvailableString { get; set; }
        public string highRiskFailureString { get; set; }
        public string highRiskNoOfRecommendationString { get; set; }
        public string highRiskFactorString { get; set; }
        public string highRiskTotalString { get; set; }
        public string highRiskWorstCaseString { get; set; }

        public string mediumRiskFailureString { get; set; }
        public string mediumRiskNoOfRecommendationString { get; set; }
        public string mediumRiskFactorString { get; set; }
        public string mediumRiskTotalString { get; set; }
        public string mediumRiskWorstCaseString { get; set; }

        public string lowRiskFailureString { get; set; }
        public string lowRiskNoOfRecommendationString { get; set; }
        public string lowRiskFactorString { get; set; }
        public string lowRiskTotalString { get; set; }
        public string lowRiskWorstCaseString { get; set; }

        public string passedString { get; set; }
        public string passedNoOfRecommendationString { get; set; }
        public string passedFactorString { get; set; }
        public string passedTotalString { get; set; }
        public string passedWorstCaseString { get; set; }

        public string overAllScoreString { get; set; }
        /// <summary>
        /// Overall score and risk each have a label string and a double value, and the value reads
        /// 0.0 when it is left unset.
        /// </summary>
        public double overAllScoreValue { get; set; }
        public string overAllRiskString { get; set; }
        public double overAllRiskValue { get; set; }

        public string outOfString { get; set; }
        #endregion

        public string LicenseSummaryString { get; set; }
        public string LicensedDevicesString { get; set; }
        /// <summary>
        /// Licensed and unlicensed device counts are ints, while the remaining-license and
        /// days-remaining values below are strings.
        /// </summary>
        public int LicensedDevicesValue { get; set; }
        public string UnlicensedDevicesString { get; set; }
        public int UnlicensedDevicesValue { get; set; }
        public string LicensedRemainingString { get; set; }
        /// <summary>
        /// This value is text rather than a number, so no arithmetic or range check applies to it.
        /// </summary>
        public string LicensedRemainingValue { get; set; }
        public string DaysRemainingString { get; set; }
        public string DaysRemainingValue { get; set; }

    }
}

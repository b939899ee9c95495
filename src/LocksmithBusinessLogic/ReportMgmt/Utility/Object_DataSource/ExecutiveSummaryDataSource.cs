/*
 * Turns one group's device lists, policy items, recommendation score and licence details into the
 * texts and counts of an executive summary. Fill is the single entry point. It creates a new
 * ExecutiveSummaryObjectSource and publishes it through Summary. It then fills that object section
 * by section, through FillHeader, its own device and licence code, FillPolicyItems and
 * FillRiskSummary, and sets the four row lists alongside it. Every label goes through
 * GetDictionaryValue, so a missing resource string falls back to an English default instead of
 * failing. The public properties hold the results of the last Fill call, and each call replaces
 * all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessObjects;
using Common;
using LocksmithBusinessLogic.LicenseMgmt;
using LocksmithBusinessLogic.ReportMgmt.ExecutiveSummaryReport.ObjectDataSource;

namespace LocksmithBusinessLogic.ReportMgmt.Utility.Object_DataSource
{
    /// <summary>
    /// Builds the data of the executive summary of one group from its devices, assessed policy
    /// items, recommendations score and licence details: the texts and totals
    /// (ExecutiveSummaryObjectSource) and the rows of its four breakdowns, devices by assessment
    /// status, not assessed devices by reason, policy items by status and feature categories by
    /// status. Texts come from the given resource strings (lower-case keys) with English defaults.
    /// </summary>
    public class ExecutiveSummaryDataSource
    {
        /// <summary>
        /// Risk factor of one failed recommendation per severity. The worst case of a severity is
        /// every recommendation of that severity failed.
        /// </summary>
        private const int HighRiskFactor = 3;
        /// <summary>
        /// With factors 3, 2 and 1, a single high risk failure weighs as much as three low risk
        /// failures in the totals and worst cases.
        /// </summary>
        private const int MediumRiskFactor = 2;
        private const int LowRiskFactor = 1;

        /// <summary>
        /// Holds resource texts under lower-case names; it is read only through GetDictionaryValue,
        /// which lower-cases every key before the lookup.
        /// </summary>
        private readonly Dictionary<string, string> dictResourceStrings;

        /// <summary>
        /// The dictionary reference is kept as given and is read again on every Fill.
        /// </summary>
        public ExecutiveSummaryDataSource(Dictionary<string, string> dictResourceStrings)
        {
            this.dictResourceStrings = dictResourceStrings;
        }

        /// <summary>
        /// Null until Fill runs; Fill assigns it before filling, so it is the same object the
        /// section methods write into.
        /// </summary>
        public ExecutiveSummaryObjectSource Summary { get; private set; }

        /// <summary>
        /// Five rows with StatusOrder 1 to 5: passed, high, medium and low risk failure, then not
        /// assessed.
        /// </summary>
        public List<AssessedStatus> DeviceStatusRows { get; private set; }

        /// <summary>
        /// Eight rows, one per reason; each row's StatusOrder is the reason index from
        /// GetNotAssessedReason plus one.
        /// </summary>
        public List<NotAssessedStatus> NotAssessedReasonRows { get; private set; }

        /// <summary>
        /// Four rows, for passed and the high, medium and low risk failures, counting policy items
        /// by the single status FillPolicyItems gives each one.
        /// </summary>
        public List<AssessedStatusByPolicyItem> PolicyItemStatusRows { get; private set; }

        /// <summary>
        /// Four rows per distinct feature category, with the categories sorted by name.
        /// </summary>
        public List<AssessedStatusFeatureCategory> FeatureCategoryRows { get; private set; }

        /// <summary>
        /// A null score (none could be computed) shows the "no data" text in the risk summary.
        /// </summary>
        public void Fill(LSGroupVO group, PreferenceValue timeFormat, List<Device> assessedDevices, List<Device> notAssessedDevices, List<PolicyItems> policyItems, RecommendationsScore score, LicenseDetails licenseDetails)
        {
            // A fresh summary per call, so no value from an earlier Fill carries over.
            ExecutiveSummaryObjectSource summary = new ExecutiveSummaryObjectSource();
            this.Summary = summary;
            this.FillHeader(summary, group, timeFormat);

            // Devices by assessment status
            this.DeviceStatusRows = new List<AssessedStatus>
            {
                new AssessedStatus { Status = this.GetDictionaryValue("PassSeverityDisplayText", "Passed"), ItemCount = assessedDevices.Count(d => d.AssessmentStatus == UIAssessmentStatus.Passed), StatusOrder = 1 },
                new AssessedStatus { Status = this.GetDictionaryValue("stringHighRiskFailure", "High Risk Failure"), ItemCount = assessedDevices.Count(d => d.AssessmentStatus == UIAssessmentStatus.HighRisk), StatusOrder = 2 },
                new AssessedStatus { Status = this.GetDictionaryValue("stringMediumRiskFailure", "Medium Risk Failure"), ItemCount = assessedDevices.Count(d => d.AssessmentStatus == UIAssessmentStatus.MediumRisk), StatusOrder = 3 },
                new AssessedStatus { Status = this.GetDictionaryValue("stringLowRiskFailure", "Low Risk Failure"), ItemCount = assessedDevices.Count(d => d.AssessmentStatus == UIAssessmentStatus.LowRisk), StatusOrder = 4 },
                new AssessedStatus { Status = this.GetDictionaryValue("stringNotAssessed", "Not Assessed"), ItemCount = notAssessedDevices.Count, StatusOrder = 5 }
            };
            // Counts both lists, and feeds the not assessed percentage and the unlicensed figure
            // below; e.g. 6 assessed and 2 not assessed devices give 8.
            summary.TotalDevices = assessedDevices.Count + notAssessedDevices.Count;
            summary.DeviceAssessmentSummaryString = this.GetDictionaryValue("stringDeviceAssessmentSummary", "Device Assessment Summary");
            summary.AssessmentStatusByDevicesString = this.GetDictionaryValue("stringAssessmentStatusByDevices", "Assessment Status by Devices");
            summary.AssessmentStatusString = this.GetDictionaryValue("stringAssessmentStatus", "Assessment Status");
            // Description lines default to an empty text, so without a resource string the line
            // renders blank.
            summary.AssessmentStatusDescriptionLine1String = this.GetDictionaryValue("stringAssessmentStatusReportInfoLine1", "");
            summary.AssessmentStatusDescriptionLine2String = this.GetDictionaryValue("stringAssessmentStatusReportInfoLine2", "");
            summary.AssessedString = this.GetDictionaryValue("stringAssessed", "Assessed");
            summary.NotAssessedString = this.GetDictionaryValue("stringNotAssessed", "Not Assessed");
            summary.AssessmentStatusLegendHeaderString = this.GetDictionaryValue("stringAssessmentStatus", "Assessment Status");

            // Not assessed devices by reason
            summary.ConnectionRefusedLegend = this.GetDictionaryValue("stringConnectionRefused", "Connection refused");
            summary.CredentialsFailedLegend = this.GetDictionaryValue("stringCredentialsFailed", "Credentials failed");
            summary.DeviceNotAuthorizedLegend = this.GetDictionaryValue("stringDeviceNotAuthorized", "Device not authorized");
            summary.DeviceNotSupportedLegend = this.GetDictionaryValue("stringDeviceNotSupported", "Device not supported");
            summary.GeneralErrorLegend = this.GetDictionaryValue("stringGeneralError", "General error");
            summary.HostnameResolutionErrorLegend = this.GetDictionaryValue("stringHostnameResolutionError", "Hostname resolution error");
            summary.LicenseRequiredAssessmentLegend = this.GetDictionaryValue("stringLicenseRequiredforAssessment", "License Required for Assessment");
            summary.NetworkConnectionErrorLegend = this.GetDictionaryValue("stringNetworkConnectionError", "No network connection");
            summary.IdentityCertNotValidErrorLegend = this.GetDictionaryValue("ErrorIdentityCertNotValidDeviceStatusText", "Certificate Not Valid");
            // The position of each legend in this array is the reason index returned by
            // GetNotAssessedReason. Reordering one without the other puts counts under the wrong
            // legend.
            string[] reasons =
            {
                summary.ConnectionRefusedLegend, summary.CredentialsFailedLegend, summary.DeviceNotAuthorizedLegend, summary.DeviceNotSupportedLegend,
                summary.GeneralErrorLegend, summary.HostnameResolutionErrorLegend, summary.LicenseRequiredAssessmentLegend, summary.NetworkConnectionErrorLegend
            };
            this.NotAssessedReasonRows = new List<NotAssessedStatus>();
            for (int i = 0; i < reasons.Length; i++)
            {
                // Count runs at once, so each row sees the current i. Each device lands under one
                // reason: ErrorCredentials_FailedAdmin maps to 1 and is counted in the
                // "Credentials failed" row with StatusOrder 2.
                this.NotAssessedReasonRows.Add(new NotAssessedStatus { Status = reasons[i], ItemCount = notAssessedDevices.Count(d => GetNotAssessedReason(d.DeviceStatusExtended) == i), StatusOrder = i + 1 });
            }
            summary.TotalNotAssessedDevices = notAssessedDevices.Count;
            // Rounded to a whole percent, so 1 not assessed device out of 3 gives 33.33 and "33%".
            // With no devices at all, the 0/0 division (NaN) is skipped and "0%" is shown.
            summary.NotAssessedDevicesPctString = summary.TotalDevices > 0 ? (100.0 * notAssessedDevices.Count / summary.TotalDevices).ToString("0") + "%" : "0%";
            summary.NotAssessedStatusByDevicesString = this.GetDictionaryValue("stringNotAssessedStatusByDevices", "Not Assessed Status by Devices");
            summary.NotAssessedStatusString = this.GetDictionaryValue("stringNotAssessedStatus", "Not Assessed");
            summary.NotAssessmentStatusDescriptionLine1String = this.GetDictionaryValue("stringNotAssessedStatusReportInfoLine1", "");
            summary.NotAssessmentStatusDescriptionLine2String = this.GetDictionaryValue("stringNotAssessedStatusReportInfoLine2", "");
            summary.NotAssessedStatusLegendHeaderString = this.GetDictionaryValue("NotAssessedReasonHeaderText", "Not assessed reason");

            // Fills the policy item fields and the two policy row lists, then the risk grid and
            // overall values.
            this.FillPolicyItems(summary, policyItems);
            this.FillRiskSummary(summary, score);

            // Licences
            summary.LicenseSummaryString = this.GetDictionaryValue("stringLicenseSummary", "License Summary");
            summary.LicensedDevicesString = this.GetDictionaryValue("stringLicensedDevices", "Licensed Devices");
            // Licensed devices are counted across both lists, whether assessed or not.
            summary.LicensedDevicesValue = assessedDevices.Count(d => d.IsLicensed) + notAssessedDevices.Count(d => d.IsLicensed);
            summary.UnlicensedDevicesString = this.GetDictionaryValue("UnLicensedHeaderText", "Unlicensed");
            // Derived rather than counted: 8 devices with 5 licensed give 3 unlicensed.
            summary.UnlicensedDevicesValue = summary.TotalDevices - summary.LicensedDevicesValue;
            summary.LicensedRemainingString = this.GetDictionaryValue("stringLicenseRemaining", "License Remaining");
            // The licence figures are shown as their plain ToString text; licenseDetails must not
            // be null here.
            summary.LicensedRemainingValue = licenseDetails.LicensesAvailable.ToString();
            summary.DaysRemainingString = this.GetDictionaryValue("stringDaysRemaining", "Days remaining");
            summary.DaysRemainingValue = licenseDetails.NumberDaysUntilLicenseExpire.ToString();
        }

        /// <summary>
        /// Fills the header and footer texts: the title, the current date in the preferred format,
        /// the group line and the page numbering labels.
        /// </summary>
        private void FillHeader(ExecutiveSummaryObjectSource summary, LSGroupVO group, PreferenceValue timeFormat)
        {
            summary.reportHeader = this.GetDictionaryValue("stringHPSMReport", "") + ": " + this.GetDictionaryValue("stringReportExecutiveSummary", "Executive Summary");
            // The date is taken when Fill runs, not when the report is rendered.
            summary.reportDate = Util.GetPreferredDateTime(DateTime.Now, timeFormat);

            // The two root group types show a fixed localised name instead of their stored one;
            // any other group keeps group.Name.
            string groupName = group.Name;
            if (group.GroupType == GroupType.AllDevicesRoot)
            {
                groupName = this.GetDictionaryValue("AllDevicesRootGroupName", "All Devices");
            }
            else if (group.GroupType == GroupType.AllGroupsRoot)
            {
                groupName = this.GetDictionaryValue("AllGroupsRootGroupName", "All Groups");
            }
            // E.g. a root group of type AllDevicesRoot with no resource strings reads "Group: All
            // Devices".
            summary.groupString = this.GetDictionaryValue("stringGroup", "Group") + ": " + groupName;
            summary.stringPage = this.GetDictionaryValue("stringPage", "Page");
            summary.stringOf = this.GetDictionaryValue("stringOf", "of");
            summary.reportFooter = this.GetDictionaryValue("stringReportFooter", "");
        }

        /// <summary>
        /// A policy item counts under the worst severity it failed with, or as passed when it
        /// only passed. Feature categories count their policy items the same way.
        /// </summary>
        private void FillPolicyItems(ExecutiveSummaryObjectSource summary, List<PolicyItems> policyItems)
        {
            // An entry's position in this array is its row order, and it also picks the matching
            // text in statusNames, so the two arrays must stay aligned.
            SeverityType[] order = { SeverityType.Pass, SeverityType.HighRisk, SeverityType.MediumRisk, SeverityType.LowRisk };
            string[] statusNames =
            {
                this.GetDictionaryValue("PassSeverityDisplayText", "Passed"),
                this.GetDictionaryValue("stringHighRiskFailure", "High Risk Failure"),
                this.GetDictionaryValue("stringMediumRiskFailure", "Medium Risk Failure"),
                this.GetDictionaryValue("stringLowRiskFailure", "Low Risk Failure")
            };

            List<KeyValuePair<string, SeverityType>> itemStatus = new List<KeyValuePair<string, SeverityType>>();
            foreach (PolicyItems item in policyItems)
            {
                // Only severities reported on at least one device count; a null SeverityDetails is
                // treated as an empty list.
                List<SeverityType> severities = (item.SeverityDetails ?? new List<SeverityDetails>()).Where(s => s.DevicesCount > 0).Select(s => s.Severity).ToList();
                // Skipping Pass leaves the failure severities in worst-first order, so the first
                // one present is the worst.
                SeverityType worst = order.Skip(1).FirstOrDefault(s => severities.Contains(s));
                // E.g. an item with Pass on 4 devices and MediumRisk and LowRisk on 1 device each
                // counts as Medium Risk Failure. An item with only Pass, or with no severity on
                // any device, counts as Passed. A null category is grouped with the empty one.
                itemStatus.Add(new KeyValuePair<string, SeverityType>(item.FeatureCategory ?? string.Empty, severities.Any(s => s != SeverityType.Pass) ? worst : SeverityType.Pass));
            }

            this.PolicyItemStatusRows = new List<AssessedStatusByPolicyItem>();
            for (int i = 0; i < order.Length; i++)
            {
                // Each row counts the items whose single status equals order[i]; rows with no
                // items are still added with a count of 0.
                this.PolicyItemStatusRows.Add(new AssessedStatusByPolicyItem { Status = statusNames[i], ItemCount = itemStatus.Count(s => s.Value == order[i]), StatusOrder = i + 1 });
            }

            this.FeatureCategoryRows = new List<AssessedStatusFeatureCategory>();
            // Distinct and sorted, giving CategoryOrder 1, 2, 3 and so on in name order.
            List<string> categories = itemStatus.Select(s => s.Key).Distinct().OrderBy(c => c).ToList();
            for (int c = 0; c < categories.Count; c++)
            {
                for (int i = 0; i < order.Length; i++)
                {
                    this.FeatureCategoryRows.Add(new AssessedStatusFeatureCategory
                    {
                        Category = this.GetDictionaryValue("string" + string.Join("", categories[c].Split(' ')), categories[c]),
                        Status = statusNames[i],
                        Count = itemStatus.Count(s => s.Key == categories[c] && s.Value == order[i]),
                        CategoryOrder = c + 1,
                        StatusOrder = i + 1
                    });
                }
            }

            // The input count, not a sum over the rows.
            summary.TotalPolicyItems = policyItems.Count;
            summary.PolicyItemsAssessedSummaryString = this.GetDictionaryValue("stringPolicyItemsAssessedSummary", "Policy Items Assessed Summary");
            summary.AssessedStatusByPolicyItemssString = this.GetDictionaryValue("stringAssessedStatusByPolicyItems", "Assessed Status by Policy Items");
            summary.AssessedStatusString = this.GetDictionaryValue("stringAssessedStatus", "Assessed Status");
            summary.AssessedStatusByPolicyItemsDescriptionLine1String = this.GetDictionaryValue("stringPolicyItemsReportInfoLine1", "");
            summary.AssessedStatusByPolicyItemsLegendHeaderString = this.GetDictionaryValue("stringAssessedStatus", "Assessed Status");
            summary.AssessedStatusByFeatureCategoryString = this.GetDictionaryValue("stringAssessedStatusFeatureCategory", "Assessed Status by Feature Category");
            summary.FeatureCategoryString = this.GetDictionaryValue("stringFeatureCategory", "Feature Category");
            summary.AssessedStatusByFeatureCategoryDescriptionLine1String = this.GetDictionaryValue("stringFeatureCategoryReportInfoLine1", "");
            summary.AssessedStatusByFeatureCategoryDescriptionLine2String = this.GetDictionaryValue("stringFeatureCategoryReportInfoLine2", "");
            summary.AssessedStatusByFeatureCategoryDescriptionLine3String = this.GetDictionaryValue("stringFeatureCategoryReportInfoLine3", "");
            summary.AssessedStatusByFeatureCategoryDescriptionLine4String = this.GetDictionaryValue("stringFeatureCategoryReportInfoLine4", "");
            summary.AssessedStatusByFeatureCategoryDescriptionLine5String = this.GetDictionaryValue("stringFeatureCategoryReportInfoLine5", "");
        }

        /// <summary>
        /// Per severity: failed recommendations, the risk factor, their total (count x factor) and
        /// the worst case (failed and passed recommendations of that severity x factor). The
        /// overall risk is the sum of the totals as a percentage of the sum of the worst cases, and
        /// the overall score is what remains of 100. Without a score every value reads as the "no
        /// data" text.
        /// </summary>
        private void FillRiskSummary(ExecutiveSummaryObjectSource summary, RecommendationsScore score)
        {
            // Labels are filled first, so they appear even when there is no score.
            summary.riskSummaryByPolicyItemsString = this.GetDictionaryValue("stringRiskSummaryByPolicyItems", "Risk Summary by Policy Items");
            summary.riskSummaryByPolicyItemsInfoLine1String = this.GetDictionaryValue("stringRiskSummaryInfoLine1", "");
            summary.riskSummaryByPolicyItemsInfoLine2String = this.GetDictionaryValue("stringRiskSummaryInfoLine2", "");
            summary.noOfRecoString = this.GetDictionaryValue("stringNoOfReco", "# of Recommendations");
            summary.riskFactorString = this.GetDictionaryValue("stringRiskFactor", "Risk factor");
            summary.totalRiskString = this.GetDictionaryValue("stringTotalRisk", "Total Risk Score");
            summary.worstCaseString = this.GetDictionaryValue("stringWorstCase", "Worst case");
            summary.recomendationScoreNoDataAvailableString = this.GetDictionaryValue("stringNoDataAvailable", "No Data Available");
            summary.highRiskFailureString = this.GetDictionaryValue("stringHighRiskFailure", "High Risk Failure");
            summary.mediumRiskFailureString = this.GetDictionaryValue("stringMediumRiskFailure", "Medium Risk Failure");
            summary.lowRiskFailureString = this.GetDictionaryValue("stringLowRiskFailure", "Low Risk Failure");
            summary.passedString = this.GetDictionaryValue("PassSeverityDisplayText", "Passed");
            summary.overAllScoreString = this.GetDictionaryValue("stringOverallScore", "Overall Score");
            summary.overAllRiskString = this.GetDictionaryValue("stringOverallRisk", "Overall Risk");
            summary.outOfString = this.GetDictionaryValue("stringOutOf", "out of");

            // Every cell of the four grid rows shows the no-data text, and the method returns
            // before the overall risk and score are set.
            if (score == null)
            {
                string noData = summary.recomendationScoreNoDataAvailableString;
                summary.highRiskNoOfRecommendationString = summary.highRiskFactorString = summary.highRiskTotalString = summary.highRiskWorstCaseString = noData;
                summary.mediumRiskNoOfRecommendationString = summary.mediumRiskFactorString = summary.mediumRiskTotalString = summary.mediumRiskWorstCaseString = noData;
                summary.lowRiskNoOfRecommendationString = summary.lowRiskFactorString = summary.lowRiskTotalString = summary.lowRiskWorstCaseString = noData;
                summary.passedNoOfRecommendationString = summary.passedFactorString = summary.passedTotalString = summary.passedWorstCaseString = noData;
                return;
            }

            // Totals weight only failed recommendations: 2 high failures give 2 x 3 = 6.
            int highTotal = score.NumRecsHighSeverityNoPass * HighRiskFactor;
            int mediumTotal = score.NumRecsMediumSeverityNoPass * MediumRiskFactor;
            int lowTotal = score.NumRecsLowSeverityNoPass * LowRiskFactor;
            // The worst case adds the passed ones of the same severity: 2 failed and 1 passed high
            // give (2 + 1) x 3 = 9.
            int highWorst = (score.NumRecsHighSeverityNoPass + score.NumPLsHighSeverityWithPass) * HighRiskFactor;
            int mediumWorst = (score.NumRecsMediumSeverityNoPass + score.NumPLsMediumSeverityWithPass) * MediumRiskFactor;
            int lowWorst = (score.NumRecsLowSeverityNoPass + score.NumPLsLowSeverityWithPass) * LowRiskFactor;

            summary.highRiskNoOfRecommendationString = score.NumRecsHighSeverityNoPass.ToString();
            summary.highRiskFactorString = HighRiskFactor.ToString();
            summary.highRiskTotalString = highTotal.ToString();
            summary.highRiskWorstCaseString = highWorst.ToString();
            summary.mediumRiskNoOfRecommendationString = score.NumRecsMediumSeverityNoPass.ToString();
            summary.mediumRiskFactorString = MediumRiskFactor.ToString();
            summary.mediumRiskTotalString = mediumTotal.ToString();
            summary.mediumRiskWorstCaseString = mediumWorst.ToString();
            summary.lowRiskNoOfRecommendationString = score.NumRecsLowSeverityNoPass.ToString();
            summary.lowRiskFactorString = LowRiskFactor.ToString();
            summary.lowRiskTotalString = lowTotal.ToString();
            summary.lowRiskWorstCaseString = lowWorst.ToString();
            summary.passedNoOfRecommendationString = score.NumRecsPass.ToString();
            // Passed recommendations carry no risk, so their factor, total and worst case are
            // fixed at zero.
            summary.passedFactorString = "0";
            summary.passedTotalString = "0";
            summary.passedWorstCaseString = "0";

            // E.g. high gives 6 of 9. Medium with 1 failed and 3 passed gives 2 of 8. Low with 0
            // failed and 4 passed gives 0 of 4. Risk is 100 x 8 / 21 = 38.095, rounded to 38.1,
            // and the score is 100 - 38.1 = 61.9.
            int worstCase = highWorst + mediumWorst + lowWorst;
            // A zero worst case (no high, medium or low recommendations) gives a risk of 0, and so
            // a score of 100, instead of dividing by zero.
            summary.overAllRiskValue = worstCase > 0 ? Math.Round(100.0 * (highTotal + mediumTotal + lowTotal) / worstCase, 1) : 0;
            summary.overAllScoreValue = 100 - summary.overAllRiskValue;
        }

        /// <summary>
        /// The index of the not assessed reason (in the order of the reason rows) for a device's
        /// extended status; statuses without a reason of their own count as general errors.
        /// </summary>
        private static int GetNotAssessedReason(UIDeviceStatusExtended status)
        {
            // Both credential failures share index 1. Each returned index must match the legend's
            // position in the reasons array of Fill; e.g. 5 is hostname resolution.
            switch (status)
            {
                case UIDeviceStatusExtended.Error_EWS:
                    return 0;
                case UIDeviceStatusExtended.ErrorCredentials_FailedSNMP:
                case UIDeviceStatusExtended.ErrorCredentials_FailedAdmin:
                    return 1;
                case UIDeviceStatusExtended.ErrorNotAuthorized:
                    return 2;
                case UIDeviceStatusExtended.ErrorNotSupported:
                    return 3;
                case UIDeviceStatusExtended.ErrorHostResolution:
                    return 5;
                case UIDeviceStatusExtended.License_Required:
                    return 6;
                case UIDeviceStatusExtended.ErrorNetworkConnection:
                    return 7;
            }
            return 4;
        }

        /// <summary>
        /// Keys are lower-cased before lookup; a missing key returns the given default.
        /// </summary>
        private string GetDictionaryValue(string key, string defaultValue)
        {
            string returnValue;
            // Because keys are lower-cased, the dictionary has to hold lower-case keys; an entry
            // stored as "stringGroup" is never found. A miss leaves returnValue null, and a key
            // stored with a null value also falls back to the default.
            this.dictResourceStrings.TryGetValue(key.ToLower(), out returnValue);
            return returnValue ?? defaultValue;
        }
    }
}

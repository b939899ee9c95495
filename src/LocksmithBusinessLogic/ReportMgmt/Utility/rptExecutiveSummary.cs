/*
 * Lays out the executive summary report in code. The page header holds the logo, title, date and
 * group. The report header holds the device, not assessed, policy item and licence blocks in a
 * left column at 0 and a right column at 10. The detail section holds the risk grid and feature
 * categories, and the page footer holds the footer text and page numbering. Text boxes bind by
 * expression to fields of the summary object and list rows, and small static factories build the
 * repeated boxes, lists and grid rows.
 */
using Telerik.Reporting;

namespace LocksmithBusinessLogic.ReportMgmt.Utility
{
    /// <summary>
    /// Report definition of the Executive Summary. Its data source is one
    /// ExecutiveSummaryObjectSource (all texts and totals); the four lists get their own rows:
    /// lstDeviceStatus (AssessedStatus), lstNotAssessedReasons (NotAssessedStatus),
    /// lstPolicyItemStatus (AssessedStatusByPolicyItem) and lstFeatureCategories
    /// (AssessedStatusFeatureCategory). The logo picture is set by the caller.
    /// </summary>
    public class rptExecutiveSummary : Report
    {
        private PageHeaderSection pageHeaderSection;
        private ReportHeaderSection reportHeaderSection;
        private DetailSection detailSection;
        private PageFooterSection pageFooterSection;

        public rptExecutiveSummary()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each expression names a field of the bound object only as a string, so a renamed
        /// property in the data source is caught only when the report is processed, not at compile
        /// time.
        /// </summary>
        private void InitializeComponent()
        {
            this.pageHeaderSection = new PageHeaderSection { Name = "pageHeaderSection", Height = 2.0 };
            this.pageHeaderSection.Items.AddRange(new ReportItemBase[]
            {
                NewPictureBox("imgHPLogo", 0, 0, 1.2, 1.2),
                NewTextBox("txtReportHeader", "= Fields.reportHeader", 1.5, 0, 13, 0.6, 12, true),
                NewTextBox("txtReportDate", "= Fields.reportDate", 1.5, 0.6, 13, 0.5, 10, false),
                NewTextBox("txtGroup", "= Fields.groupString", 1.5, 1.1, 17.5, 0.5, 10, true)
            });

            // Devices, not assessed reasons, policy items and licences.
            this.reportHeaderSection = new ReportHeaderSection { Name = "reportHeaderSection", Height = 13.0 };
            this.reportHeaderSection.Items.AddRange(new ReportItemBase[]
            {
                NewTextBox("txtDeviceAssessmentSummary", "= Fields.DeviceAssessmentSummaryString + \" (\" + Fields.TotalDevices + \")\"", 0, 0, 19, 0.6, 12, true),
                NewTextBox("txtAssessmentStatusByDevices", "= Fields.AssessmentStatusByDevicesString", 0, 0.8, 9, 1.0, 10, true),
                NewTextBox("txtAssessmentStatusLine1", "= Fields.AssessmentStatusDescriptionLine1String", 0, 1.8, 9, 0.8, 8, false),
                NewTextBox("txtAssessmentStatusLine2", "= Fields.AssessmentStatusDescriptionLine2String", 0, 2.6, 9, 0.8, 8, false),
                NewTextBox("txtAssessmentStatusLegendHeader", "= Fields.AssessmentStatusLegendHeaderString", 0, 3.5, 9, 0.5, 9, true),
                NewStatusList("lstDeviceStatus", 0, 4.0),
                NewTextBox("txtNotAssessedStatusByDevices", "= Fields.NotAssessedStatusByDevicesString", 10, 0.8, 9, 1.0, 10, true),
                NewTextBox("txtNotAssessedStatusLine1", "= Fields.NotAssessmentStatusDescriptionLine1String", 10, 1.8, 9, 0.8, 8, false),
                NewTextBox("txtNotAssessedStatusLine2", "= Fields.NotAssessmentStatusDescriptionLine2String", 10, 2.6, 9, 0.8, 8, false),
                NewTextBox("txtNotAssessedStatusLegendHeader", "= Fields.NotAssessedStatusLegendHeaderString + \": \" + Fields.TotalNotAssessedDevices + \" (\" + Fields.NotAssessedDevicesPctString + \")\"", 10, 3.5, 9, 0.5, 9, true),
                NewStatusList("lstNotAssessedReasons", 10, 4.0),
                NewTextBox("txtPolicyItemsAssessedSummary", "= Fields.PolicyItemsAssessedSummaryString + \" (\" + Fields.TotalPolicyItems + \")\"", 0, 8.4, 19, 0.6, 12, true),
                NewTextBox("txtAssessedStatusByPolicyItems", "= Fields.AssessedStatusByPolicyItemssString", 0, 9.2, 9, 0.5, 10, true),
                NewTextBox("txtAssessedStatusByPolicyItemsLine1", "= Fields.AssessedStatusByPolicyItemsDescriptionLine1String", 0, 9.7, 9, 0.5, 8, false),
                NewTextBox("txtAssessedStatusByPolicyItemsLegendHeader", "= Fields.AssessedStatusByPolicyItemsLegendHeaderString", 0, 10.2, 9, 0.5, 9, true),
                NewStatusList("lstPolicyItemStatus", 0, 10.7),
                NewTextBox("txtLicenseSummary", "= Fields.LicenseSummaryString", 10, 9.2, 9, 0.5, 10, true),
                NewTextBox("txtLicensedDevices", "= Fields.LicensedDevicesString + \": \" + Fields.LicensedDevicesValue", 10, 9.7, 9, 0.5, 9, false),
                NewTextBox("txtUnlicensedDevices", "= Fields.UnlicensedDevicesString + \": \" + Fields.UnlicensedDevicesValue", 10, 10.2, 9, 0.5, 9, false),
                NewTextBox("txtLicensedRemaining", "= Fields.LicensedRemainingString + \": \" + Fields.LicensedRemainingValue", 10, 10.7, 9, 0.5, 9, false),
                NewTextBox("txtDaysRemaining", "= Fields.DaysRemainingString + \": \" + Fields.DaysRemainingValue", 10, 11.2, 9, 0.5, 9, false)
            });

            // Risk summary and feature categories.
            this.detailSection = new DetailSection { Name = "detailSection", Height = 9.7 };
            this.detailSection.Items.AddRange(new ReportItemBase[]
            {
                NewTextBox("txtRiskSummary", "= Fields.riskSummaryByPolicyItemsString", 0, 0, 19, 0.6, 12, true),
                NewTextBox("txtRiskSummaryLine1", "= Fields.riskSummaryByPolicyItemsInfoLine1String", 0, 0.6, 19, 0.5, 8, false),
                NewTextBox("txtRiskSummaryLine2", "= Fields.riskSummaryByPolicyItemsInfoLine2String", 0, 1.1, 19, 0.5, 8, false),
                NewRiskRow("Header", "\"\"", "Fields.noOfRecoString", "Fields.riskFactorString", "Fields.totalRiskString", "Fields.worstCaseString", 1.7, true, 0.9),
                NewRiskRow("HighRisk", "Fields.highRiskFailureString", "Fields.highRiskNoOfRecommendationString", "Fields.highRiskFactorString", "Fields.highRiskTotalString", "Fields.highRiskWorstCaseString", 2.6, false, 0.5),
                NewRiskRow("MediumRisk", "Fields.mediumRiskFailureString", "Fields.mediumRiskNoOfRecommendationString", "Fields.mediumRiskFactorString", "Fields.mediumRiskTotalString", "Fields.mediumRiskWorstCaseString", 3.1, false, 0.5),
                NewRiskRow("LowRisk", "Fields.lowRiskFailureString", "Fields.lowRiskNoOfRecommendationString", "Fields.lowRiskFactorString", "Fields.lowRiskTotalString", "Fields.lowRiskWorstCaseString", 3.6, false, 0.5),
                NewRiskRow("Passed", "Fields.passedString", "Fields.passedNoOfRecommendationString", "Fields.passedFactorString", "Fields.passedTotalString", "Fields.passedWorstCaseString", 4.1, false, 0.5),
                NewTextBox("txtOverAllScore", "= Fields.overAllScoreString + \": \" + Fields.overAllScoreValue + \" \" + Fields.outOfString + \" 100\"", 0, 4.8, 9, 0.5, 10, true),
                NewTextBox("txtOverAllRisk", "= Fields.overAllRiskString + \": \" + Fields.overAllRiskValue + \"%\"", 10, 4.8, 9, 0.5, 10, true),
                NewTextBox("txtAssessedStatusByFeatureCategory", "= Fields.AssessedStatusByFeatureCategoryString", 0, 5.7, 19, 0.6, 12, true),
                NewTextBox("txtFeatureCategoryLine1", "= Fields.AssessedStatusByFeatureCategoryDescriptionLine1String", 0, 6.3, 19, 0.45, 8, false),
                NewTextBox("txtFeatureCategoryLine2", "= Fields.AssessedStatusByFeatureCategoryDescriptionLine2String", 0, 6.75, 19, 0.45, 8, false),
                NewTextBox("txtFeatureCategoryLine3", "= Fields.AssessedStatusByFeatureCategoryDescriptionLine3String", 0, 7.2, 19, 0.45, 8, false),
                NewTextBox("txtFeatureCategoryLine4", "= Fields.AssessedStatusByFeatureCategoryDescriptionLine4String", 0, 7.65, 19, 0.45, 8, false),
                NewTextBox("txtFeatureCategoryLine5", "= Fields.AssessedStatusByFeatureCategoryDescriptionLine5String", 0, 8.1, 19, 0.45, 8, false),
                NewTextBox("txtFeatureCategoryHeader", "= Fields.FeatureCategoryString", 0, 8.7, 7, 0.5, 9, true),
                NewTextBox("txtFeatureCategoryStatusHeader", "= Fields.AssessedStatusString", 7.5, 8.7, 6, 0.5, 9, true),
                NewFeatureCategoryList()
            });

            this.pageFooterSection = new PageFooterSection { Name = "pageFooterSection", Height = 1.0 };
            this.pageFooterSection.Items.AddRange(new ReportItemBase[]
            {
                NewTextBox("txtReportFooter", "= Fields.reportFooter", 0, 0, 15, 0.8, 6, false),
                NewTextBox("txtPageNumber", "= Fields.stringPage + \" \" + PageNumber + \" \" + Fields.stringOf + \" \" + PageCount", 15.5, 0, 3.5, 0.5, 8, false)
            });

            this.Name = "rptExecutiveSummary";
            this.Items.AddRange(new ReportItemBase[] { this.pageHeaderSection, this.reportHeaderSection, this.detailSection, this.pageFooterSection });
        }

        /// <summary>
        /// A list of status rows: the status text and its count.
        /// </summary>
        private static List NewStatusList(string name, double left, double top)
        {
            // The two boxes bind to Status and ItemCount, which AssessedStatus, NotAssessedStatus
            // and AssessedStatusByPolicyItem all set, so one factory serves all three status
            // lists. The list repeats this single row for each item.
            List list = new List { Name = name, Left = left, Top = top, Width = 9, Height = 0.5 };
            list.Items.AddRange(new ReportItemBase[]
            {
                NewTextBox(name + "Status", "= Fields.Status", 0.2, 0, 6.3, 0.5, 9, false),
                NewTextBox(name + "Count", "= Fields.ItemCount", 6.8, 0, 2, 0.5, 9, false)
            });
            return list;
        }

        private static List NewFeatureCategoryList()
        {
            // Binds Category, Status and Count, the members AssessedStatusFeatureCategory sets;
            // the header boxes above use the same left positions and widths so the columns line
            // up.
            List list = new List { Name = "lstFeatureCategories", Left = 0, Top = 9.2, Width = 19, Height = 0.5 };
            list.Items.AddRange(new ReportItemBase[]
            {
                NewTextBox("lstFeatureCategoriesCategory", "= Fields.Category", 0, 0, 7, 0.5, 9, false),
                NewTextBox("lstFeatureCategoriesStatus", "= Fields.Status", 7.5, 0, 6, 0.5, 9, false),
                NewTextBox("lstFeatureCategoriesCount", "= Fields.Count", 14, 0, 2, 0.5, 9, false)
            });
            return list;
        }

        /// <summary>
        /// One row of the risk summary grid; the values are expressions without the leading "=".
        /// </summary>
        private static Panel NewRiskRow(string name, string label, string count, string factor, string total, string worstCase, double top, bool bold, double height)
        {
            // All five columns share the row's height and boldness; the header row passes a taller
            // height and bold text.
            Panel row = new Panel { Name = "pnlRisk" + name, Left = 0, Top = top, Width = 19, Height = height };
            row.Items.AddRange(new ReportItemBase[]
            {
                NewTextBox("txtRisk" + name + "Label", "= " + label, 0, 0, 4.5, height, 9, bold),
                NewTextBox("txtRisk" + name + "Count", "= " + count, 5, 0, 3, height, 9, bold),
                NewTextBox("txtRisk" + name + "Factor", "= " + factor, 8.5, 0, 3, height, 9, bold),
                NewTextBox("txtRisk" + name + "Total", "= " + total, 12, 0, 3, height, 9, bold),
                NewTextBox("txtRisk" + name + "WorstCase", "= " + worstCase, 15.5, 0, 3.5, height, 9, bold)
            });
            return row;
        }

        private static TextBox NewTextBox(string name, string value, double left, double top, double width, double height, double fontSize, bool bold)
        {
            // Font size and weight are set on the box's style after it is created.
            TextBox textBox = new TextBox { Name = name, Value = value, Left = left, Top = top, Width = width, Height = height };
            textBox.Style.Font.Size = fontSize;
            textBox.Style.Font.Bold = bold;
            return textBox;
        }

        private static PictureBox NewPictureBox(string name, double left, double top, double width, double height)
        {
            return new PictureBox { Name = name, Left = left, Top = top, Width = width, Height = height };
        }
    }
}

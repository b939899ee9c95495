/*
 * Builds the whole layout in code when the report is constructed: InitializeComponent registers
 * the sixteen parameters, then fills the page header, report header, detail and page footer
 * sections and adds them to the report. NewTextBox and NewPictureBox set name, value, position and
 * size for each item, and the two panel builders group the legend and the column headings. Every
 * text box value is an expression over a parameter or a data field, so the names in the parameter
 * array must match the names used in those expressions exactly.
 */
using Telerik.Reporting;

namespace LocksmithBusinessLogic.ReportMgmt.PolicyItemsAssessedReport
{
    /// <summary>
    /// Report definition of the Policy Items Assessed report: one detail row per policy item and
    /// severity (data source: a list of PolicyItemsAssessedReportSourceProperties), with the
    /// severity icon, the item name and its feature category, and the device count. All texts
    /// come from the report parameters; the logo and legend pictures are set by the caller.
    /// </summary>
    public class rptPolicyItemsAssessed : Report
    {
        private PageHeaderSection pageHeaderSection;
        private ReportHeaderSection reportHeaderSection;
        private DetailSection detailSection;
        private PageFooterSection pageFooterSection;

        public rptPolicyItemsAssessed()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            string[] parameterNames =
            {
                "JetAdvantageSecurityManagerReport", "PolicyItemsAssessedString", "DateExecuted", "GroupString",
                "stringPage", "stringOf", "InfoLine1", "InfoLine2", "PolicyItemsAssessedCountString",
                "PassedString", "HighRiskString", "MediumRiskString", "LowRiskString",
                "PolicyItemHeader", "CountHeader", "ReportFooter"
            };
            foreach (string parameterName in parameterNames)
            {
                this.ReportParameters.Add(new ReportParameter(parameterName));
            }

            this.pageHeaderSection = new PageHeaderSection { Name = "pageHeaderSection", Height = 3.0 };
            this.pageHeaderSection.Items.AddRange(new ReportItemBase[]
            {
                NewPictureBox("imgHPLogo", null, 0, 0, 1.2, 1.2),
                NewTextBox("txtReportTitle", "= Parameters.JetAdvantageSecurityManagerReport.Value + Parameters.PolicyItemsAssessedString.Value", 1.5, 0, 13, 0.6, 12, true),
                NewTextBox("txtDateExecuted", "= Parameters.DateExecuted.Value", 1.5, 0.6, 13, 0.5, 10, false),
                NewTextBox("txtGroup", "= Parameters.GroupString.Value", 1.5, 1.1, 17.5, 0.5, 10, true),
                NewLegendPanel()
            });

            this.reportHeaderSection = new ReportHeaderSection { Name = "reportHeaderSection", Height = 2.6 };
            this.reportHeaderSection.Items.AddRange(new ReportItemBase[]
            {
                NewTextBox("txtInfoLine1", "= Parameters.InfoLine1.Value", 0, 0, 19, 0.5, 9, false),
                NewTextBox("txtInfoLine2", "= Parameters.InfoLine2.Value", 0, 0.5, 19, 0.5, 9, false),
                NewTextBox("txtPolicyItemsAssessedCount", "= Parameters.PolicyItemsAssessedCountString.Value", 0, 1.2, 19, 0.6, 11, true),
                NewColumnHeaderPanel()
            });

            this.detailSection = new DetailSection { Name = "detailSection", Height = 1.0 };
            this.detailSection.Items.AddRange(new ReportItemBase[]
            {
                NewPictureBox("imgSeverity", "= Fields.Severity", 0.4, 0.1, 0.45, 0.45),
                NewTextBox("txtName", "= Fields.Name", 1.5, 0.1, 14, 0.5, 10, false),
                NewTextBox("txtFeatureCategory", "= Fields.FeatureCategory", 1.5, 0.55, 14, 0.4, 8, false),
                NewTextBox("txtDevicesCount", "= Fields.DevicesCount", 16, 0.1, 3, 0.5, 10, false)
            });

            this.pageFooterSection = new PageFooterSection { Name = "pageFooterSection", Height = 1.0 };
            this.pageFooterSection.Items.AddRange(new ReportItemBase[]
            {
                NewTextBox("txtReportFooter", "= Parameters.ReportFooter.Value", 0, 0, 15, 0.8, 6, false),
                NewTextBox("txtPageNumber", "= Parameters.stringPage.Value + \" \" + PageNumber + \" \" + Parameters.stringOf.Value + \" \" + PageCount", 15.5, 0, 3.5, 0.5, 8, false)
            });

            this.Name = "rptPolicyItemsAssessed";
            this.Items.AddRange(new ReportItemBase[] { this.pageHeaderSection, this.reportHeaderSection, this.detailSection, this.pageFooterSection });
        }

        private static Panel NewLegendPanel()
        {
            // Top 1.9 plus height 0.6 ends at 2.5, inside the 3.0-high page header; the pictures
            // sit 4.2 apart (0, 4.2, 8.4, 12.6), and each caption starts 0.5 to the right of its
            // picture.
            Panel legend = new Panel { Name = "pnlLegend", Left = 0, Top = 1.9, Width = 19, Height = 0.6 };
            legend.Items.AddRange(new ReportItemBase[]
            {
                NewPictureBox("imgLegendHighRisk", null, 0, 0.05, 0.4, 0.4),
                NewTextBox("txtLegendHighRisk", "= Parameters.HighRiskString.Value", 0.5, 0, 3.5, 0.5, 9, false),
                NewPictureBox("imgLegendMediumRisk", null, 4.2, 0.05, 0.4, 0.4),
                NewTextBox("txtLegendMediumRisk", "= Parameters.MediumRiskString.Value", 4.7, 0, 3.5, 0.5, 9, false),
                NewPictureBox("imgLegendLowRisk", null, 8.4, 0.05, 0.4, 0.4),
                NewTextBox("txtLegendLowRisk", "= Parameters.LowRiskString.Value", 8.9, 0, 3.5, 0.5, 9, false),
                NewPictureBox("imgLegendPassed", null, 12.6, 0.05, 0.4, 0.4),
                NewTextBox("txtLegendPassed", "= Parameters.PassedString.Value", 13.1, 0, 3.5, 0.5, 9, false)
            });
            return legend;
        }

        private static Panel NewColumnHeaderPanel()
        {
            // Top 2.0 plus height 0.6 ends exactly at the report header height of 2.6; both
            // headings reuse the left edges and widths of txtName and txtDevicesCount, so they
            // line up over the detail columns.
            Panel columnHeaders = new Panel { Name = "pnlColumnHeaders", Left = 0, Top = 2.0, Width = 19, Height = 0.6 };
            columnHeaders.Items.AddRange(new ReportItemBase[]
            {
                NewTextBox("txtPolicyItemHeader", "= Parameters.PolicyItemHeader.Value", 1.5, 0, 14, 0.5, 10, true),
                NewTextBox("txtCountHeader", "= Parameters.CountHeader.Value", 16, 0, 3, 0.5, 10, true)
            });
            return columnHeaders;
        }

        private static TextBox NewTextBox(string name, string value, double left, double top, double width, double height, double fontSize, bool bold)
        {
            TextBox textBox = new TextBox { Name = name, Value = value, Left = left, Top = top, Width = width, Height = height };
            textBox.Style.Font.Size = fontSize;
            textBox.Style.Font.Bold = bold;
            return textBox;
        }

        private static PictureBox NewPictureBox(string name, object value, double left, double top, double width, double height)
        {
            return new PictureBox { Name = name, Value = value, Left = left, Top = top, Width = width, Height = height };
        }
    }
}

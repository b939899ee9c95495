/*
 * Builds the policy items assessed report as a PDF for one scheduled report, then saves it to a
 * folder, emails it, or both. SendAndExportReport is the entry point. It loads the group and its
 * policy items and turns each item's severity details into report rows sorted by severity rank. It
 * then fills fonts, legend images and localized labels through SetReportParameters, renders the
 * PDF once, and passes the same bytes to Export and Send. Localized text comes from a static en-US
 * dictionary read through GetDictionaryValue. Any exception in that path is logged and swallowed,
 * so callers never see a failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using BusinessObjects;
using Common;
using static Common.LocksmithLog;
using LocksmithBusinessLogic.Localization;
using LocksmithBusinessLogic.Properties;
using LocksmithBusinessLogic.ReportMgmt.PolicyItemsAssessedReport;
using LocksmithBusinessLogic.ReportMgmt.PolicyItemsAssessedReport.ObjectDataSource;
using Telerik.Reporting;
using Telerik.Reporting.Processing;

namespace LocksmithBusinessLogic.ReportMgmt.ReportsAsFile
{
    /// <summary>
    /// This module will hold the methods to Export the report to FileSystem and PDF format
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PolicyItemsAssessedReportAsPDF
    {
        #region Fields

        /// <summary>
        /// Shared by every instance and filled once by the static constructor; GetDictionaryValue
        /// lower-cases each key before looking it up here.
        /// </summary>
        private static readonly Dictionary<string, string> dictResourceStrings;
        /// <summary>
        /// Set by SendAndExportReport just before SetReportParameters reads it to format
        /// DateExecuted, so instances running reports at the same time would overwrite each other's
        /// value.
        /// </summary>
        private PreferenceValue timeFormat;

        #endregion Fields

        /// <summary>
        /// Static constructor to initialize the static property DictResourceStrings for Localization
        /// </summary>
        static PolicyItemsAssessedReportAsPDF()
        {
            if (dictResourceStrings == null)
            {
                // A static constructor runs once per application domain, so the display strings
                // are loaded a single time for all reports.
                DisplayStringsManager manager = new DisplayStringsManager();
                dictResourceStrings = manager.Get("en-US");
            }
        }

        #region Summary Policy Items Assessed Reports

        /// <summary>
        /// This method is used to process the policy Items Assessed report data and export the report to PDF file
        /// </summary>
        /// <param name="scheduledReportsVO"></param>
        public void SendAndExportReport(ScheduledReportsVO scheduledReportsVO)
        {
            // Both flags must be set; otherwise the call returns without doing or logging
            // anything.
            if (scheduledReportsVO.PolicyItemsAssessed && scheduledReportsVO.IsPDF)
            {
                DeviceReportManager reportManager = new DeviceReportManager();

                List<PolicyItems> lstPolicyItems = new List<PolicyItems>();

                try
                {
                    LSGroupVO lsGroupVO = BizLogicMgr.Instance.GetGroup(scheduledReportsVO.GroupID);
                    lstPolicyItems = reportManager.GetPolicyItemsAssessed(scheduledReportsVO.GroupID);
                    PolicyItemsAssessedReportSource policyItemsAssessedReportSource = new PolicyItemsAssessedReportSource();
                    policyItemsAssessedReportSource.Clear();

                    // A null or empty list leaves the source empty, and the report is still
                    // rendered and delivered with no rows.
                    if (lstPolicyItems != null && lstPolicyItems.Count > 0)
                    {
                        PolicyItemsAssessedReportSourceProperties tempPolicyItemsAssessedReportSourceProperties = null;
                        foreach (PolicyItems tempPolicyItems in lstPolicyItems)
                        {
                            // Each severity detail becomes its own row, so an item with three
                            // severities yields three rows sharing the same category and name.
                            foreach (SeverityDetails tempSeverityDetails in tempPolicyItems.SeverityDetails)
                            {
                                tempPolicyItemsAssessedReportSourceProperties = new PolicyItemsAssessedReportSourceProperties();
                                // Spaces are removed and "string" is prefixed to form the lookup
                                // key, e.g. category "Device Security" becomes
                                // "stringDeviceSecurity", searched as "stringdevicesecurity"; if
                                // no entry exists the raw category text is shown.
                                tempPolicyItemsAssessedReportSourceProperties.FeatureCategory = GetDictionaryValue("string" + string.Join("", tempPolicyItems.FeatureCategory.Split(' ')), tempPolicyItems.FeatureCategory);
                                // Item names are looked up as "AI" plus the name, e.g. "Telnet"
                                // gives "AITelnet", falling back to the name itself.
                                tempPolicyItemsAssessedReportSourceProperties.Name = GetDictionaryValue("AI" + tempPolicyItems.Name, tempPolicyItems.Name);
                                tempPolicyItemsAssessedReportSourceProperties.Severity = GetSeverityImage(tempSeverityDetails.Severity);
                                tempPolicyItemsAssessedReportSourceProperties.SeverityOrder = GetSeverityOrder(tempSeverityDetails.Severity);
                                tempPolicyItemsAssessedReportSourceProperties.DevicesCount = tempSeverityDetails.DevicesCount;
                                policyItemsAssessedReportSource.Add(tempPolicyItemsAssessedReportSourceProperties);
                            }
                        }
                    }

                    rptPolicyItemsAssessed rptPolicyItemsAssessed = new rptPolicyItemsAssessed();
                    // OrderBy is a stable sort, so rows keep their original item order within each
                    // rank: high risk (1), medium (2), low (3), passed (4), then any other
                    // severity (5).
                    rptPolicyItemsAssessed.DataSource = policyItemsAssessedReportSource.OrderBy(c => c.SeverityOrder).ToList();

                    // Must run before SetReportParameters, which reads this field for the
                    // execution date.
                    timeFormat = BizLogicMgr.Instance.GetUserTimeFormat(scheduledReportsVO.ScheduledBy);
                    SetReportParameters(lsGroupVO, ref rptPolicyItemsAssessed);


                    // This base name also serves as the email subject passed to Send below.
                    string reportName = "Policy Items Assessed Report";

                    if (!scheduledReportsVO.OverWriteFileName)
                    {
                        // Appends the local time as day, abbreviated month, year, then hours,
                        // minutes and seconds on a 12-hour clock with no AM/PM marker. When
                        // OverWriteFileName is true the name never changes, so each run replaces
                        // the previous file.
                        reportName += " " + DateTime.Now.ToString("dd-MMM-yyyy hhmmss");
                    }

                    reportName += ".pdf";

                    ReportProcessor reportProcessor = new ReportProcessor();
                    InstanceReportSource instanceReportSource = new InstanceReportSource();
                    instanceReportSource.ReportDocument = rptPolicyItemsAssessed;
                    // The whole PDF is held in memory as DocumentBytes and reused by both Export
                    // and Send.
                    RenderingResult result = reportProcessor.RenderReport("PDF", instanceReportSource, null);

                    // FileLocation is only tested for being non-empty. The folder is built from
                    // the configured export root plus the schedule's Name as a subfolder.
                    if (!string.IsNullOrEmpty(scheduledReportsVO.FileLocation) && !string.IsNullOrEmpty(DataConstants.exportReportsFileLocation))
                    {
                        Export(result, DataConstants.exportReportsFileLocation + Path.DirectorySeparatorChar + scheduledReportsVO.Name, reportName);
                    }

                    // Export runs first, so if writing the file throws, no email is sent.
                    if (scheduledReportsVO.EmailAddresses != null && scheduledReportsVO.EmailAddresses.Count > 0)
                    {
                        Send(result, reportName, scheduledReportsVO.EmailAddresses, "Policy Items Assessed Report");
                    }
                }
                catch (Exception ex)
                {
                    // Failures from data loading, rendering, file writing and email all end here,
                    // including SmtpException rethrown by SendEmail.
                    WebLogger.Error("GetPolicyItemsAssessed - " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sets the report font on text boxes at two levels only: direct children of each top-level
        /// section, and children of panels found there; deeper nesting is left unchanged. Matching
        /// uses the runtime class name, upper-cased, so only classes named exactly TextBox or Panel
        /// are handled.
        /// </summary>
        private void SetReportParameters(LSGroupVO lsGroupVO, ref rptPolicyItemsAssessed policyItemsAssessedReport)
        {
            foreach (var tempReportHeaderGroup in policyItemsAssessedReport.Items)
            {
                if (tempReportHeaderGroup != null)
                {
                    foreach (var tempReportHeaderGroupItems in tempReportHeaderGroup.Items)
                    {
                        if (tempReportHeaderGroupItems != null && tempReportHeaderGroupItems.GetType().Name.ToUpper() == "TEXTBOX")
                        {
                            tempReportHeaderGroupItems.Style.Font.Name = "IXVEVO Simplified";
                        }
                        else if (tempReportHeaderGroupItems.GetType().Name.ToUpper() == "PANEL")
                        {
                            foreach (var tempReportPanel in tempReportHeaderGroupItems.Items)
                            {
                                if (tempReportPanel != null && tempReportPanel.GetType().Name.ToUpper() == "TEXTBOX")
                                {
                                    tempReportPanel.Style.Font.Name = "IXVEVO Simplified";
                                }
                            }
                        }
                    }
                }
            }

            // Find searches recursively and returns an array, and indexing [0] needs at least one
            // match. If the match is not a PictureBox, the "as" cast gives null and the null
            // checks below skip it.
            PictureBox imgPassed = policyItemsAssessedReport.Items.Find("imgLegendPassed", true)[0] as PictureBox;
            PictureBox imgHighRisk = policyItemsAssessedReport.Items.Find("imgLegendHighRisk", true)[0] as PictureBox;
            PictureBox imgMediumRisk = policyItemsAssessedReport.Items.Find("imgLegendMediumRisk", true)[0] as PictureBox;
            PictureBox imgLowRisk = policyItemsAssessedReport.Items.Find("imgLegendLowRisk", true)[0] as PictureBox;
            PictureBox imgHpLogo = policyItemsAssessedReport.Items.Find("imgHPLogo", true)[0] as PictureBox;

            if (imgHighRisk != null)
                imgHighRisk.Value = Resources.failure_high_risk;
            if (imgMediumRisk != null)
                imgMediumRisk.Value = Resources.failure_medium_risk;
            if (imgLowRisk != null)
                imgLowRisk.Value = Resources.failure_low_risk;
            if (imgPassed != null)
                imgPassed.Value = Resources.status_passed;
            if (imgHpLogo != null)
                imgHpLogo.Value = Resources.logo_50px;

            // This label has an empty default, so a missing key leaves just ": ".
            policyItemsAssessedReport.ReportParameters["JetAdvantageSecurityManagerReport"].Value = GetDictionaryValue("stringHPSMReport", "") + ": ";
            policyItemsAssessedReport.ReportParameters["PolicyItemsAssessedString"].Value = GetDictionaryValue("stringReportPolicyItemsAssessed", "Policy Items Assessed");
            policyItemsAssessedReport.ReportParameters["DateExecuted"].Value = Util.GetPreferredDateTime(DateTime.Now, timeFormat);

            // Root groups show a localized "All Devices" or "All Groups" label instead of their
            // stored name; every other group shows its own name.
            string allGroupsString = lsGroupVO.Name;

            if (lsGroupVO.GroupType == GroupType.AllDevicesRoot)
            {
                allGroupsString = GetDictionaryValue("AllDevicesRootGroupName", "All Devices");
            }
            else if (lsGroupVO.GroupType == GroupType.AllGroupsRoot)
            {
                allGroupsString = GetDictionaryValue("AllGroupsRootGroupName", "All Groups");
            }

            policyItemsAssessedReport.ReportParameters["GroupString"].Value = GetDictionaryValue("stringGroup", "Group") + ": " + allGroupsString;

            policyItemsAssessedReport.ReportParameters["stringPage"].Value = GetDictionaryValue("stringPage", "Page");
            policyItemsAssessedReport.ReportParameters["stringOf"].Value = GetDictionaryValue("stringOf", "of");
            policyItemsAssessedReport.ReportParameters["InfoLine1"].Value = GetDictionaryValue("PolicyItemsAssessedLine1HeaderText", "");
            policyItemsAssessedReport.ReportParameters["InfoLine2"].Value = GetDictionaryValue("PolicyItemsAssessedLine2HeaderText", "");

            // With the defaults this gives "Policy Items Assessed Count".
            policyItemsAssessedReport.ReportParameters["PolicyItemsAssessedCountString"].Value = GetDictionaryValue("stringReportPolicyItemsAssessed", "Policy Items Assessed") + " " + GetDictionaryValue("CountHeaderText", "Count");
            policyItemsAssessedReport.ReportParameters["PassedString"].Value = GetDictionaryValue("PassSeverityDisplayText", "Passed");
            policyItemsAssessedReport.ReportParameters["HighRiskString"].Value = GetDictionaryValue("stringHighRisk", "High Risk");
            policyItemsAssessedReport.ReportParameters["MediumRiskString"].Value = GetDictionaryValue("stringMediumRisk", "Medium Risk");
            policyItemsAssessedReport.ReportParameters["LowRiskString"].Value = GetDictionaryValue("stringLowRisk", "Low Risk");


            policyItemsAssessedReport.ReportParameters["PolicyItemHeader"].Value = GetDictionaryValue("PolicyItemHeaderText", "Policy Items");
            policyItemsAssessedReport.ReportParameters["CountHeader"].Value = GetDictionaryValue("CountHeaderText", "Count");
            policyItemsAssessedReport.ReportParameters["ReportFooter"].Value = GetDictionaryValue("stringReportFooter", "");
        }

        /// <summary>
        /// CreateDirectory also creates any missing parent folders, and FileMode.Create replaces a
        /// file of the same name.
        /// </summary>
        private void Export(RenderingResult result, string fileLocation, string fileName)
        {
            // Create the directory if it doesn't exist
            if (!System.IO.Directory.Exists(fileLocation))
            {
                System.IO.Directory.CreateDirectory(fileLocation);
            }

            using (FileStream fs = new FileStream(fileLocation + Path.DirectorySeparatorChar + fileName, FileMode.Create))
            {
                fs.Write(result.DocumentBytes, 0, result.DocumentBytes.Length);
            }
        }

        /// <summary>
        /// Copies the rendered bytes into a memory stream and attaches them under the report file
        /// name. The stream is disposed when SendEmail returns, so the attachment can only be read
        /// during that call.
        /// </summary>
        private void Send(RenderingResult result, string fileName, List<string> emailAddresses, string subject)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(result.DocumentBytes, 0, result.DocumentBytes.Length);
                // Rewinds the stream so the attachment is read from the first byte rather than
                // from the end left by Write.
                stream.Seek(0, SeekOrigin.Begin);
                ContentType ct = new ContentType();
                // A generic binary media type is used, and the Name property sets the attachment's
                // file name, e.g. "Policy Items Assessed Report.pdf".
                ct.MediaType = "application/octet-stream";
                ct.Name = fileName;

                List<Attachment> attachments = new List<Attachment>();
                Attachment file = new Attachment(stream, ct);
                attachments.Add(file);
                // With this class's subject the body reads "Please find attached Policy Items
                // Assessed Report".
                SendEmail(subject, "Please find attached " + subject, emailAddresses, attachments);
            }
        }

        /// <summary>
        /// Reads the SMTP settings from server configuration on every call and joins the recipients
        /// with commas. An SmtpException is logged and rethrown, while other exceptions pass
        /// through unlogged, and both reach the catch in SendAndExportReport.
        /// </summary>
        private void SendEmail(string subject, string body, List<string> toEmailAddresses, List<Attachment> attachments)
        {
            try
            {
                ServerConfigVO configVO = BizLogicMgr.Instance.GetServerConfigVO();
                EmailClient emailClient = new EmailClient
                {
                    Server = configVO.SmtpServer,
                    Port = configVO.SmtpPort,
                    Domain = configVO.SmtpDomain,
                    EnableSsl = configVO.SmtpEnableSSL,
                    FromAddress = configVO.SmtpFromAddress,
                    Password = configVO.SmtpPassword,
                    Recipients = string.Join(",", toEmailAddresses),
                    UseDefaultCredentials = configVO.SmtpUseDefaultCredentials,
                    Username = configVO.SmtpUsername,
                    SubjectLine = subject
                };

                emailClient.SendEmail(subject, body, true, attachments);
            }
            catch (SmtpException exception)
            {
                // exception.ToString() includes the stack trace as well as the message.
                LocksmithLog.ServiceLogger.ErrorFormat("SmtpSettingsManager.SendEmail - Failed to send test email unexpected Error: " + exception.ToString());

                // This should throw smtpException with proper status code.
                throw;
            }
        }


        /// <summary>
        /// Returns the same bitmaps used for the legend, so each row's icon matches its legend
        /// entry; any other severity gives null and the row shows no image.
        /// </summary>
        private Bitmap GetSeverityImage(SeverityType severityType)
        {

            switch (severityType)
            {
                case SeverityType.Pass:
                    return Resources.status_passed;
                case SeverityType.HighRisk:
                    return Resources.failure_high_risk;
                case SeverityType.MediumRisk:
                    return Resources.failure_medium_risk;
                case SeverityType.LowRisk:
                    return Resources.failure_low_risk;
            }
            return null;
        }

        /// <summary>
        /// Gives the sort rank used for the report rows, with risks first by seriousness, passed
        /// after them, and any unlisted severity last at 5.
        /// </summary>
        private int GetSeverityOrder(SeverityType severityType)
        {

            switch (severityType)
            {
                case SeverityType.Pass:
                    return 4;
                case SeverityType.HighRisk:
                    return 1;
                case SeverityType.MediumRisk:
                    return 2;
                case SeverityType.LowRisk:
                    return 3;
            }
            return 5;
        }

        /// <summary>
        /// Looks up the lower-cased key and returns the default when the key is absent or mapped to
        /// null. For example, "stringPage" is looked up as "stringpage" and yields "Page" if no
        /// entry exists.
        /// </summary>
        private string GetDictionaryValue(string key, string defaultValue)
        {
            string returnValue;
            dictResourceStrings.TryGetValue(key.ToLower(), out returnValue);

            if (returnValue == null)
            {
                returnValue = defaultValue;
            }

            return returnValue;
        }
        #endregion Summary Policy Items Assessed Reports
    }
}

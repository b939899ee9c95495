/*
 * Produces the Executive Summary PDF of a group. RenderReport collects the group, the user's time
 * format, the assessed and not-assessed devices, the policy items, the recommendations score and
 * the license details, and lets ExecutiveSummaryDataSource turn them into the summary and its row
 * lists. It then binds those to the report and renders it. GenerateMemoryStream hands the bytes to
 * a caller. SendAndExportReport renders once, then writes the file and mails it. Both paths share
 * the static string table built in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using BusinessObjects;
using Common;
using static Common.LocksmithLog;
using LocksmithBusinessLogic.LicenseMgmt;
using LocksmithBusinessLogic.Localization;
using LocksmithBusinessLogic.Properties;
using LocksmithBusinessLogic.ReportMgmt.Utility;
using LocksmithBusinessLogic.ReportMgmt.Utility.Object_DataSource;
using Telerik.Reporting;
using Telerik.Reporting.Processing;

namespace LocksmithBusinessLogic.ReportMgmt.ReportsAsFile
{
    /// <summary>
    /// Renders the Executive Summary of a group to PDF, and exports and e-mails it for a schedule.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ExecutiveSummaryReport
    {
        /// <summary>
        /// Resource strings are loaded once for the whole process and always in en-US.
        /// </summary>
        private static readonly Dictionary<string, string> dictResourceStrings;

        /// <summary>
        /// Runs once, before the type is first used; if loading the strings throws, the type cannot
        /// be initialized and every later use of it throws as well.
        /// </summary>
        static ExecutiveSummaryReport()
        {
            DisplayStringsManager manager = new DisplayStringsManager();
            dictResourceStrings = manager.Get("en-US");
        }

        /// <summary>
        /// Renders the report when the schedule asks for it as PDF, saves it under the export
        /// root in a folder named after the schedule, and mails it to the schedule's recipients.
        /// Failures are logged and not passed on.
        /// </summary>
        public void SendAndExportReport(ScheduledReportsVO scheduledReportsVO)
        {
            // Unless both flags are set, the call does nothing and logs nothing.
            if (scheduledReportsVO.ExecutiveSummary && scheduledReportsVO.IsPDF)
            {
                try
                {
                    // The same rendered bytes feed both the file export and the mail attachment.
                    RenderingResult result = this.RenderReport(scheduledReportsVO.GroupID, scheduledReportsVO.ScheduledBy);

                    string reportName = "Executive Summary Report";
                    // With OverWriteFileName set, every run uses the same file name, and Export's
                    // FileMode.Create replaces the previous file. Otherwise a local time stamp is
                    // appended, giving a new file per run.
                    if (!scheduledReportsVO.OverWriteFileName)
                    {
                        reportName += " " + DateTime.Now.ToString("dd-MMM-yyyy hhmmss");
                    }
                    reportName += ".pdf";

                    // FileLocation is only checked for being non-empty; the folder written to is
                    // the export root plus the schedule name, so root R and schedule Weekly give
                    // R\Weekly.
                    if (!string.IsNullOrEmpty(scheduledReportsVO.FileLocation) && !string.IsNullOrEmpty(DataConstants.exportReportsFileLocation))
                    {
                        Export(result, DataConstants.exportReportsFileLocation + Path.DirectorySeparatorChar + scheduledReportsVO.Name, reportName);
                    }

                    // A null or empty recipient list skips mailing. A failed export throws before
                    // this point, so no mail goes out either.
                    if (scheduledReportsVO.EmailAddresses != null && scheduledReportsVO.EmailAddresses.Count > 0)
                    {
                        Send(result, reportName, scheduledReportsVO.EmailAddresses, "Executive Summary Report");
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is logged here, and nothing is rethrown, so the caller of
                    // SendAndExportReport never sees a failure.
                    WebLogger.Error("ExecutiveSummaryReport - " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns the rendered PDF of the group in a new stream positioned at its start.
        /// </summary>
        public MemoryStream GenerateMemoryStream(Guid groupId, string userName)
        {
            RenderingResult result = this.RenderReport(groupId, userName);
            // The stream wraps the rendered array and cannot grow; disposing it is left to the
            // caller.
            return new MemoryStream(result.DocumentBytes);
        }

        private RenderingResult RenderReport(Guid groupId, string userName)
        {
            LSGroupVO lsGroupVO = BizLogicMgr.Instance.GetGroup(groupId);
            PreferenceValue timeFormat = BizLogicMgr.Instance.GetUserTimeFormat(userName);

            DeviceReportManager reportManager = new DeviceReportManager();
            // A null device list becomes an empty list, so the report still renders, with zero
            // rows.
            List<Device> assessedDevices = reportManager.GetDeviceSummaryReports(groupId, ReportType.AssessmentReport).Devices ?? new List<Device>();
            List<Device> notAssessedDevices = reportManager.GetDeviceSummaryReports(groupId, ReportType.DeviceNotAssessedReport).Devices ?? new List<Device>();
            List<PolicyItems> policyItems = reportManager.GetPolicyItemsAssessed(groupId);
            RecommendationsScore score = new RecommendationsScoreManager().GetRecommendationsScore(groupId);
            LicenseDetails licenseDetails = new LicenseManager().GetLicenseDetails();

            // The data source receives the en-US string table loaded by the static constructor.
            ExecutiveSummaryDataSource dataSource = new ExecutiveSummaryDataSource(dictResourceStrings);
            dataSource.Fill(lsGroupVO, timeFormat, assessedDevices, notAssessedDevices, policyItems, score, licenseDetails);

            rptExecutiveSummary report = new rptExecutiveSummary();
            // Each list and the logo are then located by name with a recursive Items.Find; the
            // names must exist in rptExecutiveSummary, because taking element [0] of an empty
            // result throws.
            report.DataSource = dataSource.Summary;
            ((List)report.Items.Find("lstDeviceStatus", true)[0]).DataSource = dataSource.DeviceStatusRows;
            ((List)report.Items.Find("lstNotAssessedReasons", true)[0]).DataSource = dataSource.NotAssessedReasonRows;
            ((List)report.Items.Find("lstPolicyItemStatus", true)[0]).DataSource = dataSource.PolicyItemStatusRows;
            ((List)report.Items.Find("lstFeatureCategories", true)[0]).DataSource = dataSource.FeatureCategoryRows;
            ((PictureBox)report.Items.Find("imgHPLogo", true)[0]).Value = Resources.logo_50px;

            ReportProcessor reportProcessor = new ReportProcessor();
            InstanceReportSource instanceReportSource = new InstanceReportSource();
            instanceReportSource.ReportDocument = report;
            // "PDF" selects the rendering format; a null device-info argument keeps the renderer's
            // default settings.
            return reportProcessor.RenderReport("PDF", instanceReportSource, null);
        }

        /// <summary>
        /// Creates the target folder when needed; a file with the same name is replaced.
        /// </summary>
        private void Export(RenderingResult result, string fileLocation, string fileName)
        {
            if (!Directory.Exists(fileLocation))
            {
                // Creates any missing parent folders along with the target folder.
                Directory.CreateDirectory(fileLocation);
            }

            using (FileStream fs = new FileStream(fileLocation + Path.DirectorySeparatorChar + fileName, FileMode.Create))
            {
                fs.Write(result.DocumentBytes, 0, result.DocumentBytes.Length);
            }
        }

        private void Send(RenderingResult result, string fileName, List<string> emailAddresses, string subject)
        {
            // The using block disposes the stream only after SendEmail returns, so the attachment
            // is still readable while the mail is sent.
            using (MemoryStream stream = new MemoryStream(result.DocumentBytes))
            {
                ContentType ct = new ContentType();
                ct.MediaType = "application/pdf";
                // The content-type name is the file name recipients see for the attachment.
                ct.Name = fileName;

                List<Attachment> attachments = new List<Attachment>();
                attachments.Add(new Attachment(stream, ct));
                SendEmail(subject, "Please find attached " + subject, emailAddresses, attachments);
            }
        }

        private void SendEmail(string subject, string body, List<string> toEmailAddresses, List<Attachment> attachments)
        {
            try
            {
                // SMTP settings are read from the server configuration on each send, so
                // configuration changes apply to the next report.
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
                // Only SmtpException is logged here, with its full text, before it is rethrown;
                // other exceptions pass up unlogged to SendAndExportReport, which logs just their
                // message.
                ServiceLogger.ErrorFormat("ExecutiveSummaryReport.SendEmail - Failed to send the report: " + exception.ToString());
                throw;
            }
        }
    }
}

/*
 * Runs one scheduled report job. The executive summary and the policy-items-assessed PDF go out
 * first, then each other report type whose flag is set on the schedule is generated as PDF and/or
 * CSV, written under the export folder and mailed to the schedule's recipients.
 * SendAndExportReports drives the loop, IsReportChecked filters the report types, and SendRepots
 * builds the bytes once and reuses them for both the file export and the email attachments. No
 * exception is caught in the loop, so a failure in one report stops the ones after it.
 */
using BusinessObjects;
using Common;
using LocksmithBusinessLogic.ReportMgmt.ReportsAsFile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;

namespace LocksmithBusinessLogic
{
    public class ScheduledReportsTaskProcessor
    {
        public void SendAndExportReports(ScheduledReportsVO scheduledReportsVO)
        {
            var group = BizLogicMgr.Instance.GetGroup(scheduledReportsVO.GroupID);

            // Always send ExecutiveSummaryReport
            ExecutiveSummaryReport execSummaryReport = new ExecutiveSummaryReport();
            // Both of these reports get the whole schedule and run before the per-type loop, so
            // they are produced even when no other report flag is set.
            execSummaryReport.SendAndExportReport(scheduledReportsVO);

            PolicyItemsAssessedReportAsPDF assessedPdfReport = new PolicyItemsAssessedReportAsPDF();
            assessedPdfReport.SendAndExportReport(scheduledReportsVO);

            // Send rest of reports
            var values = Enum.GetValues(typeof(ReportType)).Cast<ReportType>().Distinct().ToList();
            foreach (ReportType reportType in values)
            {
                if (IsReportChecked(reportType, scheduledReportsVO))
                {
                    SendRepots(reportType, scheduledReportsVO);              
                }
            }
        }

        /// <summary>
        /// Maps the four report types that have a flag on the schedule to that flag. Any other
        /// ReportType falls to default and returns false, so the loop never generates it.
        /// </summary>
        private bool IsReportChecked(ReportType reportType, ScheduledReportsVO scheduledReportsVO)
        {
            bool isReportChecked = false;
            switch (reportType)
            {
                case ReportType.DevicesAssessed:
                    isReportChecked = scheduledReportsVO.DevicesAssessed;
                    break;
                case ReportType.DevicesNotAssessed:
                    isReportChecked = scheduledReportsVO.DevicesNotAssessed;
                    break;          
                case ReportType.Recommendation:
                    isReportChecked = scheduledReportsVO.Recommendation;
                    break;
                case ReportType.Remediation:
                    isReportChecked = scheduledReportsVO.Remediation;
                    break;
                default:
                    break;
            }
            return isReportChecked;
        }

        /// <summary>
        /// Generates one report type and delivers it. Bytes are built only if there is somewhere to
        /// send them: an export folder or at least one recipient. The same byte arrays then feed
        /// both Export and CreateAttachments. Only Remediation gets a date window; the other types
        /// pass null start and end dates to the CSV builder.
        /// </summary>
        private void SendRepots(ReportType reportType, ScheduledReportsVO scheduledReportsVO)
        {
            DateTime? startDate = null;
            DateTime? endDate = null;

            if (reportType == ReportType.Remediation)
            {
                var days = 0;
                // Daily and weekly schedules look back 7 days, biweekly looks back 14 and monthly
                // looks back 30, so a run at noon on the 31st covers from noon on the 1st. An
                // unlisted cycle gives a zero-length window ending now.
                switch (scheduledReportsVO.RepeatCycle)
                {
                    case Common.RepeatCycle.Daily:
                    case Common.RepeatCycle.Weekly:
                        days = 7;
                        break;
                    case Common.RepeatCycle.Biweekly:
                        days = 14;
                        break;
                    case Common.RepeatCycle.Monthly:
                        days = 30;
                        break;
                    default:
                        days = 0;
                        break;
                }
                startDate = DateTime.Now.AddDays(-days);
                endDate = DateTime.Now;

            }
            var fileLocation = string.Empty;
            var reportName = GetReportFileName(reportType);
            // A type with no display name gets an empty report name, which gives the subject "
            // Reports".
            var subject = GetReportFileName(reportType) + " Reports";

            // FileLocation on the schedule only acts as a switch here. The folder used is the
            // configured export root plus the schedule's Name, e.g. root Exports and name Weekly
            // give Exports/Weekly where the separator is '/'. Both values must be non-empty,
            // otherwise nothing is written to disk.
            if (!string.IsNullOrEmpty(scheduledReportsVO.FileLocation) && !string.IsNullOrEmpty(DataConstants.exportReportsFileLocation))
            {
                fileLocation = DataConstants.exportReportsFileLocation + Path.DirectorySeparatorChar + scheduledReportsVO.Name;
            }

            //Set Overwrite filename option
            if (!scheduledReportsVO.OverWriteFileName)
            {
                // With overwrite off, the current time in dd-MMM-yyyy hhmmss form (hh is a 12-hour
                // hour) keeps each run's file distinct. With overwrite on, the name is fixed per
                // report type, so Export replaces the previous run's file.
                reportName = reportName + " " + DateTime.Now.ToString("dd-MMM-yyyy hhmmss");
            }

            byte[] pdfDocumentBytes = null;
            byte[] cSVDocumentBytes = null;
            if (!string.IsNullOrEmpty(fileLocation) || (scheduledReportsVO.EmailAddresses != null && scheduledReportsVO.EmailAddresses.Count > 0))
            {
                if (scheduledReportsVO.IsPDF)
                {
                    SummaryReportsAsPDF summaryReportsAsPDF = new SummaryReportsAsPDF();
                    var pdfStream = summaryReportsAsPDF.GeneratePDFReports(scheduledReportsVO.GroupID, reportType, scheduledReportsVO.ScheduledBy);
                    // The PDF comes back as a stream, which ReadFully drains from its current
                    // position into a byte array.
                    pdfDocumentBytes = ReadFully(pdfStream);
                }

                if (scheduledReportsVO.IsCSV)
                {
                    SummaryReportsAsCSV summaryReportsAsCSV = new SummaryReportsAsCSV();
                    // The CSV is built for the en-US culture and returned as a string, then
                    // encoded as UTF-8 for both the file and the attachment.
                    var csvDocumentBytes = summaryReportsAsCSV.CreateCSVReports(scheduledReportsVO.GroupID, reportType, startDate, endDate, "en-US", scheduledReportsVO.ScheduledBy);
                    cSVDocumentBytes = System.Text.Encoding.UTF8.GetBytes(csvDocumentBytes);
                }
            }

            if (!string.IsNullOrEmpty(fileLocation))
            {
                if (scheduledReportsVO.IsPDF)
                {
                    Export(pdfDocumentBytes, fileLocation, reportName + ".pdf");
                }

                if (scheduledReportsVO.IsCSV)
                {
                    Export(cSVDocumentBytes, fileLocation, reportName + ".csv");
                }
            }

            var attachments = new List<Attachment>();
            // When the global executive-summary-only setting is on, these reports are still
            // exported to disk but are not emailed.
            if (!DataConstants.sendOnlyExecutiveSummaryOverEmail)
            {
                if (scheduledReportsVO.EmailAddresses != null && scheduledReportsVO.EmailAddresses.Count > 0)
                {
                    if (scheduledReportsVO.IsPDF && pdfDocumentBytes != null)
                    {
                        attachments.Add(CreateAttachments(pdfDocumentBytes, reportName + ".pdf"));
                    }

                    if (scheduledReportsVO.IsCSV && cSVDocumentBytes != null)
                    {
                        attachments.Add(CreateAttachments(cSVDocumentBytes, reportName + ".csv"));
                    }

                    // When both formats are on, one message carries both the PDF and the CSV
                    // attachments. With no attachments, no mail is sent.
                    if (attachments != null && attachments.Count > 0)
                    {
                        SendEmail(subject, "Please find attached " + subject, scheduledReportsVO.EmailAddresses, attachments);
                    }
                }
            }
        }

        private string GetReportFileName(ReportType reportType)
        {
            string reportName = string.Empty;
            switch (reportType)
            {
                case ReportType.DevicesAssessed:
                    reportName = "Devices Assessed Summary";
                    break;
                case ReportType.DevicesNotAssessed:
                    reportName = "Devices Not Assessed Summary";
                    break;           
                case ReportType.Recommendation:
                    reportName = "Devices Recommendations Summary";
                    break;
                case ReportType.Remediation:
                    reportName = "Devices Remediated Summary";
                    break;
                default:
                    break;
            }
            return reportName;
        }

        /// <summary>
        /// Copies the stream at most 16 KiB per read until Read returns 0. If every read fills the
        /// buffer, 40,000 bytes take three reads with data (16,384 + 16,384 + 7,232) plus a final
        /// empty read.
        /// </summary>
        private byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Creates the target folder on first use, then writes the whole array. FileMode.Create
        /// replaces an existing file of the same name.
        /// </summary>
        private void Export(byte[] documentBytes, string fileLocation, string fileName)
        {
            if (!Directory.Exists(fileLocation))
            {
                Directory.CreateDirectory(fileLocation);
            }

            using (FileStream fs = new FileStream(fileLocation + Path.DirectorySeparatorChar + fileName, FileMode.Create))
            {
                fs.Write(documentBytes, 0, documentBytes.Length);

            }
        }
        /// <summary>
        /// Copies the bytes into a new MemoryStream rewound to position 0, so the mail client reads
        /// the attachment from the start. The content type's Name becomes the attachment's file
        /// name.
        /// </summary>
        private Attachment CreateAttachments(byte[] documentBytes, string fileName)
        {
            MemoryStream memoryStream = new MemoryStream();
            memoryStream.Write(documentBytes, 0, documentBytes.Length);
            memoryStream.Seek(0, SeekOrigin.Begin);
            ContentType contectType = new ContentType();
            contectType.MediaType = "application/pdf";
            contectType.Name = fileName;
            return new Attachment(memoryStream, contectType);

        }
        
        /// <summary>
        /// Sends one message to all recipients, using SMTP settings fetched from the server
        /// configuration on each call.
        /// </summary>
        private void SendEmail(string subject, string body, List<String> toEmailAddresses, List<Attachment> attachments)
        {
            try
            {
                // Get the SMTP configuration information from the DB
                ServerConfigVO scVO = BizLogicMgr.Instance.GetServerConfigVO();
                EmailClient emailClient = new EmailClient {
                    Server = scVO.SmtpServer,
                    Port = scVO.SmtpPort,
                    Domain = scVO.SmtpDomain,
                    EnableSsl = scVO.SmtpEnableSSL,
                    FromAddress = scVO.SmtpFromAddress,
                    Password = scVO.SmtpPassword,
                    Recipients = String.Join(",", toEmailAddresses), //Recipients is a string, not an array
                    UseDefaultCredentials = scVO.SmtpUseDefaultCredentials,
                    Username = scVO.SmtpUsername,
                    SubjectLine = subject
                };

                // Send the message; SMTP failures are logged and passed on to the caller
                emailClient.SendEmail(subject, body, true, attachments);
            }
            catch (SmtpException se)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("SmtpSettingsManager.SendEmail - Failed to send test email unexpected Error: " + se.ToString());
                // Only SmtpException is logged here. It is rethrown with its stack intact, so it
                // ends the current report run in the caller.
                throw;
            }
        }
    }
}

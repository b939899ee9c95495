/*
 * Checks report generation over assessment results stored through the data objects. Results
 * creates the shared data once under a lock: two devices in a new group, a policy, an assessment
 * log, three recommendations of different severities and one failed change. The tests then read
 * the score report through the service channel and the manager, the per-device reports, the PDF
 * and CSV writers, and the scheduled reports, which write files and mail them to the SMTP fixture
 * whose mail folder the tests read. The scheduled-report tests change global settings in
 * DataConstants and the server SMTP configuration, and reset the DataConstants flags in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.ReportMgmt;
using LocksmithBusinessLogic.ReportMgmt.ReportsAsFile;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// The report jobs on assessment results stored through the data layer: the score report, the
    /// device report manager, the PDF and CSV reports and the scheduled reports with their mail.
    /// </summary>
    [Collection("Database")]
    public class ReportTests : IClassFixture<SmtpFixture>
    {
        /// <summary>A group with an assessed device and its results, and a device not assessed.</summary>
        private class Stored
        {
            public Guid GroupID;
            /// <summary>
            /// It has one failed, one passed and one unreachable recommendation, plus one recorded
            /// change.
            /// </summary>
            public Guid Assessed;
            /// <summary>
            /// It is stored as not assessed and with a communication failure, and has no results.
            /// </summary>
            public Guid NotAssessed;
        }

        /// <summary>
        /// This is shared by every test in the class and created on first use by Results; the tests
        /// only read it, so the counts they expect stay fixed.
        /// </summary>
        private static Stored stored;
        /// <summary>
        /// The fixture gives the port the server sends mail to and the folder where received mails
        /// are stored; MailsSince treats each subfolder as one mail.
        /// </summary>
        private readonly SmtpFixture smtp;

        public ReportTests(SmtpFixture smtp)
        {
            this.smtp = smtp;
        }

        /// <summary>
        /// Each bound is a day from class load, so the change dated during setup falls inside the
        /// From..To window.
        /// </summary>
        private static readonly DateTime From = DateTime.Now.AddDays(-1);
        private static readonly DateTime To = DateTime.Now.AddDays(1);

        /// <summary>
        /// Locking on the type lets only the first caller build the data; later callers return the
        /// cached ids. The test host is started before any data is saved.
        /// </summary>
        private static Stored Results()
        {
            lock (typeof(ReportTests))
            {
                if (stored == null)
                {
                    TestHost.Start();
                    BizLogicMgr mgr = BizLogicMgr.Instance;
                    DataObjects.Device assessed = NewDevice("10.50.0.1", "Model X", MaxAssessmentStatus.HighSeverity, ConnectivityStatus.connected);
                    // The comma in the model name makes the CSV writer quote that field, which the
                    // summary test checks.
                    DataObjects.Device notAssessed = NewDevice("10.50.0.2", "Model, Y", MaxAssessmentStatus.NotAssessed, ConnectivityStatus.communicationFailure);
                    stored = new Stored { GroupID = NewGroup(assessed.ID, notAssessed.ID), Assessed = assessed.ID, NotAssessed = notAssessed.ID };

                    // A unique name keeps repeated runs against the same database apart.
                    PolicyVO policy = mgr.CreatePolicy("reports " + Guid.NewGuid().ToString("N"), "PolicySetHPDemo", true, "test", "test");
                    PolicyReference policyRef = new PolicyReference(policy.PolicyMetaDataVO.ID, policy.PolicyMetaDataVO.Name);
                    Guid assessment = Guid.NewGuid();
                    // The log and the recommendations share one assessment id, which ties them to
                    // a single assessment of this device with this policy.
                    new DeviceAssessmentLog(new DeviceReference(assessed), policyRef, new ServerReference()) { AssessmentAndPolicyUniqueID = assessment }.Save();
                    // Telnet is high and not remediated, Ews is medium and passed, and Slp is low
                    // and not assessed, so the score report counts one high failure, no medium
                    // failure, one low failure and one pass.
                    Recommendation failed = NewRecommendation(assessed, policyRef, assessment, "Telnet", SeverityType.high, RecommendationAssessmentStatus.NotRemediated,
                        new Reason(ReasonId.ChangeFailed, null, new ItemId("Telnet"), ReasonStatus.NotFixable));
                    NewRecommendation(assessed, policyRef, assessment, "Ews", SeverityType.medium, RecommendationAssessmentStatus.Passed, null);
                    Recommendation unreachable = NewRecommendation(assessed, policyRef, assessment, "Slp", SeverityType.low, RecommendationAssessmentStatus.NotAssessed, null);
                    // NewRecommendation has already derived and saved a state, so this overrides
                    // it with the unreachable state and saves again.
                    unreachable.RecState = RecommendationState.NA_FOR_UNREACHABLE;
                    unreachable.Save();
                    // A whole second: the change list matches its rows by the date's text.
                    DateTime changed = new DateTime(DateTime.Now.Ticks - DateTime.Now.Ticks % TimeSpan.TicksPerSecond);
                    // The change sets Telnet to "on" from "off", failed with ChangeFailed, and is
                    // linked to the failed recommendation; the remediation reports find it through
                    // its date.
                    RecommendationAction action = new RecommendationAction(null, null, null, new ItemId("Telnet"), null, new LabelValue("on"));
                    new DeviceChange(failed, action, ReasonId.ChangeFailed, "remediation", changed, new LabelValue("off")).Save();
                    // A remediation dates the device's last change (the other device was never changed).
                    assessed.LastChangedWhen = changed;
                    assessed.Save();
                }
                return stored;
            }
        }

        private static DataObjects.Device NewDevice(string ipAddress, string model, MaxAssessmentStatus status, ConnectivityStatus connectivity)
        {
            DataObjects.Device device = new DataObjects.Device { Name = "printer", Model = model, HostName = "host" + ipAddress.Replace(".", string.Empty) };
            device.AddOrMergeConnection(new Connection(string.Empty, ipAddress, string.Empty), false, false, true);
            device.MaxAssessmentStatus = status;
            device.ConnectivityStatus = connectivity;
            device.Save();
            return device;
        }

        /// <summary>
        /// The short unique name goes under the custom root group with an empty filter. When called
        /// with no devices, it creates an empty group.
        /// </summary>
        private static Guid NewGroup(params Guid[] devices)
        {
            BizLogicMgr mgr = BizLogicMgr.Instance;
            LSGroup group = mgr.AddGroup("reports " + Guid.NewGuid().ToString("N").Substring(0, 8), mgr.GetRootGroup(0, GroupType.RootCustom).GroupID, new QueryFilterDeviceVO(), false, true, false, string.Empty);
            mgr.AddDevicesToGroup(group.GroupID, devices.ToList());
            return group.GroupID;
        }

        /// <summary>
        /// The reason list stays null when there is no reason. UpdateRecommendationState derives
        /// the state from the status before the save.
        /// </summary>
        private static Recommendation NewRecommendation(DataObjects.Device device, PolicyReference policy, Guid assessment, string item, SeverityType severity, RecommendationAssessmentStatus status, Reason reason)
        {
            Recommendation rec = new Recommendation(new DeviceReference(device), policy, new ServerReference(), DateTime.Now, assessment, severity, device.Name, null,
                reason == null ? null : new List<Reason> { reason }, status, new ItemId(item));
            rec.UpdateRecommendationState();
            rec.Save();
            return rec;
        }

        /// <summary>
        /// The first four bytes must be the PDF header, and opening the bytes in import mode parses
        /// the whole file, so a malformed document throws here.
        /// </summary>
        private static PdfDocument Pdf(byte[] bytes)
        {
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
            return PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Import);
        }

        /// <summary>
        /// A null device list becomes an empty list, so a mismatch shows as unequal lists instead
        /// of a null reference.
        /// </summary>
        private static List<Guid> Ids(DeviceSummaryReportsResult result)
        {
            return result.Devices == null ? new List<Guid>() : result.Devices.Select(d => d.Id).ToList();
        }

        [Fact]
        public void GetScoreReportCountsTheStoredResults()
        {
            Guid group = Results().GroupID;
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");

            ScoreReportVO score = client.GetScoreReport(new QueryFilterRecommendationVO { GroupID = group });
            // Only one label per severity exists in the data, so each "with pass" count is one.
            Assert.Equal(new[] { 1, 0, 1, 1 }, new[] { score.NumRecsHighSeverityNoPass, score.NumRecsMediumSeverityNoPass, score.NumRecsLowSeverityNoPass, score.NumRecsPass });
            Assert.Equal(new[] { 1, 1, 1 }, new[] { score.NumPLsHighSeverityWithPass, score.NumPLsMediumSeverityWithPass, score.NumPLsLowSeverityWithPass });
            RecommendationsScore scoring = new RecommendationsScoreManager().GetRecommendationsScore(group);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { scoring.NumRecsHighSeverityNoPass, scoring.NumRecsLowSeverityNoPass, scoring.NumRecsPass });

            // Through the service channel, an argument error arrives as a fault; the direct
            // manager call below throws ArgumentException.
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.GetScoreReport(null));
            Assert.Throws<ArgumentException>(() => new RecommendationsScoreManager().GetRecommendationsScore(Guid.Empty));
        }

        [Fact]
        public void DeviceReportManagerReportsEachReportType()
        {
            Stored r = Results();
            DeviceReportManager manager = new DeviceReportManager();

            // Each report type lists only its devices: the assessed device for the assessment,
            // scan-only and remediation reports, and the other device for the not-assessed report.
            Assert.Equal(new[] { r.Assessed }, Ids(manager.GetDeviceSummaryReports(r.GroupID, ReportType.AssessmentReport)));
            Assert.Equal(new[] { r.NotAssessed }, Ids(manager.GetDeviceSummaryReports(r.GroupID, ReportType.DeviceNotAssessedReport)));
            Assert.Equal(new[] { r.Assessed }, Ids(manager.GetDeviceSummaryReports(r.GroupID, ReportType.RecommendationsScanOnlyReport)));
            Assert.Equal(new[] { r.Assessed }, Ids(manager.GetDeviceSummaryReports(r.GroupID, ReportType.RemediationReport)));

            // The open items hold only Telnet with its ChangeFailed reason; the passed and
            // unreachable items are not listed.
            PolicyItemsAssessed open = manager.GetDeviceDetailsReports(r.Assessed, ReportType.AssessmentReport).PolicyDetailsReport.PolicyAssessed.Single().PolicyItemAssessed.Single();
            Assert.Equal("Telnet", open.PolicyItem);
            Assert.Equal(ReasonId.ChangeFailed, open.Reason.Single().Reason);
            // With the date window, the remediation details find the change dated inside From..To.
            DeviceDetailsReportsResult changes = manager.GetDeviceDetailsReports(r.Assessed, ReportType.RemediationReport, From, To);
            Assert.Equal("Telnet", changes.PolicyDetailsReport.PolicyAssessed.Single().PolicyItemAssessed.Single().PolicyItem);

            // The failed item and the one in a not-applicable state, with their devices per severity.
            List<PolicyItems> items = manager.GetPolicyItemsAssessed(r.GroupID).OrderBy(i => i.Name).ToList();
            Assert.Equal(new[] { "Slp", "Telnet" }, items.Select(i => i.Name));
            // After sorting by name, index 0 is Slp and index 1 is Telnet.
            Assert.Equal("Protect the Network", items[0].FeatureCategory);
            Assert.Equal(SeverityType.high, items[1].SeverityDetails.Single().Severity);
            Assert.Equal(r.Assessed, Assert.Single(manager.GetDeviceSummaryReportsExportData(r.GroupID, ReportType.RecommendationsScanOnlyReport)).Id);

            Assert.Throws<ArgumentException>(() => manager.GetDeviceSummaryReports(Guid.Empty, ReportType.AssessmentReport));
            // To and From are passed reversed here, so the end falls before the start and the call
            // is rejected.
            Assert.Throws<ArgumentException>(() => manager.GetDeviceSummaryReportsExportData(r.GroupID, ReportType.RemediationReport, To, From));
            // An empty user name is rejected for the executive summary.
            Assert.Throws<ArgumentException>(() => manager.RetrieveExecutiveSummaryReportsAsPDF(r.GroupID, string.Empty));
        }

        [Fact]
        public void SummaryReportsAreWrittenAsPdfAndCsv()
        {
            Stored r = Results();
            foreach (ReportType type in new[] { ReportType.DevicesAssessed, ReportType.DevicesNotAssessed, ReportType.Recommendation, ReportType.Remediation })
            {
                PdfPage page = Pdf(new SummaryReportsAsPDF().GeneratePDFReports(r.GroupID, type, "tester").ToArray()).Pages[0];
                // Only the recommendation report is landscape, with the page wider than tall; the
                // other three are portrait.
                Assert.Equal(type == ReportType.Recommendation, page.Width > page.Height);
            }
            Pdf(new DeviceReportManager().RetrieveExecutiveSummaryReportsAsPDF(r.GroupID, "tester").ToArray());

            SummaryReportsAsCSV csv = new SummaryReportsAsCSV();
            // Empty lines are dropped before checking the rows. The date column is left unchecked
            // because it holds the run time, so only the row's start and end are compared.
            string[] assessed = csv.CreateCSVReports(r.GroupID, ReportType.DevicesAssessed, null, null, "en-US", "tester").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("Device,HOST NAME,IP Address,Date run,Policy,ITEM,Risk,Description", assessed[0]);
            Assert.StartsWith("Model X,host105001,10.50.0.1,", assessed[1]);
            Assert.EndsWith(",Telnet,HighRisk,\"ChangeFailed\"", assessed[1]);
            Assert.Contains("\"Model, Y\",host105002,10.50.0.2,", csv.CreateCSVReports(r.GroupID, ReportType.DevicesNotAssessed, null, null, "en-US", "tester"));
            // The remediated report leaves out the "cannot remediate" mark.
            Assert.EndsWith(",Telnet,HighRisk,\"ChangeFailed\"" + Environment.NewLine, csv.CreateCSVReports(r.GroupID, ReportType.Remediation, From, To, "en-US", "tester"));
        }

        [Fact]
        public void SummaryPdfIsMadeInChunksOf500DevicesAndAnEmptyGroupGetsOnePage()
        {
            // This makes sure the host is running before devices are saved.
            Results();
            List<Guid> devices = Enumerable.Range(0, 501).Select(i => NewDevice("10.51." + (i / 250) + "." + (i % 250), "M", MaxAssessmentStatus.LowSeverity, ConnectivityStatus.connected).ID).ToList();
            int pages501 = Pdf(new SummaryReportsAsPDF().GeneratePDFReports(NewGroup(devices.ToArray()), ReportType.DevicesAssessed, "tester").ToArray()).PageCount;
            int pages500 = Pdf(new SummaryReportsAsPDF().GeneratePDFReports(NewGroup(devices.Take(500).ToArray()), ReportType.DevicesAssessed, "tester").ToArray()).PageCount;
            // One device past 500 adds exactly one page, as when the report is made in chunks of
            // 500 devices.
            Assert.Equal(pages500 + 1, pages501);

            // For an empty group, the PDF still has one page, the CSV holds only its header line,
            // and the export data is null rather than an empty list.
            Guid empty = NewGroup();
            Assert.Equal(1, Pdf(new SummaryReportsAsPDF().GeneratePDFReports(empty, ReportType.DevicesNotAssessed, "tester").ToArray()).PageCount);
            Assert.Equal("Device,HOST NAME,IP Address,Not assessed reason,Connectivity,Credentials,Supported" + Environment.NewLine,
                new SummaryReportsAsCSV().CreateCSVReports(empty, ReportType.DevicesNotAssessed, null, null, "en-US", "tester"));
            Assert.Null(new DeviceReportManager().GetDeviceSummaryReportsExportData(empty, ReportType.AssessmentReport));
        }

        /// <summary>
        /// Points the server's SMTP settings at the local fixture and saves them, and sets the
        /// global export root. The returned schedule asks for every report as PDF and CSV, runs
        /// weekly and starts three seconds from now, so the scheduler runs it soon after it is
        /// created.
        /// </summary>
        private ScheduledReportsVO Schedule(Guid group, string export)
        {
            BizLogicMgr.Instance.ServerConfig.SmtpServer = "127.0.0.1";
            BizLogicMgr.Instance.ServerConfig.SmtpPort = this.smtp.Port;
            BizLogicMgr.Instance.ServerConfig.SmtpFromAddress = "service@example.com";
            BizLogicMgr.Instance.ServerConfig.Save();
            DataConstants.exportReportsFileLocation = export;
            return new ScheduledReportsVO
            {
                Name = "weekly " + Guid.NewGuid().ToString("N").Substring(0, 8), GroupID = group, IsPDF = true, IsCSV = true, FileLocation = "export",
                EmailAddresses = new List<string> { "admin@example.com" }, OverWriteFileName = true, RepeatCycle = RepeatCycle.Weekly, StartDateTime = DateTime.Now.AddSeconds(3),
                ExecutiveSummary = true, DevicesAssessed = true, DevicesNotAssessed = true, PolicyItemsAssessed = true, Recommendation = true, Remediation = true
            };
        }

        /// <summary>
        /// Mail folders are sorted by name and the ones counted earlier are skipped, which assumes
        /// names sort in arrival order. Each new mail becomes its attachment names, sorted and
        /// joined with commas, leaving out the message and envelope files.
        /// </summary>
        private List<string> MailsSince(int known)
        {
            return Directory.GetDirectories(this.smtp.MailFolder).OrderBy(m => m).Skip(known)
                .Select(m => string.Join(",", Directory.GetFiles(m).Select(Path.GetFileName).Where(f => f != "message.eml" && f != "envelope.txt").OrderBy(f => f))).ToList();
        }

        [Fact]
        public void ScheduledReportsAreWrittenAndMailedByTheScheduler()
        {
            string export = Path.Combine(Path.GetTempPath(), "locksmith-reports-" + Guid.NewGuid().ToString("N"));
            try
            {
                ScheduledReportsManager manager = new ScheduledReportsManager();
                // Counting the existing mails first lets MailsSince return only the mails this
                // test causes.
                int known = Directory.GetDirectories(this.smtp.MailFolder).Length;
                ScheduledReportsVO created = manager.Create(Schedule(Results().GroupID, export), "tester", "client");
                Assert.Contains(manager.Get(), s => s.ID == created.ID && s.GroupID == created.GroupID);
                Assert.Equal(string.Empty, manager.Get(created.ID).LastRunStatus);

                // Polls once a second for up to 60 seconds; if the run never reaches Success, the
                // asserts below fail.
                for (int i = 0; i < 60 && manager.Get(created.ID).LastRunStatus != "Success"; i++)
                {
                    Thread.Sleep(1000);
                }
                string[] reports = { "Devices Assessed Summary", "Devices Not Assessed Summary", "Devices Recommendations Summary", "Devices Remediated Summary" };
                // Four reports in two formats plus two PDF-only reports give ten files in the
                // schedule's folder.
                Assert.Equal(reports.SelectMany(n => new[] { n + ".csv", n + ".pdf" }).Concat(new[] { "Executive Summary Report.pdf", "Policy Items Assessed Report.pdf" }).OrderBy(f => f),
                    Directory.GetFiles(Path.Combine(export, created.Name)).Select(Path.GetFileName).OrderBy(f => f));
                // The executive summary and the policy items report come as one mail each, and
                // then each summary report comes as one mail holding both its CSV and its PDF.
                Assert.Equal(new[] { "Executive Summary Report.pdf", "Policy Items Assessed Report.pdf" }.Concat(reports.Select(n => n + ".csv," + n + ".pdf")), MailsSince(known));
                // The newest mail folder sorts last, so Max picks the last mail sent.
                Assert.Contains("to: admin@example.com", File.ReadAllText(Path.Combine(Directory.GetDirectories(this.smtp.MailFolder).Max(), "envelope.txt")));
            }
            finally
            {
                // The globals are reset so that later tests do not export into a folder that has
                // been deleted.
                DataConstants.exportReportsFileLocation = string.Empty;
                Directory.Delete(export, true);
            }
        }

        [Fact]
        public void ScheduledReportsMailOnlyTheExecutiveSummaryWhenSetAndKeepTheirOwner()
        {
            string export = Path.Combine(Path.GetTempPath(), "locksmith-reports-" + Guid.NewGuid().ToString("N"));
            ScheduledReportsManager manager = new ScheduledReportsManager();
            try
            {
                ScheduledReportsVO vo = Schedule(NewGroup(), export);
                vo.OverWriteFileName = false;
                DataConstants.sendOnlyExecutiveSummaryOverEmail = true;
                int known = Directory.GetDirectories(this.smtp.MailFolder).Length;
                new ScheduledReportsTaskProcessor().SendAndExportReports(vo);
                // Without overwrite, each name gets a suffix: a space, the 11-character day, a
                // space, six characters and ".pdf", which is 23 characters. Cutting those leaves
                // the report name, and only two mails are sent.
                Assert.Equal(new[] { "Executive Summary Report", "Policy Items Assessed Report" }, MailsSince(known).Select(f => f.Substring(0, f.Length - 23)));
                // All ten files carry today's date and a six-character suffix.
                Assert.Equal(10, Directory.GetFiles(Path.Combine(export, vo.Name), "* " + DateTime.Now.ToString("dd-MMM-yyyy") + " ??????.*").Length);

                // A start a day ahead means the schedule is not due while the test runs.
                vo.StartDateTime = DateTime.Now.AddDays(1);
                ScheduledReportsVO created = manager.Create(vo, "owner", "client");
                vo.Name += " renamed";
                // An update made with the Administrator argument goes through on a schedule whose
                // owner is someone else; the same update with Guest is refused.
                manager.Update(created.ID, vo, "Administrator", "someone");
                Assert.Equal(vo.Name, manager.Get(created.ID).Name);
                Assert.Throws<UnauthorizedAccessException>(() => manager.Update(created.ID, vo, "Guest", "someone"));
                // An unknown id gives null rather than throwing.
                Assert.Null(manager.Get(Guid.NewGuid()));
                // With no SMTP server set, Create rejects the schedule. Schedule sets the server
                // again each time it is called.
                BizLogicMgr.Instance.ServerConfig.SmtpServer = string.Empty;
                Assert.Throws<ArgumentException>(() => manager.Create(vo, "owner", "client"));
            }
            finally
            {
                // These are global flags, so they are reset whether or not the test passed.
                DataConstants.sendOnlyExecutiveSummaryOverEmail = false;
                DataConstants.exportReportsFileLocation = string.Empty;
                Directory.Delete(export, true);
            }
        }
    }
}

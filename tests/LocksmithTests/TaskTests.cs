/*
 * Runs scheduled task jobs end to end over WCF and checks what they leave behind. Each test writes
 * a device into the XML device file and registers it through the client. It then puts the device
 * in a fresh group with a fresh demo policy, creates a task and polls until the task leaves the
 * busy states. Finally it checks device rows, recommendations, reports, change history and the
 * device file itself. The helpers share that file on disk and the BizLogicMgr singleton, so a
 * device must be in the file before it is added, and any task that should pass the licence check
 * must run inside a HoldLicences block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// Task jobs over WCF, run by the scheduler against devices of the device stand-in. The
    /// licence stand-in refuses, so the tests hold a licence count in the server config while
    /// their tasks run (the licence heartbeat writes the refusing server's zero every 5 s).
    /// </summary>
    [Collection("Database")]
    public class TaskTests
    {
        /// <summary>
        /// Used only by Credentials, as the admin password sent with each added device.
        /// </summary>
        private const string AdminPassword = "Adm1n-Pass10";

        /// <summary>
        /// A static constructor runs before the first test of the class touches it, and the setting
        /// is a global static, so it also holds for every later test in the process.
        /// </summary>
        static TaskTests()
        {
            // The response managers wait this long for the next device answer.
            DataConstants.timeBetweenEapRetry = 100;
        }

        private static string DeviceFile
        {
            // The file sits next to the test assembly and is reloaded and saved by each helper, so
            // entries added by one test stay for the rest of the run.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devices.xml"); }
        }

        /// <summary>
        /// Puts a copy of the sample device into the device file under the address, with its own
        /// identity and the given settings (MCO name, value).
        /// </summary>
        internal static void AddToDeviceFile(string address, params string[] settings)
        {
            XDocument doc = XDocument.Load(DeviceFile);
            // Dropping any earlier entry for the address lets a test run again without duplicates,
            // and lets DeviceSetting's First find the fresh copy.
            doc.Root.Elements("device").Where(d => (string)d.Attribute("address") == address).Remove();
            // The first remaining device is the template, so the file must hold at least one
            // device or First throws.
            XElement device = new XElement(doc.Root.Elements("device").First());
            device.SetAttributeValue("address", address);
            string n = address.Split('.').Last();
            // Identity pairs go first so that caller settings are applied after them and can
            // override them.
            settings = new[] { "SerialNumber", "TSK" + n, "MacAddress", "02:00:00:00:00:" + n, "IPv4Address", address, "HostName", "" }.Concat(settings).ToArray();
            // Settings are read as name/value pairs; an odd count makes settings[i + 1] throw.
            for (int i = 0; i < settings.Length; i += 2)
            {
                // First throws if the template has no MCO of that name, so only names already in
                // the sample device can be set.
                device.Elements("mco").First(m => (string)m.Attribute("name") == settings[i]).Value = settings[i + 1];
            }
            doc.Root.Add(device);
            doc.Save(DeviceFile);
        }

        internal static string DeviceSetting(string address, string name)
        {
            // Reloads the file on each call, so values written to it while a task ran are what the
            // test sees; it throws if the address or setting is absent.
            XElement device = XDocument.Load(DeviceFile).Root.Elements("device").First(d => (string)d.Attribute("address") == address);
            return device.Elements("mco").First(m => (string)m.Attribute("name") == name).Value;
        }

        /// <summary>The credentials of the sample device.</summary>
        internal static CredentialsSetRequestVO Credentials()
        {
            // A new object on each call, so a test can alter its copy without touching another
            // test's credentials.
            CredentialsSetRequestVO creds = new CredentialsSetRequestVO();
            creds.AdminPassword = AdminPassword; creds.FlagAdminPasswordSet = true;
            creds.SnmpV1GetCommunityName = "public"; creds.FlagSnmpV1GetCommunityNameSet = true;
            creds.SnmpV1SetCommunityName = "ls-set-10"; creds.FlagSnmpV1SetCommunityNameSet = true;
            creds.SnmpV3UserName = "lsadmin"; creds.FlagSnmpV3UserNameSet = true;
            creds.SnmpV3AuthenticationPassword = "auth-pass-10"; creds.FlagSnmpV3AuthenticationPasswordSet = true;
            creds.SnmpV3AuthenticationProtocol = LSSnmpV3AuthenticationProtocolType.Sha; creds.FlagSnmpV3AuthenticationProtocolSet = true;
            creds.SnmpV3PrivacyPassword = "priv-pass-10"; creds.FlagSnmpV3PrivacyPasswordSet = true;
            creds.SnmpV3PrivacyProtocol = LSSnmpV3PrivacyProtocolType.Aes128; creds.FlagSnmpV3PrivacyProtocolSet = true;
            return creds;
        }

        /// <summary>A licensed device with the sample device's credentials (TestAddDevice).</summary>
        private static Guid AddLicensedDevice(ILocksmithClient client, string address)
        {
            // The returned id is the device row that Load, groups and recommendation filters use
            // later.
            return client.TestAddDevice(address, Credentials());
        }

        internal static ScheduledTaskVO NewTask(TaskJob job, Guid groupID, Guid policyID)
        {
            // The GUID suffix in "N" form (32 hex digits) keeps names unique, so creating tasks
            // never trips the duplicate-name fault checked in TaskOperationsKeepTheirRules. A
            // start of now makes the scheduler run the task at once; tests that must not run it
            // move the start.
            ScheduledTaskVO task = new ScheduledTaskVO { Name = job + " " + Guid.NewGuid().ToString("N"), TaskJob = job, TaskType = TaskType.Scheduled };
            task.ScheduleVO.StartTime = DateTime.Now;
            task.QueryFilterDeviceVO.GroupID = groupID;
            task.QueryFilterDeviceVO.PolicyRefVO.PolicyDBRef = policyID;
            return task;
        }

        /// <summary>A group of the devices and a valid policy of the demo set.</summary>
        internal static void NewGroupAndPolicy(out Guid groupID, out Guid policyID, params Guid[] devices)
        {
            BizLogicMgr mgr = BizLogicMgr.Instance;
            // The group hangs under the root custom group with an empty filter, and the devices
            // are added to it explicitly; an empty device list gives an empty group.
            groupID = mgr.AddGroup("tasks " + Guid.NewGuid().ToString("N"), mgr.GetRootGroup(0, GroupType.RootCustom).GroupID, new QueryFilterDeviceVO(), false, true, false, string.Empty).GroupID;
            mgr.AddDevicesToGroup(groupID, devices.ToList());
            // Each call creates a new policy from the named demo set, made unique by a GUID suffix
            // in its name.
            policyID = mgr.CreatePolicy("tasks " + Guid.NewGuid().ToString("N"), "PolicySetHPDemo", true, "test", "test").PolicyMetaDataVO.ID;
        }

        /// <summary>The policy XML with the first occurrence of text after the label's name replaced.</summary>
        internal static string ReplaceInLabel(string xml, string label, string text, string replacement)
        {
            // The search for text starts at the label's name element. For PLSmtpMaxAttach it hits
            // the first Remediation value after that name. A missing label gives -1, which IndexOf
            // rejects, and a missing text gives at = -1, which Substring rejects.
            int at = xml.IndexOf(text, xml.IndexOf("<policy:Name>" + label + "</policy:Name>"));
            return xml.Substring(0, at) + replacement + xml.Substring(at + text.Length);
        }

        /// <summary>Polls for up to three minutes (a certificate chain waits on several HPCM answers).</summary>
        private static void Until(Func<bool> condition)
        {
            // The condition is checked before each sleep: 360 tries of 500 ms give 180 s. On
            // timeout the loop just ends, and the caller's asserts report the failure.
            for (int i = 0; i < 360 && !condition(); i++)
            {
                Thread.Sleep(500);
            }
        }

        /// <summary>Polls the task until it has left the waiting and running states.</summary>
        internal static ScheduledTaskVO WaitForEnd(ILocksmithClient client, Guid id)
        {
            // Any status outside this list ends the wait, including error outcomes such as
            // TaskLicenseError and TaskNoLicensedDevicesFound.
            TaskStatus[] busy = { TaskStatus.Pending, TaskStatus.TASK_WAITING, TaskStatus.Running, TaskStatus.Registered };
            ScheduledTaskVO task = null;
            // The assignment inside the lambda keeps the last task fetched, so the result is never
            // null. After a timeout it still carries a busy status.
            Until(() => !busy.Contains((task = client.GetTask(id)).Status));
            return task;
        }

        /// <summary>Keeps a licence count in the server config until disposed.</summary>
        internal sealed class HoldLicences : IDisposable
        {
            /// <summary>
            /// Volatile so the writer thread sees Dispose's write without caching the old value.
            /// </summary>
            private volatile bool stop;

            public HoldLicences()
            {
                // A background thread does not keep the test process alive if Dispose is never
                // reached.
                new Thread(() =>
                {
                    while (!this.stop)
                    {
                        // Rewriting about every millisecond overwrites the heartbeat's zero almost
                        // as soon as it lands.
                        BizLogicMgr.Instance.ServerConfig.NumberLicensesTotal = 1000;
                        Thread.Sleep(1);
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                // The thread is not joined; the short sleep gives it time to read the flag and
                // leave its loop before the test goes on.
                this.stop = true;
                Thread.Sleep(10);
            }
        }

        private static Device Load(Guid id)
        {
            // Reads the row straight from the database rather than through WCF, so asserts see
            // what the task stored.
            return (Device)BaseDataObjects.Get(id, typeof(Device));
        }

        private static QueryFilterRecommendationVO RecommendationFilter(Guid device)
        {
            QueryFilterRecommendationVO filter = new QueryFilterRecommendationVO();
            // Limiting the filter to one device keeps recommendations from other tests' devices
            // out of the counts.
            filter.AddDeviceID(device);
            return filter;
        }

        [Fact]
        public void AnAssessTaskGivesTheDevicesRecommendationsAndResults()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            AddToDeviceFile("198.51.100.1");
            Guid device = AddLicensedDevice(client, "198.51.100.1");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID, device);
            // The firmware check against the index stand-in, which lists newer firmware for the device.
            PolicyVO policy = BizLogicMgr.Instance.GetPolicyUI(policyID, true, true, "test", "test", out State state, out PolicyState policyState);
            // The XML is rebuilt from the loaded policy, and the firmware check label is switched
            // from excluded to included.
            policy.PolicyXML = ReplaceInLabel(new PolicyFramework.Policy(policy).PolicyXml, "PLCheckForLatestFirmware", "<policy:Included>false", "<policy:Included>true");
            // The policy is saved before the task is created, so the task runs against the edited
            // version.
            BizLogicMgr.Instance.SavePolicy(policy, "test", "test", true, false, false, true, false);
            // Points the firmware index at a local XML file as a file URI, five folders up from
            // the test output. The setting is static and stays for later tests.
            DataConstants.PRINTER_FW_URL = new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/FirmwareIndex/PrinterFirmwareIndex.xml"))).AbsoluteUri;
            ScheduledTaskVO task;
            using (new HoldLicences())
            {
                // CreateTask returns the stored task, whose ID is then polled until the run ends.
                task = WaitForEnd(client, client.CreateTask(NewTask(TaskJob.Assess, groupID, policyID)).ID);
            }

            Assert.Equal(TaskStatus.Completed, task.Status);
            Assert.Equal("Finished communicating with devices.", task.ErrorMessage);
            IList<RecommendationVO> recommendations = client.GetRecommendationList(RecommendationFilter(device));
            // Single demands exactly one recommendation per item and exactly one reason in it, so
            // a second reason fails the test too.
            Func<string, ReasonVO> reason = item => recommendations.Single(r => r.AssessmentItemId.Name == item).ReasonVOs.Single();
            // Unlike the copies set to Disabled in other tests, the sample device raises no
            // announcement recommendation.
            Assert.DoesNotContain(recommendations, r => r.AssessmentItemId.Name == "AIDeviceAnnouncementEnable");
            Assert.Equal(ReasonId.ValuesNotEqual, reason("AISecureFileEraseMode").ReasonId);
            Assert.Equal(ReasonStatus.RemediationRecommended, reason("AISecureFileEraseMode").AssessmentStatus);
            Assert.Equal(ReasonId.Password_DefaultPasswordsNotAllowed, reason("AIUnifiedPassword").ReasonId);
            Assert.Equal(ReasonId.LATEST_FIRMWARE_CHECK_NEWERVER_AVAILABLE, reason("AICheckForLatestFirmware").ReasonId);
            // An assess run changes nothing on the device, so every recommendation is left for
            // manual remediation.
            Assert.All(recommendations, r => Assert.Equal(RecommendationState.PolicyExistsPerformManualRemediation, r.RecommendationState));

            // The data set asked for with false has one row per recommendation; the one asked for
            // with true is only required to be non-empty.
            Assert.Equal(recommendations.Count, client.GetRecommendationDataSet(RecommendationFilter(device), false).Tables[0].Rows.Count);
            Assert.NotEmpty(client.GetRecommendationDataSet(RecommendationFilter(device), true).Tables[0].Rows);
            // The assessment summary counts the failed items by severity.
            Assert.Contains(client.GetAssessmentSummary(RecommendationFilter(device)).Tables[0].Rows.Cast<DataRow>(),
                row => (string)row["AssessItemName"] == "AIUnifiedPassword" && (int)row["SeverityType"] == (int)SeverityType.high && (int)row["Total"] == 1);
            Device assessed = Load(device);
            Assert.Equal(ConnectivityStatus.Success, assessed.ConnectivityStatus);
            // A five-minute window allows for the time the task took.
            Assert.True(assessed.LastAssessed > DateTime.Now.AddMinutes(-5));
            Assert.Equal(policyID, assessed.LastAssessedPolicyId);
            // The session is closed in finally, so a failed assert does not leave it open.
            DBSession session = new DBSession();
            try
            {
                Assert.NotEmpty(session.GetList(typeof(DeviceAssessmentLog), "DeviceDBRef", device));
            }
            finally
            {
                session.CloseSession();
            }

            // After clearing, the same filter must return nothing, which shows the rows themselves
            // are gone rather than hidden by state.
            client.ClearDeviceRecommendations(new List<Guid> { device });
            Assert.Empty(client.GetRecommendationList(RecommendationFilter(device)));
        }

        [Fact]
        public void ARunPolicyTaskWritesTheRecommendedValuesToTheDevice()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            // The device starts Disabled so the policy has a value to write and the change shows
            // in the device file.
            AddToDeviceFile("198.51.100.4", "DeviceAnnouncementEnable", "Disabled");
            Guid device = AddLicensedDevice(client, "198.51.100.4");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID, device);
            // Taken before the task so the change query below covers only this run.
            DateTime start = DateTime.Now;
            ScheduledTaskVO task;
            using (new HoldLicences())
            {
                task = WaitForEnd(client, client.CreateTask(NewTask(TaskJob.RunPolicy, groupID, policyID)).ID);
            }

            Assert.Equal(TaskStatus.Completed, task.Status);
            // The device file is read again after the run, so these values are the ones the task
            // wrote.
            Assert.Equal("Enabled", DeviceSetting("198.51.100.4", "DeviceAnnouncementEnable"));
            Assert.Equal("secureFastErase", DeviceSetting("198.51.100.4", "SecureFileEraseMode"));
            // The policy's 20 KB, capped at the device's maximum of 10 KB, in bytes.
            Assert.Equal("10240", DeviceSetting("198.51.100.4", "EmailMaxAttachmentSize"));
            QueryFilterDeviceChangeVO changes = new QueryFilterDeviceChangeVO { StartTime = start, EndTime = DateTime.Now };
            changes.AddDeviceID(device);
            List<string> changed = client.GetDeviceChangeDataSet(changes).Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["PolicyItemName"]).ToList();
            Assert.Contains("PLDeviceAnnouncementEnable", changed);
            Assert.Contains("PLSecureFileEraseMode", changed);
            Assert.Equal(ConnectivityStatus.Success, Load(device).ConnectivityStatus);
            // Once the erase mode is written, a later reading no longer recommends it.
            Assert.DoesNotContain(client.GetRecommendationList(RecommendationFilter(device)), r => r.AssessmentItemId.Name == "AISecureFileEraseMode");
        }

        [Fact]
        public void AssessAndRunPolicyGiveTheDevicesStatusAndThePolicyItems()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            // Both fail the password (high) and the erase mode (medium); only the first the attachment size (low).
            AddToDeviceFile("198.51.100.61");
            // Presetting the attachment size lets the second device pass that item. The first
            // keeps the template's value and fails it at low severity.
            AddToDeviceFile("198.51.100.62", "EmailMaxAttachmentSize", "10240");
            Guid some = AddLicensedDevice(client, "198.51.100.61");
            Guid all = AddLicensedDevice(client, "198.51.100.62");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID, some, all);
            // The attachment size is to be fixed by hand.
            BizLogicMgr mgr = BizLogicMgr.Instance;
            PolicyVO policy = mgr.GetPolicyUI(policyID, true, true, "test", "test", out State state, out PolicyState policyState);
            string xml = new PolicyFramework.Policy(policy).PolicyXml;
            // ManualOnly remediation leaves this item untouched by RunPolicy, so it should be the
            // only recommendation left afterwards.
            policy.PolicyXML = ReplaceInLabel(xml, "PLSmtpMaxAttach", "<policy:Remediation>AutomaticAndManual", "<policy:Remediation>ManualOnly");
            mgr.SavePolicy(policy, "test", "test", true, false, false, true, false);
            LocksmithBusinessLogic.ReportMgmt.DeviceReportManager reports = new LocksmithBusinessLogic.ReportMgmt.DeviceReportManager();
            using (new HoldLicences())
            {
                Assert.Equal(TaskStatus.Completed, WaitForEnd(client, client.CreateTask(NewTask(TaskJob.Assess, groupID, policyID)).ID).Status);
            }

            // The failed password is high severity, so both devices report the highest level.
            Assert.Equal(new[] { MaxAssessmentStatus.HighSeverity, MaxAssessmentStatus.HighSeverity }, new[] { Load(some).MaxAssessmentStatus, Load(all).MaxAssessmentStatus });
            // The first device fails three items (password, erase mode, attachment size) and the
            // second fails two.
            Assert.Equal(new[] { 3, 2 }, new[] { Load(some).NumberRecommendations, Load(all).NumberRecommendations });
            // Each entry is "item severity count". Sorting makes the comparison independent of
            // report order: two devices fail the erase mode and the password, one fails the
            // attachment item.
            Assert.Equal(new[] { "AISecureFileEraseMode " + SeverityType.medium + " 2", "AISmtpSendToEmail " + SeverityType.low + " 1", "AIUnifiedPassword " + SeverityType.high + " 2" },
                reports.GetPolicyItemsAssessed(groupID).SelectMany(i => i.SeverityDetails.Select(d => i.Name + " " + d.Severity + " " + d.DevicesCount)).OrderBy(i => i));

            using (new HoldLicences())
            {
                Assert.Equal(TaskStatus.Completed, WaitForEnd(client, client.CreateTask(NewTask(TaskJob.RunPolicy, groupID, policyID)).ID).Status);
            }

            // After remediation only the manual attachment item is left, so the first device drops
            // to low severity.
            Assert.Equal(MaxAssessmentStatus.LowSeverity, Load(some).MaxAssessmentStatus);
            Assert.Equal("AISmtpSendToEmail", client.GetRecommendationList(RecommendationFilter(some)).Single().AssessmentItemId.Name);
            Assert.Equal("AISmtpSendToEmail", reports.GetDeviceDetailsReports(some, ReportType.AssessmentReport).PolicyDetailsReport.PolicyAssessed.Single().PolicyItemAssessed.Single().PolicyItem);
            Assert.Contains(reports.GetDeviceSummaryReportsExportData(groupID, ReportType.RecommendationsScanOnlyReport), d => d.Id == some);
            // The second device had nothing manual left, so remediation leaves it secure with no
            // recommendations.
            Assert.Equal(MaxAssessmentStatus.Secure, Load(all).MaxAssessmentStatus);
            Assert.Empty(client.GetRecommendationList(RecommendationFilter(all)));
            // Both were changed by the remediation.
            Assert.Equal(2, reports.GetDeviceSummaryReports(groupID, ReportType.RemediationReport).Devices.Count);
        }

        [Fact]
        public void AVerificationTaskChecksTheDevicesCredentials()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            AddToDeviceFile("198.51.100.5");
            Guid device = AddLicensedDevice(client, "198.51.100.5");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID, device);
            ScheduledTaskVO task;
            using (new HoldLicences())
            {
                // ManualVerification contacts the device to check credentials and read its
                // identity rather than assessing it against the policy.
                task = WaitForEnd(client, client.CreateTask(NewTask(TaskJob.ManualVerification, groupID, policyID)).ID);
            }

            Assert.Equal(TaskStatus.Completed, task.Status);
            Device verified = Load(device);
            Assert.Equal(LSCredentialStatus.works, verified.AdminCredentialWorks);
            Assert.Equal(CredentialType.USER_PASS, verified.Credentialtype);
            // The serial comes from AddToDeviceFile: "TSK" plus the last octet "5".
            Assert.Equal("TSK5", verified.SerialNumber);
        }

        [Fact]
        public void TheTestOperationsAssessAndRemediateADeviceAtOnce()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            AddToDeviceFile("198.51.100.6", "DeviceAnnouncementEnable", "Disabled");
            // This address is only written to the file, not registered;
            // TestRemediationRecommendations adds it itself, as Load(tested) shows below.
            AddToDeviceFile("198.51.100.7", "DeviceAnnouncementEnable", "Disabled");
            Guid device = AddLicensedDevice(client, "198.51.100.6");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID, device);
            // An empty device list is refused as an invalid argument before anything runs.
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.TestExecuteTaskNow(new List<Guid>(), policyID, TaskJob.Check));
            // An error no catch maps (an unknown policy) reaches the caller as a fault and the service goes on.
            Assert.ThrowsAny<FaultException>(() => client.TestRemediationRecommendations(Guid.NewGuid(), "198.51.100.7", Credentials()));
            Assert.True(client.Ping());
            using (new HoldLicences())
            {
                // The setting is checked straight after the call with no polling, so the call
                // returns only once the device has been written.
                client.TestExecuteTaskNow(new List<Guid> { device }, policyID, TaskJob.Check);
                Assert.Equal("Enabled", DeviceSetting("198.51.100.6", "DeviceAnnouncementEnable"));

                Guid tested = client.TestRemediationRecommendations(policyID, "198.51.100.7", Credentials());
                Assert.Equal("Enabled", DeviceSetting("198.51.100.7", "DeviceAnnouncementEnable"));
                Assert.Equal("198.51.100.7", Load(tested).IPAddress);
            }

            // The remediation tasks they ran in place (parentless workers) end with their final status.
            DBSession session = new DBSession();
            try
            {
                // Lists every ApplyImmediately task in the database, including those left by
                // earlier tests, so all of them must have finished as Completed.
                List<ScheduledTask> applied = session.GetList(typeof(ScheduledTask), "TaskJob", TaskJob.ApplyImmediately).Cast<ScheduledTask>().ToList();
                Assert.NotEmpty(applied);
                Assert.All(applied, t => Assert.Equal(TaskStatus.Completed, t.Status));
            }
            finally
            {
                session.CloseSession();
            }
        }

        [Fact]
        public void UnreachableAndRejectedDevicesGetTheirStatuses()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            AddToDeviceFile("198.51.100.8");
            XDocument doc = XDocument.Load(DeviceFile);
            // Every attribute of the device's credentials element is set to "changed", so the sent
            // credentials no longer match and the device rejects them.
            foreach (XAttribute credential in doc.Root.Elements("device").Single(d => (string)d.Attribute("address") == "198.51.100.8").Element("credentials").Attributes())
            {
                credential.Value = "changed";
            }
            doc.Save(DeviceFile);
            Guid rejected = AddLicensedDevice(client, "198.51.100.8");
            // This address was never written to the device file, so nothing answers it.
            Guid unreachable = AddLicensedDevice(client, "198.51.100.9");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID, rejected, unreachable);
            using (new HoldLicences())
            {
                client.CreateTask(NewTask(TaskJob.Assess, groupID, policyID));
                // The task is not polled; the test waits on the two device outcomes instead, for
                // up to three minutes.
                Until(() => Load(unreachable).ConnectivityStatus != ConnectivityStatus.unknown && Load(rejected).AdminCredentialWorks == LSCredentialStatus.Failed);
            }

            Assert.Equal(ConnectivityStatus.communicationFailure, Load(unreachable).ConnectivityStatus);
            Assert.Equal(LSCredentialStatus.timedOut, Load(unreachable).AdminCredentialWorks);
            Assert.Equal(LSCredentialStatus.Failed, Load(rejected).AdminCredentialWorks);
            // A device that refused the credentials is not assessed, so it gets no
            // recommendations.
            Assert.Empty(client.GetRecommendationList(RecommendationFilter(rejected)));
        }

        [Fact]
        public void WithoutLicencesATaskEndsInTheLicenceErrors()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            // No file entry is written here; the task stops at the licence check before the device
            // is contacted.
            Guid device = AddLicensedDevice(client, "198.51.100.10");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID, device);
            // Set without HoldLicences, so the count stays zero while this task runs.
            BizLogicMgr.Instance.ServerConfig.NumberLicensesTotal = 0;
            ScheduledTaskVO task = WaitForEnd(client, client.CreateTask(NewTask(TaskJob.Assess, groupID, policyID)).ID);
            Assert.Equal(TaskStatus.TaskLicenseError, task.Status);
            Assert.Equal("Licensing error.", task.ErrorMessage);

            Device unlicensed = Load(device);
            // The second run has licences but no licensed device, which gives the other licence
            // error and flags the device.
            unlicensed.IsLicensed = false;
            unlicensed.Save();
            using (new HoldLicences())
            {
                task = WaitForEnd(client, client.CreateTask(NewTask(TaskJob.Assess, groupID, policyID)).ID);
            }
            Assert.Equal(TaskStatus.TaskNoLicensedDevicesFound, task.Status);
            Assert.True(Load(device).NotLicensedForAssessmentError);
        }

        [Fact]
        public void TaskOperationsKeepTheirRules()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID);
            ScheduledTaskVO task = NewTask(TaskJob.Assess, groupID, policyID);
            // A start an hour in the past is refused before the task is stored.
            task.ScheduleVO.StartTime = DateTime.Now.AddHours(-1);
            Assert.Throws<FaultException<FaultTaskTimeInPast>>(() => client.CreateTask(task));
            // An empty policy id is refused as an invalid argument.
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.CreateTask(NewTask(TaskJob.Assess, groupID, Guid.Empty)));
            // A start a day ahead keeps the scheduler from running the task during the test.
            task.ScheduleVO.StartTime = DateTime.Now.AddDays(1);
            Guid id = client.CreateTask(task).ID;
            // The same object again has the same name, so the second create fails as a duplicate.
            Assert.Throws<FaultException<FaultDuplicateName>>(() => client.CreateTask(task));
            // Filtering by the unique name must return exactly this task's row.
            Assert.Equal(id, client.GetTaskDataSet(new QueryFilterTaskVO { TaskName = task.Name }).Tables[0].Rows.Cast<DataRow>().Single()["ID"]);
            Assert.Empty(client.GetTaskDataSet(new QueryFilterTaskVO { TaskName = task.Name, TaskStateFilter = TaskStateFilter.Running }).Tables[0].Rows);
            // A range from a week ago to today at midnight returns no rows for a task that starts
            // tomorrow.
            Assert.Empty(client.GetTaskDataSet(new QueryFilterTaskVO { TaskName = task.Name, StartTime = DateTime.Today.AddDays(-7), EndTime = DateTime.Today }).Tables[0].Rows);

            client.RenameTask(task.Name + " renamed", id);
            // Fetched after the rename, so saving it keeps the new name while changing the start.
            ScheduledTaskVO saved = client.GetTask(id);
            saved.ScheduleVO.StartTime = DateTime.Today.AddDays(2);
            client.SaveTask(saved);
            Assert.Equal(task.Name + " renamed", client.GetTask(id).Name);
            Assert.Equal(DateTime.Today.AddDays(2), client.GetTask(id).ScheduleVO.StartTime);

            ScheduledTask row = (ScheduledTask)BaseDataObjects.Get(id, typeof(ScheduledTask));
            // Forcing Running straight into the row makes the rerun below refuse the task.
            row.Status = TaskStatus.Running;
            row.Save();
            Assert.Throws<FaultException<FaultTaskCannotRerun>>(() => client.RerunTask(client.GetTask(id), false));
            row = (ScheduledTask)BaseDataObjects.Get(id, typeof(ScheduledTask));
            row.Status = TaskStatus.Completed;
            row.Save();
            client.RerunTask(client.GetTask(id), false);
            // A completed task that is rerun goes back to Static.
            Assert.Equal(TaskStatus.Static, client.GetTask(id).Status);

            client.StopTask(id);
            client.DeleteTask(id);
            // Deleting marks the task Deleted, and it can still be read afterwards.
            Assert.Equal(State.Deleted, client.GetTask(id).State);
        }

        [Fact]
        public void ATaskRunsAtItsEditedStartTime()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            AddToDeviceFile("198.51.100.63");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID, AddLicensedDevice(client, "198.51.100.63"));
            ScheduledTaskVO task = NewTask(TaskJob.Assess, groupID, policyID);
            // Two hours out, so neither task runs before its start is edited below.
            task.ScheduleVO.StartTime = DateTime.Now.AddHours(2);
            Guid saved = client.CreateTask(task).ID;
            LocksmithBusinessLogic.TaskMgmt.TaskManager manager = new LocksmithBusinessLogic.TaskMgmt.TaskManager();
            // The suffix keeps the second task's name distinct, avoiding the duplicate-name fault.
            task.Name += " web";
            Guid updated = manager.Create(task, "tester", "client").ID;

            // A new name alone keeps the next run.
            ScheduledTaskVO edit = client.GetTask(saved);
            // Kept to show that saving a new name does not reschedule the task.
            DateTime later = edit.NextRunDate;
            edit.Name += " renamed";
            client.SaveTask(edit);
            Assert.Equal(later, client.GetTask(saved).NextRunDate);

            // Five seconds leaves time for both edits to be stored before the start arrives.
            DateTime start = DateTime.Now.AddSeconds(5);
            edit = client.GetTask(saved);
            edit.ScheduleVO.StartTime = start;
            client.SaveTask(edit);
            task.ScheduleVO.StartTime = start;
            manager.Update(updated, task, "tester", "client");
            using (new HoldLicences())
            {
                // Both tasks, saved through different layers, must now be due within one second of
                // the new start.
                Assert.All(new[] { saved, updated }, id => Assert.True(Math.Abs((client.GetTask(id).NextRunDate - start).TotalSeconds) < 1));
                foreach (Guid id in new[] { saved, updated })
                {
                    ScheduledTaskVO ran = WaitForEnd(client, id);
                    Assert.Equal(TaskStatus.Completed, ran.Status);
                    // The run time must fall between a second before the start and now.
                    Assert.True(ran.LastRunDate > start.AddSeconds(-1) && ran.LastRunDate < DateTime.Now);
                }
            }
        }

        [Fact]
        public void TheWebLayerTaskManagerKeepsTasks()
        {
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID);
            LocksmithBusinessLogic.TaskMgmt.TaskManager manager = new LocksmithBusinessLogic.TaskMgmt.TaskManager();
            ScheduledTaskVO task = NewTask(TaskJob.Assess, groupID, policyID);
            task.ScheduleVO.StartTime = DateTime.Now.AddDays(1);
            Guid id = manager.Create(task, "tester", "client").ID;
            // Get with no arguments lists tasks, and the new one must be among them.
            Assert.Contains(manager.Get(), t => t.ID == id);

            task.Name += " updated";
            manager.Update(id, task, "tester", "client");
            Assert.Equal(task.Name, manager.Get(id, TaskJob.Assess).Name);
            // Asking for the task under a job other than its own throws rather than returning it.
            Assert.Throws<ArgumentException>(() => manager.Get(id, TaskJob.RunPolicy));
            manager.Rename(id, task.Name + " renamed");
            Assert.Equal(Status.Success, manager.Rerun(id).Status);
            manager.Delete(new List<Guid> { id });
            // After deletion this manager's Get returns null rather than a Deleted task.
            Assert.Null(manager.Get(id, TaskJob.Assess));
        }

        [Fact]
        public void DeletingAPolicyRunsTheBackgroundTaskThatRemovesItsData()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            AddToDeviceFile("198.51.100.11");
            Guid device = AddLicensedDevice(client, "198.51.100.11");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID, device);
            using (new HoldLicences())
            {
                // The check run leaves an assessment log for this policy, which the deletion
                // should later remove.
                client.TestExecuteTaskNow(new List<Guid> { device }, policyID, TaskJob.Check);
            }
            // Each call opens and closes its own session so it reads the current state.
            Func<State> logState = () =>
            {
                DBSession session = new DBSession();
                try
                {
                    return session.GetDeviceAssessmentLogForPolicy(policyID).State;
                }
                finally
                {
                    session.CloseSession();
                }
            };
            Assert.Equal(State.Active, logState());

            BizLogicMgr.Instance.MarkPolicyForDeletion(policyID, "test", "test");
            // Waits up to three minutes for the policy state before checking the log, which should
            // also be Deleted by then.
            Until(() => ((PolicyDB)BaseDataObjects.Get(policyID, typeof(PolicyDB))).State == State.MarkedForDeletion);
            Assert.Equal(State.MarkedForDeletion, ((PolicyDB)BaseDataObjects.Get(policyID, typeof(PolicyDB))).State);
            Assert.Equal(State.Deleted, logState());
        }

        [Fact]
        public void ATaskLeftRunningIsRunAgainAtStart()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            AddToDeviceFile("198.51.100.12");
            Guid device = AddLicensedDevice(client, "198.51.100.12");
            Guid groupID, policyID;
            NewGroupAndPolicy(out groupID, out policyID, device);
            ScheduledTaskVO task = NewTask(TaskJob.Assess, groupID, policyID);
            task.ScheduleVO.StartTime = DateTime.Now.AddSeconds(3);
            Guid id = client.CreateTask(task).ID;
            // The row is forced to Running as if the service had stopped mid-run.
            ScheduledTask row = (ScheduledTask)BaseDataObjects.Get(id, typeof(ScheduledTask));
            row.Status = TaskStatus.Running;
            row.Save();
            // Waiting past the three-second start means the task is already due when the scheduler
            // starts.
            Thread.Sleep(3000);

            using (new HoldLicences())
            {
                // Init with DBInitFlag false runs the scheduler's startup, which picks up the task
                // left Running and runs it again.
                new TaskManager.ScheduleTaskManager { DBInitFlag = false }.Init();
                TaskManager.ScheduleTaskManager.SetNextEventTime(100);
                task = WaitForEnd(client, id);
            }
            Assert.Equal(TaskStatus.Completed, task.Status);
            // The rerun assessed the device against this task's policy.
            Assert.Equal(policyID, Load(device).LastAssessedPolicyId);
        }
    }
}

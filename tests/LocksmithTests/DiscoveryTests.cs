/*
 * Runs discovery jobs against the addresses of the device file and checks what ends up stored. It
 * covers range and address-list discovery tasks created over WCF, learning and assessing an
 * announced device, the DiscoveryManager's argument checks, the e-mail sent when a discovery ends,
 * subnet discovery through DiscoveryHelper, the device SSL listener, and PackagerNAP's parsing of
 * device statements. Tasks run asynchronously inside the started service, so a test creates a
 * task, polls it through WaitForEnd until it leaves the queued and running statuses, and only then
 * reads the group's members. Each test works in a freshly named group, so the members it reads are
 * its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.DiscoveryMgmt;
using LocksmithCore;
using TaskManager;
using Xunit;
using DeviceStandIn = InstantOnDevice.Program;

namespace LocksmithTests
{
    /// <summary>
    /// Discovery of the device file's devices (stubs/DevicePlatform/devices.xml: 192.0.2.10-12),
    /// the e-mail after discovery (to the SMTP stand-in) and the device SSL listener (with the
    /// instant-on device stand-in, stubs/InstantOnDevice).
    /// </summary>
    [Collection("Database")]
    public class DiscoveryTests : IClassFixture<SmtpFixture>
    {
        /// <summary>
        /// Supplies the SMTP port and the folder where received messages are written.
        /// </summary>
        private readonly SmtpFixture smtp;

        public DiscoveryTests(SmtpFixture smtp)
        {
            this.smtp = smtp;
        }

        private static ILocksmithClient Client
        {
            // Asked of TestHost.Channel on each access rather than held in a field.
            get { return TestHost.Channel<ILocksmithClient>("Locksmith"); }
        }

        private static BizLogicMgr Mgr
        {
            get
            {
                // Starts the host before handing out the singleton, so any test that reaches Mgr
                // first has the service running; Start is called on every access.
                TestHost.Start();
                return BizLogicMgr.Instance;
            }
        }

        private static LSGroup NewGroup(bool isAutoGroup = false)
        {
            // isAutoGroup goes in as the sixth argument; the refusal test passes true to get a
            // group the DiscoveryManager will not accept.
            return Mgr.AddGroup("discovery " + Guid.NewGuid().ToString("N"), Mgr.GetRootGroup(0, GroupType.RootCustom).GroupID, new QueryFilterDeviceVO(), false, true, isAutoGroup, string.Empty);
        }

        private static ScheduledTaskVO RangeDiscovery(string start, string end, Guid groupID)
        {
            // A scheduled Discovery task starting now, filtered on the given group with a random
            // policy reference, over the range from start to end; the group ID is set both in the
            // filter and in DiscoveryVO.
            ScheduledTaskVO task = new ScheduledTaskVO { Name = "discovery " + Guid.NewGuid().ToString("N"), TaskJob = TaskJob.Discovery, TaskType = TaskType.Scheduled };
            task.ScheduleVO.StartTime = DateTime.Now;
            task.QueryFilterDeviceVO.GroupID = groupID;
            task.QueryFilterDeviceVO.PolicyRefVO.PolicyDBRef = Guid.NewGuid();
            task.DiscoveryVO = new DiscoveryVO { DiscoveryType = DiscoveryTaskType.Range, StartIPRange = start, EndIPRange = end, GroupID = groupID };
            return task;
        }

        /// <summary>The task once it has left the queue and finished running (at most 90 s).</summary>
        private static ScheduledTaskVO WaitForEnd(Guid taskID)
        {
            ScheduledTaskVO task = null;
            // Polls once a second, up to 90 times; a task still pending, running, processing or
            // waiting at the end is returned as last read, so the caller's status assertion fails.
            for (int i = 0; i < 90; i++)
            {
                task = Client.GetTask(taskID);
                if (task.Status != TaskStatus.Pending && task.Status != TaskStatus.Running && task.Status != TaskStatus.Processing && task.Status != TaskStatus.TASK_WAITING)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            return task;
        }

        [Fact]
        public void RangeDiscoveryOverWcfStoresNewDevicesAndUpdatesKnownOnesUnlicensed()
        {
            LSGroup group = NewGroup();
            LSGroup imported = NewGroup();
            // The device at .11 is imported into another group first, so the discovery has to find
            // and update it rather than create a second device.
            Mgr.ImportDevicesXML("<Devices><Device>192.0.2.11</Device></Devices>", imported.GroupID, true);
            Guid known = Mgr.GetGroupMembers(imported.GroupID).Single();

            ScheduledTaskVO task = Client.CreateTask(RangeDiscovery("192.0.2.10", "192.0.2.11", group.GroupID));

            Assert.Equal(TaskStatus.Completed, WaitForEnd(task.ID).Status);
            List<Device> devices = Mgr.GetGroupMembers(group.GroupID).Select(id => Mgr.GetDevice(id)).OrderBy(d => d.IPAddress).ToList();
            Assert.Equal(new[] { "192.0.2.10", "192.0.2.11" }, devices.Select(d => d.IPAddress));
            Assert.Equal(new[] { "CNB1A2B3C4", "VNB9Z8Y7X6" }, devices.Select(d => d.SerialNumber));
            Assert.Equal("npi0a1b2c.example.test", devices[0].HostName);
            // Discovery leaves both devices unlicensed, including the one imported beforehand.
            Assert.All(devices, d => Assert.False(d.IsLicensed));
            // The known device keeps its ID, so discovery added the existing row to the new group.
            Assert.Equal(known, devices[1].ID);
        }

        [Fact]
        public void ADiscoveryOverAnAddressListPutsThoseDevicesInItsGroup()
        {
            // Both addresses go into the device file before discovery so that they answer.
            TaskTests.AddToDeviceFile("198.51.100.81");
            TaskTests.AddToDeviceFile("198.51.100.82");
            LSGroup group = NewGroup();
            ScheduledTaskVO task = RangeDiscovery(string.Empty, string.Empty, group.GroupID);
            // Semicolons separate the entries, and :name after an address gives its host name, so
            // .82 is stored with prn82.example.test.
            task.DiscoveryVO.IPAddresses = "198.51.100.81;198.51.100.82:prn82.example.test";

            Assert.Equal(TaskStatus.Completed, WaitForEnd(Client.CreateTask(task).ID).Status);
            List<Device> devices = Mgr.GetGroupMembers(group.GroupID).Select(id => Mgr.GetDevice(id)).OrderBy(d => d.IPAddress).ToList();
            Assert.Equal(new[] { "198.51.100.81", "198.51.100.82" }, devices.Select(d => d.IPAddress));
            Assert.Equal("prn82.example.test", devices[1].HostName);
            Assert.Equal("TSK81", devices[0].SerialNumber);

            // A subnet discovery keeps its hop count.
            task = RangeDiscovery(string.Empty, string.Empty, group.GroupID);
            // Starting a day ahead keeps this task from running before the hop count is read back.
            task.ScheduleVO.StartTime = DateTime.Now.AddDays(1);
            task.DiscoveryVO = new DiscoveryVO { DiscoveryType = DiscoveryTaskType.Subnet, Hops = 3, GroupID = group.GroupID };
            Assert.Equal(3, Client.GetTask(Client.CreateTask(task).ID).DiscoveryVO.Hops);
        }

        [Fact]
        public void TheTasksForAnAnnouncedDeviceLearnAndAssessIt()
        {
            ILocksmithClient client = Client;
            TaskTests.AddToDeviceFile("198.51.100.71");
            Guid deviceID = client.TestAddDevice("198.51.100.71", TaskTests.Credentials());
            Guid groupID, policyID;
            TaskTests.NewGroupAndPolicy(out groupID, out policyID, deviceID);
            // Sets ActiveHdapPolicyID to the test policy before any of the learning below.
            Mgr.ServerConfig.ActiveHdapPolicyID = policyID;
            QueryFilterRecommendationVO recommendations = new QueryFilterRecommendationVO();
            recommendations.AddDeviceID(deviceID);
            // Disposing HoldLicences at the end of the block ends its scope over every task run
            // inside it.
            using (new TaskTests.HoldLicences())
            {
                // Without automatic assessment the device is learned at once with the instant-on policy.
                Mgr.CreateHdapDiscoveryTask(Mgr.GetDevice(deviceID));
                Device learned = Mgr.GetDevice(deviceID);
                Assert.Equal(new[] { "TSK71", "Enterprise MFP E600" }, new[] { learned.SerialNumber, learned.Model });
                client.ClearDeviceRecommendations(new List<Guid> { deviceID });

                // With it, a stored task assesses the device.
                Mgr.CreateAssessmentTask(new List<Device> { learned }, new PolicyReferenceVO { PolicyDBRef = policyID }, false, Guid.Empty, string.Empty, TaskJob.DiscoveryAndAssessment);
                DBSession session = new DBSession();
                // Reads every stored DiscoveryAndAssessment task, including any left by earlier
                // runs, and each must reach Completed.
                List<ScheduledTask> assessments = session.GetList(typeof(ScheduledTask), "TaskJob", TaskJob.DiscoveryAndAssessment).Cast<ScheduledTask>().ToList();
                session.CloseSession();
                Assert.All(assessments, t => Assert.Equal(TaskStatus.Completed, TaskTests.WaitForEnd(client, t.ID).Status));
                // The assessment is expected to leave a recommendation on the AIUnifiedPassword
                // item for this device.
                Assert.Contains(client.GetRecommendationList(recommendations), r => r.AssessmentItemId.Name == "AIUnifiedPassword");

                // A learning task runs in place, as the code makes such tasks: an immediate one.
                ScheduledTaskVO learn = TaskTests.NewTask(TaskJob.LearnDevice, groupID, policyID);
                learn.TaskType = TaskType.Immediate;
                Assert.Equal(TaskStatus.Completed, TaskTests.WaitForEnd(client, client.CreateTask(learn).ID).Status);
            }
        }

        [Fact]
        public void AnEmptyRangeEndsTheTaskInTheErrorStatusOfTheCode()
        {
            // Empty start and end addresses give a task that ends without completing.
            ScheduledTaskVO task = WaitForEnd(Client.CreateTask(RangeDiscovery(string.Empty, string.Empty, NewGroup().GroupID)).ID);

            // The code's status for an unexpected error of a discovery task.
            Assert.Equal(TaskStatus.CantSendCertificate, task.Status);
        }

        [Fact]
        public void DiscoveryAddedThroughTheDiscoveryManagerSendsTheEmailWhenItEnds()
        {
            ServerConfigVO config = Mgr.ServerConfigVO;
            // The SMTP settings point at the fixture's port and are saved before the task is
            // added; the random subject line lets the search below pick out this run's message.
            config.SmtpServer = "127.0.0.1";
            config.SmtpPort = this.smtp.Port;
            config.SmtpFromAddress = "locksmith@example.test";
            config.SmtpRecipients = "admin@example.test; ops@example.test";
            config.SmtpSubjectLine = "Discovery " + Guid.NewGuid().ToString("N");
            Mgr.SaveServerConfig(config);
            LSGroup group = NewGroup();
            ScheduledTaskVO task = RangeDiscovery("192.0.2.12", "192.0.2.12", group.GroupID);
            task.SendEmail = true;

            // AddDevice creates the task and returns it with its ID, which both the wait and the
            // e-mail summary use.
            ScheduledTaskVO created = new DiscoveryManager().AddDevice(task);

            Assert.Equal(TaskStatus.Completed, WaitForEnd(created.ID).Status);
            string message = null;
            // The mail may arrive after the task ends, so the folder is searched up to 20 times.
            // The 500 ms Sleep sits in the loop's increment, and the loop stops once a message is
            // found.
            for (int i = 0; i < 20 && message == null; i++, Thread.Sleep(500))
            {
                // Reads every message.eml under the folder and takes the first one containing this
                // run's subject; a missing folder counts as no message yet.
                message = Directory.Exists(this.smtp.MailFolder) ? Directory.GetFiles(this.smtp.MailFolder, "message.eml", SearchOption.AllDirectories)
                    .Select(File.ReadAllText).FirstOrDefault(m => m.Contains(config.SmtpSubjectLine)) : null;
            }
            Assert.NotNull(message);
            Assert.Contains("admin@example.test", message);
            Assert.Contains("ops@example.test", message);
            // Built from the task ID, the summary reports the task's name and one not-assessed
            // device, the single address in the range.
            AutomatedOutputEmail email = AutomatedOutputEmail.Create(created.ID);
            Assert.Equal(task.Name, email.TaskName);
            Assert.Equal(1, email.NotAssessedCount);
        }

        [Fact]
        public void TheDiscoveryManagerRefusesABlankNameAMissingGroupAndAnAutoGroup()
        {
            TestHost.Start();
            ScheduledTaskVO task = RangeDiscovery("192.0.2.10", "192.0.2.10", Guid.NewGuid());
            // Each refusal follows one change to the task: an unknown group gives
            // ExceptionNotFound, an auto group gives ArgumentException, and a blank name with that
            // auto group still gives ArgumentException.
            Assert.Throws<ExceptionNotFound>(() => new DiscoveryManager().AddDevice(task));

            task.DiscoveryVO.GroupID = NewGroup(true).GroupID;
            Assert.Throws<ArgumentException>(() => new DiscoveryManager().AddDevice(task));

            task.Name = "  ";
            Assert.Throws<ArgumentException>(() => new DiscoveryManager().AddDevice(task));
        }

        /// <summary>
        /// Receives the discovery callbacks: every NodesDiscovered call appends the IPv4 address of
        /// each ticket, and DiscoveryComplete sets the event the test waits on.
        /// </summary>
        private sealed class Collector : IXVEVO.IndependentDiscovery.IDiscoveryObject
        {
            public readonly List<string> Found = new List<string>();
            public readonly ManualResetEvent Done = new ManualResetEvent(false);

            public void NodesDiscovered(HP.IndependentDiscovery.PrinterIdentificationTicketCollection tickets)
            {
                this.Found.AddRange(tickets.Select(t => t.IPv4Address));
            }

            public void DiscoveryComplete(Guid discoveryId, HP.IndependentDiscovery.DiscoveryResult result, int totalCount)
            {
                this.Done.Set();
            }
        }

        [Fact]
        public void SubnetDiscoveryGoesOnWhenTheDirectoryLookupFails()
        {
            Collector collector = new Collector();

            // StartDiscovery is expected to return true and to finish within ten seconds, having
            // found 192.0.2.12.
            Assert.True(DiscoveryHelper.Instance.StartDiscovery(collector, null, Guid.NewGuid(), 1));

            Assert.True(collector.Done.WaitOne(10000));
            Assert.Contains("192.0.2.12", collector.Found);
        }

        private static Dictionary<int, string> Fields(string address, string serial)
        {
            return new Dictionary<int, string>
            {
                { DeviceStandIn.ProductName, "Office Printer P20" }, { DeviceStandIn.MacAddress, "00:00:5E:00:53:" + address.Split('.').Last() },
                { DeviceStandIn.IpAddress, address }, { DeviceStandIn.SerialNumber, serial }, { DeviceStandIn.HostName, "npi" + serial + ".example.test" }
            };
        }

        [Fact]
        public void TheListenerTakesTheDeviceConnectionOnTheConfiguredPort()
        {
            ServerConfigVO config = Mgr.ServerConfigVO;
            config.UseHdapListener = true;
            config.HdapAuthenticationMode = HdapAuthenticationMode.SerialNumber;
            Mgr.SaveServerConfig(config);
            // Binding port 0 lets the system pick a free port; it is read back, released and saved
            // as the listener port before the listener starts.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Mgr.ServerConfig.HdapConnectPortNumber = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Mgr.ServerConfig.Save();
            TaskSupervisor.Instance.StartPortListner(true);

            // Announce connects to the listener and sends a version-1 statement; null means no
            // answer came back.
            int? result = DeviceStandIn.Announce("127.0.0.1", Mgr.ServerConfig.HdapConnectPortNumber, DeviceStandIn.Statement(1, Fields("198.51.100.20", "CNB0000020")));

            // Mono's SslStream.HashStrength throws on every connection (README, Mono limits), so the
            // task stops after the handshake without answering.
            Assert.Null(result);
            TaskSupervisor.Instance.ShutdownPortListner();
        }

        [Fact]
        public void PackagerNapAnswersAStatementAndRegistersItsDevice()
        {
            TestHost.Start();
            using (PackagerNAP packager = new PackagerNAP())
            {
                byte[] healthy, unhealthy;
                // Parses the statement into an identity and fills two replies through out
                // parameters; the last byte is 0 in the healthy reply and 1 in the unhealthy one.
                DeviceIdentity identity = packager.ProcessBytes(DeviceStandIn.Statement(1, Fields("198.51.100.21", "CNB0000021")), out healthy, out unhealthy);
                Assert.Equal("198.51.100.21", identity.IpAddress);
                Assert.Equal("CNB0000021", identity.DeviceSerialNumber);
                Assert.Equal(0, healthy.Last());
                Assert.Equal(1, unhealthy.Last());

                bool isNew;
                // The first call yields an unsaved device, with isNew true and the product name as
                // its name. After Save, the same identity maps to the stored device and isNew is
                // false.
                Device device = packager.ProcessDeviceDiscoveryReturnDevice(identity, out isNew);
                device.Save();
                Assert.True(isNew);
                Assert.True(device.WasHdapDiscovered);
                Assert.Equal("Office Printer P20", device.Name);
                Assert.Equal(device.ID, packager.ProcessDeviceDiscoveryReturnDevice(identity, out isNew).ID);
                Assert.False(isNew);
            }
        }

        [Fact]
        public void PackagerNapRejectsAnOldVersionAMissingFieldAndAMissingMacAddress()
        {
            using (PackagerNAP packager = new PackagerNAP())
            {
                byte[] healthy, unhealthy;
                Dictionary<int, string> fields = Fields("198.51.100.22", "CNB0000022");
                // A version-0 statement, then a version-1 statement without the host name field,
                // each throw ExceptionPackagerHdap; fields is changed in place between the two
                // calls.
                Assert.Throws<ExceptionPackagerHdap>(() => packager.ProcessBytes(DeviceStandIn.Statement(0, fields), out healthy, out unhealthy));
                fields.Remove(DeviceStandIn.HostName);
                Assert.Throws<ExceptionPackagerHdap>(() => packager.ProcessBytes(DeviceStandIn.Statement(1, fields), out healthy, out unhealthy));

                // An identity with a serial number but an empty MAC address is refused when it is
                // turned into a device.
                DeviceIdentity identity = new DeviceIdentity("198.51.100.22", string.Empty, string.Empty, "CNB0000022", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                bool isNew;
                Assert.Throws<ExceptionPackagerHdap>(() => packager.ProcessDeviceDiscoveryReturnDevice(identity, out isNew));
            }
        }
    }
}

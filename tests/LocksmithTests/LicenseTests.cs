/*
 * Runs the licence jobs and the LocksmithService operations through the in-process hosts.
 * IServiceClient is a client-side contract that names the service's contract, so a channel can
 * reach LocksmithService directly. Call attaches the AccessToken and ClientId SOAP headers the
 * service checks, and SetLicenceStatus writes licence fields into the server config before a test.
 * Every licence request is refused, so the tests assert how the code records that: an Error
 * connection status, zero licences and unlicensed devices. Tasks made for a test are either
 * scheduled a day ahead or expected to end in the licence error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.LicenseMgmt;
using LocksmithBusinessLogic.SystemMgmt;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// The licence jobs and the LocksmithService operations through the service hosts. The
    /// licence server stand-in refuses every request, so each licence job ends in the code's own
    /// answer to that refusal.
    /// </summary>
    [Collection("Database")]
    public class LicenseTests
    {
        /// <summary>
        /// Name and Namespace have to match the service contract for calls to reach its operations;
        /// the FaultContract lists let typed faults arrive as FaultException of that type.
        /// </summary>
        [ServiceContract(Name = "ILocksmithService", Namespace = "http://tempuri.org/")]
        public interface IServiceClient
        {
            [OperationContract]
            [FaultContract(typeof(FaultPermissionDenied))]
            [FaultContract(typeof(FaultInvalidArgument))]
            [FaultContract(typeof(Exception))]
            void DeleteTasks(List<Guid> taskIds);

            [OperationContract]
            [FaultContract(typeof(FaultPermissionDenied))]
            [FaultContract(typeof(Exception))]
            LicenseDetails GetLicenseDetails();

            [OperationContract]
            [FaultContract(typeof(FaultPermissionDenied))]
            [FaultContract(typeof(FaultInvalidArgument))]
            [FaultContract(typeof(Exception))]
            bool AddLicense(LicenseFileData licenseFileData);

            [OperationContract]
            [FaultContract(typeof(FaultPermissionDenied))]
            [FaultContract(typeof(Exception))]
            [FaultContract(typeof(FaultInvalidArgument))]
            [FaultContract(typeof(FaultNotFound))]
            void UpdateInstantOnSettings(Guid id, InstantOnSettings instantOnSettings);

            [OperationContract]
            [FaultContract(typeof(FaultPermissionDenied))]
            [FaultContract(typeof(FaultInvalidArgument))]
            [FaultContract(typeof(Exception))]
            AssignLicenseResultsVO AssignLicenses(List<Guid> deviceIds);

            [OperationContract]
            [FaultContract(typeof(FaultPermissionDenied))]
            [FaultContract(typeof(FaultNotFound))]
            [FaultContract(typeof(Exception))]
            bool DeallocateLicensesFromUnsupportedDevices(Guid groupId);
        }

        private static BizLogicMgr Mgr
        {
            get
            {
                // Brings the host up before the singleton is used.
                TestHost.Start();
                return BizLogicMgr.Instance;
            }
        }

        /// <summary>
        /// Calls LocksmithService with the SOAP headers a caller names itself by: AccessToken (the
        /// user name encrypted as the README says) and ClientId; a null value leaves its header out.
        /// </summary>
        private static T Call<T>(string accessToken, string clientId, Func<IServiceClient, T> call)
        {
            // Each call opens a new channel, and OperationContextScope makes the headers added
            // below apply to this call only.
            IServiceClient client = TestHost.Channel<IServiceClient>("LocksmithService");
            using (new OperationContextScope((IContextChannel)client))
            {
                if (accessToken != null)
                {
                    // Headers go out with an empty namespace.
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("AccessToken", string.Empty, accessToken));
                }
                if (clientId != null)
                {
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("ClientId", string.Empty, clientId));
                }
                return call(client);
            }
        }

        private static T Call<T>(Func<IServiceClient, T> call)
        {
            // The default caller: the admin user name encrypted with the static keys, and a fixed
            // client id.
            return Call(DataProtection.Encrypt("admin", DataKeys.StaticPassPhrase, DataKeys.StaticSaltValue), "client-1", call);
        }

        private static Device NewDevice(string ipAddress, bool managed)
        {
            // The model is marked unsupported; managed is up to the caller so a test can make an
            // unsupported managed device.
            Device device = new Device { Name = "printer", IsManaged = managed, ModelIsSupported = LSSupportedStatus.NotSupported };
            device.AddOrMergeConnection(new Connection(string.Empty, ipAddress, string.Empty), false, false, true);
            device.Save();
            return device;
        }

        private static void SetLicenceStatus(LicenseServerConnectionStatus status, int total, string session)
        {
            // Reads the server config, sets the connection status, licence total and session, and
            // saves it so the next licence job starts from these values.
            ServerConfigVO vo = Mgr.ServerConfigVO;
            vo.LicenseServerConnectionStatus = status;
            vo.NumberLicensesTotal = total;
            vo.LicenseSession = session;
            Mgr.SaveServerConfig(vo);
        }

        [Fact]
        public void LocksmithLicenceOperationsEndInTheRefusal()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            // Starting from Ok with a session lets the refusal be seen flipping the status to
            // Error.
            SetLicenceStatus(LicenseServerConnectionStatus.Ok, 0, "session-1");

            // Adding a licence file returns false and leaves the connection status at Error.
            Assert.False(client.AddLicenseFile(new byte[] { 1, 2, 3 }, "site.lic"));
            Assert.Equal(LicenseServerConnectionStatus.Error, Mgr.ServerConfig.LicenseServerConnectionStatus);
            Assert.False(client.TestLicenseServer());
            Assert.False(client.IsLicenseCMPS());
            // Resetting the licence context clears the session to an empty string.
            client.ResetLicenseContext();
            Assert.Equal(string.Empty, Mgr.ServerConfig.LicenseSession);

            Device device = NewDevice("10.40.0.1", false);
            QueryFilterDeviceVO filter = new QueryFilterDeviceVO();
            filter.AddDeviceID(device.ID);
            // One device requested, none licensed, one licence missing.
            AssignLicenseResultsVO results = client.AssignLicenses(filter);
            Assert.Equal(new[] { 1, 0, 1 }, new[] { results.NumberDevicesRequested, results.NumberDevicesLicensed, results.NumberLicensesMissing });
            Assert.False(Mgr.GetDevice(device.ID).IsLicensed);

            // Empty file bytes and a null filter are argument faults.
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.AddLicenseFile(new byte[0], "site.lic"));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.AssignLicenses(null));
        }

        [Fact]
        public void LocksmithServiceRefusesACallerWithoutValidHeaders()
        {
            // No headers at all, or a token that does not decrypt, is refused with permission
            // denied.
            Assert.Throws<FaultException<FaultPermissionDenied>>(() => Call(null, null, s => s.GetLicenseDetails()));
            Assert.Throws<FaultException<FaultPermissionDenied>>(() => Call("not a token", "client-1", s => s.GetLicenseDetails()));
            // UpdateInstantOnSettings also needs the ClientId header.
            string token = DataProtection.Encrypt("admin", DataKeys.StaticPassPhrase, DataKeys.StaticSaltValue);
            Assert.Throws<FaultException<FaultPermissionDenied>>(() => Call(token, null, s =>
            {
                s.UpdateInstantOnSettings(Mgr.ServerConfig.ID, new InstantOnSettings { EnableInstantOn = false });
                return 0;
            }));
        }

        [Fact]
        public void LocksmithServiceLicenceOperationsReportTheRefusal()
        {
            // A total of seven is set so the details can show it dropping to zero once the request
            // is refused.
            SetLicenceStatus(LicenseServerConnectionStatus.Ok, 7, string.Empty);
            Assert.False(Call(s => s.AddLicense(new LicenseFileData { LicenseData = "FEATURE IPSC_DEVICES 2.0" })));
            LicenseDetails details = Call(s => s.GetLicenseDetails());
            Assert.Equal(new object[] { LicenseServerConnectionStatus.Error, 0, LicenseType.AllSecuritySettings }, new object[] { details.LicenseServerConnectionStatus, details.TotalLicenses, details.LicenseType });

            Device device = NewDevice("10.40.0.2", false);
            AssignLicenseResultsVO results = Call(s => s.AssignLicenses(new List<Guid> { device.ID }));
            Assert.Equal(new[] { 1, 0, 1 }, new[] { results.NumberDevicesRequested, results.NumberDevicesLicensed, results.NumberLicensesMissing });

            // The licence server does not take back the licence of an unsupported managed device.
            Device unsupported = NewDevice("10.40.0.3", true);
            // Deallocation returns false and the unsupported device stays managed.
            Assert.False(Call(s => s.DeallocateLicensesFromUnsupportedDevices(Mgr.GetRootGroup(0, GroupType.Device).GroupID)));
            Assert.True(Mgr.GetDevice(unsupported.ID).IsManaged);

            // A blank licence text, a null device list and an unknown group id are each refused
            // with their own fault.
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => Call(s => s.AddLicense(new LicenseFileData { LicenseData = " " })));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => Call(s => s.AssignLicenses(null)));
            Assert.Throws<FaultException<FaultNotFound>>(() => Call(s => s.DeallocateLicensesFromUnsupportedDevices(Guid.NewGuid())));
        }

        [Fact]
        public void DeleteTasksDeletesTheKnownTasks()
        {
            // The task runs once, a day ahead, so the scheduler does not start it during the test.
            ScheduledTaskVO vo = new ScheduledTaskVO { Name = "delete " + Guid.NewGuid().ToString("N"), TaskJob = TaskJob.Assess, TaskType = TaskType.Scheduled };
            vo.ScheduleVO.StartTime = DateTime.Now.AddDays(1);
            vo.ScheduleVO.RepeatCycle = RepeatCycle.Once;
            ScheduledTaskVO task = Mgr.CreateTask(vo, true, true, false);

            // The unknown id in the list is passed over; the known task is marked Deleted and can
            // still be loaded.
            Call(s => { s.DeleteTasks(new List<Guid> { Guid.NewGuid(), task.ID }); return 0; });
            Assert.Equal(State.Deleted, ((ScheduledTask)BaseDataObjects.Get(task.ID, typeof(ScheduledTask))).State);
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => Call(s => { s.DeleteTasks(null); return 0; }));
        }

        [Fact]
        public void UpdateInstantOnSettingsChecksAndSavesTheSettings()
        {
            Guid id = Mgr.ServerConfig.ID;
            // Each update goes through the service with the default headers.
            Action<InstantOnSettings> update = settings => Call(s => { s.UpdateInstantOnSettings(id, settings); return 0; });

            update(new InstantOnSettings { EnableInstantOn = true, AuthenticationMode = HdapAuthenticationMode.Certificate, CertificateThumbprint = "AB12" });
            // Blanks around serial numbers are trimmed on save, and the thumbprint from the
            // earlier certificate update is kept.
            update(new InstantOnSettings { EnableInstantOn = true, AuthenticationMode = HdapAuthenticationMode.SerialNumber, UseDeviceSerialNumberList = true, DeviceSerialNumbers = new List<string> { "SN1", " SN2" } });
            InstantOnSettings saved = new InstantOnSettingsManager().GetInstantOnSettings().Single();
            Assert.Equal(new object[] { true, HdapAuthenticationMode.SerialNumber, "AB12", true }, new object[] { saved.EnableInstantOn, saved.AuthenticationMode, saved.CertificateThumbprint, saved.UseDeviceSerialNumberList });
            Assert.Equal(new[] { "SN1", "SN2" }, saved.DeviceSerialNumbers);

            // Disabling keeps the other settings.
            update(new InstantOnSettings { EnableInstantOn = false, AuthenticationMode = HdapAuthenticationMode.Certificate });
            saved = new InstantOnSettingsManager().GetInstantOnSettings().Single();
            Assert.Equal(new object[] { false, HdapAuthenticationMode.SerialNumber }, new object[] { saved.EnableInstantOn, saved.AuthenticationMode });

            // A policy created with false here is refused below as the instant-on policy, while
            // one created with true is taken.
            PolicyVO notReady = Mgr.CreatePolicy("instant " + Guid.NewGuid().ToString("N"), "PolicySetHPDemo", false, "test", "test");
            // Refused: certificate mode with no thumbprint in the request, an undefined mode, a
            // serial list with no serials, an unknown policy id, and the policy created with
            // false.
            foreach (InstantOnSettings invalid in new[]
            {
                new InstantOnSettings { EnableInstantOn = true, AuthenticationMode = HdapAuthenticationMode.Certificate },
                new InstantOnSettings { EnableInstantOn = true, AuthenticationMode = HdapAuthenticationMode.AuthenticationUndefined },
                new InstantOnSettings { EnableInstantOn = true, AuthenticationMode = HdapAuthenticationMode.SerialNumber, UseDeviceSerialNumberList = true },
                new InstantOnSettings { EnableInstantOn = true, AuthenticationMode = HdapAuthenticationMode.SerialNumber, EnableAutomaticRemediation = true, PolicyId = Guid.NewGuid() },
                new InstantOnSettings { EnableInstantOn = true, AuthenticationMode = HdapAuthenticationMode.SerialNumber, EnableAutomaticRemediation = true, PolicyId = notReady.PolicyMetaDataVO.ID }
            })
            {
                Assert.Throws<FaultException<FaultInvalidArgument>>(() => update(invalid));
            }
            // The refused updates leave instant-on disabled.
            Assert.False(new InstantOnSettingsManager().GetInstantOnSettings().Single().EnableInstantOn);
            // A valid policy becomes the instant-on policy.
            PolicyVO valid = Mgr.CreatePolicy("instant " + Guid.NewGuid().ToString("N"), "PolicySetHPDemo", true, "test", "test");
            update(new InstantOnSettings { EnableInstantOn = true, AuthenticationMode = HdapAuthenticationMode.SerialNumber, EnableAutomaticRemediation = true, PolicyId = valid.PolicyMetaDataVO.ID });
            // Accepting the policy also records it as the active policy id in the server config.
            Assert.Equal(valid.PolicyMetaDataVO.ID, Mgr.ServerConfigVO.ActiveHdapPolicyID);
            // Turned off again so the next update starts from disabled.
            update(new InstantOnSettings { EnableInstantOn = false });
            // Settings without the instant-on flag leave the listener setting as it is.
            update(new InstantOnSettings { AuthenticationMode = HdapAuthenticationMode.Certificate });
            Assert.False(new InstantOnSettingsManager().GetInstantOnSettings().Single().EnableInstantOn);
            // An unknown settings id faults with FaultNotFound.
            Assert.Throws<FaultException<FaultNotFound>>(() => Call(s => { s.UpdateInstantOnSettings(Guid.NewGuid(), new InstantOnSettings { EnableInstantOn = false }); return 0; }));
        }

        [Fact]
        public void TheHeartbeatRecordsTheRefusedConnection()
        {
            // A nonzero total and a session are set so the heartbeat's reset of the total to zero
            // can be seen.
            SetLicenceStatus(LicenseServerConnectionStatus.Ok, 5, "session-2");

            // While the connection is down the licence task manager's timer runs a heartbeat
            // every five seconds.
            for (int i = 0; i < 30 && Mgr.ServerConfig.NumberLicensesTotal != 0; i++)
            {
                // The loop waits up to about fifteen seconds, three heartbeat periods, for the
                // total to drop to zero.
                Thread.Sleep(500);
            }
            Assert.Equal(LicenseServerConnectionStatus.Error, Mgr.ServerConfig.LicenseServerConnectionStatus);
            Assert.Equal(0, Mgr.ServerConfig.NumberLicensesTotal);
            // The licence manager's own connection flag agrees with the stored status.
            Assert.False(TaskManager.LicenseMgr.LicenseConnectionOk);
        }

        [Fact]
        public void ATaskNeedingMoreLicencesThanTheConfigHoldsEndsInTheLicenceError()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            // The device and policy are made before the status is set to Error with zero licences.
            Guid device = Mgr.TestAddDevice("10.40.1.1", new CredentialsSetRequestVO());
            PolicyVO policy = Mgr.CreatePolicy("licence " + Guid.NewGuid().ToString("N"), "PolicySetHPDemo", true, "test", "test");
            SetLicenceStatus(LicenseServerConnectionStatus.Error, 0, string.Empty);

            ScheduledTaskVO vo = new ScheduledTaskVO { Name = "licence " + Guid.NewGuid().ToString("N"), TaskJob = TaskJob.Assess, TaskType = TaskType.Scheduled };
            // A start time of now lets the scheduler take the task up without delay.
            vo.ScheduleVO.StartTime = DateTime.Now;
            vo.QueryFilterDeviceVO.PolicyRefVO.PolicyDBRef = policy.PolicyMetaDataVO.ID;
            vo.QueryFilterDeviceVO.AddDeviceID(device);
            Guid id = client.CreateTask(vo).ID;

            ScheduledTaskVO task = client.GetTask(id);
            // Polls for up to thirty seconds until the task ends in TaskLicenseError, since its
            // one device needs more than the zero licences the config holds.
            for (int i = 0; i < 60 && task.Status != TaskStatus.TaskLicenseError; i++)
            {
                Thread.Sleep(500);
                task = client.GetTask(id);
            }
            Assert.Equal(TaskStatus.TaskLicenseError, task.Status);
        }
    }
}

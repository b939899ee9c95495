using System;
using System.Collections.Generic;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithCore;
using Xunit;
using static LocksmithTests.TestHost;

namespace LocksmithTests
{
    /// <summary>
    /// One rule of each group of BizLogicMgr operations the jobs rest on, against the SQL Server
    /// stand-in; the manager is started once with Init as the service starts it.
    /// </summary>
    [Collection("Database")]
    public class BizLogicMgrTests
    {
        private static BizLogicMgr Mgr
        {
            get { return TestHost.InitializedManager; }
        }

        private static Device NewDevice(string ipAddress)
        {
            Device device = new Device { Name = "printer" };
            device.AddOrMergeConnection(new Connection(string.Empty, ipAddress, string.Empty), false, false, true);
            device.Save();
            return device;
        }

        [Fact]
        public void InitLoadsTheServerConfigAndMakesTheBuiltInRoles()
        {
            Assert.True(Mgr.ServerConfigSuccessfullyInitialized);
            Assert.False(Mgr.HasCriticalDBError);
            Assert.Contains(Mgr.GetListUserRoles(), r => r.Name == "Administrator");
            Assert.NotEmpty(Mgr.getPermissions("Guest"));
            Assert.Empty(Mgr.getPermissions(Unique("nobody")));
        }

        [Fact]
        public void SaveServerConfigWritesTheCachedConfig()
        {
            ServerConfigVO vo = Mgr.ServerConfigVO;
            vo.SmtpServer = Unique("mail");
            Mgr.SaveServerConfig(vo);

            Assert.Equal(vo.SmtpServer, Mgr.ServerConfig.SmtpServer);
            DBSession session = new DBSession();
            try
            {
                Assert.Equal(vo.SmtpServer, ((ServerConfig)session.Get(typeof(ServerConfig), "State", State.Active)).SmtpServer);
            }
            finally
            {
                session.CloseSession();
            }
            vo.ID = Guid.NewGuid();
            Assert.Throws<ExceptionNotFound>(() => Mgr.SaveServerConfig(vo));
        }

        [Fact]
        public void DevicesAreCreatedSavedAndMarkedForDeletion()
        {
            Guid id = Mgr.TestAddDevice("10.20.0.1", new CredentialsSetRequestVO());
            Assert.Equal(id, Mgr.GetDeviceVO(id).ID);
            Assert.Null(Mgr.GetDevice(Guid.NewGuid()));
            Assert.Throws<ExceptionNotFound>(() => Mgr.GetDeviceVO(Guid.NewGuid()));

            DeviceVO vo = Mgr.GetDeviceVO(id);
            vo.CredentialsVO.SnmpV1GetCommunityName = "secret";
            vo.CredentialsVO.FlagSnmpV1GetCommunityNameSet = true;
            Mgr.SaveDevice(vo);
            Assert.Equal("secret", Mgr.GetDeviceVO(id).CredentialsVO.SnmpV1GetCommunityName);

            Mgr.DeleteDevices(new List<Guid> { id });
            Assert.Equal(State.MarkedForDeletion, Mgr.GetDevice(id).State);
        }

        [Fact]
        public void ImportedDevicesAreAddedToTheGroup()
        {
            LSGroup group = Mgr.AddGroup(Unique("import"), Mgr.GetRootGroup(0, GroupType.RootCustom).GroupID, new QueryFilterDeviceVO(), false, true, false, string.Empty);
            string entries = "<Devices><Device>10.20.1.1</Device><Device> </Device></Devices>";

            DeviceImportResultsVO results = Mgr.ImportDevicesXML(entries, group.GroupID, true);
            Assert.Equal(1, results.NumberDevicesCreated);
            Assert.Single(results.FailedEntries);
            Assert.Single(Mgr.GetGroupMembers(group.GroupID));

            Assert.Equal(1, Mgr.ImportDevicesXML(entries, group.GroupID, true).NumberDevicesFound);
            Assert.Throws<ArgumentException>(() => Mgr.ImportDevicesXML("<Devices>", group.GroupID, true));
        }

        [Fact]
        public void TasksAreCreatedOnceByNameAndSaved()
        {
            ScheduledTaskVO vo = new ScheduledTaskVO { Name = Unique("task"), TaskJob = TaskJob.JOB_SCHEDULED_ASSESSMENT, TaskType = TaskType.Scheduled };
            vo.ScheduleVO.StartTime = DateTime.Now.AddDays(1);
            vo.ScheduleVO.RepeatCycle = RepeatCycle.Once;

            ScheduledTaskVO created = Mgr.CreateTask(vo, true, true, false);
            ScheduledTaskVO loaded = Mgr.GetTaskVO(created.ID, true);
            Assert.Equal(vo.Name, loaded.Name);
            Assert.Equal(TaskStatus.Pending, loaded.Status);
            Assert.Throws<ExceptionDuplicateName>(() => Mgr.CreateTask(vo, true, true, false));

            loaded.Name = Unique("renamed");
            Mgr.SaveTask(loaded, true);
            Assert.Equal(loaded.Name, Mgr.GetTaskVO(created.ID, true).Name);
            Assert.Throws<ExceptionNotFound>(() => Mgr.DeleteTask(Guid.NewGuid()));
        }

        [Fact]
        public void DeviceFiltersAndRolesKeepTheirNamesUnique()
        {
            string filterName = Unique("filter");
            QueryFilterDeviceVO filter = Mgr.CreateDeviceFilter(filterName);
            Assert.Contains(Mgr.GetListDeviceFilter(), f => f.ID == filter.ID && f.QueryName == filterName);
            Assert.Throws<ExceptionDuplicateName>(() => Mgr.CreateDeviceFilter(filterName));
            Mgr.DeleteDeviceFilter(filter.ID);
            Assert.DoesNotContain(Mgr.GetListDeviceFilter(), f => f.ID == filter.ID);

            RoleVO role = Mgr.CreateUserRole(Unique("role"));
            Assert.Throws<ExceptionDuplicateName>(() => Mgr.CreateUserRole(role.Name));
            role.Name = Unique("renamed role");
            Assert.Equal(role.Name, Mgr.SaveUserRole(role).Name);
            Mgr.DeleteUserRole(role.ID);
            Assert.Throws<ExceptionNotFound>(() => Mgr.GetUserRole(role.ID));
        }

        [Fact]
        public void RevokedTokensNoLongerValidate()
        {
            TokenDetailsVO token = new TokenDetailsVO { Token = Unique("hash"), TokenType = "Bearer", TokenUsageType = "Web", State = State.ENABLED };
            Assert.True(Mgr.StoreTokenDetails(token));
            Assert.NotNull(Mgr.GetTokenDetails(token.Token, "Bearer", "Web", State.ENABLED));

            Assert.True(Mgr.RevokeToken(token));
            Assert.Null(Mgr.GetTokenDetails(token.Token, "Bearer", "Web", State.ENABLED));
            Assert.False(Mgr.RevokeToken(token));
        }

        [Fact]
        public void TheTimeFormatComesFromTheUsersPreferences()
        {
            string name = Unique("user");
            Assert.Equal(PreferenceValue.TwelveHour, Mgr.GetUserTimeFormat(name));

            DataObjects.User user = Mgr.CreateUser(name);
            UserPreferencesVO preferences = new UserPreferencesVO { Preferences = new Dictionary<PreferenceName, PreferenceValue> { { PreferenceName.TimeFormat, PreferenceValue.TwentyFourHour } } };
            Mgr.CreateUserPreferences(preferences, user);
            Assert.Equal(PreferenceValue.TwentyFourHour, Mgr.GetUserTimeFormat(name.ToUpper()));

            preferences.User_Ref = Mgr.GetUserId(name);
            preferences.Preferences[PreferenceName.TimeFormat] = PreferenceValue.TwelveHour;
            Mgr.UpdateUserPreferences(preferences);
            Assert.Equal(PreferenceValue.TwelveHour, Mgr.GetUserTimeFormat(name));
        }

        [Fact]
        public void UnlicensedDevicesStayUnlicensedWhenTheLicenceServerRefuses()
        {
            Device device = NewDevice("10.20.2.1");
            // The device searches need an assessment filter; a new device is not assessed.
            QueryFilterDeviceVO filterVO = new QueryFilterDeviceVO { NotAssessed = true };
            filterVO.AddDeviceID(device.ID);

            AssignLicenseResultsVO results = Mgr.AssignLicenses(filterVO);
            Assert.Equal(1, results.NumberDevicesRequested);
            Assert.Equal(0, results.NumberDevicesLicensed);
            Assert.False(Mgr.GetDevice(device.ID).IsLicensed);
            Assert.False(Mgr.TestLicenseServer());

            IList<DeviceSummary> missing;
            Assert.Empty(Mgr.GetDeviceSummaryList(new QueryFilterDevice(filterVO), true, out missing));
            Assert.Equal(device.ID, Assert.Single(missing).ID);
            Assert.Equal("10.20.2.1", Assert.Single(Mgr.GetDeviceSummaryList(new QueryFilterDevice(filterVO), false, out missing)).IPAddress);
        }

        [Fact]
        public void ReleasePolicyLockClearsTheUsersLock()
        {
            PolicyVO policy = Mgr.CreatePolicy(Unique("policy"), "set", false, "bob", "client-1");
            Assert.Equal("bob", ((PolicyDB)BaseDataObjects.Get(policy.PolicyMetaDataVO.ID, typeof(PolicyDB))).LockedBy);

            Mgr.ReleasePolicyLock(policy.PolicyMetaDataVO.ID, "bob", "client-1");
            Assert.Equal(string.Empty, ((PolicyDB)BaseDataObjects.Get(policy.PolicyMetaDataVO.ID, typeof(PolicyDB))).LockedBy);
            Assert.Throws<ExceptionNotFound>(() => Mgr.ReleasePolicyLock(Guid.NewGuid(), "bob", "client-1"));
        }
    }
}

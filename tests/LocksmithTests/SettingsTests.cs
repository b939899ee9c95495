/*
 * Each test drives the service through the WCF channel from TestHost or through a business-logic
 * manager, then reads the result back through the same path. Every test class in the "Database"
 * collection shares one database from SqlServerFixture, so names that must not collide get a
 * random suffix from Unique. The maintenance test sets WhenDeleted directly in SQL and fires the
 * maintenance timer by reflection instead of waiting for its schedule. It then polls until the
 * expected rows change.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.Authentication;
using LocksmithBusinessLogic.SystemMgmt;
using LocksmithCore;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// Roles, tokens, user preferences, server and system settings and the nightly maintenance,
    /// through the service host and the managers a web layer calls.
    /// </summary>
    [Collection("Database")]
    public class SettingsTests : IClassFixture<SmtpFixture>
    {
        /// <summary>
        /// The class fixture is built once for all tests in this class; it supplies the SMTP
        /// server's port and the folder where it writes received mail.
        /// </summary>
        private readonly SmtpFixture smtp;

        public SettingsTests(SmtpFixture smtp)
        {
            this.smtp = smtp;
        }

        /// <summary>
        /// Reading this property asks TestHost for an ILocksmithClient channel on the "Locksmith"
        /// endpoint.
        /// </summary>
        private static ILocksmithClient Client
        {
            get { return TestHost.Channel<ILocksmithClient>("Locksmith"); }
        }

        private static string Unique(string name)
        {
            // Appends a space and the first 8 hex digits of a new GUID, e.g. "role 1a2b3c4d", so
            // repeated runs against the shared database do not trip duplicate-name checks.
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Counts rows of the mapped type whose column equals the value; the session is closed in
        /// finally even when GetCount throws.
        /// </summary>
        private static int Count(Type type, string column, object value)
        {
            DBSession session = new DBSession();
            try
            {
                return session.GetCount(type, column, value);
            }
            finally
            {
                session.CloseSession();
            }
        }

        /// <summary>
        /// Backdates a row's WhenDeleted with a direct SQL update so the maintenance run treats it
        /// as deleted before today; the table name is spliced into the text, while the time and id
        /// are parameters.
        /// </summary>
        private static void SetWhenDeleted(string table, Guid id, DateTime whenDeleted)
        {
            using (SqlConnection connection = new SqlConnection(DataConstants.DBConnectionString))
            {
                connection.Open();
                SqlCommand command = new SqlCommand("UPDATE dbo." + table + " SET WhenDeleted = @when WHERE ID = @id", connection);
                command.Parameters.AddWithValue("@when", whenDeleted);
                command.Parameters.AddWithValue("@id", id);
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void RolesAreListedCreatedSavedAndDeletedOverWcf()
        {
            ILocksmithClient client = Client;
            // Subset checks the second set against the first, so this passes when both
            // Administrator and Guest are among the listed roles, whatever other roles exist.
            Assert.Subset(new HashSet<string>(client.GetListUserRoles().Select(r => r.Name)), new HashSet<string> { "Administrator", "Guest" });

            RoleVO role = client.CreateUserRole(Unique("role"));
            Assert.Equal(role.Name, client.GetUserRole(role.ID).Name);
            role.Name = Unique("renamed");
            Assert.Equal(role.Name, client.SaveUserRole(role).Name);
            client.DeleteUserRole(role.ID);
            Assert.Throws<FaultException<FaultNotFound>>(() => client.GetUserRole(role.ID));
            // Deleting a role that is not there is not reported.
            client.DeleteUserRole(role.ID);

            // Running the default-role setup again must not add a second Administrator; Single
            // fails on zero or several matches.
            new UserRoleManager().CreateUserRoles();
            Assert.Single(client.GetListUserRoles(), r => r.Name == "Administrator");

            Assert.Throws<FaultException<FaultDuplicateName>>(() => client.CreateUserRole("Guest"));
            // Renaming the existing Administrator role to "Guest" is rejected as a duplicate, just
            // as creating a second "Guest" is.
            Assert.Throws<FaultException<FaultDuplicateName>>(() => client.SaveUserRole(new RoleVO { ID = client.GetListUserRoles().First(r => r.Name == "Administrator").ID, Name = "Guest" }));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.CreateUserRole(string.Empty));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.CreateUserRole(null));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.GetUserRole(Guid.Empty));
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.DeleteUserRole(Guid.Empty));
            // A role with a random ID and a fresh name fails as not found, so the service does not
            // insert a role through the save call.
            Assert.Throws<FaultException<FaultNotFound>>(() => client.SaveUserRole(new RoleVO { ID = Guid.NewGuid(), Name = Unique("role") }));
        }

        [Fact]
        public void TokensValidateUntilRevoked()
        {
            TokenManager tokens = new TokenManager();
            // A factory, so each call gets a new object with the same token, type and usage.
            Func<TokenDetailsVO> token = () => new TokenDetailsVO { Token = "raw-token-1", TokenType = "Bearer", TokenUsageType = "Web" };
            Assert.True(tokens.StoreToken(token()));

            Assert.True(tokens.IsTokenValid(token()));
            // Same raw token with a different TokenType is not valid: the type is part of the
            // match.
            Assert.False(tokens.IsTokenValid(new TokenDetailsVO { Token = "raw-token-1", TokenType = "Basic", TokenUsageType = "Web" }));
            Assert.True(tokens.RevokeToken(token()));
            Assert.False(tokens.IsTokenValid(token()));
            // Revoking an already revoked token returns false rather than throwing.
            Assert.False(tokens.RevokeToken(token()));
        }

        [Fact]
        public void UserPreferencesAreReadByUserName()
        {
            LocksmithBusinessLogic.UserMgmt.User user = new LocksmithBusinessLogic.UserMgmt.User();
            string name = Unique("user");
            // A user name with no stored preferences yields an empty dictionary, not null or an
            // exception.
            Assert.Empty(user.GetPreferences(name).Preferences);

            user.CreatePreferences(name, new UserPreferencesVO { Preferences = new Dictionary<PreferenceName, PreferenceValue> { { PreferenceName.TimeFormat, PreferenceValue.TwentyFourHour } } });
            Assert.Equal(PreferenceValue.TwentyFourHour, user.GetPreferences(name).Preferences[PreferenceName.TimeFormat]);
            Assert.Throws<ArgumentNullException>(() => user.GetPreferences(null));
        }

        [Fact]
        public void ServerConfigIsSavedOverWcf()
        {
            ILocksmithClient client = Client;
            // Starts from the stored config so that only the subject line changes when it is
            // saved.
            ServerConfigVO config = client.GetServerConfig();
            config.SmtpSubjectLine = Unique("subject");
            client.SaveServerConfig(config);
            Assert.Equal(config.SmtpSubjectLine, client.GetServerConfig().SmtpSubjectLine);
            Assert.True(client.UploadNAPConfigFile("<NapConfig/>"));

            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.SaveServerConfig(null));
            // A blank ServerConfigVO is rejected as an invalid argument before any lookup.
            Assert.Throws<FaultException<FaultInvalidArgument>>(() => client.SaveServerConfig(new ServerConfigVO()));
            // Only the in-memory copy gets a new ID, so the stored config keeps the subject saved
            // above and the save fails as not found.
            config.ID = Guid.NewGuid();
            Assert.Throws<FaultException<FaultNotFound>>(() => client.SaveServerConfig(config));
        }

        [Fact]
        public void AppSettingsAndProductInfoComeFromTheServerConfig()
        {
            AppSettingsManager manager = new AppSettingsManager();
            Guid id = Client.GetServerConfig().ID;
            manager.UpdateAppSettings(id, new AppSettings { EnableRemediation = false });
            AppSettings settings = manager.GetAppSettings().Single();
            Assert.Equal(id, settings.Id);
            Assert.False(settings.EnableRemediation);
            // Turning remediation off shows through BizLogicMgr's cached server config as
            // ReportOnly being true.
            Assert.True(BizLogicMgr.Instance.ServerConfig.ReportOnly);
            // Sets remediation back on after the check.
            manager.UpdateAppSettings(id, new AppSettings { EnableRemediation = true });

            // Default-constructed AppSettings are rejected with ArgumentException, as is an empty
            // config ID.
            Assert.Throws<ArgumentException>(() => manager.UpdateAppSettings(id, new AppSettings()));
            Assert.Throws<ArgumentException>(() => manager.UpdateAppSettings(Guid.Empty, new AppSettings { EnableRemediation = true }));
            Assert.Throws<ExceptionNotFound>(() => manager.UpdateAppSettings(Guid.NewGuid(), new AppSettings { EnableRemediation = true }));

            // The version over WCF and the one from ProductInfoManager must agree.
            Assert.Equal(Client.GetServerVersion(), new ProductInfoManager().GetProductInfo().Version);
        }

        [Fact]
        public void SmtpSettingsAreSavedAndVerifiedWithATestMail()
        {
            SmtpSettingsManager manager = new SmtpSettingsManager();
            Guid id = Client.GetServerConfig().ID;
            manager.UpdateSmtpSettings(id, new SmtpSettings { Server = "127.0.0.1", Port = this.smtp.Port, FromAddress = "service@example.com", Recipients = new List<string> { "a@example.com", " ", "b@example.com" } });
            // The whitespace-only recipient is dropped and order is kept: [a, " ", b] is saved as
            // [a, b].
            Assert.Equal(new[] { "a@example.com", "b@example.com" }, manager.GetSmtpSettings().Single().Recipients);

            SmtpSettingsVerificationResult result = manager.VerifySmtpSettings(id);
            Assert.Equal(SettingStatus.Successful, result.Status);
            // Single requires exactly one message folder; this is the only test in the class that
            // mails to the fixture's server.
            string mail = Directory.GetDirectories(this.smtp.MailFolder).Single();
            Assert.Equal("from: service@example.com\nto: a@example.com\nto: b@example.com\n", File.ReadAllText(Path.Combine(mail, "envelope.txt")));

            // Unsaved settings naming a port where no SMTP server listens.
            result = manager.VerifySmtpSettings(new SmtpSettings { Server = "127.0.0.1", Port = SqlServerFixture.FreePort(), FromAddress = "service@example.com", Recipients = new List<string> { "a@example.com" } });
            // Status and error code are compared together so a failure shows both values.
            Assert.Equal(new[] { "Failed", "GeneralFailure" }, new[] { result.Status.ToString(), result.ErrorCode });
            Assert.NotEmpty(result.ErrorMessage);

            // The empty GUID is refused as an argument, while an unknown GUID is reported as not
            // found.
            Assert.Throws<ArgumentException>(() => manager.VerifySmtpSettings(Guid.Empty));
            Assert.Throws<ExceptionNotFound>(() => manager.VerifySmtpSettings(Guid.NewGuid()));
            Assert.Throws<ExceptionNotFound>(() => manager.UpdateSmtpSettings(Guid.NewGuid(), new SmtpSettings { Recipients = new List<string>() }));
        }

        [Fact]
        public void TheNightlyMaintenanceRemovesWhatWasDeletedBeforeToday()
        {
            BizLogicMgr mgr = BizLogicMgr.Instance;
            // The maintenance timer read below belongs to the running host, so it is started
            // first.
            TestHost.Start();
            Device device = new Device { Name = "printer" };
            // Gives the device an address connection before the first save.
            device.AddOrMergeConnection(new Connection(string.Empty, "10.50.0.1", string.Empty), false, false, true);
            device.Save();
            Recommendation recommendation = new Recommendation { DeviceRef = new DeviceReference(device) };
            recommendation.Save();
            // DeleteDevices marks the device deleted; the two updates below then move WhenDeleted
            // back two days so this run purges the device and its recommendation.
            mgr.DeleteDevices(new List<Guid> { device.ID });
            SetWhenDeleted("DeviceTable", device.ID, DateTime.Now.AddDays(-2));
            SetWhenDeleted("RecommendationTable", recommendation.ID, DateTime.Now.AddDays(-2));

            // A finished on-demand task is marked on the first run and removed a day later.
            ScheduledTaskVO vo = new ScheduledTaskVO { Name = Unique("old task"), TaskJob = TaskJob.Assess, TaskType = TaskType.Scheduled };
            // A start time tomorrow keeps the task from being run by the scheduler during the
            // test.
            vo.ScheduleVO.StartTime = DateTime.Now.AddDays(1);
            ScheduledTask task = (ScheduledTask)BaseDataObjects.Get(mgr.CreateTask(vo, true, true, false).ID, typeof(ScheduledTask));
            // The stored task is turned into a failed on-demand task, the kind the maintenance
            // marks rather than runs.
            task.TaskType = TaskType.onDemand;
            task.Status = TaskStatus.processingFailed;
            task.Save();

            // A token past its expiry time is marked expired on the first run and removed on the next.
            TokenManager tokens = new TokenManager();
            string raw = Unique("token");
            TokenDetailsVO token = new TokenDetailsVO { Token = raw, TokenType = "Bearer", TokenUsageType = "Web" };
            Assert.True(tokens.StoreToken(token));
            DBSession session = new DBSession();
            // Loads the stored row by its Token column to set an expiry time in the past directly.
            TokenDetails stored = (TokenDetails)session.Get(typeof(TokenDetails), "Token", token.Token);
            session.CloseSession();
            stored.ExpiryTime = DateTime.Now.AddMinutes(-1);
            stored.Save();
            // Before maintenance runs, a token past its expiry time is still reported valid.
            Assert.True(tokens.IsTokenValid(new TokenDetailsVO { Token = raw, TokenType = "Bearer", TokenUsageType = "Web" }));

            // The maintenance task manager's timer, due at 01:01, is made due now.
            Timer timer = (Timer)typeof(TaskManager.MaintenanceTaskManager).GetField("m_timer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            timer.Change(0, Timeout.Infinite);
            // Polls up to 60 times at 500 ms, about 30 seconds, until the token is found in the
            // EXPIRED state, which shows the first run has reached tokens.
            for (int i = 0; i < 60 && mgr.GetTokenDetails(token.Token, "Bearer", "Web", State.EXPIRED) == null; i++)
            {
                Thread.Sleep(500);
            }
            Assert.Equal(0, Count(typeof(Device), "ID", device.ID));
            Assert.Equal(0, Count(typeof(Recommendation), "ID", recommendation.ID));
            // After the first run the task is only marked pendingDeletion and is still present.
            Assert.Equal(State.pendingDeletion, ((ScheduledTask)BaseDataObjects.Get(task.ID, typeof(ScheduledTask))).State);
            Assert.False(tokens.IsTokenValid(new TokenDetailsVO { Token = raw, TokenType = "Bearer", TokenUsageType = "Web" }));

            // Backdating the marked task makes it due for removal on the second run.
            SetWhenDeleted("ScheduledTaskTable", task.ID, DateTime.Now.AddDays(-2));
            timer.Change(0, Timeout.Infinite);
            // Waits up to about 30 seconds until both the task and the expired token rows are
            // gone.
            for (int i = 0; i < 60 && Count(typeof(ScheduledTask), "ID", task.ID) + Count(typeof(TokenDetails), "ID", stored.ID) > 0; i++)
            {
                Thread.Sleep(500);
            }
            Assert.Equal(0, Count(typeof(ScheduledTask), "ID", task.ID));
            Assert.Equal(0, Count(typeof(TokenDetails), "ID", stored.ID));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Linq;

using BusinessObjects;
using Common;
using DataObjects;
using LocksmithCore;
using TaskManager;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// The members of the business logic manager that the other parts use: the single instance
    /// and its lock, the cached server configuration, groups and serial number filters, and the
    /// device, task, device filter, role, token, user preference and licence operations.
    /// </summary>
    public sealed partial class BizLogicMgr
    {
        private const string DB_COLUMN_ID = "ID";
        private const string DB_COLUMN_IP_ADDRESS = "IpAddress";
        private const string DB_COLUMN_HOST_NAME = "HostName";
        private const string DB_COLUMN_IS_MANAGED = "IsManaged";
        private const string DB_COLUMN_IS_LICENSED = "IsLicensed";
        private const string IMPORT_DEVICE_ELEMENT = "Device";
        private const string USER_PREFERENCES_TABLE = "UserPreferencesTable";

        /// <summary>
        /// The roles CreateUserRoles makes at service start when they are missing.
        /// </summary>
        private static readonly string[] DEFAULT_USER_ROLES = { "Administrator", "Guest" };

        #region instance

        private static readonly BizLogicMgr instance = new BizLogicMgr();

        /// <summary>
        /// Guards the cached configuration, the group tree, the serial number filters and the
        /// device lookups.
        /// </summary>
        private readonly object bizLogicMgrLock = new object();

        private bool serverConfigSuccessfullyInitialized = false;
        private SerialNumberFilters serialNumberFilter;

        /// <summary>
        /// The log4net logger names of FunctionLog and AuditLog.
        /// </summary>
        private readonly string functionLogger = FunctionLoggerId;
        private readonly string auditLogger = AuditLoggerId;

        private BizLogicMgr()
        {
        }

        public static BizLogicMgr Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion

        #region state

        /// <summary>
        /// Set when the database cannot be reached or is full; the background tasks skip their
        /// work while it is set.
        /// </summary>
        public bool HasCriticalDBError { get; set; }

        /// <summary>
        /// True once Init has loaded and saved the server configuration.
        /// </summary>
        public bool ServerConfigSuccessfullyInitialized
        {
            get
            {
                return serverConfigSuccessfullyInitialized;
            }
        }

        /// <summary>
        /// The server configuration loaded by Init; the rest of the service reads and changes this
        /// copy.
        /// </summary>
        public ServerConfig ServerConfig
        {
            get
            {
                return serverConfig;
            }
            private set
            {
                serverConfig = value;
            }
        }

        /// <summary>
        /// The cached server configuration as a value object.
        /// </summary>
        public ServerConfigVO ServerConfigVO
        {
            get
            {
                return VOHelper.CreateServerConfigVO(GetServerConfigPrivate());
            }
        }

        private LSGroups Groups
        {
            get
            {
                return lsGroups;
            }
            set
            {
                lsGroups = value;
            }
        }

        private SerialNumberFilters SerialNumberFilters
        {
            get
            {
                return serialNumberFilter;
            }
            set
            {
                serialNumberFilter = value;
            }
        }

        #endregion

        #region server config

        /// <summary>
        /// Copies the value object into the cached server configuration and saves it. With
        /// updateLicenseInfo set (a save from the console) the licence figures are then refreshed
        /// from the licence server; the licence manager saves its figures without it.
        /// </summary>
        public void SaveServerConfig(ServerConfigVO serverConfigVO, bool updateLicenseInfo = false)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.SaveServerConfig - update licence info: " + updateLicenseInfo);

            lock (bizLogicMgrLock)
            {
                ServerConfig config = GetServerConfigPrivate();
                if (!serverConfigVO.ID.Equals(config.ID))
                {
                    throw new ExceptionNotFound("BizLogicMgr.SaveServerConfig - Server Config not found: " + serverConfigVO.ID.ToString());
                }

                config.ReportOnly = serverConfigVO.ReportOnly;
                config.ResolveIpToHostName = serverConfigVO.ResolveIpToHostName;
                config.GlobalCredentialID = serverConfigVO.GlobalCredentialID;
                config.UseHdapListener = serverConfigVO.UseHdapListener;
                config.HdapAuthenticationMode = serverConfigVO.HdapAuthenticationMode;
                config.HdapCertThumbprint = serverConfigVO.HdapConnectCertThumbprint ?? string.Empty;
                config.DoSerialNumberAuthenticationHdap = serverConfigVO.DoSerialNumberAuthenticationHdap;
                config.DoAutoAssessmentOnHdapAnnouncement = serverConfigVO.DoAutoAssessmentOnHdapAnnouncement;
                config.ActiveHdapPolicyID = serverConfigVO.ActiveHdapPolicyID;
                config.SmtpServer = serverConfigVO.SmtpServer ?? string.Empty;
                config.SmtpPort = serverConfigVO.SmtpPort;
                config.SmtpDomain = serverConfigVO.SmtpDomain ?? string.Empty;
                config.SmtpEnableSSL = serverConfigVO.SmtpEnableSSL;
                config.SmtpFromAddress = serverConfigVO.SmtpFromAddress ?? string.Empty;
                config.SmtpUsername = serverConfigVO.SmtpUsername ?? string.Empty;
                config.SmtpPassword = serverConfigVO.SmtpPassword ?? string.Empty;
                config.SmtpUseDefaultCredentials = serverConfigVO.SmtpUseDefaultCredentials;
                config.SmtpRecipients = serverConfigVO.SmtpRecipients ?? string.Empty;
                config.SmtpSubjectLine = serverConfigVO.SmtpSubjectLine ?? string.Empty;
                config.NumberLicensesTotal = serverConfigVO.NumberLicensesTotal;
                config.NumberLicensesAssigned = serverConfigVO.NumberLicensesAssigned;
                config.NumberLicensesAvailable = serverConfigVO.NumberLicensesAvailable;
                config.NumberDaysUntilLicenseExpire = serverConfigVO.NumberDaysUntilLicenseExpire;
                config.LastTimeConnectedToLicenseServer = serverConfigVO.LastTimeConnectedToLicenseServer;
                config.LicenseServerConnectionStatus = serverConfigVO.LicenseServerConnectionStatus;
                config.LicenseSession = serverConfigVO.LicenseSession ?? string.Empty;
                config.LicenseServerSecurityToken = serverConfigVO.LicenseServerSecurityToken ?? string.Empty;
                config.LicenseSecurityToken = serverConfigVO.LicenseSecurityToken ?? string.Empty;

                config.Save();
            }

            if (updateLicenseInfo)
            {
                UpdateLicenseInfo();
            }
        }

        /// <summary>
        /// The first IPv4 address of this server, or localhost when it has none.
        /// </summary>
        public string GetServerFirstIpAddress()
        {
            return GetServerFirstIpAddress(true);
        }

        #endregion

        #region devices

        /// <summary>
        /// Stores a new device with the serial number and model; the caller adds its connection.
        /// </summary>
        private Device CreateDeviceDB(string serialNumber, string model)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.CreateDeviceDB - serial#: " + serialNumber + " model: " + model);

            Device device = new Device();
            device.SerialNumber = serialNumber;
            device.Model = model;
            device.Save();

            return device;
        }

        /// <summary>
        /// The device with the database ID; null when there is none.
        /// </summary>
        public Device GetDevice(Guid id)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.GetDevice: " + id.ToString());
            try
            {
                return (Device)BaseDataObjects.Get(id, typeof(Device));
            }
            catch (ExceptionDatabaseConnection) { throw; }
            catch (ExceptionDatabaseFull) { throw; }
            catch (ExceptionNotFound)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr.GetDevice - not found: " + id.ToString());
                return null;
            }
        }

        /// <summary>
        /// The device as a value object; a missing device throws ExceptionNotFound.
        /// </summary>
        public DeviceVO GetDeviceVO(Guid id)
        {
            Device device = GetDevice(id);
            if (device == null)
            {
                throw new ExceptionNotFound("BizLogicMgr.GetDeviceVO - device not found: " + id.ToString());
            }

            DeviceVO deviceVO = new DeviceVO();
            deviceVO.ID = device.ID;
            deviceVO.State = device.State;
            deviceVO.CredentialsVO = VOHelper.CreateCredentialsVO(device.Credentials);
            return deviceVO;
        }

        /// <summary>
        /// Saves the credentials of the value object on its device; the credential status is reset
        /// so the new credentials are tried. A missing device throws ExceptionNotFound.
        /// </summary>
        public void SaveDevice(DeviceVO deviceVO)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.SaveDevice: " + deviceVO.ID.ToString());

            lock (bizLogicMgrLock)
            {
                Device device = GetDevice(deviceVO.ID);
                if (device == null)
                {
                    throw new ExceptionNotFound("BizLogicMgr.SaveDevice - device not found: " + deviceVO.ID.ToString());
                }

                if (deviceVO.CredentialsVO != null)
                {
                    CredentialsSetRequestVO credentialsSetRequestVO = new CredentialsSetRequestVO();
                    credentialsSetRequestVO.CredentialsVO = deviceVO.CredentialsVO;
                    Credentials cred = UpdateCredentials(credentialsSetRequestVO);
                    device.Credentials.CopyFrom(cred, false);
                    device.ResetCredentialStatus();
                }

                device.Save();
            }
        }

        /// <summary>
        /// Takes the devices out of every group and marks them, their recommendations, changes and
        /// assessment summaries for deletion; the maintenance task removes them.
        /// </summary>
        public void DeleteDevices(List<Guid> guidList)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.DeleteDevices # devices: " + guidList.Count);

            lock (bizLogicMgrLock)
            {
                DeleteDevicesFromAllGroups(guidList);
                MarkForDeletionAllRecommendationsWithDeviceIDs(guidList);
                MarkForDeletionAllDeviceChanges(guidList);
                MarkForDeletionAllDeviceAssessmentSummarys(guidList);
                MarkForDeletionAllDevices(guidList);
            }
        }

        /// <summary>
        /// Imports the devices of &lt;Devices&gt;&lt;Device&gt;address&lt;/Device&gt;...&lt;/Devices&gt;
        /// into the group. An address may be a host name; of the addresses it resolves to, the one
        /// nearest this server's address is used. Devices not in the inventory are created when
        /// buildIfNotFound is set. Bad XML or an unknown group throws ArgumentException.
        /// </summary>
        public DeviceImportResultsVO ImportDevicesXML(string entries, Guid groupID, bool buildIfNotFound)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.ImportDevicesXML - group: " + groupID.ToString() + " build if not found: " + buildIfNotFound);

            DeviceImportResultsVO results = new DeviceImportResultsVO();
            List<Guid> deviceIDs = new List<Guid>();

            XDocument document;
            try
            {
                document = XDocument.Parse(entries);
            }
            catch (XmlException ex)
            {
                throw new ArgumentException("BizLogicMgr.ImportDevicesXML - invalid device list: " + ex.Message);
            }

            LSGroup group;
            LSGroup parent;
            if (!FindGroup(groupID, out group, out parent))
            {
                throw new ArgumentException("BizLogicMgr.ImportDevicesXML - group not found: " + groupID.ToString());
            }

            string serverIPAddress = GetServerFirstIpAddress(false);

            foreach (XElement element in document.Descendants(IMPORT_DEVICE_ELEMENT))
            {
                string address = element.Value.Trim();
                IList<IPAddress> ipAddresses;
                if (address.Length == 0 || !ConvertAddressesIfRequired(address, out ipAddresses) || ipAddresses.Count == 0)
                {
                    LocksmithLog.ServiceLogger.Warn("BizLogicMgr.ImportDevicesXML - cannot resolve: " + address);
                    results.FailedEntries.Add(address);
                    continue;
                }

                // Devices are reached over IPv4; the best match is chosen among those addresses.
                List<string> ipv4Addresses = new List<string>();
                foreach (IPAddress ip in ipAddresses)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipv4Addresses.Add(ip.ToString());
                    }
                }
                string ipAddress = ipv4Addresses.Count > 0 ? ipv4Addresses[0] : ipAddresses[0].ToString();
                string bestIPAddress;
                if (ipv4Addresses.Count > 1 && TryGetBestIpAddress(string.Join(",", ipv4Addresses), serverIPAddress, out bestIPAddress))
                {
                    ipAddress = bestIPAddress;
                }

                // An address that is not a literal address was a host name.
                IPAddress literal;
                string hostName = IPAddress.TryParse(address, out literal) ? string.Empty : address;

                Device device;
                bool newDeviceWasCreated;
                if (TryGetDevice(string.Empty, string.Empty, string.Empty, ipAddress, hostName, Guid.Empty,
                    true, hostName.Length > 0, false, buildIfNotFound, false,
                    out device, out newDeviceWasCreated) && device != null)
                {
                    device.Save();
                    if (!deviceIDs.Contains(device.ID))
                    {
                        deviceIDs.Add(device.ID);
                    }
                    if (newDeviceWasCreated)
                    {
                        results.NumberDevicesCreated++;
                    }
                    else
                    {
                        results.NumberDevicesFound++;
                    }
                }
                else
                {
                    LocksmithLog.ServiceLogger.Warn("BizLogicMgr.ImportDevicesXML - device not imported: " + address);
                    results.FailedEntries.Add(address);
                }
            }

            if (deviceIDs.Count > 0)
            {
                AddDevicesToGroup(groupID, deviceIDs);
            }

            return results;
        }

        /// <summary>
        /// The devices of the filter for a task to process. With checkLicenses, devices without a
        /// licence go to devicesMissingRequiredLicense instead.
        /// </summary>
        public IList<DeviceSummary> GetDeviceSummaryList(QueryFilterDevice filter, bool checkLicenses, out IList<DeviceSummary> devicesMissingRequiredLicense)
        {
            IList<DeviceSummary> devices = new List<DeviceSummary>();
            devicesMissingRequiredLicense = new List<DeviceSummary>();

            DataSet ds = GetDataSet(filter);
            if (ds.Tables.Count == 0)
            {
                return devices;
            }

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (row[DB_COLUMN_ID] == DBNull.Value)
                {
                    continue;
                }

                DeviceSummary deviceSummary = new DeviceSummary((Guid)row[DB_COLUMN_ID],
                    Convert.ToString(row[DB_COLUMN_IP_ADDRESS]),
                    Convert.ToString(row[DB_COLUMN_HOST_NAME]));

                if (checkLicenses && !IsTrue(row[DB_COLUMN_IS_LICENSED]))
                {
                    devicesMissingRequiredLicense.Add(deviceSummary);
                }
                else
                {
                    devices.Add(deviceSummary);
                }
            }

            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.GetDeviceSummaryList - # devices: " + devices.Count + " # missing licence: " + devicesMissingRequiredLicense.Count);
            return devices;
        }

        private static bool IsTrue(object value)
        {
            return value != DBNull.Value && Convert.ToBoolean(value);
        }

        #endregion

        #region tasks

        /// <summary>
        /// Creates a task from the value object. doValidationChecks refuses a name another active
        /// task has; persist stores the task so the scheduler runs it; isBlocking runs it at once on
        /// the calling thread.
        /// </summary>
        public ScheduledTaskVO CreateTask(ScheduledTaskVO taskVO, bool doValidationChecks, bool persist, bool isBlocking = false)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.CreateTask: " + taskVO.Name + " job: " + taskVO.TaskJob + " validate: " + doValidationChecks + " persist: " + persist + " blocking: " + isBlocking);

            if (doValidationChecks && HasDuplicateTaskName(taskVO.Name, 0, Guid.Empty))
            {
                throw new ExceptionDuplicateName("Error - Duplicate Task name: " + taskVO.Name);
            }

            ScheduledTask task;
            if (taskVO.TaskJob == TaskJob.REMOVE_OLD_POLICY_DATA || taskVO.TaskJob == TaskJob.DELETE_POLICY)
            {
                task = new BackgroundScheduledTask(taskVO);
            }
            else
            {
                task = new EAPScheduledTask(taskVO);
            }

            // A new task is active and waiting for its first run.
            task.State = State.Active;
            task.Status = TaskStatus.Pending;
            task.BlockingFlag = isBlocking;

            if (persist)
            {
                task.Save();
            }

            if (isBlocking)
            {
                if (!task.ProcessTask())
                {
                    LocksmithLog.ServiceLogger.Error("BizLogicMgr.CreateTask - task not processed: " + task.Name + " job: " + task.TaskJob);
                }
            }

            return VOHelper.CreateScheduledTaskVO(task);
        }

        /// <summary>
        /// The task as a value object; a missing task, or with checkDeletedStatus a deleted one,
        /// throws ExceptionNotFound.
        /// </summary>
        public ScheduledTaskVO GetTaskVO(Guid id, bool checkDeletedStatus)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.GetTaskVO: " + id.ToString() + " checkDeletedStatus: " + checkDeletedStatus);

            ScheduledTask task = (ScheduledTask)BaseDataObjects.Get(id, typeof(ScheduledTask));
            if (checkDeletedStatus && (task.State == State.Deleted || task.State == State.MarkedForDeletion))
            {
                throw new ExceptionNotFound("Task was deleted: " + id.ToString());
            }

            return VOHelper.CreateScheduledTaskVO(task);
        }

        /// <summary>
        /// Saves the value object over the stored task, keeping its schedule, filter and report
        /// rows. doValidationChecks refuses a name another active task has.
        /// </summary>
        public void SaveTask(ScheduledTaskVO taskVO, bool doValidationChecks)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.SaveTask: " + taskVO.Name + " validate: " + doValidationChecks);

            if (doValidationChecks && HasDuplicateTaskName(taskVO.Name, 1, taskVO.ID))
            {
                throw new ExceptionDuplicateName("Error - Duplicate Task name: " + taskVO.Name);
            }

            ScheduledTask task = (ScheduledTask)BaseDataObjects.Get(taskVO.ID, typeof(ScheduledTask));
            task.CopyFromVO(taskVO, false, false, false);
            task.CopyOnlyUIChangesFromVO(taskVO);
            task.Save();

            ScheduleTaskManager.SetNextEventTime(100);
        }

        /// <summary>
        /// Deletes the task and its children through the scheduled task manager; a missing task
        /// throws ExceptionNotFound.
        /// </summary>
        public void DeleteTask(Guid id)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.DeleteTask: " + id.ToString());

            BaseDataObjects.Get(id, typeof(ScheduledTask));
            TaskSupervisor.Instance.DeleteScheduledTask(id);
        }

        /// <summary>
        /// Stops the running task and its children; the task itself is kept. A missing task throws
        /// ExceptionNotFound.
        /// </summary>
        public void ShutdownTask(Guid id)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.ShutdownTask: " + id.ToString());

            BaseDataObjects.Get(id, typeof(ScheduledTask));
            TaskSupervisor.Instance.ShutdownTask(LocksmithManager.SCHEDULED_TASKS, id);
        }

        /// <summary>
        /// Saves the changes the console made to a task; a name another active task has throws
        /// ExceptionDuplicateName.
        /// </summary>
        public void SaveTaskFromUI(ScheduledTaskVO scheduledTaskVO)
        {
            if (HasDuplicateTaskName(scheduledTaskVO.Name, 1, scheduledTaskVO.ID))
            {
                throw new ExceptionDuplicateName("Error - Duplicate Task name: " + scheduledTaskVO.Name);
            }

            new ScheduleTaskManager().SaveTaskFromUI(scheduledTaskVO);
        }

        /// <summary>
        /// Renames the task; a name another active task has throws ExceptionDuplicateName.
        /// </summary>
        public void RenameTask(string name, Guid taskID)
        {
            if (HasDuplicateTaskName(name, 1, taskID))
            {
                throw new ExceptionDuplicateName("Error - Duplicate Task name: " + name);
            }

            new ScheduleTaskManager().RenameTask(name, taskID);
        }

        /// <summary>
        /// Queues the task to run again; a task still running cannot be rerun and throws
        /// ExceptionTaskCannotBeRerun.
        /// </summary>
        public void RerunTaskFromUI(ScheduledTaskVO scheduledTaskVO)
        {
            try
            {
                new ScheduleTaskManager().RerunTaskFromUI(scheduledTaskVO);
            }
            catch (ExceptionInvalidOperation ex)
            {
                throw new ExceptionTaskCannotBeRerun(ex.Message);
            }
        }

        #endregion

        #region device filters

        /// <summary>
        /// The saved device filters.
        /// </summary>
        public IList<QueryFilterDeviceVO> GetListDeviceFilter()
        {
            return GetAllActiveDeviceFilterGroups();
        }

        /// <summary>
        /// Saves a new, empty device filter under the name; a name in use throws
        /// ExceptionDuplicateName.
        /// </summary>
        public QueryFilterDeviceVO CreateDeviceFilter(string name)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.CreateDeviceFilter: " + name);

            lock (bizLogicMgrLock)
            {
                if (HasDuplicateDeviceFilterName(name, 0, Guid.Empty))
                {
                    throw new ExceptionDuplicateName("Error - Duplicate Device Filter name: " + name);
                }

                QueryFilterDevice filter = new QueryFilterDevice();
                filter.QueryName = name;
                filter.Save();

                return VOHelper.CreateQueryFilterDeviceVO(filter);
            }
        }

        /// <summary>
        /// Saves the value object over the stored device filter; a missing filter throws
        /// ExceptionNotFound, a name another filter has ExceptionDuplicateName.
        /// </summary>
        public QueryFilterDeviceVO SaveDeviceFilter(QueryFilterDeviceVO filterVO)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.SaveDeviceFilter: " + filterVO.QueryName);

            lock (bizLogicMgrLock)
            {
                if (HasDuplicateDeviceFilterName(filterVO.QueryName, 1, filterVO.ID))
                {
                    throw new ExceptionDuplicateName("Error - Duplicate Device Filter name: " + filterVO.QueryName);
                }

                QueryFilterDevice stored = GetActiveDeviceFilter(filterVO.ID);

                QueryFilterDevice filter = new QueryFilterDevice(filterVO);
                filter.ID = stored.ID;
                filter.DBVersion = stored.DBVersion;
                filter.QueryName = filterVO.QueryName;
                filter.Save();

                return VOHelper.CreateQueryFilterDeviceVO(filter);
            }
        }

        /// <summary>
        /// Marks the device filter deleted; a missing filter throws ExceptionNotFound.
        /// </summary>
        public void DeleteDeviceFilter(Guid id)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.DeleteDeviceFilter: " + id.ToString());

            lock (bizLogicMgrLock)
            {
                QueryFilterDevice filter = GetActiveDeviceFilter(id);
                filter.State = State.Deleted;
                filter.Save();
            }
        }

        private QueryFilterDevice GetActiveDeviceFilter(Guid id)
        {
            QueryFilterDevice filter = (QueryFilterDevice)BaseDataObjects.Get(id, typeof(QueryFilterDevice));
            if (filter.State != State.Active)
            {
                throw new ExceptionNotFound("Device filter was deleted: " + id.ToString());
            }
            return filter;
        }

        #endregion

        #region roles

        public IList<RoleVO> GetListUserRoles()
        {
            return GetAllActiveUserRoles();
        }

        /// <summary>
        /// The role; a missing or deleted role throws ExceptionNotFound.
        /// </summary>
        public RoleVO GetUserRole(Guid id)
        {
            return VOHelper.CreateRoleVO(GetActiveUserRole(id));
        }

        /// <summary>
        /// Saves a new role under the name; a name in use throws ExceptionDuplicateName.
        /// </summary>
        public RoleVO CreateUserRole(string name)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.CreateUserRole: " + name);

            lock (bizLogicMgrLock)
            {
                if (HasDuplicateUserRoleName(name, 0, Guid.Empty))
                {
                    throw new ExceptionDuplicateName("Error - Duplicate Role name: " + name);
                }

                Role role = new Role();
                role.Name = name;
                role.Save();

                return VOHelper.CreateRoleVO(role);
            }
        }

        /// <summary>
        /// Renames the stored role; a missing role throws ExceptionNotFound, a name another role
        /// has ExceptionDuplicateName.
        /// </summary>
        public RoleVO SaveUserRole(RoleVO roleVO)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.SaveUserRole: " + roleVO.Name);

            lock (bizLogicMgrLock)
            {
                if (HasDuplicateUserRoleName(roleVO.Name, 1, roleVO.ID))
                {
                    throw new ExceptionDuplicateName("Error - Duplicate Role name: " + roleVO.Name);
                }

                Role role = GetActiveUserRole(roleVO.ID);
                role.Name = roleVO.Name;
                role.Save();

                return VOHelper.CreateRoleVO(role);
            }
        }

        /// <summary>
        /// Marks the role deleted; a missing role throws ExceptionNotFound.
        /// </summary>
        public void DeleteUserRole(Guid id)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.DeleteUserRole: " + id.ToString());

            lock (bizLogicMgrLock)
            {
                Role role = GetActiveUserRole(id);
                role.State = State.Deleted;
                role.Save();
            }
        }

        /// <summary>
        /// Makes the built-in roles that are not stored yet.
        /// </summary>
        public void CreateUserRoles()
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.CreateUserRoles");

            lock (bizLogicMgrLock)
            {
                foreach (string name in DEFAULT_USER_ROLES)
                {
                    if (!HasDuplicateUserRoleName(name, 0, Guid.Empty))
                    {
                        Role role = new Role();
                        role.Name = name;
                        role.Save();
                        LocksmithLog.ServiceLogger.Info("BizLogicMgr.CreateUserRoles - created role: " + name);
                    }
                }
            }
        }

        /// <summary>
        /// The permissions of the named role: every permission for a stored role (a role holds no
        /// permission set of its own, as Authorized grants every operation), none for an unknown
        /// one.
        /// </summary>
        public IList<PermissionsType> getPermissions(string userRole)
        {
            IList<PermissionsType> permissions = new List<PermissionsType>();

            if (HasDuplicateUserRoleName(userRole, 0, Guid.Empty))
            {
                foreach (PermissionsType permission in Enum.GetValues(typeof(PermissionsType)))
                {
                    if (!permissions.Contains(permission))
                    {
                        permissions.Add(permission);
                    }
                }
            }

            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.getPermissions - role: " + userRole + " # permissions: " + permissions.Count);
            return permissions;
        }

        private Role GetActiveUserRole(Guid id)
        {
            Role role = (Role)BaseDataObjects.Get(id, typeof(Role));
            if (role.State != State.Active)
            {
                throw new ExceptionNotFound("Role was deleted: " + id.ToString());
            }
            return role;
        }

        #endregion

        #region tokens

        /// <summary>
        /// The stored token with the (hashed) value, type, usage and state; null when there is
        /// none.
        /// </summary>
        public TokenDetailsVO GetTokenDetails(string token, string tokenType, string tokenUsageType, State state)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.GetTokenDetails - type: " + tokenType + " usage: " + tokenUsageType);

            TokenDetails tokenDetails = FindTokenDetails(token, tokenType, tokenUsageType, state);
            if (tokenDetails == null)
            {
                return null;
            }

            TokenDetailsVO tokenDetailsVO = new TokenDetailsVO();
            tokenDetailsVO.Token = tokenDetails.Token;
            tokenDetailsVO.TokenType = tokenDetails.TokenType;
            tokenDetailsVO.TokenUsageType = tokenDetails.TokenUsageType;
            tokenDetailsVO.State = tokenDetails.State;
            return tokenDetailsVO;
        }

        /// <summary>
        /// Stores the token; true once saved.
        /// </summary>
        public bool StoreTokenDetails(TokenDetailsVO tokenDetailsVO)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.StoreTokenDetails - type: " + tokenDetailsVO.TokenType + " usage: " + tokenDetailsVO.TokenUsageType);

            TokenDetails tokenDetails = new TokenDetails();
            tokenDetails.Token = tokenDetailsVO.Token;
            tokenDetails.TokenType = tokenDetailsVO.TokenType ?? string.Empty;
            tokenDetails.TokenUsageType = tokenDetailsVO.TokenUsageType ?? string.Empty;
            tokenDetails.State = tokenDetailsVO.State;
            tokenDetails.Save();
            return true;
        }

        /// <summary>
        /// Marks the stored token expired, so it no longer validates and the maintenance task
        /// deletes it; false when there is no such token.
        /// </summary>
        public bool RevokeToken(TokenDetailsVO tokenDetailsVO)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.RevokeToken - type: " + tokenDetailsVO.TokenType + " usage: " + tokenDetailsVO.TokenUsageType);

            lock (bizLogicMgrLock)
            {
                TokenDetails tokenDetails = FindTokenDetails(tokenDetailsVO.Token, tokenDetailsVO.TokenType, tokenDetailsVO.TokenUsageType, tokenDetailsVO.State);
                if (tokenDetails == null)
                {
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgr.RevokeToken - token not found");
                    return false;
                }

                tokenDetails.State = State.EXPIRED;
                tokenDetails.Save();
                return true;
            }
        }

        private TokenDetails FindTokenDetails(string token, string tokenType, string tokenUsageType, State state)
        {
            DBSession session = null;
            try
            {
                session = new DBSession();
                return (TokenDetails)session.Get(typeof(TokenDetails),
                    DB_COLUMN_TOKEN, token,
                    DB_COLUMN_TOKEN_TYPE, tokenType,
                    DB_COLUMN_TOKEN_USAGE_TYPE, tokenUsageType,
                    DB_COLUMN_STATE, state);
            }
            finally
            {
                if (session != null)
                {
                    session.CloseSession();
                }
            }
        }

        #endregion

        #region users and preferences

        /// <summary>
        /// The ID of the user with the name (any case); Guid.Empty when there is none.
        /// </summary>
        public Guid GetUserId(string userName)
        {
            return helper.GetUserId(userName);
        }

        /// <summary>
        /// Stores a new user with the name.
        /// </summary>
        public DataObjects.User CreateUser(string userName)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.CreateUser: " + userName);

            DataObjects.User user = new DataObjects.User();
            user.Name = userName;
            user.State = State.Existing;
            user.Save();
            return user;
        }

        /// <summary>
        /// The stored preferences of the user; an unknown user has none.
        /// </summary>
        public UserPreferencesVO GetUserPreferences(Guid userId)
        {
            UserPreferencesVO userPreferencesVO = new UserPreferencesVO();
            userPreferencesVO.User_Ref = userId;
            userPreferencesVO.State = State.Existing;
            userPreferencesVO.Preferences = new Dictionary<PreferenceName, PreferenceValue>();

            DataSet ds = helper.GetUserPreferencesById(userId);
            if (ds.Tables.Count == 0)
            {
                return userPreferencesVO;
            }

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                PreferenceName preferenceName;
                PreferenceValue preferenceValue;
                if (Enum.TryParse(Convert.ToString(row["PreferenceName"]), out preferenceName)
                    && Enum.TryParse(Convert.ToString(row["PreferenceValue"]), out preferenceValue))
                {
                    userPreferencesVO.Preferences[preferenceName] = preferenceValue;
                }
                else
                {
                    LocksmithLog.ServiceLogger.Warn("BizLogicMgr.GetUserPreferences - skipping preference: " + row["PreferenceName"] + " = " + row["PreferenceValue"]);
                }
            }

            return userPreferencesVO;
        }

        /// <summary>
        /// Stores the preferences for the user, in place of any the user had.
        /// </summary>
        public UserPreferencesVO CreateUserPreferences(UserPreferencesVO userPreferencesVO, DataObjects.User user)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.CreateUserPreferences: " + user.Name);

            SaveUserPreferences(user.ID, userPreferencesVO.Preferences);
            return GetUserPreferences(user.ID);
        }

        /// <summary>
        /// Stores the preferences for the user of User_Ref, in place of the ones it had.
        /// </summary>
        public void UpdateUserPreferences(UserPreferencesVO userPreferencesVO)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.UpdateUserPreferences: " + userPreferencesVO.User_Ref.ToString());

            SaveUserPreferences(userPreferencesVO.User_Ref, userPreferencesVO.Preferences);
        }

        /// <summary>
        /// The time format the user chose; twelve hour when the user has chosen none.
        /// </summary>
        public PreferenceValue GetUserTimeFormat(string userName)
        {
            PreferenceValue timeFormat;
            UserPreferencesVO userPreferencesVO = GetUserPreferences(GetUserId(userName ?? string.Empty));
            if (!userPreferencesVO.Preferences.TryGetValue(PreferenceName.TimeFormat, out timeFormat))
            {
                timeFormat = PreferenceValue.TwelveHour;
            }
            return timeFormat;
        }

        /// <summary>
        /// Replaces the user's preference rows with the given preferences, in one transaction.
        /// </summary>
        private void SaveUserPreferences(Guid userId, Dictionary<PreferenceName, PreferenceValue> preferences)
        {
            if (userId.Equals(Guid.Empty))
            {
                throw new ArgumentException("BizLogicMgr.SaveUserPreferences - unknown user");
            }

            string table = DataConstants.QUERY_TABLE_PREFIX + "." + USER_PREFERENCES_TABLE;
            DBSession session = null;
            lock (bizLogicMgrLock)
            {
                try
                {
                    session = new DBSession();
                    session.InTransaction(() =>
                    {
                        session.Execute("DELETE FROM " + table + " WHERE User_Ref = @user", "@user", userId);
                        if (preferences != null)
                        {
                            foreach (KeyValuePair<PreferenceName, PreferenceValue> preference in preferences)
                            {
                                session.Execute("INSERT INTO " + table + " (ID, DBVersion, State, User_Ref, PreferenceName, PreferenceValue) VALUES (@id, 1, @state, @user, @name, @value)",
                                    "@id", Guid.NewGuid(),
                                    "@state", State.Existing,
                                    "@user", userId,
                                    "@name", preference.Key.ToString(),
                                    "@value", preference.Value.ToString());
                            }
                        }
                    });
                }
                finally
                {
                    if (session != null)
                    {
                        session.CloseSession();
                    }
                }
            }
        }

        #endregion

        #region licences

        /// <summary>
        /// Licenses the devices of the filter that have no licence yet, when the licence server
        /// grants the seats for them.
        /// </summary>
        public AssignLicenseResultsVO AssignLicenses(QueryFilterDeviceVO filterVO)
        {
            AssignLicenseResultsVO results = new AssignLicenseResultsVO();
            List<Guid> devicesToLicense = new List<Guid>();
            int newlyManagedDevices = 0;

            DataSet ds = GetDataSet(new QueryFilterDevice(filterVO));
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (row[DB_COLUMN_ID] == DBNull.Value || IsTrue(row[DB_COLUMN_IS_LICENSED]))
                    {
                        continue;
                    }
                    devicesToLicense.Add((Guid)row[DB_COLUMN_ID]);
                    // Managed devices already count in the licences the server holds for us.
                    if (!IsTrue(row[DB_COLUMN_IS_MANAGED]))
                    {
                        newlyManagedDevices++;
                    }
                }
            }

            results.NumberDevicesRequested = devicesToLicense.Count;
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.AssignLicenses - # devices to license: " + devicesToLicense.Count);
            if (devicesToLicense.Count == 0)
            {
                return results;
            }

            // The devices are licensed only when the checkout succeeds with no seat missing.
            int numSeatsMissing;
            if (!(LicenseMgr.Instance.CheckOut(newlyManagedDevices, out numSeatsMissing) && numSeatsMissing == 0))
            {
                LocksmithLog.ServiceLogger.Warn("BizLogicMgr.AssignLicenses - licences not granted, seats missing: " + numSeatsMissing);
                results.NumberLicensesMissing = numSeatsMissing;
                return results;
            }

            foreach (Guid id in devicesToLicense)
            {
                Device device = GetDevice(id);
                if (device == null)
                {
                    continue;
                }
                device.IsManaged = true;
                device.SetToLicensed();
                device.NotLicensedForAssessmentError = false;
                device.Save();
                results.NumberDevicesLicensed++;
            }

            return results;
        }

        /// <summary>
        /// Returns the licences of the managed devices of the filter to the licence server and
        /// takes the devices out of management; false when the server does not take them back.
        /// </summary>
        public bool DeallocateLicenses(QueryFilterDeviceVO filterVO)
        {
            List<Guid> managedDevices = new List<Guid>();

            DataSet ds = GetDataSet(new QueryFilterDevice(filterVO));
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (row[DB_COLUMN_ID] != DBNull.Value && IsTrue(row[DB_COLUMN_IS_MANAGED]))
                    {
                        managedDevices.Add((Guid)row[DB_COLUMN_ID]);
                    }
                }
            }

            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.DeallocateLicenses - # devices: " + managedDevices.Count);
            if (managedDevices.Count == 0)
            {
                return true;
            }

            if (!LicenseMgr.Instance.CheckIn(managedDevices.Count))
            {
                LocksmithLog.ServiceLogger.Warn("BizLogicMgr.DeallocateLicenses - licence server did not take back the licences");
                return false;
            }

            foreach (Guid id in managedDevices)
            {
                Device device = GetDevice(id);
                if (device == null)
                {
                    continue;
                }
                device.IsManaged = false;
                device.IsLicensed = false;
                device.Save();
            }

            return true;
        }

        /// <summary>
        /// Forgets the licence session and tokens of the server configuration and connects to
        /// the licence server again.
        /// </summary>
        public void ResetLicenseContext()
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.ResetLicenseContext");

            lock (bizLogicMgrLock)
            {
                ServerConfig config = GetServerConfigPrivate();
                config.LicenseSession = string.Empty;
                config.LicenseServerSecurityToken = string.Empty;
                config.LicenseSecurityToken = string.Empty;
                config.Save();
            }

            UpdateLicenseInfo();
        }

        public bool TestLicenseServer()
        {
            return LicenseMgr.Instance.TestConnection();
        }

        /// <summary>
        /// The number of licences the managed devices need.
        /// </summary>
        public int GetLicenseCount()
        {
            return helper.GetLicenseCount();
        }

        #endregion

        #region policies

        /// <summary>
        /// Releases the user's edit lock on the policy; a missing policy throws ExceptionNotFound.
        /// </summary>
        public void ReleasePolicyLock(Guid id, string userName, string userWCFID)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.ReleasePolicyLock: " + id.ToString() + " user: " + userName);

            PolicyDB pDB = (PolicyDB)BaseDataObjects.Get(id, typeof(PolicyDB));
            pDB.ReleaseLock(userName, userWCFID);
        }

        #endregion
    }
}

namespace LocksmithBusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Net.Mail;
    using System.Text;
    using System.Text.RegularExpressions;
    using Common;
    using static Common.LocksmithLog;
    using DataObjects;

    /// <summary>
    /// Used to create the AOTask completion email
    /// </summary>
    internal class AoDeviceStatus
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AoDeviceStatus" /> class.
        /// </summary>
        /// <param name="assessmentStatus">The assessment status value.</param>
        /// <param name="deviceStatus">The device status value.</param>
        /// <param name="deviceStatusExtended">The extended device status value.</param>
        /// <param name="isSupported">The is supported filter value.</param>
        /// <param name="isAuthorized">If true, device is authorized.</param>
        /// <param name="isLicensed">If true, device is licensed.</param>
        public AoDeviceStatus(int assessmentStatus, int deviceStatus, int deviceStatusExtended, int isSupported, bool isAuthorized, bool isLicensed)
        {
            // Each property starts at a fallback value and is overwritten only when the stored
            // integer is a defined member of its enum, so unknown database values never produce
            // out-of-range enum values.
            AssessmentStatus = default(UIAssessmentStatus); // default value
            // An undefined device status is reported as an I/O error rather than as any success
            // state.
            DeviceStatus = UIDeviceStatus.NotAssessedDueToIOError; // default value
            DeviceStatusExtended = UIDeviceStatusExtended.None; // default value
            IsAuthorized = isAuthorized;
            IsLicensed = isLicensed;
            if (Enum.IsDefined(typeof(UIAssessmentStatus), assessmentStatus))
            {
                AssessmentStatus = (UIAssessmentStatus)assessmentStatus;
            }

            if (Enum.IsDefined(typeof(UIDeviceStatus), deviceStatus))
            {
                DeviceStatus = (UIDeviceStatus)deviceStatus;
            }

            if (Enum.IsDefined(typeof(UIDeviceStatusExtended), deviceStatusExtended))
            {
                DeviceStatusExtended = (UIDeviceStatusExtended)deviceStatusExtended;
            }

            // IsSupported has no explicit fallback, so an undefined value leaves it at the enum's
            // default (zero) member.
            if (Enum.IsDefined(typeof(IsDeviceSupportedFilter), isSupported))
            {
                IsSupported = (IsDeviceSupportedFilter)isSupported;
            }
        }

        /// <summary>
        /// Gets or sets the assessment status
        /// </summary>
        public UIAssessmentStatus AssessmentStatus { get; set; }

        /// <summary>
        /// Gets or sets the device status
        /// </summary>
        public UIDeviceStatus DeviceStatus { get; set; }

        /// <summary>
        /// Gets or sets the extended device status
        /// </summary>
        public UIDeviceStatusExtended DeviceStatusExtended { get; set; }

        /// <summary>
        /// Gets or sets the supported status; supported means support for firmware version of the device model.
        /// </summary>
        public IsDeviceSupportedFilter IsSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether LDAP and card writer configured correctly
        /// </summary>
        public bool IsAuthorized { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is licensed for all firmware remediations.
        /// </summary>
        public bool IsLicensed { get; set; }

        /// <summary>
        ///  Complete string output default.
        /// </summary>
        /// <returns> string representation of this point </returns>
        public override string ToString()
        {
            // Used for logging and debugging only; the report counts never read this text.
            return string.Format("AStatus: {0}, DevStatus: {1}, ExtDevStatus: {2}, IsSupported: {3}, IsAuthorized: {4}, IsLicensed: {5}", 
                AssessmentStatus, DeviceStatus, DeviceStatusExtended, IsSupported, IsAuthorized, IsLicensed);
        }
    }

    /// <summary>
    /// Used to create the AOTask completion email
    /// </summary>
    internal class AoRemediationStatus
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AoRemediationStatus" /> class.
        /// </summary>
        /// <param name="reasonId">The reason id for lookup</param>
        /// <param name="severity">The reasons severity</param>
        /// <param name="recAssessmentStatus">Pass fail status</param>
        /// <param name="state">The best recommendation state.</param>
        public AoRemediationStatus(int reasonId, int severity, int recAssessmentStatus, int state)
        {
            // As in AoDeviceStatus, each field keeps this fallback unless the raw integer is a
            // defined enum member; an unknown recommendation status counts as Failed.
            ReasonId = ReasonId.Unknown;
            Severity = default(UIAssessmentStatus);
            AssessmentStatus = RecommendationAssessmentStatus.Failed;
            State = RecommendationState.NotRequired;

            if (Enum.IsDefined(typeof(ReasonId), reasonId))
            {
                ReasonId = (ReasonId)reasonId;
            }

            if (Enum.IsDefined(typeof(UIAssessmentStatus), severity))
            {
                Severity = (UIAssessmentStatus)severity;
            }

            if (Enum.IsDefined(typeof(RecommendationAssessmentStatus), recAssessmentStatus))
            {
                AssessmentStatus = (RecommendationAssessmentStatus)recAssessmentStatus;
            }

            if (Enum.IsDefined(typeof(RecommendationState), state))
            {
                State = (RecommendationState)state;
            }
        }

        /// <summary>
        /// Gets or sets the reason id
        /// </summary>
        public ReasonId ReasonId { get; set; }

        /// <summary>
        /// Gets or sets the reasons severity
        /// </summary>
        public UIAssessmentStatus Severity { get; set; }

        /// <summary>
        /// Gets or sets the assessment status 
        /// </summary>
        public RecommendationAssessmentStatus AssessmentStatus { get; set; }

        /// <summary>
        /// Gets or sets the best recommendation state
        /// </summary>
        public RecommendationState State { get; set; }

        /// <summary>
        ///  Complete string output default.
        /// </summary>
        /// <returns> string representation of this object </returns>
        public override string ToString()
        {
            // The "AssessmentStatus" label prints Severity and the "RecommendationStatus" label
            // prints AssessmentStatus, so read the log text by position.
            return string.Format("Reason: {0}, AssessmentStatus: {1}, RecommendationStatus: {2}, State: {3}", 
                ReasonId, Severity, AssessmentStatus, State);
        }
    }


    /// <summary>
    /// Used to create and send the AOTask completion email
    /// </summary>
    public class AutomatedOutputEmail
    {
        /// <summary>
        /// The <see cref="AutomatedOutputEmail" /> class should only be created by calling Create
        /// </summary>
        private AutomatedOutputEmail()
        {
        }

        /// <summary>
        /// Gets the name of the task
        /// </summary>
        public string TaskName { get; private set; }

        /// <summary>
        /// Gets the name of the policy
        /// </summary>
        public string PolicyName { get; private set; }

        /// <summary>
        /// Gets the name of the group
        /// </summary>
        public string GroupName { get; private set; }

        /// <summary>
        /// Gets the group id
        /// </summary>
        public Guid DeviceGroup { get; private set; }

        /// <summary>
        /// Gets the date the task was completed
        /// </summary>
        public DateTime LastCompleted { get; private set; }

        /// <summary>
        /// Gets the number of passed devices in the group
        /// </summary>
        public int PassedDeviceCount { get; private set; }

        /// <summary>
        /// Gets the number of high risk devices in the group
        /// </summary>
        public int HighRiskCount { get; private set; }

        /// <summary>
        /// Gets the number of medium risk devices in the group
        /// </summary>
        public int MedRiskCount { get; private set; }

        /// <summary>
        /// Gets the number of low risk devices in the group
        /// </summary>
        public int LowRiskCount { get; private set; }

        /// <summary>
        /// Gets the number of devices with network connection errors
        /// </summary>
        public int NetworkConnectionErrorCount { get; private set; }

        /// <summary>
        /// Gets the number of devices with admin credential failures
        /// </summary>
        public int CredentialFailedAdminCount { get; private set; }

        /// <summary>
        /// Gets the number of devices with snmp credential failures
        /// </summary>
        public int CredentialFailedSNMPCount { get; private set; }

        /// <summary>
        /// Gets the number of devices with EWS communications errors
        /// </summary>
        public int EWSErrorCount { get; private set; }

        /// <summary>
        /// Gets the number of license required devies
        /// </summary>
        public int LicenseRequiredCount { get; private set; }

        /// <summary>
        /// Gets the number of host resolution error devices
        /// </summary>
        public int HostResolutionErrorCount { get; private set; }

        /// <summary>
        /// Gets the number of No Information returned devices
        /// </summary>
        public int NoInformationCount { get; private set; }

        /// <summary>
        /// Gets the number of devices that are not authorized
        /// </summary>
        public int NotAuthorizedErrorCount { get; private set; }

        /// <summary>
        /// Gets the number of devices that are not supported
        /// </summary>
        public int NotSupportedCount { get; private set; }

        /// <summary>
        /// Gets the number of devices that are not licensed
        /// </summary>
        public int NotLicensedCount { get; private set; }

        /// <summary>
        /// Gets the number of unassessed devices
        /// </summary>
        public int NotAssessedCount { get; private set; }

        /// <summary>
        /// Gets the number of assessed devices that returned a completion status of device success
        /// </summary>
        public int SuccessCount { get; private set; }

        /// <summary>
        /// Gets the number of assessed devices that returned a general error or not supported completion statu
        /// </summary>
        public int GeneralErrorCount { get; private set; }

        /// <summary>
        /// Gets an error message if the email did not send
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Gets or sets the device ids for this task's device group
        /// </summary>
        private List<Guid> Devices { get; set; }

        /// <summary>
        /// Gets or sets the list of AoDeviceStatus
        /// </summary>
        private Dictionary<Guid, AoDeviceStatus> DeviceStatusByDeviceID { get; set; }

        /// <summary>
        /// Gets or sets string that represents the list of Devices
        /// </summary>
        private string DevList { get; set; }

        /// <summary>
        /// Creates the email
        /// </summary>
        /// <param name="taskID">Created email for the task with this id</param>
        public static AutomatedOutputEmail Create(Guid taskID)
        {
            // The order matters: GetTaskInfo sets DeviceGroup, GetDeviceStatus needs it to fetch
            // the group members, and GetResultCounts reads the dictionary that GetDeviceStatus
            // fills.
            var aoEmail = new AutomatedOutputEmail();
            // If the task row is missing or the query fails, the names stay null and DeviceGroup
            // stays Guid.Empty; Create still returns an object.
            aoEmail.GetTaskInfo(taskID);
            aoEmail.DeviceStatusByDeviceID = aoEmail.GetDeviceStatus();
            aoEmail.GetResultCounts();
            return aoEmail;
        }

        /// <summary>
        /// Gets basic info for task
        /// </summary>
        /// <param name="taskID">Get the info for task with this id</param>
        private void GetTaskInfo(Guid taskID)
        {
            // Only the first row is read; the join to QueryFilterTable supplies the group and
            // policy for the task's device filter.
            var selectString = new StringBuilder("select top 1 stt.Name as TaskName, qft.PolicyName as PolicyName, ");
            selectString.Append("qft.GroupID as GroupID, qft.GroupName as GroupName, stt.WhenCompleted as WhenCompleted");
            selectString.Append(" from dbo.ScheduledTaskTable stt ");
            selectString.Append("inner join dbo.QueryFilterTable qft on stt.QFilterDevice_Ref = qft.ID where stt.ID = @taskID;");
            var dataSet = new DataSet();
            var dt = new DataTable();
            DataRow dr = null;

            // The task id goes in as a SQL parameter rather than being pasted into the text.
            if (this.DoQuery(selectString.ToString(), dataSet, new SqlParameter("@taskID", taskID)))
            {
                if (dataSet.Tables.Count > 0)
                {
                    dt = dataSet.Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        dr = dt.Rows[0];
                        // These casts throw InvalidCastException if a column holds DBNull; nothing
                        // in this method catches that.
                        this.TaskName = (string)dr["TaskName"];
                        this.PolicyName = (string)dr["PolicyName"];
                        this.GroupName = (string)dr["GroupName"];
                        this.DeviceGroup = (Guid)dr["GroupID"];
                        // The time stamped on the report is when the email was built; the
                        // WhenCompleted column is selected but not read.
                        this.LastCompleted = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a dictionary of AoDeviceStatus, one for each device in the group
        /// </summary>
        /// <returns>List of AoDeviceStatus</returns>
        private Dictionary<Guid, AoDeviceStatus> GetDeviceStatus()
        {
            // Fills Devices and DevList on first use; later calls reuse the cached member list.
            this.GetDeviceList();
            var selectString = new StringBuilder("select dt.ID as ID, dt.IpAddress as IP, dt.uiAssessmentStatus as AssessmentStatus, ");
            selectString.Append("dt.uiDeviceStatus as DevStatus, dt.isDeviceSupported as DevSupported, ");
            selectString.Append("dt.isAuthorized as IsAuthorized, dt.isLicensed as IsLicensed, dt.UIDeviceStatusExtended as ExtDevStatus ");
            // DevList is pasted into the SQL text as a parenthesised list of quoted GUIDs. For an
            // empty group it becomes "()", which is invalid SQL, so DoQuery logs the error and the
            // dictionary stays empty.
            selectString.AppendFormat("from dbo.DeviceTable as dt where dt.ID in {0}", this.DevList);
            var resultsDictionary = new Dictionary<Guid, AoDeviceStatus>();
            try
            {
                var dataSet = new DataSet();
                if (this.DoQuery(selectString.ToString(), dataSet))
                {
                    if (dataSet.Tables.Count > 0)
                    {
                        DataTable dt = dataSet.Tables[0];
                        foreach (DataRow dr in dt.Rows)
                        {
                            // A non-Guid ID becomes Guid.Empty, and a second such row would throw
                            // on Add below.
                            var deviceID = this.GetDbGuid(dr["ID"]);
                            var assessmentStatus = this.GetDbInt(dr["AssessmentStatus"], 0);
                            var deviceStatus = this.GetDbInt(dr["DevStatus"], 0);
                            // A null supported flag falls back to 3, which is kept only if it is a
                            // defined IsDeviceSupportedFilter member.
                            var isSupported = this.GetDbInt(dr["DevSupported"], 3);
                            var isAuthorized = this.GetDbBool(dr["IsAuthorized"], false);
                            var isLicensed = this.GetDbBool(dr["IsLicensed"], false);
                            var deviceStatusExtended = this.GetDbInt(dr["ExtDevStatus"], 0);
                            var deviceStatusDetail = new AoDeviceStatus(assessmentStatus, deviceStatus, deviceStatusExtended, isSupported, isAuthorized, isLicensed);
                            // Add throws on a duplicate ID; the catch below then returns only the
                            // rows added before it.
                            resultsDictionary.Add(deviceID, deviceStatusDetail);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors here go to the console only, not to ServiceLogger or the event log, and
                // the partial dictionary is still returned.
                Console.WriteLine(e);
            }
            
            return resultsDictionary;
        }

        /// <summary>
        /// Returns a Guid
        /// </summary>
        /// <param name="value">The object to conver to a guid</param>
        /// <returns>A Guid</returns>
        private Guid GetDbGuid(object value)
        {
            // Type tests instead of casts, so DBNull and unexpected column types quietly yield the
            // fallback.
            if (value is Guid)
            {
                return (Guid)value;
            }

            return Guid.Empty;
        }
        
        /// <summary>
        /// Returns a bool
        /// </summary>
        /// <param name="value">The object to conver to a bool</param>
        /// <param name="defaultValue">The default value for the return value</param>
        /// <returns>A bool</returns>
        private bool GetDbBool(object value, bool defaultValue)
        {
            if (value is bool)
            {
                return (bool)value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns an int
        /// </summary>
        /// <param name="value">The object to conver to an int</param>
        /// <param name="defaultValue">The default value for the return value</param>
        /// <returns>An int</returns>
        private int GetDbInt(object value, int defaultValue)
        {
            // Only a boxed Int32 matches; smallint, tinyint or bigint columns fall back to the
            // default value.
            if (value is int)
            {
                return (int)value;
            }

            return defaultValue;
        }

        /// <summary>
        /// makes list of devices in group and builds device list string
        /// </summary>
        private void GetDeviceList()
        {
            // Runs once per instance; Send relies on Devices being non-null for its assessed
            // count.
            if (this.Devices == null)
            {
                // GetGroupMembers is assumed to return a sequence; with DeviceGroup left as
                // Guid.Empty it asks for the members of that id.
                this.Devices = BizLogicMgr.Instance.GetGroupMembers(this.DeviceGroup).ToList();
                string comma = string.Empty;
                var sb = new StringBuilder("(");
                foreach (var deviceID in this.Devices)
                {
                    // Example with two ids: "('id1' , 'id2' )". The comma is added only before the
                    // second and later entries.
                    sb.AppendFormat("{0}'{1}' ", comma, deviceID);
                    comma = ", ";
                }

                sb.Append(")");
                this.DevList = sb.ToString();
            }
        }

        /// <summary>
        /// Looks through group info to determine counts for each scenario
        /// </summary>
        private void GetResultCounts()
        {
            // Each device is counted in exactly one top-level bucket by AssessmentStatus. Statuses
            // not listed here are counted nowhere.
            foreach (var kvp in this.DeviceStatusByDeviceID)
            {
                var device = kvp.Value;
                switch (device.AssessmentStatus)
                {
                    case UIAssessmentStatus.AssessedSuccess:
                        this.PassedDeviceCount++;
                        break;

                    // Only unassessed devices are broken down by extended status, so the
                    // sub-counts add up to at most NotAssessedCount. Extended statuses not listed
                    // add to no sub-count.
                    case UIAssessmentStatus.UnAssessed:
                        this.NotAssessedCount++;
                        switch (device.DeviceStatusExtended)
                        {
                            case UIDeviceStatusExtended.NetworkConnectionError:
                                this.NetworkConnectionErrorCount++;
                                break;

                            case UIDeviceStatusExtended.AdminCredentialFailed:
                                this.CredentialFailedAdminCount++;
                                break;

                            case UIDeviceStatusExtended.SNMPCredentialFailed:
                                this.CredentialFailedSNMPCount++;
                                break;

                            case UIDeviceStatusExtended.DeviceNotSupported:
                                this.NotSupportedCount++;
                                break;

                            case UIDeviceStatusExtended.EWSError:
                                this.EWSErrorCount++;
                                break;

                            case UIDeviceStatusExtended.NotAuthorized:
                                this.NotAuthorizedErrorCount++;
                                break;

                            case UIDeviceStatusExtended.LicenseRequiredForAssessment:
                                this.LicenseRequiredCount++;
                                break;

                            case UIDeviceStatusExtended.HostResolutionError:
                                this.HostResolutionErrorCount++;
                                break;

                            case UIDeviceStatusExtended.DeviceAssessedButNoInformation:
                                this.NoInformationCount++;
                                break;

                            case UIDeviceStatusExtended.DeviceAssessedWithErrors:
                                this.GeneralErrorCount++;
                                break;

                            case UIDeviceStatusExtended.DeviceAssessedSuccess:
                                this.SuccessCount++;
                                break;
                        }

                        break;

                    case UIAssessmentStatus.AssessedLowSeverity:
                        this.LowRiskCount++;
                        break;

                    case UIAssessmentStatus.AssessedMedSeverity:
                        this.MedRiskCount++;
                        break;

                    case UIAssessmentStatus.AssessedHighSeverity:
                        this.HighRiskCount++;
                        break;
                }
            }
        }

        /// <summary>
        /// Does query on the database
        /// </summary>
        /// <param name="query">The query to perform</param>
        /// <param name="dataSet">Receives the data set</param>
        /// <param name="parameters">The query parameters</param>
        /// <returns>True on success</returns>
        private bool DoQuery(string query, DataSet dataSet, params SqlParameter[] parameters)
        {
            // Declared outside the try so the finally block can close a connection opened anywhere
            // inside it.
            var conn = (SqlConnection)null;
            try
            {
                 conn = new SqlConnection(DataConstants.DBConnectionString);
                var sqlDataAdapter = new SqlDataAdapter(query, conn);
                sqlDataAdapter.SelectCommand.Parameters.AddRange(parameters);
                // Fill opens and closes the connection itself; the Close in the finally block
                // covers failures in between.
                sqlDataAdapter.Fill(dataSet);
                return true;
            }
            catch (SqlException sle)
            {
                // The full query text, including the pasted device-id list, goes into the log and
                // the Windows event log.
                var msg = string.Format("Error - Maybe a DB access issue - calling AutomatedOutputEmail.DoQuery('{0}') {1}", query, sle.Message);
                ServiceLogger.Error(msg);
                EventLog.WriteEntry(DataConstants.SMSvcName, msg, EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                var msg = string.Format("Error calling AutomatedOutputEmail.DoQuery('{0}') {1}", query, e.Message);
                ServiceLogger.Error(msg);
                EventLog.WriteEntry(DataConstants.SMSvcName, msg, EventLogEntryType.Error);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }

            // Reached only after an exception; callers see false and an empty or partly filled
            // DataSet.
            return false;
        }

        /// <summary>
        /// Indicates whether email address is valid.
        /// </summary>
        /// <param name="emailAddress">The email address</param>
        /// <returns>true if valid, false if invalid</returns>
        private bool ValidateEmailAddress(string emailAddress)
        {
            // don't allow null or empty
            if (string.IsNullOrEmpty(emailAddress))
            {
                // Both the sender and the recipient list pass through here, so an empty recipient
                // setting blocks sending.
                return false;
            }

            // allow trailing semi-colon or comma
            Regex rxValidateEmail = new Regex("^^([\\w+-.%]+@[\\w-.]+\\.[A-Za-z]+((;|,)\\s*)?)+$");
            return rxValidateEmail.IsMatch(emailAddress);
        }

        /// <summary>
        /// Sends the email
        /// </summary>
        /// <param name="taskStatus">Receives the task status if there is a delivery error</param>
        /// <param name="showDetails">true to show in email</param>
        /// <returns>Returns true if sent</returns>
        public bool Send(ref TaskStatus taskStatus, bool showDetails = false)
        {
            // An invalid SMTP server, sender or recipient setting is reported as
            // MissingEmailInformation and no message is built.
            var tAddr = BizLogicMgr.Instance.ServerConfig;
            if (string.IsNullOrEmpty(tAddr.SmtpServer) || !this.ValidateEmailAddress(tAddr.SmtpFromAddress) || !this.ValidateEmailAddress(tAddr.SmtpRecipients))
            {
                taskStatus = TaskStatus.MissingEmailInformation;
                return false;
            }

            // MailMessage accepts a comma-separated recipient string; the validation above also
            // lets semicolon separators through.
            using (MailMessage message = new MailMessage(tAddr.SmtpFromAddress, tAddr.SmtpRecipients.Replace(';', ',').TrimEnd(',', ' ')))
            {
                message.IsBodyHtml = true;
                message.Subject = tAddr.SmtpSubjectLine;
                string httpMgmtTitle = Properties.Resources.stringHPSMReport;
                // The product title shown in the report depends on the configured resource key,
                // compared case-insensitively through ToLower.
                if (DataConstants.HPSMReportHeaderResourceKey.ToLower() == "stringhpsireport")
                {
                    httpMgmtTitle = Properties.Resources.stringHPSIReport;
                }

                var sb = new StringBuilder(Properties.Resources.autooutputemail.Replace("##ProductName##", httpMgmtTitle));
                sb.Replace(Properties.Resources.AoTaskName, this.TaskName);
                sb.Replace(Properties.Resources.AoPolicyName, this.PolicyName);
                // The internal root name "Custom Groups" is replaced by the display name for all
                // groups; ordinal comparison makes the match exact and case-sensitive.
                sb.Replace(Properties.Resources.AoDeviceGroup, string.CompareOrdinal("Custom Groups", this.GroupName) == 0 ? Properties.Resources.AllGroupsRootGroupName : this.GroupName);
                sb.Replace(Properties.Resources.AoDate, this.LastCompleted.ToString("f"));
                // Throws NullReferenceException if Devices was never loaded; Create always loads
                // it first.
                sb.Replace(Properties.Resources.AoDevicesAssessed, this.Devices.Count.ToString(CultureInfo.InvariantCulture));
                var sb2 = new StringBuilder();
                if (this.PassedDeviceCount > 0)
                {
                    sb2.AppendFormat("<tr style=\"font-weight: bold;\">{0} Device(s) successfully assessed and remediated</tr>", this.PassedDeviceCount).AppendLine();
                }

                if (this.NotAssessedCount > 0)
                {
                    sb2.AppendFormat("<tr style=\"font-weight: bold;\">{0} Device(s) unassessed, of these: </tr>", this.NotAssessedCount).AppendLine();
                    if (this.NoInformationCount > 0)
                    {
                        sb2.AppendFormat("<tr style=\"padding: 10px 40px;\">{0} - No Information</tr>", this.NoInformationCount).AppendLine();
                    }

                    if (this.NetworkConnectionErrorCount > 0)
                    {
                        sb2.AppendFormat("<tr style=\"padding: 10px 40px;\">{0} - Network Connection Error</tr>", this.NetworkConnectionErrorCount).AppendLine();
                    }

                    if (this.NotSupportedCount > 0)
                    {
                        sb2.AppendFormat("<tr style=\"padding: 10px 40px;\">{0} Device(s) Not Supported</tr>", this.NotSupportedCount).AppendLine();
                    }

                    if (this.EWSErrorCount > 0)
                    {
                        sb2.AppendFormat("<tr style=\"padding: 10px 40px;\">{0} - Connection Refused</tr>", this.EWSErrorCount).AppendLine();
                    }

                    // Admin and SNMP credential failures share one row that shows their sum.
                    if (this.CredentialFailedSNMPCount > 0 || this.CredentialFailedAdminCount > 0)
                    {
                        sb2.AppendFormat("<tr style=\"padding: 10px 40px;\">{0} - Credentials Failed</tr>", this.CredentialFailedAdminCount + this.CredentialFailedSNMPCount).AppendLine();
                    }

                    if (this.NotAuthorizedErrorCount > 0)
                    {
                        sb2.AppendFormat("<tr style=\"padding: 10px 40px;\">{0}  Device(s) Not Authorized</tr>", this.NotAuthorizedErrorCount).AppendLine();
                    }

                    if (this.LicenseRequiredCount > 0)
                    {
                        sb2.AppendFormat("<tr style=\"padding: 10px 40px;\">{0} - License Required for Assessment</tr>", this.LicenseRequiredCount).AppendLine();
                    }

                    if (this.HostResolutionErrorCount > 0)
                    {
                        sb2.AppendFormat("<tr style=\"padding: 10px 40px;\">{0} - Hostname Resolution Error</tr>", this.HostResolutionErrorCount).AppendLine();
                    }

                    if (this.GeneralErrorCount > 0)
                    {
                        sb2.AppendFormat("<tr style=\"padding: 10px 40px;\">{0} - General Error</tr>", this.GeneralErrorCount).AppendLine();
                    }

                    // This row reports unassessed devices whose extended status was
                    // DeviceAssessedSuccess.
                    if (this.SuccessCount > 0)
                    {
                        sb2.AppendFormat("<tr style=\"padding: 10px 40px;\">{0} - Good</tr>", this.SuccessCount).AppendLine();
                    }
                }

                if (this.LowRiskCount > 0)
                {
                    sb2.AppendFormat("<tr style=\"font-weight: bold;\">{0} Device(s) with Low Risk Issues remaining</tr>", this.LowRiskCount).AppendLine();
                }

                if (this.MedRiskCount > 0)
                {
                    sb2.AppendFormat("<tr style=\"font-weight: bold;\">{0} Device(s) with Medium Risk Issues remaining</tr>", this.MedRiskCount).AppendLine();
                }

                if (this.HighRiskCount > 0)
                {
                    sb2.AppendFormat("<tr style=\"font-weight: bold;\">{0} Device(s) with High Risk Issues remaining</tr>", this.HighRiskCount).AppendLine();
                }

                // Weights are 10 for high, 3 for medium and 1 for low. Example: 2 high, 1 medium
                // and 4 low give 20 + 3 + 4 = 27. Unassessed devices add nothing.
                int totalScore = 10 * this.HighRiskCount + 3 * this.MedRiskCount + this.LowRiskCount;
                sb2.AppendFormat("<tr style=\"font-weight: bold; padding: 10px;\">Total Score = {0} ({1}*10 (high) + {2}*3 (medium) + {3} (low))</tr>", totalScore, this.HighRiskCount, this.MedRiskCount, this.LowRiskCount).AppendLine();
                // Every result row replaces one placeholder in the template, so rows with a zero
                // count are left out entirely.
                sb.Replace(Properties.Resources.AoRemediationResultsListItem, sb2.ToString());
                message.Body = sb.ToString();
                try
                {
                    using (var client = new SmtpClient(tAddr.SmtpServer, tAddr.SmtpPort))
                    {
                        client.EnableSsl = tAddr.SmtpEnableSSL;
                        client.UseDefaultCredentials = tAddr.SmtpUseDefaultCredentials;
                        client.Send(message);
                    }

                    return true;
                }
                catch (Exception e)
                {
                    ServiceLogger.Error(string.Format("AutomatedOutputEmail.Send: Exception: {0}", e.Message));
                    // A delivery failure is reported with the same status as missing settings; the
                    // exception text goes only to the log.
                    taskStatus = TaskStatus.MissingEmailInformation;
                }

            }

            return false;
        }
    }
}

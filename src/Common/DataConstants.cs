using System;
using System.Configuration;
using System.Globalization;

namespace Common
{
    /// <summary>
    /// Settings of the service. Every value has a working default; InitializeFromAppConfig
    /// replaces it with the host's app.config value where one is given (appSettings key of the
    /// same name as the member; the connection string may also come from the connectionStrings
    /// entry "DBConnectionString"). The DB_* names are fixed names of DataSet tables and columns.
    /// </summary>
    public class DataConstants
    {
        #region DataSet table and column names

        public const string DB_TABLE_DEVICE = "Devices";
        public const string DB_TABLE_TASK = "Tasks";

        public const string DB_COLUMN_COUNT = "count";
        public const string DB_COLUMN_NUM_RECS_HIGH_SEVERITY_NO_PASS = "NumRecsHighSeverityNoPass";
        public const string DB_COLUMN_NUM_RECS_MEDIUM_SEVERITY_NO_PASS = "NumRecsMediumSeverityNoPass";
        public const string DB_COLUMN_NUM_RECS_LOW_SEVERITY_NO_PASS = "NumRecsLowSeverityNoPass";
        public const string DB_COLUMN_NUM_RECS_PASS = "NumRecsPass";
        public const string DB_COLUMN_NUM_PL_SEVERITY_HIGH_WITH_PASS = "NumPLsHighSeverityWithPass";
        public const string DB_COLUMN_NUM_PL_SEVERITY_MEDIUM_WITH_PASS = "NumPLsMediumSeverityWithPass";
        public const string DB_COLUMN_NUM_PL_SEVERITY_LOW_WITH_PASS = "NumPLsLowSeverityWithPass";

        #endregion

        #region Database

        public static string DBConnectionString = "Data Source=127.0.0.1;Initial Catalog=Locksmith;User ID=locksmith;Password=locksmith";

        /// <summary>Schema (or database.schema) put in front of every table name in the queries.</summary>
        public static string QUERY_TABLE_PREFIX = "dbo";

        /// <summary>The service looks after its database (maintenance task, log shrink).</summary>
        public static bool manageDB = true;

        /// <summary>Shrink the database log file at start-up (only together with manageDB).</summary>
        public static bool shrinkDB = false;

        #endregion

        #region Service

        public static string EVENT_SOURCE = "LocksmithService";
        public static string SMSvcName = "LocksmithService";
        public static bool inDebugMode = false;
        public static bool restartTasksASAP = false;
        public static bool showSystemCreatedTasks = false;
        public static TimeSpan autoGroupFilterExecutionFrequency = TimeSpan.FromMinutes(15);

        #endregion

        #region Device requests

        /// <summary>Most devices in one request to the device platform; 0 means no limit.</summary>
        public static int numberDevicesInEAPRequest = 100;

        /// <summary>Devices processed between two task checkpoints.</summary>
        public static int numberDevicesInEAPTaskCheckpointInterval = 50;

        /// <summary>Milliseconds to wait before a request to the device platform is tried again.</summary>
        public static int timeBetweenEapRetry = 5000;

        public static int eapRetryLimit = 2;
        public static int snmpRequestTimeout = 5000;
        public static int verificationSnmpRequestTimeout = 10000;
        public static bool ignoreDSSManagementServer = true;
        public static LSCheckFWSettingListEnableType eapFWWhiteListSetting = LSCheckFWSettingListEnableType.NotSet;
        public static LSCheckFWSettingListEnableType eapFWBlackListSetting = LSCheckFWSettingListEnableType.NotSet;

        #endregion

        #region Firmware index

        public static string PRINTER_FW_URL = string.Empty;
        public static string JD_FW_URL = string.Empty;
        public static TimeSpan firmwareIndexUpdateThreshold = TimeSpan.FromHours(24);

        // Run-time state: when the index files were last fetched from the web.
        public static DateTime devicefirmwareIndexUpdateLastAttemptedTime = new DateTime(1900, 1, 1);
        public static DateTime jetdirectfirmwareIndexUpdateLastAttemptedTime = new DateTime(1900, 1, 1);

        #endregion

        #region Certificates

        public static int caManagerMaxThreadCount = 5;
        public static string opentrustEndPoint = string.Empty;
        public static string zone = string.Empty;
        public static string issuedByName = string.Empty;
        public static string issuesToName = string.Empty;
        public static string contactEmail = string.Empty;
        public static string raCertificateSubjectName = string.Empty;

        #endregion

        #region Reports

        public static string exportReportsFileLocation = string.Empty;
        public static bool sendOnlyExecutiveSummaryOverEmail = false;

        /// <summary>Name of the resource string used as product title in reports and e-mail.</summary>
        public static string HPSMReportHeaderResourceKey = "stringHPSMReport";

        #endregion

        /// <summary>
        /// Reads the settings from the host's app.config. A missing key keeps the current value;
        /// a value that cannot be read as the member's type is an error.
        /// </summary>
        public void InitializeFromAppConfig()
        {
            ConnectionStringSettings connection = ConfigurationManager.ConnectionStrings["DBConnectionString"];
            if (connection != null && !string.IsNullOrEmpty(connection.ConnectionString))
            {
                DBConnectionString = connection.ConnectionString;
            }
            else
            {
                DBConnectionString = ReadString("DBConnectionString", DBConnectionString);
            }

            QUERY_TABLE_PREFIX = ReadString("QUERY_TABLE_PREFIX", QUERY_TABLE_PREFIX);
            manageDB = ReadBool("manageDB", manageDB);
            shrinkDB = ReadBool("shrinkDB", shrinkDB);

            EVENT_SOURCE = ReadString("EVENT_SOURCE", EVENT_SOURCE);
            SMSvcName = ReadString("SMSvcName", SMSvcName);
            inDebugMode = ReadBool("inDebugMode", inDebugMode);
            restartTasksASAP = ReadBool("restartTasksASAP", restartTasksASAP);
            showSystemCreatedTasks = ReadBool("showSystemCreatedTasks", showSystemCreatedTasks);
            autoGroupFilterExecutionFrequency = ReadTimeSpan("autoGroupFilterExecutionFrequency", autoGroupFilterExecutionFrequency);

            numberDevicesInEAPRequest = ReadInt("numberDevicesInEAPRequest", numberDevicesInEAPRequest);
            numberDevicesInEAPTaskCheckpointInterval = ReadInt("numberDevicesInEAPTaskCheckpointInterval", numberDevicesInEAPTaskCheckpointInterval);
            timeBetweenEapRetry = ReadInt("timeBetweenEapRetry", timeBetweenEapRetry);
            eapRetryLimit = ReadInt("eapRetryLimit", eapRetryLimit);
            snmpRequestTimeout = ReadInt("snmpRequestTimeout", snmpRequestTimeout);
            verificationSnmpRequestTimeout = ReadInt("verificationSnmpRequestTimeout", verificationSnmpRequestTimeout);
            ignoreDSSManagementServer = ReadBool("ignoreDSSManagementServer", ignoreDSSManagementServer);
            eapFWWhiteListSetting = ReadEnum("eapFWWhiteListSetting", eapFWWhiteListSetting);
            eapFWBlackListSetting = ReadEnum("eapFWBlackListSetting", eapFWBlackListSetting);

            PRINTER_FW_URL = ReadString("PRINTER_FW_URL", PRINTER_FW_URL);
            JD_FW_URL = ReadString("JD_FW_URL", JD_FW_URL);
            firmwareIndexUpdateThreshold = ReadTimeSpan("firmwareIndexUpdateThreshold", firmwareIndexUpdateThreshold);

            caManagerMaxThreadCount = ReadInt("caManagerMaxThreadCount", caManagerMaxThreadCount);
            opentrustEndPoint = ReadString("opentrustEndPoint", opentrustEndPoint);
            zone = ReadString("zone", zone);
            issuedByName = ReadString("issuedByName", issuedByName);
            issuesToName = ReadString("issuesToName", issuesToName);
            contactEmail = ReadString("contactEmail", contactEmail);
            raCertificateSubjectName = ReadString("raCertificateSubjectName", raCertificateSubjectName);

            exportReportsFileLocation = ReadString("exportReportsFileLocation", exportReportsFileLocation);
            sendOnlyExecutiveSummaryOverEmail = ReadBool("sendOnlyExecutiveSummaryOverEmail", sendOnlyExecutiveSummaryOverEmail);
            HPSMReportHeaderResourceKey = ReadString("HPSMReportHeaderResourceKey", HPSMReportHeaderResourceKey);
        }

        private static string ReadString(string key, string current)
        {
            string value = ConfigurationManager.AppSettings[key];
            return value ?? current;
        }

        private static bool ReadBool(string key, bool current)
        {
            string value = ConfigurationManager.AppSettings[key];
            return value == null ? current : bool.Parse(value.Trim());
        }

        private static int ReadInt(string key, int current)
        {
            string value = ConfigurationManager.AppSettings[key];
            return value == null ? current : int.Parse(value.Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>A time span as "hh:mm:ss" (or "d.hh:mm:ss").</summary>
        private static TimeSpan ReadTimeSpan(string key, TimeSpan current)
        {
            string value = ConfigurationManager.AppSettings[key];
            return value == null ? current : TimeSpan.Parse(value.Trim(), CultureInfo.InvariantCulture);
        }

        private static T ReadEnum<T>(string key, T current) where T : struct
        {
            string value = ConfigurationManager.AppSettings[key];
            return value == null ? current : (T)Enum.Parse(typeof(T), value.Trim(), true);
        }
    }
}

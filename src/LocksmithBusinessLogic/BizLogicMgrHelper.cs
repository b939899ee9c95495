/*
 * Holds the SQL text pieces of the partial class BizLogicMgrHelper, shaped to be joined by string
 * concatenation into SQL Server queries: column names, keywords, WHERE fragments with named @
 * parameters, select-column lists and paging wrappers. Most pieces carry their own padding spaces,
 * and many open a parenthesis they do not close, so they form valid SQL only when joined in order
 * with pieces such as QUERY_WHERE_CLAUSE_BASE, AND and PARENTHESIS_WITH_SPACES. The const pieces
 * are fixed at compile time, while the string fields declared later have no initializer. Any
 * fragment that names an @ parameter needs a SqlParameter of that name on the command that runs
 * it.
 */
using System.Data.SqlClient;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// This file contains all queries used by the business logic manager in Locksmith. 
    /// </summary>

    public partial class BizLogicMgrHelper
    {
        private const string DB_STATUS_STR = " status: ";
        /// <summary>
        /// If assigned to SqlCommand.CommandTimeout, which counts seconds, 300 gives a command five
        /// minutes before it times out.
        /// </summary>
        private const int MAX_DB_COMMAND_TIMEOUT = 300;

        // common db column names
        private const string DB_COLUMN_LABEL_NAME = "LabelName";
        private const string DB_COLUMN_USAGE_REF_NAME = "UsageReferenceName";

        /// <summary>
        /// Matches the NumRecords alias produced by QUERY_REC_COUNT_BASE and
        /// DEVICE_PAGING_SELECT_REC_COUNT_BASE, so the result of either count query can be read
        /// under this one name.
        /// </summary>
        private const string DB_COLUMN_NUM_RECORDS = "NumRecords";
        private const string DB_COLUMN_ID_LOWER_CASE = "id";
        /// <summary>
        /// Matches the RecID alias that QUERY_DEVICE_CHANGED_SEARCH_BASE gives to
        /// d.RecommendationID.
        /// </summary>
        private const string DB_COLUMN_REC_ID = "RecID";

        private const string DB_COLUMN_ROOT_GROUP_NAME = "RootGroupName";
        private const string DB_COLUMN_CHILD_GROUP_NAME = "ChildGroupName";
        private const string DB_COLUMN_GROUP_NAME = "GroupName";

        private const string DB_COLUMN_UI_ASSESSMENT_STATUS = "uiAssessmentStatus";
        private const string DB_COLUMN_DEVICE_ID = "DeviceID";
        private const string DB_COLUMN_IP_ADDRESSS = "IpAddress";
        private const string DB_COLUMN_NEXT_RUN_DATE = "NextRunDate";

        private const int NUM_DAYS_TO_WAIT_BEFORE_DELETING_MARKED_ITEMS = 1;
        private const string SHRINK_DB_COMMAND = " EXEC sp_configure DBCC Shrinkdatabase ('MIVITEC', TRUNCATEONLY) ";
        /// <summary>
        /// Unlike the constants around it, this is a mutable instance field with no initializer, so
        /// it reads as null until something assigns it.
        /// </summary>
        private string TEST_DB_COMMAND;

        // common query strings
        private const string QUERY_SEARCH_BASE_WITH_TOP     = "select TOP ";
        /// <summary>
        /// Aliases the count as count, while QUERY_REC_COUNT_BASE aliases it as NumRecords, so
        /// whoever reads the result must use the alias that belongs to the base chosen.
        /// </summary>
        private const string QUERY_SELECT_COUNT             = "select count(*) as count ";
        /// <summary>
        /// Carries no column list, so one must be appended, such as QUERY_SERVER_SEARCH_BASE; being
        /// public, it is visible outside this class.
        /// </summary>
        public  const string QUERY_SEARCH_BASE_NOT_TOP      = "select ";
        /// <summary>
        /// Keywords and separators bring their own surrounding spaces, so joining select, columns,
        /// from text and this piece with plain concatenation never fuses two tokens.
        /// </summary>
        public  const string QUERY_WHERE_CLAUSE_BASE        = " where ";
        /// <summary>
        /// Followed by a column or expression and then DESCEND or ASCEND; SQL Server sorts
        /// ascending when neither is given.
        /// </summary>
        private const string QUERY_SEARCH_ORDER_BY          = " order BY ";
        private const string DESCEND                        = " desc ";
        private const string ASCEND                         = " asc ";
        /// <summary>
        /// The LIKE fragments do not add this themselves: a parameter value of %abc% matches any
        /// text containing abc, while abc alone matches only the exact text.
        /// </summary>
        private const string PERCENT_WILDCARD               = "%";
        public  const string AND                            = " AND ";
        /// <summary>
        /// Closes the lists opened by the *_LIST_START fragments, which end in "in ( " and are
        /// otherwise unbalanced; QUERY_LIST_END holds the same text.
        /// </summary>
        private const string PARENTHESIS_WITH_SPACES        = " ) ";
        /// <summary>
        /// Separates items in an in ( ... ) list: for ids 3 and 7, "  ID in ( " + "3" + this + "7"
        /// + " ) " gives "  ID in ( 3 , 7 ) ".
        /// </summary>
        public  const string COMMA_WITH_SPACES              = " , ";

        // queries where clauses for policies search
        private const string QUERY_WHERE_POLICY_NAME_LIKE = "( sp.Name like @policyName )";
        /// <summary>
        /// Policy fragments refer to the alias sp, so they work only with a FROM clause that
        /// defines it.
        /// </summary>
        private const string QUERY_WHERE_POLICY_DB_ID = "( sp.ID = @policyDBID )";
        private const string QUERY_WHERE_POLICY_IS_VALID = "( sp.PolicyState = @policyIsValid )";

        // queries where clause for tasks search
        private const string QUERY_WHERE_TASK_PARENT_ID = "( stt.TaskParentID = @taskParentID)";
        private const string QUERY_WHERE_TASK_NAME_LIKE = "( stt.Name like @taskName )";
        private const string QUERY_WHERE_TASKS_POLICY_NAME_LIKE = "( qft.PolicyName like @tasksPolicyName )";
        /// <summary>
        /// Ends in an open list: status values are appended as text, separated by COMMA_WITH_SPACES
        /// and closed with PARENTHESIS_WITH_SPACES. With no values the text becomes "stt.Status in
        /// (  ) ", which SQL Server rejects as a syntax error.
        /// </summary>
        private const string QUERY_WHERE_TASK_STATE_LIST_START = "  stt.Status in ( ";
        /// <summary>
        /// Has no table alias, unlike the stt fragments, so it fits statements that name the table
        /// directly.
        /// </summary>
        private const string QUERY_WHERE_UPDATE_TASK_ID_LIST_START = "  ID in ( ";
        private const string QUERY_WHERE_UPDATE_TASK_ID_TO_REC_LIST_START = "  Value_KEY_ID in ( ";
        private const string QUERY_WHERE_TASK_DATE_RANGE = "( @startDate <= stt.LastRunDate AND  @endDate >= stt.LastRunDate) ";
        private const string QUERY_WHERE_TASK_GROUP_NAME_LIKE = "( gtRoot.Name like @taskGroupName  OR gtChildren.Name like @taskGroupName)";

        // queries where clause for assessment results search
        private const string QUERY_WHERE_ASSESSMENT_DATE_RANGE  = " ( @startDate <= ar.Date AND  @endDate >= ar.Date ) ";
        private const string QUERY_WHERE_ASSESSMENT_NAME_LIKE   = " ( ar.Name like @assessmentName)";
        /// <summary>
        /// Reads sp.PolicyName, not the sp.Name used by the policy search fragment, so the table
        /// behind the sp alias here must have a PolicyName column.
        /// </summary>
        private const string QUERY_WHERE_ASSESSMENT_POLICY_NAME_LIKE = " ( sp.PolicyName like @policyName)";        

        // queries for server table     
        private const string QUERY_SERVER_SEARCH_BASE = "  s.ID as ID, s.name as Name, s.address as Address, s.HostName as HostName, s.ipV4SubNetMask  as ipV4SubNetMask,  s.serverConnectionStatus  as serverConnectionStatus, s.state as State, s.role as Role, s.lastSuccessfulConnectionTime  as lastSuccessfulConnectionTime,  s.lastAttemptedConnectionTime   as lastAttemptedConnectionTime, s.url as uRL, s.retryCount as RetryCount ";
        /// <summary>
        /// Pairs with QUERY_SERVER_SEARCH_BASE, whose column list has no select keyword and so
        /// needs QUERY_SEARCH_BASE_NOT_TOP, or QUERY_SEARCH_BASE_WITH_TOP plus a count, in front of
        /// it.
        /// </summary>
        private const string QUERY_SERVER_WHERE_NAME_LIKE = "( s.name like @name )";

        // paging recCount select
        // paging devices
        private const string QUERY_REC_COUNT_BASE = "select Count(*) as NumRecords ";
        /// <summary>
        /// Opens a row_number() window. The pieces fit together as this base, an order by,
        /// DEVICE_PAGING_SELECT_END, a column list, the from and where text,
        /// DEVICE_PAGING_WHERE_START and then bounds such as "51 AND 100". Row numbers start at 1
        /// and between is inclusive, so those bounds keep rows 51 through 100, the second page of
        /// 50.
        /// </summary>
        private const string DEVICE_PAGING_SELECT_BASE = "select * from ( select row_number() over ( ";
        /// <summary>
        /// Wraps the same windowed inner query in Count(*), returning the number under NumRecords
        /// instead of the rows.
        /// </summary>
        private const string DEVICE_PAGING_SELECT_REC_COUNT_BASE = "select Count(*)as NumRecords from ( select row_number() over ( ";
        /// <summary>
        /// Closes the over ( clause and names the window column row, which
        /// DEVICE_PAGING_WHERE_START filters on; the trailing comma means a column list must
        /// follow.
        /// </summary>
        private const string DEVICE_PAGING_SELECT_END = "  ) as row, ";
        /// <summary>
        /// Closes the derived table as a, which lets the outer query filter on row, because a
        /// window function result cannot be filtered in the WHERE of the same select.
        /// </summary>
        private const string DEVICE_PAGING_WHERE_START = " ) as a where row between ";
        private const string DEVICE_PAGING_DEFAULT_ORDER_BY_COLUMN = " order by d.IpAddress asc ";

        // common device where clauses used
        private const string QUERY_DEVICE_SEARCH_BASE = "  d.ID as ID, d.MaxAssessmentStatus as MaxAssessmentStatus, d.ConnectivityStatus  as ConnectivityStatus,   d.isManaged as IsManaged, d.isDeviceSupported as IsDeviceSupported, d.HasValidCredentials as HasValidCredentials, d.uiDeviceStatus as UIDeviceStatus, d.UIDeviceStatusExtended as UIDeviceStatusExtended,  d.uiAssessmentStatus as UIAssessmentStatus, d.isLicensed as IsLicensed, d.isAuthorized as IsAuthorized,  d.SerialNumber as SerialNumber,   d.DeviceName as DeviceName, d.IpAddress as IpAddress, d.MacAddress as MacAddress, d.HostName as HostName,  d.wasHdapDiscovered as WasHdapDiscovered,  d.lastPolicyName as LastPolicyName, d.numberRecommendations as NumberRecommendations, d.NetworkFWIsSupported as NetworkFWIsSupported, d.LastAssessedDate as LastAssessedDate, d.Model as Model, d.HasCredentialsSet as HasCredentialsSet,  d.NetworkModelIsSupported as NetworkModelIsSupported, d.ModelIsSupported as ModelIsSupported, d.FWIsSupported as FWIsSupported,  d.NetworkModel  as NetworkModel, d.DeviceFWVersion as DeviceFWVersion, d.NetworkFWVersion as NetworkFWVersion, d.NetworkAddress as NetworkAddress,   d.NotLicensedForAssessmentError  as NotLicensedForAssessmentError,  d.CannotAccessEWS  as CannotAccessEWS,  d.AdminCredentialWorks  as AdminCredentialWorks,  d.SnmpV1ReadWorks  as SnmpV1ReadWorks, d.SnmpV1ReadWriteWorks  as SnmpV1ReadWriteWorks,  d.SnmpV3Works  as SnmpV3Works, d.PjlCredentialWorks  as PjlCredentialWorks, d.BootLoaderCredentialWorks  as BootLoaderCredentialWorks,  d.DiskEncryptionCredentialWorks  as DiskEncryptionCredentialWorks, d.SslValidCert as SslValidCert, LastChangedWhen as LastChangedWhen, d.creationTime as CreatedDate,d.EnforceSslCertifcateValidation as EnforceSslCertifcateValidation,  d.DeviceHostName as DeviceHostName, d.IsNewDevice as IsNewDevice ";
        /// <summary>
        /// Readers of the rows see the aliases, not the table columns: d.RecommendationID comes
        /// back as RecID, and d.ToXML and d.FromXML as ToValue and FromValue.
        /// QUERY_DEVICE_SEARCH_BASE likewise returns d.creationTime as CreatedDate.
        /// </summary>
        private const string QUERY_DEVICE_CHANGED_SEARCH_BASE = "  d.ID as ID, d.RecommendationID as RecID, d.PolicyName  as PolicyName,    d.PLSeverity as PolicyLabelSeverity, d.TaskName as TaskName, d.DeviceName as DeviceName,   d.HostName as HostName, d.MacAddress as MacAddress,   d.PolicySetID as PolicySetId, d.IPAddress as IPAddress, d.Date as Date, d.ToXML  as ToValue, d.FromXML as FromValue,   d.ReasonId as ReasonId, d.PolicyItemName as PolicyItemName, d.AssessName as AssessName";


        // where clause for paging
        private const int MAX_DEVICES_TO_SELECT_FOR_DELETE = 10000;

        // where clause for devices search
        private const string QUERY_DEVICE_WHERE_UI_ASSESSMENT_STATUS_IN = "  d.uiAssessmentStatus in ( ";
        /// <summary>
        /// Ends with the operator and no value or parameter, so the compared value is appended as
        /// text directly after it.
        /// </summary>
        private const string QUERY_DEVICE_WHERE_UI_ASSESSMENT_STATUS_NOT_EQUAL_TO = "  d.uiAssessmentStatus != ";
        private const string QUERY_DEVICE_WHERE_POLICY_NAME_LIKE = "( d.lastPolicyName like @policyName )";
        private const string QUERY_DEVICE_WHERE_TASK_NAME_LIKE = "( d.taskName like @taskName )";
        private const string QUERY_DEVICE_WHERE_POLICY_LABEL_NAME_LIKE = "( d.PolicyLabelName like @policyLabelName )";
        public  const string QUERY_DEVICE_WHERE_IPADDRESS_LIKE = "( d.IpAddress like @ipAddress )";
        /// <summary>
        /// Inclusive at both ends, tested against d.Date of the change rows rather than a device
        /// column.
        /// </summary>
        private const string QUERY_DEVICE_CHANGE_DATE_RANGE = " ( @startDate <= d.Date AND  @endDate  >= d.Date ) ";
        private const string QUERY_DEVICE_WHERE_ID_LIST_START = "  d.ID in ( ";
        /// <summary>
        /// The same list as QUERY_DEVICE_WHERE_ID_LIST_START without the d. prefix, for statements
        /// that name the table without an alias; the DeviceID pair below is split the same way.
        /// </summary>
        private const string QUERY_UPDATE_DEVICE_WHERE_ID_LIST_START = "  ID in ( ";
        private const string QUERY_DEVICE_CHANGE_WHERE_ID_LIST_START = "  d.DeviceID in ( ";
        private const string QUERY_UPDATE_DEVICE_CHANGE_WHERE_ID_LIST_START = "  DeviceID in ( ";

        /// <summary>
        /// Each of these opens a list on a status or flag column and, like the other *_LIST_START
        /// pieces, needs values appended and a closing parenthesis.
        /// </summary>
        private const string QUERY_WHERE_DEVICE_UI_STATUS_LIST_START = "  d.uiDeviceStatus in ( ";
        private const string QUERY_WHERE_DEVICE_SUPPORTED_LIST_START = "  d.isDeviceSupported in ( ";
        private const string QUERY_WHERE_DEVICE_CREDENTIALS_STATUS_LIST_START = "  d.HasValidCredentials in ( ";
        private const string QUERY_WHERE_DEVICE_EXTENDED_UI_STATUS_LIST_START = "  d.UIDeviceStatusExtended in ( ";
        /// <summary>
        /// Used as a matched pair: QUERY_LIST_START + "1" + COMMA_WITH_SPACES + "2" +
        /// QUERY_LIST_END gives " ( 1 , 2 ) ".
        /// </summary>
        public const string QUERY_LIST_START = " ( ";
        public const string QUERY_LIST_END = " ) ";

        private const string QUERY_DEVICE_WHERE_HOST_NAME_LIKE = "( d.HostName like @deviceHostName )";
        private const string QUERY_DEVICE_WHERE_NETWORK_MODEL_LIKE = "( d.NetworkModel like @networkModel )";
        private const string QUERY_DEVICE_WHERE_NETWORK_FW_VERSION_LIKE = "( d.NetworkFWVersion like @networkFWVersion)";
        private const string QUERY_DEVICE_WHERE_MODEL_LIKE = "( d.Model like @deviceModel )";
        private const string QUERY_DEVICE_WHERE_DEVICE_FW_VERSION_LIKE = "( d.DeviceFWVersion like @deviceFWVersion )";
        private const string QUERY_DEVICE_WHERE_NAME_LIKE = "( d.DeviceName like @deviceName )";

        private const string QUERY_WHERE_DEVICE_HAS_CREDENTIALS = "( d.HasCredentialsSet = @hasCrendentials )";
        private const string QUERY_WHERE_DEVICE_IS_MANAGED = "( d.isManaged = @isManaged )";
        public const string QUERY_WHERE_UI_DEVICE_CONNECTIVITY_STATUS = "( d.ConnectivityStatus = @connectivityStatus )";
        public const string QUERY_WHERE_DEVICE_WAS_HDAP_DISCOVERED = "( d.wasHdapDiscovered = @wasHdapDiscovered )";
        private const string QUERY_WHERE_DEVICE_IS_AUTHORIZED = "( d.isAuthorized = @IsAuthorized )";

        // device ip sorting
        private const string QUERY_DEVICE_IP_SORT_PARSENAME = "CAST(PARSENAME([";
        private const string QUERY_DEVICE_IP_SORT_PARSENAME_CLOSE = "], ";
        private const string QUERY_DEVICE_IP_SORT_AS_INT = ") AS INT)";
        /// <summary>
        /// Goes between the square brackets opened and closed by the pieces above, so SQL Server
        /// reads it as a column name.
        /// </summary>
        private const string IP_ADDRESS = "IPADDRESS";

        // queries for recommendation table
        private const int MAX_RECOMMENDATIONS_TO_SELECT = 10000;

        /// <summary>
        /// The rec.* lists filter recommendations by device or by assessmentAndPolicyUniqueID, and
        /// the un-prefixed update variants suit statements without the rec alias.
        /// </summary>
        public const string QUERY_RECOMMENDATIONS_WHERE_DEVICE_IDS_LIST_START = "  rec.deviceDBRef in ( ";
        private const string QUERY_UPDATE_RECOMMENDATIONS_WHERE_DEVICE_IDS_LIST_START = "  deviceDBRef in ( ";
        public const string QUERY_RECOMMENDATIONS_WHERE_ASSESSMENT_LOG_UNIQUE_IDS_LIST_START = "  rec.assessmentAndPolicyUniqueID in ( ";
        private const string QUERY_UPDATE_RECOMMENDATIONS_WHERE_ASSESSMENT_LOG_UNIQUE_IDS_LIST_START = "  assessmentAndPolicyUniqueID in ( ";
        /// <summary>
        /// The only negated list here, keeping rows whose id is absent from it. If any listed value
        /// is NULL, not in matches no row at all.
        /// </summary>
        private const string QUERY_RECOMMENDATIONS_WHERE_ASSESSMENT_LOG_UNIQUE_IDS_NOT_LIST_START = "  rec.AssessmentAndPolicyUniqueID not in ( ";

        private const string QUERY_RECOMMENDATIONS_WHERE_PL_SEVERITY_LIST_START = "  rec.Severity in ( ";
        private const string QUERY_RECOMMENDATIONS_WHERE_REC_STATE_LIST_START = "  rec.recState in ( ";
        private const string QUERY_RECOMMENDATIONS_WHERE_POLICY_IDS_LIST_START = "  rec.policyDBRef in ( ";

        /// <summary>
        /// The same inclusive date range, applied to rec.Date.
        /// </summary>
        private const string QUERY_RECOMMENDATIONS_WHERE_DATE_RANGE = "( @startDate <= rec.Date AND  @endDate >= rec.Date) ";
        private const string QUERY_RECOMMENDATIONS_WHERE_NAME_LIKE = "( rec.deviceName like @deviceName )";
        private const string QUERY_RECOMMENDATIONS_WHERE_POLICY_NAME_LIKE = "( rec.policyName like @policyName )";
        /// <summary>
        /// Filters on rec.DeviceRefIpAddress, so it reads the address from the recommendation row
        /// itself rather than from the d device alias.
        /// </summary>
        private const string QUERY_RECOMMENDATIONS_WHERE_IPADDRESS_LIKE = "( rec.DeviceRefIpAddress like @ipAddress )";

        // queries for the device assessment log table
        private const string QUERY_DEVICE_ASSESSMENT_LOG_POLICY_IDS_LIST_START = "  dal.policyDBRef in ( ";
        /// <summary>
        /// Uses the dal alias; the update variant below tests the plain id column with no alias.
        /// </summary>
        private const string QUERY_DEVICE_ASSESSMENT_LOG_DEVICE_IDS_LIST_START = "  dal.deviceDBRef in ( ";
        private const string QUERY_DEVICE_ASSESSMENT_LOG_UNIQUE_IDS_LIST_START = "  dal.assessmentAndPolicyUniqueID in ( ";
        private const string QUERY_UPDATE_DEVICE_ASSESSMENT_LOG_WHERE_DEVICE_IDS_LIST_START = "  id in ( ";

        // query where clauses 
        private string QUERY_WHERE_PL_STATUS_LOW;
        /// <summary>
        /// From here on the members are instance fields rather than constants, with no initializer,
        /// so each is null until assigned. C# string concatenation treats a null operand as an
        /// empty string, so an unassigned field adds no text to a query.
        /// </summary>
        private string QUERY_WHERE_PL_STATUS_MEDIUM;
        private string QUERY_WHERE_PL_STATUS_HIGH;

        private string QUERY_WHERE_UI_ASSESSMENT_STATUS_HIGH;
        private string QUERY_WHERE_UI_ASSESSMENT_STATUS_LOW;
        private string QUERY_WHERE_UI_ASSESSMENT_STATUS_MEDIUM;
        private string QUERY_WHERE_UI_ASSESSMENT_STATUS_NOT_ASSESSED;
        private string QUERY_WHERE_UI_ASSESSMENT_STATUS_PASS;
        private string QUERY_WHERE_UI_ASSESSMENT_STATUS_NO_MATCH;
        private string QUERY_WHERE_UI_ASSESSMENT_STATUS_NONE;

        // where clause for policy tables
        private string QUERY_ACTIVE_POLICY_SEARCH_BASE;
        private string QUERY_PENDING_DELETION_POLICY_SEARCH_BASE;
        private string DELETE_OLD_POLICY_LABELS_BASE;

        // where clause for tasks table
        private string QUERY_TASK_SEARCH_BASE;
        private string QUERY_TASK_SEARCH_BASE_ONLY_USER_CREATED;
        private string QUERY_TASK_CHILDREN_NO_ERROR_SEARCH_BASE;
        private string QUERY_TASK_READY_TO_MARK_FOR_DELETION_SEARCH_BASE;
        private string QUERY_READY_FOR_DELETION_TASKS;
        private string QUERY_TASKS_UPDATE_FOR_DELETION_BASE;
        private string DELETE_OLD_TASKS_BASE;
        private string DELETE_OLD_TASKS_TO_RECOMMENDATIONS_BASE;
        private string DELETE_OLD_TASKS_TO_DEVICES_REMAINING_BASE;

        // queries for scheduled assessment results
        private string QUERY_ASSESSMENT_RESULT_SEARCH_BASE;

        // qequries for server table
        private string QUERY_SERVER_FROM;

        // query for device table in pages
        private string QUERY_DEVICE_CHANGED_UPDATE_FOR_DELETION_BASE;
        private string QUERY_DEVICE_UPDATE_FOR_DELETION_BASE;
        private string QUERY_DEVICE_LICENSES_USED_COUNT;

        // we only delete devices marked for delete once a day
        private string DELETE_MARKED_FOR_DELETION_DEVICE_CHANGE;
        private string QUERY_REMOVE_DEVICES_MARKED_FOR_DELETE;

        // where for marked for deletion devices
        private string WHERE_FOR_MARKED_FOR_DELETION_DEVICES;

        private string QUERY_DEVICE_WHERE_STATE;
        
        // query for device table in pages with changes
        private string QUERY_DEVICE_FROM;
        private string QUERY_DEVICE_CHANGE_FROM;

        // queries for recommendations
        // highs with no passes
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE1;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE2;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE3;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE4;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE5;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE6;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE7;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_HIGH_RECS_NO_PASSES;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_MEDIUM_RECS_NO_PASSES;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_LOW_RECS_NO_PASSES;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_PASSED_RECS;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_HIGH_PL_INCLUDE_REC_PASSES;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_MEDIUM_PL_INCLUDE_REC_PASSES;
        private string QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_LOW_PL_INCLUDE_REC_PASSES;

        private string QUERY_RECOMMENDATIONS_SEARCH_BASE_COMPACT;
        private string QUERY_RECOMMENDATIONS_SEARCH_BASE;

        /// <summary>
        /// Kept apart from the two recommendation select bases, so either column list can be
        /// followed by the same FROM text.
        /// </summary>
        private string QUERY_RECOMMENDATIONS_FROM;
        private string QUERY_RECOMMENDATIONS_SEARCH_UNIQUE_PLS_BASE;

        // delete recommendation queries
        private string QUERY_RECOMMENDATIONS_UPDATE_FOR_DELETION_BASE;
        private string WHERE_FOR_MARKED_FOR_DELETION_RECOMMENDATIONS;
        private string QUERY_DELETE_RECOMMENDATIONS;

        // queries for device assessment log table
        private string QUERY_DEVICE_ASSESSMENT_LOG_UPDATE_FOR_DELETION_BASE;
        /// <summary>
        /// Separate base fields for open, unique-id and max-status searches over the dal alias,
        /// each needing the dal list fragments above for its filters.
        /// </summary>
        private string QUERY_DEVICE_ASSESSMENT_LOG_SEARCH_BASE;
        private string QUERY_DEVICE_ASSESSMENT_LOG_OPEN_SEARCH_BASE;
        private string QUERY_DEVICE_ASSESSMENT_LOG_UNIQUE_ID_SEARCH_BASE;      
        private string QUERY_DEVICE_ASSESSMENT_LOG_MAX_STATUS_DEVICE_SEARCH_BASE;

        // queries for device group infp
        private string QUERY_DEVICE_GROUP_INFO_BASE;
        private string QUERY_DEVICE_GROUP_INFO_FROM;
        private string QUERY_DEVICE_GROUP_INFO_GROUP_JOIN;
        private string QUERY_DEVICE_GROUP_WHERE_STATE;

        /// <summary>
        /// SQL Server requires every branch of a UNION to return the same number of columns, in
        /// compatible types, so the group info select and the all-device-group select joined by
        /// this piece must line up column for column.
        /// </summary>
        private string QUERY_DEVICE_GROUP_UNION;
        private string QUERY_DEVICE_GROUP_ADD_ALL_DEVICE_GROUP_BASE;
        /// <summary>
        /// A CROSS JOIN pairs every row on one side with every row on the other, so its row count
        /// is the product of both sides; for example, 3 rows joined to 40 yield 120.
        /// </summary>
        private string QUERY_DEVICE_GROUP_ADD_ALL_DEVICE_GROUP_CROSS_JOIN;

        // queries for scheduled reports search
        private string QUERY_SCHEDULEDREPORTS_SEARCH_BASE;

        // queries for the user table
        private string QUERY_USER_TABLE_BASE;

        // queries for the user preference table
        private string QUERY_USERPREFERENCE_TABLE_BASE;

    }
}

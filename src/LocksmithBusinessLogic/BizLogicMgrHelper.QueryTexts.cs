/*
 * Builds, in the constructor, the SQL text used to search, mark and purge rows in the prefixed
 * database tables. Each string is concatenated from Common.DataConstants.QUERY_TABLE_PREFIX and
 * the integer values of enums such as State, TaskStatus, TaskType and RecommendationState, so the
 * numbers written into the SQL are whatever those enums hold when an instance is created. Many
 * strings are fragments rather than statements: select lists without the SELECT keyword, FROM
 * pieces, bare predicates, and UPDATE or DELETE heads without a WHERE, which must be joined in the
 * right order before execution. Deletion runs in two steps: an update sets State to
 * pendingDeletion and stamps WhenDeleted with @deleteDate, and a later select or delete picks rows
 * whose WhenDeleted is at or before the @deleteDate it is given.
 */
using System;
using DataObjects;
using Common;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// All the Constants to be used in the BizLogicMgr
    /// </summary>
    public partial class BizLogicMgrHelper
    {
        /// <summary>
        /// Only assigns fields; it opens no connection and runs nothing, so every text is fixed
        /// once the instance exists. Each enum is turned into its number with Convert.ToInt32
        /// before concatenation; concatenating the enum directly would insert its member name (for
        /// example "active") instead of a number, and the comparison against an integer column
        /// would fail. TEST_DB_COMMAND, assigned first, is already a complete statement that reads
        /// every column of ServerConfigTable.
        /// </summary>
        public BizLogicMgrHelper()
        {
            // Sql query commands to use to create the test users datasets with.
            TEST_DB_COMMAND = " select * from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ServerConfigTable ";

            // Policy-label status filter values are held as strings so they can be concatenated
            // into WHERE text with no conversion step; low, medium and high are 3, 4 and 5.
            this.QUERY_WHERE_PL_STATUS_LOW = "3";
            // Medium lies numerically between low and high, so an ordered SQL comparison on these
            // values ranks them low, then medium, then high.
            this.QUERY_WHERE_PL_STATUS_MEDIUM = "4";
            // The value goes into the SQL verbatim, so it has to stay a bare number with no quotes
            // or spaces to compare cleanly against an integer column.
            this.QUERY_WHERE_PL_STATUS_HIGH = "5";

            // The assessment scale reuses 3, 4 and 5 for low, medium and high, matching the
            // policy-label statuses above, so a filter built from either set selects the same
            // numbers.
            this.QUERY_WHERE_UI_ASSESSMENT_STATUS_HIGH = "5";
            // Low is the smallest of the three severity values; a comparison such as status >=
            // this value would select low, medium and high rows but not pass or not-assessed ones.
            this.QUERY_WHERE_UI_ASSESSMENT_STATUS_LOW = "3";
            // Medium is 4 here as well, so medium rows sit between low (3) and high (5) on this
            // scale too.
            this.QUERY_WHERE_UI_ASSESSMENT_STATUS_MEDIUM = "4";
            // Not-assessed is 2, below every severity value and above pass, so a range filter
            // starting at the low value leaves it out.
            this.QUERY_WHERE_UI_ASSESSMENT_STATUS_NOT_ASSESSED = "2";
            // Pass is 1, the lowest non-zero value on this scale.
            this.QUERY_WHERE_UI_ASSESSMENT_STATUS_PASS = "1";
            // No-match is 0, the bottom of the scale.
            this.QUERY_WHERE_UI_ASSESSMENT_STATUS_NO_MATCH = "0";
            // This holds the same "0" as the no-match value, so a filter built from either one
            // selects identical rows, and the two cannot be told apart in query results.
            this.QUERY_WHERE_UI_ASSESSMENT_STATUS_NONE = "0";

            // Used in policy search queries to limit resulting policies to only active policies
            // NOTE: just as a reminder, head should always be using State.active(2) policies
            this.QUERY_ACTIVE_POLICY_SEARCH_BASE = " sp.ID as ID, sp.Name as PolicyName, sp.LastUpdated as LastUpdated,  sp.LastUsed as LastUsed, ' ' as NAP, sp.PolicyState as PolicyState, sp.LockedBy as LockedBy, sp.DateLocked as DateLocked, sp.PolicySetID as PolicySetId  " +
                                                                    "from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".PolicyTable sp " +
                                                                    "  where  (sp.State = " + System.Convert.ToInt32(State.active).ToString() + ")";

            // Used in policy search queries to limit resulting policies to only pending deletion policies
            this.QUERY_PENDING_DELETION_POLICY_SEARCH_BASE = " sp.ID as ID, sp.Name as PolicyName  " +
                                                              "from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".PolicyTable sp " +
                                                              "  where  (sp.State = " + System.Convert.ToInt32( State.deleted ).ToString() + ")";

            // Clean up any old policy labels
            this.DELETE_OLD_POLICY_LABELS_BASE = "    delete from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".PolicyLabelTable " +
                                                 "        where ID in ( ";

            // Common queries
            this.QUERY_TASK_SEARCH_BASE = " stt.ID as ID, stt.state as State, stt.status as Status, stt.Name as TaskName, stt.ParentName as ParentTaskName,  stt.LastRunDate as LastRunDate, stt.nextRunDate as NextRunDate, pt.Name as PolicyName,  stt.runCount as NumberTimeRun, stt.statusMessage as StatusMessage, stt.errorMessage as ErrorMessage,   stt.runningTasksCount as NumberCurrentlyRunning,  stt.TaskJob as TaskJob,   st.startTime as StartTime, st.repeatCycle as RepeatCycle, stt.TaskType as TaskType, stt.TaskProcessingStep as TaskProcessingStep " +
                                          ", gtChildren.Name as ChildGroupName,  gtRoot.Name as RootGroupName, ' ' as GroupName " +
                                          "from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduledTaskTable stt " +
                                          "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduleTable st on st.ID = stt.Schedule_ref " +
                                          "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".QueryFilterTable qft on qft.ID = stt.QFilterDevice_ref " + 
                                          "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".GroupToChildrenTable gtoc on gtoc.LSGroup_ID = qft.GroupID " +
                                          "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".GroupsToGroupTable gtog on gtog.Group_ID = qft.GroupID  " +
                                          "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".GroupTable gtChildren on gtChildren.ID = gtoc.Child_Group  " +
                                          "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".GroupTable gtRoot on gtRoot.ID = gtog.LSGroup  " +
                                          "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".PolicyTable pt on pt.ID = qft.PolicyDBRef " +
                                          "  where  (stt.State = " + System.Convert.ToInt32( State.active ).ToString() + ") AND " +
                                          "         (stt.Status != " + System.Convert.ToInt32( TaskStatus.processingStopped ).ToString() + ")";

            // Common queries
            this.QUERY_TASK_SEARCH_BASE_ONLY_USER_CREATED = " stt.ID as ID, stt.State as State, stt.Status as Status, stt.Name as TaskName,  stt.LastRunDate as LastRunDate, stt.NextRunDate as NextRunDate,  pt.Name as PolicyName,  stt.RunCount as NumberTimeRun, stt.StatusMessage as StatusMessage, stt.ErrorMessage as ErrorMessage,   stt.RunningTasksCount as NumberCurrentlyRunning,  stt.TaskJob as TaskJob,     st.StartTime as StartTime, st.RepeatCycle as RepeatCycle, stt.TaskType as TaskType,  stt.TaskProcessingStep as TaskProcessingStep " +
                                                              ", gtChildren.Name as ChildGroupName, gtRoot.Name as RootGroupName, ' ' as GroupName, stt.ParentName as ParentTaskName " +
                                                              "from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduledTaskTable stt " +
                                                              "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduleTable st on st.ID = stt.Schedule_ref " +
                                                              "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".QueryFilterTable qft on qft.ID = stt.QFilterDevice_ref " +
                                                              "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".GroupToChildrenTable gtoc on gtoc.LSGroup_ID = qft.GroupID " +
                                                              "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".GroupsToGroupTable gtog on gtog.Group_ID = qft.GroupID  " +
                                                              "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".GroupTable gtChildren on gtChildren.ID = gtoc.Child_Group  " +
                                                              "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".GroupTable gtRoot on gtRoot.ID = gtog.LSGroup  " +
                                                              "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".PolicyTable pt on pt.ID = qft.PolicyDBRef " +
                                                              "  where  (stt.State = " + System.Convert.ToInt32(State.active).ToString() + ") AND " +
                                                              "         (stt.Status != " + System.Convert.ToInt32(TaskStatus.processingStopped).ToString() + ") AND " +
                                                              "         (stt.TaskType in ( " + System.Convert.ToInt32( TaskType.RunOnce ).ToString() + ") ) ";

            // Common queries
            this.QUERY_TASK_CHILDREN_NO_ERROR_SEARCH_BASE = " stt.ID as ID   " +
                                                            " from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduledTaskTable stt " +
                                                            "  where  (stt.State = " + System.Convert.ToInt32( State.active ).ToString() + ") AND " +
                                                            "          (stt.Status in ( " + System.Convert.ToInt32( TaskStatus.processingInProgress ).ToString() +
                                                                                   ", " + System.Convert.ToInt32( TaskStatus.processingComplete ).ToString() +
                                                                                   ", " + System.Convert.ToInt32( TaskStatus.processingQueued ).ToString() +
                                                                                   ", " + System.Convert.ToInt32( TaskStatus.processingNotStarted ).ToString() +
                                                                                   ", " + System.Convert.ToInt32( TaskStatus.processingStopping ).ToString() +
                                                                                   ", " + System.Convert.ToInt32( TaskStatus.processingStopped ).ToString() +
                                                                                   ", " + System.Convert.ToInt32( TaskStatus.processingPending ).ToString() +
                                                            ") ) AND " +
                                                            "          (stt.ParentID=@parent)";



            // Select list and WHERE for active onDemand tasks whose status is in the listed set.
            // The set includes the pending, stopped, error, warning, failed, nothing-to-do and
            // internal or scheduled report states, but not processingInProgress, processingQueued,
            // processingNotStarted, processingStopping or plain processingComplete, so a task in
            // any of those states is not returned. The text starts at the column list, so a SELECT
            // must be placed in front of it.
            this.QUERY_TASK_READY_TO_MARK_FOR_DELETION_SEARCH_BASE = " stt.ID as ID, stt.Name as TaskName" +
                                          " from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduledTaskTable stt " +
                                          "  where  (stt.State = " + System.Convert.ToInt32( State.active ).ToString() + ") AND " +
                                            "         (stt.Status in ( " + System.Convert.ToInt32(TaskStatus.processingPending).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingStopped).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingStoppedWithError).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingCompleteWithError).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingCompleteButNothingToDo).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingCompleteWithWarning).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingFailed).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingInternalReport).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingInternalList).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingInternalLog).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingScheduledReport).ToString() +
                                                                   ", " + System.Convert.ToInt32(TaskStatus.processingScheduledNightly).ToString() +
                                                            ") ) AND " +
                                                            "         (stt.TaskType = " + System.Convert.ToInt32( TaskType.onDemand ).ToString() + " )";

            // Specifically used to find any old tasks that are now marked as pending deletion and still active
            this.QUERY_READY_FOR_DELETION_TASKS = " stt.ID as ID, stt.Name as TaskName " +
                                                    " from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduledTaskTable stt " +
                                                    "   where  (stt.State = " + System.Convert.ToInt32( State.pendingDeletion ).ToString() + ") AND " +
                                                    "          (stt.Status != " + System.Convert.ToInt32( TaskStatus.processingInProgress ).ToString() + ") AND " +
                                                    "          ( @deleteDate >= stt.WhenDeleted )";
            // First step of task deletion: sets State to pendingDeletion and stamps WhenDeleted
            // with @deleteDate. The fragment stops after the SET list, so a WHERE must be
            // appended; run as-is it would change every row in ScheduledTaskTable.
            // QUERY_READY_FOR_DELETION_TASKS above later matches these rows with @deleteDate >=
            // WhenDeleted: a task stamped on day D is returned when a later query passes D or any
            // later date, and not when it passes an earlier one.
            this.QUERY_TASKS_UPDATE_FOR_DELETION_BASE = " Update " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduledTaskTable " + 
                                                         "   Set State = " + System.Convert.ToInt32( State.pendingDeletion ).ToString() + 
                                                         " ,       WhenDeleted = @deleteDate ";
            
            // Clean up any old tasks
            this.DELETE_OLD_TASKS_BASE = " delete from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduledTaskTable ";

            // Clean up any old saying device X needs to be evaluated agains recommendations from previously run task Y since it did not
            // get assessed
            this.DELETE_OLD_TASKS_TO_RECOMMENDATIONS_BASE = " delete from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".TaskToRecTable ";

            // Clean up any old entries
            this.DELETE_OLD_TASKS_TO_DEVICES_REMAINING_BASE = " delete from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".TaskToDevicesRemainingTable ";

            // Common queries
            this.QUERY_ASSESSMENT_RESULT_SEARCH_BASE = " ar.ID as ID, ar.Name as AssessmentName, ar.status as matchStatus, ar.Date as TimeOfAssessment,  ar.NumTotalDevices as NumberOfDevices, ar.NumPassDevices as NumberOfPassDevices, ar.NumFailedDevices as NumberOfFailedDevices,  ar.NumHighSeverityPLs as NumberOfHighSeverityPLs, ar.NumMediumSeverityPLs as NumberOfMediumSeverityPLs,  ar.NumLowSeverityPLs as NumberOfLowSeverityPLs,  ar.NumRecommendations as NumberRecommendations, sp.Name as PolicyName, ar.assessmentAndPolicyUniqueID as UniqueID,    ar.assessmentTaskDBRef as AssessmentTaskDBRef  " +
                                                              "from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".AssessmentResultTable ar " +
                                                              "   Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".PolicyTable sp on ar.policyDBRef = sp.ID " +
                                                              "   where  (ar.State = " + System.Convert.ToInt32( State.active ).ToString() + ") AND " +
                                                              "          (sp.State = " + System.Convert.ToInt32( State.active ).ToString() + ") ";


            // Common queries
            this.QUERY_SERVER_FROM = " from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ServerTable s ";

            // Marks device-change rows for deletion the same way as the task update, with
            // pendingDeletion state and the @deleteDate stamp. It needs an appended WHERE to limit
            // the rows it touches; the purge for these rows is
            // DELETE_MARKED_FOR_DELETION_DEVICE_CHANGE below.
            this.QUERY_DEVICE_CHANGED_UPDATE_FOR_DELETION_BASE = " Update " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceChangeTable " +
                                                                "   Set State = " + System.Convert.ToInt32( State.pendingDeletion ).ToString() +
                                                                " ,       WhenDeleted = @deleteDate ";
            // Besides the pendingDeletion state and WhenDeleted stamp, this sets isManaged and
            // isLicensed to 0. A marked device therefore drops out of
            // QUERY_DEVICE_LICENSES_USED_COUNT, which counts only active devices with isManaged =
            // 1: with 120 active managed devices, marking 20 leaves a count of 100. Like the other
            // update heads, it needs an appended WHERE.
            this.QUERY_DEVICE_UPDATE_FOR_DELETION_BASE = " Update " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceTable " + 
                                                         "   Set State = " + System.Convert.ToInt32( State.pendingDeletion ).ToString() +
                                                         " ,       isManaged = 0 " +
                                                         " ,  isLicensed = 0" +
                                                         " ,       WhenDeleted = @deleteDate ";
            // A complete statement including SELECT, unlike most texts here. The integer from
            // Convert.ToInt32 is concatenated directly, which writes the same digits as calling
            // ToString. DeviceTable is named without QUERY_TABLE_PREFIX, so it resolves against
            // the connection's default schema. The count comes back in the column NumRecords.
            this.QUERY_DEVICE_LICENSES_USED_COUNT = " SELECT Count(*) as NumRecords from DeviceTable d " +
                                                    " where d.state = " + System.Convert.ToInt32( State.active ) +
                                                    " AND  d.isManaged = 1 ";
            
            // Purges device-change rows that are pendingDeletion and whose WhenDeleted is at or
            // before @deleteDate. A row with a NULL WhenDeleted never matches, because in SQL a
            // comparison with NULL is not true.
            this.DELETE_MARKED_FOR_DELETION_DEVICE_CHANGE = "  delete from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceChangeTable " +
                                                         "   where (  (State = " + System.Convert.ToInt32( State.pendingDeletion ).ToString() + ") AND " +
                                                         "          ( @deleteDate >= WhenDeleted) ";

            // Row cap written as TOP into both QUERY_REMOVE_DEVICES_MARKED_FOR_DELETE and
            // QUERY_DELETE_RECOMMENDATIONS, so changing it changes the batch size of both purges.
            int deviceLimitForExports = 10000;
            // Starts with TOP and a column list, so SELECT must come first and
            // WHERE_FOR_MARKED_FOR_DELETION_DEVICES after it. Each LEFT OUTER JOIN can repeat a
            // device once per matching child row, so TOP limits rows, not devices: a device with 3
            // assessment-log rows and 2 reference rows yields 6 rows, and a 10000-row batch may
            // cover far fewer devices. The joins return NULL child IDs for devices that have no
            // matching rows.
            this.QUERY_REMOVE_DEVICES_MARKED_FOR_DELETE = "TOP " + deviceLimitForExports + " d.ID as dId, dal.ID as dalId, " +
                                                " dtc.KEY_ID as dtcId, dTodn.ID as dTodnId, dref.ID as drefId, cred.ID as credID" +
                                                " FROM " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceTable d" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceAssessmentLogTable dal on d.ID = dal.DeviceDBRef" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceToConnectionsTable dtc on d.ID = dtc.KEY_ID" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceToDeviceNodeIdenityTable dTodn on d.ID = dTodn.Device_ID" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceReferenceTable dref on d.ID = dref.DeviceDBRef" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".CredentialsTable cred on d.Credentials_REF = cred.ID ";
                                                
            // WHERE clause for the device purge above. It relies on DeviceTable being aliased d,
            // and it selects devices that are pendingDeletion with WhenDeleted at or before
            // @deleteDate; devices whose WhenDeleted is NULL never match.
            this.WHERE_FOR_MARKED_FOR_DELETION_DEVICES = "  where  (d.State = " + System.Convert.ToInt32( State.pendingDeletion ).ToString() + ") AND " +
                                                         "          ( @deleteDate >= d.WhenDeleted) ";

            // A bare predicate with no WHERE keyword, so it can follow either WHERE or AND. Like
            // the other fragments, it relies on the device table being aliased d.
            this.QUERY_DEVICE_WHERE_STATE = " d.state = " + System.Convert.ToInt32(State.active) + " ";
            // FROM clause that aliases DeviceTable as d, matching the d-prefixed predicates above.
            this.QUERY_DEVICE_FROM = " from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceTable d  ";
            // Aliases DeviceChangeTable as d as well, so the same d-prefixed predicates can be
            // appended to queries against either table without rewriting.
            this.QUERY_DEVICE_CHANGE_FROM = " from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceChangeTable d  ";

            // Base query used to compute the number of high severity policy labels that do not have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE1 = " numRecsHighSeverityNoPass = ( Select Count(rec.Severity)     from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";

            // Base query used to compute the number of medium severity policy labels that do not have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE2 = " numRecsMediumSeverityNoPass = ( Select Count(rec.Severity)     from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";

            // Base query used to compute the number of low severity medium policy labels that do not have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE3 = " numRecsLowSeverityNoPass = ( Select Count(rec.Severity)     from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";

            // Base query used to compute the number of policy labels that have a pass recommmendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE4 = " numRecsPass = ( Select Count(rec.Severity)     from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";

            // Base query used to compute the number of high severity policy labels that have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE5 = " numPLsHighSeverityWithPass = ( Select Count(rec.Severity)     from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";

            // Base query used to compute the number of medium severity policy labels that have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE6 = " numPLsMediumSeverityWithPass = ( Select Count(rec.Severity)     from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";

            // Base query used to compute the number of low severity policy labels that have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE7 = " numPLsLowSeverityWithPass = ( Select Count(rec.Severity)     from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";

            // WHERE clause used to query the number of high severity policy labels that do not have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_HIGH_RECS_NO_PASSES = " ( rec.Severity = " + Convert.ToInt32(Common.SeverityType.high5).ToString() +
                                                                                " AND rec.recState NOT IN( " + Convert.ToInt32(Common.RecommendationState.finalizedPass44) +
                                                                                ", " + Convert.ToInt32(Common.RecommendationState.finalizedMatchError42) +
                                                                                ", " + Convert.ToInt32(Common.RecommendationState.finalizedNotRemediated40) + " ) ) ";

            // WHERE clause used to query the number of medium severity policy labels that do not have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_MEDIUM_RECS_NO_PASSES = "( rec.Severity = " + Convert.ToInt32(Common.SeverityType.medium4).ToString() +
                                                                                    " AND rec.recState NOT IN( " + Convert.ToInt32(Common.RecommendationState.finalizedPass44) +
                                                                                    ", " + Convert.ToInt32(Common.RecommendationState.finalizedMatchError42) +
                                                                                    ", " + Convert.ToInt32(Common.RecommendationState.finalizedNotRemediated40) + " ) ) ";

            // WHERE clause used to query the number of low severity policy labels that do not have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_LOW_RECS_NO_PASSES = " ( rec.Severity = " + Convert.ToInt32(Common.SeverityType.low3).ToString() +
                                                                                " AND rec.recState NOT IN( " + Convert.ToInt32(Common.RecommendationState.finalizedPass44) +
                                                                                ", " + Convert.ToInt32(Common.RecommendationState.finalizedMatchError42) +
                                                                                ", " + Convert.ToInt32(Common.RecommendationState.finalizedNotRemediated40) + " ) ) ";

            // WHERE clause used to query the total number of pass recommendations
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_PASSED_RECS = " ( rec.recState = " + Convert.ToInt32(Common.RecommendationState.finalizedPass44).ToString() +
                                                                        " AND rec.recState NOT IN( " + Convert.ToInt32(Common.RecommendationState.finalizedMatchError42) +
                                                                        ", " + Convert.ToInt32(Common.RecommendationState.finalizedNotRemediated40) + " ) ) ";

            // WHERE clause used to query the number of high severity policy labels that have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_HIGH_PL_INCLUDE_REC_PASSES =  " ( rec.Severity = " + Convert.ToInt32(Common.SeverityType.high5).ToString() +
                                                                                        " AND rec.recState NOT IN( " + Convert.ToInt32(Common.RecommendationState.finalizedMatchError42) +
                                                                                        ", " + Convert.ToInt32(Common.RecommendationState.finalizedNotRemediated40) + " ) ) ";

            // WHERE clause used to query the number of medium severity policy labels that have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_MEDIUM_PL_INCLUDE_REC_PASSES = " ( rec.Severity = " + Convert.ToInt32(Common.SeverityType.medium4).ToString() +
                                                                                        " AND rec.recState NOT IN( " + Convert.ToInt32(Common.RecommendationState.finalizedMatchError42) +
                                                                                        ", " + Convert.ToInt32(Common.RecommendationState.finalizedNotRemediated40) + " ) ) ";

            // WHERE clause used to query the number of low severity policy labels that have a pass recommendation
            this.QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_LOW_PL_INCLUDE_REC_PASSES = " ( rec.Severity = " + Convert.ToInt32(Common.SeverityType.low3).ToString() +
                                                                                        " AND rec.recState NOT IN( " + Convert.ToInt32(Common.RecommendationState.finalizedMatchError42) +
                                                                                        ", " + Convert.ToInt32(Common.RecommendationState.finalizedNotRemediated40) + " ) ) ";

            // Compact recommendation select list, including its FROM. It adds rt.ReasonId but has
            // no version column. The FROM names only rec, so an rt alias has to be joined in after
            // this fragment before the statement can run. Column aliases set the result-set names,
            // so renaming one changes what any name-based reader sees.
            this.QUERY_RECOMMENDATIONS_SEARCH_BASE_COMPACT = " rec.ID as ID, rec.policyName as PolicyName, rec.policyDBRef as PolicyID, rec.PolicySetId as PolicySetId,  rec.policyLabelName as LabelName,  rec.deviceName as DeviceName, rec.deviceDBRef as DeviceID, rec.DeviceRefHostName as DeviceHostName,  rec.DeviceRefIpAddress as IpAddress, rec.DeviceRefMacAddress as MacAddress, rec.Severity as policyLabelSeverity, rec.date as Date,  rec.DeviceRefPort as Port, rec.assessmentAndPolicyUniqueID as UniqueID, rec.UsageReferenceName as UsageReferenceName, rec.recState as RecState, rec.RecAssessmentStatus as RecAssessmentStatus,  rec.RecAssessmentSubStatus as RecAssessmentSubStatus,  rec.DesiredXML as desiredPL, rec.ActualXML as actualPL, rt.ReasonId as ReasonId  " +
                                                        " from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";

            // Full recommendation select list: the same columns as the compact form plus
            // rec.version, with no reason column, so it runs against RecommendationTable alone
            // once SELECT is placed in front.
            this.QUERY_RECOMMENDATIONS_SEARCH_BASE = " rec.ID as ID, rec.policyName as PolicyName, rec.PolicyDBRef as PolicyID, rec.PolicySetId as PolicySetId,  rec.policyLabelName as LabelName, rec.DeviceName as DeviceName, rec.DeviceDBRef as DeviceID, rec.DeviceRefHostName as DeviceHostName,  rec.DeviceRefIpAddress as IpAddress, rec.DeviceRefMacAddress as MacAddress, rec.Severity as policyLabelSeverity, rec.date as Date,  rec.DeviceRefPort as Port, rec.assessmentAndPolicyUniqueID as UniqueID,  rec.UsageReferenceName as UsageReferenceName, rec.recState as RecState, rec.RecAssessmentStatus as RecAssessmentStatus,  rec.RecAssessmentSubStatus as RecAssessmentSubStatus,  rec.version as version, rec.DesiredXML as desiredPL, rec.ActualXML as actualPL " +
                                                        " from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";
            
            // FROM-only piece with the rec alias, so any select list or aggregate can be paired
            // with the recommendation table while keeping the rec-prefixed predicates valid.
            this.QUERY_RECOMMENDATIONS_FROM = " from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";
           
            // DISTINCT applies to the pair of label name and usage reference name together: a
            // label that appears on 50 recommendations with the same usage reference returns one
            // row, but the same label under two usage references returns two.
            this.QUERY_RECOMMENDATIONS_SEARCH_UNIQUE_PLS_BASE = " distinct rec.policyLabelName as LabelName, rec.UsageReferenceName as UsageReferenceName " +
                                                                " from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";
            
            // Common queries
            this.QUERY_RECOMMENDATIONS_UPDATE_FOR_DELETION_BASE = " Update " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable " + 
                                                                  "   Set State = " + System.Convert.ToInt32( State.pendingDeletion ).ToString() +
                                                                  " ,       RecState = " + System.Convert.ToInt32( RecommendationState.orphanedRec42 ).ToString() +
                                                                  " ,       WhenDeleted = @deleteDate ";

            // Clean up any old recommendations
            this.WHERE_FOR_MARKED_FOR_DELETION_RECOMMENDATIONS = "  where  (rec.State = " + System.Convert.ToInt32( State.pendingDeletion ).ToString() + ") AND " +
                                                                 "          ( @deleteDate >= rec.WhenDeleted) ";

            // Clean up any old recommendations
            this.QUERY_DELETE_RECOMMENDATIONS = "TOP " + deviceLimitForExports + " rec.ID AS recID, rToret.KEY_ID as rToretID, rt.ID AS rtID, " + 
                                                " rvt.ID  as rvtID, rTorv.ID AS  rTorvID, rTorat.KEY_ID AS rToratKEY_ID, rat.ID AS ratID," + 
                                                " av.ID AS avID, raTop.ID AS raTopID " +
                                                " FROM " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecToReasonsTable rToret ON rToret.KEY_ID = rec.ID" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ReasonTable rt ON rt.ID = rToret.Reason" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ReasonToReasonValuesTable rTorv ON  rTorv.ID = rt.ID" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ReasonValueTable rvt ON rvt.ID = rTorv.ReasonValue_ID" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecToRecommendationActionsTable rTorat ON rTorat.KEY_ID = rec.ID" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecommendationActionTable rat ON rat.ID = rTorat.RecommendationAction " +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".AssessmentValueTable av ON av.ID = rat.ActionValue_REF" +
                                                " LEFT OUTER JOIN " + Common.DataConstants.QUERY_TABLE_PREFIX + ".RecActionsToParametersTable raTop ON raTop.ID = rat.ID ";

            // Common queries
            this.QUERY_DEVICE_ASSESSMENT_LOG_UPDATE_FOR_DELETION_BASE = " Update " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceAssessmentLogTable " + 
                                                                        "   Set State = " + System.Convert.ToInt32( State.pendingDeletion ).ToString();
            
            // Already includes WHERE dal.State = active, so further conditions must be appended
            // with AND; a second WHERE would be a syntax error. DISTINCT collapses repeated IDs.
            this.QUERY_DEVICE_ASSESSMENT_LOG_SEARCH_BASE = " distinct dal.ID as ID        from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceAssessmentLogTable dal        where             dal.State = " + 
                                                                    System.Convert.ToInt32( State.active ).ToString() + " ";
            // Same built-in active-state WHERE as above, so extra conditions start with AND. There
            // is no DISTINCT here, and the text has no leading space, so whatever is placed in
            // front must end with a space.
            this.QUERY_DEVICE_ASSESSMENT_LOG_OPEN_SEARCH_BASE = "dal.ID as ID, DeviceDBRef as deviceId, AssessmentAndPolicyUniqueID as assessmentID        from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceAssessmentLogTable dal        where             dal.State = " +
                                                                    System.Convert.ToInt32( State.active ).ToString() + " ";
            // Returns each distinct assessment-and-policy identifier among active log rows once,
            // however many devices share it; extra filters are appended with AND.
            this.QUERY_DEVICE_ASSESSMENT_LOG_UNIQUE_ID_SEARCH_BASE = " distinct dal.assessmentAndPolicyUniqueID as uniqueID        from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceAssessmentLogTable dal        where             dal.State = " + 
                                                            System.Convert.ToInt32( State.active ).ToString() + " ";

            // Common query
            this.QUERY_DEVICE_ASSESSMENT_LOG_MAX_STATUS_DEVICE_SEARCH_BASE = " dal.assessmentAndPolicyUniqueID as UniqueID," +
                                                        "       d.DeviceName as DeviceName, dal.DeviceDBRef as DeviceDBRef, " +
                                                        "          maxPLSeverity = ( Select ISNULL( MAX(Severity), 0) from " +
                                                                    Common.DataConstants.QUERY_TABLE_PREFIX + ".recommendationTable r " +
                                                        "            where ( r.AssessmentAndPolicyUniqueID = dal.AssessmentAndPolicyUniqueID AND " +
                                                        "             ( r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedIntentional45).ToString() +
                                                        " OR " +
                                                        "               r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedRemediated46).ToString() +
                                                        " OR " +
                                                        "               r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedFailNoChange).ToString() +
                                                        " OR " +
                                                        "               r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedMismatch48).ToString() +
                                                        " OR " +
                                                        "               r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedNotRemediated47).ToString() +
                                                        ") AND " + 
                                                        "               r.DeviceDBRef = dal.DeviceDBRef ) " +
                                                        "         ) , " +
                                                        "          maxRecommendationStatus = ( Select ISNULL( MAX(RecAssessmentStatus), 0) from " +
                                                                    Common.DataConstants.QUERY_TABLE_PREFIX + ".recommendationTable r " +
                                                        "            where ( r.AssessmentAndPolicyUniqueID = dal.AssessmentAndPolicyUniqueID AND " +
                                                        "             ( r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedIntentional45).ToString() +
                                                        " OR " +
                                                        "               r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedPass44).ToString() +
                                                        " OR " +
                                                        "               r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedFailNoChange).ToString() +
                                                        " OR " +
                                                        "               r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedRemediated46).ToString() +
                                                        " OR " +
                                                        "               r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedMismatch48).ToString() +
                                                        " OR " +
                                                        "               r.RecState = " + System.Convert.ToInt32(RecommendationState.finalizedNotRemediated47).ToString() +
                                                        ") AND " +
                                                        "               r.DeviceDBRef = dal.DeviceDBRef ) " +
                                                        "         ) , " +
                                                        "       d.LastAssessedDate as AssessmentTime" + 
                                                        "        from  " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceAssessmentLogTable dal " +
                                                        "        Left outer join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".DeviceTable d on dal.DeviceDBRef = d.ID" +
                                                        "        where             dal.State = " + System.Convert.ToInt32( State.active ).ToString() + " AND " +
                                                        "           d.State = " + System.Convert.ToInt32( State.active ).ToString() + " ";

            // Query base to get a list of all devices that are in more nested groups
            this.QUERY_DEVICE_GROUP_INFO_BASE = " a.Device_ID, b.ID, b.DBVersion, b.State, b.Name, b.ParentName, b.GroupType, b.ParentID, b.GroupID, b.Filter_REF ";
            // Start of the device-group lookup. The pieces must be joined in order: select list,
            // this FROM, the group join, a WHERE with the state predicate, then the union and the
            // all-devices half. These table names carry no QUERY_TABLE_PREFIX.
            this.QUERY_DEVICE_GROUP_INFO_FROM = " from DeviceToDeviceNodeIdenityTable a ";
            // The inner join keeps only node-identity rows whose ID appears as a group's
            // Filter_REF; rows with no matching group are dropped rather than returned with NULL
            // group columns.
            this.QUERY_DEVICE_GROUP_INFO_GROUP_JOIN = " inner join GroupTable b on a.ID = b.Filter_REF ";
            // Bare predicate without the WHERE keyword, applied to the group alias b so that only
            // active groups are returned.
            this.QUERY_DEVICE_GROUP_WHERE_STATE = " b.state = " + System.Convert.ToInt32(State.active) + " ";

            // UNION without ALL removes duplicate rows, so a device-group pair produced by both
            // halves comes back once. Both selects must keep the same ten columns in the same
            // order with compatible types.
            this.QUERY_DEVICE_GROUP_UNION = " union ";
            // Mirrors the first select list column for column, renaming the device table's ID to
            // Device_ID so both halves of the union share the same column names.
            this.QUERY_DEVICE_GROUP_ADD_ALL_DEVICE_GROUP_BASE = " a.ID as Device_ID, b.ID, b.DBVersion, b.State, b.Name, b.ParentName, b.GroupType, b.ParentID, b.GroupID, b.Filter_REF ";
            // The cross join pairs every group with GroupType 2 with every device whose state is
            // 2: 2 such groups and 300 devices give 600 rows. These numbers are literals rather
            // than enum conversions, so changing the enum values would not change this text.
            this.QUERY_DEVICE_GROUP_ADD_ALL_DEVICE_GROUP_CROSS_JOIN = " from GroupTable b cross join DeviceTable a where b.GroupType = 2 and a.state = 2 ";
            
            // Select list, FROM, joins and WHERE for active, non-stopped RunOnce tasks of the
            // ScheduledReportJob kind. Unlike the task searches above, it uses inner joins, so a
            // task with no matching scheduled-report, schedule or query-filter row is left out.
            // The text ends with a semicolon, so anything appended after it, such as an ORDER BY,
            // would start a new statement instead of extending this one.
            this.QUERY_SCHEDULEDREPORTS_SEARCH_BASE = " stt.ID as ID, stt.State as State, stt.Status as Status, stt.Name as TaskName,  stt.LastRunDate as LastRunDate, stt.NextRunDate as NextRunDate,  stt.RunCount as NumberTimeRun, stt.StatusMessage as StatusMessage, stt.ErrorMessage as ErrorMessage,   stt.RunningTasksCount as NumberCurrentlyRunning,  stt.TaskJob as TaskJob,  st.StartTime as StartTime, st.RepeatCycle as RepeatCycle, stt.TaskType as TaskType,  stt.TaskProcessingStep as TaskProcessingStep,  stt.ParentName as ParentTaskName, srt.GroupID, qft.GroupName,  srt.IsPDF, srt.IsCSV, srt.EmailAddresses, srt.OverWriteFileName,srt.CreatedDate,  srt.ScheduledBy,srt.ExecutiveSummary,srt.DevicesAssessed,srt.DevicesNotAssessed,srt.PolicyItemsAssessed,  srt.Recommendation,srt.Remediation, srt.FileLocation  from " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduledTaskTable stt  inner join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduledReportsTable srt on srt.ID = stt.ScheduledReports_ref  inner join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".ScheduleTable st on st.ID = stt.Schedule_ref  inner join " + Common.DataConstants.QUERY_TABLE_PREFIX + ".QueryFilterTable qft on qft.ID = stt.QFilterDevice_ref  where (stt.TaskJob = " + System.Convert.ToInt32(TaskJob.ScheduledReportJob).ToString() + ") and  (stt.State = " + System.Convert.ToInt32(State.active).ToString() + ") AND  (stt.Status != " + System.Convert.ToInt32(TaskStatus.processingStopped).ToString() + ") AND  (stt.TaskType = " + System.Convert.ToInt32(TaskType.RunOnce).ToString() + "); ";

            // Needs SELECT in front; returns every column of UserTable, so the result shape
            // follows the table definition.
            this.QUERY_USER_TABLE_BASE = " * from UserTable";

            // Same pattern for UserPreferencesTable: every column, with no filter, and no table
            // prefix.
            this.QUERY_USERPREFERENCE_TABLE_BASE = " * from UserPreferencesTable";
        }
    }
}

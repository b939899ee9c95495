/*
 * Builds SQL text for device-assessment-log, recommendation-score and summary queries, runs it
 * through ADO.NET, and returns the results as DataSets, counts or a ScoreReportVO. The query
 * builders start from a base SELECT held in class constants and append one IN (...) clause for
 * each id list the QueryFilter holds, quoting each Guid and joining them with commas. They return
 * an SqlDataAdapter bound to a connection the caller passes in. The loader methods make their own
 * connection from DataConstants.DBConnectionString, fill, and close it in finally; on SqlException
 * they log to the service logger and the Windows event log and return an empty or zero result.
 * Several GetDataSet overloads compare the filter's GroupID with the root device group and pass
 * the result to further loaders as an ignore-group flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Data.SqlClient;
using LocksmithBusinessLogic;
using Common;
using BusinessObjects;
using CAManager;


namespace LocksmithBusinessLogic
{
    public partial class BizLogicMgrHelper
    {
        #region DeviceAssessmentLog stuff

        /// <summary>
        /// Builds the log search with no TOP limit; expandedQuery picks the open-search base
        /// instead of the plain one. The adapter is neither opened nor filled here, so the caller
        /// runs it on cn.
        /// </summary>
        private SqlDataAdapter CreateDeviceAssessmentLogSearchQuery(DataObjects.QueryFilter searchQuery, SqlConnection cn, bool expandedQuery)
        {
            SqlDataAdapter da = null;

            System.Text.StringBuilder sbQuery = new System.Text.StringBuilder();

            bool whereClausePresent = false;

            if (expandedQuery)
            {
                sbQuery.Append(QUERY_SEARCH_BASE_NOT_TOP).Append(QUERY_DEVICE_ASSESSMENT_LOG_OPEN_SEARCH_BASE);
            }
            else
            {
                sbQuery.Append(QUERY_SEARCH_BASE_NOT_TOP).Append(QUERY_DEVICE_ASSESSMENT_LOG_SEARCH_BASE);
            }

            // Set right after the base, so every filter below is prefixed with AND; the else
            // branches that would append QUERY_WHERE_CLAUSE_BASE are never taken in this method.
            whereClausePresent = true;

            // Only the dictionary keys (device Guids) go into the SQL; the DBNodeIdenity values
            // are not read. When HasDeviceIDs is false, no device restriction is added at all.
            if (searchQuery.HasDeviceIDs())
            {

                if (whereClausePresent)
                    sbQuery.Append(AND);
                else
                    sbQuery.Append(QUERY_WHERE_CLAUSE_BASE);

                sbQuery.Append(QUERY_DEVICE_ASSESSMENT_LOG_DEVICE_IDS_LIST_START);

                // i counts the ids already written, so the separator goes before every id except
                // the first; e.g. ids a and b give 'a', then COMMA_WITH_SPACES, then 'b', and the
                // " ) " below closes the list that the LIST_START constant opened.
                int i = 0;
                foreach (KeyValuePair<Guid, DataObjects.DBNodeIdenity> kvp in searchQuery.DeviceIDs)
                {
                    if (i > 0)
                    {
                        sbQuery.Append(COMMA_WITH_SPACES);
                    }

                    // Guid.ToString() gives the default hyphenated 36-character form, which is
                    // wrapped in single quotes as a string literal for SQL Server to compare
                    // against the id column.
                    sbQuery.Append("'").Append(kvp.Key.ToString()).Append("'");

                    i++;
                }
                sbQuery.Append(" ) ");

                // Keeps the flag true so any clause added after this one also starts with AND.
                whereClausePresent = true;
            }


            // Same list-building pattern as the device ids, applied to policy Guids; skipped
            // entirely when the filter has no policy ids.
            if (searchQuery.HasPolicyIDs())
            {
                if (whereClausePresent)
                    sbQuery.Append(AND);
                else
                    sbQuery.Append(QUERY_WHERE_CLAUSE_BASE);

                sbQuery.Append(QUERY_DEVICE_ASSESSMENT_LOG_POLICY_IDS_LIST_START);


                int i = 0;
                foreach (Guid guid in searchQuery.PolicyIDs)
                {
                    if (i > 0)
                    {
                        sbQuery.Append(COMMA_WITH_SPACES);
                    }

                    sbQuery.Append("'").Append(guid.ToString()).Append("'");

                    i++;
                }
                sbQuery.Append(" ) ");

                whereClausePresent = true;
            }


            da = new SqlDataAdapter(sbQuery.ToString(), cn);
            // Logs the complete SQL text at debug level, which is the easiest way to see exactly
            // which clauses a given filter produced.
            LocksmithLog.ServiceLogger.Debug("CreateDeviceAssessmentLogSearchQuery: query: " + sbQuery.ToString());

            return da;

        }


        /// <summary>
        /// Builds the per-device maximum-severity and status query with an optional TOP, up to
        /// three IN filters (unique ids, policies, devices) and an ORDER BY taken from SortFilters.
        /// Like the log builder, it only prepares the adapter; the caller fills it.
        /// </summary>
        public SqlDataAdapter CreateMaxPLSeverityAndDeviceStatusQuery(DataObjects.QueryFilter searchQuery, SqlConnection cn)
        {
            SqlDataAdapter da = null;

            System.Text.StringBuilder sbQuery = new System.Text.StringBuilder();

            bool whereClausePresent = false;

            DataConstants dc = new DataConstants();



            if (searchQuery.NumberOfRecords == -1)
            {  // -1 means ALL: a standard select that bypasses the TOP clause
                sbQuery.Append(QUERY_SEARCH_BASE_NOT_TOP);
            }
            else
            {
                // The record count is appended right after the TOP base, with a space on each
                // side; e.g. NumberOfRecords 50 gives the base, then " 50 ", then the device
                // search base.
                sbQuery.Append(QUERY_SEARCH_BASE_WITH_TOP).Append(" ").Append(searchQuery.NumberOfRecords.ToString()).Append(" ");
            }

            sbQuery.Append(QUERY_DEVICE_ASSESSMENT_LOG_MAX_STATUS_DEVICE_SEARCH_BASE);

            // As in the log search, the base is treated as already having a WHERE, so each filter
            // below is joined with AND.
            whereClausePresent = true;

            // Restricts rows to the assessment-and-policy unique ids in the filter; no clause is
            // added when there are none.
            if (searchQuery.HasAssessmentAndPolicyUniqueIDs())
            {
                if (whereClausePresent)
                    sbQuery.Append(AND);
                else
                    sbQuery.Append(QUERY_WHERE_CLAUSE_BASE);

                sbQuery.Append(QUERY_DEVICE_ASSESSMENT_LOG_UNIQUE_IDS_LIST_START);

                int i = 0;
                foreach (Guid guid in searchQuery.AssessmentAndPolicyUniqueIDs)
                {
                    if (i > 0)
                    {
                        sbQuery.Append(COMMA_WITH_SPACES);
                    }

                    sbQuery.Append("'").Append(guid.ToString()).Append("'");

                    i++;
                }
                sbQuery.Append(" ) ");

                whereClausePresent = true;
            }


            if (searchQuery.HasPolicyIDs())
            {
                if (whereClausePresent)
                    sbQuery.Append(AND);
                else
                    sbQuery.Append(QUERY_WHERE_CLAUSE_BASE);

                sbQuery.Append(QUERY_DEVICE_ASSESSMENT_LOG_POLICY_IDS_LIST_START);


                int i = 0;
                foreach (Guid guid in searchQuery.PolicyIDs)
                {
                    if (i > 0)
                    {
                        sbQuery.Append(COMMA_WITH_SPACES);
                    }

                    sbQuery.Append("'").Append(guid.ToString()).Append("'");

                    i++;
                }
                sbQuery.Append(" ) ");

                whereClausePresent = true;
            }


            // Uses QUERY_DEVICE_WHERE_ID_LIST_START rather than the assessment-log device list
            // start, so the device column compared is the one named by that constant.
            if (searchQuery.HasDeviceIDs())
            {
                if (whereClausePresent)
                    sbQuery.Append(AND);
                else
                    sbQuery.Append(QUERY_WHERE_CLAUSE_BASE);

                sbQuery.Append(QUERY_DEVICE_WHERE_ID_LIST_START);

                int i = 0;
                foreach (KeyValuePair<Guid, DataObjects.DBNodeIdenity> kvp in searchQuery.DeviceIDs)
                {
                    if (i > 0)
                    {
                        sbQuery.Append(COMMA_WITH_SPACES);
                    }

                    sbQuery.Append("'").Append(kvp.Key.ToString()).Append("'");

                    i++;
                }
                sbQuery.Append(" ) ");

                whereClausePresent = true;
            }


            // ORDER BY is written once, before the first sort filter. andString starts as a space
            // and becomes ", " after the first filter, so filters A ASC and B DESC give ORDER BY A
            // ASCEND, B DESCEND. Any Type other than ASC sorts descending, and an empty
            // SortFilters adds no ORDER BY.
            int sortNbr = 0;
            string andString = " ";
            foreach (DataObjects.SortFilter sf in searchQuery.SortFilters)
            {
                if (sortNbr == 0)
                {
                    sbQuery.Append(QUERY_SEARCH_ORDER_BY);
                }
                sbQuery.Append(andString).Append(sf.TableAndFieldName).Append(" ");

                if (sf.Type == Common.LSSortOrder.ASC)
                    sbQuery.Append(ASCEND);
                else
                    sbQuery.Append(DESCEND);
                if (sortNbr == 0)
                {
                    andString = ", ";
                    sortNbr++;
                }
            }

            da = new SqlDataAdapter(sbQuery.ToString(), cn);

            return da;


        }



        /*        
         * Example:           

         numRecsPass         numRecsHighSeverityNoPass         numRecsMediumSeverityNoPass         numRecsLowSeverityNoPass     numPLsHighSeverityWithPass     numPLsMediumSeverityWithPass      numPLsLowSeverityWithPass     
           -----------         -------------------------         ---------------------------         ------------------------     --------------------------         ---------------------------      --------------------------   
             623                             2                                 0                                465                    0                                2                               243
        */
        public ScoreReportVO CreateRecommendationScoreReport(DataObjects.QueryFilter q, bool includeAllDevices)
        {
            // Runs seven separate count queries over one prepared filter and passes the first-row
            // value of each into a ScoreReportVO, in the column order of the sample above.
            ScoreReportVO scoreReport;


            DataSet scoreReportDataSet = new DataSet();

            SqlConnection cn = null;
            SqlDataAdapter da = null;
            DataSet ds = new DataSet();
            DataTable dt;

            // Each count starts at 0, so a query that returns no rows leaves its slot at zero
            // instead of failing.
            int numRecsHighSeverityNoPass = 0;
            int numRecsMediumSeverityNoPass = 0;
            int numRecsLowSeverityNoPass = 0;
            int numRecsPass = 0;

            int numPLsHighSeverityWithPass = 0;
            int numPLsMediumSeverityWithPass = 0;
            int numPLsLowSeverityWithPass = 0;


            try
            {
                LocksmithLog.ServiceLogger.Debug(" CreateRecommendationScoreReport start:  ");


                cn = new SqlConnection(DataConstants.DBConnectionString);

                // q is passed by ref to each setup helper, so whatever the helpers change in the
                // filter is what the count queries below read. The device list is set up first,
                // then policies with ALL_EXCLUDE_DEVICE_ASSIGNED, then the assessment-and-policy
                // unique ids.
                SetUpDeviceListFromQueryFilter(ref q, includeAllDevices, !includeAllDevices);  // allow partial since this should not be used via UI
                SetUpPolicyListFromQueryFilter(ref q, true, Common.PolicyQueryType.ALL_EXCLUDE_DEVICE_ASSIGNED);
                SetUpAssessmentAndPolicyUniqueIDFromQueryFilter(ref q, true);

                // Each RecommendationQueryType selects a different count column, and the trailing
                // true is passed the same way to all seven calls. A fresh adapter would use the
                // default command timeout, so MAX_DB_COMMAND_TIMEOUT is set on every one before
                // Fill, which opens and closes cn by itself.
                da = CreateRecommendationSearchQuery(q, cn, Common.RecommendationQueryType.COUNT_RECS_WITH_SEVERITY_NO_PASS_HIGH, true);
                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                da.Fill(scoreReportDataSet);
                dt = scoreReportDataSet.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    // The cast expects the column to be a SQL int; DBNull or another numeric type
                    // would throw InvalidCastException, which is not a SqlException and so leaves
                    // this method.
                    numRecsHighSeverityNoPass = (int)dt.Rows[0][DataConstants.DB_COLUMN_NUM_RECS_HIGH_SEVERITY_NO_PASS];
                }

                da = CreateRecommendationSearchQuery(q, cn, Common.RecommendationQueryType.COUNT_RECS_WITH_SEVERITY_NO_PASS_MEDIUM, true);
                // A new DataSet for each query keeps Tables[0] holding only this query's result.
                // Filling the old set would merge rows into its existing table, and Rows[0] would
                // still be the previous count.
                scoreReportDataSet = new DataSet();
                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                da.Fill(scoreReportDataSet);
                dt = scoreReportDataSet.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    numRecsMediumSeverityNoPass = (int)dt.Rows[0][DataConstants.DB_COLUMN_NUM_RECS_MEDIUM_SEVERITY_NO_PASS];
                }


                da = CreateRecommendationSearchQuery(q, cn, Common.RecommendationQueryType.COUNT_RECS_WITH_SEVERITY_NO_PASS_LOW, true);
                scoreReportDataSet = new DataSet();
                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                da.Fill(scoreReportDataSet);
                dt = scoreReportDataSet.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    numRecsLowSeverityNoPass = (int)dt.Rows[0][DataConstants.DB_COLUMN_NUM_RECS_LOW_SEVERITY_NO_PASS];
                }


                da = CreateRecommendationSearchQuery(q, cn, Common.RecommendationQueryType.COUNT_RECS_WITH_SEVERITY_PASS, true);
                scoreReportDataSet = new DataSet();
                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                da.Fill(scoreReportDataSet);
                dt = scoreReportDataSet.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    numRecsPass = (int)dt.Rows[0][DataConstants.DB_COLUMN_NUM_RECS_PASS];
                }


                // The last three queries count policies with a passing result at each severity,
                // separately from the recommendation counts above.
                da = CreateRecommendationSearchQuery(q, cn, Common.RecommendationQueryType.COUNT_PL_WITH_PASS_AND_SEVERITY_HIGH, true);
                scoreReportDataSet = new DataSet();
                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                da.Fill(scoreReportDataSet);
                dt = scoreReportDataSet.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    numPLsHighSeverityWithPass = (int)dt.Rows[0][DataConstants.DB_COLUMN_NUM_PL_SEVERITY_HIGH_WITH_PASS];
                }

                da = CreateRecommendationSearchQuery(q, cn, Common.RecommendationQueryType.COUNT_PL_WITH_PASS_AND_SEVERITY_MEDIUM, true);
                scoreReportDataSet = new DataSet();
                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                da.Fill(scoreReportDataSet);
                dt = scoreReportDataSet.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    numPLsMediumSeverityWithPass = (int)dt.Rows[0][DataConstants.DB_COLUMN_NUM_PL_SEVERITY_MEDIUM_WITH_PASS];
                }

                da = CreateRecommendationSearchQuery(q, cn, Common.RecommendationQueryType.COUNT_PL_WITH_PASS_AND_SEVERITY_LOW, true);
                scoreReportDataSet = new DataSet();
                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                da.Fill(scoreReportDataSet);
                dt = scoreReportDataSet.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    numPLsLowSeverityWithPass = (int)dt.Rows[0][DataConstants.DB_COLUMN_NUM_PL_SEVERITY_LOW_WITH_PASS];
                }



                // The argument order must match the constructor: the three no-pass severities,
                // then the pass count, then the three policy counts.
                scoreReport = new ScoreReportVO(numRecsHighSeverityNoPass, numRecsMediumSeverityNoPass, numRecsLowSeverityNoPass, numRecsPass,
                                                numPLsHighSeverityWithPass, numPLsMediumSeverityWithPass, numPLsLowSeverityWithPass);
                LocksmithLog.ServiceLogger.Debug(" CreateRecommendationScoreReport:  " + scoreReport.DebugString());


                return scoreReport;

            }
            catch (SqlException e)
            {
                // This check may throw a connection or database-full exception to the caller. If
                // it returns, the error is logged and a report of seven zeros comes back, which
                // callers cannot tell apart from a filter that matched nothing.
                CheckAndMaybeThrowDBConnectionOrFullException(e);

                string msg = "Error - Maybe a DB access issue - calling CreateRecommendationScoreReport() " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return new ScoreReportVO(0, 0, 0, 0, 0, 0, 0);

            }
            finally
            {
                // Closing a SqlConnection that is already closed is allowed, so this runs whether
                // or not any Fill left cn open.
                if (cn != null)
                    cn.Close();
            }
        }

        #endregion


        
        /// <summary>
        /// Counts recommendations in the five NA_FOR_* states, grouped by assessment item name and
        /// by effective severity. The counts are limited to the filter's devices, unless the root
        /// group is selected, and to its assessment-and-policy unique ids.
        /// </summary>
        public DataSet GetAssessmentSummary(DataObjects.QueryFilter filter)
        {
            DataSet ds = new DataSet();

            SqlConnection cn = null;
            SqlDataAdapter da = null;
            try
            {
                bool includeAllDevices = false;

                System.Guid devGroupID = filter.GroupID;
                // Choosing the root device group means every device, so the device IN clause below
                // is left out; the device list is still set up with partial allowed.
                if (devGroupID.Equals(BizLogicMgr.Instance.GetRootGroup(0, Common.GroupType.Device).GroupID))
                {
                    includeAllDevices = true;
                }
                SetUpDeviceListFromQueryFilter(ref filter, includeAllDevices, true);

                filter.RecommendationStateFilter = Common.RecommendationStateFilter.INCLUDE_ALL_BUT_DELETED;


                // These flags are set on the filter before the unique-id setup below, which
                // receives the same filter by ref.
                filter.OnlyIncludeCurrentRecommendations = true;
                filter.RecommendationStateFilter = Common.RecommendationStateFilter.INCLUDE_ALL_FAILURE_STATES;

                SetUpAssessmentAndPolicyUniqueIDFromQueryFilter(ref filter, true);

                StringBuilder query = new StringBuilder();

                // The CASE reports NA_FOR_NO_LICENSE rows as NEUTRAL_SEVERITY and keeps the stored
                // Severity for every other row; enum values are written into the SQL as their
                // integer values.
                query.Append("SELECT AssessItemName, CASE WHEN RecState = "+Convert.ToInt32(Common.RecommendationState.NA_FOR_NO_LICENSE)+" THEN "+ Convert.ToInt32(Common.SeverityType.NEUTRAL_SEVERITY) +" ELSE Severity END as SeverityType, COUNT(ID) Total");
                // The table is named with a fixed database and schema, so it does not follow the
                // default database of the connection string.
                query.Append(" FROM ").Append(" HPIPSC.dbo.RecommendationTable ");
                // Only these five not-applicable states are counted; recommendations in any other
                // state never reach the totals.
                query.Append("WHERE RecState IN ( " + Convert.ToInt32(Common.RecommendationState.NA_FOR_NO_LICENSE) + ", " + Convert.ToInt32(Common.RecommendationState.NA_FOR_UNREACHABLE)
                    + ", " + Convert.ToInt32(Common.RecommendationState.NA_FOR_NO_EAPCAP) + ", " + Convert.ToInt32(Common.RecommendationState.NA_FOR_STATUS_RECEIVED) + ", " + Convert.ToInt32(Common.RecommendationState.NA_FOR_COMM_ERROR) + " ) ");


                bool first = true;
                // If the filter holds no device ids here, the text becomes IN ( ), which SQL
                // Server rejects. That SqlException falls to the generic catch, is logged, and an
                // empty DataSet is returned.
                if (!includeAllDevices)
                {
                    query.Append("  AND DeviceDBRef  IN ( ");

                    foreach (KeyValuePair<Guid, DataObjects.DBNodeIdenity> device in filter.DeviceIDs)
                    {

                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            query.Append(", ");
                        }
                        // Append(object) writes the Guid key in its default hyphenated form,
                        // quoted the same way as in the builders above.
                        query.Append("'").Append(device.Key).Append("'");
                    }

                    query.Append(")");
                }

                // Always added, so an empty unique-id list produces IN ( ) and ends in the same
                // logged error and empty result as an empty device list.
                query.Append(" AND AssessmentAndPolicyUniqueID IN ( ");
                first = true;

                foreach (Guid id in filter.AssessmentAndPolicyUniqueIDs)
                {

                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        query.Append(", ");
                    }
                    query.Append("'").Append(id).Append("'");
                }
                // The GROUP BY repeats the same CASE expression as the SELECT; SQL Server requires
                // the grouped expression to match the selected one, so changing one without the
                // other makes the query fail.
                query.Append(") GROUP BY AssessItemName, CASE WHEN RecState =  "+Convert.ToInt32(Common.RecommendationState.NA_FOR_NO_LICENSE) +" THEN  " +Convert.ToInt32(Common.SeverityType.NEUTRAL_SEVERITY).ToString()+" ELSE Severity END");
                
                da = null;

                cn = new SqlConnection(DataConstants.DBConnectionString);

                da = new SqlDataAdapter(query.ToString(), cn);
                // Fill opens cn if it is closed and puts the result in a default-named table
                // inside ds.
                da.Fill(ds);
                
            }

            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                // Connection-lost and database-full exceptions are rethrown to the caller. Any
                // other exception, SqlException included, is only logged, and the DataSet,
                // possibly empty, is still returned.
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper.GetAssessmentSummary -  Unexpected Error: " + e.ToString());
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return ds;
        }

        /// <summary>
        /// When the filter names the root device group, true is passed as ignoreGroupFilter; any
        /// other group passes false. onlyReturnRecCount is passed through unchanged.
        /// </summary>
        public DataSet GetDataSet(DataObjects.QueryFilterDevice filter, bool onlyReturnRecCount)
        {
            bool ignoreGroupFilter = false;
            System.Guid devGroupID = filter.GroupID;
            if (devGroupID.Equals(BizLogicMgr.Instance.GetRootGroup(0, Common.GroupType.Device).GroupID))
            {
                ignoreGroupFilter = true;
            }
            return GetDeviceDataSet(filter, ignoreGroupFilter, onlyReturnRecCount);
        }

        /// <summary>
        /// Calls the three-argument overload of the same name, not itself, after the same
        /// root-group check.
        /// </summary>
        public DataSet GetDeviceDataSetForGroup(DataObjects.QueryFilterDevice filter, bool onlyReturnRecCount)
        {
            bool ignoreGroupFilter = false;
            System.Guid devGroupID = filter.GroupID;
            if (devGroupID.Equals(BizLogicMgr.Instance.GetRootGroup(0, Common.GroupType.Device).GroupID))
            {
                ignoreGroupFilter = true;
            }
            return GetDeviceDataSetForGroup(filter, ignoreGroupFilter, onlyReturnRecCount);
        }
        
        /// <summary>
        /// Loads every device into the table named DataConstants.DB_TABLE_DEVICE. Errors are
        /// logged, and an empty DataSet is returned.
        /// </summary>
        public DataSet GetAllDevicesDataSet()
        {
            DataSet ds = new DataSet();


            // ADONET_CODE
            SqlConnection cn = null;
            SqlDataAdapter da = null;
            try
            {
                cn = new SqlConnection(DataConstants.DBConnectionString);
                da = this.CreateAllDevicesSelectQuery(cn);

                da.Fill(ds, DataConstants.DB_TABLE_DEVICE);
                // Leaves every loaded row in the Unchanged state, so only edits made after this
                // point show up as changes.
                ds.AcceptChanges();

            }
            catch (SqlException e)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(e);

                string msg = "Error - Maybe a DB access issue - calling GetAllDevicesDataSet() " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                String msg = "BizLogicMgrHelper.GetAllDevicesDataSet() - unexpected error: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
            return ds;

        }
        
        /// <summary>
        /// Counts devices matching the state condition and whose UI assessment status is not NONE;
        /// the two conditions are wrapped in one parenthesised group after WHERE. Returns 0 on any
        /// error.
        /// </summary>
        public int GetAllDevicesCount()
        {
            int allDevicesCount = 0;

            // ADONET_CODE
            SqlConnection cn = null;
            SqlDataAdapter da = null;
            try
            {

                StringBuilder sbSearch = new StringBuilder();

                sbSearch.Append(QUERY_SELECT_COUNT);
                sbSearch.Append(QUERY_DEVICE_FROM);
                sbSearch.Append(QUERY_WHERE_CLAUSE_BASE).Append(QUERY_LIST_START).Append(QUERY_DEVICE_WHERE_STATE);
                sbSearch.Append(AND);
                sbSearch.Append(QUERY_DEVICE_WHERE_UI_ASSESSMENT_STATUS_NOT_EQUAL_TO).Append(QUERY_WHERE_UI_ASSESSMENT_STATUS_NONE).Append(" ");

                sbSearch.Append(" ) ");

                cn = new SqlConnection(DataConstants.DBConnectionString);

                da = new SqlDataAdapter(sbSearch.ToString(), cn);

                DataSet ds = new DataSet();
                da.Fill(ds, DataConstants.DB_TABLE_DEVICE);

                // Only a result with exactly one row is read; any other shape leaves the count at
                // 0.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[DataConstants.DB_TABLE_DEVICE].Rows.Count == 1)
                {
                    // SQL Server COUNT returns int, so the unboxing cast to int matches the column
                    // type.
                    int count = (int)ds.Tables[DataConstants.DB_TABLE_DEVICE].Rows[0][DataConstants.DB_COLUMN_COUNT];

                    allDevicesCount = count;
                }

            }
            catch (SqlException e)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(e);

                string msg = "Error - Maybe a DB access issue - calling GetAllDevicesDataSet() " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                String msg = "BizLogicMgrHelper.GetAllDevicesDataSet() - unexpected error: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
            return allDevicesCount;

        }
        
        /// <summary>
        /// Loads the license-count data set and reduces it to a number with the DataSet overload of
        /// GetDataSetCount.
        /// </summary>
        public int GetLicenseCount()
        {
            DataSet ds = this.GetLicenseCountDataSet();
            return GetDataSetCount(ds);
        }

        public int GetDataSetCount(DataObjects.QueryFilterDevice filter)
        {
            // Passing true as the second argument selects the count-only form of the device query.
            DataSet ds = this.GetDataSet(filter, true); // only get the count
            return GetDataSetCount(ds);
        }

        /// <summary>
        /// Same root-group check as the device overloads; forDeletion is passed through to the
        /// device-change loader unchanged.
        /// </summary>
        public DataSet GetDataSet(DataObjects.QueryFilterDeviceChange filter, bool forDeletion)
        {
            bool ignoreGroupFilter = false;
            System.Guid devGroupID = filter.GroupID;
            if (devGroupID.Equals(BizLogicMgr.Instance.GetRootGroup(0, Common.GroupType.Device).GroupID))
            {
                ignoreGroupFilter = true;
            }
            return GetDeviceChangeDataSet(filter, ignoreGroupFilter, forDeletion);
        }

        /// <summary>
        /// Root-group check, then queryType and restrictMatches are forwarded unchanged to the
        /// recommendation loader.
        /// </summary>
        public DataSet GetDataSet(DataObjects.QueryFilterRecommendation filter, Common.RecommendationQueryType queryType, bool restrictMatches)
        {
            bool ignoreGroupFilter = false;
            System.Guid devGroupID = filter.GroupID;
            if (devGroupID.Equals(BizLogicMgr.Instance.GetRootGroup(0, Common.GroupType.Device).GroupID))
            {
                ignoreGroupFilter = true;
            }
            return GetRecommendationDataSet(filter, ignoreGroupFilter, queryType, restrictMatches);
        }

        /// <summary>
        /// Same as the counting overload, but always asks for full rows by passing false for
        /// onlyReturnRecCount.
        /// </summary>
        public DataSet GetDataSet(DataObjects.QueryFilterDevice filter)
        {
            bool ignoreGroupFilter = false;
            System.Guid devGroupID = filter.GroupID;
            if (devGroupID.Equals(BizLogicMgr.Instance.GetRootGroup(0, Common.GroupType.Device).GroupID))
            {
                ignoreGroupFilter = true;
            }
            return GetDeviceDataSet(filter, ignoreGroupFilter, false);
        }

        /// <summary>
        /// Policy and task filters skip the root-group check and forward directly to their loaders.
        /// </summary>
        public DataSet GetDataSet(DataObjects.QueryFilterPolicy filter, Common.PolicyQueryType queryType)
        {
            return GetPolicyDataSet(filter, queryType);
        }

        public DataSet GetDataSet(DataObjects.QueryFilterTask filter, Common.TaskQueryType queryType)
        {
            return GetTaskDataSet(filter, queryType);
        }

        /// <summary>
        /// Counts the groups matching the state and IsAutoGroup condition with ExecuteScalar,
        /// returning 0 if the query fails.
        /// </summary>
        public int GetAutoGroupsCount()
        {
            int autoGroupCount = 0;

            // The class's AND constant joins the two conditions inside one pair of parentheses.
            string selectExpression = "SELECT count(*) as count FROM dbo.GroupTable d WHERE (d.state = 2 " + AND + "IsAutoGroup = 1)"; 


            // The using block disposes the connection on exit; the Close in finally runs first,
            // and closing an already closed connection is allowed.
            using (SqlConnection cn = new SqlConnection(DataConstants.DBConnectionString))
            {

                SqlCommand cmd = new SqlCommand(selectExpression, cn);

                try
                {
                    cn.Open();
                    // ExecuteScalar returns the first column of the first row; for count(*) that
                    // is a SQL int, so the cast matches.
                    autoGroupCount = (int)cmd.ExecuteScalar();
                }
                catch (SqlException e)
                {
                    CheckAndMaybeThrowDBConnectionOrFullException(e);

                    string msg = "Error - Maybe a DB access issue - calling GetAutoGroupsCount() " + e.ToString();
                    LocksmithLog.ServiceLogger.Error(msg);
                    System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);

                }
                catch (Exception e)
                {
                    String msg = "BizLogicMgrHelper.GetAutoGroupsCount() - unexpected error: " + e.ToString();
                    LocksmithLog.ServiceLogger.Error(msg);
                    System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }

            return autoGroupCount;
        }

        // Convert a query result into a .NET DataSet / DataTable for subsequent UI consumption
        public DataSet GetPolicyDataSet(DataObjects.QueryFilter q, Common.PolicyQueryType queryType)
        {
            DataSet ds = new DataSet();

            // ADONET_CODE
            SqlConnection cn = null;
            SqlDataAdapter da = null;
            try
            {
                cn = new SqlConnection(DataConstants.DBConnectionString);
                // queryType is passed to CreatePolicySearchQuery. The unnamed Fill puts the result
                // in a default-named table, unlike the device and task loaders, which name theirs.
                da = this.CreatePolicySearchQuery(q, cn, queryType);

                da.Fill(ds);

            }
            catch (SqlException e)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(e);

                string msg = "Error - Maybe a DB access issue - calling GetPolicyDataSet() " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                String msg = "BizLogicMgrHelper.GetPolicyDataSet() - unexpected error: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
            return ds;


        }

        // Convert a query result into a .NET DataSet / DataTable for subsequent UI consumption
        public DataSet GetTaskDataSet(DataObjects.QueryFilter q, Common.TaskQueryType queryType)
        {
            DataSet ds = new DataSet();

            // ADONET_CODE
            SqlConnection cn = null;
            SqlDataAdapter da = null;
            try
            {
                cn = new SqlConnection(DataConstants.DBConnectionString);
                da = this.CreateTaskSearchQuery(q, cn, queryType);

                // Results go into the table named DataConstants.DB_TABLE_TASK; only the DISPLAY
                // query type gets the two post-processing steps below.
                da.Fill(ds, DataConstants.DB_TABLE_TASK);

                if (queryType == Common.TaskQueryType.DISPLAY)
                {
                    RemoveNextRunTimeOnTasksDataSet(ds);  // DE1660 Hide next run time since it won't happen
                    SetTaskCorrectGroupName(ds);

                }

                // Committing after the display helpers have run means any row edits they made are
                // not reported as pending changes by the returned set.
                ds.AcceptChanges();

            }
            catch (SqlException e)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(e);

                string msg = "Error - Maybe a DB access issue - calling GetTaskDataSet() " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                String msg = "BizLogicMgrHelper.GetTaskDataSet() - unexpected error: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
            return ds;
        }

        public DataSet GetDeviceAssessmentLogUniqueIDDataSet(DataObjects.QueryFilter q)
        {
            DataSet ds = new DataSet();

            // ADONET_CODE
            SqlConnection cn = null;
            SqlDataAdapter da = null;
            try
            {
                cn = new SqlConnection(DataConstants.DBConnectionString);
                // The unique-id search query is built on cn and filled into a default-named table.
                // Errors are logged, and an empty set is returned.
                da = this.CreateDeviceAssessmentLogUniqueIDSearchQuery(q, cn);

                da.Fill(ds);

                LocksmithLog.ServiceLogger.Debug("GetDeviceAssessmentLogUniqueIDDataSet - Returning dataset");
            }
            catch (SqlException e)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(e);

                string msg = "Error - Maybe a DB access issue - calling GetDeviceAssessmentLogUniqueIDDataSet() " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                String msg = "BizLogicMgrHelper.GetDeviceAssessmentLogUniqueIDDataSet() - unexpected error: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
            return ds;
        }



        /// <summary>
        /// Returns early when the filter has no task ids. For DELETE, the running-task and
        /// completed-task deletion queries run first, then the query for deletionType itself. For
        /// any other deletion type, only that last query runs.
        /// </summary>
        public void DeleteOrMarkForDeletionTasks(DataObjects.QueryFilter q, bool includeAllDevices, Common.TaskDeletionType deletionType)
        {

            DataSet ds = new DataSet();


            // ADONET_CODE
            SqlConnection cn = null;
            SqlDataAdapter da = null;
            try
            {
                if (!q.HasTaskIDs())
                {
                    LocksmithLog.ServiceLogger.Debug("DeleteOrMarkForDeletionTasks - no task ids match, skipping");
                    return;
                }


                cn = new SqlConnection(DataConstants.DBConnectionString);


                if (deletionType == Common.TaskDeletionType.DELETE)
                {

                    da = this.CreateTaskDeletionQuery(q, cn, Common.TaskDeletionType.DELETE_RUNNING);
                    // Fill is used to run the deletion statements; each call opens and closes cn,
                    // and any rows they return go into the same ds, which is then discarded.
                    da.Fill(ds);

                    da = this.CreateTaskDeletionQuery(q, cn, Common.TaskDeletionType.DELETE_COMPLETED);
                    da.Fill(ds);
                }

                //remove from all tasks
                da = this.CreateTaskDeletionQuery(q, cn, deletionType);
                da.Fill(ds);


                // A SqlException from any step stops the remaining steps, so earlier deletions
                // stay applied while later ones are skipped; the error is logged rather than
                // returned.
                LocksmithLog.ServiceLogger.Debug("DeleteOrMarkForDeletionTasks - done # task IDs: " + q.TaskIDs.Count);

            }
            catch (SqlException e)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(e);

                string msg = "Error - Maybe a DB access issue - calling DeleteOrMarkForDeletionTasks " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                String msg = "BizLogicMgrHelper.DeleteOrMarkForDeletionTasks() - unexpected error: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                System.Diagnostics.EventLog.WriteEntry(DataConstants.EVENT_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
        }

    }

}

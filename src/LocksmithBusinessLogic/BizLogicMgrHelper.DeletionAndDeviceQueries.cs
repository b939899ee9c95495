/*
 * Builds SQL text for device, device-change, recommendation, task and scheduled-report queries and
 * wraps each statement in a SqlDataAdapter on the given connection. Each statement is base
 * constant text plus WHERE fragments from the Add*Filter helpers. Those helpers take the text
 * built so far and a flag saying whether a WHERE entry already exists, and return a fragment and
 * an updated flag, so every call must receive the flag the previous call produced. Filter values
 * are bound as parameters, with name searches wrapped in % for LIKE. Record counts, paging bounds
 * and sort column names go into the text directly, and sort names must first pass a character
 * whitelist.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Common;
using DataObjects;
using EapXmlRepository;
using log4net;
using log4net.Appender;
using PolicyManager;

namespace LocksmithBusinessLogic
{
    public partial class BizLogicMgrHelper
    {
        #region Recommendaton Query Helper methods

        /// <summary>
        /// Chains the recommendation filters in a fixed order and appends each returned fragment to
        /// queryAddition. Every call except the state filter gets the text accumulated so far and
        /// the flag left by the previous call. The final hasWhereClauseEntryOut is the one returned
        /// by the IP address filter.
        /// </summary>
        private void AddRecommendationDeviceSearchWhereClauses(QueryFilter searchQuery, string queryIn, bool hasWhereClauseEntry,
            bool includeUnAssessed, bool excludeErrorStatus, bool restrictMatches, string sqlStatementConjunction,
            RecommendationQueryType queryType, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            bool hasWhereClauseEntryIn = hasWhereClauseEntry;

            StringBuilder queryTemp;
            // The device-ID step is the only one that uses the caller's conjunction and
            // restrictMatches; every later step joins with AND.
            AddDeviceSearchWhereStatementHasDeviceIDs(DeviceIDFilterType.Device, searchQuery, queryAddition.ToString(),
                hasWhereClauseEntryIn, restrictMatches, sqlStatementConjunction, false, out queryTemp, out hasWhereClauseEntryOut);
            hasWhereClauseEntryIn = hasWhereClauseEntryOut;
            queryAddition.Append(queryTemp);

            AddAssessmentPolicyUniqueIDFilter(false, searchQuery, queryAddition.ToString(), hasWhereClauseEntryIn,
                AND, true, false, out queryTemp, out hasWhereClauseEntryOut);
            hasWhereClauseEntryIn = hasWhereClauseEntryOut;
            queryAddition.Append(queryTemp.ToString());

            // The label severity filter is added only for the State, ResultStatus, Severity,
            // SeverityTotals and SeverityTotalsAndDevices query types. The state filter at the
            // second identical check uses the same rule.
            if (queryType == RecommendationQueryType.State || queryType == RecommendationQueryType.ResultStatus
                || queryType == RecommendationQueryType.Severity || queryType == RecommendationQueryType.SeverityTotals
                || queryType == RecommendationQueryType.SeverityTotalsAndDevices)
            {
                AddRecommendationPolicyLabelSeverityFilter(false, searchQuery, queryAddition.ToString(), hasWhereClauseEntryIn,
                AND, out queryTemp, out hasWhereClauseEntryOut);
                hasWhereClauseEntryIn = hasWhereClauseEntryOut;
                queryAddition.Append(queryTemp.ToString());
                
            }

            AddPolicyIDFilter(false, searchQuery, queryAddition.ToString(), hasWhereClauseEntryIn, AND,
                out queryTemp, out hasWhereClauseEntryOut);
            hasWhereClauseEntryIn = hasWhereClauseEntryOut;
            queryAddition.Append(queryTemp.ToString());

            if (queryType == RecommendationQueryType.State || queryType == RecommendationQueryType.ResultStatus
                || queryType == RecommendationQueryType.Severity || queryType == RecommendationQueryType.SeverityTotals
                || queryType == RecommendationQueryType.SeverityTotalsAndDevices)
            {
                // Unlike the other steps, this call gets neither the accumulated text nor the
                // incoming flag; it is passed true instead, and its output flag still replaces
                // hasWhereClauseEntryIn.
                AddRecommendationStateFilter(false, searchQuery, true, AND,
                    out queryTemp, out hasWhereClauseEntryOut);
                hasWhereClauseEntryIn = hasWhereClauseEntryOut;
                queryAddition.Append(queryTemp.ToString());
            }

            AddDateRangeFilter(false, searchQuery, queryAddition.ToString(), hasWhereClauseEntryIn, AND,
                QUERY_RECOMMENDATIONS_WHERE_DATE_RANGE, out queryTemp, out hasWhereClauseEntryOut);
            hasWhereClauseEntryIn = hasWhereClauseEntryOut;
            queryAddition.Append(queryTemp.ToString());

            AddHostNameFilter(false, searchQuery, queryAddition.ToString(), hasWhereClauseEntryIn, AND,
                out queryTemp, out hasWhereClauseEntryOut);
            hasWhereClauseEntryIn = hasWhereClauseEntryOut;
            queryAddition.Append(queryTemp.ToString());

            AddDeviceNameFilter(false, searchQuery, queryAddition.ToString(), hasWhereClauseEntryIn, AND,
                out queryTemp, out hasWhereClauseEntryOut);
            hasWhereClauseEntryIn = hasWhereClauseEntryOut;
            queryAddition.Append(queryTemp.ToString());

            AddLastPolicyNameUsedFilter(false, searchQuery, queryAddition.ToString(), hasWhereClauseEntryIn, AND,
                out queryTemp, out hasWhereClauseEntryOut);
            // Here the flag is updated after the append, which gives the same result, because the
            // next helper only runs after both have happened.
            queryAddition.Append(queryTemp.ToString());
            hasWhereClauseEntryIn = hasWhereClauseEntryOut;

            AddIPAddressFilter(false, searchQuery, queryAddition.ToString(), hasWhereClauseEntryIn,
                AND, out queryTemp, out hasWhereClauseEntryOut);
            hasWhereClauseEntryIn = hasWhereClauseEntryOut;
            queryAddition.Append(queryTemp.ToString());
        }

        #endregion

        #region Device Query Helper methods

        /// <summary>
        /// Upper-cases the name and tests whether it contains IP_ADDRESS anywhere, so any column
        /// whose name includes that text gets the multi-key IP sort. A null name would throw, but
        /// BuildDeviceSortOrder rejects null names before calling this.
        /// </summary>
        private bool IsIpAddressDBColumn(string columnName)
        {
            if ( columnName.ToUpper().Contains(IP_ADDRESS) )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds four comma-separated sort keys from the same column, using the segment indexes 4,
        /// 3, 2 and 1 in that order. Each key is PARSENAME-open text, the column, the close text,
        /// the index digit, the AS_INT text and the shared direction. Every key carries the
        /// direction, so a descending sort reverses all four parts together.
        /// </summary>
        private string CreateIpAddressSortClause(string columnName, string sortOrder)
        {
            try
            {
                var sortByIpSql = new StringBuilder();

                sortByIpSql.Append(QUERY_DEVICE_IP_SORT_PARSENAME).Append(columnName).Append(QUERY_DEVICE_IP_SORT_PARSENAME_CLOSE);
                sortByIpSql.Append("4").Append(QUERY_DEVICE_IP_SORT_AS_INT).Append(sortOrder).Append(COMMA_WITH_SPACES);

                sortByIpSql.Append(QUERY_DEVICE_IP_SORT_PARSENAME).Append(columnName).Append(QUERY_DEVICE_IP_SORT_PARSENAME_CLOSE);
                sortByIpSql.Append("3").Append(QUERY_DEVICE_IP_SORT_AS_INT).Append(sortOrder).Append(COMMA_WITH_SPACES);

                sortByIpSql.Append(QUERY_DEVICE_IP_SORT_PARSENAME).Append(columnName).Append(QUERY_DEVICE_IP_SORT_PARSENAME_CLOSE);
                sortByIpSql.Append("2").Append(QUERY_DEVICE_IP_SORT_AS_INT).Append(sortOrder).Append(COMMA_WITH_SPACES);

                sortByIpSql.Append(QUERY_DEVICE_IP_SORT_PARSENAME).Append(columnName).Append(QUERY_DEVICE_IP_SORT_PARSENAME_CLOSE);
                // The last key has no trailing comma, so the caller can append a separator or end
                // the clause.
                sortByIpSql.Append("1").Append(QUERY_DEVICE_IP_SORT_AS_INT).Append(sortOrder);
                return sortByIpSql.ToString();
            }
            catch (Exception exc)
            {
                // Logs, then rethrows with throw; so the caller still sees the original exception
                // and stack trace.
                LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper - CreateIpAddressSortClause: Unexpected Error for IP sorting: " + exc.ToString());
                throw;
            }

        }


        /// <summary>
        /// Builds the statement that stamps device rows for deletion. The device-ID fragment is
        /// added only when the filter has device IDs; otherwise the base text is sent alone. The
        /// statement is carried as the adapter's SelectCommand and run by the caller.
        /// </summary>
        private SqlDataAdapter CreateDeviceMarkForDeletionQuery(QueryFilter searchQuery, SqlConnection cn)
        {
            var sqlAdapter = (SqlDataAdapter)null;
            var fullQuery = new StringBuilder();
            var querySection = new StringBuilder();
            var deleteDate = String.Empty;

            fullQuery.Append(QUERY_DEVICE_UPDATE_FOR_DELETION_BASE);
            if (searchQuery.HasDeviceIDs())
            {
                StringBuilder queryAddition;
                bool hasWhereClauseEntryOut;
                // querySection is still empty, so the helper gets empty accumulated text and false
                // for the incoming flag, with restrictMatches set and AND as the conjunction.
                AddDeviceSearchWhereStatementHasDeviceIDs(DeviceIDFilterType.DeviceUpdateMarkForDeleteType, searchQuery, querySection.ToString(),
                    false, true, "AND", true, out queryAddition, out hasWhereClauseEntryOut);

                querySection.Append(queryAddition);
            }
            fullQuery.Append(querySection);

            sqlAdapter = new SqlDataAdapter(fullQuery.ToString(), cn);

            LocksmithLog.ServiceLogger.Debug("CreateDeviceMarkForDeletionQuery: query: " + fullQuery.ToString());
            // The mark time is the current local time. The deleted-device searches below compare
            // against the end of yesterday instead, so rows marked today are not yet at that
            // cutoff.
            sqlAdapter.SelectCommand.Parameters.Add("@deleteDate", SqlDbType.DateTime).Value = DateTime.Now;

            return sqlAdapter;
        }

        private SqlDataAdapter CreateDeviceChangeMarkForDeletionQuery(QueryFilter searchQuery, SqlConnection cn)
        {
            var sqlAdapter = (SqlDataAdapter)null;
            var fullQuery = new StringBuilder();
            var querySection = new StringBuilder();
            var deleteDate = String.Empty;


            fullQuery.Append(QUERY_DEVICE_CHANGED_UPDATE_FOR_DELETION_BASE);
            if (searchQuery.HasDeviceIDs())
            {
                StringBuilder queryAddition;
                bool hasWhereClauseEntryOut;
                AddDeviceSearchWhereStatementHasDeviceIDs(DeviceIDFilterType.DeviceChangeMarkForDeleteType, searchQuery, querySection.ToString(),
                    false, true, "AND", true, out queryAddition, out hasWhereClauseEntryOut);

                querySection.Append(queryAddition);
            }
            fullQuery.Append(querySection);

            sqlAdapter = new SqlDataAdapter(fullQuery.ToString(), cn);

            LocksmithLog.ServiceLogger.Debug("CreateDeviceChangeMarkForDeletionQuery: query: " + fullQuery.ToString());
            sqlAdapter.SelectCommand.Parameters.Add("@deleteDate", SqlDbType.DateTime).Value = DateTime.Now;

            return sqlAdapter;
        }


        private SqlDataAdapter CreateDeviceAssessmentSummaryMarkForDeletionQuery(QueryFilter searchQuery, SqlConnection cn)
        {
            var sqlAdapter = (SqlDataAdapter)null;
            var fullQuery = new StringBuilder();
            var querySection = new StringBuilder();
            var deleteDate = String.Empty;


            fullQuery.Append(QUERY_DEVICE_ASSESSMENT_LOG_UPDATE_FOR_DELETION_BASE);
            if (searchQuery.HasDeviceIDs())
            {
                StringBuilder queryAddition;
                bool hasWhereClauseEntryOut;
                AddDeviceSearchWhereStatementHasDeviceIDs(DeviceIDFilterType.DeviceAssessmentSummaryMarkForDeleteType, searchQuery, querySection.ToString(),
                    false, true, "AND", true, out queryAddition, out hasWhereClauseEntryOut);

                querySection.Append(queryAddition);

            }
            else
            {
                // The whole-table statement is not sent; the method logs the base text and returns
                // early.
                LocksmithLog.ServiceLogger.Warn("CreateDeviceAssessmentSummaryMarkForDeletionQuery: Warning - no where clause, skipping" + fullQuery.ToString());
                return null;
            }

            fullQuery.Append(querySection);

            sqlAdapter = new SqlDataAdapter(fullQuery.ToString(), cn);

            LocksmithLog.ServiceLogger.Debug("CreateDeviceAssessmentSummaryMarkForDeletionQuery: query: " + fullQuery.ToString());
            return sqlAdapter;
        }


        /// <summary>
        /// Up to two optional fragments, device IDs then assessment/policy unique IDs, are appended
        /// after the base text. hasWhereClauseEntry is carried from the first to the second, so the
        /// second knows whether a WHERE entry already exists. With neither filter present, the base
        /// text runs alone.
        /// </summary>
        private SqlDataAdapter CreateRecommendationsMarkForDeletionQuery(QueryFilter searchQuery, SqlConnection cn)
        {
            var sqlAdapter = (SqlDataAdapter)null;
            var fullQuery = new StringBuilder();
            var querySection = new StringBuilder();
            var deleteDate = String.Empty;
            bool hasWhereClauseEntry = false;

            fullQuery.Append(QUERY_RECOMMENDATIONS_UPDATE_FOR_DELETION_BASE);
            if (searchQuery.HasDeviceIDs())
            {
                StringBuilder queryAddition;
                bool hasWhereClauseEntryOut;
                AddDeviceSearchWhereStatementHasDeviceIDs(DeviceIDFilterType.Device, searchQuery, querySection.ToString(), hasWhereClauseEntry, 
                    true, "AND", true, out queryAddition, out hasWhereClauseEntryOut);
                hasWhereClauseEntry = hasWhereClauseEntryOut;
                querySection.Append(queryAddition);

            }
            if (searchQuery.HasAssessmentAndPolicyUniqueIDs())
            {
                StringBuilder queryAddition;
                bool hasWhereClauseEntryOut;

                // The two true flags and AND are passed here, and the running querySection text
                // lets the helper see what the device-ID step already wrote.
                AddAssessmentPolicyUniqueIDFilter(false, searchQuery, querySection.ToString(),
                                hasWhereClauseEntry, AND, true, true, out queryAddition, out hasWhereClauseEntryOut);
                hasWhereClauseEntry = hasWhereClauseEntryOut;
                querySection.Append(queryAddition.ToString());

            }
            fullQuery.Append(querySection);

            sqlAdapter = new SqlDataAdapter(fullQuery.ToString(), cn);

            LocksmithLog.ServiceLogger.Debug("CreateRecommendationsMarkForDeletionQuery: query: " + fullQuery.ToString());
            sqlAdapter.SelectCommand.Parameters.Add("@deleteDate", SqlDbType.DateTime).Value = DateTime.Now;

            return sqlAdapter;
        }

        /// <summary>
        /// Picks one of four base statements by deletionType, then appends the task-ID fragment
        /// when the filter has task IDs. A deletionType outside these four cases appends no base
        /// text.
        /// </summary>
        private SqlDataAdapter CreateTaskDeletionQuery(QueryFilter searchQuery, SqlConnection cn, TaskDeletionType deletionType)
        {
            var sqlAdapter = (SqlDataAdapter)null;
            var fullQuery = new StringBuilder();
            var querySection = new StringBuilder();
            bool hasWhereClauseEntry = false;

            StringBuilder queryAddition;
            bool hasWhereClauseEntryOut;


            switch (deletionType)
            {
                case TaskDeletionType.DeleteMarkedForDeletion:
                    fullQuery.Append(DELETE_OLD_TASKS_BASE);
                    break;
                case TaskDeletionType.DeleteMarkedForDeletionNoRecommendations:
                    fullQuery.Append(DELETE_OLD_TASKS_TO_RECOMMENDATIONS_BASE);
                    break;
                case TaskDeletionType.DeleteMarkedForDeletionNoDevices:
                    fullQuery.Append(DELETE_OLD_TASKS_TO_DEVICES_REMAINING_BASE);
                    break;
                case TaskDeletionType.UpdateToMarkForDelete:
                    fullQuery.Append(QUERY_TASKS_UPDATE_FOR_DELETION_BASE);
                    break;
            }

            // AddTaskIDFilter also receives deletionType, so the fragment is built for the chosen
            // base statement.
            if (searchQuery.HasTaskIDs())
            {
                AddTaskIDFilter(searchQuery, querySection.ToString(),
                    hasWhereClauseEntry, "AND", deletionType, out queryAddition, out hasWhereClauseEntryOut);
                hasWhereClauseEntry = hasWhereClauseEntryOut;
                querySection.Append(queryAddition.ToString());
            }

            fullQuery.Append(querySection);

            sqlAdapter = new SqlDataAdapter(fullQuery.ToString(), cn);

            LocksmithLog.ServiceLogger.Debug("CreateTaskDeletionQuery: query: " + fullQuery.ToString());
            // Only the mark step binds @deleteDate; the three delete bases get no parameters from
            // this method.
            if (deletionType == TaskDeletionType.UpdateToMarkForDelete)
            {
                sqlAdapter.SelectCommand.Parameters.Add("@deleteDate", SqlDbType.DateTime).Value = DateTime.Now;
            }

            return sqlAdapter;
        }

        private SqlDataAdapter CreateDevicesDeleteSearchQuery(SqlConnection cn)
        {
            SqlDataAdapter sqlAdapter = null;
            StringBuilder fullQuery = new StringBuilder();

            // we want all devices marked for deletion...
            fullQuery.Append(QUERY_SEARCH_BASE_NOT_TOP);
            fullQuery.Append(QUERY_REMOVE_DEVICES_MARKED_FOR_DELETE);
            fullQuery.Append(WHERE_FOR_MARKED_FOR_DELETION_DEVICES);

            sqlAdapter = new SqlDataAdapter(fullQuery.ToString(), cn);

            var deleteDate = this.EndOfDay(DateTime.Now.AddDays(-1));
            sqlAdapter.SelectCommand.Parameters.Add("@deleteDate", SqlDbType.DateTime).Value = deleteDate;

            return sqlAdapter;
        }

        private SqlDataAdapter CreateDeviceChangeSearchQuery(QueryFilter searchQuery, SqlConnection cn, bool forDeletion)
        {
            var sqlAdapter = (SqlDataAdapter)null;
            var fullQuery = new StringBuilder();
            var querySection = new StringBuilder();
            DateTime deleteDate;
            var hasWhereClause = false;

            if (!forDeletion)
            {
                ////////////////////
                // base sql part
                ////////////////////
                if (searchQuery.NumberOfRecords == -1)
                {
                    fullQuery.Append(QUERY_SEARCH_BASE_NOT_TOP);
                }
                else
                {
                    fullQuery.Append(QUERY_SEARCH_BASE_WITH_TOP).Append(" ").Append(searchQuery.NumberOfRecords.ToString()).Append(" ");
                }

                fullQuery.Append(QUERY_DEVICE_CHANGED_SEARCH_BASE);
                fullQuery.Append(QUERY_DEVICE_CHANGE_FROM);
                // This opens the parenthesised condition list that is closed with " ) " after the
                // filter fragments.
                fullQuery.Append(QUERY_WHERE_CLAUSE_BASE).Append(QUERY_LIST_START).Append(QUERY_DEVICE_WHERE_STATE);
                hasWhereClause = true;
            }
            else
            {
                // Delete mode also receives the closing parenthesis below, so this base text has
                // to leave one open for it.
                fullQuery.Append(DELETE_MARKED_FOR_DELETION_DEVICE_CHANGE);
                hasWhereClause = true;
            }


            bool hasSortOrder;
            if (searchQuery.HasPLHighMediumLowAssessmentStatusFilters()
                || searchQuery.HasDeviceIDs() || searchQuery.HasLastUsedPolicyName()
                || searchQuery.HasPolicyLabelName() || searchQuery.HasFeatureUsageName()
                || searchQuery.HasTimeRange()
                || searchQuery.HasTaskName())
            {
                StringBuilder queryAddition;

                // The richer filter builder runs when any of these filters is present. It gets the
                // full query so far and forDeletion, and its flag output is not kept.
                AddDeviceChangeSearchWhereClauses(DeviceIDFilterType.DeviceChangeMarkForDeleteType, searchQuery, fullQuery.ToString(),
                    hasWhereClause, AND, forDeletion, out queryAddition);

                fullQuery.Append(queryAddition.ToString());

                // append end paren if we have exact where clauses
                if (hasWhereClause)
                {
                    fullQuery.Append(" ) ");
                }
            }
            else
            {

                StringBuilder queryAddition;
                bool hasWhereClauseEntryOut;
                // With none of those filters present, only the device-ID statement is added before
                // the list is closed.
                AddDeviceSearchWhereStatementHasDeviceIDs(DeviceIDFilterType.DeviceChangeMarkForDeleteType, searchQuery, fullQuery.ToString(),
                    hasWhereClause, true, AND, false, out queryAddition, out hasWhereClauseEntryOut);
                fullQuery.Append(queryAddition);

                fullQuery.Append(" ) ");
            }

            if (!forDeletion)
            {
                // Sorting is added only in search mode; the hasSortOrder result is not used here.
                fullQuery.Append(BuildDeviceSortOrder(searchQuery, out hasSortOrder));
            }

            sqlAdapter = new SqlDataAdapter(fullQuery.ToString(), cn);
            LocksmithLog.ServiceLogger.Debug("CreateDeviceChangeSearchQuery: query: " + fullQuery.ToString());
            if (!forDeletion)
            {
                if (searchQuery.HasTimeRange())
                {
                    // StartOfDay and EndOfDay widen the range to whole days, so a start and end on
                    // the same day still cover that entire day.
                    var startTime = this.StartOfDay(searchQuery.StartTime);
                    var endTime = this.EndOfDay(searchQuery.EndTime);

                    sqlAdapter.SelectCommand.Parameters.Add("@startDate", SqlDbType.DateTime).Value = startTime;
                    sqlAdapter.SelectCommand.Parameters.Add("@endDate", SqlDbType.DateTime).Value = endTime;
                }

                if (searchQuery.HasLastUsedPolicyName())
                {
                    // Wrapping the value in % matches it anywhere in the column when used with
                    // LIKE; the parameter is declared VarChar of size 80.
                    sqlAdapter.SelectCommand.Parameters.Add("@policyName", SqlDbType.VarChar, 80).Value =
                        "%" + searchQuery.LastUsedPolicyName + "%";
                }

                if (searchQuery.HasPolicyLabelName())
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@policyLabelName", SqlDbType.VarChar, 80).Value =
                        "%" + searchQuery.PolicyLabelRef.PolicyLabelName + "%";
                }

                if (searchQuery.HasFeatureUsageName())
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@featureUsageName", SqlDbType.VarChar, 80).Value =
                        "%" + searchQuery.PolicyLabelRef.UsageReferenceName + "%";
                }
                if (searchQuery.HasTaskName())
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@taskName", SqlDbType.VarChar, 80).Value =
                        "%" + searchQuery.TaskName + "%";
                }
            }
            else
            {
                // The delete cutoff is the end of the previous day, matching
                // CreateDevicesDeleteSearchQuery.
                deleteDate = this.EndOfDay(DateTime.Now.AddDays(-1));
                sqlAdapter.SelectCommand.Parameters.Add("@deleteDate", SqlDbType.DateTime).Value = deleteDate;
            }
            return sqlAdapter;
        }

        /// <summary>
        /// Builds either a device list query (paged, unlimited or TOP N) or a record-count query
        /// over the same WHERE text. The same parameters are bound in both cases so the count
        /// matches the list.
        /// </summary>
        private SqlDataAdapter CreateDeviceSearchQuery(QueryFilter searchQuery, SqlConnection cn, bool onlyReturnRecCount)
        {
            var sqlAdapter = (SqlDataAdapter)null;
            var fullQuery = new StringBuilder();
            var deleteDate = String.Empty;
            var hasWhereClause = false;

            if (!onlyReturnRecCount)
            {
                ////////////////////
                // base sql part
                ////////////////////
                if (searchQuery.HasPagingFilter())
                {
                    if (onlyReturnRecCount)
                    {
                        fullQuery.Append(DEVICE_PAGING_SELECT_REC_COUNT_BASE);
                    }
                    else
                    {
                        fullQuery.Append(DEVICE_PAGING_SELECT_BASE);
                    }
                    fullQuery.Append(BuildDeviceSortOrder(searchQuery, out bool hasSortOrder));
                    if (!hasSortOrder)
                    {
                        fullQuery.Append(DEVICE_PAGING_DEFAULT_ORDER_BY_COLUMN);
                    }
                    fullQuery.Append(DEVICE_PAGING_SELECT_END);
                }
                else if (searchQuery.NumberOfRecords == -1)
                {
                    fullQuery.Append(QUERY_SEARCH_BASE_NOT_TOP);
                }
                else
                {
                    fullQuery.Append(QUERY_SEARCH_BASE_WITH_TOP).Append(" ").Append(searchQuery.NumberOfRecords.ToString()).Append(" ");
                }

                fullQuery.Append(QUERY_DEVICE_SEARCH_BASE);
                fullQuery.Append(QUERY_DEVICE_FROM);
            }
            else
            {
                // Count mode uses the count base with no TOP, sort order or paging bounds.
                fullQuery.Append(QUERY_REC_COUNT_BASE);
                fullQuery.Append(QUERY_DEVICE_FROM);
            }

            // The condition list is always opened here and closed by one of the two " ) " appends
            // below.
            fullQuery.Append(QUERY_WHERE_CLAUSE_BASE).Append(QUERY_LIST_START).Append(QUERY_DEVICE_WHERE_STATE);
            hasWhereClause = true;

            // The parameters bound further down depend on these same Has* checks, so their names
            // have to match the placeholders the where-clause helpers write.
            if (searchQuery.HasAssessmentFilters() || searchQuery.HasDeviceIDs() || searchQuery.HasIsManagedFilter() ||
                searchQuery.HasIPAddressOrNameOrPolicyFilter() ||
                searchQuery.HasDeviceConnectivityStateFilter() ||
                searchQuery.HasCredentialStateFilter() || searchQuery.HasCredentialSetFilter() ||
                searchQuery.HasIsManagedFilter() || searchQuery.HasIsDeviceSupportedFilter() ||
                searchQuery.HasUIDeviceStatusFilter() ||
                searchQuery.HasUIDeviceExtendedStatusFilter() ||
                searchQuery.HasDeviceFWVersion() ||
                searchQuery.HasNetworkFWVersion() ||
                searchQuery.HasNetworkModelName() ||
                searchQuery.HasDeviceModelName() ||
                searchQuery.HasIsDeviceAuthorizedFilter() ||
                searchQuery.HasDeviceWasHdapDiscoveredFilter())
            {
                StringBuilder queryAddition;
                AddDeviceSearchWhereClauses(searchQuery, fullQuery.ToString(),
                    hasWhereClause, AND, out queryAddition);
                fullQuery.Append(queryAddition);

                if (hasWhereClause)
                {
                    fullQuery.Append(" ) ");
                }
            }
            else
            {
                StringBuilder queryAddition;
                bool hasWhereClauseEntryOut;
                AddDeviceSearchWhereStatementHasDeviceIDs(DeviceIDFilterType.DeviceUpdateMarkForDeleteType, searchQuery, fullQuery.ToString(),
                    hasWhereClause, true, AND, false, out queryAddition, out hasWhereClauseEntryOut);
                fullQuery.Append(queryAddition);

                fullQuery.Append(" ) ");
            }

            if (!onlyReturnRecCount)
            {
                // A paged query already has its ordering inside the paging base, so only a
                // non-paged list gets a trailing ORDER BY.
                if (!searchQuery.HasPagingFilter())
                {
                    fullQuery.Append(BuildDeviceSortOrder(searchQuery, out bool hasSortOrder));
                }
                else
                {
                    fullQuery.Append(DEVICE_PAGING_WHERE_START);
                    // The row bounds are written as text: for example, StartRecord 21 and
                    // EndRecord 40 give the paging WHERE start, then "21", AND and "40".
                    fullQuery.Append(searchQuery.StartRecord.ToString()).Append(AND).Append(searchQuery.EndRecord.ToString());
                }
            }

            sqlAdapter = new SqlDataAdapter(fullQuery.ToString(), cn);

            // Parameters are attached after the adapter is built and go on its SelectCommand,
            // which holds the assembled text.
            if (searchQuery.HasTimeRange())
            {
                var startTime = this.StartOfDay(searchQuery.StartTime);
                var endTime = this.EndOfDay(searchQuery.EndTime);

                sqlAdapter.SelectCommand.Parameters.Add("@startDate", SqlDbType.DateTime).Value = startTime;
                sqlAdapter.SelectCommand.Parameters.Add("@endDate", SqlDbType.DateTime).Value = endTime;
            }

            if (searchQuery.HasDeviceName())
            {
                sqlAdapter.SelectCommand.Parameters.Add("@deviceName", SqlDbType.VarChar, 80).Value =
                    "%" + searchQuery.DeviceName + "%";
            }

            if (searchQuery.HasDeviceModelName())
            {
                sqlAdapter.SelectCommand.Parameters.Add("@deviceModel", SqlDbType.VarChar, 80).Value =
                    "%" + searchQuery.ModelName + "%";
            }

            if (searchQuery.HasDeviceFWVersion())
            {
                sqlAdapter.SelectCommand.Parameters.Add("@deviceFWVersion", SqlDbType.VarChar, 80).Value =
                    "%" + searchQuery.FWVersion + "%";
            }

            if (searchQuery.HasNetworkModelName())
            {
                sqlAdapter.SelectCommand.Parameters.Add("@networkModel", SqlDbType.VarChar, 80).Value =
                    "%" + searchQuery.NetworkModelName + "%";
            }

            if (searchQuery.HasNetworkFWVersion())
            {
                sqlAdapter.SelectCommand.Parameters.Add("@networkFWVersion", SqlDbType.VarChar, 80).Value =
                    "%" + searchQuery.NetworkFWVersion + "%";
            }

            if (searchQuery.HasLastUsedPolicyName())
            {
                sqlAdapter.SelectCommand.Parameters.Add("@policyName", SqlDbType.VarChar, 80).Value =
                    "%" + searchQuery.LastUsedPolicyName + "%";
            }

            if ( searchQuery.HasIpAddress())
            {
                sqlAdapter.SelectCommand.Parameters.Add("@ipAddress", SqlDbType.VarChar, 80).Value =
                    "%" + searchQuery.IPAddress + "%";
            }

            if (searchQuery.HasCredentialSetFilter())
            {
                // Only the HasCredentials and NoCredentials values bind the parameter; any other
                // value of the filter binds nothing.
                if (searchQuery.CredentialsSetFilter == CredentialsSetFilter.HasCredentials)
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@hasCrendentials", SqlDbType.Bit).Value = true;
                }
                else if (searchQuery.CredentialsSetFilter == CredentialsSetFilter.NoCredentials)
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@hasCrendentials", SqlDbType.Bit).Value = false;
                }
            }

            if (searchQuery.HasIsManagedFilter())
            {
                if (searchQuery.IsManagedFilter == IsManagedFilter.IsManaged)
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@isManaged", SqlDbType.Bit).Value = true;
                }
                else if (searchQuery.IsManagedFilter == IsManagedFilter.IsNotManaged)
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@isManaged", SqlDbType.Bit).Value = false;
                }
            }
            if (searchQuery.HasDeviceConnectivityStateFilter())
            {
                if (searchQuery.DeviceConnectivityStateFilter == DeviceConnectivityStateFilter.NoDeviceConnection)
                {
                    // The enum's numeric value is converted to its decimal text and passed as the
                    // value of an Int parameter.
                    sqlAdapter.SelectCommand.Parameters.Add("@connectivityStatus", SqlDbType.Int).Value =
                        Convert.ToInt32(DeviceConnectivityStateFilter.NoDeviceConnection).ToString();
                }
                else if (searchQuery.DeviceConnectivityStateFilter == DeviceConnectivityStateFilter.ConnectedToDevice)
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@connectivityStatus", SqlDbType.Int).Value =
                        Convert.ToInt32(DeviceConnectivityStateFilter.ConnectedToDevice).ToString();
                }
                else if (searchQuery.DeviceConnectivityStateFilter == DeviceConnectivityStateFilter.ErrorConnectingToDevice)
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@connectivityStatus", SqlDbType.Int).Value =
                        Convert.ToInt32(DeviceConnectivityStateFilter.ErrorConnectingToDevice).ToString();
                }
            }
            if (searchQuery.HasDeviceWasHdapDiscoveredFilter())
            {
                // Only the two explicit filter values bind @wasHdapDiscovered; the authorization
                // filter below follows the same pattern.
                if (searchQuery.IsDeviceHdapDiscoveredFilter == IsHdapDiscoveredFilter.IsHdapDiscovered)
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@wasHdapDiscovered", SqlDbType.Bit).Value = true;
                }
                else if (searchQuery.IsDeviceHdapDiscoveredFilter == IsHdapDiscoveredFilter.IsNotHdapDiscovered)
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@wasHdapDiscovered", SqlDbType.Bit).Value = false;
                }
            }
            if (searchQuery.HasIsDeviceAuthorizedFilter())
            {
                if (searchQuery.IsDeviceAuthorizedFilter == IsAuthorizedFilter.IsAuthorized)
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@IsAuthorized", SqlDbType.Bit).Value = true;
                }
                else if (searchQuery.IsDeviceAuthorizedFilter == IsAuthorizedFilter.IsUnauthorized)
                {
                    sqlAdapter.SelectCommand.Parameters.Add("@IsAuthorized", SqlDbType.Bit).Value = false;
                }
            }

            return sqlAdapter;
        }

        /// <summary>
        /// Selects every device that passes the state condition and whose UI assessment status is
        /// not the none value, with no row limit and no sort order.
        /// </summary>
        private SqlDataAdapter CreateAllDevicesSelectQuery(SqlConnection cn)
        {
            var sqlAdapter = (SqlDataAdapter)null;
            var fullQuery = new StringBuilder();

            ////////////////////
            // base sql part
            ////////////////////
            fullQuery.Append(QUERY_SEARCH_BASE_NOT_TOP);
            fullQuery.Append(QUERY_DEVICE_SEARCH_BASE);
            fullQuery.Append(QUERY_DEVICE_FROM);
            fullQuery.Append(QUERY_WHERE_CLAUSE_BASE).Append(QUERY_LIST_START).Append(QUERY_DEVICE_WHERE_STATE);
            fullQuery.Append(AND);
            fullQuery.Append(QUERY_DEVICE_WHERE_UI_ASSESSMENT_STATUS_NOT_EQUAL_TO).Append(QUERY_WHERE_UI_ASSESSMENT_STATUS_NONE).Append(" ");
            fullQuery.Append(" ) ");


            sqlAdapter = new SqlDataAdapter(fullQuery.ToString(), cn);

            return sqlAdapter;
        }

        /// <summary>
        /// Opens a new connection per call and fills a single "ScheduledReports" table.
        /// SqlDataAdapter.Fill opens a closed connection itself, and the finally block closes it.
        /// Failures are logged and an empty or partly filled DataSet is returned, unless the
        /// SqlException check rethrows first. A caller therefore cannot tell a failed read from
        /// having no reports.
        /// </summary>
        public DataSet GetAllScheduledReportsTaskDataSet()
        {
            var returnDataSet = new DataSet();
            var sqlConnection = (SqlConnection)null;
            var sqlAdapter = (SqlDataAdapter)null;

            try
            {
                sqlConnection = new SqlConnection(DataConstants.DBConnectionString);
                sqlAdapter = CreateAllScheduledReportsTaskSelectQuery(sqlConnection);
                sqlAdapter.Fill(returnDataSet, "ScheduledReports");
                // AcceptChanges marks the filled rows as unchanged, so any later update through an
                // adapter does not treat them as new inserts.
                returnDataSet.AcceptChanges();

                return returnDataSet;
            }

            catch (SqlException sqle)
            {
                // This may throw for connection or database-full errors; any other SqlException is
                // logged and swallowed.
                CheckAndMaybeThrowDBConnectionOrFullException(sqle);

                var logMessage = "Error - Maybe a DB access issue - calling GetAllScheduledReportsTaskDataSet() " + sqle.ToString();
                LocksmithLog.ServiceLogger.Error(logMessage);
                EventLog.WriteEntry("Printer Fleet Guard", logMessage, EventLogEntryType.Error);
                return returnDataSet;
            }
            catch (Exception exc)
            {
                var logMessage = "BizLogicMgrHelper.GetAllScheduledReportsTaskDataSet() - unexpected error: " + exc.ToString();
                LocksmithLog.ServiceLogger.Error(logMessage);
                EventLog.WriteEntry("Printer Fleet Guard", logMessage, EventLogEntryType.Error);
                return returnDataSet;
            }
            finally
            {
                // The null check covers the case where the connection constructor itself failed.
                if (sqlConnection != null)
                {
                    sqlConnection.Close();
                }
            }
        }

        /// <summary>
        /// Selects all scheduled report rows with no WHERE clause, limit or sort order.
        /// </summary>
        private SqlDataAdapter CreateAllScheduledReportsTaskSelectQuery(SqlConnection cn)
        {
            SqlDataAdapter sqlAdapter = null;
            StringBuilder fullQuery = new StringBuilder();

            fullQuery.Append(QUERY_SEARCH_BASE_NOT_TOP);
            fullQuery.Append(QUERY_SCHEDULEDREPORTS_SEARCH_BASE);

            sqlAdapter = new SqlDataAdapter(fullQuery.ToString(), cn);

            return sqlAdapter;
        }

        /// <summary>
        /// Accepts only letters, digits, underscore, dot and square brackets, and rejects null or
        /// empty names. For example, "dbo.Device.[Name]" passes, while "Name DESC" fails because of
        /// the space.
        /// </summary>
        private static bool IsSafeSortColumnName(string columnName)
        {
            return !String.IsNullOrEmpty(columnName) && Regex.IsMatch(columnName, @"^[A-Za-z0-9_\.\[\]]+$");
        }

        /// <summary>
        /// Walks SortFilters in order and skips any name that fails the whitelist. The first
        /// accepted entry writes QUERY_SEARCH_ORDER_BY and a leading space; later entries are
        /// separated by ", ". For example, A ascending then B descending gives the order-by text, "
        /// A ", ASCEND, ", B " and DESCEND. If every entry is skipped, it returns an empty string
        /// with hasSortOrder false.
        /// </summary>
        private string BuildDeviceSortOrder(QueryFilter searchQuery, out bool hasSortOrder)
        {
            var firstSortOrder = 0;
            var hasSortOrderBy = " ";
            var returnSortOrder = new StringBuilder();

            hasSortOrder = false;
            foreach (var sortOrder in searchQuery.SortFilters)
            {
                if (!IsSafeSortColumnName(sortOrder.TableAndFieldName))
                {
                    continue;
                }
                if (firstSortOrder == 0)
                {
                    returnSortOrder.Append(QUERY_SEARCH_ORDER_BY);
                }
                returnSortOrder.Append(hasSortOrderBy);

                // IP-like columns get the four-key clause with a trailing space, while other
                // columns get the name, a space and the direction with no trailing space.
                if ( IsIpAddressDBColumn(sortOrder.TableAndFieldName) )
                {
                    if (sortOrder.Type == LSSortOrder.Ascending)
                    {
                        returnSortOrder.Append(CreateIpAddressSortClause(sortOrder.TableAndFieldName, ASCEND)).Append(" ");
                    }
                    else
                    {
                        returnSortOrder.Append(CreateIpAddressSortClause(sortOrder.TableAndFieldName, DESCEND)).Append(" ");
                    }
                }
                else
                {
                    returnSortOrder.Append(sortOrder.TableAndFieldName).Append(" ");
                    if (sortOrder.Type == LSSortOrder.Ascending)
                    {
                        returnSortOrder.Append(ASCEND);
                    }
                    else
                    {
                        returnSortOrder.Append(DESCEND);
                    }
                }
                // firstSortOrder only moves from 0 to 1, which switches the separator to a comma
                // after the first accepted entry.
                if (firstSortOrder == 0)
                {
                    hasSortOrderBy = ", ";
                    firstSortOrder ++;
                }
            }
            if (firstSortOrder > 0)
            {
                hasSortOrder = true;
            }

            return returnSortOrder.ToString();
        }
        #endregion
    }
}

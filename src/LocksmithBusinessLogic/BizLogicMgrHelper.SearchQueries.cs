/*
 * Builds the SqlDataAdapter select commands for searches over devices, servers, tasks, policies,
 * assessment results, device groups, recommendations and device assessment log entries. Each
 * builder joins class-level SQL text constants in a StringBuilder, picking fragments from the
 * QueryFilter's flags or from a query-type enum. It then wraps the text in an adapter on the
 * caller's connection and binds parameters under the same tests that picked the fragments, so
 * those two passes must stay paired. Several builders share the rule that NumberOfRecords of -1
 * means no TOP limit, and share the same ORDER BY loop over SortFilters. Recommendation queries
 * hand their where and sort text to AppendWhereClauseAndSortOrderRecQuery, which calls
 * AddRecommendationDeviceSearchWhereClauses or AddDeviceSearchWhereStatementHasDeviceIDs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.ServiceProcess;

using log4net;
using log4net.Config;
using log4net.Filter;

using DataObjects;
using BusinessObjects;
using Common;
using static Common.LocksmithLog;

using CAManager;
using PolicyManager;

using HP.HPCM;
using HP.HPCM.Contract;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows;

namespace LocksmithBusinessLogic
{
    public partial class BizLogicMgrHelper
    {
        /// <summary>
        /// Returns an adapter that matches device name and host name as substrings. An empty string
        /// skips that filter, and both arguments must be non-null because Equals is called on them.
        /// Each active filter is written followed by AND, and the state condition always closes the
        /// chain. For example, with only a host name the text reads: base, where base, host clause,
        /// AND, state condition.
        /// </summary>
        private SqlDataAdapter CreateDeviceSearchFromDeviceNameAndHostNameQuery(string deviceName, string hostName, SqlConnection cn)
        {
            SqlDataAdapter sqlAdapter = null;
            StringBuilder sb = new StringBuilder();

            // Both device bases are used without a TOP prefix, so every matching device is
            // returned.
            sb.Append(QUERY_SEARCH_BASE_NOT_TOP).Append(QUERY_DEVICE_SEARCH_BASE);
            sb.Append(QUERY_DEVICE_FROM);
            sb.Append(QUERY_WHERE_CLAUSE_BASE);

            // Same test as the parameter binding below, so a clause is only written when its value
            // will also be bound.
            if (!deviceName.Equals(String.Empty))
            {
                sb.Append(QUERY_DEVICE_WHERE_NAME_LIKE).Append(AND);
            }
            if (!hostName.Equals(String.Empty))
            {
                sb.Append(QUERY_DEVICE_WHERE_HOST_NAME_LIKE).Append(AND);
            }

            // Appended last and unconditionally, so a trailing AND from either filter always has a
            // condition after it and the where base never stands empty.
            sb.Append(QUERY_DEVICE_WHERE_STATE);

            sqlAdapter = new SqlDataAdapter(sb.ToString(), cn);

            if (!deviceName.Equals(String.Empty))
            {
                // The % wildcards make a substring match, so "lab" becomes "%lab%". The declared
                // size of 80 counts these two extra characters.
                string sqlParamValue = "%" + deviceName + "%";
                sqlAdapter.SelectCommand.Parameters.Add("@deviceName", SqlDbType.VarChar, 80).Value = sqlParamValue;
            }

            if (!hostName.Equals(String.Empty))
            {
                string sqlParamValue = "%" + hostName + "%";
                // Host names get a larger declared size, 256, than device names.
                sqlAdapter.SelectCommand.Parameters.Add("@deviceHostName", SqlDbType.VarChar, 256).Value = sqlParamValue;
            }

            return sqlAdapter;
        }

        /*************************************************************/

        private SqlDataAdapter CreateServerSearchFromServerNameQuery(string name, SqlConnection cn)
        {
            // Builds the server search with an optional name substring filter. hasSearchParam
            // starts false, so a name produces: where base, name clause, AND, state condition. No
            // name produces the where base followed directly by the state condition.
            SqlDataAdapter sqlAdapter = null;
            StringBuilder sb = new StringBuilder();
            bool hasSearchParam = false;

            sb.Append(QUERY_SEARCH_BASE_NOT_TOP).Append(QUERY_SERVER_SEARCH_BASE);
            sb.Append(QUERY_SERVER_FROM);

            if (!string.IsNullOrEmpty(name))
            {
                if (hasSearchParam)
                {
                    sb.Append(AND);
                }
                else
                {
                    sb.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                sb.Append(QUERY_SERVER_WHERE_NAME_LIKE);
                hasSearchParam = true;
            }

            // Either way the state condition ends up last: joined by AND after the name clause, or
            // opening the where clause on its own.
            if (hasSearchParam)
            {
                sb.Append(AND);
            }
            else
            {
                sb.Append(QUERY_WHERE_CLAUSE_BASE);
            }

            sb.Append(QUERY_DEVICE_WHERE_STATE);

            sqlAdapter = new SqlDataAdapter(sb.ToString(), cn);
            // Only the SQL text is logged; the bound name value is not part of it.
            ServiceLogger.Debug("CreateServerSearchFromServerNameQuery: query: " + sb.ToString());

            if (!string.IsNullOrEmpty(name))
            {
                // Null and empty names both skip the filter here, matching the IsNullOrEmpty test
                // that chose the clause.
                string sqlParamValue = "%" + name + "%";
                sqlAdapter.SelectCommand.Parameters.Add("@name", SqlDbType.VarChar, 80).Value = sqlParamValue;
            }

            return sqlAdapter;
        }

        /*************************************************************/

        private SqlDataAdapter CreateTaskSearchQuery(QueryFilter searchQuery, SqlConnection cn, TaskQueryType queryType)
        {
            // Builds one of four task queries chosen by queryType. Only TASKS uses the
            // QueryFilter's filters and sort order. TASK_CHILDREN uses a fixed base with an
            // optional parent ID, READY_FOR_DELETION binds a computed cutoff date, and
            // READY_TO_MARK_FOR_DELETION is fixed text with no parameters. The TOP prefix rule
            // applies to every type.
            SqlDataAdapter sqlAdapter = null;
            StringBuilder sb = new StringBuilder();
            // Collects the clause text returned by the state and date range helpers. It is
            // appended to sb only after the direct filters, so those conditions follow the parent
            // ID, name, policy name and group name clauses in the final text.
            StringBuilder deviceGroupJoinSB = new StringBuilder();
            DataConstants dataConstants = new DataConstants();
            bool hasWhere = false;
            int numDevices = 0;
            string comma = " ";
            StringBuilder joinAndOrWhereClause;
            bool joinHasWhere;

            // -1 is the only value meaning no row limit. Any other value, including 0, is written
            // after the TOP base, so 50 gives the base text and then " 50 ".
            if (searchQuery.NumberOfRecords == -1)
            {
                sb.Append(QUERY_SEARCH_BASE_NOT_TOP);
            }
            else
            {
                sb.Append(QUERY_SEARCH_BASE_WITH_TOP).Append(" ").Append(searchQuery.NumberOfRecords.ToString()).Append(" ");
            }

            if (queryType == TaskQueryType.TASKS)
            {
                // A static switch on DataConstants, not a field of the query filter, picks between
                // the full base and the base limited to user created tasks.
                if (DataConstants.showSystemCreatedTasks)
                {
                    sb.Append(QUERY_TASK_SEARCH_BASE);
                }
                else
                {
                    sb.Append(QUERY_TASK_SEARCH_BASE_ONLY_USER_CREATED);
                }

                // Both task bases are followed directly by AND clauses, so hasWhere starts true
                // and every filter below joins with AND.
                hasWhere = true;

                if (searchQuery.HasTaskStatusFilter())
                {
                    // The helper receives a snapshot of the text so far and hands back only its
                    // own clause text and an updated hasWhere. sb itself is not changed by this
                    // call.
                    AddTaskStateFilter(searchQuery, sb.ToString(), hasWhere, AND, out joinAndOrWhereClause, out joinHasWhere);
                    hasWhere = joinHasWhere;
                    deviceGroupJoinSB.Append(joinAndOrWhereClause.ToString());
                }

                if (searchQuery.HasTaskParentIDFilter())
                {
                    sb.Append(AND).Append(QUERY_WHERE_TASK_PARENT_ID);
                    hasWhere = true;
                }

                if (searchQuery.HasTaskName())
                {
                    sb.Append(AND).Append(QUERY_WHERE_TASK_NAME_LIKE);
                    hasWhere = true;
                }

                if (searchQuery.HasTasksPolicyName())
                {
                    sb.Append(AND).Append(QUERY_WHERE_TASKS_POLICY_NAME_LIKE);
                    hasWhere = true;
                }

                if (searchQuery.HasGroupName())
                {
                    sb.Append(AND).Append(QUERY_WHERE_TASK_GROUP_NAME_LIKE);
                    hasWhere = true;
                }

                if (searchQuery.HasTimeRange())
                {
                    //date range should be inclusive of the end time and the beginning time
                    //so that we include the full range entered by the user on the calendar

                    AddDateRangeFilter(false, searchQuery, deviceGroupJoinSB.ToString(),
                                        hasWhere, AND, QUERY_WHERE_TASK_DATE_RANGE, out joinAndOrWhereClause, out joinHasWhere);

                    // The date range helper receives the collected state clause text rather than
                    // sb, and reports through joinHasWhere whether a condition now precedes.
                    hasWhere = joinHasWhere;
                    deviceGroupJoinSB.Append(joinAndOrWhereClause.ToString());
                }
                // The collected state and date clauses go in after the direct filters and before
                // any ORDER BY.
                sb.Append(deviceGroupJoinSB.ToString());

                numDevices = 0;
                comma = " ";
                // numDevices only marks whether a sort column has been written. The first column
                // gets the ORDER BY text and a space, later ones a comma. For example, Name
                // ascending then Date descending yields: order-by base, " Name ", ASCEND, ", Date
                // ", DESCEND. An empty SortFilters adds no ORDER BY.
                foreach (SortFilter sort in searchQuery.SortFilters)
                {
                    if (numDevices == 0)
                    {
                        sb.Append(QUERY_SEARCH_ORDER_BY);
                    }

                    sb.Append(comma).Append(sort.TableAndFieldName).Append(" ");
                    // Any sort type other than ASCENDING is written as descending.
                    if (sort.Type == LSSortOrder.ASCENDING)
                    {
                        sb.Append(ASCEND);
                    }
                    else
                    {
                        sb.Append(DESCEND);
                    }

                    if (numDevices == 0)
                    {
                        comma = ", ";
                        numDevices++;
                    }
                }
            } //END - if TASKS

            else if (queryType == TaskQueryType.TASK_CHILDREN)
            {
                // The non-TASKS types use fixed base text with no filter clauses and no ORDER BY;
                // only the TOP prefix still varies.
                sb.Append(QUERY_TASK_CHILDREN_NO_ERROR_SEARCH_BASE);
            }
            else if (queryType == TaskQueryType.READY_FOR_DELETION)
            {
                sb.Append(QUERY_READY_FOR_DELETION_TASKS);
            }
            else if (queryType == TaskQueryType.READY_TO_MARK_FOR_DELETION)
            {
                sb.Append(QUERY_TASK_READY_TO_MARK_FOR_DELETION_SEARCH_BASE);
            }

            // Parameters are bound only after the text is final, each under the same test that
            // added its clause above.
            sqlAdapter = new SqlDataAdapter(sb.ToString(), cn);
            ServiceLogger.Debug("CreateTaskSearchQuery: query: " + sb.ToString());

            if (queryType == TaskQueryType.TASKS)
            {
                if (searchQuery.HasTaskName())
                {
                    string sqlParamValue = "%" + searchQuery.TaskName + "%";
                    // Task name and tasks policy name are declared with size 256, and group name
                    // with 80. Each size counts the two % characters.
                    sqlAdapter.SelectCommand.Parameters.Add("@taskName", SqlDbType.VarChar, 256).Value = sqlParamValue;
                }

                if (searchQuery.HasTasksPolicyName())
                {
                    string sqlParamValue = "%" + searchQuery.TasksPolicyName + "%";
                    sqlAdapter.SelectCommand.Parameters.Add("@tasksPolicyName", SqlDbType.VarChar, 256).Value = sqlParamValue;
                }

                if (searchQuery.HasTaskParentIDFilter())
                {
                    // The parent ID is bound as a UniqueIdentifier rather than a wildcard string,
                    // so it matches exactly.
                    System.Guid sqlParamValue = searchQuery.TaskParentID;
                    sqlAdapter.SelectCommand.Parameters.Add("@taskParentID", SqlDbType.UniqueIdentifier).Value = sqlParamValue;
                }

                if (searchQuery.HasGroupName())
                {
                    string sqlParamValue = "%" + searchQuery.GroupName + "%";
                    sqlAdapter.SelectCommand.Parameters.Add("@taskGroupName", SqlDbType.VarChar, 80).Value = sqlParamValue;
                }

                // Both ends of the range pass through StartOfDay and EndOfDay before binding, the
                // same conversion used by the assessment and recommendation searches.
                if (searchQuery.HasTimeRange())
                {
                    //date range should be inclusive of the end time and the beginning time

                    sqlAdapter.SelectCommand.Parameters.Add("@startDate", SqlDbType.DateTime).Value = StartOfDay(searchQuery.StartTime);
                    sqlAdapter.SelectCommand.Parameters.Add("@endDate", SqlDbType.DateTime).Value = EndOfDay(searchQuery.EndTime);
                }
            }
            else if (queryType == TaskQueryType.TASK_CHILDREN)
            {
                if (searchQuery.HasTaskParentIDFilter())
                {
                    System.Guid sqlParamValue = searchQuery.TaskParentID;
                    // For TASK_CHILDREN the parent ID is bound as @parent, not as @taskParentID as
                    // in TASKS.
                    sqlAdapter.SelectCommand.Parameters.Add("@parent", SqlDbType.UniqueIdentifier).Value = sqlParamValue;
                }
            }
            else if (queryType == TaskQueryType.READY_FOR_DELETION)
            {
                // The cutoff is EndOfDay applied to the current local time minus one day, so a run
                // at 09:00 on the 10th uses EndOfDay of 09:00 on the 9th. It is fixed when the
                // adapter is built, so an adapter reused across midnight keeps the older cutoff.
                System.DateTime beginningOfToday = DateTime.Now.AddDays(-1);
                System.DateTime endOfYesterday = EndOfDay(beginningOfToday);

                sqlAdapter.SelectCommand.Parameters.Add("@deleteDate", SqlDbType.DateTime).Value = endOfYesterday;
            }

            return sqlAdapter;
        }


        /***********************************************************/

        private SqlDataAdapter CreatePolicySearchQuery(QueryFilter searchQuery, SqlConnection cn, PolicyQueryType queryType)
        {
            // Builds either the active policy search, which applies the filter's policy reference,
            // state filter and sort order, or the pending deletion search, which is fixed text.
            // Both share the TOP prefix rule.
            SqlDataAdapter sqlAdapter = null;
            StringBuilder sb = new StringBuilder();
            int numDevices = 0;
            string comma = " ";

            if (searchQuery.NumberOfRecords == -1)
            {
                sb.Append(QUERY_SEARCH_BASE_NOT_TOP);
            }
            else
            {
                sb.Append(QUERY_SEARCH_BASE_WITH_TOP).Append(" ").Append(searchQuery.NumberOfRecords.ToString()).Append(" ");
            }

            if (queryType == PolicyQueryType.ACTIVE_POLICIES)
            {
                sb.Append(QUERY_ACTIVE_POLICY_SEARCH_BASE);
                // A policy reference with a valid database ID is matched by that ID and its name
                // is ignored. The name substring filter applies only when no valid ID is present.
                if (!searchQuery.IsPolicyRefEmpty())
                {
                    if (searchQuery.HasValidPolicyDatabaseID())
                    {
                        sb.Append(AND).Append(QUERY_WHERE_POLICY_DB_ID);
                    }
                    else if (searchQuery.HasPolicyName())
                    {
                        sb.Append(AND).Append(QUERY_WHERE_POLICY_NAME_LIKE);
                    }
                }
                // The same clause text serves both state filter values; which state it matches
                // depends on the parameter bound below.
                if (searchQuery.HasPolicyStateFilters())
                {
                    sb.Append(AND).Append(QUERY_WHERE_POLICY_IS_VALID);
                }

                numDevices = 0;
                comma = " ";
                // Same ORDER BY construction as the task search: the first column follows the
                // order-by base, and later ones follow a comma.
                foreach (SortFilter sort in searchQuery.SortFilters)
                {
                    if (numDevices == 0)
                    {
                        sb.Append(QUERY_SEARCH_ORDER_BY);
                    }

                    sb.Append(comma).Append(sort.TableAndFieldName).Append(" ");
                    if (sort.Type == LSSortOrder.ASCENDING)
                    {
                        sb.Append(ASCEND);
                    }
                    else
                    {
                        sb.Append(DESCEND);
                    }

                    if (numDevices == 0)
                    {
                        comma = ", ";
                        numDevices++;
                    }
                }
            } //END - if ACTIVE_POLICIES
            else if (queryType == PolicyQueryType.PENDING_DELETION_POLICIES)
            {
                // The pending deletion search adds no filters, sort order or parameters.
                sb.Append(QUERY_PENDING_DELETION_POLICY_SEARCH_BASE);
            }

            sqlAdapter = new SqlDataAdapter(sb.ToString(), cn);
            ServiceLogger.Debug("CreatePolicySearchQuery: query: " + sb.ToString());


            // Binding repeats the ID-before-name precedence used above, so each clause written
            // there receives its value here.
            if (queryType == PolicyQueryType.ACTIVE_POLICIES)
            {
                if (!searchQuery.IsPolicyRefEmpty())
                {
                    if (searchQuery.HasValidPolicyDatabaseID())
                    {
                        Guid sqlParamValue = searchQuery.PolicyRef.PolicyDBRef;
                        sqlAdapter.SelectCommand.Parameters.Add("@policyDBID", SqlDbType.UniqueIdentifier).Value = sqlParamValue;
                    }
                    else if (searchQuery.HasPolicyName())
                    {
                        string sqlParamValue = "%" + searchQuery.PolicyName + "%";
                        sqlAdapter.SelectCommand.Parameters.Add("@policyName", SqlDbType.VarChar, 80).Value = sqlParamValue;
                    }
                }

                if (searchQuery.HasPolicyStateFilters())
                {
                    // EXAMINING binds the integer value of PolicyState.ACTIVE_EXAMINING, and
                    // AUTO_EXECUTE binds that of PolicyState.ACTIVE_AUTO_EXECUTE.
                    if (searchQuery.PolicyStateFilter == PolicyStateFilter.EXAMINING)
                    {
                        string sqlParamValue = Convert.ToInt32(PolicyState.ACTIVE_EXAMINING).ToString();
                        sqlAdapter.SelectCommand.Parameters.Add("@policyIsValid", SqlDbType.Int).Value = sqlParamValue;
                    }
                    else if (searchQuery.PolicyStateFilter == PolicyStateFilter.AUTO_EXECUTE)
                    {
                        string sqlParamValue = Convert.ToInt32(PolicyState.ACTIVE_AUTO_EXECUTE).ToString();
                        sqlAdapter.SelectCommand.Parameters.Add("@policyIsValid", SqlDbType.Int).Value = sqlParamValue;
                    }
                }
            }
            return sqlAdapter;
        }

        /********************************************************************************/
        private SqlDataAdapter CreateAssessmentResultSearchQuery(QueryFilter searchQuery, SqlConnection cn)
        {
            // Builds the assessment result search with optional date range, policy name and
            // assessment name filters, plus the shared sort order. The base text is followed
            // directly by AND clauses, so it must already carry an open condition list. PolicyName
            // and AssessmentName must be non-null because their Length is read.
            SqlDataAdapter sqlAdapter = null;
            StringBuilder sb = new StringBuilder();
            int numDevices = 0;
            string comma = " ";

            if (searchQuery.NumberOfRecords == -1)
            {
                sb.Append(QUERY_SEARCH_BASE_NOT_TOP);
            }
            else
            {
                sb.Append(QUERY_SEARCH_BASE_WITH_TOP).Append(" ").Append(searchQuery.NumberOfRecords.ToString()).Append(" ");
            }

            sb.Append(QUERY_ASSESSMENT_RESULT_SEARCH_BASE);

            if (searchQuery.HasTimeRange())
            {
                sb.Append(AND).Append(QUERY_WHERE_ASSESSMENT_DATE_RANGE);
            }

            // A non-empty PolicyName is tested here by length rather than HasPolicyName, and the
            // same length tests guard the parameters below.
            if (searchQuery.PolicyName.Length > 0)
            {
                sb.Append(AND).Append(QUERY_WHERE_ASSESSMENT_POLICY_NAME_LIKE);
            }
            if (searchQuery.AssessmentName.Length > 0)
            {
                sb.Append(AND).Append(QUERY_WHERE_ASSESSMENT_NAME_LIKE);
            }

            numDevices = 0;
            comma = " ";
            foreach (SortFilter sort in searchQuery.SortFilters)
            {
                if (numDevices == 0)
                {
                    sb.Append(QUERY_SEARCH_ORDER_BY);
                }

                sb.Append(comma).Append(sort.TableAndFieldName).Append(" ");
                if (sort.Type == LSSortOrder.ASCENDING)
                {
                    sb.Append(ASCEND);
                }
                else
                {
                    sb.Append(DESCEND);
                }

                if (numDevices == 0)
                {
                    comma = ", ";
                    numDevices++;
                }
            }

            // Dates and names are bound after the text is complete, each under the test that added
            // its clause.
            sqlAdapter = new SqlDataAdapter(sb.ToString(), cn);
            ServiceLogger.Debug("CreateAssessmentResultSearchQuery: query: " + sb.ToString());

            if (searchQuery.HasTimeRange())
            {
                //date range should be inclusive of the end time and the beginning time
                sqlAdapter.SelectCommand.Parameters.Add("@startDate", SqlDbType.DateTime).Value = StartOfDay(searchQuery.StartTime);
                sqlAdapter.SelectCommand.Parameters.Add("@endDate", SqlDbType.DateTime).Value = EndOfDay(searchQuery.EndTime);
            }

            if (searchQuery.PolicyName.Length > 0)
            {
                // Policy and assessment names both become substring patterns, so "Base" becomes
                // "%Base%".
                string sqlParamValue = "%" + searchQuery.PolicyName + "%";
                sqlAdapter.SelectCommand.Parameters.Add("@policyName", SqlDbType.VarChar, 80).Value = sqlParamValue;
            }
            if (searchQuery.AssessmentName.Length > 0)
            {
                string sqlParamValue = "%" + searchQuery.AssessmentName + "%";
                sqlAdapter.SelectCommand.Parameters.Add("@assessmentName", SqlDbType.VarChar, 80).Value = sqlParamValue;
            }

            return sqlAdapter;
        }

        /**********************************************************************************/
        private SqlDataAdapter CreateDeviceGroupSearchQuery(SqlConnection cn)
        {
            // Builds an unfiltered device group listing. One select of group info, with its group
            // join and limited by the group state condition, is combined through the union text
            // with a second select built from the add-all base and its cross join. Neither half
            // takes a TOP limit or parameters.
            SqlDataAdapter sqlAdapter = null;
            StringBuilder sb = new StringBuilder();

            sb.Append(QUERY_SEARCH_BASE_NOT_TOP); // we will not have very many of these objects, so 
            // it is ok to fetch all the GroupName records
            sb.Append(QUERY_DEVICE_GROUP_INFO_BASE);
            sb.Append(QUERY_DEVICE_GROUP_INFO_FROM);
            sb.Append(QUERY_DEVICE_GROUP_INFO_GROUP_JOIN);
            sb.Append(QUERY_WHERE_CLAUSE_BASE).Append(QUERY_DEVICE_GROUP_WHERE_STATE);

            sb.Append(QUERY_DEVICE_GROUP_UNION);

            // The second half starts with its own select base because the union text joins two
            // complete selects.
            sb.Append(QUERY_SEARCH_BASE_NOT_TOP);
            sb.Append(QUERY_DEVICE_GROUP_ADD_ALL_DEVICE_GROUP_BASE);
            sb.Append(QUERY_DEVICE_GROUP_ADD_ALL_DEVICE_GROUP_CROSS_JOIN);

            sqlAdapter = new SqlDataAdapter(sb.ToString(), cn);

            return sqlAdapter;

        } // END ************* private SqlDataAdapter CreateDeviceGroupSearchQuery(SqlConnection cn)



        /**********************************************************************************/
        private SqlDataAdapter CreateRecommendationSearchQuery(QueryFilter searchQuery, SqlConnection cn, RecommendationQueryType queryType, bool restrictMatches)
        {
            // Builds a recommendation query for queryType. Most types take base text from the
            // switch below, then filters and sort order from
            // AppendWhereClauseAndSortOrderRecQuery. RECS_FOR_REPORTING_BY_ID takes its where text
            // from the assessment ID helper, and DELETION uses a fixed marked-for-deletion where
            // clause. restrictMatches is only passed on to the where-clause helpers.
            SqlDataAdapter sqlAdapter = null;
            StringBuilder sb = new StringBuilder();
            StringBuilder whereClauseSB = new StringBuilder();

            string policyLabelName;
            string deviceName;

            // The obsolete-assessment count skips the TOP prefix entirely, so its own count base
            // begins the statement.
            if (queryType != RecommendationQueryType.COUNT_RECS_ASSESSMENT_OBSOLETE)
            {
                if (searchQuery.NumberOfRecords == -1)
                {
                    sb.Append(QUERY_SEARCH_BASE_NOT_TOP);
                }
                else
                {
                    sb.Append(QUERY_SEARCH_BASE_WITH_TOP).Append(" ").Append(searchQuery.NumberOfRecords.ToString()).Append(" ");
                }
            }

            switch (queryType)
            {
                case RecommendationQueryType.COUNT_RECS_ASSESSMENT_OBSOLETE:
                    // The count variant puts the count base and the recommendations from text in
                    // place before the helper appends the where clause.
                    sb.Append(QUERY_REC_COUNT_BASE);
                    sb.Append(QUERY_RECOMMENDATIONS_FROM);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, string.Empty, restrictMatches);
                    sb.Append(whereClauseSB.ToString());
                    break;

                case RecommendationQueryType.COUNT_RECS_WITH_ASSESSMENT_UNIQUE_ID_NOT_SET:
                    sb.Append(QUERY_RECOMMENDATIONS_SEARCH_UNIQUE_PLS_BASE);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, string.Empty, restrictMatches);
                    sb.Append(whereClauseSB.ToString());
                    break;

                case RecommendationQueryType.RECS_FOR_REPORTING_BY_ID:
                    sb.Append(QUERY_DELETE_RECOMMENDATIONS);
                    // The helper returns a new builder through whereClauseSB, replacing the empty
                    // one created at the start.
                    AddRecommendationSearchAssessmentIDWhereClauses(searchQuery, false, false, false, out whereClauseSB);
                    sb.Append(whereClauseSB.ToString());
                    break;

                case RecommendationQueryType.DELETION:
                    sb.Append(QUERY_DELETE_RECOMMENDATIONS);
                    // Deletion rows are selected by the fixed where text plus a @deleteDate cutoff
                    // bound below; the filter's fields play no part.
                    sb.Append(WHERE_FOR_MARKED_FOR_DELETION_RECOMMENDATIONS);
                    break;

                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_HIGH:
                    sb.Append(QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE1);
                    // Each score report type pairs a numbered base with its own extra where
                    // clause, which the helper places after the shared filters. A closing bracket
                    // follows the helper's text for every score report type.
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_HIGH_RECS_NO_PASSES, restrictMatches);
                    sb.Append(" ) ");
                    break;

                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_MEDIUM:
                    sb.Append(QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE2);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_MEDIUM_RECS_NO_PASSES, restrictMatches);
                    sb.Append(" ) ");
                    break;

                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_LOW:
                    sb.Append(QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE3);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_LOW_RECS_NO_PASSES, restrictMatches);
                    sb.Append(" ) ");
                    break;

                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_PASSED:
                    sb.Append(QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE4);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_PASSED_RECS, restrictMatches);
                    sb.Append(" ) ");
                    break;

                case RecommendationQueryType.SCORE_REPORT_DETAILS_HIGH_PLS:
                    sb.Append(QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE5);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_HIGH_PL_INCLUDE_REC_PASSES, restrictMatches);
                    sb.Append(" ) ");
                    break;

                case RecommendationQueryType.SCORE_REPORT_DETAILS_MEDIUM_PLS:
                    sb.Append(QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE6);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_MEDIUM_PL_INCLUDE_REC_PASSES, restrictMatches);
                    sb.Append(" ) ");
                    break;

                case RecommendationQueryType.SCORE_REPORT_DETAILS_LOW_PLS:
                    sb.Append(QUERY_RECOMMENDATIONS_SCORE_REPORT_BASE7);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, QUERY_RECOMMENDATIONS_SCORE_REPORT_WHERE_LOW_PL_INCLUDE_REC_PASSES, restrictMatches);
                    sb.Append(" ) ");
                    break;

                // These two types share the compact base and, together with NORMAL, are the only
                // types that receive an ORDER BY from the helper.
                case RecommendationQueryType.SCORECARD_RECOMMENDATION:
                case RecommendationQueryType.REPORT_RECOMMENDATION_PASSED:
                    sb.Append(QUERY_RECOMMENDATIONS_SEARCH_BASE_COMPACT);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, string.Empty, restrictMatches);
                    break;

                case RecommendationQueryType.NORMAL:
                    sb.Append(QUERY_RECOMMENDATIONS_SEARCH_BASE);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, string.Empty, restrictMatches);
                    break;
                // Unlisted types fall back to the NORMAL base. The helper treats them as
                // non-device searches and sends them to the device-ID where clause.
                default:
                    sb.Append(QUERY_RECOMMENDATIONS_SEARCH_BASE);
                    AppendWhereClauseAndSortOrderRecQuery(searchQuery, queryType, sb, string.Empty, restrictMatches);
                    break;
            } // END - switch (queryType)

            ServiceLogger.Debug("CreateRecommendationSearchQuery - type: " + queryType.ToString() + "  query: " + sb.ToString());

            sqlAdapter = new SqlDataAdapter(sb.ToString(), cn);


            // ------------ ADD QUERY PARAMETERS TO SQL STATEMENT ---------------
            switch (queryType)
            {
                // The policy name, policy label name and feature usage name are bound as given,
                // while device and host names are wrapped in % for substring matching.
                case RecommendationQueryType.NORMAL:
                case RecommendationQueryType.COUNT_RECS_ASSESSMENT_OBSOLETE:
                case RecommendationQueryType.COUNT_RECS_WITH_ASSESSMENT_UNIQUE_ID_NOT_SET:
                    if (searchQuery.HasPolicyName())
                    {
                        string sqlParamValue = searchQuery.PolicyName;
                        sqlAdapter.SelectCommand.Parameters.Add("@policyName", SqlDbType.VarChar, 80).Value = sqlParamValue;
                    }
                    if (searchQuery.HasDeviceName())
                    {
                        deviceName = "%" + searchQuery.DeviceName + "%";
                        sqlAdapter.SelectCommand.Parameters.Add("@deviceName", SqlDbType.VarChar, 80).Value = deviceName;
                    }

                    if (searchQuery.HasPolicyLabelName())
                    {
                        policyLabelName = searchQuery.PolicyLabelRef.PolicyLabelName;
                        sqlAdapter.SelectCommand.Parameters.Add("@policyLabelName", SqlDbType.VarChar, 80).Value = policyLabelName;
                    }
                    if (searchQuery.HasFeatureUsageName())
                    {
                        string name = searchQuery.PolicyLabelRef.UsageReferenceName;
                        sqlAdapter.SelectCommand.Parameters.Add("@featureUsageName", SqlDbType.VarChar, 80).Value = name;
                    }

                    if (searchQuery.HasDeviceHostName())
                    {
                        string hostName = "%" + searchQuery.HostName + "%";
                        sqlAdapter.SelectCommand.Parameters.Add("@hostName", SqlDbType.VarChar, 80).Value = hostName;
                    }

                    if (searchQuery.HasTimeRange())
                    {
                        sqlAdapter.SelectCommand.Parameters.Add("@startDate", SqlDbType.DateTime).Value = StartOfDay(searchQuery.StartTime);
                        sqlAdapter.SelectCommand.Parameters.Add("@endDate", SqlDbType.DateTime).Value = EndOfDay(searchQuery.EndTime);
                    }
                    break;

                case RecommendationQueryType.DELETION:
                    // As in the task deletion query, the cutoff is EndOfDay of the moment one day
                    // before now.
                    System.DateTime endOfYesterday = EndOfDay(DateTime.Now.AddDays(-1));
                    sqlAdapter.SelectCommand.Parameters.Add("@deleteDate", SqlDbType.DateTime).Value = endOfYesterday;
                    break;

                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_HIGH:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_MEDIUM:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_LOW:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_PASSED:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_HIGH_PLS:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_MEDIUM_PLS:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_LOW_PLS:
                    // Score report types bind only the date range here.
                    if (searchQuery.HasTimeRange())
                    {
                        sqlAdapter.SelectCommand.Parameters.Add("@startDate", SqlDbType.DateTime).Value = StartOfDay(searchQuery.StartTime);
                        sqlAdapter.SelectCommand.Parameters.Add("@endDate", SqlDbType.DateTime).Value = EndOfDay(searchQuery.EndTime);
                    }
                    break;
            } // END - switch (queryType) -> for adding query parameters

            return sqlAdapter;
        } // END -  private SqlDataAdapter CreateRecommendationSearchQuery(QueryFilter searchQuery, SqlConnection cn, RecommendationQueryType queryType, bool restrictMatches)

        /// <summary>
        /// Appends the where clause, and for three types the sort order, to query in place. If the
        /// type is a device search and any listed filter is set, the device-search helper builds
        /// the clause and score report types add their extra clause after it. Otherwise the
        /// device-ID helper builds a clause for all devices and one closing bracket follows. Both
        /// helpers get a snapshot of the text so far, with hasWhere false.
        /// </summary>
        private void AppendWhereClauseAndSortOrderRecQuery(QueryFilter searchQuery, RecommendationQueryType queryType, StringBuilder query, string scoreReportExtraWhereClause, bool restrictMatches)
        {
            bool hasWhere = false;

            StringBuilder whereClauseSB = new StringBuilder();
            bool hadPolicyLabelStatus;
            bool isRecommendationDeviceSearch;

            // Only the types listed here count as device searches; any other type takes the
            // device-ID path below.
            switch (queryType)
            {
                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_HIGH:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_MEDIUM:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_LOW:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_PASSED:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_HIGH_PLS:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_MEDIUM_PLS:
                case RecommendationQueryType.SCORE_REPORT_DETAILS_LOW_PLS:
                case RecommendationQueryType.COUNT_RECS_ASSESSMENT_OBSOLETE:
                case RecommendationQueryType.COUNT_RECS_WITH_ASSESSMENT_UNIQUE_ID_NOT_SET:
                case RecommendationQueryType.SCORECARD_RECOMMENDATION:
                case RecommendationQueryType.REPORT_RECOMMENDATION_PASSED:
                case RecommendationQueryType.NORMAL:
                    isRecommendationDeviceSearch = true;
                    break;
                default:
                    isRecommendationDeviceSearch = false;
                    break;
            }

            // One set filter is enough to choose the device-search helper; for example, a filter
            // holding only a time range still takes this branch.
            if ((searchQuery.HasDeviceIDs() || searchQuery.HasTimeRange() || searchQuery.HasPolicyLabelName() || searchQuery.HasIPAddressOrNameOrPolicyFilter() ||
                searchQuery.HasFeatureUsageName() || searchQuery.HasRecommenadationStateFilter() || searchQuery.HasAssessmentAndPolicyUniqueIDs() ||
                searchQuery.HasPLHighMediumLowAssessmentStatusFilters() || searchQuery.HasPolicyIDs()) && isRecommendationDeviceSearch)
            {
                // The helper returns a fresh builder in whereClauseSB, and hadPolicyLabelStatus is
                // used below as the signal that a condition already precedes.
                AddRecommendationDeviceSearchWhereClauses(searchQuery, query.ToString(), hasWhere, true, true,
                    restrictMatches, AND, queryType, out whereClauseSB, out hadPolicyLabelStatus);

                switch (queryType)
                {
                    case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_HIGH:
                    case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_MEDIUM:
                    case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_LOW:
                    case RecommendationQueryType.SCORE_REPORT_DETAILS_SELECTED_PASSED:
                    case RecommendationQueryType.SCORE_REPORT_DETAILS_HIGH_PLS:
                    case RecommendationQueryType.SCORE_REPORT_DETAILS_MEDIUM_PLS:
                    case RecommendationQueryType.SCORE_REPORT_DETAILS_LOW_PLS:
                        // If no condition precedes, the extra score report clause opens the where
                        // clause itself; otherwise it is joined with AND.
                        if (hadPolicyLabelStatus)
                        {
                            whereClauseSB.Append(AND);
                        }
                        else
                        {
                            whereClauseSB.Append(QUERY_WHERE_CLAUSE_BASE);
                        }
                        whereClauseSB.Append(scoreReportExtraWhereClause);
                        break;
                }
                // The score report extra clause is already in whereClauseSB, so this single append
                // places the whole filter text.
                query.Append(whereClauseSB.ToString());
            }
            else
            {
                // Called with ALL_DEVICES and the final flag false. The bracket appended after its
                // text belongs to this path only.
                AddDeviceSearchWhereStatementHasDeviceIDs(DeviceIDFilterType.ALL_DEVICES, searchQuery, query.ToString(),
                    hasWhere, restrictMatches, AND, false, out whereClauseSB, out hadPolicyLabelStatus);
                query.Append(whereClauseSB.ToString());
                query.Append(" ) ");
            }

            //should not apply the sort order for the score report query
            switch (queryType)
            {
                // Only these three types get an ORDER BY, and numRecs acts as a first-column flag
                // exactly as in the other builders.
                case RecommendationQueryType.REPORT_RECOMMENDATION_PASSED:
                case RecommendationQueryType.SCORECARD_RECOMMENDATION:
                case RecommendationQueryType.NORMAL:
                    int numRecs = 0;
                    string comma = " ";
                    foreach (SortFilter sort in searchQuery.SortFilters)
                    {
                        if (numRecs == 0)
                        {
                            query.Append(QUERY_SEARCH_ORDER_BY);
                        }

                        query.Append(comma).Append(sort.TableAndFieldName).Append(" ");
                        if (sort.Type == LSSortOrder.ASCENDING)
                        {
                            query.Append(ASCEND);
                        }
                        else
                        {
                            query.Append(DESCEND);
                        }

                        if (numRecs == 0)
                        {
                            comma = ", ";
                            numRecs++;
                        }
                    }
                    break;
            }
        } // END ******* private void AppendWhereClauseAndSortOrderRecQuery( ...


        /**********************************************************************/
        private SqlDataAdapter CreateDeviceAssessmentLogUniqueIDSearchQuery(QueryFilter searchQuery, SqlConnection cn)
        {
            // Builds the device assessment log lookup without a row limit, selected by device IDs
            // and policy IDs. The IDs are written into the SQL as quoted literals rather than
            // bound parameters, so nothing is bound on the adapter.
            SqlDataAdapter sqlAdapter = null;
            StringBuilder sb = new StringBuilder();
            bool hasWhere = false;

            sb.Append(QUERY_SEARCH_BASE_NOT_TOP).Append(QUERY_DEVICE_ASSESSMENT_LOG_UNIQUE_ID_SEARCH_BASE);
            // The base is followed directly by AND clauses, so hasWhere is set true before either
            // filter is checked.
            hasWhere = true;

            if (searchQuery.HasDeviceIDs())
            {
                if (hasWhere)
                {
                    sb.Append(AND);
                }
                else
                {
                    sb.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                sb.Append(QUERY_DEVICE_ASSESSMENT_LOG_DEVICE_IDS_LIST_START);
                int numDevices = 0;

                //create the deviceID list of device ids
                foreach (KeyValuePair<Guid, DBNodeIdenity> pair in searchQuery.DeviceIDs)
                {
                    // Only the Guid keys of DeviceIDs are used. Guid.ToString gives the hyphenated
                    // 36-character form, so two devices yield 'first-guid', 'second-guid'
                    // separated by COMMA_WITH_SPACES.
                    if (numDevices > 0)
                    {
                        sb.Append(COMMA_WITH_SPACES);
                    }
                    sb.Append("'").Append(pair.Key.ToString()).Append("'");
                    numDevices++;
                }

                // The bracket ends the list opened by the start text. With both filters set, the
                // device list comes before the policy list.
                sb.Append(" ) ");
                hasWhere = true;
            }


            /******* POLICY ID SEARCH *****************/
            if (searchQuery.HasPolicyIDs())
            {
                if (hasWhere)
                {
                    sb.Append(AND);
                }
                else
                {
                    sb.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                sb.Append(QUERY_DEVICE_ASSESSMENT_LOG_POLICY_IDS_LIST_START);
                int numPolicies = 0;

                //create the list of policy ids
                foreach (Guid policyID in searchQuery.PolicyIDs)
                {
                    if (numPolicies > 0)
                    {
                        sb.Append(COMMA_WITH_SPACES);
                    }
                    // Policy IDs are written in the same quoted form, in the enumeration order of
                    // PolicyIDs.
                    sb.Append("'").Append(policyID.ToString()).Append("'");
                    numPolicies++;
                }

                sb.Append(" ) ");
                hasWhere = true;
            }


            // With neither filter set, the base text alone forms the query.
            sqlAdapter = new SqlDataAdapter(sb.ToString(), cn);
            ServiceLogger.Debug("CreateDeviceAssessmentLogUniqueIDSearchQuery: query: " + sb.ToString());

            return sqlAdapter;

        } // private SqlDataAdapter CreateDeviceAssessmentLogUniqueIDSearchQuery(QueryFilter searchQuery, SqlConnection cn)


    } // END ******************** public class BizLogicMgrHelper
} // ************************** namespace LocksmithBusinessLogic

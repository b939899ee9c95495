/*
 * Builds SQL WHERE-clause text for search, update and deletion queries from the settings held in a
 * QueryFilter. Each Add* method returns its fragment through an out StringBuilder and passes on a
 * flag that says whether a WHERE has already been opened. If the flag is false, the fragment
 * starts with QUERY_WHERE_CLAUSE_BASE; otherwise it starts with the given conjunction, and the out
 * flag becomes true only when text was written. The composite methods call the single-filter
 * methods in a fixed order, feeding each call's out flag into the next and appending every
 * fragment, so only the first written clause opens the WHERE and later ones are joined with AND.
 * Filter values are written as literal text: enum integers, severity constants, or GUIDs in single
 * quotes, placed in parenthesized lists separated by COMMA_WITH_SPACES.
 */
using System;
using System.Data.SqlClient;
using System.Text; // for StringBuilder
using System.Collections.Generic;


using Common;
using DataObjects;




namespace LocksmithBusinessLogic
{
    public partial class BizLogicMgrHelper
    {
        /// <summary>
        /// For non-device queries that carry a recommendation-state filter, appends an IN-style
        /// list of RecommendationState values. The filter enum picks a fixed set of states. Each
        /// state is written as its integer value followed by a space, with COMMA_WITH_SPACES
        /// between entries, and " ) " closes the list. When no clause is written, the out flag
        /// keeps its input value. Several filter values map to overlapping sets, so changing one
        /// set does not change the others.
        /// </summary>
        public void AddRecommendationStateFilter(
            bool isDeviceSearchQuery,
            QueryFilter searchQuery,

            bool hasWhereClauseEntry,
            string sqlStatementConjunction,

            out StringBuilder queryAddition,
            out bool hasWhereClauseEntryOut
            )
        {
            // Both outputs are assigned before any branch because C# requires out parameters to be
            // set on every path, including the early return. The flag copies the input, so a call
            // that writes nothing leaves the caller's WHERE state unchanged.
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;

            // Device searches never get a recommendation-state clause: the caller receives an
            // empty fragment and its own flag back.
            if (isDeviceSearchQuery)
            {
                return;
            }

            if (searchQuery.HasRecommenadationStateFilter())
            {
                // A WHERE already opened by an earlier clause means this one is joined with the
                // caller's conjunction; otherwise this fragment opens the WHERE itself.
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_REC_STATE_LIST_START);

                
                // The state values are collected in a separate builder and appended in one step,
                // between the list-start constant and the closing " ) ".
                StringBuilder stateFilterStatement = new StringBuilder();
                switch (searchQuery.RecommendationStateFilter)
                {
                    // Manual selects the two PolicyExistsPerformManual states, giving text shaped
                    // like "<remediation value> " + COMMA_WITH_SPACES + "<ignored value> ".
                    case Common.RecommendationStateFilter.Manual:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualIgnored).ToString()).Append(" ");
                        break;

                    // Open selects the two PolicyExistsDeviceNotManaged states, auto-remediation
                    // and ignored.
                    case Common.RecommendationStateFilter.Open:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedAutoRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedIgnored).ToString()).Append(" ");
                        break;

                    // ESPMOpen is the union of the Manual and Open sets: four states.
                    case Common.RecommendationStateFilter.ESPMOpen:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualIgnored).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedAutoRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedIgnored).ToString()).Append(" ");
                        break;

                    // OpenPolicyIgnored writes exactly the same four states, in the same order, as
                    // ESPMOpen.
                    case Common.RecommendationStateFilter.OpenPolicyIgnored:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualIgnored).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedAutoRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedIgnored).ToString()).Append(" ");
                        break;

                    // CommandFailed selects only PolicyExistsDeviceRemediationFailure.
                    case Common.RecommendationStateFilter.CommandFailed:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceRemediationFailure).ToString()).Append(" ");
                        break;

                    // ESPMIncompatible selects only DeviceIncompatible.
                    case Common.RecommendationStateFilter.ESPMIncompatible:
                        stateFilterStatement.Append(Convert.ToInt32(Common.RecommendationState.DeviceIncompatible).ToString()).Append(" ");
                        break;

                    // ESPMManual selects only PolicyExistsDeviceRequiresFutureIpAddressUpdate.
                    case Common.RecommendationStateFilter.ESPMManual:
                        stateFilterStatement.Append(Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceRequiresFutureIpAddressUpdate).ToString()).Append(" ");
                        break;

                    // All writes seven states: the four open states plus DeviceRemediationFailure,
                    // DeviceIncompatible and PolicyExistsDeviceRequiresFutureIpAddressUpdate.
                    case Common.RecommendationStateFilter.All:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualIgnored).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedAutoRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceRemediationFailure).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedIgnored).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.DeviceIncompatible).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceRequiresFutureIpAddressUpdate).ToString()).Append(" ");
                        break;

                    // OpenAutoRemediation selects only
                    // PolicyExistsDeviceNotManagedAutoRemediation.
                    case Common.RecommendationStateFilter.OpenAutoRemediation:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedAutoRemediation).ToString()).Append(" ");
                        break;

                    // ESPMOpenManual writes PolicyExistsDeviceRequiresFutureIpAddressUpdate first,
                    // then the four open states, giving five values.
                    case Common.RecommendationStateFilter.ESPMOpenManual:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceRequiresFutureIpAddressUpdate).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualIgnored).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedAutoRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedIgnored).ToString()).Append(" ");
                        break;

                    // ESPMAll is ESPMOpenManual's five states plus DeviceIncompatible. Unlike All,
                    // it leaves out PolicyExistsDeviceRemediationFailure.
                    case Common.RecommendationStateFilter.ESPMAll:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceRequiresFutureIpAddressUpdate).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualIgnored).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedAutoRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedIgnored).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.DeviceIncompatible).ToString()).Append(" ");
                        break;

                    // ESPMOpenIncompatible is the four open states plus DeviceIncompatible,
                    // without the future-IP-address state.
                    case Common.RecommendationStateFilter.ESPMOpenIncompatible:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsPerformManualIgnored).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedAutoRemediation).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedIgnored).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.RecommendationState.DeviceIncompatible).ToString()).Append(" ");
                        break;

                    // OpenIgnored selects only PolicyExistsDeviceNotManagedIgnored.
                    case Common.RecommendationStateFilter.OpenIgnored:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.RecommendationState.PolicyExistsDeviceNotManagedIgnored).ToString()).Append(" ");
                        break;

                    // An unmapped filter value is logged as an error. A fixed numeric literal is
                    // written instead of state values, so the parentheses still hold a value and
                    // the fragment keeps the same shape.
                    default: // not known
                        Common.LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper -  CreateRecommendationSearchQuery - error invalid rec state filter: " + searchQuery.RecommendationStateFilter.ToString());
                        stateFilterStatement.Append("9987865"); // no direct mapping
                        break;
                }
                queryAddition.Append(stateFilterStatement.ToString());

                queryAddition.Append(" ) ");

                // This is set only on the path that wrote a clause, so the next filter in a chain
                // knows to use the conjunction.
                hasWhereClauseEntryOut = true;
            }

        }
 
        /// <summary>
        /// Appends a task-status list when the filter has a task-state filter. The filter value is
        /// mapped to one or more Common.TaskStatus integers, written in the same
        /// value-space-separator form as the recommendation states and closed with " ) ".
        /// </summary>
        private void AddTaskStateFilter(
            QueryFilter searchQuery,
            string queryIn,

            bool hasWhereClauseEntry,
            string sqlStatementConjunction,

            out StringBuilder queryAddition,
            out bool hasWhereClauseEntryOut
            )
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;

            // Without a task-status filter, nothing is written and the out flag stays as it came
            // in.
            if (searchQuery.HasTaskStatusFilter())
            {
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                queryAddition.Append(QUERY_WHERE_TASK_STATE_LIST_START);


                StringBuilder stateFilterStatement = new StringBuilder();
                switch (searchQuery.TaskStateFilter)
                {
                    // Canceled maps one-to-one to TaskStatus.Canceled.
                    case Common.TaskStateFilter.Canceled:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.TaskStatus.Canceled).ToString()).Append(" ");
                        break;
                    // Failed writes seven statuses: Complete_RestoreConfigFailed followed by the
                    // six ComFailed_* values.
                    case Common.TaskStateFilter.Failed:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.TaskStatus.Complete_RestoreConfigFailed).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.TaskStatus.ComFailed_NotManaged).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.TaskStatus.ComFailed_Unreachable).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.TaskStatus.ComFailed_SSHLogonAttemptsExceeded).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.TaskStatus.ComFailed_DataError).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.TaskStatus.ComFailed_InternalError).ToString()).Append(" ");
                        stateFilterStatement.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(System.Convert.ToInt32(Common.TaskStatus.ComFailed_Unknown).ToString()).Append(" ");
                        break;
                    // A filter of Unknown is logged as an error and gets the same placeholder
                    // literal as an unmapped value.
                    case Common.TaskStateFilter.Unknown:
                        Common.LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper -  AddTaskStateFilter - error invalid Task state filter of NONE");
                        stateFilterStatement.Append("9987865"); // no direct mapping
                        break;

                    // Scheduled is matched by the integer value of TaskStatus.Unknown.
                    case Common.TaskStateFilter.Scheduled:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.TaskStatus.Unknown).ToString()).Append(" ");
                        break;

                    // Running is matched by TaskStatus.Processing.
                    case Common.TaskStateFilter.Running:
                        stateFilterStatement.Append(System.Convert.ToInt32(Common.TaskStatus.Processing).ToString()).Append(" ");
                        break;
                    // Any other filter value is logged with its name and replaced by the
                    // placeholder literal, so the list is never empty.
                    default: // not known
                        Common.LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper -  AddTaskStateFilter - error invalid Task state filter: " + searchQuery.TaskStateFilter.ToString());
                        stateFilterStatement.Append("9987865"); // no direct mapping
                        break;
                }
                queryAddition.Append(stateFilterStatement.ToString());

                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }

        }

        /// <summary>
        /// Writes an IN list of the filter's task GUIDs when it has any. The deletion type selects
        /// the list start: RECOMMENDATIONS_BY_ID uses the recommendation task-ID constant, and
        /// every other type, ASSESSMENTS_BY_ID included, uses "  ID in ( ".
        /// </summary>
        private void AddTaskIDFilter(
            QueryFilter searchQuery,
            string queryIn,

            bool hasWhereClauseEntry,
            string sqlStatementConjunction,
            Common.TaskDeletionType deletionType,
            out StringBuilder queryAddition,
            out bool hasWhereClauseEntryOut
            )
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;

            // Without task IDs, no clause is written and the flag passes through unchanged.
            if (searchQuery.HasTaskIDs())
            {
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                if (deletionType == TaskDeletionType.RECOMMENDATIONS_BY_ID)
                {
                    queryAddition.Append(QUERY_WHERE_UPDATE_TASK_ID_TO_REC_LIST_START);
                }
                else if (deletionType == TaskDeletionType.ASSESSMENTS_BY_ID)
                {
                    queryAddition.Append("  ID in ( ");
                }
                else
                {
                    queryAddition.Append("  ID in ( ");
                }

                // i counts the IDs written so far, so the separator goes before every ID except
                // the first. For example, IDs A and B give "  ID in ( 'A'" + COMMA_WITH_SPACES +
                // "'B' ) ".
                int i = 0;
                foreach (Guid taskID in searchQuery.TaskIDs)
                {
                    if (i > 0)
                    {
                        queryAddition.Append(BizLogicMgrHelper.COMMA_WITH_SPACES);
                    }

                    // Guid.ToString() gives the 36-character hyphenated form, which is wrapped in
                    // single quotes as a SQL string literal.
                    queryAddition.Append("'").Append(taskID.ToString()).Append("'");

                    i++;
                }

                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }
        }


        /// <summary>
        /// For non-device queries with High, Medium or Low settings, writes a policy-label severity
        /// list built from the QUERY_WHERE_PL_STATUS_* constants in the fixed order High, Medium,
        /// Low.
        /// </summary>
        private void AddRecommendationPolicyLabelSeverityFilter(
            bool isDeviceSearchQuery,
            QueryFilter searchQuery,
            string queryIn,

            bool hasWhereClauseEntry,
            string sqlStatementConjunction,

            out StringBuilder queryAddition,
            out bool hasWhereClauseEntryOut
            )
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;


            // Device searches skip the severity clause completely and get back an empty fragment
            // and their own flag.
            if (isDeviceSearchQuery)
            {
                return;
            }


            if (searchQuery.HasPLHighMediumLowAssessmentStatusFilters())
            {
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_PL_SEVERITY_LIST_START);


                // i counts the severities already written, so each one after the first is prefixed
                // with COMMA_WITH_SPACES. For example, with Medium and Low set and High clear, the
                // list is the MEDIUM constant, the separator, then the LOW constant.
                int i=0;
                if (searchQuery.High)
                {
                    if (i == 0)
                    {
                        queryAddition.Append(QUERY_WHERE_PL_STATUS_HIGH);
                    }
                    else
                    {
                        queryAddition.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(QUERY_WHERE_PL_STATUS_HIGH);
                    }
                    i++;
                }
                if (searchQuery.Medium)
                {
                    if (i == 0)
                    {
                        queryAddition.Append(QUERY_WHERE_PL_STATUS_MEDIUM);
                    }
                    else
                    {
                        queryAddition.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(QUERY_WHERE_PL_STATUS_MEDIUM);
                    }
                    i++;
                }
                if (searchQuery.Low)
                {
                    if (i == 0)
                    {
                        queryAddition.Append(QUERY_WHERE_PL_STATUS_LOW);
                    }
                    else
                    {
                        queryAddition.Append(BizLogicMgrHelper.COMMA_WITH_SPACES).Append(QUERY_WHERE_PL_STATUS_LOW);
                    }
                    i++;
                }

                // This closes the list opened by
                // QUERY_RECOMMENDATIONS_WHERE_PL_SEVERITY_LIST_START.
                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }

        }

        /// <summary>
        /// When the filter asks for authorization status, appends the fixed
        /// QUERY_WHERE_DEVICE_IS_AUTHORIZED condition. No values from the filter are written into
        /// the text.
        /// </summary>
        private void AddDeviceSearchWhereStatementForDeviceIsAuthorizedStatus(
            bool isDeviceSearchQuery,
            QueryFilter searchQuery,
            string queryIn,

            bool hasWhereClauseEntry,
            string sqlStatementConjunction,

            out StringBuilder queryAddition,
            out bool hasWhereClauseEntryOut
            )
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;

            if (searchQuery.HasIsDeviceAuthorizedFilter())
            {
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                queryAddition.Append(QUERY_WHERE_DEVICE_IS_AUTHORIZED);

                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// When the filter asks for HDAP-discovered devices, appends the fixed
        /// QUERY_WHERE_DEVICE_WAS_HDAP_DISCOVERED condition, using the usual WHERE-or-conjunction
        /// prefix.
        /// </summary>
        private void AddDeviceSearchWhereStatementForDeviceWasHdapDiscoveredStatus(
            bool isDeviceSearchQuery,
            QueryFilter searchQuery,
            string queryIn,

            bool hasWhereClauseEntry,
            string sqlStatementConjunction,

            out StringBuilder queryAddition,
            out bool hasWhereClauseEntryOut
            )
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;

            if (searchQuery.HasDeviceWasHdapDiscoveredFilter())
            {
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                queryAddition.Append(QUERY_WHERE_DEVICE_WAS_HDAP_DISCOVERED);

                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Combines every device-search filter into one fragment. updatedValue carries the WHERE
        /// flag from each call to the next. Each call receives the text built so far as queryIn,
        /// and its fragment is appended to queryAddition. Reordering the calls changes which clause
        /// opens the WHERE and the order of the conditions in the output.
        /// </summary>
        private void AddDeviceSearchWhereClauses(
            QueryFilter searchQuery,
            string queryIn,
            bool hasWhereClauseEntry,
            string sqlStatementConjunction,
            out StringBuilder queryAddition
            )
        {
            queryAddition = new StringBuilder();
            StringBuilder queryAdditionTemp;
            bool updatedValue = hasWhereClauseEntry;
            bool hasWhereClauseOutTemp;


            // The device-ID clause comes first and uses the caller's conjunction. Because
            // restrictMatches is true, it writes a clause whether or not IDs are present, so
            // updatedValue is true after this call and every later clause is joined with AND.
            AddDeviceSearchWhereStatementHasDeviceIDs(DeviceIDFilterType.DEVICE_ID, searchQuery, queryAddition.ToString(), updatedValue, true, sqlStatementConjunction, false, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            // The device-status clause writes text on every call, so it is always part of a device
            // search even when no assessment or connectivity filter is set.
            AddDeviceSearchWhereStatementForDeviceStatus(DeviceIDFilterType.DEVICE_ID, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            // The filters from here on are joined with BizLogicMgrHelper.AND. The fragment each
            // one returns is appended even when it is empty.
            AddDeviceNameFilter(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddDeviceModelFilter(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddDeviceFWVersionFilter(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddNetworkModelFilter(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddNetworkFWVersionFilter(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddLastPolicyNameUsedFilter(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddIPAddressFilter(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);


            AddDeviceSearchWhereStatementForHasCredentialSet(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddDeviceSearchWhereStatementForHasValidCredentialStatus(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddDeviceSearchWhereStatementForIsManaged(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddDeviceSearchWhereStatementForIsSupported(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddDeviceSearchWhereStatementForUIDeviceStatus(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddDeviceSearchWhereStatementForUIDeviceExtendedStatus(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddDeviceSearchWhereStatementForDeviceConnectivityStatus(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            // The authorization and HDAP clauses are added only when their own filter is set.
            // Otherwise they return empty text and leave updatedValue unchanged.
            AddDeviceSearchWhereStatementForDeviceIsAuthorizedStatus(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddDeviceSearchWhereStatementForDeviceWasHdapDiscoveredStatus(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);
        }

        /// <summary>
        /// Builds the WHERE text for device-change queries. The device-ID clause targets the table
        /// chosen by deviceIDFilterType. For deletion, only that clause is produced. Otherwise it
        /// is followed by last-policy-name, task-name and date-range filters, each joined with AND.
        /// </summary>
        private void AddDeviceChangeSearchWhereClauses(
            DeviceIDFilterType deviceIDFilterType, 
            QueryFilter searchQuery,
            string queryIn,
            bool hasWhereClauseEntry,
            string sqlStatementConjunction,
            bool forDeletion,
            out StringBuilder queryAddition
            )
        {
            queryAddition = new StringBuilder();
            StringBuilder queryAdditionTemp;
            bool updatedValue = hasWhereClauseEntry;
            bool hasWhereClauseOutTemp;



            // forDeletion is passed as forUpdateCommand, which selects the update-form list
            // starts. restrictMatches is true, so an ID clause is always written, either with the
            // given IDs or with the empty GUID alone.
            AddDeviceSearchWhereStatementHasDeviceIDs(deviceIDFilterType, searchQuery, queryAddition.ToString(), updatedValue, true, sqlStatementConjunction, forDeletion, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            // A deletion is scoped by device IDs alone. Returning here keeps the name and date
            // filters out of the delete condition.
            if (forDeletion)
            {
                return;
            }

            AddLastPolicyNameUsedFilter(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            AddTaskNameUsedFilter(true, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp);

            // false is passed as isDeviceSearchQuery so the date-range filter's device-search
            // guard does not suppress it. The fixed QUERY_DEVICE_CHANGE_DATE_RANGE text becomes
            // the condition.
            AddDateRangeFilter(false, searchQuery, queryAddition.ToString(), updatedValue, BizLogicMgrHelper.AND, BizLogicMgrHelper.QUERY_DEVICE_CHANGE_DATE_RANGE, out queryAdditionTemp, out hasWhereClauseOutTemp);
            updatedValue = hasWhereClauseOutTemp;
            queryAddition.Append(queryAdditionTemp.ToString());
        }

        /// <summary>
        /// Writes an IN list of device GUIDs. The list start depends on the target table
        /// (deviceFilterType) and on whether the text is for an update command. If the filter has
        /// no device IDs and either restrictMatches or forUpdateCommand is true, the clause is
        /// still written, with the empty GUID as its only entry. If both are false, nothing is
        /// written.
        /// </summary>
        private void AddDeviceSearchWhereStatementHasDeviceIDs(
            DeviceIDFilterType deviceFilterType,
            QueryFilter searchQuery,
            string queryIn,
            bool hasWhereClauseEntry,
            bool restrictMatches,
            string sqlStatementConjunction,
            bool forUpdateCommand,
            out StringBuilder queryAddition,
            out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;

            if (searchQuery.HasDeviceIDs())
            {
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                // Each target table has its own list-start constant. DEVICE_ID uses the plain "
                // ID in ( " for updates.
                switch (deviceFilterType)
                {
                    case DeviceIDFilterType.DEVICE_ID:
                        if (forUpdateCommand)
                        {
                            queryAddition.Append("  ID in ( ");
                        }
                        else
                        {
                            queryAddition.Append(QUERY_DEVICE_WHERE_ID_LIST_START);
                        }
                        break;

                    case DeviceIDFilterType.DEVICE_CHANGE_DEVICE_ID:
                        if (forUpdateCommand)
                        {
                            queryAddition.Append(QUERY_UPDATE_DEVICE_CHANGE_WHERE_ID_LIST_START);
                        }
                        else
                        {
                            queryAddition.Append(QUERY_DEVICE_CHANGE_WHERE_ID_LIST_START);
                        }
                        break;

                    case DeviceIDFilterType.RECOMMENDATION_DEVICE_ID:
                        if (forUpdateCommand)
                        {
                            queryAddition.Append(QUERY_UPDATE_RECOMMENDATIONS_WHERE_DEVICE_IDS_LIST_START);
                        }
                        else
                        {
                            queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_DEVICE_IDS_LIST_START);
                        }
                        break;
                    case DeviceIDFilterType.ASSESSMENT_DEVICE_ID:
                        if (forUpdateCommand)
                        {
                            queryAddition.Append(QUERY_UPDATE_DEVICE_ASSESSMENT_LOG_WHERE_DEVICE_IDS_LIST_START);
                        }
                        break;
                    default:
                        break;
                }

                int i = 0;
                // Only the dictionary keys are written. The DBNodeIdenity values are not used for
                // the SQL text.
                foreach (KeyValuePair<Guid, DBNodeIdenity> deviceDBId in searchQuery.DeviceIDs)
                {
                    if (i > 0)
                    {
                        queryAddition.Append(BizLogicMgrHelper.COMMA_WITH_SPACES);
                    }

                    queryAddition.Append("'").Append(deviceDBId.Key.ToString()).Append("'");
                    i++;
                }

                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
                // Returning here keeps the empty-GUID fallback below from also being appended when
                // real IDs were written.
                return;
            }

            // With no device IDs, this path repeats the same prefix and list start so the clause
            // is kept rather than dropped. With restrictMatches and forUpdateCommand both false,
            // the method ends with no text and the incoming flag.
            if (restrictMatches || forUpdateCommand)
            {
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }


                switch (deviceFilterType)
                {
                    case DeviceIDFilterType.DEVICE_ID:
                        if (forUpdateCommand)
                        {
                            queryAddition.Append("  ID in ( ");
                        }
                        else
                        {
                            queryAddition.Append(QUERY_DEVICE_WHERE_ID_LIST_START);
                        }
                        break;

                    case DeviceIDFilterType.DEVICE_CHANGE_DEVICE_ID:
                        if (forUpdateCommand)
                        {
                            queryAddition.Append(QUERY_UPDATE_DEVICE_CHANGE_WHERE_ID_LIST_START);
                        }
                        else
                        {
                            queryAddition.Append(QUERY_DEVICE_CHANGE_WHERE_ID_LIST_START);
                        }
                        break;

                    case DeviceIDFilterType.RECOMMENDATION_DEVICE_ID:
                        if (forUpdateCommand)
                        {
                            queryAddition.Append(QUERY_UPDATE_RECOMMENDATIONS_WHERE_DEVICE_IDS_LIST_START);
                        }
                        else
                        {
                            queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_DEVICE_IDS_LIST_START);
                        }
                        break;
                    case DeviceIDFilterType.ASSESSMENT_DEVICE_ID:
                        if (forUpdateCommand)
                        {
                            queryAddition.Append(QUERY_UPDATE_DEVICE_ASSESSMENT_LOG_WHERE_DEVICE_IDS_LIST_START);
                        }
                        break;
                    default:
                        break;
                }

                // Guid.Empty stands as the only list entry, quoted the same way as real IDs, so
                // the list has the same shape as in the populated case.
                queryAddition
                    .Append("'")
                    .Append(Guid.Empty.ToString())
                    .Append("'");
                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }
        }


        /// <summary>
        /// Writes the device assessment-status group. Unlike the other single filters, it writes
        /// text on every call, and its out flag always ends up true. QUERY_LIST_START opens a group
        /// that the final " ) " closes. Inside the group there are three cases: an
        /// assessment-status IN list, the always-true " 1 = 1 " when only a connectivity filter is
        /// set, or the NO_MATCH constant when neither kind of filter is set.
        /// </summary>
        private void AddDeviceSearchWhereStatementForDeviceStatus(
            DeviceIDFilterType deviceIdFilterType, 
            QueryFilter searchQuery,
            string queryIn,

            bool hasWhereClauseEntry,
            string sqlStatementConjunction,

            out StringBuilder queryAddition,
            out bool hasWhereClauseEntryOut
            )
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;

            // i counts the statuses written into the IN list, so only the first status goes in
            // without a leading separator.
            int i = 0;

            // The prefix is written unconditionally, because this clause is present in every
            // device search.
            if (hasWhereClauseEntry)
            {
                queryAddition.Append(sqlStatementConjunction);
            }
            else
            {
                queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
            }
            queryAddition.Append(QUERY_LIST_START);


            // With assessment or connectivity filters, the assessment IN list is written.
            // Connectivity alone writes an always-true condition here and closes straight away.
            if (searchQuery.HasAssessmentFilters()
                || searchQuery.HasDeviceConnectivityStateFilter()
                )
            {
                if (searchQuery.HasAssessmentFilters())
                {
                    // Statuses are written in the fixed order High, Medium, Low, Passed,
                    // NotAssessed. For example, with High and Passed set, the list is the HIGH
                    // constant, COMMA_WITH_SPACES, then the PASS constant, followed by " ) ".
                    queryAddition.Append(QUERY_DEVICE_WHERE_UI_ASSESSMENT_STATUS_IN);

                    if (searchQuery.High)
                    {
                        if (i != 0)
                        {
                            queryAddition.Append(BizLogicMgrHelper.COMMA_WITH_SPACES);
                        }
                        queryAddition.Append(QUERY_WHERE_UI_ASSESSMENT_STATUS_HIGH);
                        i += 1;
                    }

                    if (searchQuery.Medium)
                    {
                        if (i != 0)
                        {
                            queryAddition.Append(BizLogicMgrHelper.COMMA_WITH_SPACES);
                        }
                        queryAddition.Append(QUERY_WHERE_UI_ASSESSMENT_STATUS_MEDIUM);
                        i += 1;
                    }

                    if (searchQuery.Low)
                    {
                        if (i != 0)
                        {
                            queryAddition.Append(BizLogicMgrHelper.COMMA_WITH_SPACES);
                        }
                        queryAddition.Append(QUERY_WHERE_UI_ASSESSMENT_STATUS_LOW);
                        i += 1;
                    }

                    if (searchQuery.Passed)
                    {
                        if (i != 0)
                        {
                            queryAddition.Append(BizLogicMgrHelper.COMMA_WITH_SPACES);
                        }
                        queryAddition.Append(QUERY_WHERE_UI_ASSESSMENT_STATUS_PASS);
                        i += 1;
                    }

                    if (searchQuery.NotAssessed)
                    {
                        if (i != 0)
                        {
                            queryAddition.Append(BizLogicMgrHelper.COMMA_WITH_SPACES);
                        }
                        queryAddition.Append(QUERY_WHERE_UI_ASSESSMENT_STATUS_NOT_ASSESSED);
                        i += 1;
                    }
                    queryAddition.Append(" ) ");
                }
                else
                {
                    queryAddition.Append(" 1 = 1 ");
                }
            }
            else
            {
                // With neither assessment nor connectivity filters, the group holds the
                // QUERY_WHERE_UI_ASSESSMENT_STATUS_NO_MATCH constant followed by its own " ) ".
                queryAddition.Append(QUERY_WHERE_UI_ASSESSMENT_STATUS_NO_MATCH);

                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }


            // This closes the group opened with QUERY_LIST_START and runs on every path.
            queryAddition.Append(" ) ");

            hasWhereClauseEntryOut = true;
        }

        /// <summary>
        /// Appends the caller-supplied date-range SQL text as written when the filter has a time
        /// range. No date values are formatted here.
        /// </summary>
        private void AddDateRangeFilter(
            bool isDeviceSearchQuery,
            QueryFilter searchQuery,
            string queryIn,

            bool hasWhereClauseEntry,
            string sqlStatementConjunction,
            string sqlDateRangeText,

            out StringBuilder queryAddition,
            out bool hasWhereClauseEntryOut
            )
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;

            // Device searches never get a date clause, even when the filter has a time range.
            if (isDeviceSearchQuery)
            {
                return;
            }

            if (searchQuery.HasTimeRange())
            {
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }


                queryAddition.Append(sqlDateRangeText);

                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Builds the assessment/policy unique-ID clause for recommendation queries by delegating
        /// once to AddAssessmentPolicyUniqueIDFilter. It passes false as isDeviceSearchQuery, uses
        /// AND as the conjunction, and forwards includeIds and forUpdateCommand. Only the text is
        /// returned; the caller does not learn whether a clause was added.
        /// </summary>
        private void AddRecommendationSearchAssessmentIDWhereClauses(
            QueryFilter searchQuery,
            bool hasWhereClauseEntry,
            bool includeIds,
            bool forUpdateCommand,
            out StringBuilder queryAddition
            )
        {
            queryAddition = new StringBuilder();
            StringBuilder queryAdditionTemp;

            bool clauseAdded;

            // queryAddition is still empty at this point, so the delegate receives an empty
            // queryIn.
            AddAssessmentPolicyUniqueIDFilter(false, searchQuery, queryAddition.ToString(), hasWhereClauseEntry, BizLogicMgrHelper.AND, includeIds, forUpdateCommand, out queryAdditionTemp, out clauseAdded);
            queryAddition.Append(queryAdditionTemp.ToString());
        }
    }
}

/*
 * Database queries run here through SqlDataAdapter objects: some mark recommendations, device
 * changes, assessment summaries or devices for deletion, others return filled DataSets for the UI
 * and other callers. Every public method follows the same shape. It builds a SqlConnection from
 * the shared connection string, lets a Create...Query builder turn a QueryFilter into an adapter,
 * runs Fill, and closes the connection in finally. SqlException and other exceptions are logged
 * and swallowed, and methods that return data return whatever DataSet they hold at that point.
 * Before querying, several methods rebuild the filter's DeviceIDs through
 * SetUpDeviceListFromQueryFilter or its group variant. Rows whose first column is DBNull are
 * marked deleted by the post-processing helpers, and AcceptChanges then drops them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Common;
using DataObjects;
using Microsoft.Practices.Unity;
using PolicyManager;
using System.Data.SqlClient;
using System.Data;
using Telerik.Reporting;

namespace LocksmithBusinessLogic
{
    public partial class BizLogicMgrHelper
    {

        #region query methods

        /// <summary>
        /// Requires the filter to name either assessment and policy unique IDs or device IDs before
        /// it runs the mark-for-deletion command. It returns nothing, and every failure is logged
        /// rather than thrown to the caller.
        /// </summary>
        public void SetRecommendationsMarkForDeletion(DataObjects.QueryFilter q, bool includeAllDevices)
        {
            DataSet dsTasks = new DataSet();

            // Declared outside the try so the finally block can close the connection on every
            // path, including the early return below.
            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapterDel = null;
            try
            {
                // Try to open database and read information.
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                // Delete if assessment id or policy id is specified
                bool isIDsSpecified = q.HasAssessmentAndPolicyUniqueIDs();
                bool isDeviceIDsPresent = q.HasDeviceIDs();
                // Only a filter that has neither kind of ID is skipped. One that has only device
                // IDs still runs the query.
                if (!isIDsSpecified && !isDeviceIDsPresent)
                {
                    LocksmithLog.ServiceLogger.Debug("SetRecommendationsMarkForDeletion - skipping - no assessment/policy ID or device ID specified");
                    return;
                }

                // Fill opens the connection itself when it is closed and closes it again
                // afterwards. That is why no explicit Open call appears. The rows Fill returns are
                // not used after this point.
                sqlDataAdapterDel = CreateRecommendationsMarkForDeletionQuery(q, Connection);
                sqlDataAdapterDel.Fill(dsTasks);

            }
            catch (SqlException sqlex)
            {
                // This check runs before any logging. If it throws, the error and event-log
                // entries below are skipped and the exception leaves the method.
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling SetRecommendationsMarkForDeletion " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                // The same message goes to both the service log and the Windows event log under
                // EVENT_LOG_SOURCE.
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.SetRecommendationsMarkForDeletion() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                // Close is safe on a connection that was never opened or is already closed, so the
                // early-return path also ends here without error.
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Rebuilds the filter's device list first, then runs the device-change mark-for-deletion
        /// command for those devices. When includeAllDevices is false, the restrict flag is true,
        /// and the reverse.
        /// </summary>
        public void SetDeviceChangeMarkForDeletion(DataObjects.QueryFilter q, bool includeAllDevices)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                // Try to open database and read information.
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);
                // Check IP range and update device list - flag set to specified the specified IP range and flag set exclusively to true

                SetUpDeviceListFromQueryFilter(ref q, includeAllDevices, !includeAllDevices);
                // This test runs on the rebuilt DeviceIDs, not the ones the caller passed. A
                // filter whose devices all drop out here is skipped.
                if (!q.HasDeviceIDs())
                {
                    LocksmithLog.ServiceLogger.Debug("SetDeviceChangeMarkForDeletion - skipping no device IDs specified");
                    return;
                }
                // The builder receives the filter with its device list already replaced.
                sqlDataAdapter = CreateDeviceChangeMarkForDeletionQuery(q, Connection);
                sqlDataAdapter.Fill(ds);
            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling SetDeviceChangeMarkForDeletion " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.SetDeviceChangeMarkForDeletion() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Collects device assessment log rows for the filter, using the expanded query. It copies
        /// each row's ID into a QueryFilterDeviceAssessmentLog and runs the summary
        /// mark-for-deletion command for those IDs.
        /// </summary>
        public void SetDeviceAssessmentSummaryMarkForDeletion(DataObjects.QueryFilter q, bool includeAllDevices)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                // keep track of device assessment logs in addition to devices, note expanded query is true
                ds = GetDeviceAssessmentLog(q, true);

               
                // When GetDeviceAssessmentLog hits an error, it returns a DataSet with no tables.
                // Indexing Tables[0] then throws IndexOutOfRangeException, which the general catch
                // below logs.
                if (ds.Tables[0].Rows.Count < 0)
                {
                    LocksmithLog.ServiceLogger.Debug("SetDeviceAssessmentSummaryMarkForDeletion - no devices match, returning");
                    return;
                }
                LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper.SetDeviceAssessmentSummaryMarkForDeletion  # assessment ids to delete: " + ds.Tables[0].Rows.Count);
  
                // This separate filter type carries only the IDs gathered from the log rows. The
                // original filter is not passed to the summary query.
                QueryFilterDeviceAssessmentLog qfd = new QueryFilterDeviceAssessmentLog();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        DataRow row = ds.Tables[0].Rows[i];
                        // Rows whose first column is DBNull add nothing. The ID itself is read
                        // from the DB_COLUMN_ID_LOWER_CASE column, so that column must hold a Guid
                        // for the cast to succeed.
                        if (row.ItemArray[0] != System.DBNull.Value)
                        {
                            Guid ID = (Guid)ds.Tables[0].Rows[i][DB_COLUMN_ID_LOWER_CASE];
                            // The ID is handed to AddDevice even though it comes from the ID
                            // column of an assessment log row.
                            qfd.AddDevice(ID);
                        }
                    }
                }
               
                // Try to open database and read information.
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);
                // The connection is created only after the log query, so any exception before this
                // line leaves Connection null and finally skips Close.
                sqlDataAdapter = CreateDeviceAssessmentSummaryMarkForDeletionQuery(qfd, Connection);
                // The builder may return no adapter, for example for an empty ID list. In that
                // case no command runs.
                if (sqlDataAdapter != null)
                {
                    // Fill writes into the same DataSet that already holds the log rows. Nothing
                    // reads it afterwards.
                    sqlDataAdapter.Fill(ds);
                }
            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling SetDeviceAssessmentSummaryMarkForDeletion " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.SetDeviceAssessmentSummaryMarkForDeletion() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Rebuilds the filter's device list and, if any devices remain, runs the device
        /// mark-for-deletion command for them.
        /// </summary>
        public void SetDeviceMarkForDeletion(DataObjects.QueryFilter q, bool includeAllDevices)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                // Try to open database and read information.
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                // Check IP range and update device list - flag set to specified the specified IP range and flag set exclusively to true

                SetUpDeviceListFromQueryFilter(ref q, includeAllDevices, !includeAllDevices);
                // An empty rebuilt list returns here, so the delete command never runs without
                // device IDs.
                if (!q.HasDeviceIDs())
                {
                    LocksmithLog.ServiceLogger.Debug("SetDeviceMarkForDeletion - no devices match, returning");
                    return;
                }

                sqlDataAdapter = CreateDeviceMarkForDeletionQuery(q, Connection);

                sqlDataAdapter.Fill(ds);

            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling SetDeviceMarkForDeletion " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.SetDeviceMarkForDeletion - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Returns device change rows for the filter after rebuilding its device list. When
        /// forDeletion is true and no devices remain, the query is skipped.
        /// </summary>
        public DataSet GetDeviceChangeDataSet(DataObjects.QueryFilter q, bool includeAllDevices, bool forDeletion)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                // Try to open database and read information.
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                SetUpDeviceListFromQueryFilter(ref q, includeAllDevices, !includeAllDevices);
                // The early return hands back a DataSet with no tables. A caller that indexes
                // Tables[0] on it gets IndexOutOfRangeException. When forDeletion is false, the
                // search runs even with an empty device list.
                if (forDeletion == true && !q.HasDeviceIDs())
                {
                    LocksmithLog.ServiceLogger.Debug("GetDeviceChangeDataSet - no devices match, returning");
                    return ds;
                }
                // The forDeletion flag is also passed to the builder, which can shape the query
                // differently for the deletion case.
                sqlDataAdapter = CreateDeviceChangeSearchQuery(q, Connection, forDeletion);

                sqlDataAdapter.Fill(ds);

                // AcceptChanges marks every filled row Unchanged, so later edits by a caller can
                // be tracked from this state.
                ds.AcceptChanges();
                return ds;

            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling GetDeviceChangeDataSet() " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                // On any error the caller still gets a DataSet. It may be empty or hold whatever
                // Fill had loaded before the failure.
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.GetDeviceChangeDataSet() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Runs the device search for the filter after rebuilding its device list. Unlike the
        /// deletion methods, it always queries, even when the rebuilt list is empty.
        /// </summary>
        public DataSet GetDeviceDataSet(DataObjects.QueryFilter q, bool includeAllDevices, bool onlyReturnRecCount)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                // Check IP range and update device list - flag set to specified the specified IP range and flag set exclusively to true
                SetUpDeviceListFromQueryFilter(ref q, includeAllDevices, !includeAllDevices);

                // The onlyReturnRecCount flag is passed straight to the builder, which decides
                // whether rows or a record count come back.
                sqlDataAdapter = CreateDeviceSearchQuery(q, Connection, onlyReturnRecCount);
                // Naming the table "Devices" lets callers find it by name as well as by Tables[0].
                sqlDataAdapter.Fill(ds, "Devices");
                ds.AcceptChanges();
                return ds;
            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling GetDeviceDataSet() " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.GetDeviceDataSet() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Same as GetDeviceDataSet, except the device list comes from
        /// SetUpDeviceListFromQueryFilterForGroup. That helper uses either every device returned by
        /// the name lookup or the devices of the filter's group.
        /// </summary>
        public DataSet GetDeviceDataSetForGroup(DataObjects.QueryFilter q, bool includeAllDevices, bool onlyReturnRecCount)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                // Check IP range and update device list - flag set to specified the specified IP range and flag set exclusively to true
                SetUpDeviceListFromQueryFilterForGroup(ref q, includeAllDevices);

                sqlDataAdapter = CreateDeviceSearchQuery(q, Connection, onlyReturnRecCount);
                sqlDataAdapter.Fill(ds, "Devices");
                ds.AcceptChanges();
                return ds;
            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                // The log text here names GetDeviceDataSet, so entries from this method appear
                // under that name in the service and event logs.
                string msg = "Error - Maybe a DB access issue - calling GetDeviceDataSet() " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.GetDeviceDataSet() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }


        /// <summary>
        /// Runs the fixed QUERY_DEVICE_LICENSES_USED_COUNT text with no filter or parameters and
        /// returns the result in its default table.
        /// </summary>
        public DataSet GetLicenseCountDataSet()
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);
                // The command text is a constant, so this adapter needs no query builder.
                sqlDataAdapter = new SqlDataAdapter(QUERY_DEVICE_LICENSES_USED_COUNT, Connection);

                sqlDataAdapter.Fill(ds);
                return ds;
            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling GetLicenseCountDataSet() " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.GetLicenseCountDataSet() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Looks up server rows by name through the query builder and returns them in the DataSet's
        /// default table.
        /// </summary>
        public DataSet GetServerDataSet(string serverName)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                // The server name goes to the builder as-is; this method does no validation.
                sqlDataAdapter = CreateServerSearchFromServerNameQuery(serverName, Connection);
                sqlDataAdapter.Fill(ds);

                return ds;
            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling GetServerDataSet() " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.GetServerDataSet() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Overload that searches devices by device name and host name instead of by QueryFilter.
        /// SetUpDeviceListFromQueryFilterForGroup calls it with empty strings.
        /// </summary>
        public DataSet GetDeviceDataSet(string deviceName, string hostName)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                // Both names are handed to the builder unchanged, and the rows land in the default
                // table without AcceptChanges.
                sqlDataAdapter = CreateDeviceSearchFromDeviceNameAndHostNameQuery(deviceName, hostName, Connection);
                sqlDataAdapter.Fill(ds);

                return ds;
            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling GetDeviceDataSet() " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.GetDeviceDataSet() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Queries the Assessment Results.
        /// </summary>
        /// <param name="q">The queryfilter for the results.</param>
        /// <returns>Returns the data set for the results.</returns>
        public DataSet GetAssessmentResultDataSet(DataObjects.QueryFilter q)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapterDel = null;
            try
            {
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                // The filter is passed through unchanged. Unlike the recommendation search, no
                // device, policy or assessment lists are rebuilt first.
                sqlDataAdapterDel = CreateAssessmentResultSearchQuery(q, Connection);
                sqlDataAdapterDel.Fill(ds);

                return ds;
            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling GetAssessmentResultDataSet() " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.GetAssessmentResultDataSet() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Rebuilds the filter's device, policy and assessment/policy ID lists, then runs the
        /// recommendation search. For Table and Chart query types it also adds a UI assessment
        /// status column, taking each row's status from a second device query.
        /// </summary>
        public DataSet GetRecommendationDataSet(DataObjects.QueryFilter q, bool includeAllDevices, Common.RecommendationQueryType queryType, bool restrictMatches)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapterDel = null;

            DataSet dsDevices = new DataSet();

            Dictionary<string, string> deviceIdsToIpAddrs = new Dictionary<string, string>();

            try
            {
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                // Check IP range and update device list - flag set to specified the specified IP range and flag set exclusively to true
                SetUpDeviceListFromQueryFilter(ref q, includeAllDevices, restrictMatches);

                // set policy Ids
                SetUpPolicyListFromQueryFilter(ref q, restrictMatches, Common.PolicyQueryType.ByExactMatch);

                // set assessment Ids
                SetUpAssessmentAndPolicyUniqueIDFromQueryFilter(ref q, restrictMatches);
                // By this point q carries the rebuilt lists. All three setup calls use
                // restrictMatches, and policies are matched with ByExactMatch.
                sqlDataAdapterDel = CreateRecommendationSearchQuery(q, Connection, queryType, restrictMatches);

                sqlDataAdapterDel.Fill(ds);

                // get device ip addresses and status for view UI list
                //it would be better to return just the devices that are currently displayed in the ui, but we relax
                //the restriction in order to avoid another db query ...
                if (queryType == Common.RecommendationQueryType.Table || queryType == Common.RecommendationQueryType.Chart)
                {
                    // This call rebuilds q.DeviceIDs again, with !includeAllDevices as its
                    // restrict flag. The device list used here can therefore differ from the one
                    // built with restrictMatches above.
                    dsDevices = GetDeviceDataSet(q, includeAllDevices, false);

                    // Maps each device's "ID" Guid to its UI assessment status string.
                    // UpdateRecommendationsWithValueLists uses this map to look statuses up.
                    Dictionary<Guid, string> deviceStatus = new Dictionary<Guid, string>();
                    for (int i = 0; i < dsDevices.Tables[0].Rows.Count; i++)
                    {
                        DataRow row = dsDevices.Tables[0].Rows[i];
                        // Device rows whose first column is DBNull are left out of the map.
                        if (row.ItemArray[0] != System.DBNull.Value)
                        {
                            // For a device ID that appears more than once, only its first row's
                            // status is kept.
                            if (!deviceStatus.ContainsKey((Guid)dsDevices.Tables[0].Rows[i]["ID"]))
                            {
                                // Convert.ToString turns a DBNull status into an empty string, so
                                // such devices map to "" rather than to the spinner default.
                                deviceStatus.Add((Guid)dsDevices.Tables[0].Rows[i]["ID"], Convert.ToString((dsDevices.Tables[0].Rows[i][DB_COLUMN_UI_ASSESSMENT_STATUS])));
                            }
                        }
                    }

                    // This step adds the status column and marks DBNull rows deleted in ds. It
                    // changes the same DataSet that is returned.
                    UpdateRecommendationsWithValueLists(ds, deviceStatus);

                    // AcceptChanges here removes the rows that UpdateRecommendationsWithValueLists
                    // marked deleted and leaves the rest Unchanged.
                    ds.AcceptChanges();
                }

                return ds;

            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling GetRecommendationDataSet() " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.GetRecommendationDataSet() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Returns all device groups in a table named "DeviceGroups". This method takes no filter.
        /// </summary>
        public DataSet GetDeviceGroupDataSet()
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                sqlDataAdapter = CreateDeviceGroupSearchQuery(Connection);
                // The table name lets callers find the groups by name rather than by index.
                sqlDataAdapter.Fill(ds, "DeviceGroups");
                ds.AcceptChanges();


                return ds;
            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                string msg = "Error - Maybe a DB access issue - calling GetDeviceGroupsDataSet() " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.GetDeviceGroupsDataSet() - unexpected error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, msg, System.Diagnostics.EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// Copies the root or child group name from the recursive group query into the
        /// DB_COLUMN_GROUP_NAME column of each row in the first table. Rows whose first column is
        /// DBNull are marked for deletion.
        /// </summary>
        private void SetTaskCorrectGroupName(DataSet ds)
        {
            string groupName = string.Empty;

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                groupName = string.Empty;
                DataRow row = ds.Tables[0].Rows[i];
                // Only rows with a non-null first column are examined. The rest are marked deleted
                // in the else branch.
                if (row.ItemArray[0] != System.DBNull.Value)
                {
                    // Get correct group name - either root or child
                    try
                    {
                        // recursive SQL query creates a data table with a single column titled either
                        // RootGroupName or ChildGroupName, not both of these are 0, the other is given a DBNull value
                        if (ds.Tables[0].Rows[i][DB_COLUMN_ROOT_GROUP_NAME] != System.DBNull.Value)
                        {
                            // The root name is checked first, so a row that has both names takes
                            // the root one.
                            groupName = (string)ds.Tables[0].Rows[i][DB_COLUMN_ROOT_GROUP_NAME];
                        }
                        else if (ds.Tables[0].Rows[i][DB_COLUMN_CHILD_GROUP_NAME] != System.DBNull.Value)
                        {
                            groupName = (string)ds.Tables[0].Rows[i][DB_COLUMN_CHILD_GROUP_NAME];
                        }

                        // An empty or missing name leaves the row's existing group name untouched.
                        if (!string.IsNullOrEmpty(groupName))
                        {
                            row[DB_COLUMN_GROUP_NAME] = groupName;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one row, such as a missing column, is logged and the loop
                        // goes on to the next row.
                        LocksmithLog.ServiceLogger.Error("Error selecting the task's group name - root or child: " + ex.ToString());
                    }
                }
                else
                {
                    // Delete only marks the row. It stays in Rows until AcceptChanges runs, so the
                    // loop index and count stay valid.
                    ds.Tables[0].Rows[i].Delete();
                }
            }
        }

        /// <summary>
        /// For completed, completed-with-failures and canceled tasks, writes DateTime.MaxValue as a
        /// string into the next-run column of the first table. Rows whose first column is DBNull
        /// are marked deleted.
        /// </summary>
        private void RemoveNextRunTimeOnTasksDataSet(DataSet ds)
        {
            // remove next run time column value for completed and canceled tasks
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataRow row = ds.Tables[0].Rows[i];
                if (row.ItemArray[0] != System.DBNull.Value)
                {
                    // The unboxing cast needs the "Status" column value to be boxed as the enum's
                    // underlying type. Any other numeric type throws InvalidCastException.
                    Common.TaskStatus ts = (Common.TaskStatus)ds.Tables[0].Rows[i]["Status"];
                    // Inside the switch, continue skips straight to the next row. Break only
                    // leaves the switch, so Completed, CompletedWithFailures, Canceled and any
                    // status not listed reach the assignment below.
                    switch (ts)
                    {
                        case Common.TaskStatus.Pending:
                            continue;
                        case Common.TaskStatus.InProgress:
                            continue;
                        case Common.TaskStatus.Completed:
                            break;
                        case Common.TaskStatus.CompletedWithFailures:
                            break;
                        case Common.TaskStatus.Canceled:
                            break;
                        case Common.TaskStatus.Error:
                            continue;
                        case Common.TaskStatus.Expired:
                            continue;
                    }

                    DateTime dt = DateTime.MaxValue;
                    // The value is DateTime.MaxValue formatted with the current culture, such as
                    // "12/31/9999 11:59:59 PM" under en-US. The column must accept a string.
                    row[DB_COLUMN_NEXT_RUN_DATE] = dt.ToString();
                }
                else
                {
                    // As in the other loops, this only marks the row; the caller's AcceptChanges
                    // removes it.
                    ds.Tables[0].Rows[i].Delete();
                }
            }

        }

        #region devicemodel data serializer

        /// <summary>
        /// Adds a string status column to the first recommendation table and fills it per row from
        /// the device-status map. Devices not in the map get the Spinner status, and rows whose
        /// first column is DBNull are marked deleted.
        /// </summary>
        private void UpdateRecommendationsWithValueLists(DataSet ds, Dictionary<Guid, string> deviceStatus)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper - UpdateRcommendationsWithValueLists");
            // DataColumnCollection.Add throws DuplicateNameException if the column already exists,
            // so this must run once per DataSet.
            ds.Tables[0].Columns.Add(DB_COLUMN_UI_ASSESSMENT_STATUS, typeof(string));

            /////////// the following is for providing title tags on the ip addresses ///////////////////////
            IDictionary<string, string> deviceStatusForIpAddrs = new Dictionary<string, string>(deviceStatus.Count);

            // The initial value is only a placeholder. TryGetValue overwrites statusStr on every
            // call and sets it to null when the device is not found.
            string statusStr = UIAssessmentStatus.Spinner.ToString();
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataRow row = ds.Tables[0].Rows[i];

                if (row.ItemArray[0] != System.DBNull.Value)
                {
                    Guid deviceGuid = (Guid)ds.Tables[0].Rows[i][DB_COLUMN_DEVICE_ID];
                    // The direct cast throws InvalidCastException on a DBNull IP address. The
                    // caller's general catch then logs it and returns the DataSet as it stands.
                    string ipAddr = (string)ds.Tables[0].Rows[i][DB_COLUMN_IP_ADDRESSS];

                    // A hit writes the device's mapped status, which may be an empty string if the
                    // device query held DBNull.
                    if (deviceStatus.TryGetValue(deviceGuid, out statusStr))
                    {
                        row[DB_COLUMN_UI_ASSESSMENT_STATUS] = statusStr;

                        // Each IP address is recorded once, on its first matching row, as the
                        // address followed by DB_STATUS_STR and the status. For example, one
                        // device with two recommendations adds one entry.
                        if (!deviceStatusForIpAddrs.ContainsKey(ipAddr))
                        {
                            deviceStatusForIpAddrs.Add(ipAddr, ipAddr + DB_STATUS_STR + statusStr.ToString());
                        }
                    }
                    else
                    {
                        // Devices missing from the map show the Spinner status rather than an
                        // empty cell.
                        row[DB_COLUMN_UI_ASSESSMENT_STATUS] = UIAssessmentStatus.Spinner.ToString();
                    }
                }
                else
                {
                    // Only the mark is set here; GetRecommendationDataSet's AcceptChanges removes
                    // these rows.
                    ds.Tables[0].Rows[i].Delete();
                }
            }
        }
        #endregion

        /// <summary>
        /// Converts a string into a list of strings split using multiple encodings.
        /// </summary>
        /// <param name="input">The string to convert.</param>
        /// <param name="separator">The encoding separators to split on.</param>
        /// <returns>Returns the list of strings after the string has been split.</returns>
        public List<string> GetListFromMultipleEncodings(string input, char[] separator)
        {
            List<string> list = new List<string>();
            // String.Split keeps empty entries, so "a,,b" split on ',' yields "a", "", "b". A null
            // or empty separator array splits on white space instead, and a null input throws
            // NullReferenceException.
            string[] listTokens = input.Split(separator);
            foreach (var item in listTokens)
            {
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Runs the device assessment log search for the filter. The expandedQuery flag is passed
        /// to the builder. The results come back in the default table.
        /// </summary>
        public DataSet GetDeviceAssessmentLog(DataObjects.QueryFilter q, bool expandedQuery)
        {
            DataSet ds = new DataSet();

            SqlConnection Connection = null;
            SqlDataAdapter sqlDataAdapter = null;
            try
            {
                Connection = new System.Data.SqlClient.SqlConnection(Common.DataConstants.DBConnectionString);

                sqlDataAdapter = CreateDeviceAssessmentLogSearchQuery(q, Connection, expandedQuery);

                // Fill opens and closes the connection as needed; the finally block still closes
                // it on error paths.
                sqlDataAdapter.Fill(ds);
                return ds;
            }
            catch (SqlException sqlex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(sqlex);
                // Unlike the other query methods, errors here go only to the service log, not the
                // Windows event log.
                string msg = "Error - sql error calling GetDeviceAssessmentLog() " + sqlex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                return ds;
            }
            catch (Exception ex)
            {
                string msg = "BizLogicMgrHelper.GetDeviceAssessmentLog  - unexpected Error: " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                return ds;
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }

            }
        }
        #endregion query methods

        #region helper functions
        /// <summary>
        /// Returns midnight of the given date. Hours, minutes, seconds and milliseconds are
        /// cleared, and Kind becomes Unspecified.
        /// </summary>
        private DateTime StartOfDay(DateTime date)
        {
            // Building from the year, month and day parts also drops the input's Kind, so a UTC
            // input comes back as Unspecified.
            DateTime startDateTime = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            return startDateTime;
        }

        private DateTime EndOfDay(DateTime date)
        {
            // The end is 23:59:00, not the last tick of the day. A time such as 23:59:30 on the
            // same date compares greater than this value.
            DateTime endDateTime = new DateTime(date.Year, date.Month, date.Day, 23, 59, 0);
            return endDateTime;

        }
        #endregion


        #region set device sets

        /// <summary>
        /// Gets the device IDs for the filter from SetUpDeviceListFromQueryFilterBase. It then
        /// replaces the filter's DeviceIDs with them, each keyed by its Guid with a DBNodeIdenity
        /// value.
        /// </summary>
        private void SetUpDeviceListFromQueryFilter(ref DataObjects.QueryFilter q, bool includeAllDevices, bool restrictMatches)
        {
            // The base call runs before the clear below, so it still sees the filter's current
            // DeviceIDs.
            IList<Guid> deviceIds = SetUpDeviceListFromQueryFilterBase(q, includeAllDevices, restrictMatches);

            // assign to query filter
            q.DeviceIDs.Clear();
            // Duplicate Guids from the base list are added once, because Dictionary.Add would
            // throw on a repeated key.
            foreach (Guid deviceId in deviceIds)
            {
                if (!q.DeviceIDs.ContainsKey(deviceId))
                {
                    q.DeviceIDs.Add(deviceId, new DBNodeIdenity(deviceId));
                }
            }
        }


        /// <summary>
        /// Replaces the filter's DeviceIDs. With includeAllDevices set, it uses every device row
        /// from the name and host lookup called with empty strings; otherwise it uses the devices
        /// of the group named by filter.GroupID.
        /// </summary>
        private void SetUpDeviceListFromQueryFilterForGroup(ref DataObjects.QueryFilter filter, bool includeAllDevices)
        {
            // if this flag is set, return all ip-range devices in database (that meet the other constraints)
            filter.DeviceIDs.Clear();
            if (includeAllDevices == true)
            {
                // If this lookup fails, it returns a DataSet with no tables, and Tables[0] throws.
                // The exception is then caught by the calling GetDeviceDataSetForGroup.
                DataSet ds = GetDeviceDataSet(string.Empty, string.Empty);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        var row = ds.Tables[0].Rows[i];

                        if (row.ItemArray[0] != System.DBNull.Value)
                        {
                            // The device Guid is taken from the first column by position, the same
                            // column that was just checked for DBNull.
                            Guid ID = (Guid)ds.Tables[0].Rows[i].ItemArray[0];
                            if (!filter.DeviceIDs.ContainsKey(ID))
                            {
                                filter.DeviceIDs.Add(ID, new DBNodeIdenity(ID));
                            }
                        }
                    }
                }
            }
            else
            {
                LSGroup lsGroup;
                LSGroup lsParentGroup;

                // If the group is not found, DeviceIDs stays empty after the clear above. The
                // parent group returned here is not used.
                if (BizLogicMgr.Instance.FindGroup(filter.GroupID, out lsGroup, out lsParentGroup))
                {
                    {
                        // Copies the group filter's own key/value pairs, so the entries keep that
                        // filter's identity objects instead of new ones.
                        foreach (var item in lsGroup.Filter.GetDeviceIDs())
                        {
                            if (!filter.DeviceIDs.ContainsKey(item.Key))
                            {
                                filter.DeviceIDs.Add(item.Key, item.Value);
                            }
                        }
                    }
                }
            }

            // The logged count is the size of the rebuilt DeviceIDs after duplicates were skipped.
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - SetUpDeviceListFromQueryFilterForGroup: # device guids found: " + filter.DeviceIDs.Count);
        }

        #endregion set device sets
    }
}

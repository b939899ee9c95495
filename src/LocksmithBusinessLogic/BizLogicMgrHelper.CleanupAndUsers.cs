using System;
using System.Data.SqlClient;
using Common;
using DataObjects;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.Data;

namespace LocksmithBusinessLogic
{
    public partial class BizLogicMgrHelper
    {
        private const string EVENT_LOG_SOURCE = "HP JetAdvantage Security Manager";

        /// <summary>
        /// Runs the test command against the database, returns true on success
        /// </summary>
        public bool TestDBConnection()
        {
            LocksmithLog.ServiceLogger.Debug(" - TestDBConnection ");
            bool isSuccess = ExecuteSQL(TEST_DB_COMMAND,DataConstants.DBConnectionString);
            LocksmithLog.ServiceLogger.Info(" - Done TestDBConnection ");
            return isSuccess;
        }

        /// <summary>
        /// Shrinks the current DB log file to prevent out of space errors on really small DB space installations
        /// using DBCC Shrinkdatabase ('HPIPSC', TRUNCATEONLY)
        /// </summary>
        public bool ShrinkDBLogFile()
        {
            LocksmithLog.ServiceLogger.Info(" - Shrinking DB ");
            bool isSuccess = ExecuteSQL(SHRINK_DB_COMMAND,DataConstants.DBConnectionString);
            LocksmithLog.ServiceLogger.Info(" - Done Shrinking DB ");
            return isSuccess;
        }

        /// <summary>
        /// Helper function to create queries with common where clauses to assist with DB queries
        /// </summary>
        /// <string name="q">Query filter object</string>
        /// <string name="includeAllDevices">Check to see if to include all devices or not</string>
        /// <string name="restrictMatches">Check to see if we want to restrict matches to bare minimum, if true and no matches found return an empty guid in list</string>
        private IList<Guid> SetUpDeviceListFromQueryFilterBase(QueryFilter q, bool includeAllDevices, bool restrictMatches)
        {
            Boolean deviceFound = false;
            // Both dictionaries are used as sets, with key and value always equal, so an id
            // appears once however many sources return it.
            IDictionary<Guid, Guid> devicesFoundInQuery = new Dictionary<Guid, Guid>();
            IDictionary<Guid, Guid> devicesMatchingQuery = new Dictionary<Guid, Guid>();
            IList<Guid> devicesMatchingQueryReturnValue = new List<Guid>();
           
            // Accounts for the case where user enter devicename only in query case insensitive
            if ((q.HasDeviceName() || q.HasDeviceHostName()))
            {
                deviceFound = true;
                DataSet dsDevice = GetDeviceDataSet(q.DeviceName,q.HostName);
                if (dsDevice.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsDevice.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = dsDevice.Tables[0].Rows[i];
                        // Rows whose first column is DBNull are skipped. The first column is read
                        // as the device id and cast straight to Guid.
                        if (dr.ItemArray[0] != System.DBNull.Value)
                        {
                            Guid deviceID = (Guid)dsDevice.Tables[0].Rows[i].ItemArray[0];
                            if (!devicesFoundInQuery.ContainsKey(deviceID))
                                devicesFoundInQuery.Add(deviceID, deviceID);
                        }
                    }
                }
            }
            // The group and id filters are ignored when includeAllDevices is set, because the full
            // device list below replaces them.
            if (!includeAllDevices && q.HasGroup())
            {
                foreach (Guid deviceID in GetDeviceListFromGroupFilter(q))
                {             
                    if (!devicesMatchingQuery.ContainsKey(deviceID))
                        devicesMatchingQuery.Add(deviceID, deviceID);
                }
            }
            if (!includeAllDevices && q.HasDeviceIDs())
            {
                foreach (KeyValuePair<Guid, DBNodeIdenity> f in q.DeviceIDs)
                { 
                    if (!devicesMatchingQuery.ContainsKey(f.Key))
                        devicesMatchingQuery.Add(f.Key, f.Key);
                }
            }
            
            // may need to revisit but could be a serious performance hit don't recommend putting a limit here
            // if really need the limit say 10000 records
            if (includeAllDevices)
            {
                // Empty name and host name fetch every device. No row limit is applied, so the
                // cost grows with the device table.
                DataSet dsDevice = GetDeviceDataSet(string.Empty, string.Empty);
                if (dsDevice.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsDevice.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = dsDevice.Tables[0].Rows[i];
                        if (dr.ItemArray[0] != System.DBNull.Value)
                        {
                            Guid deviceID = (Guid)dsDevice.Tables[0].Rows[i].ItemArray[0];
                            if (!devicesMatchingQuery.ContainsKey(deviceID))
                                devicesMatchingQuery.Add(deviceID, deviceID);
                        }
                    }
                }
                
            }

            // bomb out here if no match in restrict mode but only for certain cases  
            // all other case just let return an empty list   
            if (!includeAllDevices)
            {
                // Guid.Empty is added whenever a device filter is in force and restrictMatches is
                // set, whether or not real matches follow. A caller therefore never receives an
                // empty list in that mode. Guid.Empty matches no real device id.
                if (restrictMatches)
                    devicesMatchingQueryReturnValue.Add(Guid.Empty);
            }
            // When a name or host name was given, the result is the intersection of the name
            // matches and the filter list. If no group, id list or includeAllDevices supplies that
            // filter list, the filter list is empty and every name match is dropped. For example,
            // names matching A and B with a filter of B and C return only B.
            if (deviceFound)
            {
                // spin thorough the list of devices whose name match join them on the filtered list    
                foreach (KeyValuePair<Guid, Guid> device in devicesFoundInQuery)
                {
                    if (devicesMatchingQuery.ContainsKey(device.Key))
                        devicesMatchingQueryReturnValue.Add(device.Key);
                }
            }
            else
            {
                // add all from the device filter list
                foreach (KeyValuePair<Guid, Guid> device in devicesMatchingQuery)
                {
                        devicesMatchingQueryReturnValue.Add(device.Key);
                }
            }

            return devicesMatchingQueryReturnValue;
        }

        /// <summary>
        /// Helper function to setup up the common list from the query filter fields November 2014
        /// </summary>
        /// <string name="q">Query filter object</string>
        /// <string name="restrictMatches">Check to see if we want to restrict matches to bare minimum, if true and no matches found return an empty guid in list</string>
        /// <string name="queryType">Type of policy query to run</string>
        private void SetUpPolicyListFromQueryFilter(ref QueryFilter q, bool restrictMatches, PolicyQueryType queryType)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper - SetUpPolicyListFromQueryFilter");

            // make a list of policy IDs here       
            foreach (Guid policyID in SetUpPolicyListFromQueryFilterBase(q, restrictMatches, queryType))
            {
                q.PolicyIDs.Add(policyID);
            }
        }

        /// <summary>
        /// Helper function to setup up the common list from the query filter fields November 2014
        /// </summary>
        /// <string name="q">Query filter object</string>
        /// <string name="restrictMatches">Check to see if we want to restrict matches to bare minimum, if true and no matches found return an empty guid in list</string>
        /// <string name="queryType">Type of policy query to run</string>
        private IList<Guid> SetUpPolicyListFromQueryFilterBase(QueryFilter q, bool restrictMatches, PolicyQueryType queryType)
        {
            IList<Guid> policyIDListReturnValue = new List<Guid>();
            LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper - SetUpPolicyListFromQueryFilterBase");

            // make a list of policy IDs here
            if (q.HasPolicyName())
            {
                DataSet dsPolicies = GetPolicyDataSet(new QueryFilterPolicy(q), queryType);
                if (dsPolicies.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsPolicies.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = dsPolicies.Tables[0].Rows[i];
                        if (dr.ItemArray[0] != System.DBNull.Value)
                        {
                            Guid policyID = (Guid)dsPolicies.Tables[0].Rows[i].ItemArray[0];
                            policyIDListReturnValue.Add(policyID);
                        }
                    }
                }
                else
                {
                    // Guid.Empty stands in for "a name was given but matched nothing". This keeps
                    // the list non-empty, so it does not read as "no policy filter".
                    if (restrictMatches)
                        policyIDListReturnValue.Add(Guid.Empty);
                }
            }
            return policyIDListReturnValue;
        }

        /// <summary>
        /// Helper function to set up the unique assessment and policy ids from the query filter
        /// </summary>
        /// <string name="q">Query filter object</string>
        /// <string name="restrictMatches">Check to see if we want to restrict matches to bare minimum, if true and no matches found return an empty guid in list</string>
        public void SetUpAssessmentAndPolicyUniqueIDFromQueryFilter(ref QueryFilter q, bool restrictMatches)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper - SetUpAssessmentAndPolicyUniqueIDFromQueryFilter");

            // make a list of unique assessment an policy ids here
            if (q.OnlyIncludeCurrentRecommendations)
            {
                DataSet dsDeviceAssessmentLogUniqueIDFilter = GetDeviceAssessmentLogUniqueIDDataSet(q);
                if (dsDeviceAssessmentLogUniqueIDFilter.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsDeviceAssessmentLogUniqueIDFilter.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = dsDeviceAssessmentLogUniqueIDFilter.Tables[0].Rows[i];
                        if (dr.ItemArray[0] != System.DBNull.Value)
                        {
                            Guid policyAndAssessmentID = (Guid)dsDeviceAssessmentLogUniqueIDFilter.Tables[0].Rows[i].ItemArray[0];
                            // Ids are added only once, but ids already on the filter from earlier
                            // calls are kept. The list is cleared only on the branch below.
                            if (!q.AssessmentAndPolicyUniqueIDs.Contains(policyAndAssessmentID))
                                q.AssessmentAndPolicyUniqueIDs.Add(policyAndAssessmentID);
                        }
                    }
                }
                else
                {
                    // bomb out here if no match in restrict mode but only for certain cases  
                    // all other case just let return an empty list
                    if (restrictMatches)
                        q.AssessmentAndPolicyUniqueIDs.Add(Guid.Empty);
                    // In this branch the list is left as it was before the lookup, plus Guid.Empty
                    // in restrict mode.
                    return;
                }
            }
            else
            {
                // When current recommendations are not requested, any earlier unique ids are
                // discarded so they cannot narrow a later query.
                q.ClearAssessmentAndPolicyUniqueIDs();
            }
        }

        /// <summary>
        /// Executes a SQL command against the given database, returns true on success
        /// </summary>
        /// <string name="query">SQL command</string>
        /// <string name="dbconnection">Connection string</string>
        private bool ExecuteSQL(string query, string dbconnection)
        {
            // The result set is discarded. A successful Fill is the only outcome that matters.
            DataSet ds = new DataSet();
            SqlDataAdapter da = null;
            SqlConnection cn = null;
            try
            {
                cn = new SqlConnection(dbconnection);
                da = new SqlDataAdapter(query, cn);
                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                ds.DataSetName = "fun";
                da.Fill(ds, "fun");
                // This method returns true or throws; it never returns false. Callers checking the
                // bool only ever see true.
                return true;
            }
            catch (SqlException ex)
            {
                // Database-full and connection errors are rethrown as their own exception types
                // before the log line. Other SQL errors are logged and rethrown unchanged.
                CheckAndMaybeThrowDBConnectionOrFullException(ex);
                LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper.ExecuteSQL SQL Exception with cmd: " + query + "  to db: " + (cn != null ? cn.Database : string.Empty) + " error: " + ex.ToString());
                throw;
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper.ExecuteSQL unknown Exception with cmd: " + query + "  to db: " + (cn != null ? cn.Database : string.Empty) + " error: " + e.ToString());
                // Non-SQL failures are rewrapped in a plain Exception. The original type survives
                // only in the text, not as InnerException.
                throw new Exception(" SQL Exception using cmd: " + query + "  to db: " + (cn != null ? cn.Database : string.Empty) + " error: " + e.ToString());
            }
            finally
            {
                // Close runs even if the connection never opened. Fill opens and closes it itself
                // when it starts closed.
                if (cn != null)
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Removes the device changes marked for deletion
        /// </summary>
        public void RemoveMarkedForDeletionDeviceChanges()
        {
            DataSet ds = new DataSet();

            SqlConnection cn = null;
            SqlDataAdapter da = null;
            try
            {

                LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper.RemoveMarkedForDeletionDeviceChanges");

                // create empty query get all and if the state is of Deleted then destroy it
                QueryFilter q = new QueryFilter();

                cn = new SqlConnection(DataConstants.DBConnectionString);
                da = CreateDeviceChangeSearchQuery(q, cn, true);

                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                da.Fill(ds);

                LocksmithLog.ServiceLogger.Info(" - Done Removing marked for deletion device changes");

            }
            catch (SqlException ex)
            {
                // Database-full and connection errors escape from here. All other failures are
                // logged and absorbed, so a scheduled caller keeps running.
                CheckAndMaybeThrowDBConnectionOrFullException(ex);
                string eventLogMessage = "Error - Maybe a DB access issue - calling RemoveMarkedForDeletionDeviceChanges() " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(eventLogMessage);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, eventLogMessage, EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper - RemoveMarkedForDeletionDeviceChanges Unexpected Error: " + e.ToString());
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// new prevention mechanism to delete the cruft
        /// keep on running  
        /// </summary>
        public void RemoveMarkedForDeletionDevices()
        {
            DataSet ds = new DataSet();

            SqlConnection cn = null;
            SqlDataAdapter da = null;
            int totalDeleteRecordsCount = 0;
            try
            {

                LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper.RemoveMarkedForDeletionDevices");

                // create empty query get only the id where state is of Deleted(3) then 
                // loop through in batches of 10 thousand or something using transactions, when remaining records is 0 break

                cn = new SqlConnection(DataConstants.DBConnectionString);
                da = CreateDevicesDeleteSearchQuery(cn);

                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;

                do
                {
                    // Fill appends to any table already in the DataSet. Clearing first keeps the
                    // row count, the running total and the delete list limited to the current
                    // batch.
                    ds.Clear();
                    da.Fill(ds);
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper.RemoveMarkedForDeletionDevices - preparing to delete " + ds.Tables[0].Rows.Count + " records");
                    // Batches end when a fill returns fewer than 10000 rows. For example, 25000
                    // marked devices give fills of 10000, 10000 and 5000. With exactly 20000, a
                    // third fill returns 0 rows, and CascadeDeleteDevices does nothing with it.
                    totalDeleteRecordsCount += ds.Tables[0].Rows.Count;
                    // Each batch is committed in its own transaction before the next fill. The
                    // next fill must then no longer return the deleted ids, or the loop would see
                    // the same rows again.
                    CascadeDeleteDevices(ds);
                } while (ds.Tables[0].Rows.Count == 10000);

                LocksmithLog.ServiceLogger.Info("BizLogicMgrHelper.RemoveMarkedForDeletionDevices - Done deleting " + totalDeleteRecordsCount + " records");
            }
            catch (SqlException ex)
            {
                // Database-full and connection errors propagate from here. Other SQL errors are
                // logged and written to the event log, and the loop stops without rethrowing.
                CheckAndMaybeThrowDBConnectionOrFullException(ex);
                string eventLogMessage = "Error - Maybe a DB access issue - calling RemoveMarkedForDeletionDevices() " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(eventLogMessage);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, eventLogMessage, EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                // Non-SQL failures, including those rethrown from a rolled-back batch, are only
                // logged. Batches committed before the failure stay deleted.
                LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper - RemoveMarkedForDeletionDevices Unexpected Error: " + e.ToString());
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Use a transaction to remove marked for deleted items
        /// </summary>
        /// <string name="ds">Dataset to remove</string>
        private void CascadeDeleteDevices(DataSet ds)
        {
            // this for each connection since, user hard to predict that it is clean having one connection
            using (SqlConnection cn = new SqlConnection(DataConstants.DBConnectionString))
            {
                SqlTransaction trans;

                DataTable mytable = ds.Tables[0];

                // An empty batch never opens a connection or starts a transaction. The closing log
                // line still runs and reports 0.
                if (mytable.Rows.Count > 0)
                {
                    cn.Open();

                    // it is thread safe to have transactions declared on the same SQL Connection Object but aren't nested
                    // anb commit/rollback needs to be done in same transaction
                    LocksmithLog.ServiceLogger.Debug("CascadeDeleteDevicesTrans -  BeginTransaction");
                    trans = cn.BeginTransaction();

                    try
                    {
                        // All six deletes share one transaction, so a batch is removed from every
                        // table or from none. The link tables come before DeviceTable, and
                        // credentials are deleted last. Keep this sequence when adding tables.
                        DeleteDeviceRelatedRecords(cn, trans, mytable.Rows, "dalId", "DeviceAssessmentLogTable", "ID");
                        DeleteDeviceRelatedRecords(cn, trans, mytable.Rows, "dtcId", "DeviceToConnectionsTable", "KEY_ID");
                        DeleteDeviceRelatedRecords(cn, trans, mytable.Rows, "dTodnId", "DeviceToDeviceNodeIdenityTable", "ID");
                        DeleteDeviceRelatedRecords(cn, trans, mytable.Rows, "drefId", "DeviceReferenceTable", "ID");
                        DeleteDeviceRelatedRecords(cn, trans, mytable.Rows, "dId", "DeviceTable", "ID");
                        DeleteDeviceRelatedRecords(cn, trans, mytable.Rows, "credID", "CredentialsTable", "ID");

                        // Attempt to commit the transaction.
                        trans.Commit();
                        LocksmithLog.ServiceLogger.Debug("CascadeDeleteDevicesTrans -  transaction.Commit");
                    }
                    catch (SqlException)
                    {
                        trans.Rollback();
                        LocksmithLog.ServiceLogger.Debug("CascadeDeleteDevicesTrans -  transaction.Rollback");
                        throw;
                    }
                    catch (Exception)
                    {
                        trans.Rollback();
                        LocksmithLog.ServiceLogger.Debug("CascadeDeleteDevicesTrans -  transaction.Rollback ");
                        throw;
                    }
                    finally
                    {
                        cn.Close();
                    }
                }
            }
            // This counts the rows handed in, not the rows the deletes affected.
            LocksmithLog.ServiceLogger.Info("CascadeDeleteDevicesTrans - Done Removing Devices: " + ds.Tables[0].Rows.Count);
        }

        /// <summary>
        /// cascade delete for devices in device sub tables
        /// </summary>
        /// <string name="db: ">SQL Connection, trans</string>
        /// <string name="dataRowCollection">Database Row collection</string>
        private void DeleteDeviceRelatedRecords(SqlConnection db, SqlTransaction transaction, DataRowCollection dataRowCollection, string keyID, string tableID, string primaryKeyName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + tableID + " WHERE " + primaryKeyName + " IN (");
            bool firstOp = false;
            // Only cells holding a Guid are listed. DBNull and other values are skipped, so a row
            // whose related record is absent adds nothing for this table.
            for (int i = 0; i < dataRowCollection.Count; ++i)
            {
                if (dataRowCollection[i][keyID] is Guid)
                {
                    if (firstOp)
                        sb.Append(", ");
                    else
                        firstOp = true;
                    // Each id is written as a quoted literal. For example, two ids give "... WHERE
                    // ID IN ('id1', 'id2')".
                    sb.Append("'" + dataRowCollection[i][keyID].ToString() + "'");
                }
            }

            // If no Guid was found, no statement is sent at all. An empty "IN ()" list is not
            // valid SQL.
            if (firstOp)
            {
                sb.Append(")");
                ExecuteDelete(db, transaction, sb);
            }
        }

        /// <summary>
        /// Removes the recommendations marked for deletion in batches
        /// </summary>
        public void RemoveMarkedForDeletionRecommendations()
        {
            DataSet ds = new DataSet();
            SqlConnection cn = null;
            SqlDataAdapter da = null;
            int totalDeleteRecordsCount = 0;
            try
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper.RemoveMarkedForDeletionRecommendations");
                QueryFilter q = new QueryFilter();
                cn = new SqlConnection(DataConstants.DBConnectionString);
                da = CreateRecommendationSearchQuery(q, cn, RecommendationQueryType.GetMarkedForDeleteRecommendations, true);
                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                do
                {
                    ds.Clear();
                    da.Fill(ds);
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper.RemoveMarkedForDeletionRecommendations - preparing to delete " + ds.Tables[0].Rows.Count + " records");
                    totalDeleteRecordsCount += ds.Tables[0].Rows.Count;
                    CascadeDeleteRecommendations(ds);
                } while (ds.Tables[0].Rows.Count == 10000);
                LocksmithLog.ServiceLogger.Info("BizLogicMgrHelper.RemoveMarkedForDeletionRecommendations - Done deleting " + totalDeleteRecordsCount + " records");
            }
            catch (SqlException ex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(ex);
                string eventLogMessage = "Error - Maybe a DB access issue - calling RemoveMarkedForDeletionRecommendations() " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(eventLogMessage);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, eventLogMessage, EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper - RemoveMarkedForDeletionRecommendations Unexpected Error: " + e.ToString());
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                }
            }
        }

        public void RemoveUnusedRecommendations()
        {
            DataSet ds = new DataSet();
            SqlConnection cn = null;
            SqlDataAdapter da = null;
            int totalDeleteRecordsCount = 0;
            try
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper.RemoveUnusedRecommendations");
                QueryFilter q = new QueryFilter();
                // Only assessments from the last hour count as current. Recommendations outside
                // the ids found here are the ones the unused-recommendation query selects.
                q.StartTime = DateTime.Now.AddHours(-1);
                 // restrictMatches is false here, so finding no ids leaves the list empty instead
                 // of adding Guid.Empty. The check below depends on that.
                 SetUpAssessmentAndPolicyUniqueIDFromQueryFilter(ref q, false);
                // With no current ids there is nothing to compare against, so the purge is skipped
                // rather than run with an empty id list.
                if (!q.HasAssessmentAndPolicyUniqueIDs())
                {
                    LocksmithLog.ServiceLogger.Info("BizLogicMgrHelper.RemoveUnusedRecommendations - no Assessment & Unique PolicyIDs found - no valid recommendation yet, skipping");
                    return;
                }
                cn = new SqlConnection(DataConstants.DBConnectionString);
                da = CreateRecommendationSearchQuery(q, cn, RecommendationQueryType.GetUnusedRecommendations, true);
                da.SelectCommand.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                do
                {
                    ds.Clear();
                    da.Fill(ds);
                    LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper.RemoveUnusedRecommendations - preparing to delete " + ds.Tables[0].Rows.Count + " records");
                    totalDeleteRecordsCount += ds.Tables[0].Rows.Count;
                    CascadeDeleteRecommendations(ds);
                } while (ds.Tables[0].Rows.Count == 10000);
                LocksmithLog.ServiceLogger.Info("BizLogicMgrHelper.RemoveUnusedRecommendations - Done deleting " + totalDeleteRecordsCount + " records");
            }
            catch (SqlException ex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(ex);
                // This message names RemoveOldRecommendations, not this method. Search the event
                // log for that text.
                string eventLogMessage = "Error - Maybe a DB access issue - calling RemoveOldRecommendations() " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(eventLogMessage);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, eventLogMessage, EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper - RemoveUnusedRecommendations Unexpected Error: " + e.ToString());
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                }
            }
        }
        /// <summary>
        /// Use a transaction to remove marked for deleted items
        /// </summary>
        /// <string name="ds">Dataset to remove</string>
        private void CascadeDeleteRecommendations(DataSet ds)
        {
            // this for each connection since, user hard to predict that it is clean having one connection
            using (SqlConnection cn = new SqlConnection(DataConstants.DBConnectionString))
            {
                SqlTransaction trans;

                DataTable mytable = ds.Tables[0];

                if (mytable.Rows.Count > 0)
                {
                    cn.Open();

                    // it is thread safe to have transactions declared on the same SQL Connection Object but aren't nested
                    // anb commit/rollback needs to be done in same transaction
                    LocksmithLog.ServiceLogger.Debug("CascadeDeleteRecommendationsTrans -  BeginTransaction");
                    trans = cn.BeginTransaction();

                    try
                    {
                        // All nine deletes run in one transaction, so a batch is removed from
                        // every recommendation table or from none. Link tables are cleared before
                        // RecommendationTable, then reasons, actions and assessment values follow.
                        // Keep this order when extending the list.
                        DeleteRecommendationRelatedRecords(cn, trans, mytable.Rows, "rToratKEY_ID", "RecToRecommendationActionsTable", "KEY_ID");
                        DeleteRecommendationRelatedRecords(cn, trans, mytable.Rows, "rToretID", "RecToReasonsTable", "KEY_ID");
                        DeleteRecommendationRelatedRecords(cn, trans, mytable.Rows, "recID", "RecommendationTable", "ID");
                        DeleteRecommendationRelatedRecords(cn, trans, mytable.Rows, "rTorvID", "ReasonToReasonValuesTable", "ID");
                        DeleteRecommendationRelatedRecords(cn, trans, mytable.Rows, "rtID", "ReasonTable", "ID");
                        DeleteRecommendationRelatedRecords(cn, trans, mytable.Rows, "rvtID", "ReasonValueTable", "ID");
                        DeleteRecommendationRelatedRecords(cn, trans, mytable.Rows, "raTopID", "RecActionsToParametersTable", "ID");
                        DeleteRecommendationRelatedRecords(cn, trans, mytable.Rows, "ratID", "RecommendationActionTable", "ID");
                        DeleteRecommendationRelatedRecords(cn, trans, mytable.Rows, "avID", "AssessmentValueTable", "ID");

                        // Attempt to commit the transaction.
                        trans.Commit();
                        LocksmithLog.ServiceLogger.Debug("CascadeDeleteRecommendationsTrans -  transaction.Commit");
                    }
                    catch (SqlException)
                    {
                        trans.Rollback();
                        LocksmithLog.ServiceLogger.Debug("CascadeDeleteRecommendationsTrans -  transaction.Rollback");
                        throw;
                    }
                    catch (Exception)
                    {
                        trans.Rollback();
                        LocksmithLog.ServiceLogger.Debug("CascadeDeleteRecommendationsTrans -  transaction.Rollback " );
                        throw;
                    }
                    finally
                    {
                        cn.Close();
                    }
                }
            }
            LocksmithLog.ServiceLogger.Info("CascadeDeleteRecommendationsTrans - Done Removing Recommendations: " + ds.Tables[0].Rows.Count);
        }

        /// <summary>
        /// cascade delete for Recommendations in Recommendations related sub tables
        /// </summary>
        /// <string name="db: ">SQL Connection, trans</string>
        /// <string name="dataRowCollection">Database Row collection</string>
        private void DeleteRecommendationRelatedRecords(SqlConnection db, SqlTransaction transaction, DataRowCollection dataRowCollection, string keyID, string tableID, string primaryKeyName )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + tableID + " WHERE " + primaryKeyName + " IN (");
            bool firstOp = false;
            for (int i = 0; i < dataRowCollection.Count; ++i)
            {
                // Non-Guid cells, including DBNull, are left out. If a column has none, no delete
                // is issued for that table.
                if (dataRowCollection[i][keyID] is Guid)
                {
                    if (firstOp)
                        sb.Append(", ");
                    else
                        firstOp = true;
                    sb.Append("'" + dataRowCollection[i][keyID].ToString() + "'");
                }
            }

            if (firstOp)
            {
                sb.Append(")");
                ExecuteDelete(db, transaction, sb);
            }
        }

        /// <summary>
        /// cascade helper delete for Recommendations for each of the related sub tables
        /// </summary>
        /// <string name="db: ">SQL Connection</string>
        /// <string name="transaction">SQL Transaction</string>
        /// <string name="deleteSQL">delete SQL in a string builder form</string>
        private void ExecuteDelete(SqlConnection db, SqlTransaction transaction, StringBuilder deleteSQL)
        {
            using (SqlCommand command = new SqlCommand(deleteSQL.ToString(), db, transaction))
            {
                command.CommandTimeout = MAX_DB_COMMAND_TIMEOUT;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Helper function to create a where clause list
        /// </summary>
        /// <string name="list">list of guids to convert</string>
        private string CreateIdsListForWhereClause(IList<Guid> list)
        {
            // An empty list gives an empty string. Two ids give "'id1'" + COMMA_WITH_SPACES +
            // "'id2'".
            StringBuilder sb = new StringBuilder();
            int count = 0;
            foreach (Guid device in list)
            {
                if (count > 0)
                    sb.Append(COMMA_WITH_SPACES);
                sb.Append("'").Append(device.ToString()).Append("'");
                ++count;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the record count column of the first row in the dataset, 0 if none
        /// </summary>
        /// <string name="ds">Dataset holding the count</string>
        public int GetDataSetCount(DataSet ds)
        {
            int msgCount = 0;
            try
            {
                // The first row with a non-null first column supplies the count. The value comes
                // from the DB_COLUMN_NUM_RECORDS column, which need not be that first column.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = ds.Tables[0].Rows[i];
                    if (dr.ItemArray[0] != System.DBNull.Value)
                    {
                        msgCount = Convert.ToInt32(dr[DB_COLUMN_NUM_RECORDS]);
                        LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper -  GetDataSetCount returned: " + msgCount);
                        return msgCount;
                    }
                }
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgrHelper -  GetDataSetCount Exception - skipping returning 0 : " + e.ToString());
            }
            return msgCount;
        }

        /// <summary>
        /// Check and maybe throw known DB exception in case we database store space, or connection problems
        /// We Recommend this perform a restart to solve the problems
        /// </summary>
        /// <string name="LocksmithCore.ExceptionDatabaseFull">Custom thrown if exception</string>
        /// <string name="LocksmithCore.ExceptionDatabaseConnection">Custom thrown if exception</string>
        public void CheckAndMaybeThrowDBConnectionOrFullException(Exception e)
        {
            LocksmithLog.ServiceLogger.Debug("CheckAndMaybeThrowDBConnectionOrFullException: " + e.ToString());
            string innerexceptionMessage = String.Empty;
            // SqlException text sometimes wraps the real cause, so the inner message is searched
            // as well. If there is no inner exception, an empty string matches nothing.
            if (e.InnerException != null)
                innerexceptionMessage = e.InnerException.Message.ToString();
            string exceptionMessage = e.Message.ToString();
            // This matching relies on English server message text. Disk-space errors are tested
            // before connection errors, so a message matching both is reported as database full.
            if (exceptionMessage.Contains("Could not allocate space") || exceptionMessage.Contains("filegroup is full") || exceptionMessage.Contains("insufficient disk space") || innerexceptionMessage.Contains("insufficient disk space") || innerexceptionMessage.Contains("Could not allocate space") || innerexceptionMessage.Contains("filegroup is full"))
            {
                LocksmithLog.ServiceLogger.Error("DB Full error: " + e.Message);
                throw new LocksmithCore.ExceptionDatabaseFull(e.Message, e);
            }
            else if (exceptionMessage.Contains("error occurred while establishing a connection") || exceptionMessage.Contains("Cannot open database") || innerexceptionMessage.Contains("error occurred while establishing a connection") || innerexceptionMessage.Contains("Cannot open database"))
            {
                LocksmithLog.ServiceLogger.Error("DB connection error: " + e.Message);
                // If neither pattern matches, the method returns normally and the caller goes on
                // with its own handling.
                throw new LocksmithCore.ExceptionDatabaseConnection("DB connection error: " + e.Message, e);
            }
        }


        /// <summary>
        /// Get all Users
        /// </summary>
        public DataSet GetUsersDataSet()
        {
            DataSet ds = new DataSet();
            SqlConnection cn = null;
            SqlDataAdapter da = null;

            try
            {
                cn = new SqlConnection(DataConstants.DBConnectionString);
                da = GetUsersDataSetQuery(cn);
                // On any failure the caller gets the DataSet as built so far, usually with no
                // tables. Only database-full and connection errors throw.
                da.Fill(ds, "Users");
                ds.AcceptChanges();
                return ds;
            }
            catch (SqlException ex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(ex);
                string eventLogMessage = "Error - Maybe a DB access issue - calling GetUsersDataSet() " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(eventLogMessage);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, eventLogMessage, EventLogEntryType.Error);
                return ds;
            }
            catch (Exception e)
            {
                string strerr = "BizLogicMgrHelper.GetUsersDataSet() - unexpected error: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(strerr);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, strerr, EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                }
            }

        }

        /// <summary>
        /// Get a User ID
        /// </summary>
        /// <string name="userName">user Name</string>
        public Guid GetUserId(string userName)
        {
            Guid userId = Guid.Empty;
            DataSet ds = GetUsersDataSet();
            // GetUsersDataSet returns a table-less DataSet on failure, so the Tables check is what
            // stops an index error here.
            if (ds != null && ds.Tables.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = ds.Tables[0].Rows[i];
                    if (dr.ItemArray[0] != System.DBNull.Value)
                    {
                        string name = Convert.ToString(dr["Name"]);
                        // The name comparison ignores case, and the first matching row wins. A
                        // null userName throws once a row with a non-empty name is reached.
                        if (String.IsNullOrEmpty(name) || !name.ToUpper().Equals(userName.ToUpper()))
                        {
                            continue;
                        }
                        else
                        {
                            LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper -  GetUserID - found user!");
                            userId = (Guid)dr["ID"];
                            return userId;
                        }
                    }
                }
            }
            LocksmithLog.ServiceLogger.Debug("BizLogicMgrHelper -  GetUserID - user not found!");
            // Guid.Empty means "not found". GetUserPreferencesById treats that value as "no user"
            // and returns an empty DataSet.
            return userId;
        }

        /// <summary>
        /// Get all User Preference Information
        /// </summary>
        /// <string name="userID">user</string>
        public DataSet GetUserPreferencesById(Guid userId)
        {
            DataSet ds = new DataSet();
            SqlConnection cn = null;
            SqlDataAdapter da = null;

            try
            {
                // Empty ids return early with a DataSet holding no tables, so callers must check
                // Tables.Count before reading results.
                if (userId.Equals(Guid.Empty))
                {
                    string msg = "BizLogicMgrHelper.GetUserPreferencesById() - UserId is empty: ";
                    LocksmithLog.ServiceLogger.Debug(msg);
                    return ds;
                }
                cn = new SqlConnection(DataConstants.DBConnectionString);
                da = GetCurrentUserPreferenceQuery(userId, cn);
                da.Fill(ds, "UserPreferences");
                ds.AcceptChanges();
                return ds;
            }
            catch (SqlException ex)
            {
                CheckAndMaybeThrowDBConnectionOrFullException(ex);
                string eventLogMessage = "Error - Maybe a DB access issue - calling GetUserPreferencesById() " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(eventLogMessage);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, eventLogMessage, EventLogEntryType.Error);
                return ds;
            }
            catch (Exception e)
            {
                string strerr = "BizLogicMgrHelper.GetUserPreferencesById() - unexpected error: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(strerr);
                EventLog.WriteEntry(EVENT_LOG_SOURCE, strerr, EventLogEntryType.Error);
                return ds;
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                }
            }

        }

        /// <summary>
        /// Helper function to return our simple query to load up all the users 
        /// </summary>
        /// <string name="cn">Sql connection string</string>
        private SqlDataAdapter GetUsersDataSetQuery(SqlConnection cn)
        {
            SqlDataAdapter da = null;

            StringBuilder sbQuery = new StringBuilder();

            sbQuery.Append(QUERY_SEARCH_BASE_NOT_TOP);
            sbQuery.Append(QUERY_USER_TABLE_BASE);
            // Only users in the Existing state are loaded, so users marked for deletion cannot be
            // found by name.
            sbQuery.Append(QUERY_WHERE_CLAUSE_BASE).Append("state = " + Convert.ToInt32(Common.State.Existing).ToString());

            da = new SqlDataAdapter(sbQuery.ToString(), cn);
            return da;
        }

        /// <summary>
        /// Helper function to return our simple query to load up the current user preference
        /// </summary>
        /// <string name="userId">userId</string> 
        /// <string name="cn">Sql connection string</string>
        private SqlDataAdapter GetCurrentUserPreferenceQuery(Guid userId,  SqlConnection cn)
        {
            SqlDataAdapter da = null;

            StringBuilder sbQuery = new StringBuilder();

            sbQuery.Append(QUERY_SEARCH_BASE_NOT_TOP);
            sbQuery.Append(QUERY_USERPREFERENCE_TABLE_BASE);
            sbQuery.Append(QUERY_WHERE_CLAUSE_BASE).Append("state = " + Convert.ToInt32(Common.State.Existing).ToString());
            // This joins to the state condition above with AND, limiting the results to existing
            // preferences of this one user.
            sbQuery.Append(BizLogicMgrHelper.AND).Append("User_ref='" + userId + "'");

            da = new SqlDataAdapter(sbQuery.ToString(), cn);
            return da;
        }

        public partial class ReportingData
        {
            public string plName = string.Empty;
            public string featureUsageName = string.Empty;

            public ReportingData(string pName, string uName)
            {
                plName = pName;
                featureUsageName = uName;
            }

            /// <summary>
            /// This is a copy constructor taking both values from o's PLName and FeatureUsageName
            /// members.
            /// </summary>
            public ReportingData(BizLogicMgrHelper.ReportingData o)
            {
                plName = o.PLName;
                featureUsageName = o.FeatureUsageName;
            }
        }
    }
}

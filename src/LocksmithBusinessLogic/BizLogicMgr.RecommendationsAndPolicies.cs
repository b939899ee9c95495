/*
 * Queries recommendations and policy records and changes their state for the business-logic
 * manager. Recommendation lists come from GetRecommendationDataSet, which builds a SQL query that
 * selects recommendation IDs, filtered by device, assessment/policy unique ID and recommendation
 * state; each ID is then loaded again as a full data object. Cancelling a policy or clearing
 * devices marks recommendations for deletion, collects device-to-assessment pairs from the
 * assessment log, and passes them to UpdateStateAfterCancelAllRecommendations, which resets log
 * rows and device fields to not assessed. The policy methods load a PolicyDB by ID, take or check
 * its lock for a user name and lock ID, adjust metadata and save. Database connection and
 * database-full exceptions are rethrown, while many other failures are logged and turned into
 * null, false, an empty result or ExceptionNotFound.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;

using BusinessObjects;
using Common;
using DataObjects;
using LocksmithCore;
using PolicyFramework;

using System.Xml.Linq;
using System.Xml;

using System.Xml.XPath;




namespace LocksmithBusinessLogic
{
   /// <summary>
    /// This is the main entry point for the business logic
    /// 
    /// </summary>
    public sealed partial class BizLogicMgr
    {
        #region Client API Get Filtered Lists

        /// <summary>
        /// Get the recommendations
        /// </summary>
        public IList<RecommendationVO> GetRecommendationVOList(QueryFilterRecommendation filter)
        {
            // Stays empty and is returned as is when the filter names no devices, because
            // GetRecommendationDataSet then returns false without running a query.
            IList<RecommendationVO> recsOut = new List<RecommendationVO>();
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetRecommendationVOList");
            DataSet ds;
            if (this.GetRecommendationDataSet(filter, out ds))
            {
                // The query selects only the ID column, so each row gives just the key that the
                // next lines load.
                DataTable dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Guid dbID = (Guid)dt.Rows[i]["ID"];
                    // Each row costs a separate load. GetRecommendation returns null on
                    // ExceptionNotFound, for example when the row was removed between the query
                    // and the load, and such rows are skipped.
                    DataObjects.Recommendation recDB = this.GetRecommendation(dbID);

                    if (recDB != null)
                    {
                        // VOHelper converts the data object into the value object handed back to
                        // clients.
                        RecommendationVO vo = VOHelper.CreateRecommendationVO(recDB);
                        recsOut.Add(vo);
                    }
                }
            }

            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetRecommendationVOList - returning: " + recsOut.Count);

            return recsOut;
        }

        /// <summary>
        /// Get the recommendations
        /// </summary>
        public IList<Recommendation> GetRecommendationList(QueryFilterRecommendation filter)
        {
            // Follows the same query-then-load path as GetRecommendationVOList but returns the
            // data objects without converting them.
            IList<Recommendation> recsOut = new List<DataObjects.Recommendation>();
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetRecommendationList");
            DataSet ds;
            if (this.GetRecommendationDataSet(filter, out ds))
            {
                DataTable dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Guid dbID = (Guid)dt.Rows[i]["ID"];
                    DataObjects.Recommendation recDB = this.GetRecommendation(dbID);

                    if (recDB != null)
                    {
                        recsOut.Add(recDB);
                    }
                }
            }

            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetRecommendationList - returning: " + recsOut.Count);

            return recsOut;
        }

        /// <summary>
        /// Get's the all the recommendations - Filtered list
        /// </summary>
        public bool GetRecommendationDataSet(QueryFilterRecommendation filter, out DataSet ds)
        {

            // Only the ID is selected. The table name is prefixed with
            // DataConstants.QUERY_TABLE_PREFIX.
            string selectStr = " rec.ID as ID " +
                               "   from  " + DataConstants.QUERY_TABLE_PREFIX + ".RecommendationTable rec ";

            // Set first so that callers get null when the method returns false.
            ds = null;

            StringBuilder query = new StringBuilder("select ");
            query.Append(selectStr);

            // The WHERE keyword is written before it is known whether any condition follows. When
            // AddDevices adds nothing, the query text is dropped and never sent.
            query.Append(" where ");

            if (this.AddDevices(filter, query))
            {
                query.Append(" AND ");

                // The helper takes the filter by ref as the base QueryFilter type, so a local copy
                // of the reference is passed. If the helper replaces the object, only qf changes
                // and the caller's filter variable is left alone.
                QueryFilter qf = filter;                // This little hack is to preserve existing queries
                // Runs before AddAssessmentPolicyUniqueIDFilter, so whatever unique IDs the helper
                // sets on qf end up in the IN clause.
                this.helper.SetUpAssessmentAndPolicyUniqueIDFromQueryFilter(ref qf, true);
                this.AddAssessmentPolicyUniqueIDFilter(qf, query);

                StringBuilder subQuery = new StringBuilder();

                bool addedFilter;
                // The helper returns the recommendation-state condition in subQuery, using " AND "
                // as its joining text, and it is appended as the last part of the WHERE clause.
                this.helper.AddRecommendationStateFilter(false, filter, true, " AND ", out subQuery, out addedFilter);
                query.Append(subQuery.ToString());

                ds = new DataSet();

                // The using block disposes the connection. SqlDataAdapter.Fill opens a closed
                // connection itself and closes it again afterwards.
                using (SqlConnection conn = new SqlConnection(DataConstants.DBConnectionString))
                {
                    SqlDataAdapter sqla = null;
                    sqla = new SqlDataAdapter(query.ToString(), conn);
                    sqla.Fill(ds);
                }

                // Returns true whenever the query ran, even if the table has zero rows.
                return true;
            }

            LocksmithLog.ServiceLogger.Warn("BizLogicMgr - GetRecommendationDataSet no devices specified in filter");

            return false;  // nothing to return
        }

        /// <summary>
        /// Add device to restrict ids in final output
        /// The recommendation table keeps the actual device ref (not a replicant)
        /// </summary>
        private bool AddDevices(QueryFilter queryFilter, StringBuilder query)
        {
            // Example: device keys A and B produce "rec.deviceDBRef in ( 'A' , 'B' )". The first
            // flag keeps a separator from being written before the first item.
            if (queryFilter.HasDeviceIDs())
            {
                query.Append("  rec.deviceDBRef in ( ");

                bool first = true;
                // Only the dictionary keys are used. The DBNodeIdenity values are ignored here.
                foreach (KeyValuePair<Guid, DataObjects.DBNodeIdenity> kp in queryFilter.DeviceIDs)
                {
                    if (!first) { query.Append(" , "); }
                    query.Append("'").Append(kp.Key.ToString()).Append("'");
                    first = false;
                }

                query.Append(" ) ");
                // True tells GetRecommendationDataSet that the WHERE clause now has a condition,
                // so it may go on with " AND ".
                return true;
            }

            return false;
        }

        /// <summary>
        /// Add assessmentAndPolicyUniqueIDs to filter
        /// </summary>
        private void AddAssessmentPolicyUniqueIDFilter(QueryFilter queryFilter, StringBuilder query)
        {
            // Writes nothing when the filter has no unique IDs. Otherwise it produces, for
            // example, "rec.assessmentAndPolicyUniqueID in ( 'X' , 'Y' )" with each Guid quoted.
            if (queryFilter.HasAssessmentAndPolicyUniqueIDs())
            {
                query.Append("  rec.assessmentAndPolicyUniqueID in ( ");

                bool first = true;
                foreach (Guid uniqueID in queryFilter.AssessmentAndPolicyUniqueIDs)
                {
                    if (!first) { query.Append(" , "); }
                    query.Append("'").Append(uniqueID.ToString()).Append("'");
                    first = false;
                }

                query.Append(" ) ");
            }
        }


        // returns           header: DevCount  AssessCount	RecCount
        // empty IP Count columns - one per assessment.
        public DataSet GetAssessmentSummary(QueryFilter filter)
        {
            // Passes the filter straight to the helper and returns its DataSet unchanged.
            return this.helper.GetAssessmentSummary(filter);
        }

        //
        // if the policy used for an assessment was cancelled, then cancel the recommendations and assessments.
        //
        public void CancelPolicyRecommendations(PolicyDB policyDB)
        {
            // policyDB and its PolicyMetaDataVO must be non-null, since the name is read for this
            // log line before anything else runs.
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - CancelPolicyRecommendations: " + policyDB.PolicyMetaDataVO.Name);
            // Dictionaries eliminate duplicates
            Dictionary<Guid, Guid> deviceIDs = new Dictionary<Guid,Guid>();
            // The dictionaries are used as sets, with each key equal to its value, so a device or
            // assessment that appears in many log rows is recorded once.
            Dictionary<Guid, Guid> assessmentIDs = new Dictionary<Guid,Guid>();
            // Unlike the sets, each per-device list is not de-duplicated, so several log rows for
            // the same device and assessment add the same ID more than once.
            Dictionary<Guid, List<Guid>> deviceToAssessmentIDs = new Dictionary<Guid, List<Guid>>();
            List<Guid> assessmentIDList;
                
            // Keeps the devices in first-seen order with no repeats, because
            // UpdateStateAfterCancelAllRecommendations takes a List.
            List<Guid> deviceIDList = new List<Guid>();

            // Find all the devices that contain recommendations using this policy
            QueryFilterDeviceAssessmentLog queryFilter = new QueryFilterDeviceAssessmentLog();
            queryFilter.AddPolicyID(new PolicyReference(policyDB));
            DataSet ds = this.helper.GetDeviceAssessmentLog(queryFilter, true);  // pass in true to flag to cancel - suppresses warning for multiple policies
            // Only the first table of the log result is read.
            DataTable dt = ds.Tables[0];

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Guid dbID = (Guid)dt.Rows[i]["ID"];
                // The cells are cast directly to Guid, so a DBNull in the ID, device or assessment
                // column throws InvalidCastException and stops the cancel.
                Guid deviceID = (Guid)dt.Rows[i][DB_COLUMN_DEVICE_ID_DATE];
                Guid assessmentID = (Guid)dt.Rows[i][DB_COLUMN_ASSESSMENT_ID_DATE];

                if (!deviceIDs.ContainsKey(deviceID))
                {
                    deviceIDs.Add(deviceID, deviceID);
                    deviceIDList.Add(deviceID);
                }

                if (!assessmentIDs.ContainsKey(assessmentID))
                {
                    assessmentIDs.Add(assessmentID, assessmentID);
                }

                if (deviceToAssessmentIDs.TryGetValue(deviceID, out assessmentIDList))
                {
                    assessmentIDList.Add(assessmentID);
                }
                else
                {
                    List<Guid> assessmentIDs2 = new List<Guid>();
                    assessmentIDs2.Add(assessmentID);
                    deviceToAssessmentIDs.Add(deviceID, assessmentIDs2);
                }
            }

            QueryFilterRecommendation queryFilterRecs = new DataObjects.QueryFilterRecommendation();
            // The collected assessment IDs become the filter's AssessmentAndPolicyUniqueIDs. The
            // Contains check keeps that list unique, and the dictionary keys are already distinct.
            foreach (KeyValuePair<Guid, Guid> kp in assessmentIDs)
            {
                if (!queryFilterRecs.AssessmentAndPolicyUniqueIDs.Contains(kp.Key))
                {
                    queryFilterRecs.AssessmentAndPolicyUniqueIDs.Add(kp.Key);
                    // kp.Value equals kp.Key, so this logs the same ID being added to the filter.
                    LocksmithLog.ServiceLogger.Debug("  - Removing Recommendations with assessment ID: " + kp.Value.ToString());
                }
            }
            // Update the recommendations - because we checked all devices we can do a delete here
            this.helper.SetRecommendationsMarkForDeletion(queryFilterRecs, true);

            // The false argument means the Not_Connectable status is not applied. The last true
            // makes each device's recommendation count be recalculated rather than set to zero.
            this.UpdateStateAfterCancelAllRecommendations(deviceIDList, deviceToAssessmentIDs, false, Common.ConnectivityStatus.Not_Connectable, true);
        }
        /// <summary>
        /// From product portfolio requirements
        /// 
        /// 4.1.7.3 Clear Results
        ///   - Device context menu
        ///       If the device knows it’s not connectable then force that state directly to ‘Not Responding” and ‘Not Connectable.
        ///         if the device has answer set results, clear the results.
        ///         remove assessment recommendations and the historical log so the 675 link goes away
        /// </summary>
        public void ClearAllDeviceRecommendations(List<System.Guid> guidListDeviceIds)
        {
            // guidListDeviceIds must be non-null, since its Count is read here before the empty
            // check.
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.ClearAllDeviceRecommendations # devices: " + guidListDeviceIds.Count);

            // Find all the devices that contain recommendations - assessment log table stores device IDs
            QueryFilterRecommendation queryFilter = new QueryFilterRecommendation();

            Dictionary<Guid, List<Guid>> deviceToAssessmentIDs = new Dictionary<Guid, List<Guid>>();
            List<Guid> assessmentIDList;

            // An empty list returns before any recommendations are marked or any log rows are
            // read.
            if (guidListDeviceIds.Count == 0)
            {
                return;
            }
            else
            {
                foreach (Guid deviceID in guidListDeviceIds)
                {
                    queryFilter.AddDeviceID(deviceID);
                }
            }

            // This call passes false where CancelPolicyRecommendations passes true.
            this.helper.SetRecommendationsMarkForDeletion(queryFilter, false);

            // Update the assessment log then remove it from the device
            DataSet ds2 = this.helper.GetDeviceAssessmentLog(queryFilter, true);  // pass in true to flag to cancel - suppresses warning for multiple policies

            // The same device-based recommendation filter is reused as the log query, so the log
            // rows are chosen by the cleared device IDs.
            for (int i2 = 0; i2 < ds2.Tables[0].Rows.Count; i2++)
            {
                DataRow dr = ds2.Tables[0].Rows[i2];
                // Rows whose first column is DBNull are skipped. Only that column is checked
                // before the device and assessment columns are cast to Guid.
                if (dr.ItemArray[0] != DBNull.Value)
                {
                    Guid deviceID = (Guid)ds2.Tables[0].Rows[i2][DB_COLUMN_DEVICE_ID_DATE];
                    Guid assessmentID = (Guid)ds2.Tables[0].Rows[i2][DB_COLUMN_ASSESSMENT_ID_DATE];

                    if (deviceToAssessmentIDs.TryGetValue(deviceID, out assessmentIDList))
                    {
                        assessmentIDList.Add(assessmentID);
                    }
                    else
                    {
                        List<Guid> assessmentIDs2 = new List<Guid>();
                        assessmentIDs2.Add(assessmentID);
                        deviceToAssessmentIDs.Add(deviceID, assessmentIDs2);
                    }
                }
            }

            // Now update devices to not assessed and not connected
            this.UpdateStateAfterCancelAllRecommendations(guidListDeviceIds, deviceToAssessmentIDs, false, Common.ConnectivityStatus.Not_Connectable, false);
            // Only the device IDs the caller passed are reset. Log pairs for other devices are
            // skipped inside UpdateStateAfterCancelAllRecommendations.
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - ClearAllDeviceRecommendations Done ");
        }

        /// <summary>
        /// Resets devices to the not-assessed state. Duplicate or unknown device IDs are skipped
        /// while loading. Database connection and database-full errors are rethrown; any other
        /// load error is logged and that device is skipped.
        /// </summary>
        private void UpdateStateAfterCancelAllRecommendations(List<System.Guid> deviceIDs, Dictionary<Guid, List<Guid>> deviceToAssessmentIDs, bool setDeviceConnectivityStatus, Common.ConnectivityStatus connectivityStatus, bool recalculateRecommendationCount)
        {
            // Works in three passes: load each device once, reset its assessment log rows, then
            // reset and save each loaded device.
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr.UpdateStateAfterCancelAllRecommendations - # devices: " + deviceIDs.Count);
            // Keyed by device ID, so a device listed twice is loaded and saved only once. It also
            // limits the log pass to devices that loaded.
            Dictionary<Guid, Device> deviceDBs= new Dictionary<Guid, Device>();
            DeviceAssessmentSummary dAS = new DeviceAssessmentSummary();
            // Every log row rewritten below gets these two NOT_ASSESSED values, whatever it held
            // before.
            SeverityType severityType = SeverityType.NOT_ASSESSED;
            RecommendationAssessmentStatus status = RecommendationAssessmentStatus.NOT_ASSESSED;

            foreach (Guid devID in deviceIDs)
            {
                try
                {
                    // A null result is skipped, and so is a device whose ID is already in the
                    // dictionary.
                    Device deviceDB = (DataObjects.Device)DataObjects.BaseDataObjects.Get(devID, typeof(DataObjects.Device));
                    if ((deviceDB != null) && (!deviceDBs.ContainsKey(deviceDB.ID)))
                    {
                        deviceDBs.Add(deviceDB.ID, deviceDB);
                        LocksmithLog.ServiceLogger.Debug("  -    Devices to update status: " + deviceDB.IPAddress + " " + deviceDB.ID.ToString());
                    }

                }
                catch (ExceptionDatabaseConnection) { throw; }
                catch (ExceptionDatabaseFull) { throw; }
                catch (Exception ex)
                {
                    // The device is left out of deviceDBs, so none of its log rows or fields are
                    // reset.
                    LocksmithLog.ServiceLogger.Warn("BizLogicMgr.UpdateStateAfterCancelAllRecommendations - Error getting device skipping: " + devID.ToString() + " " + ex.ToString());
                    continue;
                }
            }

            // update assessment log table
            foreach (KeyValuePair<Guid, List<Guid>> kvp in deviceToAssessmentIDs)
            {
                Device deviceDB2;

                // Log entries for devices that are not in deviceDBs, because they were not listed
                // or failed to load, are skipped.
                if (deviceDBs.TryGetValue(kvp.Key, out deviceDB2))
                {
                    foreach (Guid asessmentID in kvp.Value)
                    {
                        // Called once per list entry, so an assessment ID that appears twice in a
                        // device's list updates the same log row twice.
                        dAS.UpdateDeviceAssessmentLogInDB(deviceDB2.ID, asessmentID, deviceDB2.IPAddress, severityType, status);
                    }
                }
            }
            // now update the device(s) as not assessed
            foreach (KeyValuePair<Guid, Device> kvpDevice in deviceDBs)
            {
                LocksmithLog.ServiceLogger.Debug("  -  Updating device status: " + kvpDevice.Value.IPAddress + " " + kvpDevice.Value.ID.ToString());

                // CancelPolicyRecommendations asks for a recount because other policies'
                // recommendations may remain. ClearAllDeviceRecommendations asks for a zero count.
                if (recalculateRecommendationCount)
                {
                    dAS.UpdateRecommendationCountForDevice(kvpDevice.Value);
                }
                else
                {
                    kvpDevice.Value.NumberRecommendations = 0;  // this resets this in memory if no recs
                }

                // When this branch runs, the device is saved here and again at the end of the
                // loop.
                if (setDeviceConnectivityStatus)
                {
                    kvpDevice.Value.ConnectivityStatus = connectivityStatus;
                    kvpDevice.Value.Save();
                }

                // Runs after NumberRecommendations has been recalculated or zeroed on the
                // in-memory device.
                dAS.UpdateRecommendationAssessmentStatusForDevice(kvpDevice.Value);

                // Clears the last-assessment details and certificate request state. The single
                // Save below writes these changes together with the count.
                kvpDevice.Value.LastAssessed = DateTime.MaxValue;
                kvpDevice.Value.LastAssessedPolicyName = string.Empty;
                kvpDevice.Value.LastAssessedPolicyId = Guid.Empty;
                kvpDevice.Value.CaRequestId = 0;
                kvpDevice.Value.CertifcateApprovalPending = false;
                kvpDevice.Value.Save();
            }
        }

        #endregion

        /// <summary>
        /// Get the recommendation from the database
        /// </summary>
        public DataObjects.Recommendation GetRecommendation(Guid dbID)
        {
            DataObjects.Recommendation recommendationDB;

            try
            {
                // BaseDataObjects.Get loads by ID and type, and the result is cast to
                // Recommendation.
                recommendationDB = (DataObjects.Recommendation)DataObjects.BaseDataObjects.Get(dbID, typeof(DataObjects.Recommendation));
            }
            catch (ExceptionDatabaseConnection) { throw; }
            catch (ExceptionDatabaseFull) { throw; }
            catch (ExceptionNotFound)
            {
                // Only a not-found error becomes null. Connection and database-full errors are
                // rethrown, and any other exception passes through uncaught.
                return null;
            }

            return recommendationDB;
        }

        /// <summary>
        /// Gets the policy and grabs a lock
        /// </summary>
        public BusinessObjects.PolicyVO GetPolicyUI(Guid dbID, bool checkLock, bool lockPolicy, string userName, string userWCFID, out Common.State pState, out Common.PolicyState policyState)
        {
            // Always passes true for checkDeletedStatus, so a deleted or marked-for-deletion
            // policy is never returned to the UI and ExceptionNotFound is raised instead.
            return this.GetPolicy(dbID, checkLock, lockPolicy, true, userName, userWCFID, out pState, out policyState);
        }

        /// <summary>
        /// Gets the policy and grabs a lock
        /// </summary>
        public BusinessObjects.PolicyVO GetPolicy(Guid dbID, bool checkLock, bool lockPolicy, bool checkDeletedStatus, string userName, string userWCFID, out Common.State pState, out Common.PolicyState policyState)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetPolicy: " + dbID.ToString() + " lockPolicy: " + lockPolicy.ToString() + " checkLock: " + checkLock.ToString() +
                                            " checkActiveStatus: " + checkDeletedStatus.ToString() + " user: " + userName + " userWCFID: " + userWCFID);
            try
            {
                PolicyDB pDB = null;

                // Any failure from here on, including a null pDB, reaches the general catch below
                // and comes out as ExceptionNotFound.
                pDB = (PolicyDB)DataObjects.BaseDataObjects.Get(dbID, typeof(PolicyDB));

                // Rewrites the stored XML through UpdateSSL30Validity before returning it. The
                // change is made only on the loaded object; this method does not save it.
                if (!string.IsNullOrEmpty(pDB.PolicyVO.PolicyXML))
                    pDB.PolicyVO.PolicyXML = UpdateSSL30Validity(pDB.PolicyVO.PolicyXML);

                pState = pDB.State;
                policyState = pDB.PolicyMetaDataVO.PolicyState;

                // Check if the policy was deleted
                if (checkDeletedStatus && (pDB.State == Common.State.MarkedForDeletion || pDB.State == Common.State.Deleted))
                {
                    LocksmithLog.ServiceLogger.Warn("BizLogicMgr.GetPolicy policy was deleted, throwing NotFound error: " + pDB.Name);
                    // This exception is an Exception, so the general catch below also catches it
                    // and throws a new ExceptionNotFound with the generic "Get Policy failed"
                    // message.
                    throw new ExceptionNotFound("Policy was deleted");
                }

                // Stamps the database ID and DBVersion onto the metadata, so the returned value
                // object carries the version it was read at.
                pDB.PolicyVO = this.GetPolicyVO(pDB.PolicyVO, pDB.ID, pDB.DBVersion);

                // Lock the policy up - so no changes can be made while in a policy editor
                if (lockPolicy)
                {
                    // If lockPolicy is true but checkLock is false, IsReadOnly is left as loaded
                    // and no lock is attempted.
                    if (checkLock)
                    {
                        // A false result means the lock is held by someone else, so the caller
                        // gets a read-only view instead of an error.
                        if (pDB.Lock(false, userName, userWCFID))
                        {
                            pDB.PolicyVO.PolicyMetaDataVO.IsReadOnly = false;
                        }
                        else
                        {
                            pDB.PolicyVO.PolicyMetaDataVO.IsReadOnly = true;  // Could not lock - so view only
                        }
                    }
                }
                else
                {
                    // If Policy is used then mark as view as is always view only
                    pDB.PolicyVO.PolicyMetaDataVO.IsReadOnly = true;
                }

                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetPolicy returning: " + pDB.Name);

                // Returns the PolicyVO held by pDB, with the ID, version and read-only flag set
                // above.
                return pDB.PolicyVO;
            }
            catch (ExceptionDatabaseConnection) { throw; }
            catch (ExceptionDatabaseFull) { throw; }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.GetPolicy unexpected error: " + ex.ToString());
                // The caller sees only the policy ID. The original exception is kept only in the
                // error log.
                throw new ExceptionNotFound("Get Policy failed guid: " + dbID.ToString());
            }
        }

        /// <summary>
        /// Finds the first PolicyLabel whose Name is PLEwsSsl30 and sets its Valid child to "true"
        /// when it reads "false". XDocument.Parse throws on malformed XML, and in GetPolicy that
        /// becomes ExceptionNotFound.
        /// </summary>
        private string UpdateSSL30Validity(string policyXml)
        {
            XNamespace policyNamespace = "http://www.vendor.example/schemas/imaging/con/policy/1.0/";
            XNamespace commonNameSpace = "http://www.vendor.example/schemas/imaging/con/lscommon/1.0/";
            XDocument policyDoc = null;
            // The XPath expressions use the prefixes policy and lscommon, so both must be
            // registered on this manager for the queries to resolve.
            var namespaceManager = new XmlNamespaceManager(new NameTable());
            namespaceManager.AddNamespace("policy", "http://www.vendor.example/schemas/imaging/con/policy/1.0/");
            namespaceManager.AddNamespace("lscommon", "http://www.vendor.example/schemas/imaging/con/lscommon/1.0/");


            policyDoc = XDocument.Parse(policyXml);
            // XPathSelectElement returns only the first match, or null when no label has that
            // name.
            var element =
            policyDoc.XPathSelectElement("//policy:Policy/policy:PolicyLabels/policy:PolicyLabel[policy:Name='PLEwsSsl30']", namespaceManager);


            if (element != null)
            {
                var childEle = element.XPathSelectElement("policy:Valid", namespaceManager);
                // ToLower makes "False" or "FALSE" match too. Any other value, or a missing Valid
                // element, is left unchanged.
                if (childEle != null && childEle.Value.ToLower() == "false")
                {
                    childEle.Value = "true";
                }
            }

            // The document is serialized again even when nothing changed. XDocument.ToString
            // leaves out any XML declaration.
            return policyDoc.ToString();
        }

        /// <summary>
        /// Changes and returns the same instance it was given. It does not make a copy.
        /// </summary>
        private BusinessObjects.PolicyVO GetPolicyVO(BusinessObjects.PolicyVO pVO, Guid policyID, long policyDBVersion)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetPolicyVO");

            if (pVO == null)
            {
                throw new ArgumentNullException("BizLogicMgr - GetPolicyVO(...) passed in a null policyVO");
            }

            // ID and DBVersion come from the database object rather than from the stored XML.
            pVO.PolicyMetaDataVO.ID = policyID;
            pVO.PolicyMetaDataVO.DBVersion = policyDBVersion;

            return pVO;
        }


        /// <summary>
        /// Updates the last date the policy was viewed
        /// </summary>
        public void UpdatePolicyLastUsedTime(BusinessObjects.PolicyVO policyVO)
        {
            try
            {
                // Only update last save date if greater than  1 hour
                if ((policyVO.PolicyMetaDataVO.LastUsed.Equals(DateTime.MaxValue)) ||
                    (policyVO.PolicyMetaDataVO.LastUsed.Year == 9999) ||
                    (DateTime.Now.CompareTo(policyVO.PolicyMetaDataVO.LastUpdated.AddHours(1)) > 0))
                {
                    string msg = "BizLogicMgr - UpdatePolicyLastUsedTime for policy: " + policyVO.PolicyMetaDataVO.Name;
                    LocksmithLog.ServiceLogger.Debug(msg);

                    policyVO.PolicyMetaDataVO.LastUsed = DateTime.Now;
                    // updateLastUsedDate is true and validation and the lock check are off, so
                    // SavePolicy stamps LastUsed again and saves without taking a lock.
                    this.SavePolicy(policyVO, string.Empty, string.Empty, false, true, false, false, false);
                }
            }
            catch (ExceptionDatabaseConnection) { throw; }
            catch (ExceptionDatabaseFull) { throw; }
            catch (Exception) { }  // eat - non fatal
        }

        /// <summary>
        /// Try to get the policy for hdap (Discovery) Assessments
        /// </summary>
        public bool TryGetPolicyForHdapProcessing(Device device, out PolicyFramework.Policy policy)
        {
            // Stays null on every false return except the invalid-or-inactive case, where the
            // built policy is left in the out parameter.
            policy = null;

            Guid policyID = Guid.Empty;
            try
            {
                // If device was assessed by DA - then get the DA policy
                if (device.HasLastAssessedPolicyId())
                {
                    // The policy the device was last assessed with takes priority over the
                    // server's active Hdap policy.
                    policyID = device.LastAssessedPolicyId;
                }
                else   // For new discoveries - just get the current device initiated policy
                {
                    if (!(this.ServerConfig.ActiveHdapPolicyID.Equals(Guid.Empty)))
                    {
                        policyID = this.ServerConfig.ActiveHdapPolicyID; ;
                    }
                }

                // When neither source gives an ID, the code falls through to the error log and
                // returns false.
                if (policyID.Equals(Guid.Empty).Equals(false))
                {
                    policy = null;
                    BusinessObjects.PolicyVO pVO;
                    // Deleted policies throw ExceptionNotFound here, which the catch below turns
                    // into a false return.
                    pVO = this.GetPolicy(policyID, false, false, true, string.Empty, string.Empty, out Common.State cState, out Common.PolicyState ps);
                    policy = new PolicyFramework.Policy(pVO);
                    // if Valid and active - implicit check for creds and license
                    if ((null != policy) && ps == Common.PolicyState.VALID_POLICY && cState == Common.State.Active)
                    {
                        // Succeeds only for a policy whose state is VALID_POLICY and whose record
                        // state is Active.
                        LocksmithLog.ServiceLogger.Debug("BizLogicMgr - TryGetPolicyForDeviceInitiatedAssessments - returning policy: " + policy.PolicyName);
                        return true;
                    }

                    LocksmithLog.ServiceLogger.Error("BizLogicMgr - TryGetPolicyForDeviceInitiatedAssessments - No policy for NAP processing");
                    return false;
                }

                LocksmithLog.ServiceLogger.Error("BizLogicMgr - TryGetPolicyForDeviceInitiatedAssessments - No policy for NAP processing");
            }
            catch (ExceptionDatabaseConnection) { throw; }
            catch (ExceptionDatabaseFull) { throw; }
            catch (ExceptionNotFound ex)
            {
                // Logs the server's active Hdap policy ID even when the device's last-assessed
                // policy ID was the one looked up.
                string msg = "No policy found for Hdap (discovery) processing - TryGetPolicyForDeviceInitiatedAssessments " + this.ServerConfig.ActiveHdapPolicyID.ToString() + " " + ex.ToString();
                LocksmithLog.ServiceLogger.Error(msg);

            }

            return false;
        }


        /// <summary>
        /// Create a new policy
        /// </summary>
        public BusinessObjects.PolicyVO CreatePolicy(string nameIn, string policySetId, bool setToValidState, string userName, string userWCFID)
        {
            string msg = "BizLogicMgr CreatePolicy name: " + nameIn;
            LocksmithLog.ServiceLogger.Debug(msg);

            // Passes 0 and Guid.Empty, where the save paths pass 1 and the policy's own ID.
            if (this.HasDuplicatePolicyName(nameIn, 0, Guid.Empty))
            {
                throw new ExceptionDuplicateName("Error - Duplicate Policy name: " + nameIn);
            }

            // Create the policy value object
            BusinessObjects.PolicyVO pVO = new PolicyVO();

            // The name is cut only after the duplicate check, so an 85-character name is checked
            // as given and stored as its first 80 characters.
            if (nameIn.Length > 80)
                nameIn = nameIn.Substring(0, 80);

            pVO.PolicyMetaDataVO.Name = nameIn;
            pVO.PolicyMetaDataVO.State = State.Active;
            pVO.PolicyMetaDataVO.LastUpdated = DateTime.Now;
            // DateTime.MaxValue marks the policy as never used, which makes
            // UpdatePolicyLastUsedTime's first condition true.
            pVO.PolicyMetaDataVO.LastUsed = DateTime.MaxValue;
            pVO.PolicyMetaDataVO.ServerRefVO = DataObjects.VOHelper.CreateServerReferenceVO(new ServerReference(this.ServerConfig.Server));
            pVO.PolicyMetaDataVO.PolicySetId = policySetId;
            // The creating user and lock ID are recorded as the lock holder from the start.
            pVO.PolicyMetaDataVO.DateLocked = System.DateTime.Now;
            pVO.PolicyMetaDataVO.LockedBy = userName;
            pVO.PolicyMetaDataVO.LockedID = userWCFID;

            // A policy created as valid gets VALID_POLICY; any other new policy starts as
            // NEW_POLICY.
            if (setToValidState)
            {
                pVO.PolicyMetaDataVO.PolicyState = Common.PolicyState.VALID_POLICY;
            }
            else
            {
                pVO.PolicyMetaDataVO.PolicyState = Common.PolicyState.NEW_POLICY;
            }

            DataObjects.PolicyDB pDB = new DataObjects.PolicyDB(pVO);
            // Save(true) is used here, while the other save paths call Save(false).
            pDB.Save(true);
            // The ID and DBVersion are copied back after the save, since the save assigns the ID
            // and increments the version.
            pDB.PolicyVO.PolicyMetaDataVO.ID = pDB.ID;
            pDB.PolicyVO.PolicyMetaDataVO.DBVersion = pDB.DBVersion;    // We increment the DB version in the save so we have to get that back per CAB 

            LocksmithLog.ServiceLogger.Debug("BizLogicMgr CreatePolicy name: " + nameIn + " returning ");

            return pDB.PolicyVO;
        }

        /// <summary>
        /// If policy still stands in pending state - we can delete all assessment and recommendations
        /// while still using the same policy
        /// </summary>
        public void DeletePendingPolicyAssociatedData(Guid id)
        {
            string msg = "BizLogicMgr.DeletePendingPolicyAssociatedData id: " + id.ToString();
            LocksmithLog.ServiceLogger.Debug(msg);

            PolicyDB pDB ;
            try
            {
                // Any load failure other than connection or database-full errors is logged, and
                // the method returns without deleting anything.
                pDB= (PolicyDB)BaseDataObjects.Get(id, typeof(PolicyDB));
            }
            catch (ExceptionDatabaseConnection) { throw; }
            catch (ExceptionDatabaseFull) { throw; }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.DeletePendingPolicyAssociatedData - cannot find the policy, skipping: " + id.ToString() + " " + ex.ToString());
                return;
            }

            // cancel the policy
            this.CancelPolicyRecommendations(pDB);

            // remove policy references in the assessment log
            this.DeleteAssessmentLogForPolicyInDB(id);

            //Delete the policy
            pDB.PolicyMetaDataVO.State = Common.State.MarkedForDeletion;
            // Runs only after the recommendations are cancelled and the log rows removed. Both the
            // metadata state and the object state are set before the save.
            pDB.State = Common.State.MarkedForDeletion;
            pDB.Save(false);
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - Done DeletePendingPolicyAssociatedData ");
        }

        /// <summary>
        /// Mark a policy for deletion.
        /// </summary>
        public void MarkPolicyForDeletion(Guid id, string userName, string userWCFID)
        {
            string msg = "BizLogicMgr MarkPolicyForDeletion id: " + id.ToString();
            LocksmithLog.ServiceLogger.Debug(msg);

            string policyName = String.Empty;

            PolicyDB pDB;
            try
            {
                pDB = (DataObjects.PolicyDB)DataObjects.BaseDataObjects.Get(id, typeof(DataObjects.PolicyDB));
                // The name is captured before CreateDeletedName renames the policy, so task
                // removal below uses the original name.
                policyName = pDB.Name;

            }
            catch (ExceptionDatabaseConnection) { throw; }
            catch (ExceptionDatabaseFull) { throw; }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgr MarkPolicyForDeletion - cannot find the policy, skipping: " + id.ToString() + " " + ex.ToString());
                return;
            }

            // Will throw exception if cannot lock
            if (!pDB.Lock(false, userName, userWCFID))
            {
                // A lock held by another user stops the deletion, and the exception reports who
                // holds it.
                throw new ExceptionObjectLocked("Cannot delete a policy you cannot lock.  Locked by: " + pDB.PolicyMetaDataVO.LockedBy);
            }

            // Mark the policy for deletion
            pDB.PolicyMetaDataVO.State = State.Deleted;
            // Uses State.Deleted, while DeletePendingPolicyAssociatedData uses MarkedForDeletion.
            pDB.State = State.Deleted;
            DataObjectsHelper  dh = new DataObjectsHelper();
            // The new name is built by DataObjectsHelper.CreateDeletedName from the current name,
            // with 80 as the limit passed in.
            pDB.PolicyMetaDataVO.Name = dh.CreateDeletedName(pDB.PolicyMetaDataVO.Name, 80);
            pDB.ReleaseLock(userName, userWCFID);

            // Runs after the lock is released, and is then followed by queuing a DELETE_POLICY
            // background task.
            RemoveTaskAssociatedWithDeletedPolicy(id, policyName);
            CreateBackgroundTask(TaskJob.DELETE_POLICY);
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - Done MarkPolicyForDeletion ");
        }


        /// <summary>
        /// Save the policy metadata - bail out if we can't get the lock
        /// </summary>
        public PolicyMetaDataVO SavePolicyMetaData(BusinessObjects.PolicyMetaDataVO policyMetaDataVO,
                                                   string userName, string userWCFID)
        {
            string msg = "BizLogicMgr SavePolicyMetaData name: " + policyMetaDataVO.Name;
            LocksmithLog.ServiceLogger.Debug(msg);

            // Checks the new name against other policies, passing 1 and the policy's own ID.
            if (this.HasDuplicatePolicyName(policyMetaDataVO.Name, 1, policyMetaDataVO.ID))
            {
                throw new ExceptionDuplicateName("Error - Duplicate Policy name: " + policyMetaDataVO.Name);
            }

            PolicyDB pDB;
            try
            {
                pDB = (PolicyDB)BaseDataObjects.Get(policyMetaDataVO.ID, typeof(PolicyDB));
            }
            catch (ExceptionDatabaseConnection) { throw; }
            catch (ExceptionDatabaseFull) { throw; }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgr SavePolicyMetaData - cannot find the policy, skipping: " + policyMetaDataVO.ID.ToString() + " " + ex.ToString());
                // A policy that cannot be loaded yields an empty PolicyMetaDataVO rather than an
                // exception.
                return new PolicyMetaDataVO(); ;
            }

            // Will throw exception if cannot lock
            if (!pDB.Lock(false, userName, userWCFID))
            {
                throw new ExceptionObjectLocked("Cannot save a policy metadata you cannot lock.  Locked by: " + pDB.PolicyMetaDataVO.LockedBy);
            }

            // The incoming metadata replaces the stored metadata as a whole, including its ID,
            // state and lock fields, and only LastUpdated is then overwritten.
            pDB.PolicyMetaDataVO = policyMetaDataVO;
            pDB.PolicyMetaDataVO.LastUpdated = DateTime.Now;

            // Releases the lock taken above using the same user name and lock ID.
            pDB.ReleaseLock(userName, userWCFID);

            LocksmithLog.ServiceLogger.Debug("BizLogicMgr SavePolicyMetaData returning");

            return pDB.PolicyMetaDataVO;
        }


        /// <summary>
        /// Save a policy - bail out if we can't get the lock
        /// </summary>
        public BusinessObjects.PolicyMetaDataVO SavePolicy(BusinessObjects.PolicyVO policyVOIn,
                                                           string userName, string userWCFID, bool updateLastSavedDate, bool updateLastUsedDate, bool doValidationChecks, bool okToFederate, bool checkLock)
        {
            string msg = "BizLogicMgr SavePolicy name: " + policyVOIn.PolicyMetaDataVO.Name + " : " + updateLastSavedDate.ToString() + " " + doValidationChecks.ToString() + " user: " + userName + " lockID: " + userWCFID;
            LocksmithLog.ServiceLogger.Debug(msg);

            // The duplicate-name check runs only when doValidationChecks is true.
            if (doValidationChecks && this.HasDuplicatePolicyName(policyVOIn.PolicyMetaDataVO.Name, 1, policyVOIn.PolicyMetaDataVO.ID))
            {
                throw new ExceptionDuplicateName("Error - Duplicate Policy name: " + policyVOIn.PolicyMetaDataVO.Name);
            }

            // Not wrapped in a try, so any error from loading the policy goes straight to the
            // caller.
            PolicyDB pDB = (PolicyDB)BaseDataObjects.Get(policyVOIn.PolicyMetaDataVO.ID, typeof(PolicyDB));
            // The incoming value object replaces the stored one before the lock check. If locking
            // fails, the exception is thrown before any save.
            pDB.PolicyVO = policyVOIn;

            // Check lock
            if (checkLock && !pDB.Lock(false, userName, userWCFID))
            {
                // Only checked when checkLock is true. UpdatePolicyLastUsedTime passes false and
                // saves without locking.
                throw new ExceptionObjectLocked("Cannot save a policy you cannot lock.  Locked by: " + pDB.PolicyMetaDataVO.LockedBy);
            }

            // Update the times - save and use
            if (updateLastSavedDate)
            {
                // LastUpdated and LastUsed are set independently, so a call may stamp either, both
                // or neither.
                pDB.PolicyMetaDataVO.LastUpdated = DateTime.Now;
            }

            if (updateLastUsedDate)
            {
                pDB.PolicyMetaDataVO.LastUsed = DateTime.Now;
            }

            // Cancel out the current active hdap policy flag if the policy is invalid
            if (doValidationChecks && pDB.PolicyMetaDataVO.PolicyState != Common.PolicyState.VALID_POLICY)
            {
                // Only an invalid policy that is also the server's active Hdap policy is blocked.
                // The active setting is cleared and ExceptionValidation is thrown before Save, so
                // the policy is not saved; other invalid policies are saved.
                if (pDB.ID.Equals(this.serverConfig.ActiveHdapPolicyID))
                {
                    this.serverConfig.SetActivePolicy(Guid.Empty);
                    msg = "BizLogicMgr - SavePolicy - Warning, cannot save an invalid policy: " + policyVOIn.PolicyMetaDataVO.Name + " :that is also the Hdap (discovery) active policy - removing Hdap active flag";
                    LocksmithLog.ServiceLogger.Debug(msg);
                    throw new ExceptionValidation(msg);
                }
            }

            // save - version is incremented
            pDB.Save(false);

            msg = "BizLogicMgr SavePolicy name: " + policyVOIn.PolicyMetaDataVO.Name + " returning ";
            LocksmithLog.ServiceLogger.Debug(msg);

            // Returns the metadata as it stands after the save.
            return pDB.PolicyMetaDataVO;
        }      
    }
}

/*
 * Tracks the highest protection-level severity and recommendation state found for one device
 * during an assessment, and writes them to that device's assessment log. It also recomputes a
 * device's overall MaxAssessmentStatus and recommendation count from the database. GetDeviceStatus
 * asks the assessment-log stored procedure for every log row of the device and takes the maxima of
 * the rows. CalculateDeviceMaxAssessmentStatus then maps those maxima to one status. The Update…
 * methods change objects in memory; the database is written only through the Save calls and
 * UpdateDeviceAssessmentLogInDB.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Common;
using DataObjects;
using LocksmithCore;
using LocksmithBusinessLogic.Properties;
using PolicyFramework;


namespace LocksmithBusinessLogic
{
    public class DeviceAssessmentSummary
    {
        // db consts
        private const string DB_COLUMN_DEVICE_REF = "DeviceDBRef";
        /// <summary>
        /// Columns of the dataset returned by the stored procedure;
        /// CalculateMaxPLSeverityAndRecommendationStatusForAssessment reads rows by these names.
        /// </summary>
        private const string DB_COLUMN_MAX_PL_SEVERITY = "MaxPLSeverity";
        private const string DB_COLUMN_MAX_REC_SEVERITY = "MaxRecommendationStatus";
        private BizLogicMgrHelper helper = new BizLogicMgrHelper();

        /// <summary>
        /// Running maximum, starting at none; it only rises through
        /// UpdateToHighestAssessedPLSeverityLevel and is written out by UpdateAndSaveAssessmentLog.
        /// </summary>
        private SeverityType highestAssessedPLSeverityLevel;
        /// <summary>
        /// Starts at informational, so states ordered below it can never raise it through
        /// UpdateToHighestAssessedRecommendationState.
        /// </summary>
        public RecommendationAssessmentStatus HighestAssessedRecommendationState { get; set; }

        public DeviceAssessmentSummary()
        {
            HighestAssessedRecommendationState = RecommendationAssessmentStatus.informational;
            highestAssessedPLSeverityLevel = SeverityType.none;
            helper = new BizLogicMgrHelper();
        }

        /// <summary>
        /// Compares the enum values by their underlying numbers and keeps the larger one; lower or
        /// equal inputs are ignored.
        /// </summary>
        public void UpdateToHighestAssessedPLSeverityLevel(SeverityType highestAssessedPLSeverityLevel_in)
        {
            if (highestAssessedPLSeverityLevel_in > highestAssessedPLSeverityLevel)
            {
                highestAssessedPLSeverityLevel = highestAssessedPLSeverityLevel_in;
            }
        }

        /// <summary>
        /// Same running maximum as above, for recommendation states. For example, if the current
        /// state is informational and highSeverity is passed, the state becomes highSeverity;
        /// passing informational afterwards leaves it unchanged.
        /// </summary>
        public void UpdateToHighestAssessedRecommendationState(RecommendationAssessmentStatus recommendationState)
        {
            if (recommendationState > HighestAssessedRecommendationState)
            {
                HighestAssessedRecommendationState = recommendationState;
            }
        }

        // saves the updated values to deviceAssessmentLog
        public void UpdateAndSaveAssessmentLog(Device device, Guid assessmentAndPolicyUniqueID, Policy policy)
        {
            // Loads the existing log for this policy, device and server, or gets a new unsaved
            // one, and then overwrites its severity fields with the accumulated maxima.
            DeviceAssessmentLog assessmentLog = GetDeviceAssessmentLog(new PolicyReference(policy), new DeviceReference(device), new ServerReference(BizLogicMgr.Instance.ServerConfig.Server)); 
            assessmentLog.HighestAssessedPLSeverityLevel = highestAssessedPLSeverityLevel;
            assessmentLog.HighestAssessedRecommendationState = HighestAssessedRecommendationState;
            assessmentLog.AssessmentAndPolicyUniqueID = assessmentAndPolicyUniqueID; // only used to distinguish within db iteration
            // Records which of the device's connections was active for this assessment.
            assessmentLog.DeviceRef.ConnectionRef = device.ActiveConnectionRef;
            assessmentLog.PolicyRef.PolicyName = policy.PolicyName;
            // Uses local time, not UTC.
            assessmentLog.Date = DateTime.Now;
            assessmentLog.Save();
            string msg = "AssessmentEngine.SingleDeviceAssessment- Updated deviceAssessmentLog for: " + device.ConnectionInfoString() + " highest recommendation state: " + assessmentLog.HighestAssessedRecommendationState.ToString() + 
                " highest plSeverity: " + assessmentLog.HighestAssessedPLSeverityLevel.ToString() + " : " + assessmentAndPolicyUniqueID.ToString();
            LocksmithLog.ServiceLogger.Debug(msg);
        }

        public void UpdateRecommendationAssessmentStatusForDevice(Device device)
        {
            LocksmithLog.ServiceLogger.Debug("AssessmentEngine.UpdateRecommendationAssessmentStatusForDevice: " + device.ConnectionInfoString() + " wasAssessedBefore: " + device.WasSuccessfullyAssessed());
            MaxAssessmentStatus maxAssessmentStatus;
            // don't reset a device's status to an unknown when status can not be determined for a unsuccessfully assessed device 
            if (GetDeviceStatus(device, device.WasSuccessfullyAssessed(), out maxAssessmentStatus))
            {
                // When GetDeviceStatus returns true but the status is Unknown, the previous
                // MaxAssessmentStatus is kept; this method does not save the device.
                if (maxAssessmentStatus != MaxAssessmentStatus.Unknown)
                {
                    device.MaxAssessmentStatus = maxAssessmentStatus;
                    LocksmithLog.ServiceLogger.Debug("AssessmentEngine.UpdateRecommendationAssessmentStatusForDevice: set device status: " + maxAssessmentStatus.ToString() + " for: " + device.ConnectionInfoString());
                }
            }
        }

        public void UpdateRecommendationCountForDevice(Device device)
        {
            LocksmithLog.ServiceLogger.Debug("AssessmentEngine.UpdateRecommendationCountForDevice: " + device.ConnectionInfoString());
            QueryFilterRecommendation queryFilter = new QueryFilterRecommendation();
            queryFilter.AddDeviceID(device.ID);
            // Counts recommendations in every state, not only open ones.
            queryFilter.RecommendationStateFilter = RecommendationStateFilter.recommendationState_all;            
            DataSet dataSet;
            if (BizLogicMgr.Instance.GetRecommendationDataSet(queryFilter, out dataSet))
            {
                // The count is the number of rows in the first table. A failed query sets the
                // count to zero instead of keeping the old value.
                DataTable recommendationDataTable = dataSet.Tables[0];
                device.NumberRecommendations = recommendationDataTable.Rows.Count;
            }
            else
            {
                device.NumberRecommendations = 0; 
            }
            LocksmithLog.ServiceLogger.Debug("AssessmentEngine.UpdateRecommendationCountForDevice: " + device.ConnectionInfoString() + " to: " + device.NumberRecommendations);
         }
                
        /// <summary>
        /// Looks the log up by device, assessment ID and IP address. It writes only when either
        /// value differs, so a matching log costs no Save.
        /// </summary>
        public void UpdateDeviceAssessmentLogInDB(Guid deviceId, Guid uniqueAssessmentID, string ipAddress, SeverityType plSeverity, RecommendationAssessmentStatus recommendationAssessmentStatus)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - UpdateDeviceAssessmentLogInDB device: " + ipAddress + " assessmentID: " + uniqueAssessmentID.ToString() + " to pl: " + plSeverity.ToString()
                + " recStatus: " + recommendationAssessmentStatus.ToString());
            DBSession db = null;
            try
            {
                db = new DBSession();
                DeviceAssessmentLog deviceAssessmentLog = (DeviceAssessmentLog)db.GetDeviceAssessmentLog(deviceId, uniqueAssessmentID, ipAddress);
                // The early return still passes through the finally block, so the session is
                // closed.
                if (deviceAssessmentLog == null)
                {
                    LocksmithLog.ServiceLogger.Error("BizLogicMgr - UpdateDeviceAssessmentLogInDB device - did not find in DB");
                    return;
                }
                if (deviceAssessmentLog.HighestAssessedRecommendationState != recommendationAssessmentStatus || deviceAssessmentLog.HighestAssessedPLSeverityLevel != plSeverity)
                {
                    deviceAssessmentLog.HighestAssessedRecommendationState = recommendationAssessmentStatus;
                    deviceAssessmentLog.HighestAssessedPLSeverityLevel = plSeverity;
                    deviceAssessmentLog.Save();
                }
            }
            finally
            {
                // db stays null if the DBSession constructor throws, so CloseSession is only
                // called on a session that was created.
                if (db != null)
                {
                    db.CloseSession();
                }
            }
        }

        public void UpdateDevicesStatusAfterAssessmentAndSave(Device device, Guid assessmentID)
        {
            LocksmithLog.ServiceLogger.Debug("AssessmentEngine.UpdateDevicesStatusAfterAssessmentAndSave: ");
            if (device == null)
            {
                LocksmithLog.ServiceLogger.Error("AssessmentEngine.UpdateDevicesStatusAfterAssessmentAndSave Error - null device - skipping");
                return;
            }
            // The count is set before the status. Both change only the in-memory device, and the
            // single Save below stores both.
            UpdateRecommendationCountForDevice(device);
            UpdateRecommendationAssessmentStatusForDevice(device); // might not have been assessed..
            device.Save();
        }

        // ===================== helpers
        private DeviceAssessmentLog GetDeviceAssessmentLog(PolicyReference policyRef_in, DeviceReference deviceRef_in, ServerReference serverRef_in)
        {
            DeviceAssessmentLog returnVal;
            try
            {
                // The new instance is used only to reach its DB accessor; the result of the lookup
                // is what gets returned.
                DeviceAssessmentLog deviceAssessmentLog = new DeviceAssessmentLog();
                returnVal = (DeviceAssessmentLog)deviceAssessmentLog.DB.GetDeviceAssessmentLog(policyRef_in, deviceRef_in, serverRef_in);
                if (returnVal == null)
                {
                    LocksmithLog.ServiceLogger.Debug("AssessmentEngine.GetDeviceAssessmentLog: not found, returning new one for device: " + deviceRef_in.ConnectionInfoString() + " policy: " + policyRef_in.PolicyName);
                    // A log that is not found is returned new and unsaved, keyed by the same
                    // references; the caller must call Save on it.
                    return new DeviceAssessmentLog(deviceRef_in, policyRef_in, serverRef_in);
                }
            }
            catch (ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception e)
            {
                string msg = "AssessmentEngine.Error Getting DeviceAssessmentLog entry: Reason: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                throw new BLException(msg);
            }
            return returnVal;
        }

        #region CalculateMaxPLSeverityAndRecommendationForStatusDeviceAssessment
        /// <summary>
        /// Returns false when the calculation reports no usable data or fails with an error other
        /// than connection or database-full; maxAssessmentStatus is then Unknown.
        /// </summary>
        private bool GetDeviceStatus(Device device, bool wasSuccessfullyAssessedBefore, out MaxAssessmentStatus maxAssessmentStatus)
        {
            LocksmithLog.ServiceLogger.Debug("AssessmentEngine.GetDeviceStatus: " + device.ID + " " + device.ConnectionInfoString() + " LastAssessedPolicyName: " + device.LastAssessedPolicyName +
                " policyID:  " + device.LastAssessedPolicyId.ToString() + "  LastAssessed: " + device.LastAssessed.ToString());

            SeverityType plSeverity = SeverityType.none;
            RecommendationAssessmentStatus recommendationAssessmentStatus = RecommendationAssessmentStatus.informational;
            maxAssessmentStatus = MaxAssessmentStatus.Unknown;

            try
            {
                if (CalculateMaxPLSeverityAndRecommendationStatusForAssessment(
                        Guid.Empty, // don't use valid uniqueassessmentID since we always query audit log!!!
                        device, 
                        wasSuccessfullyAssessedBefore,
                        out plSeverity, 
                        out recommendationAssessmentStatus))
                {
                    // Connectivity is passed along, but the mapping uses only the two severities.
                    maxAssessmentStatus = CalculateDeviceMaxAssessmentStatus(plSeverity, recommendationAssessmentStatus, device.HasGoodConnectivity());
                    return true;
                }
                return false;
            }
            catch (ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception e)
            {
                string msg = "AssessmentEngine.GetDeviceAssessmentStatusForDevice error: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                return false;
            }
        }

        // status
        private MaxAssessmentStatus CalculateDeviceMaxAssessmentStatus(SeverityType plSeverity, RecommendationAssessmentStatus recommendationAssessmentStatus, bool hasGoodConnectivity)
        {
            LocksmithLog.ServiceLogger.Debug("AssessmentEngine.CalculateDeviceStatus pl:: " + plSeverity.ToString() + " device: " + recommendationAssessmentStatus.ToString());
            switch (recommendationAssessmentStatus)
            {
                case RecommendationAssessmentStatus.notAssessed:
                    return MaxAssessmentStatus.NotAssessed;
                // informational is the starting value when no rows are found, so a device with no
                // findings maps to Secure regardless of plSeverity.
                case RecommendationAssessmentStatus.informational:
                    return MaxAssessmentStatus.Secure;
                case RecommendationAssessmentStatus.none:
                    LocksmithLog.ServiceLogger.Error("AssessmentEngine.CalculateDeviceMaxAssessmentStatus - Invalid RecommendationAssessmentStatus = none");
                    return MaxAssessmentStatus.Unknown;
                default:
                    break;
            }
            switch (plSeverity)
            {
                case SeverityType.high:
                    return MaxAssessmentStatus.HighSeverity;
                case SeverityType.medium:
                    return MaxAssessmentStatus.MediumSeverity;
                case SeverityType.low:
                    return MaxAssessmentStatus.LowSeverity;
                default:
                    LocksmithLog.ServiceLogger.Error("AssessmentEngine.CalculateDeviceMaxAssessmentStatus - Invalid plSeverity: " + plSeverity.ToString());
                    return MaxAssessmentStatus.Unknown;
            }
        }

        /// <summary>
        /// Returns false when no log rows match a device never successfully assessed; otherwise an
        /// empty query leaves the starting values none and informational, which map to Secure.
        /// </summary>
        private bool CalculateMaxPLSeverityAndRecommendationStatusForAssessment(Guid uniqueAssessmentID, Device device, bool wasSuccessfullyAssessedBefore, out SeverityType plSeverity, out RecommendationAssessmentStatus recommendationAssessmentStatus)
        {
            LocksmithLog.ServiceLogger.Debug("AssessmentEngine.CalculateMaxPLSeverityAndDeviceStatusForAssessment device: " + device.ConnectionInfoString() + " assessmentID: " + uniqueAssessmentID.ToString());
            QueryFilterDeviceAssessmentLog queryFilterDevAssessmentLog = new QueryFilterDeviceAssessmentLog();
            SeverityType MaxPLSeverity = SeverityType.none;
            RecommendationAssessmentStatus MaxRecommendationAssessmentStatus = RecommendationAssessmentStatus.informational;

            queryFilterDevAssessmentLog.AddDevice(device.ID);
            // An empty GUID adds no assessment filter, so the query covers every log row for the
            // device.
            if (!uniqueAssessmentID.Equals(Guid.Empty))
            {
                queryFilterDevAssessmentLog.AssessmentAndPolicyUniqueIDs.Add(uniqueAssessmentID);
            }

            SeverityType rowPLSeverity;
            RecommendationAssessmentStatus rowRecommendationAssessmentStatus;
            Guid rowDeviceID;
            bool foundRow = false;
            DataSet dataset = CalculateMaxPLSeverityAndDeviceStatus(queryFilterDevAssessmentLog);
            LocksmithLog.ServiceLogger.Debug("AssessmentEngine.CalculateMaxPLSeverityAndDeviceStatusForAssessment Dataset rows #: " + dataset.Tables[0].Rows.Count);
            for (int i = 0; i < dataset.Tables[0].Rows.Count; i++)
            {
                DataRow row = dataset.Tables[0].Rows[i];
                // Check that the row returned by the stored procedure is NOT null
                if (row.ItemArray[0] != DBNull.Value)
                {
                    rowDeviceID = (Guid)row[DB_COLUMN_DEVICE_REF];
                    // Rows for other devices are ignored even though the filter already names this
                    // device; only matching rows set foundRow.
                    if (rowDeviceID.Equals(device.ID))
                    {
                        foundRow = true;
                        rowPLSeverity = (SeverityType)Convert.ToInt32(row[DB_COLUMN_MAX_PL_SEVERITY]);
                        rowRecommendationAssessmentStatus = (RecommendationAssessmentStatus)Convert.ToInt32(row[DB_COLUMN_MAX_REC_SEVERITY]);
                        // Each column is maximised on its own, so the result can combine values
                        // from different rows. For example, rows (pl low, rec highSeverity) and
                        // (pl high, rec informational) give pl high and highSeverity.
                        if (rowPLSeverity > MaxPLSeverity)
                        {
                            MaxPLSeverity = rowPLSeverity;
                        }
                        if (rowRecommendationAssessmentStatus > MaxRecommendationAssessmentStatus)
                        {
                            MaxRecommendationAssessmentStatus = rowRecommendationAssessmentStatus;
                        }
                    }
                }
            }
            plSeverity = MaxPLSeverity;
            recommendationAssessmentStatus = MaxRecommendationAssessmentStatus;
            LocksmithLog.ServiceLogger.Debug("AssessmentEngine.CalculateMaxPLSeverityAndDeviceStatusForAssessment for device: " + device.ConnectionInfoString() +
                " returning: PLSeverity: " + plSeverity.ToString() + " deviceAssessmentStatus: " + recommendationAssessmentStatus.ToString());
            // True if any matching row was read, or if the device was assessed successfully before
            // even with no rows.
            return foundRow || wasSuccessfullyAssessedBefore;
        }

        /// <summary>Stored Procedure
        ///     <para>Use to query the database for the MaxPLSeverity and the 
        ///     MaxRecommendatinAssessmentStatus and the DeviceRef and the AssessmentAndPolicyUniqueID</para>
        /// </summary>
        /// <returns>DataSet</returns>
        /// <exception cref="System.Data.SqlClient.SqlException">If an error occurs.</exception>
        public DataSet CalculateMaxPLSeverityAndDeviceStatus(QueryFilterDeviceAssessmentLog q)
        {
            LocksmithLog.ServiceLogger.Debug("AssessmentEngine.CalculateMaxPLSeverityAndDeviceStatus (DataSet)");
            DataSet dataset = new DataSet();
            SqlConnection conn = null;
            SqlDataAdapter da = null;

            try
            {
                conn = new SqlConnection(DataConstants.DBConnectionString);
                da = helper.CreateMaxPLSeverityAndDeviceStatusQuery(q, conn);
                da.Fill(dataset);
                LocksmithLog.ServiceLogger.Debug("CalculateMaxPLSeverityAndDeviceStatus - Returning dataset");
                return dataset;
            }
            catch (SqlException dbEx)
            {
                helper.CheckAndMaybeThrowDBConnectionOrFullException(dbEx); // throws on connection or database full errors
                var errMsg = "Error - Maybe a DB access issue - calling CalculateMaxPLSeverityAndDeviceStatus() " + dbEx.ToString();
                LocksmithLog.ServiceLogger.Error(errMsg);
                // Writes under the "Printer Fleet Security Manager" event source, as well as to
                // the service log.
                System.Diagnostics.EventLog.WriteEntry("Printer Fleet Security Manager", errMsg, System.Diagnostics.EventLogEntryType.Error);
                return dataset;
            }
            finally
            {
                // The connection is closed in every case, including the return inside catch and an
                // exception thrown by CheckAndMaybeThrowDBConnectionOrFullException.
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }

        #endregion
    }
}

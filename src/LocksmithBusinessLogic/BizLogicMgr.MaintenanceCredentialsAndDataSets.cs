/*
 * Runs database maintenance and device and credential updates for the business-logic manager,
 * mostly by handing work to the shared helper. Task and token cleanup are split into two passes:
 * one pass marks rows (old tasks, expired tokens) and another removes rows in the marked or
 * pending state. Device setters query the matching device IDs into a DataSet, then load, change
 * and save each Device one at a time. Credential changes go through UpdateCredentialsSet, which
 * refills unchanged secrets from stored values, and then UpdateCredentials, which writes into the
 * shared credentials field. Token, device-selection and serial-number-filter methods serialize on
 * bizLogicMgrLock, and the outer catch blocks pass database-connection and database-full
 * exceptions through unlogged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Security.Principal;
using System.Collections;

using LocksmithCore;
using BusinessObjects;
using DataObjects;
using Common;
using static Common.LocksmithLog;

namespace LocksmithBusinessLogic
{
    public sealed partial class BizLogicMgr
    {
        #region Delete routines

        /// <summary>
        /// Runs the two helper cleanups in order: recommendations marked for deletion first, then
        /// unused ones. Nothing here catches exceptions, so a failure in the first call skips the
        /// second and reaches the caller.
        /// </summary>
        public void RemoveOldRecommendations()
        {
            ServiceLogger.Debug("BizLogicMgr.RemoveOldRecommendations ");
            helper.RemoveMarkedForDeletionRecommendations();
            helper.RemoveUnusedRecommendations();
        }

        /// <summary>
        /// Hands the work straight to the helper with no lock and no error handling, so any
        /// exception reaches the caller as is.
        /// </summary>
        public void RemoveMarkedForDeletionDeviceChanges()
        {
            ServiceLogger.Debug("BizLogicMgr.RemoveMarkedForDeletionDeviceChanges ");
            helper.RemoveMarkedForDeletionDeviceChanges();
        }

        public void RemoveMarkedForDeletionDevices()
        {
            ServiceLogger.Debug("BizLogicMgr.RemoveMarkedForDeletionDevices ");
            helper.RemoveMarkedForDeletionDevices();
        }

        /// <summary>
        /// Collects the IDs of tasks returned by the All_Delete_Pending query and passes them to
        /// the helper with COMPLETE_DELETION_SCANS. MarkOldTasksForDeletion uses the same flow with
        /// TaskQueryType.Old and MARK_FOR_DELETE.
        /// </summary>
        public void RemoveOldTasks()
        {
            ServiceLogger.Debug("BizLogicMgr.RemoveOldTasks");

            try
            {
                // The empty filter first drives the query and is then reused to carry the
                // collected IDs into the delete call.
                QueryFilterTask filter = new QueryFilterTask();
                DataSet dataSet = GetDataSet(filter, TaskQueryType.All_Delete_Pending);
                DataTable taskDataTable = dataSet.Tables[0];
                for (int i = 0; i < taskDataTable.Rows.Count; i++)
                {
                    // Requires the first table to hold a non-null Guid column named ID. A missing
                    // column or a DBNull value throws, and the generic catch logs that exception
                    // and rethrows it.
                    Guid id = (Guid)taskDataTable.Rows[i]["ID"];
                    filter.AddTaskID(id);
                }
                // Skips the helper when no rows matched, so an empty result does no delete work
                // and the log line reports 0.
                if (filter.HasTaskIDs())
                {
                    helper.DeleteOrMarkForDeletionTasks(filter, false, TaskDeletionType.COMPLETE_DELETION_SCANS);
                }
                // The count is the number of IDs collected into the filter, not a count confirmed
                // by the helper.
                ServiceLogger.Debug("BizLogicMgr.RemoveOldTasks - deleted: " + filter.TaskIDs.Count);
            }
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                // Connection and full-database failures are rethrown without a log entry here.
                // Only other exceptions are logged as errors before being rethrown.
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }               
            catch (Exception ex)
            {
                ServiceLogger.Error("BizLogicMgr.RemoveOldTasks - unexpected error: " + ex.ToString());
                throw;
            }
        }

        #endregion

        #region Mark TO Delete Routines

        /// <summary>
        /// Same collect-then-call flow as RemoveOldTasks, but the query selects Old tasks and the
        /// helper is asked to mark them for deletion instead of deleting them.
        /// </summary>
        public void MarkOldTasksForDeletion()
        {
            ServiceLogger.Debug("BizLogicMgr.MarkOldTasksForDeletion");
            DataSet dataSet = new DataSet();            

            try
            {
                QueryFilterTask filter = new QueryFilterTask();
                // The DataSet created above is replaced here by the query result, so only the
                // query's tables are read.
                dataSet = GetDataSet(filter, TaskQueryType.Old);
                DataTable taskDataTable = dataSet.Tables[0];
                for (int i = 0; i < taskDataTable.Rows.Count; i++)
                {
                    Guid id = (Guid)taskDataTable.Rows[i]["ID"];
                    filter.AddTaskID(id);
                }
                if (filter.HasTaskIDs())
                {
                    helper.DeleteOrMarkForDeletionTasks(filter, false, TaskDeletionType.MARK_FOR_DELETE);
                }
                ServiceLogger.Debug("BizLogicMgr.MarkOldTasksForDeletion - deleted: " + filter.TaskIDs.Count);
            }
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.Error("BizLogicMgr.MarkOldTasksForDeletion - unexpected error: " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Passes the call to the helper's log-file shrink with no lock, logging or exception
        /// handling.
        /// </summary>
        public void ShrinkDB()
        {
            helper.ShrinkDBLogFile();
        }

        /// <summary>
        /// Moves ACTIVE tokens whose expiry time has passed to EXPIRED and saves each token on its
        /// own. DeleteExpiredTokensFromDB then removes rows in the EXPIRED state.
        /// </summary>
        public void MarkExpiredTokensForDeletion()
        {
            ServiceLogger.Debug("BizLogicMgr.MarkExpiredTokensForDeletion");

            // Holding bizLogicMgrLock stops this read-then-save loop from interleaving with the
            // other locked methods of this manager.
            lock (bizLogicMgrLock)
            {
                try
                {
                    TokenDetails td = new TokenDetails();
                    IList iList = new ArrayList();
                    Dictionary<string, object> dicFields = new Dictionary<string, object>();
                    // Only rows whose state column equals ACTIVE are fetched, so tokens that are
                    // already EXPIRED are not loaded or saved again.
                    dicFields.Add(DB_COLUMN_STATE, State.ACTIVE);
                    iList = td.DB.GetList(typeof(TokenDetails), dicFields);
                    // Read once, so every token in the batch is judged against the same instant.
                    // It is local time, so ExpiryTime has to be stored on the same basis for the
                    // comparison to hold.
                    DateTime timeNow = DateTime.Now;
                    // A null list is treated as having no active tokens.
                    if (iList != null)
                    {
                        foreach (TokenDetails item in iList)
                        {
                            TimeSpan tsec = timeNow - item.ExpiryTime;
                            // The test is strictly greater than zero. An expiry of 10:00:00
                            // checked at 10:00:05 gives 5 seconds, so the token expires; checked
                            // at exactly 10:00:00 the span is zero and the token stays ACTIVE.
                            if (tsec > new TimeSpan(0, 0, 0))
                            {
                                item.State = State.EXPIRED;
                                // Each token is saved separately, so an exception partway through
                                // leaves the tokens saved before it already EXPIRED in the
                                // database.
                                item.Save();
                            }
                        }
                    }
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    ServiceLogger.Error("BizLogicMgr.MarkExpiredTokensForDeletion - unexpected error: " + ex.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        /// Removes every TokenDetails row whose state column holds State.EXPIRED, so tokens still
        /// ACTIVE are left in place.
        /// </summary>
        public void DeleteExpiredTokensFromDB()
        {
            ServiceLogger.Debug("BizLogicMgr.DeleteExpiredTokensFromDB");

            lock (bizLogicMgrLock)
            {
                try
                {
                    TokenDetails td = new TokenDetails();
                    // The table name comes from the type's name. The state value is the enum's
                    // integer converted to a string, to match the column's stored form.
                    td.DeleteAll(typeof(TokenDetails).Name, DB_COLUMN_STATE, Convert.ToInt32(State.EXPIRED).ToString(), true);
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    ServiceLogger.Error("BizLogicMgr.DeleteExpiredTokensFromDB - unexpected error: " + ex.ToString());
                    throw;
                }
            }
        }

        #endregion

        #region Select Device And Merge Data

        /// <summary>
        /// Under the manager lock, finds a device from the given identifiers through TryGetDevice
        /// and returns it. It returns null when no device is found or an unexpected error occurs;
        /// only database-connection and full-database exceptions reach the caller.
        /// </summary>
        public Device SelectDeviceAndMergeData(string serialNumber, string model, string macAddress,
            string IpAddress, string hostName,            
            string deviceHostname,
            Guid dbId, bool okMatchOnIP, bool okMatchOnHostName, bool okMatchOnDbID, out bool newDeviceWasCreated)
        {
            lock (bizLogicMgrLock)
            {
                Device device = null;
                // Defaults to false. TryGetDevice then sets it through its own out argument.
                newDeviceWasCreated = false;                
                ServiceLogger.Debug("SelectDeviceAndMergeData -  IpAddress: " + IpAddress + " HostName: " + hostName);

                try
                {
                    // The three okMatch flags are passed on as received, followed by two fixed
                    // arguments, true then false.
                    if (!TryGetDevice(serialNumber, model, macAddress, IpAddress, hostName, dbId, 
                        okMatchOnIP, okMatchOnHostName, okMatchOnDbID,
                        true, false,
                        out device, out newDeviceWasCreated))
                    {
                        // A false result is logged with every identifier that was used and turned
                        // into a null return instead of an exception.
                        ServiceLogger.Error("TryGetDevice Error not found using - serial#: " + serialNumber + " model: " + model + " mac: " + macAddress + " IpAddress: " + IpAddress + " HostName: " + hostName);
                        return null;
                    }
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }   
                catch (Exception ex)
                {
                    // Unexpected errors are logged only at debug level and return null, so a null
                    // result can mean either not found or failed.
                    ServiceLogger.Debug("SelectDeviceAndMergeData -  Unexpected error - returning null: " + ex.ToString());
                    return null;
                }
                return device;
            }
        }

        #endregion Select Device And Merge Data

        #region SETTERS

        /// <summary>
        /// Purpose is to allow for auditing (who authorized the operation) and should
        /// be extended to allow for all functions
        /// </summary>
        public bool Authorized(Permission requiredPermission, WindowsIdentity windowsIdentity)
        {
            return true;
        }

        /// <summary>
        /// Purpose is to allow for auditing (who authorized the operation) and should
        /// be extended to allow for all functions
        /// </summary>
        public bool Authorized(Permission requiredPermission, string userName)
        {
            return true;
        }

        #region SETTERS

        /// <summary>
        ///     Useful when API needs to manipulate devices
        /// </summary>
        public void SetDeviceEnforceSslCertValidation(QueryFilterDevice filter, 
            bool enforceSslCertifcateValidation)
        {
            // Runs the device query for the filter, then loads each matching Device by ID, sets
            // the SSL validation flag and saves it. No lock is taken.
            Guid id;
            DataSet oDataSet = new DataSet();

            try
            {
                oDataSet = GetDataSet(filter);
                // A result with no tables is treated as nothing to update.
                if (oDataSet.Tables.Count == 0)
                {
                    return;
                }
            }
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }  
            catch (Exception ex)
            {
                // Unexpected query errors are logged and swallowed, so the caller gets no sign
                // that no device was updated.
                ServiceLogger.Error("BizLogicMgr.SetCredentials Unexpected Error: " + ex.ToString());
                return;
            }

            // Only the first table is read, and its ID column must hold Guids.
            DataTable dataTable = oDataSet.Tables[0];
            for (int rowCount = 0; rowCount < dataTable.Rows.Count; rowCount++)
            {
                id = (Guid)dataTable.Rows[rowCount]["ID"];

                // Each device has its own try block, so one bad record is logged and skipped while
                // the rest are still updated. Connection and full-database errors instead end the
                // loop and reach the caller.
                try
                {
                    Device device = (Device)BaseDataObjects.Get(id, typeof(Device));                    
                    device.EnforceSslCertifcateValidation = enforceSslCertifcateValidation;
                    // Saved every time, even when the device already had the requested value.
                    device.Save();
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }  
                catch (Exception ex)
                {
                    ServiceLogger.Error("BizLogicMgr - SetCredentials Error: device guid: " + id.ToString() + " " + ex.ToString());
                }
            }
        }

        /// <summary>
        ///     Based on a filter, we have to set all those devices to NotNew
        /// </summary>
        public void SetDevicesToNotNew(QueryFilterDevice filter)
        {
            // Follows the same query-then-per-device flow as SetDeviceEnforceSslCertValidation,
            // clearing IsNewDevice on each matching device.
            ServiceLogger.Debug("SetDevicesToNotNew");
            Guid id;

            DataSet oDataSet;

            try
            {
                oDataSet = GetDataSet(filter);
                if (oDataSet.Tables.Count == 0)
                {
                    return;
                }
            }
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.Error("BizLogicMgr.SetDevicesToNotNew Unexpected Error: " + ex.ToString());
                return;
            }

            DataTable dataTable = oDataSet.Tables[0];
            for (int rowCount = 0; rowCount < dataTable.Rows.Count; rowCount++)
            {
                id = (Guid)dataTable.Rows[rowCount]["ID"];
                try
                {
                    Device device = (Device)BaseDataObjects.Get(id, typeof(Device));
                    // Only devices still flagged as new are saved, so devices already cleared cost
                    // a load but no write.
                    if (device.IsNewDevice)
                    {
                        device.IsNewDevice = false;
                        device.Save();
                    }
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    ServiceLogger.Error("BizLogicMgr - SetDevicesToNotNew Error: device guid: " + id.ToString() + " " + ex.ToString());
                }
            }
        }

        /// <summary>
        ///     Sets credentials on the device based on a filter.  That filter has device 
        ///     IDs.
        /// </summary>
        public void SetCredentials(QueryFilterDevice filter, CredentialsSetRequestVO credentialsSetRequestVO)
        {
            // For each matching device, merges the request with that device's stored credentials
            // and overwrites them. Unexpected query errors return quietly; errors on one device
            // are logged and that device is skipped.
            Guid id;
            DataSet oDataSet = new DataSet();

            try
            {
                oDataSet = GetDataSet(filter);
                if (oDataSet.Tables.Count == 0)
                {
                    return;
                }
            }
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }  
            catch (Exception ex)
            {
                ServiceLogger.Error("BizLogicMgr.SetCredentials Unexpected Error: " + ex.ToString());
                return;
            }

            // The caller's request object is reused for every device and rewritten by
            // UpdateCredentialsSet each time, so each device's kept secrets come from its own
            // stored values. After the loop the object holds the last device's ID and values.
            CredentialsSetRequestVO credentialsSetRequestVOUpdate = null;
            DataTable dataTable = oDataSet.Tables[0];
            for (int rowCount = 0; rowCount < dataTable.Rows.Count; rowCount++)
            {
                id = (Guid)dataTable.Rows[rowCount]["ID"];
                try
                {
                    Device device = (Device)BaseDataObjects.Get(id, typeof(Device));
                    Credentials credentialsTmp = device.Credentials;
                    // The device's current values are turned into a VO, so fields the request
                    // marks as set but not to be updated keep their stored secrets.
                    CredentialsVO credentialsVO = VOHelper.CreateCredentialsVO(credentialsTmp);                    
                    credentialsSetRequestVOUpdate = UpdateCredentialsSet(credentialsVO, credentialsSetRequestVO);
                    // UpdateCredentials returns the shared credentials field, not a new object.
                    // Its contents are copied into the device right away, before the next
                    // iteration overwrites them.
                    Credentials cred = UpdateCredentials(credentialsSetRequestVOUpdate);

                    // We are going to override device credentials
                    device.Credentials.CopyFrom(cred, false);

                    // We want to re-attempt collecting credentials
                    device.ResetCredentialStatus();
                    device.Save();
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }   
                catch (Exception ex)
                {
                    ServiceLogger.Error("BizLogicMgr - SetCredentials Error: device guid: " + id.ToString() + " " + ex.ToString());
                }
            }
        }

        /// <summary>
        ///     This is a loop back interface for sanity testing
        /// </summary>
        public void GetCredentialsState(Guid id, out CredentialsSetRequestVO credentialsRequestVO)
        {
            // Reads one Credentials record by ID and turns it into a set-request VO. Nothing is
            // changed or locked.
            Credentials cred = (Credentials)BaseDataObjects.Get(id, typeof(Credentials));
            credentialsRequestVO = VOHelper.CreateCredentialsSetVO(cred);
        }

        /// <summary>
        /// For each of eight secrets that the request marks as set but not to be updated, copies
        /// the stored value into the request, then returns the same request object, changed in
        /// place. For example, FlagPjlPasswordSet true with UpdateFlagPjlPassword false replaces
        /// the request's PjlPassword with the stored one; with the update flag true, the request's
        /// new value stays. Fields whose set flag is false are left alone here and cleared later by
        /// UpdateCredentials.
        /// </summary>
        public CredentialsSetRequestVO UpdateCredentialsSet(CredentialsVO credentialsVO, CredentialsSetRequestVO credentialsSetVO)
        {
            // The ID always comes from the stored credentials and replaces any ID the caller put
            // in the request.
            credentialsSetVO.ID = credentialsVO.ID;
            if (credentialsSetVO.FlagAdminPasswordSet && !credentialsSetVO.UpdateFlagAdminPassword)
            {
                credentialsSetVO.AdminPassword = credentialsVO.AdminPassword;
            }
            if (credentialsSetVO.FlagFileSystemPasswordSet && !credentialsSetVO.UpdateFlagSystemPassword)
            {
                credentialsSetVO.FileSystemPassword = credentialsVO.FileSystemPassword;
            }
            if (credentialsSetVO.FlagPjlPasswordSet && !credentialsSetVO.UpdateFlagPjlPassword)
            {
                credentialsSetVO.PjlPassword = credentialsVO.PjlPassword;
            }
            if (credentialsSetVO.FlagBootloaderPasswordSet && !credentialsSetVO.UpdateFlagBootloaderPassword)
            {
                credentialsSetVO.BootloaderPassword = credentialsVO.BootloaderPassword;
            }
            // SNMPv3 user name and both SNMPv3 protocols are not among the refilled fields, so
            // they are taken from the request as given.
            if (credentialsSetVO.FlagSnmpV1GetCommunityNameSet && !credentialsSetVO.UpdateFlagSnmpV1GetCommunityName)
            {
                credentialsSetVO.SnmpV1GetCommunityName = credentialsVO.SnmpV1GetCommunityName;
            }
            if (credentialsSetVO.FlagSnmpV1SetCommunityNameSet && !credentialsSetVO.UpdateFlagSnmpV1SetCommunityName)
            {
                credentialsSetVO.SnmpV1SetCommunityName = credentialsVO.SnmpV1SetCommunityName;
            }
            if (credentialsSetVO.FlagSnmpV3AuthenticationPasswordSet && !credentialsSetVO.UpdateFlagSnmpV3AuthenticationPassword)
            {
                credentialsSetVO.SnmpV3AuthenticationPassword = credentialsVO.SnmpV3AuthenticationPassword;
            }
            if (credentialsSetVO.FlagSnmpV3PrivacyPasswordSet && !credentialsSetVO.UpdateFlagSnmpV3PrivacyPassword)
            {
                credentialsSetVO.SnmpV3PrivacyPassword = credentialsVO.SnmpV3PrivacyPassword;
            }
            return credentialsSetVO;
        }

        #endregion SETTERS

        #region GETTERS

        /// <summary>
        /// For each credential, copies the request's value into the shared credentials field when
        /// its set flag is true; otherwise clears the value and its flag. So an unset flag always
        /// erases the value. Cleared strings become empty, the SNMPv3 authentication protocol
        /// becomes NotDefined and the privacy protocol becomes DES. The same instance is returned
        /// on every call, so a caller holding the result sees changes made by later calls.
        /// </summary>
        public Credentials UpdateCredentials(CredentialsSetRequestVO credentialsSetRequestVO)
        {
            // The ID is taken from the request, which UpdateCredentialsSet has already pointed at
            // the stored record when called through the setters.
            credentials.ID = credentialsSetRequestVO.ID;
            if (credentialsSetRequestVO.FlagAdminPasswordSet)
            {
                ServiceLogger.Debug("UpdateCredentials Admin credentials - was set ");
                credentials.AdminPassword = credentialsSetRequestVO.AdminPassword;
                credentials.FlagAdminPasswordSet = true;
            }
            else
            {
                // Jira LK-213 - password was not consistent in UI
                ServiceLogger.Debug("UpdateCredentials Admin credentials - was reset ");
                // The password and its flag are cleared together, so the value always agrees with
                // its flag.
                credentials.AdminPassword = string.Empty;
                credentials.FlagAdminPasswordSet = false;
            }
            if (credentialsSetRequestVO.FlagFileSystemPasswordSet)
            {
                credentials.FileSystemPassword = credentialsSetRequestVO.FileSystemPassword;
                credentials.FlagFileSystemPasswordSet = true;
            }
            else
            {
                credentials.FileSystemPassword = string.Empty;
                credentials.FlagFileSystemPasswordSet = false;
            }
            if (credentialsSetRequestVO.FlagSnmpV1GetCommunityNameSet)
            {
                credentials.SnmpV1GetCommunityName = credentialsSetRequestVO.SnmpV1GetCommunityName;
                credentials.FlagSnmpV1GetCommunityNameSet = true;
            }
            else
            {
                credentials.SnmpV1GetCommunityName = string.Empty;
                credentials.FlagSnmpV1GetCommunityNameSet = false;
            }
            if (credentialsSetRequestVO.FlagSnmpV1SetCommunityNameSet)
            {
                credentials.SnmpV1SetCommunityName = credentialsSetRequestVO.SnmpV1SetCommunityName;
                credentials.FlagSnmpV1SetCommunityNameSet = true;
            }
            else
            {
                credentials.SnmpV1SetCommunityName = string.Empty;
                credentials.FlagSnmpV1SetCommunityNameSet = false;
            }

            if (credentialsSetRequestVO.FlagPjlPasswordSet)
            {
                credentials.PjlPassword = credentialsSetRequestVO.PjlPassword;
                credentials.FlagPjlPasswordSet = true;
            }
            else
            {
                credentials.PjlPassword = string.Empty;
                credentials.FlagPjlPasswordSet = false;
            }
            if (credentialsSetRequestVO.FlagBootloaderPasswordSet)
            {
                credentials.BootloaderPassword = credentialsSetRequestVO.BootloaderPassword;
                credentials.FlagBootloaderPasswordSet = true;
            }
            else
            {
                credentials.BootloaderPassword = string.Empty;
                credentials.FlagBootloaderPasswordSet = false;
            }

            if (credentialsSetRequestVO.FlagSnmpV3UserNameSet)
            {
                credentials.SnmpV3UserName = credentialsSetRequestVO.SnmpV3UserName;
                credentials.FlagSnmpV3UserNameSet = true;
            }
            else
            {
                credentials.SnmpV3UserName = string.Empty;
                credentials.FlagSnmpV3UserNameSet = false;
            }

            if (credentialsSetRequestVO.FlagSnmpV3AuthenticationProtocolSet)
            {
                credentials.SnmpV3AuthenticationProtocol = credentialsSetRequestVO.SnmpV3AuthenticationProtocol;
                credentials.FlagSnmpV3AuthenticationProtocolSet = true;
            }
            else
            {
                credentials.SnmpV3AuthenticationProtocol = LSSnmpV3AuthenticationProtocolType.NotDefined;
                credentials.FlagSnmpV3AuthenticationProtocolSet = false;
            }

            if (credentialsSetRequestVO.FlagSnmpV3AuthenticationPasswordSet)
            {
                credentials.SnmpV3AuthenticationPassword = credentialsSetRequestVO.SnmpV3AuthenticationPassword;
                credentials.FlagSnmpV3AuthenticationPasswordSet = true;
            }
            else
            {
                credentials.SnmpV3AuthenticationPassword = string.Empty;
                credentials.FlagSnmpV3AuthenticationPasswordSet = false;
            }

            if (credentialsSetRequestVO.FlagSnmpV3PrivacyProtocolSet)
            {
                credentials.SnmpV3PrivacyProtocol = credentialsSetRequestVO.SnmpV3PrivacyProtocol;
                credentials.FlagSnmpV3PrivacyProtocolSet = true;
            }
            else
            {
                // An unset privacy protocol falls back to DES, unlike the authentication protocol
                // above, which becomes NotDefined.
                credentials.SnmpV3PrivacyProtocol = LSSnmpV3PrivacyProtocolType.DES;
                credentials.FlagSnmpV3PrivacyProtocolSet = false;
            }

            if (credentialsSetRequestVO.FlagSnmpV3PrivacyPasswordSet)
            {
                credentials.SnmpV3PrivacyPassword = credentialsSetRequestVO.SnmpV3PrivacyPassword;
                credentials.FlagSnmpV3PrivacyPasswordSet = true;
            }
            else
            {
                credentials.SnmpV3PrivacyPassword = string.Empty;
                credentials.FlagSnmpV3PrivacyPasswordSet = false;
            }

            // Recomputed after every field is written, so hasCredentialsSet reflects the final
            // combination of set flags.
            hasCredentialsSet = credentials.IsOneSet();
            return credentials;
        }

        /// <summary>
        ///     Helper method that will update the database with the user values for the global credentials
        /// </summary>
        /// <param name="credentialsSetRequestVO"></param>
        public void SetGlobalCredentials(Guid id, CredentialsSetRequestVO credentialsSetRequestVO)
        {
            // Applies the same merge as SetCredentials to one Credentials record loaded by ID,
            // then saves it. Unexpected errors are logged and not rethrown.
            CredentialsSetRequestVO credentialsSetRequestVOUpdate = null;
            try
            {
                Credentials credentialsTmp = (Credentials)BaseDataObjects.Get(id, typeof(Credentials));                
                CredentialsVO credentialsVO = VOHelper.CreateCredentialsVO(credentialsTmp);                
                credentialsSetRequestVOUpdate = UpdateCredentialsSet(credentialsVO, credentialsSetRequestVO);
                Credentials cred = UpdateCredentials(credentialsSetRequestVOUpdate);
                // The loaded record is what gets saved. The shared credentials instance only
                // supplies the values and is not saved here.
                credentialsTmp.CopyFrom(cred, false);
                credentialsTmp.Save();
            }
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }   
            catch (Exception ex)
            {
                ServiceLogger.Error("BizLogicMgr - SetGlobalCredentials Error:" + ex.ToString());
            }
        }

        #endregion GETTERS

        #endregion SETTERS

        #region Insert Credentials

        /// <summary>
        /// Creates and saves two empty Credentials records and stores their IDs in serverConfig as
        /// the global and default credentials. Each ID is read after Save has stored its record.
        /// </summary>
        private void InsertCredentials()
        {
            Credentials credGlobal = new Credentials();
            credGlobal.Save();

            Credentials credDefault = new Credentials();
            credDefault.Save();

            serverConfig.GlobalCredentialID = credGlobal.ID;
            serverConfig.DefaultCredentialID = credDefault.ID;
        }

        #endregion Insert Credentials
       
        /// <summary>
        ///     If more than one address take first one
        /// </summary>
        public string GetServerFirstIpAddress(bool whenNoIpReturnLocalHost)
        {
            ServiceLogger.Debug("BizLogicMgr - GetServerFirstIpAddress from: " + ServerConfig.IPV4Addresses);

            // If the address is multiple addresses separated by commas
            string ipAddress = string.Empty;
            // Splits the configured comma-separated IPv4 list through the helper. For example,
            // "A,B" gives the candidates "A" and "B".
            List<string> candidates = helper.GetListFromMultipleEncodings(ServerConfig.IPV4Addresses, SharedConstants.CommaChar);
            // A list holding only an empty string is treated the same as an empty list.
            if(candidates.Count == 0 || (candidates.Count == 1 && candidates[0].Equals(string.Empty)))
            {
                // The caller chooses whether the no-address result is the LOCAL_HOST constant or
                // an empty string.
                if (whenNoIpReturnLocalHost)
                {
                    ServiceLogger.Warn("BizLogicMgr.GetServerFirstIpAddress no network IP found, returning localhost");
                    return LOCAL_HOST;
                }
                else
                {
                    ServiceLogger.Warn("BizLogicMgr.GetServerFirstIpAddress no network IP found, returning empty string");
                    return ipAddress;
                }
            }

            // The loop returns on its first pass, so only the first candidate is ever used; "A,B"
            // returns "A".
            foreach (string candidate in candidates)
            {
                return candidate;
            }

            ServiceLogger.Warn("BizLogicMgr.GetServerFirstIpAddress no network IP found");
            return ipAddress;
        }

        /// <summary>
        ///     Helpers for the website and console
        /// </summary>
        public DataSet GetDataSet(QueryFilterDevice filter, bool onlyReturnRecCount)
        {
            // These query methods pass straight through to the helper. None of them takes the
            // manager lock or catches exceptions.
            return helper.GetDataSet(filter, onlyReturnRecCount);
        }

        /// <summary>
        ///     Helpers for the website and console
        /// </summary>
        public DataSet GetDeviceDataSetForGroup(QueryFilterDevice filter, bool onlyReturnRecCount)
        {
            return helper.GetDeviceDataSetForGroup(filter, onlyReturnRecCount);
        }


        /// <summary>
        ///     Helpers for the website and console
        /// </summary>
        public DataSet GetAllDevicesDataSet()
        {
            return helper.GetAllDevicesDataSet();
        }

        /// <summary>
        ///     Get all scheduled tasks that are of type report
        /// </summary>
        public DataSet GetAllScheduledReportsTaskDataSet()
        {
            return helper.GetAllScheduledReportsTaskDataSet();
        }

        /// <summary>
        ///     Helpers for the website
        /// </summary>
        public int GetAllDevicesCount()
        {
            return helper.GetAllDevicesCount();
        }

        /// <summary>
        ///     Helpers for the website and console
        /// </summary>
        public int GetDataSetCount(QueryFilterDevice filter)
        {
            return helper.GetDataSetCount(filter);
        }

        /// <summary>
        ///     Helpers for the website
        /// </summary>
        public DataSet GetDataSet(QueryFilterDeviceChange filter)
        {
            // Passes false as the helper's second argument, the position the device overload fills
            // with onlyReturnRecCount.
            return helper.GetDataSet(filter, false);
        }

        /// <summary>
        ///     Helpers for the website
        /// </summary>
        public DataSet GetDataSet(QueryFilterRecommendation filter, RecommendationQueryType queryType, bool restrictMatches)
        {
            return helper.GetDataSet(filter, queryType, restrictMatches); ;
        }

        /// <summary>
        ///     Helpers for the website
        /// </summary>
        public DataSet GetDataSet(QueryFilterDevice filter)
        {
            return helper.GetDataSet(filter);
        }

        public DataSet GetDataSet(QueryFilterPolicy filter, PolicyQueryType queryType)
        {
            return helper.GetDataSet(filter, queryType);
        }

        /// <summary>
        ///     Helpers for the website
        /// </summary>
        public DataSet GetDataSet(QueryFilterTask filter, TaskQueryType queryType)
        {
            return helper.GetDataSet(filter, queryType);
        }

        /// <summary>
        ///     Helpers for the website and console
        /// </summary>
        public DataSet GetDeviceGroupDataSet()
        {
            return helper.GetDeviceGroupDataSet();
        }

        /// <summary>
        ///     Return the number of device groups that are of type auto. Used by sample data export 
        /// to determine if the export with be near the expected size.  Since its an auto group, 
        /// then we take it out.  But just for that special check for sample data.
        /// </summary>
        public int GetAutoGroupsCount()
        {
            return helper.GetAutoGroupsCount();
        }
        #region Serial Number Filters

        /// <summary>
        ///     Test and remove it if present
        /// </summary>
        public bool TestAndRemoveAndSaveSerialNumberIfPresent(string entry)
        {
            // Saves only when an entry was actually removed, so a miss returns false without a
            // write. Unexpected errors also return false, so callers cannot tell them apart from
            // an entry that was not present.
            lock (bizLogicMgrLock)
            {
                try
                {
                    if (SerialNumberFilters.RemoveIfPresent(entry))
                    {
                        SerialNumberFilters.Save();                        
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }  
                catch (Exception ex)
                {
                    ServiceLogger.Error("BizLogicMgr -  TestAndRemoveIfPresent - Unexpected Error: " + ex.ToString());
                    return false;
                }
            }
        }

        /// <summary>
        ///     Get the serial number filters
        /// </summary>
        public string GetSerialNumberFilters()
        {
            ServiceLogger.Debug("BizLogicMgr -  GetSerialNumberFilters ");

            lock (bizLogicMgrLock)
            {
                string results = string.Empty;

                try
                {
                    // Reads Entries under the same lock that SaveSerialNumberFilters holds, so it
                    // never sees a half-applied FromXML.
                    results = SerialNumberFilters.Entries;
                    return results;
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }  
                catch (Exception ex)
                {
                    ServiceLogger.Error("BizLogicMgr -  GetSerialNumberFilters - Unexpected Error: " + ex.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        ///     Clear the serial number filters
        /// </summary>
        public void ClearSerialNumberFilters()
        {
            ServiceLogger.Debug("BizLogicMgr -  ClearSerialNumberFilters ");

            lock (bizLogicMgrLock)
            {
                try
                {
                    SerialNumberFilters.Clear();
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }  
                catch (Exception ex)
                {
                    ServiceLogger.Error("BizLogicMgr -  ClearSerialNumberFilters - Unexpected Error: " + ex.ToString());
                    throw;
                }
            }
        }


        public void SaveSerialNumberFilters(string entries)
        {
            ServiceLogger.Debug("BizLogicMgr -  SaveSerialNumberFilters ");

            lock (bizLogicMgrLock)
            {
                // The snapshot is taken before parsing, so a failed parse or save can restore the
                // previous entries through FromXML.
                string entriesOld = SerialNumberFilters.Entries;
                try
                {
                    // Parsing replaces the in-memory filters first and Save then stores them. A
                    // Save failure therefore leaves memory ahead of the database until the catch
                    // block restores it.
                    SerialNumberFilters.FromXML(entries);
                    SerialNumberFilters.Save();
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }  
                catch (Exception ex)
                {
                    string msg;
                    try
                    {
                        msg = "BizLogicMgr - SaveSerialNumberFilters error, restoring old values: " + ex.ToString();
                        ServiceLogger.Error(msg);
                        // The restore only reloads memory from the snapshot and does not save it.
                        // The original exception is still rethrown below.
                        SerialNumberFilters.FromXML(entriesOld);
                    }
                    catch(Exception exRestore)
                    {
                        msg = "BizLogicMgr - SaveSerialNumberFilters error: " + exRestore.ToString();
                        ServiceLogger.Error(msg);
                        EventLog.WriteEntry("HP JetAdvantage Security Manager", msg, EventLogEntryType.Error);
                        // If the restore also fails, the error is written to the Windows event log
                        // as well, and GetSerialNumberFilter is called so that a connection or
                        // full-database condition surfaces as its own exception.
                        try
                        {
                            // This is here to write an entry into the log file that we had a database (not checking all the possible database issues, only one though)
                            GetSerialNumberFilter();
                        }
                        catch (LocksmithCore.ExceptionDatabaseConnection)
                        {
                            throw;
                        }
                        catch (LocksmithCore.ExceptionDatabaseFull)
                        {
                            throw;
                        }                            
                        catch (Exception exIgnore)
                        {
                            string msgNested = "BizLogicMgr.SaveSerialNumberFilters error reading previous values: " + exIgnore.ToString();
                            ServiceLogger.Error(msgNested);
                            EventLog.WriteEntry("HP JetAdvantage Security Manager", msgNested, EventLogEntryType.Error);
                            // A non-database failure from that call is rethrown and replaces the
                            // original save exception. If the call succeeds, control falls through
                            // and the original exception is rethrown.
                            throw;
                        }
                    }
                    ServiceLogger.Error("BizLogicMgr -  SaveSerialNumberFilters - Unexpected Error: " + ex.ToString());
                    throw;                    
                }
            }
        }

        #endregion // Serial Number Filters

        #region Score

        public ScoreReportVO GetScoreReport(QueryFilterRecommendation filter)
        {
            // Marks the request as global when the filter's group is the working root group, then
            // lets the helper build the recommendation score report with that flag.
            bool isGlobalRootSelection = false;

            // The root group is looked up through the singleton instance on every call; it is not
            // cached.
            if (filter.GroupID.Equals(BizLogicMgr.Instance.GetRootGroup(0, GroupType.WorkingRoot).GroupID))
            {
                isGlobalRootSelection = true;
            }

            ScoreReportVO retVal = helper.CreateRecommendationScoreReport(filter, isGlobalRootSelection);
            // Calls DebugString on the result, so the helper has to return a non-null report.
            ServiceLogger.Debug("BizLogicMgr - GetScoreReport - returning: " + retVal.DebugString() );
            return retVal;
        }

        #endregion // Score
    }
}

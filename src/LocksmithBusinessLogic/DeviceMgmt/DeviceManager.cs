/*
 * Routes device queries and device updates through the BizLogicMgr.Instance singleton, which holds
 * all the state these methods use. Read paths fetch a DataSet and turn each row into a
 * DeviceDetails or DeviceExportDetails object; a row that fails to convert is logged and dropped,
 * and the rest carry on. Write paths turn a list of device ids into a QueryFilterDevice keyed by
 * id, make one BizLogicMgr call for the whole list, and only then write an audit entry with the
 * caller's user name and IP address. Error handling differs: GetDevice and DeleteDevices log
 * failures and swallow them, while the other write and credential methods log and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BusinessObjects;
using Common;
using Common.AuditLogging;
using DataObjects;
using LocksmithBusinessLogic.CredentialMgmt;
using LocksmithCore;
using Microsoft.Practices.Unity.Utility;
using static Common.LocksmithLog;
using LogUtils = Common.AuditLogging.LogUtils;

namespace LocksmithBusinessLogic.DeviceMgmt
{
    public partial class DeviceManager : IDeviceManager
    {

        /// <summary>
        /// Rejects a null filter or an empty GroupID before any query, then converts the filter to
        /// a QueryFilterDevice for the group lookup.
        /// </summary>
        public List<DeviceDetails> GetDevices(QueryFilterDeviceVO filterVO, bool includeGroups)
        {
            Guard.ArgumentNotNull(filterVO, "filterVO");
            if (filterVO.GroupID.Equals(Guid.Empty)) throw new ArgumentException("Empty group id.");

            DataSet ds = BizLogicMgr.Instance.GetDeviceDataSetForGroup(new QueryFilterDevice(filterVO), false);
            return RetrieveDeviceListFromDataSet(ds, includeGroups);
        }
        /// <summary>
        /// Same row conversion as GetDevices, but with no filter.
        /// </summary>
        public List<DeviceDetails> GetAllDevices(bool includeGroups)
        {
            DataSet ds = BizLogicMgr.Instance.GetAllDevicesDataSet();
            return RetrieveDeviceListFromDataSet(ds, includeGroups);
        }
        /// <summary>
        /// The count comes straight from BizLogicMgr, not from the list GetAllDevices builds, so
        /// the two are not tied together in this class.
        /// </summary>
        public int AllDevicesCount()
        {
            return BizLogicMgr.Instance.GetAllDevicesCount();
        }

        /// <summary>
        /// Returns an empty list, never null, when the set is null or has no tables. When the set
        /// has any tables, it expects one named Devices.
        /// </summary>
        private static List<DeviceDetails> RetrieveDeviceListFromDataSet(DataSet ds, bool includeGroups)
        {
            var deviceDetailsTable = new List<DeviceDetails>();

            DataSet dsDeviceGroups = null;
            if (ds != null && ds.Tables.Count > 0)
            {
                var devicesTable = ds.Tables["Devices"];
                // The group data set is fetched once per call and filtered per device in
                // GetGroupVOforDevice, rather than queried once per device.
                if (includeGroups)
                {
                    dsDeviceGroups = BizLogicMgr.Instance.GetDeviceGroupDataSet();
                }
                foreach (DataRow row in devicesTable.Rows)
                {
                    // Each row has its own try block. A bad Guid, a boolean column that is not
                    // "True" or "False", or an enum text that is neither a member name nor a
                    // number throws here. Only that row is dropped and its message logged. For
                    // example, an IsLicensed value of "1" makes bool.Parse throw, so the device is
                    // missing from the result.
                    try
                    {
                        var deviceDetails = new DeviceDetails
                        {
                            Id = Guid.Parse(row["ID"].ToString()),
                            HostName = row["HostName"].ToString(),
                            DeviceHostName = row["DeviceHostName"].ToString(),
                            IPAddress = row["IpAddress"].ToString(),
                            IsLicensed = bool.Parse(row["IsLicensed"].ToString()),
                            LastAssessed = DateTime.Parse(row["LastAssessedDate"].ToString()),
                            LastAssessedPolicyName = row["lastPolicyName"].ToString(),
                            MacAddress = row["MacAddress"].ToString(),
                            Model = row["Model"].ToString(),
                            NetworkFWVersion = row["NetworkFWVersion"].ToString(),
                            NetworkModel = row["NetworkModel"].ToString(),
                            SerialNumber = row["SerialNumber"].ToString(),
                            AssessmentStatus =
                                (UIAssessmentStatus)
                                    Enum.Parse(typeof(UIAssessmentStatus),
                                        row["UIAssessmentStatus"].ToString()),
                            CredentialStatus =
                                (LSCredentialStatus)
                                    Enum.Parse(typeof(LSCredentialStatus),
                                        row["HasValidCredentials"].ToString()),
                            DeviceStatusExtended =
                                (UIDeviceStatusExtended)
                                    Enum.Parse(typeof(UIDeviceStatusExtended),
                                        row["UIDeviceStatusExtended"].ToString()),
                            DeviceSupportedStatus =
                                (LSSupportedStatus)
                                    Enum.Parse(typeof(LSSupportedStatus), row["IsDeviceSupported"].ToString()),
                            DeviceStatus = (UIDeviceStatus) Enum.Parse(typeof(UIDeviceStatus), row["UIDeviceStatus"].ToString()),
                            Name = row["DeviceName"].ToString(),
                            CreatedDate = DateTime.Parse(row["CreatedDate"].ToString()),
                            DeviceFWVersion = row["DeviceFWVersion"].ToString(),
                            NumberRecommendations = Convert.ToInt32(row["NumberRecommendations"]),
                            HasCredentialsSet = bool.Parse(row["HasCredentialsSet"].ToString()),
                            WasHdapDiscovered = bool.Parse(row["WasHdapDiscovered"].ToString()),
                            IsAuthorized = bool.Parse(row["IsAuthorized"].ToString()),
                            IsNewDevice = bool.Parse(row["IsNewDevice"].ToString()),
                            EnforceSslCertifcateValidation = bool.Parse(row["EnforceSslCertifcateValidation"].ToString())
                        };
                        // Without includeGroups, Groups is left at whatever DeviceDetails sets by
                        // default. A parse failure inside GetGroupVOforDevice is caught by this
                        // row's try, so it drops the whole device.
                        if (dsDeviceGroups != null)
                        {
                            deviceDetails.Groups = GetGroupVOforDevice(dsDeviceGroups, deviceDetails.Id);
                        }
                        deviceDetailsTable.Add(deviceDetails);
                    }
                    catch (Exception exc)
                    {
                        WebLogger.Error("RetrieveDeviceListFromDataSet - " + exc.Message);
                    }
                }
            }

            return deviceDetailsTable;
        }

        /// <summary>
        /// Builds the VO-form filter inline and calls GetDataSet rather than the group query.
        /// Because ToDictionary keys on device id, a list containing the same id twice throws
        /// ArgumentException before any query runs.
        /// </summary>
        public List<DeviceExportDetails> GetDevicesExportData(List<Guid> deviceIds)
        {
            Guard.ArgumentNotNull(deviceIds, "deviceIds");

            QueryFilterDeviceVO filter = new QueryFilterDeviceVO();
            filter.DeviceIDs = deviceIds.ToDictionary(deviceId => deviceId, deviceId => new DBNodeIdenityVO(deviceId));

            DataSet ds = BizLogicMgr.Instance.GetDataSet(new QueryFilterDevice(filter), false);

            return ExtractDevicesExportData(ds);
        }

        /// <summary>
        /// Returns null, not an empty list, when the set is null, has no Devices table, or that
        /// table has no rows; callers must check for null. Unlike the bool.Parse calls above,
        /// Convert.ToBoolean and Convert.ToInt32 accept numeric column values. A row that fails to
        /// convert is logged and skipped, so the list can be non-null and still empty.
        /// </summary>
        private List<DeviceExportDetails> ExtractDevicesExportData(DataSet dsDevicesExportData)
        {
            List<DeviceExportDetails> listDevices = null;
            if ((dsDevicesExportData != null) && (dsDevicesExportData.Tables.Contains("Devices"))
                && (dsDevicesExportData.Tables["Devices"].Rows.Count > 0))
            {
                listDevices = new List<DeviceExportDetails>();

                DeviceExportDetails deviceExport;
                foreach (DataRow row in dsDevicesExportData.Tables["Devices"].Rows)
                {
                    try
                    {
                        // ConnectivityStatusText is parsed from the UIDeviceStatus column, so that
                        // column's text must be a valid ConnectivityStatus name or number, or the
                        // row is dropped.
                        deviceExport = new DeviceExportDetails
                        {
                            AdminCredentialWorks = Convert.ToInt32(row["AdminCredentialWorks"]),
                            BootLoaderCredentialWorks = Convert.ToInt32(row["BootLoaderCredentialWorks"]),
                            CannotAccessEWS = Convert.ToBoolean(row["CannotAccessEWS"]),
                            ConnectivityStatus = Convert.ToInt32(row["ConnectivityStatus"]),
                            CreatedDate = Convert.ToDateTime(row["CreatedDate"]),
                            DeviceFWVersion = Convert.ToString(row["DeviceFWVersion"]),
                            DeviceHostName = Convert.ToString(row["DeviceHostName"]),
                            DeviceName = Convert.ToString(row["DeviceName"]),
                            DiskEncryptionCredentialWorks = Convert.ToInt32(row["DiskEncryptionCredentialWorks"]),
                            EnforceSslCertifcateValidation = Convert.ToBoolean(row["EnforceSslCertifcateValidation"]),
                            FWIsSupported = Convert.ToInt32(row["FWIsSupported"]),
                            HasCredentialsSet = Convert.ToBoolean(row["HasCredentialsSet"]),
                            HasValidCredentials = Convert.ToInt32(row["HasValidCredentials"]),
                            HostName = Convert.ToString(row["HostName"]),
                            IpAddress = Convert.ToString(row["IpAddress"]),
                            IsAuthorized = Convert.ToBoolean(row["IsAuthorized"]),
                            IsNewDevice = Convert.ToBoolean(row["IsNewDevice"]),
                            IsDeviceSupported = Convert.ToInt32(row["IsDeviceSupported"]),
                            IsLicensed = Convert.ToBoolean(row["IsLicensed"]),
                            IsManaged = Convert.ToBoolean(row["IsManaged"]),
                            LastAssessedDate = Convert.ToDateTime(row["LastAssessedDate"]),
                            LastChangedWhen = Convert.ToDateTime(row["LastChangedWhen"]),
                            LastPolicyName = Convert.ToString(row["LastPolicyName"]),
                            MacAddress = Convert.ToString(row["MacAddress"]),
                            MaxAssessmentStatus = Convert.ToInt32(row["MaxAssessmentStatus"]),
                            Model = Convert.ToString(row["Model"]),
                            ModelIsSupported = Convert.ToInt32(row["ModelIsSupported"]),
                            NetworkAddress = Convert.ToString(row["NetworkAddress"]),
                            NetworkFWIsSupported = Convert.ToInt32(row["NetworkFWIsSupported"]),
                            NetworkFWVersion = Convert.ToString(row["NetworkFWVersion"]),
                            NetworkModel = Convert.ToString(row["NetworkModel"]),
                            NetworkModelIsSupported = Convert.ToInt32(row["NetworkModelIsSupported"]),
                            NotLicensedForAssessmentError = Convert.ToBoolean(row["NotLicensedForAssessmentError"]),
                            NumberRecommendations = Convert.ToInt32(row["NumberRecommendations"]),
                            PjlCredentialWorks = Convert.ToInt32(row["PjlCredentialWorks"]),
                            SerialNumber = Convert.ToString(row["SerialNumber"]),
                            SnmpV1ReadWorks = Convert.ToInt32(row["SnmpV1ReadWorks"]),
                            SnmpV1ReadWriteWorks = Convert.ToInt32(row["SnmpV1ReadWriteWorks"]),
                            SnmpV3Works = Convert.ToInt32(row["SnmpV3Works"]),
                            SslValidCert = Convert.ToInt32(row["SslValidCert"]),
                            UIDeviceStatusExtended = Convert.ToInt32(row["UIDeviceStatusExtended"]),
                            WasHdapDiscovered = Convert.ToBoolean(row["WasHdapDiscovered"]),
                            ConnectivityStatusText =
                                (ConnectivityStatus)
                                    Enum.Parse(typeof (ConnectivityStatus), row["UIDeviceStatus"].ToString()),
                            DeviceStatusText =
                                (UIAssessmentStatus)
                                    Enum.Parse(typeof (UIAssessmentStatus), row["UIAssessmentStatus"].ToString()),
                        };

                        listDevices.Add(deviceExport);
                    }
                    catch (Exception exc)
                    {
                        LocksmithLog.WebLogger.Error("ExtractDevicesExportData - " + exc.Message);
                    }
                }
            }

            return listDevices;
        }
        /// <summary>
        /// Returns null both when BizLogicMgr finds nothing and when the lookup throws (the
        /// exception is logged), so callers cannot tell the two apart. An empty Guid is not
        /// rejected here.
        /// </summary>
        public DeviceVO GetDevice(Guid deviceId)
        {
            ServiceLogger.Debug("In DeviceManager:GetDevice()");
            DeviceVO deviceVO = null;
            try
            {

                deviceVO = BizLogicMgr.Instance.GetDeviceVO(deviceId);
                ServiceLogger.Debug("In DeviceManager:GetDevice() - Returning device successfully! ");
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("Failed to get device having ID:{0}, unexpected Error: {1}", deviceId, ex);
            }
            return deviceVO;
        }

        /// <summary>
        /// A null list throws before the try block. After that, any failure in the delete or the
        /// audit write is only logged and never reaches the caller. The audit entry is written only
        /// after the delete call returns.
        /// </summary>
        public void DeleteDevices(List<Guid> deviceIds)
        {
            ServiceLogger.Debug("Deleting Devices");
            Guard.ArgumentNotNull(deviceIds, "deviceIds");
            try
            {
                BizLogicMgr.Instance.DeleteDevices(deviceIds);
                BizLogicMgr.AuditLog.Info("Devices deleted", LogUtils.GetUserName(), LogUtils.GetIPAddress());
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("Failed to delete devices unexpected Error: " + ex.ToString());
            }
        }

        /// <summary>
        /// Copies the source device's credentials onto every target device. The source must exist
        /// and be in State.Ready, or ExceptionNotFound is raised, logged with the id and rethrown.
        /// The empty-id check runs before the try block, so that ArgumentException is not logged.
        /// </summary>
        public void CopyAndPasteCredentials(Guid id, List<Guid> deviceIds)
        {
            ServiceLogger.Debug("CopyAndPasteCredentials");
            Guard.ArgumentNotNull(deviceIds, "deviceIds");
            if (id.Equals(Guid.Empty)) throw new ArgumentException("Empty device id.");

            try
            {
                var selectedDevice = BizLogicMgr.Instance.GetDeviceVO(id);
                if (selectedDevice == null || selectedDevice.State != State.Ready)
                    throw new ExceptionNotFound("CopyAndPasteCredentials - Failed to get device info");
                var credentialSet = new CredentialsSetRequestVO();
                // With every update flag set, each credential field of the targets is overwritten
                // by the source's values, not merged.
                credentialSet.SetAllUpdateFlagsTrue();
                credentialSet.CredentialsVO = selectedDevice.CredentialsVO;

                BizLogicMgr.Instance.SetCredentials(GetQueryFilterDevice(deviceIds), credentialSet);
                BizLogicMgr.AuditLog.Info("Device credentials updated", LogUtils.GetUserName(), LogUtils.GetIPAddress());
            }
            catch (ExceptionNotFound)
            {
                ServiceLogger.ErrorFormat("CopyAndPasteCredentials - Device id {0} not found.", id);
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("CopyAndPasteCredentials - Failed to set credentials to devices unexpected Error: " + ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Applies the setting to the whole list in one call; failures are logged and rethrown with
        /// the original stack.
        /// </summary>
        public void SetDeviceTlsEnforcement(bool enableTlsEnforcement, List<Guid> deviceIds)
        {
            ServiceLogger.Debug("SetDeviceTlsEnforcement");
            Guard.ArgumentNotNull(deviceIds, "deviceIds");
            try
            {
                BizLogicMgr.Instance.SetDeviceEnforceSslCertValidation(GetQueryFilterDevice(deviceIds), enableTlsEnforcement);
                BizLogicMgr.AuditLog.Info("Tls enforcement set on device", LogUtils.GetUserName(), LogUtils.GetIPAddress());
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("SetDeviceTlsEnforcement - Failed to enable/disable Tls/Ssl enforcement to devices unexpected Error: " + ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// One BizLogicMgr call marks the whole list. The audit entry follows only if that call
        /// succeeds; otherwise the error is logged and rethrown.
        /// </summary>
        public void SetDeviceToNotNew(List<Guid> deviceIds)
        {
            ServiceLogger.Debug("SetDeviceToNotNew");
            Guard.ArgumentNotNull(deviceIds, "deviceIds");
            try
            {
                
                BizLogicMgr.Instance.SetDevicesToNotNew(GetQueryFilterDevice(deviceIds));
                BizLogicMgr.AuditLog.Info("Devices set to not new", LogUtils.GetUserName(), LogUtils.GetIPAddress());
            }
            catch (Exception ex)
            {

                ServiceLogger.ErrorFormat("SetDeviceToNotNew - Failed set devices to not new unexpected Error: " + ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Returns null when the device is missing or not Ready; otherwise returns the stored
        /// credential state read through the out parameter. An empty id throws before the try
        /// block; any other failure is logged and rethrown.
        /// </summary>
        public CredentialsSetRequestVO GetDeviceCredential(Guid deviceId)
        {
            ServiceLogger.Debug("GetDeviceCredential");
            if (deviceId.Equals(Guid.Empty)) throw new ArgumentException("Empty device id.");
            try
            {
                CredentialsSetRequestVO credentialVO = null;
                var device = BizLogicMgr.Instance.GetDeviceVO(deviceId);
                if (device != null && device.State == State.Ready)
                    BizLogicMgr.Instance.GetCredentialsState(device.CredentialsVO.ID, out credentialVO);
                return credentialVO;
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("GetDeviceCredential - Failed to get device Credential unexpected Error:{0} ", ex);
                throw;
            }
        }
        /// <summary>
        /// Reads the device's stored credentials first, so that CredentialManager.UpdateCredentials
        /// can combine them with the incoming set. It then writes the merged result to this single
        /// device through the same list-based SetCredentials used for bulk copies. A device that is
        /// missing or not Ready raises ExceptionNotFound, which the general catch logs and
        /// rethrows.
        /// </summary>
        public void SetDeviceCredential(Guid deviceId, CredentialsSetRequestVO credentialVO)
        {
            ServiceLogger.Debug("SetDeviceCredential");
            Guard.ArgumentNotNull(credentialVO, "credentialVO");
            var deviceIds = new List<Guid>();
            CredentialsSetRequestVO dbCredential = null;
            deviceIds.Add(deviceId);
            // Runs before the try block, so an empty id throws ArgumentException without being
            // logged.
            if (deviceId.Equals(Guid.Empty)) throw new ArgumentException("Empty device id.");
            try
            {
                var selectedDevice = BizLogicMgr.Instance.GetDeviceVO(deviceId);
                if (selectedDevice == null || selectedDevice.State != State.Ready)
                    throw new ExceptionNotFound("SetDeviceCredential - Failed to get device info");
                BizLogicMgr.Instance.GetCredentialsState(selectedDevice.CredentialsVO.ID, out dbCredential);
                var credentialManager = new CredentialManager();
                credentialVO = credentialManager.UpdateCredentials(dbCredential, credentialVO);

                BizLogicMgr.Instance.SetCredentials(GetQueryFilterDevice(deviceIds), credentialVO);
                BizLogicMgr.AuditLog.Info("Device credentials set", LogUtils.GetUserName(), LogUtils.GetIPAddress());
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("SetDeviceCredential - Failed to set device Credential unexpected Error:{0} ", ex);
                throw;
            }
        }
        /// <summary>
        /// Clears the devices' recommendations. The raw id list is passed on directly rather than
        /// as a QueryFilterDevice.
        /// </summary>
        public void SetDeviceToUnassessed(List<Guid> deviceIds)
        {
            ServiceLogger.Debug("SetDeviceToUnassessed");
            Guard.ArgumentNotNull(deviceIds, "deviceIds");
            try
            {
                BizLogicMgr.Instance.ClearAllDeviceRecommendations(deviceIds);
                BizLogicMgr.AuditLog.Info("Device set to unassessed", LogUtils.GetUserName(), LogUtils.GetIPAddress());
            }
            catch (Exception ex)
            {

                ServiceLogger.ErrorFormat("SetDeviceToUnassessed - Failed to clear recommendations of devices unexpected Error: " + ex.ToString());
                throw;
            }
        }
        #region private
        /// <summary>
        /// Keys each DBNodeIdenity by its device id. An empty list gives an empty filter, and a
        /// repeated id makes ToDictionary throw ArgumentException.
        /// </summary>
        private QueryFilterDevice GetQueryFilterDevice(List<Guid> deviceIds)
        {
            var filter = new QueryFilterDevice();
            filter.DeviceIDs = deviceIds.ToDictionary(deviceId => deviceId, deviceId => new DBNodeIdenity(deviceId));
            return filter;
        }
        /// <summary>
        /// Builds the same id-keyed filter as GetQueryFilterDevice, but in the VO form with
        /// DBNodeIdenityVO entries.
        /// </summary>
        private QueryFilterDeviceVO GetQueryFilterDeviceVO(List<Guid> deviceIds)
        {
            return new QueryFilterDeviceVO
            {
                DeviceIDs = deviceIds.ToDictionary(deviceId => deviceId, deviceId => new DBNodeIdenityVO(deviceId))
            };
        }

        /// <summary>
        /// Returns an empty list when the group set has no tables. Otherwise it expects a
        /// DeviceGroups table and converts each matching row into an LSGroupVO. Conversion errors
        /// are not caught here; they propagate to the caller's per-row try.
        /// </summary>
        private static List<LSGroupVO> GetGroupVOforDevice(DataSet dsDeviceGroup, Guid deviceId)
        {
            var grpVO = new List<LSGroupVO>();
            if (dsDeviceGroup.Tables.Count > 0)
            {
                // The filter expression quotes the Guid in its default hyphenated form. For
                // example, the id 00000000-0000-0000-0000-000000000001 gives
                // Device_ID='00000000-0000-0000-0000-000000000001'.
                foreach (DataRow row in dsDeviceGroup.Tables["DeviceGroups"].Select(string.Concat("Device_ID=", "'", deviceId, "'")))
                {
                    var group = new LSGroupVO
                    {
                        ID = new Guid(row["GroupID"].ToString()),
                        DBVersion = Convert.ToInt64(row["DBVersion"]),
                        State = (State)Convert.ToInt32(row["State"]),
                        Name = Convert.ToString(row["Name"]),
                        ParentID = new Guid(row["ParentID"].ToString()),
                        ParentName = row["ParentName"].ToString(),
                        GroupType = (GroupType)Convert.ToInt32(row["GroupType"]),
                    };
                    grpVO.Add(group);
                }
            }
            return grpVO;
        }
        #endregion
    }
}

/*
 * Service-facing license operations that read counts from the server config and hand changes to
 * the LicenseMgr singleton or BizLogicMgr. GetLicenseDetails copies the config's license fields
 * and derives the license type. AddLicense calls GetLicenseDetails before and after the add to
 * tell a new license from a repeat. AssignLicenses and DeallocateLicensesFromUnsupportedDevices
 * turn their input into a QueryFilterDeviceVO for BizLogicMgr. Null or blank input is rejected
 * with ArgumentException before any work is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BusinessObjects;
using Common;
using LocksmithCore;

namespace LocksmithBusinessLogic.LicenseMgmt
{
    public class LicenseManager : ILicenseManager
    {
        public LicenseManager()
        {
        }

        #region ILicenseManager Members

        public LicenseDetails GetLicenseDetails()
        {
            LocksmithLog.ServiceLogger.Debug("GetLicenseDetails");

            ServerConfigVO config = BizLogicMgr.Instance.GetServerConfigVO();

            // Each LicenseMgr.Instance access below reruns the IP-change check and can
            // reinitialise licensing; limited policy wins over CMPS when both report true, and
            // AllSecuritySettings is the fallback.
            var licenseDetails = new LicenseDetails()
            {
                TotalLicenses = config.NumberLicensesTotal,
                LicensesAssigned = config.NumberLicensesAssigned,
                LicensesAvailable = config.NumberLicensesAvailable,
                NumberDaysUntilLicenseExpire = config.NumberDaysUntilLicenseExpire,
                LastTimeConnectedToLicenseServer = config.LastTimeConnectedToLicenseServer,
                LicenseServerConnectionStatus = config.LicenseServerConnectionStatus,
                LicenseType = TaskManager.LicenseMgr.Instance.IsLicenseForLimitedPolicy() == true ? LicenseType.LimitedPolicy :
                              TaskManager.LicenseMgr.Instance.IsLicenseForCMPS() == true ? LicenseType.CMPS :
                              LicenseType.AllSecuritySettings
            };
            return licenseDetails;
        }

        /// <param name="licenseFileData"></param>
        /// <returns>True when license was successfully added and false when license was already there or could not be added.
        /// An exception is thrown if the license data is missing.</returns>
        public bool AddLicense(LicenseFileData licenseFileData)
        {
            LocksmithLog.ServiceLogger.Debug("AddLicense");

            // Whitespace-only data counts as missing, so this throws instead of handing the
            // wrapper an empty file.
            if ((licenseFileData == null) || (String.IsNullOrWhiteSpace(licenseFileData.LicenseData)))
            {
                string message = "Invalid argument for AddLicense";
                LocksmithLog.ServiceLogger.Error(message);
                throw new ArgumentException(message);
            }

            // Captured before the add so the counts can be compared afterwards.
            LicenseDetails oldLicenseDetails = this.GetLicenseDetails();

            // Encoding.ASCII replaces non-ASCII characters with '?', and the file name passed on
            // is empty.
            bool retVal = TaskManager.LicenseMgr.Instance.AddLicense(Encoding.ASCII.GetBytes(licenseFileData.LicenseData), String.Empty);

            //If license was successfully added, we then need to compare the previous license and the current license ot determine 
            //if the license file was already there. This is done by comparing if not only the number of licenses has been changed but
            //the expiration date as well.
            if (retVal == true)
            {
                LicenseDetails newLicenseDetails = this.GetLicenseDetails();

                // Example: 50 available and 120 days both before and after means nothing changed,
                // so false is returned even though the wrapper reported success.
                if ((oldLicenseDetails.LicensesAvailable == newLicenseDetails.LicensesAvailable) &&
                    (oldLicenseDetails.NumberDaysUntilLicenseExpire == newLicenseDetails.NumberDaysUntilLicenseExpire))
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        public AssignLicenseResultsVO AssignLicenses(List<Guid> deviceIds)
        {
            LocksmithLog.ServiceLogger.Debug("AssignLicenses");

            // An empty list is accepted and yields a filter with no device IDs.
            if (deviceIds == null)
            {
                string message = "Invalid argument. Null deviceIds.";
                LocksmithLog.ServiceLogger.Error(message);
                throw new ArgumentException(message);
            }

            return BizLogicMgr.Instance.AssignLicenses(GetQueryFilterDeviceVO(deviceIds));
        }

        public bool DeallocateLicensesFromUnsupportedDevices(Guid groupId)
        {
            LocksmithLog.ServiceLogger.Debug("DeallocateLicensesFromUnsupportedDevices");

            DataObjects.LSGroup lsGroup;
            DataObjects.LSGroup deviceGroup;

            // A missing group raises ExceptionNotFound, logged only at debug level.
            if (!BizLogicMgr.Instance.FindGroup(groupId,out lsGroup,out deviceGroup))
            {
                string message = $"Group id {groupId} not found.";
                LocksmithLog.ServiceLogger.Debug(message);
                throw new ExceptionNotFound(message);
            }

            // Selects only devices of this group whose supported status is an error; devices with
            // no info or a success status are excluded.
            QueryFilterDeviceVO filter = new QueryFilterDeviceVO();
            filter.DeviceSupportedStatusError = true;
            filter.DeviceSupportedStatusNoInfo = false;
            filter.DeviceSupportedStatusSuccess = false;
            filter.GroupID = groupId;

            return BizLogicMgr.Instance.DeallocateLicenses(filter);
        }

        #endregion

        #region Private Members

        private QueryFilterDeviceVO GetQueryFilterDeviceVO(List<Guid> deviceIds)
        {
            // ToDictionary throws ArgumentException on a repeated Guid, so duplicate device IDs
            // fail the whole call.
            return new QueryFilterDeviceVO() { DeviceIDs = deviceIds.ToDictionary(deviceId => deviceId, deviceId => new BusinessObjects.DBNodeIdenityVO(deviceId)) };
        }

        #endregion 
    }
}

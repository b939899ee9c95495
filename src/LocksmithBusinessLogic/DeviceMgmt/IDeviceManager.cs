/*
 * Contract for querying, exporting, updating and deleting devices and for reading and setting
 * their credentials. Most write operations take a list of device Guids, so one call affects many
 * devices.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BusinessObjects;
using Common;

namespace LocksmithBusinessLogic.DeviceMgmt
{
    public interface IDeviceManager
    {
        /// <summary>
        /// Both device queries take includeGroups, so callers choose per call whether group data is
        /// included.
        /// </summary>
        List<DeviceDetails> GetDevices(QueryFilterDeviceVO filterVO, bool includeGroups);
        List<DeviceDetails> GetAllDevices(bool includeGroups);
        int AllDevicesCount();
        List<DeviceExportDetails> GetDevicesExportData(List<Guid> deviceIds);
        DeviceVO GetDevice(Guid id);
        void DeleteDevices(List<Guid> DeviceIds);
        DeviceVO UpdateDevice(DeviceVO device);
        /// <summary>
        /// Takes one device Guid plus a list of further device Guids.
        /// </summary>
        void CopyAndPasteCredentials(Guid id, List<Guid> deviceIds);
        void SetDeviceTlsEnforcement(bool enableTlsEnforcement,List<Guid> deviceIds);
        void SetDeviceToNotNew(List<Guid> deviceIds);
        void SetDeviceToUnassessed(List<Guid> deviceIds);
        CredentialsSetRequestVO GetDeviceCredential(Guid deviceId);
        void SetDeviceCredential(Guid deviceId, CredentialsSetRequestVO credentialVO);
    }
}

using System;
using BusinessObjects;
using Microsoft.Practices.Unity.Utility;
using static Common.LocksmithLog;
using LogUtils = Common.AuditLogging.LogUtils;

namespace LocksmithBusinessLogic.DeviceMgmt
{
    public partial class DeviceManager
    {
        /// <summary>
        /// Saves the device and returns it as stored. A missing device is reported as
        /// ExceptionNotFound; failures are logged and rethrown.
        /// </summary>
        public DeviceVO UpdateDevice(DeviceVO device)
        {
            ServiceLogger.Debug("UpdateDevice");
            Guard.ArgumentNotNull(device, "device");
            if (device.ID.Equals(Guid.Empty)) throw new ArgumentException("Empty device id.");
            try
            {
                BizLogicMgr.Instance.SaveDevice(device);
                BizLogicMgr.AuditLog.Info("Device updated", LogUtils.GetUserName(), LogUtils.GetIPAddress());
                return BizLogicMgr.Instance.GetDeviceVO(device.ID);
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("UpdateDevice - Failed to update device unexpected Error: " + ex.ToString());
                throw;
            }
        }
    }
}

/*
 * Reads and writes device credential settings through the shared BizLogicMgr instance. The global
 * credential set is keyed by the server configuration's GlobalCredentialID, while per-device
 * updates go through a device query filter. Global updates read the stored set first and merge it
 * into the incoming request before saving. Each public method logs a failure to the service log
 * and rethrows the original exception, and each successful update writes an audit entry with the
 * caller's user name and IP address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessObjects;
using Common;
using Common.AuditLogging;
using DataObjects;
using Microsoft.Practices.Unity.Utility;

namespace LocksmithBusinessLogic.CredentialMgmt
{
    public class CredentialManager : ICredentialManager
    {
        public CredentialManager()
        {
        }

        /// <summary>
        /// The result is exactly what GetCredentialsState writes to its out parameter for the
        /// global credential ID; any failure is logged with its message and rethrown unchanged.
        /// </summary>
        public CredentialsSetRequestVO GetGlobalCredentials()
        {
            LocksmithLog.ServiceLogger.Debug("GetGlobalCredential");
            CredentialsSetRequestVO globalCredentialsRequestVO = null;
            try
            {
                ServerConfigVO serverConfigVO = BizLogicMgr.Instance.GetServerConfigVO();
                BizLogicMgr.Instance.GetCredentialsState(serverConfigVO.GlobalCredentialID, out globalCredentialsRequestVO);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to get global credential info.  Error - {0}", ex.Message);
                throw;
            }
            return globalCredentialsRequestVO;
        }

        /// <summary>
        /// Applies a partial update to the global credential set: fields the caller did not mark
        /// for update keep their stored state, so the read, merge and save steps must stay in this
        /// order.
        /// </summary>
        public void UpdateGlobalCredentials(CredentialsSetRequestVO newCredentialsRequestVO)
        {
            LocksmithLog.ServiceLogger.Debug("UpdateGlobalCredentials");
            // A null request throws ArgumentNullException here, before the try block, so that
            // failure is not written to the service log.
            Guard.ArgumentNotNull(newCredentialsRequestVO, "credentialsRequestVO");
            try
            {
                CredentialsSetRequestVO oldCredentialsRequestVO = null;
                ServerConfigVO serverConfigVO = BizLogicMgr.Instance.GetServerConfigVO();
                BizLogicMgr.Instance.GetCredentialsState(serverConfigVO.GlobalCredentialID, out oldCredentialsRequestVO);

                // The merge mutates and returns the same request object, so the caller's instance
                // is changed as well.
                newCredentialsRequestVO = UpdateCredentials(oldCredentialsRequestVO, newCredentialsRequestVO);

                BizLogicMgr.Instance.SetGlobalCredentials(serverConfigVO.GlobalCredentialID, newCredentialsRequestVO);

                // The audit entry is written only after SetGlobalCredentials returns without
                // throwing.
                BizLogicMgr.AuditLog.Info("Global device credentials updated", LogUtils.GetUserName(), LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdateGlobalCredentials - Failed to Update global credential.  Error - {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Sets the same credential request on every listed device in one call; unlike the global
        /// path, no merge with stored values happens here.
        /// </summary>
        public void UpdateDeviceCredentials(List<Guid> deviceIds, CredentialsSetRequestVO credentialVO)
        {
            LocksmithLog.ServiceLogger.Debug("UpdateDeviceCredentials");
            Guard.ArgumentNotNull(deviceIds, "deviceId");
            Guard.ArgumentNotNull(credentialVO, "credentialVO");
            try
            {
                // A duplicate GUID in deviceIds makes ToDictionary throw ArgumentException, which
                // is logged and rethrown like any other failure.
                var queryFilter = GetQueryFilterDevice(deviceIds);
                BizLogicMgr.Instance.SetCredentials(queryFilter, credentialVO);

                BizLogicMgr.AuditLog.Info("Device credentials updated", LogUtils.GetUserName(), LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdateDeviceCredentials - Failed to Update device Credential unexpected Error - {0}", ex.ToString());
                throw;
            }
        }

        private QueryFilterDevice GetQueryFilterDevice(List<Guid> deviceIds)
        {
            var queryFilter = new QueryFilterDevice();
            // Each device ID is the key for a DBNodeIdenity built from that same ID.
            queryFilter.DeviceIDs = deviceIds.ToDictionary(deviceId => deviceId, deviceId => new DBNodeIdenity(deviceId));
            return queryFilter;
        }

        /// <summary>
        /// Keeps the stored state for every field whose Update flag in the web request is false,
        /// and leaves fields marked for update as sent. For example, with UpdateFlagPjlPassword
        /// false and a stored FlagPjlPasswordSet of true, the result has FlagPjlPasswordSet true
        /// whatever the web request held.
        /// </summary>
        internal CredentialsSetRequestVO UpdateCredentials(CredentialsSetRequestVO CredentialsRequestVOFromDB, CredentialsSetRequestVO credentialsRequestVOFromWeb)
        {
            if (!credentialsRequestVOFromWeb.UpdateFlagAdminPassword)
                credentialsRequestVOFromWeb.FlagAdminPasswordSet = CredentialsRequestVOFromDB.FlagAdminPasswordSet;
            if (!credentialsRequestVOFromWeb.UpdateFlagBootloaderPassword)
                credentialsRequestVOFromWeb.FlagBootloaderPasswordSet = CredentialsRequestVOFromDB.FlagBootloaderPasswordSet;
            if (!credentialsRequestVOFromWeb.UpdateFlagSystemPassword)
                credentialsRequestVOFromWeb.FlagFileSystemPasswordSet = CredentialsRequestVOFromDB.FlagFileSystemPasswordSet;
            if (!credentialsRequestVOFromWeb.UpdateFlagPjlPassword)
                credentialsRequestVOFromWeb.FlagPjlPasswordSet = CredentialsRequestVOFromDB.FlagPjlPasswordSet;
            if (!credentialsRequestVOFromWeb.UpdateFlagSnmpV1GetCommunityName)
                credentialsRequestVOFromWeb.FlagSnmpV1GetCommunityNameSet = CredentialsRequestVOFromDB.FlagSnmpV1GetCommunityNameSet;
            if (!credentialsRequestVOFromWeb.UpdateFlagSnmpV1SetCommunityName)
                credentialsRequestVOFromWeb.FlagSnmpV1SetCommunityNameSet = CredentialsRequestVOFromDB.FlagSnmpV1SetCommunityNameSet;
            if (!credentialsRequestVOFromWeb.UpdateFlagSnmpV3AuthenticationPassword)
                credentialsRequestVOFromWeb.FlagSnmpV3AuthenticationPasswordSet = CredentialsRequestVOFromDB.FlagSnmpV3AuthenticationPasswordSet;
            // For the SNMPv3 authentication protocol, privacy protocol and user name, the stored
            // value itself is restored along with its Set flag, not just the flag.
            if (!credentialsRequestVOFromWeb.UpdateFlagSnmpV3AuthenticationProtocol)
            {
                credentialsRequestVOFromWeb.SnmpV3AuthenticationProtocol = CredentialsRequestVOFromDB.SnmpV3AuthenticationProtocol;
                credentialsRequestVOFromWeb.FlagSnmpV3AuthenticationProtocolSet = CredentialsRequestVOFromDB.FlagSnmpV3AuthenticationProtocolSet;
            }
            if (!credentialsRequestVOFromWeb.UpdateFlagSnmpV3PrivacyPassword)
                credentialsRequestVOFromWeb.FlagSnmpV3PrivacyPasswordSet = CredentialsRequestVOFromDB.FlagSnmpV3PrivacyPasswordSet;
            if (!credentialsRequestVOFromWeb.UpdateFlagSnmpV3PrivacyProtocol)
            {
                credentialsRequestVOFromWeb.SnmpV3PrivacyProtocol = CredentialsRequestVOFromDB.SnmpV3PrivacyProtocol;
                credentialsRequestVOFromWeb.FlagSnmpV3PrivacyProtocolSet = CredentialsRequestVOFromDB.FlagSnmpV3PrivacyProtocolSet;
            }
            if (!credentialsRequestVOFromWeb.UpdateFlagSnmpV3UserName)
            {
                credentialsRequestVOFromWeb.SnmpV3UserName = CredentialsRequestVOFromDB.SnmpV3UserName;
                credentialsRequestVOFromWeb.FlagSnmpV3UserNameSet = CredentialsRequestVOFromDB.FlagSnmpV3UserNameSet;
            }
            return credentialsRequestVOFromWeb;
        }


    }
}

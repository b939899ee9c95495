/*
 * Exposes the server configuration's remediation and host-name resolution options as an
 * AppSettings record and writes changes back. Reads return a one-item list, or an empty list if
 * the configuration can't be loaded. Updates are partial: they touch only the fields the caller
 * set, and they are saved in a single SaveServerConfig call.
 */
using System;
using System.Collections.Generic;
using LocksmithCore;
using Microsoft.Practices.Unity.Utility;
using Common;

namespace LocksmithBusinessLogic.SystemMgmt
{
    public class AppSettingsManager : IAppSettingsManager
    {
        /// <summary>
        /// Gets the Application settings from server config
        /// </summary>
        /// <returns>List of applicationSettings available</returns>
        public IList<AppSettings> GetAppSettings()
        {
            LocksmithLog.ServiceLogger.Debug("GetAppSettings");
            List<AppSettings> appSettingsList = new List<AppSettings>();
            try
            {
                //get application settings from server config
                BusinessObjects.ServerConfigVO serverConfiguration = BizLogicMgr.Instance.GetServerConfigVO();

                //create applicationSetting
                AppSettings appSettings = new AppSettings();
                appSettings.Id = serverConfiguration.ID;
                appSettings.ResolveIpToHostName = serverConfiguration.ResolveIpToHostName;
                // The setting is stored inverted: ReportOnly true means remediation is off, and
                // ReportOnly false reads as EnableRemediation true.
                appSettings.EnableRemediation = !serverConfiguration.ReportOnly;
                //add applicationSetting to the list
                appSettingsList.Add(appSettings);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers see an empty list rather than an
                // exception.
                LocksmithLog.ServiceLogger.Error("Failed to get ServerConfigVO.", ex);
            }
            return appSettingsList;
        }

        /// <summary>
        /// Updates Application Settings in server configuration.
        /// </summary>
        /// <param name="id">Server configuration id</param>
        /// <param name="appSettings">Application settings entries</param>
        public void UpdateAppSettings(Guid id, AppSettings appSettings)
        {
            LocksmithLog.ServiceLogger.Debug("UpdateAppSettings");
            Guard.ArgumentNotNull(appSettings, "appSettings");
            if (id.Equals(Guid.Empty))
                throw new ArgumentException("Empty AppSettings id.");
            // At least one field must be set. A request with both fields null would change
            // nothing, and it is rejected before the configuration is loaded.
            if (appSettings.EnableRemediation == null &&
                appSettings.ResolveIpToHostName == null)
            {
                throw new ArgumentException("Null value specified for input parameters.");
            }
 
            try
            {
                //get serverconfig
                BusinessObjects.ServerConfigVO serverConfiguration = BizLogicMgr.Instance.GetServerConfigVO();

                //modify application settings in the server configuration
                if (!(id.Equals(serverConfiguration.ID)))
                    throw new ExceptionNotFound();
                // A null field leaves the stored value unchanged. For example, EnableRemediation
                // false with ResolveIpToHostName null sets ReportOnly to true and keeps host-name
                // resolution as it was.
                if (appSettings.EnableRemediation != null)
                {
                    serverConfiguration.ReportOnly = !appSettings.EnableRemediation.Value;
                }
                if (appSettings.ResolveIpToHostName != null)
                {
                    serverConfiguration.ResolveIpToHostName = appSettings.ResolveIpToHostName.Value;
                }                          
                //save changes to serverconfiguration
                BizLogicMgr.Instance.SaveServerConfig(serverConfiguration, false);
            }
            catch (ExceptionNotFound)
            {
                // An id that does not match the server configuration's ID is logged and rethrown
                // unchanged. Other failures are logged by the next catch and also rethrown.
                LocksmithLog.ServiceLogger.ErrorFormat(Util.FilterUserInputForLogging("UpdateAppSettings - App settings id {0} not found."), id);
                throw;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("Failed to update ServerConfigVO.", ex);
                throw;
            }
        }
    }
}

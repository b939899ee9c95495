/*
 * Contract for reading all application settings and updating one entry by Guid.
 */
using System.Collections.Generic;
using System.ServiceModel;
using BusinessObjects;
using System;

namespace LocksmithBusinessLogic.SystemMgmt
{
    public interface IAppSettingsManager
    {
        IList<AppSettings> GetAppSettings();
        void UpdateAppSettings(System.Guid id, AppSettings appsettings);
    }
}

/*
 * Contract for reading instant-on settings and updating one entry by id, with the user and client
 * id supplied.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BusinessObjects;

namespace LocksmithBusinessLogic.SystemMgmt
{
    public interface IInstantOnSettings
    {
        IList<InstantOnSettings> GetInstantOnSettings();
        void UpdateInstantOnSettings(Guid id, InstantOnSettings settings, string user, string clientId);
    }
}

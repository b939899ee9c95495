/*
 * Builds and sends one device request. It collects named configuration items (MCOs), target
 * devices with their credentials, and request options, then starts the request asynchronously with
 * an event callback. Each McoDatRequest owns one request object and an IP-address-to-database-id
 * map that AddDevices fills. MCOs and devices must be added before SubmitRequest, because
 * SubmitRequest applies the options and sends the request. AssessmentMcoRequest builds a complete
 * assessment request in its constructor. It combines the policy's identity and verification items
 * with the caller's items, adds the devices as get operations, and then lets each qualifying item
 * add itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using DataObjects;
using LocksmithCore;
using LocksmithBusinessLogic;
using PolicyFramework;

namespace AssessmentRemediation
{
    /// <summary>
    /// Wraps one outgoing request; an instance is meant to be filled by the Add methods and then
    /// submitted once through SubmitRequest.
    /// </summary>
    public class McoDatRequest
    {
        /// <summary>
        /// Created in the constructor and never replaced; every Add method and SubmitRequest mutate
        /// this same object.
        /// </summary>
        private McoTranslation.Message.McoDevicesRequest request;

        /// <summary>
        /// Keyed by device IP address; when two database ids share an address, only the first one
        /// added is kept.
        /// </summary>
        private Dictionary<string, Guid> devices;

        internal McoTranslation.Message.McoDevicesRequest Request
        {
            get { return this.request; }
        }

        internal Dictionary<string, Guid> Devices
        {
            get { return devices; }
        }

        public McoDatRequest()
        {
            this.request = new McoTranslation.Message.McoDevicesRequest();
            this.devices = new Dictionary<string, Guid>();
        }

        /// <summary>
        /// Access rights become complex MCOs and every other resource a simple one. Parameters are
        /// attached before the duplicate check, so when an MCO with the same name already exists,
        /// this new MCO and its parameters are discarded and false is returned.
        /// </summary>
        internal bool AddMcoToRequest(ItemId itemId, IDictionary<string, string> parameters)
        {
            McoCommonLib.MCObjectModel.Mco mco = null;
            if (itemId.Resource == ResourceType.AccessRight)
            {
                mco = CreateComplexMco(itemId);
            }
            else
            {
                mco = CreateSimpleMco(itemId);
            }
            AddParametersToMco(mco, parameters);
            return AddMco(mco);
        }

        /// <summary>
        /// Same simple/complex choice as the other overloads, but with a null value and no
        /// parameters; returns false for a duplicate name.
        /// </summary>
        internal bool AddMcoToRequest(ItemId itemId)
        {
            McoCommonLib.MCObjectModel.Mco mco = null;
            if (itemId.Resource == ResourceType.AccessRight)
            {
                mco = new McoCommonLib.MCObjectModel.Mco(itemId.GetConfigItemId(), null, McoCommonLib.MCObjectModel.McoType.Complex);
            }
            else
            {
                mco = new McoCommonLib.MCObjectModel.Mco(itemId.GetConfigItemId(), null, McoCommonLib.MCObjectModel.McoType.Simple);
            }
            return AddMco(mco);
        }

        /// <summary>
        /// Like the parameter overload, but the MCO also carries the given value; passing a null
        /// value gives the same MCO as the value-less overload.
        /// </summary>
        internal bool AddMcoToRequest(ItemId itemId, object value, IDictionary<string, string> parameters)
        {
            McoCommonLib.MCObjectModel.Mco mco = null;
            if (itemId.Resource == ResourceType.AccessRight)
            {
                mco = CreateComplexMco(itemId, value);
            }
            else
            {
                mco = CreateSimpleMco(itemId, value);
            }
            AddParametersToMco(mco, parameters);
            return AddMco(mco);
        }

        internal bool AddParameterToRequest(ItemId itemId, ItemId paramId, object paramValue)
        {
            bool foundMco = false;
            // Matches on itemId.Name; SingleOrDefault returns null when nothing matches and throws
            // InvalidOperationException when more than one MCO has that name.
            McoCommonLib.MCObjectModel.Mco mco = (from x in this.Request.Mcos where x.Name == itemId.Name select x).SingleOrDefault();
            if(mco != null)
            {
                mco.AddParameter(paramId.GetConfigItemId(), paramValue);
                foundMco = true;
            }

            // False means no MCO of that name was in the request, so the parameter was not added
            // anywhere.
            return foundMco;
        }

        /// <summary>
        /// Associate options for the DAT request
        /// </summary>
        /// <param name="mcoRequest"></param>
        internal void SetRequestOptions(McoTranslation.Message.McoDevicesRequest mcoRequest)
        {
            // Assigning a fresh options object discards anything set on Options before, which is
            // why SubmitRequest sets its timeouts only after calling this method.
            mcoRequest.Options = new EapDeviceLib.RequestOptions();
            
            // Both list settings come from constants through ConvertLSFWConfigSettings, so an
            // unrecognised value ends up as NotSet rather than failing.
            mcoRequest.Options.WhiteListSetting = this.ConvertLSFWConfigSettings(DataConstants.eapFWWhiteListSetting);
            mcoRequest.Options.BlackListSetting = this.ConvertLSFWConfigSettings(DataConstants.eapFWBlackListSetting);
            
            mcoRequest.Options.IgnoreDSSManagementServer = DataConstants.ignoreDSSManagementServer;
            mcoRequest.Options.RetryLimit = DataConstants.eapRetryLimit;
            mcoRequest.Options.EnableVarbindDiscovery = false;
            LocksmithLog.ServiceLogger.Debug("DatRequest - Options:  blackList: " + mcoRequest.Options.BlackListSetting.ToString()
                            + " whiteList: " + mcoRequest.Options.WhiteListSetting.ToString()
                            + " blackList: " + mcoRequest.Options.BlackListSetting.ToString()
                            + " ignoreDSS: " + mcoRequest.Options.IgnoreDSSManagementServer.ToString());
        }

        internal EapDeviceLib.DeviceCredentials CreateDeviceCredentials(Credentials c)
        {
            // Starts from the library's default credentials and copies only the fields whose Set
            // flag is true on the stored record; unflagged fields keep the library defaults.
            EapDeviceLib.DeviceCredentials credentials = new EapDeviceLib.DeviceCredentials();
            //Because some of the devices are on the white list and some are on the blacklist, we need to only use the credentials provided
            credentials.EnablePublicFallback = false;
            if (c.FlagAdminPasswordSet)
            {
                credentials.AdminPassword = c.AdminPassword;
            }
            if (c.FlagBootloaderPasswordSet)
            {
                credentials.BootLoaderPassword = c.BootloaderPassword;
            }
            if (c.FlagFileSystemPasswordSet)
            {
                credentials.FileSystemPassword = c.FileSystemPassword;
            }
            if (c.FlagPjlPasswordSet)
            {
                credentials.PjlPassword = c.PjlPassword;
            }
            if (c.FlagSnmpV1GetCommunityNameSet)
            {
                credentials.SnmpGetCommunityName = c.SnmpV1GetCommunityName;
            }
            if (c.FlagSnmpV1SetCommunityNameSet)
            {
                credentials.SnmpSetCommunityName = c.SnmpV1SetCommunityName;
            }
            if (c.FlagSnmpV3AuthenticationPasswordSet)
            {
                credentials.SnmpV3AuthenticationPassword = c.SnmpV3AuthenticationPassword;
            }
            if (c.FlagSnmpV3PrivacyPasswordSet)
            {
                credentials.SnmpV3PrivacyPassword = c.SnmpV3PrivacyPassword;
            }
            if (c.FlagSnmpV3UserNameSet)
            {
                credentials.SnmpV3Username = c.SnmpV3UserName;
            }
            if (c.FlagSnmpV3PrivacyProtocolSet)
            {
                // Any protocol other than Des maps to Aes, for example an unrecognised value
                // becomes Aes.
                if (c.SnmpV3PrivacyProtocol == LSSnmpV3PrivacyProtocolType.Des)
                {
                    credentials.SnmpV3PrivacyProtocol = EapDeviceLib.DeviceCredentials.SnmpV3PrivacyProtocolType.Des;
                }
                else
                {
                    credentials.SnmpV3PrivacyProtocol = EapDeviceLib.DeviceCredentials.SnmpV3PrivacyProtocolType.Aes;
                }
            }
            if (c.FlagSnmpV3AuthenticationProtocolSet)
            {
                // Any protocol other than Md5 maps to Sha here, whereas UpdateCredentialProfile
                // maps anything other than Sha to Md5.
                if (c.SnmpV3AuthenticationProtocol == LSSnmpV3AuthenticationProtocolType.Md5)
                {
                    credentials.SnmpV3AuthenticationProtocol = EapDeviceLib.DeviceCredentials.SnmpV3AuthenticationProtocolType.Md5;
                }
                else
                {
                    credentials.SnmpV3AuthenticationProtocol = EapDeviceLib.DeviceCredentials.SnmpV3AuthenticationProtocolType.Sha;
                }
            }
            return credentials;
        }

        /// <summary>
        /// Add a list of devices to the request. DAT requests can check to verify that a device is able to respond 
        /// to Get requests. We can either use default credentials or set them to tailor to the device
        /// </summary>
        /// <param name="deviceList"></param>
        /// <param name="requestType"></param>
        internal void AddDevices(IDictionary<string, Guid> deviceList, EapDeviceLib.RequestOperationType requestType)
        {
            // Both locals are reused across iterations; each successful iteration overwrites them
            // before they are used.
            Device currentDevice = null;
            EapDeviceLib.DeviceCredentials credentials = null;
            
            try
            {
                foreach (KeyValuePair<string, Guid> deviceitem in deviceList)
                {
                    try
                    {
                        // The cast fails with InvalidCastException if the stored object is not a
                        // Device; that falls into the general catch below and skips this entry.
                        currentDevice = (Device)BaseDataObjects.Get(deviceitem.Value, typeof(Device));
                        // Clearing and saving the flag happens for every loaded device, before
                        // credentials are built and before the device is known to be added.
                        if (currentDevice.NotLicensedForAssessmentError)
                        {
                            currentDevice.NotLicensedForAssessmentError = false;
                            currentDevice.Save();
                        }
                        credentials = this.CreateDeviceCredentials(currentDevice.Credentials);
                        // The stored credentials are built first and then overlaid from the
                        // default or global set, so overlay values win for the fields they touch.
                        credentials = UpdateDeviceCredentials(currentDevice, credentials);
                        // Set after the overlay, so the device's own certificate-validation
                        // setting always decides this flag.
                        credentials.RequireValidTLSCertificate = currentDevice.EnforceSslCertifcateValidation;
                    }
                    catch (ExceptionDatabaseConnection)
                    {
                        // Database connection and database-full failures abort the whole loop; the
                        // outer catch logs them and rethrows.
                        throw;
                    }
                    catch (ExceptionDatabaseFull)
                    {
                        throw;
                    }
                    catch (Exception exception)
                    {
                        LocksmithLog.ServiceLogger.Error("DatRequest.GetDeviceAccessForDevices Error getting credentials - Using default credentials: " + deviceitem.Key + " dbid: " + deviceitem.Value.ToString() + " " +  exception.Message );
                        // Any other failure for one device skips that device entirely: it is
                        // neither added to the request nor to the address map.
                        continue;
                    }
                    string address = currentDevice.IPAddress;
                    // An address already in the map is skipped, so a second GUID with the same IP
                    // contributes nothing to the request.
                    if (!devices.ContainsKey(address))
                    {
                        McoTranslation.Message.DeviceInformation deviceInfo = new McoTranslation.Message.DeviceInformation();
                        deviceInfo.DeviceAddress = address;
                        deviceInfo.DeviceCredentials = credentials;
                        deviceInfo.RequestOperationType = requestType;
                        Request.AddDevice(deviceInfo);
                        // we will need to keep a cross reference of IP->GUID internally in this request because DAT assumes that all devices 
                        // have been discovered
                        devices.Add(address, deviceitem.Value);
                        LocksmithLog.ServiceLogger.DebugFormat("RequestManager.AddDevices Added device {0} into DAT Client Request ID {1}", address, Request.Id.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                // Logs every failure that leaves the loop, including the rethrown database
                // exceptions, and rethrows it unchanged.
                LocksmithLog.ServiceLogger.Error("RequestManager.AddDevicesToRequest unexpected error: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// When a credential retry is required, update the device credentials from the default or global
        /// credential set, depending on the credential type of the device
        /// </summary>
        private EapDeviceLib.DeviceCredentials UpdateDeviceCredentials(Device device, EapDeviceLib.DeviceCredentials credentials)
        {
            // Both credential sets are loaded on every call, once per device, even when no retry
            // is required.
            Credentials _credentialsDefault = (Credentials)BaseDataObjects.Get(LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.DefaultCredentialID, typeof(Credentials));
            Credentials _credentialsGlobal = (Credentials)BaseDataObjects.Get(LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.GlobalCredentialID, typeof(Credentials));

            LocksmithLog.ServiceLogger.DebugFormat("RequestManager.UpdateDeviceCredentials updating profile for device {0} , with credentials {1} ", device.IPAddress, device.Credentialtype);
            // Only devices flagged for credential retry with type Default or Global are overlaid;
            // every other case returns the credentials unchanged.
            if (device.IsCredentialRetryRequired == true)
            {
                switch (device.Credentialtype)
                {
                    case CredentialType.Default:
                        credentials = UpdateCredentialProfile(device, _credentialsDefault, credentials);
                        break;

                    case CredentialType.Global:
                        credentials = UpdateCredentialProfile(device, _credentialsGlobal, credentials);
                        break;
                }
            }
            return credentials;
        }


        /// <summary>
        /// Update the device credentials with specific information based on the device profile.
        /// </summary>
        private EapDeviceLib.DeviceCredentials UpdateCredentialProfile(Device device, Credentials credentialsToUpdate, EapDeviceLib.DeviceCredentials credentials)
        {
            // Overlays fields chosen by the device's recorded credential statuses. A working admin
            // credential copies the admin, PJL and bootloader passwords. A Default-type device
            // that cannot be reached through admin, but has both SNMPv1 credentials working and an
            // SNMPv3 status other than No, gets only the admin password.
            if (device.AdminCredentialWorks == LSCredentialStatus.Yes)
            {
                credentials.AdminPassword = credentialsToUpdate.AdminPassword;
                credentials.PjlPassword = credentialsToUpdate.PjlPassword;
                credentials.BootLoaderPassword = credentialsToUpdate.BootloaderPassword;
                LocksmithLog.ServiceLogger.DebugFormat("McoDatRequest::UpdateCredentialProfile - Device: {0} REQ CredentialType: {1} ... Credential updated - Admin", device.IPAddress, device.Credentialtype);
            }
            else if (device.Credentialtype == CredentialType.Default && device.AdminCredentialWorks == LSCredentialStatus.ErrorNoCommunicationsPossible && device.SnmpV1ReadWorks == LSCredentialStatus.Yes &&
                    device.SnmpV1ReadWriteWorks == LSCredentialStatus.Yes && device.SnmpV3Works != LSCredentialStatus.No)
            {
                credentials.AdminPassword = credentialsToUpdate.AdminPassword;
                LocksmithLog.ServiceLogger.DebugFormat("McoDatRequest::UpdateCredentialProfile - Device: {0} REQ CredentialType: {1} ... Credential updated - Admin", device.IPAddress, device.Credentialtype);
            }

            // Independent of the admin branches, so a device with both statuses Yes receives the
            // same bootloader password twice.
            if (device.BootLoaderCredentialWorks == LSCredentialStatus.Yes)
            {
                credentials.BootLoaderPassword = credentialsToUpdate.BootloaderPassword;
                LocksmithLog.ServiceLogger.DebugFormat("McoDatRequest::UpdateCredentialProfile - Device: {0} REQ CredentialType: {1} ... Credential updated - BootLoader", device.IPAddress, device.Credentialtype);
            }

            // The SNMPv1 read and write community names are overlaid separately, each only when
            // its own status is Yes.
            if (device.SnmpV1ReadWorks == LSCredentialStatus.Yes)
            {
                credentials.SnmpGetCommunityName = credentialsToUpdate.SnmpV1GetCommunityName;
                LocksmithLog.ServiceLogger.DebugFormat("McoDatRequest::UpdateCredentialProfile - Device: {0} REQ CredentialType: {1} ... Credential updated - SNMP v1 read", device.IPAddress, device.Credentialtype);
            }

            if (device.SnmpV1ReadWriteWorks == LSCredentialStatus.Yes)
            {
                credentials.SnmpSetCommunityName = credentialsToUpdate.SnmpV1SetCommunityName;
                LocksmithLog.ServiceLogger.DebugFormat("McoDatRequest::UpdateCredentialProfile - Device: {0} REQ CredentialType: {1} ... Credential updated - SNMP v1 Read/Write", device.IPAddress, device.Credentialtype);
            }

            // SNMPv3 fields are replaced when v3 works, or when its status is unreachable, blocked
            // or not set and no username came from the stored record. For example, NotSet with an
            // empty username takes the overlay, while NotSet with a stored username keeps the
            // device's values.
            if ((device.SnmpV3Works == LSCredentialStatus.Yes) || ((device.SnmpV3Works == LSCredentialStatus.ErrorNoCommunicationsPossible || device.SnmpV3Works == LSCredentialStatus.BlockedFromCommunication || device.SnmpV3Works == LSCredentialStatus.NotSet) && String.IsNullOrEmpty(credentials.SnmpV3Username)))
            {
                credentials.SnmpV3Username = credentialsToUpdate.SnmpV3UserName;
                credentials.SnmpV3AuthenticationPassword = credentialsToUpdate.SnmpV3AuthenticationPassword;
                credentials.SnmpV3PrivacyPassword = credentialsToUpdate.SnmpV3PrivacyPassword;
                // Anything other than Sha maps to Md5, and anything other than Des maps to Aes.
                credentials.SnmpV3AuthenticationProtocol = (credentialsToUpdate.SnmpV3AuthenticationProtocol == LSSnmpV3AuthenticationProtocolType.Sha ? EapDeviceLib.DeviceCredentials.SnmpV3AuthenticationProtocolType.Sha : EapDeviceLib.DeviceCredentials.SnmpV3AuthenticationProtocolType.Md5);
                credentials.SnmpV3PrivacyProtocol = (credentialsToUpdate.SnmpV3PrivacyProtocol == LSSnmpV3PrivacyProtocolType.Des ? EapDeviceLib.DeviceCredentials.SnmpV3PrivacyProtocolType.Des : EapDeviceLib.DeviceCredentials.SnmpV3PrivacyProtocolType.Aes);
                LocksmithLog.ServiceLogger.DebugFormat("McoDatRequest::UpdateCredentialProfile - Device: {0} REQ CredentialType: {1} ... Credential updated - SNMP v3", device.IPAddress, device.Credentialtype);
            }
            return credentials;
        }

        internal Guid SubmitRequest(McoEapEventCallback eapEventCallback, bool defaultTimeOut = true)
        {
            // Options must be reset before the timeout lines below, because SetRequestOptions
            // replaces the whole options object.
            this.SetRequestOptions(this.Request);
            if(!defaultTimeOut)
            {
                // Verification mode uses its own timeout constant and zero retries, so an
                // unresponsive device fails after a single attempt.
                Request.Options.SnmpTimeout = EapNetworkLib.SnmpTimeout.CreateWithMilliseconds(DataConstants.verificationSnmpRequestTimeout);
                Request.Options.RetryLimit = 0;
            }
            else
            {
                Request.Options.SnmpTimeout = EapNetworkLib.SnmpTimeout.CreateWithMilliseconds(DataConstants.snmpRequestTimeout);
            }
            
            LocksmithLog.ServiceLogger.Debug("DatAssessmentRequest.SubmitAssessmentRequest - Client Request ID: " + Request.Id.ToString());
            // The callback is registered before the request is started, so events from the request
            // can reach it.
            McoEapEventManager.RegisterForEvents(Request, eapEventCallback);

            // The returned value is not kept, so this method returns without waiting for the
            // response.
            Request.GetResponseAsync();

            // The request id lets the caller correlate later events with this request; the address
            // map in Devices translates results back to database ids.
            return Request.Id;
        }

        internal static McoCommonLib.MCObjectModel.Mco CreateSimpleMco(ItemId itemId, object value = null)
        {
            // Shared by the instance overloads; the value defaults to null when omitted.
            return new McoCommonLib.MCObjectModel.Mco(itemId.GetConfigItemId(), value, McoCommonLib.MCObjectModel.McoType.Simple);
        }

        internal static McoCommonLib.MCObjectModel.Mco CreateComplexMco(ItemId itemId, object value = null)
        {
            return new McoCommonLib.MCObjectModel.Mco(itemId.GetConfigItemId(), value, McoCommonLib.MCObjectModel.McoType.Complex);
        }

        private static void AddParametersToMco(McoCommonLib.MCObjectModel.Mco mco, IDictionary<string, string> parameters)
        {
            // Each key is parsed as an ItemId to get its configuration id, and the value is
            // attached as a string; a null dictionary throws NullReferenceException here.
            foreach(KeyValuePair<string, string> param in parameters)
            {
                mco.AddParameter((new ItemId(param.Key)).GetConfigItemId(), param.Value);
            }
        }

        /// <summary>
        /// Add an MCO to request if it does not exist
        /// </summary>
        /// <param name="mco"></param>
        /// <returns>false when mco is a duplicate; otherwise true</returns>
        private bool AddMco(McoCommonLib.MCObjectModel.Mco mco)
        {
            // Duplicates are detected only by name, so two MCOs with the same name but different
            // values or types still count as duplicates.
            if(Request.Mcos.Any(x => x.Name.Equals(mco.Name)))
            {
                return false;
            }
            Request.AddMco(mco);

            return true;
        }

        /// <summary>
        /// Convert our enum to the data access enum
        /// </summary>
        /// <param name="setting"></param>
        private EapDeviceLib.ListEnableType ConvertLSFWConfigSettings(Common.LSCheckFWSettingListEnableType setting)
        {
            switch (setting)
            {
                case Common.LSCheckFWSettingListEnableType.NotSet:
                    return EapDeviceLib.ListEnableType.NotSet;

                case Common.LSCheckFWSettingListEnableType.Disabled:
                    return EapDeviceLib.ListEnableType.Disabled;

                case Common.LSCheckFWSettingListEnableType.Enabled:
                    return EapDeviceLib.ListEnableType.Enabled;

                default:
                    // An unknown enum value is logged and treated as NotSet rather than throwing,
                    // so the request is still sent.
                    LocksmithLog.ServiceLogger.Error("McoRequest.ConvertLSFWConfigSettings Invalid LSCheckFWSettingListEnableType: " + setting.ToString());
                    return EapDeviceLib.ListEnableType.NotSet;
            }
        }
    }

    /// <summary>
    /// The whole request is assembled in the constructor; callers only need to submit it
    /// afterwards.
    /// </summary>
    internal class AssessmentMcoRequest : McoDatRequest
    {
        /// <summary>
        /// Holds the caller's name-to-GUID map, which is distinct from the base class's private
        /// IP-address map that AddDevices fills.
        /// </summary>
        protected IDictionary<string, Guid> devices;
        protected List<DeviceItem> deviceItems = new List<DeviceItem>();

        public AssessmentMcoRequest(List<DeviceItem> deviceItemsToAssess, IDictionary<string, Guid> devices, Policy policy)
        {
            AssessmentParser parser = new AssessmentParser(policy);
            // Identity items come first, then verification items, then the caller's items, and
            // they are added to the request in that order.
            deviceItems.AddRange(parser.CreateIdentityItems());
            deviceItems.AddRange(parser.CreateVerificationItems());
            deviceItems.AddRange(deviceItemsToAssess);
            this.devices = devices;

            InitializeRequest();
        }

        /// <summary>
        /// Adds the devices to be assessed to an object that later is used to create a DAT request and hydrate it with the appropriate credentials.
        /// </summary>
        void InitializeRequest()
        {
            // Every device is added as a get operation, with the credential handling done by the
            // base AddDevices.
            AddDevices(devices, EapDeviceLib.RequestOperationType.GetOid);
            // The list is initialised at its declaration and only appended to, so this check never
            // fails here.
            if (deviceItems != null)
            {
                foreach (DeviceItem item in deviceItems)
                {
                    // Only items used for identification, verification or metadata, or marked as
                    // assessment items, are added; all other items are skipped.
                    if (item.ItemUses.Contains(ItemUseType.Identification) || item.ItemUses.Contains(ItemUseType.Verification) || item.ItemUses.Contains(ItemUseType.MetaData)
                        || item.IsAssessmentItem)
                    {
                        item.AddToRequest(this);
                    }
                }
            }
        }
    }

}

/*
 * Maps the server configuration's Instant On fields to and from an InstantOnSettings record, plus
 * the device serial-number list, which is stored separately as XML. GetInstantOnSettings reads the
 * configuration and parses the stored XML into a string list. UpdateInstantOnSettings checks the
 * id, runs InstantOnSettingsValidation, applies the fields for the chosen authentication mode,
 * confirms that the automatic-remediation policy is Ready, and saves the configuration.
 * ConvertToXml and GetSerialNumberFilterList write and read the same SerialNumbers/SerialNumber
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithCore;
using EapXmlRepository;

namespace LocksmithBusinessLogic.SystemMgmt
{
    /// <summary>
    /// Reads and updates the instant on settings in the server configuration
    /// </summary>
    public class InstantOnSettingsManager : IInstantOnSettings
    {
        private const string serialNumberElement = "SerialNumbers/SerialNumber";
        /// <summary>
        /// These element names are used by ConvertToXml and must match the path that
        /// GetSerialNumberFilterList queries.
        /// </summary>
        private const string serialNumbers = "SerialNumbers";
        private const string serialNumber = "SerialNumber";
        
        /// <summary>
        /// Gets the Instant ON settings from server config
        /// </summary>
        public IList<InstantOnSettings> GetInstantOnSettings()
        {
            LocksmithLog.ServiceLogger.Debug("GetInstantOnSettings");
            // At most one entry is returned. Any failure, including unreadable serial-number XML,
            // is logged and leaves the list empty.
            List<InstantOnSettings> settingsList = new List<InstantOnSettings>();

            try
            {
                //get application settings from server config
                ServerConfigVO serverConfiguration = BizLogicMgr.Instance.GetServerConfigVO();

                // Get the Serial numbers from DB
                List<string> deviceSerialNumbers = GetSerialNumberFilterList();

                //create applicationSetting
                InstantOnSettings settings = new InstantOnSettings()
                {
                    Id = serverConfiguration.ID,
                    AuthenticationMode = serverConfiguration.HdapAuthenticationMode,
                    CertificateThumbprint = serverConfiguration.HdapConnectCertThumbprint,
                    DeviceSerialNumbers = deviceSerialNumbers,
                    EnableAutomaticRemediation = serverConfiguration.DoAutoAssessmentOnHdapAnnouncement,
                    EnableInstantOn = serverConfiguration.UseHdapListener,
                    PolicyId = serverConfiguration.ActiveHdapPolicyID,
                    UseDeviceSerialNumberList = serverConfiguration.DoSerialNumberAuthenticationHdap
                };
                //add applicationSetting to the list
                settingsList.Add(settings);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("Failed to get InstantOn settings.", ex);
            }
            return settingsList;
        }

        /// <summary>
        /// Updates Instant ON Settings in server configuration.
        /// </summary>
        public void UpdateInstantOnSettings(Guid id, InstantOnSettings settings, string user, string clientId)
        {
            LocksmithLog.ServiceLogger.Debug("UpdateInstantOnSettings");
            if (id.Equals(Guid.Empty))
                throw new System.ArgumentException("Empty InstantOn settings id.");
            if (settings == null)
            {
                string msg = "Invalid argument for UpdateInstantOnSettings";
                LocksmithLog.ServiceLogger.Error(msg);
                throw new System.ArgumentException(msg);
            }

            //get serverconfiguration
            ServerConfigVO serverConfiguration = BizLogicMgr.Instance.GetServerConfigVO();

            //modify application settings in the server configuration
            if (!(id.Equals(serverConfiguration.ID)))
                throw new ExceptionNotFound();
            // Validation runs before any field is changed, so a rejected request leaves the loaded
            // configuration as it was. The id mismatch just above throws ExceptionNotFound outside
            // the try, so the catch below does not log it.
            InstantOnSettingsValidation.ValidateInstantOnSettings(settings, user, clientId);

            try
            {
                // Set the Instant On settings
                if (settings.EnableInstantOn.HasValue)
                {
                    // Only an explicit true applies the mode, thumbprint, serial list and
                    // remediation fields. False or null skips them, so their stored values stay.
                    // The line after this block then updates only the listener flag, and a null
                    // value keeps that flag as well.
                    if (settings.EnableInstantOn.Value)
                    {
                        serverConfiguration.UseHdapListener = settings.EnableInstantOn.Value;

                        serverConfiguration.HdapAuthenticationMode = settings.AuthenticationMode;
                        // Fields for the mode that was not chosen are left as stored; for example,
                        // switching to SerialNumber keeps the old thumbprint.
                        if (settings.AuthenticationMode == HdapAuthenticationMode.Certificate)
                        {
                            serverConfiguration.HdapConnectCertThumbprint = settings.CertificateThumbprint;
                        }
                        if (settings.AuthenticationMode == HdapAuthenticationMode.SerialNumber)
                        {
                            serverConfiguration.DoSerialNumberAuthenticationHdap = settings.UseDeviceSerialNumberList;
                            if (settings.UseDeviceSerialNumberList)
                            {
                                string serialNumberFilterList = ConvertToXml(settings.DeviceSerialNumbers);
                                // The serial list is saved at once through its own call, ahead of
                                // the SaveServerConfig at the end, so it is already stored if a
                                // later step throws. An empty list is stored as an empty
                                // SerialNumbers element.
                                BizLogicMgr.Instance.SaveSerialNumberFilters(serialNumberFilterList);
                            }
                        }
                        serverConfiguration.DoAutoAssessmentOnHdapAnnouncement = settings.EnableAutomaticRemediation;
                        // Check if the policy given is Valid
                        if (settings.EnableAutomaticRemediation)
                        {
                            try
                            {
                                State policyConfigMgrState;
                                PolicyState retPolicyState;
                                // The validator only checks that the policy exists. Here its state
                                // must also be Ready before it becomes the active Instant On
                                // policy.
                                PolicyVO policyVO = BizLogicMgr.Instance.GetPolicy(settings.PolicyId, false, false, true,
                                    user, clientId, out policyConfigMgrState, out retPolicyState);

                                if (policyVO.PolicyMetaDataVO.PolicyState != PolicyState.Ready)
                                    throw new ArgumentException("Policy status is not Valid. Policy should be Valid to become instant on policy.");
                                else
                                    // Set the Active Policies
                                    serverConfiguration.ActiveHdapPolicyID = settings.PolicyId;
                            }
                            catch (ExceptionNotFound)
                            {
                                // A missing policy is turned into an ArgumentException, the same
                                // kind as the Ready check, so callers see one error type for a bad
                                // policy id.
                                LocksmithLog.ServiceLogger.Warn("InstantOnSettingsManager.UpdateInstantOnSettings - " +
                                "Policy was deleted or doesn't exist, throwing argument error: " + settings.PolicyId);
                                throw new ArgumentException("Policy was deleted or doesn't exist");
                            }
                        }
                    }
                }

                // If the Instant On setting is false, just reset it
                serverConfiguration.UseHdapListener = settings.EnableInstantOn ?? serverConfiguration.UseHdapListener;

                //save changes to serverconfiguration
                BizLogicMgr.Instance.SaveServerConfig(serverConfiguration, false);
            }
            catch (Exception ex)
            {
                // Every failure in the apply-and-save step is logged and rethrown unchanged.
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to Update InstantOnSettings.", ex);
                throw;
            }
        }

        /// <summary>
        /// Reads the stored filter XML without schema validation. It returns the text of each
        /// SerialNumber under a SerialNumbers element at any depth, trimmed, so an element text of
        /// ' A1 ' yields 'A1'.
        /// </summary>
        private List<string> GetSerialNumberFilterList()
        {
            List<string> serialNumberFilters = new List<string>();

            SerialNumberFilters filter = BizLogicMgr.Instance.GetSerialNumberFilter();
            XDocument doc = EapXml.LoadXDocumentNoValidate(filter.Entries);

            foreach (XElement serialname in doc.XPathSelectElements("//SerialNumbers/SerialNumber"))
            {
                serialNumberFilters.Add(serialname.Value.Trim());
            }
            return serialNumberFilters;
        }

        /// <summary>
        /// Convert Serial numbers list to xml
        /// </summary>
        private string ConvertToXml(List<string> serialNumbersList)
        {
            string xmlversion = "1.0";
            string encoding = "UTF-8";

            //Create simple XML file format

            XmlDocument xmldoc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = xmldoc.CreateXmlDeclaration(xmlversion, encoding, null);
            xmldoc.AppendChild(xmldecl);
            XmlElement child;
            XmlElement parent;
            parent = xmldoc.CreateElement(serialNumbers);
            xmldoc.AppendChild(parent);
            foreach (var serialNumberValue in serialNumbersList)
            {
                child = xmldoc.CreateElement(serialNumber);
                // InnerText escapes characters such as & and <, so any serial text is stored as
                // plain text.
                child.InnerText = serialNumberValue;
                parent.AppendChild(child);
            }
            // Only the root element is returned, so the XML declaration built above is not part of
            // the string. Two serials A1 and B2 give a SerialNumbers root with two SerialNumber
            // children in list order; an empty list gives an empty root. A null list would fail in
            // the loop, but the validator rejects null when the list option is on in SerialNumber
            // mode.
            return parent.OuterXml;
        }
    }
}

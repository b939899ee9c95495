/*
 * Turns an assessment's recommendations into MCO set requests for a group of devices. The
 * constructor gathers identity items from the policy and stores the devices and results, then
 * calls InitializeRequest. InitializeRequest registers the devices and adds one MCO entry for each
 * action of each recommendation that allows automatic remediation. Each action's value is picked
 * by its DAT item name: most values pass through as typed values, while ACLs, erase modes,
 * announcement flags, RBAC roles, role assignments and IPsec policies are reshaped first. The
 * private Transform methods read only their argument, share no state and return a new object that
 * AddMcoToRequest, inherited from McoDatRequest, takes as the payload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using McoCommonLib.MCObjectModel;
using EapDeviceLib;
using DataObjects;
using PolicyFramework;
using Common;

namespace AssessmentRemediation
{
    /// <summary>
    /// Sends MCO payloads to emp
    /// </summary>
    internal class RemediationMcoRequest : McoDatRequest
    {
        /// <summary>
        /// Metaic id and McoItem for the preference items to apply.
        /// </summary>
        protected IDictionary<string, Guid> devices;
        /// <summary>
        /// Read once by InitializeRequest, which walks its Recommendations list; the constructor
        /// must assign it before that call.
        /// </summary>
        protected AssessmentResults assessmentResults;

        /// <summary>
        /// Contains the list of device items necessary to send a preference to and
        /// receive a response back from the emp module.
        /// </summary>
        protected List<DeviceItem> deviceItems = new List<DeviceItem>();

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="assessmentResults"></param>
        /// <param name="devices"></param>
        /// <param name="policy"></param>
        public RemediationMcoRequest(AssessmentResults assessmentResults, IDictionary<string, Guid> devices, Policy policy)
        {
            // The parser is built from the policy only to produce identity items and is not kept
            // after construction.
            AssessmentParser parser = new AssessmentParser(policy);
            // Identity items are appended to the list created by the field initializer, before any
            // MCO is added to the request.
            deviceItems.AddRange(parser.CreateIdentityItems());
            // Stored as given; AddDevices reads it during InitializeRequest.
            this.devices = devices;
            this.assessmentResults = assessmentResults;

            // Must run last, because it reads devices and assessmentResults; calling it earlier
            // would hand null to AddDevices and fail on the Recommendations access.
            InitializeRequest();
        }

        /// <summary>
        /// Builds the request body. It first registers the devices, then adds one MCO per action of
        /// each auto-remediable recommendation, in list order.
        /// </summary>
        private void InitializeRequest()
        {
            // Devices are registered with RequestOperationType.Set before any MCO is added to the
            // request.
            AddDevices(devices, RequestOperationType.Set);

            // Recommendations must be non-null; an empty list leaves the request holding only the
            // registered devices.
            List<Recommendation> recommendations = assessmentResults.Recommendations;
            foreach (Recommendation recommendation in recommendations)
            {
                // A recommendation that fails OkForAutomaticRemediation is skipped whole, so none
                // of its actions reach the request.
                if (recommendation.OkForAutomaticRemediation())
                {
                    // Actions are added in list order within each recommendation.
                    foreach (RecommendationAction recommendationAction in recommendation.RecommendationActions)
                    {
                        // Every branch below assigns value, so it is always set before
                        // AddMcoToRequest; a transform that returns null leaves it null.
                        object value;

                        // Branches are tested in this order and the first match wins. Acl,
                        // AccessControlPermissions, AssignRolesToUser and IPSec are matched with
                        // ==, an exact ordinal comparison, so "acl" falls through to the default
                        // branch. The erase-mode and announcement names ignore case.
                        if (recommendationAction.DatItemId.Name == "Acl")
                        {
                            // ACL values are sent in the dictionary form returned by
                            // ValueAsDictionary, not as the typed value.
                            value = recommendationAction.ActionValue.LabelValue.ValueAsDictionary();
                        }
                        else if (recommendationAction.DatItemId.Name.Equals("SecureFileEraseMode", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The erase-mode and announcement branches pass the typed value, which
                            // their transforms turn into text with ToString before matching.
                            value = TransformSecureFileEraseModeToMco(recommendationAction.ActionValue.LabelValue.GetTypedValue());
                        }
                        else if (recommendationAction.DatItemId.Name.Equals("DeviceAnnouncementEnable", StringComparison.InvariantCultureIgnoreCase) ||
                                 recommendationAction.DatItemId.Name.Equals("DeviceAnnouncementRequireMutualAuth", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Two item names share this branch. For either one, text "true"
                            // becomes "Enabled" and "false" becomes "Disabled", in any letter
                            // case.
                            value = TransformDeviceAnnouncementToMco(recommendationAction.ActionValue.LabelValue.GetTypedValue());
                        }
                        else if (recommendationAction.DatItemId.Name == "AccessControlPermissions")
                        {
                            // RBAC roles are read from ValueListRbac rather than the typed value
                            // and come back as one Mco list per role.
                            value = TransformRbacRoleListToMco(recommendationAction.ActionValue.LabelValue.ValueListRbac);
                        }
                        else if (recommendationAction.DatItemId.Name == "AssignRolesToUser")
                        {
                            // Role assignments are read from ValueListAssignRole and come back as
                            // one Mco list per assignment.
                            value = TransformAssignRoleListToMco(recommendationAction.ActionValue.LabelValue.ValueListAssignRole);
                        }
                        else if (recommendationAction.DatItemId.Name == "IPSec")
                        {
                            // The IPsec policy object becomes a list of eight top-level Mco
                            // section nodes.
                            value = TransformIPSecLabelValueToMco(recommendationAction.ActionValue.LabelValue.ValueIPSecItem);
                        }
                        else
                        {
                            // Any other item name is sent with its typed value unchanged.
                            value = recommendationAction.ActionValue.LabelValue.GetTypedValue();
                        }

                        // Called once per action, so two actions that name the same item both
                        // reach AddMcoToRequest, in list order.
                        AddMcoToRequest(recommendationAction.DatItemId, value, recommendationAction.Parameters);
                    }
                }
            }
        }

        /// <summary>
        /// Converts an IPSec policy into eight top-level Mco nodes in a fixed order: state,
        /// advanced settings, specific settings, address templates, services, service templates,
        /// IPsec templates and rules. Parent nodes are ObjectWithItems created with a null value,
        /// which receives their children once these are collected. Repeated entries are stored in
        /// one of two ways. Most sections use a Collection&lt;List&lt;Mco&gt;&gt; with one unnamed
        /// list per entry; service templates use a Collection&lt;Mco&gt; of named ServiceTemplate
        /// nodes.
        /// </summary>
        private object TransformIPSecLabelValueToMco(Common.IPSec valueIPSecItem)
        {
            //List of Mco's in IPsec section
            List<Mco> IPsecParentXmlNode = new List<Mco>();

            //PolicyStatus
            Mco xmlPolicyStatus = new Mco("IPsecState", valueIPSecItem.PolicyStatus, McoType.PrimitiveValue);
            // The order of Add calls on this list is the order of sections in the returned list.
            IPsecParentXmlNode.Add(xmlPolicyStatus);

            #region IPSecAdvancedSettings

            //IPSecAdvancedSettings 
            Mco xmlIPsecAdvancedSettings = new Mco("IPsecAdvancedSettings", null, McoType.ObjectWithItems);
            // This Collection<Mco> holds named child nodes directly, unlike the per-entry list
            // collections used for templates and rules below.
            Collection<Mco> IPsecAdvanceSettingsList = new Collection<Mco>();

            //FailSafeOption
            Mco xmlFailSafeOption = new Mco("FailsafeOption", valueIPSecItem.AdvancedPolicyOptions.FailsafeOption, McoType.PrimitiveValue);
            // FailsafeOption is always sent, so AdvancedPolicyOptions must be non-null.
            IPsecAdvanceSettingsList.Add(xmlFailSafeOption);

            //BroadcastMulticastBypassService
            foreach (string BroadcastMulticastBypassService in valueIPSecItem.AdvancedPolicyOptions.BroadcastMulticastBypassService)
            {
                // Each bypass service becomes its own sibling node with the same name. Three
                // services give three BroadcastMulticastBypassService nodes after FailsafeOption;
                // an empty list gives none.
                Mco xmlBroadcastMulticastBypassService = new Mco("BroadcastMulticastBypassService", BroadcastMulticastBypassService, McoType.PrimitiveValue);
                IPsecAdvanceSettingsList.Add(xmlBroadcastMulticastBypassService);
            }

            // The parent gets its children only after they are all collected; every
            // ObjectWithItems node in this method follows this pattern.
            xmlIPsecAdvancedSettings.Value = IPsecAdvanceSettingsList;
            IPsecParentXmlNode.Add(xmlIPsecAdvancedSettings);

            #endregion

            #region IPSecSpecificSettings

            //IPSecSpecificSettings
            Mco xmlIPsecSpecificSettings = new Mco("IPsecSpecificSettings", null, McoType.ObjectWithItems);
            // Retries, RetransmitInterval and DPDTimeInterval are always sent in this order, with
            // no null or empty check.
            List<Mco> xmlIPsecSpecificSettingsItems = new List<Mco>();
            xmlIPsecSpecificSettingsItems.Add(new Mco("Retries", valueIPSecItem.IPSecSpecificSettings.Retries, McoType.PrimitiveValue)); //Retries
            xmlIPsecSpecificSettingsItems.Add(new Mco("RetransmitInterval", valueIPSecItem.IPSecSpecificSettings.RetransmitInterval, McoType.PrimitiveValue)); //RetransmitInterval
            xmlIPsecSpecificSettingsItems.Add(new Mco("DPDTimeInterval", valueIPSecItem.IPSecSpecificSettings.DPDTimeInterval, McoType.PrimitiveValue)); //DPDTimeInterval

            xmlIPsecSpecificSettings.Value = xmlIPsecSpecificSettingsItems;
            IPsecParentXmlNode.Add(xmlIPsecSpecificSettings);
           
            #endregion

            #region IPsecAddressTemplates
            //IPsecAddressTemplates
            Mco xmlIPsecAddressTemplates = new Mco("IPsecAddressTemplates", null, McoType.ObjectWithItems);
            // Each address template becomes one List<Mco> in this collection, with no named
            // wrapper node per template.
            Collection<List<Mco>> IPsecAddressTemplatesCollection = new Collection<List<Mco>>();

            // AddressTemplates must be non-null. An empty list still adds an IPsecAddressTemplates
            // node holding an empty collection.
            foreach (IPSecFirewallAddressTemplate IPsecAddressTemplate in valueIPSecItem.AddressTemplates)
            {
                List<Mco> xmlIPsecAddressTemplate = new List<Mco>();
                
                //Local AddressTemplateName
                Mco xmlAddressTemplateName = new Mco("AddressTemplateName", IPsecAddressTemplate.AddressTemplateName, McoType.PrimitiveValue);
                xmlIPsecAddressTemplate.Add(xmlAddressTemplateName);
                
                //Local AddressTemplateType
                Mco xmlAddressTemplateType = new Mco("AddressTemplateType", IPsecAddressTemplate.AddressTemplateType, McoType.PrimitiveValue);
                xmlIPsecAddressTemplate.Add(xmlAddressTemplateType);
                
                //LocalAddressRange
                Mco xmlLocalAddressRange = new Mco("LocalAddressRange", null, McoType.ObjectWithItems);
                // Children of the local range are collected here and attached after the optional
                // address and range checks.
                List<Mco> xmlLocalAddressRangeItems = new List<Mco>();

                //LocalAddressRange.RangeType
                Mco xmlLocalRangeType = new Mco("RangeType", IPsecAddressTemplate.LocalAddressRange.RangeType, McoType.PrimitiveValue);
                xmlLocalAddressRangeItems.Add(xmlLocalRangeType);

                // A single IP address is sent only when it is neither null nor empty; RangeType is
                // sent either way.
                if (IPsecAddressTemplate.LocalAddressRange.IPAddress != null && IPsecAddressTemplate.LocalAddressRange.IPAddress != "")
                {
                    //LocalAddressRange.IPAddress
                    Mco xmlLocalIPAddress = new Mco("IPAddress", IPsecAddressTemplate.LocalAddressRange.IPAddress, McoType.PrimitiveValue);
                    xmlLocalAddressRangeItems.Add(xmlLocalIPAddress);
                }

                // The range is sent only when the range object exists and both ends are non-empty,
                // so a range with only a start is dropped whole. The single address and the range
                // can both appear if both are set.
                if (IPsecAddressTemplate.LocalAddressRange.IPAddressRange != null && IPsecAddressTemplate.LocalAddressRange.IPAddressRange.IPAddressStart != null 
                    && IPsecAddressTemplate.LocalAddressRange.IPAddressRange.IPAddressStart != "" && IPsecAddressTemplate.LocalAddressRange.IPAddressRange.IPAddressEnd != null
                    && IPsecAddressTemplate.LocalAddressRange.IPAddressRange.IPAddressEnd != "")
                {
                    //LocalAddressRange.IPAddressRange
                    Mco xmlLocalIPAddressRange = new Mco("IPAddressRange", null, McoType.ObjectWithItems);
                    List<Mco> xmlLocalIPAddressRangeItems = new List<Mco>();

                    //LocalAddressRange.IPAddressRange.IPAddressStart
                    Mco xmlLocalIPAddressStart = new Mco("IpAddressStart", IPsecAddressTemplate.LocalAddressRange.IPAddressRange.IPAddressStart, McoType.PrimitiveValue);
                    // The children are spelled IpAddressStart and IpAddressEnd while their parent
                    // is IPAddressRange. These strings are sent exactly as written, so changing
                    // their casing changes the payload.
                    xmlLocalIPAddressRangeItems.Add(xmlLocalIPAddressStart);

                    //LocalAddressRange.IPAddressRange.IPAddressEnd
                    Mco xmlLocalIPAddressEnd = new Mco("IpAddressEnd", IPsecAddressTemplate.LocalAddressRange.IPAddressRange.IPAddressEnd, McoType.PrimitiveValue);
                    xmlLocalIPAddressRangeItems.Add(xmlLocalIPAddressEnd);

                    xmlLocalIPAddressRange.Value = xmlLocalIPAddressRangeItems;
                    xmlLocalAddressRangeItems.Add(xmlLocalIPAddressRange);
                }
                
                xmlLocalAddressRange.Value = xmlLocalAddressRangeItems;
                // The local range node is always added, even when it holds only RangeType.
                xmlIPsecAddressTemplate.Add(xmlLocalAddressRange);

                //RemoteAddressRange
                Mco xmlRemoteAddressRange = new Mco("RemoteAddressRange", null, McoType.ObjectWithItems);
                List<Mco> xmlRemoteAddressRangeItems = new List<Mco>();

                //RemoteAddressRange.RangeType
                Mco xmlRemoteRangeType = new Mco("RangeType", IPsecAddressTemplate.RemoteAddressRange.RangeType, McoType.PrimitiveValue);
                xmlRemoteAddressRangeItems.Add(xmlRemoteRangeType);

                // The remote side follows the same rules as the local side: RangeType always,
                // address and range only when filled in.
                if (IPsecAddressTemplate.RemoteAddressRange.IPAddress != null && IPsecAddressTemplate.RemoteAddressRange.IPAddress != "")
                {
                    //RemoteAddressRange.IPAddress
                    Mco xmlRemoteIPAddress = new Mco("IPAddress", IPsecAddressTemplate.RemoteAddressRange.IPAddress, McoType.PrimitiveValue);
                    xmlRemoteAddressRangeItems.Add(xmlRemoteIPAddress);
                }

                if (IPsecAddressTemplate.RemoteAddressRange.IPAddressRange != null && IPsecAddressTemplate.RemoteAddressRange.IPAddressRange.IPAddressStart != null
                    && IPsecAddressTemplate.RemoteAddressRange.IPAddressRange.IPAddressStart != "" && IPsecAddressTemplate.RemoteAddressRange.IPAddressRange.IPAddressEnd != null
                    && IPsecAddressTemplate.RemoteAddressRange.IPAddressRange.IPAddressEnd != "")
                {
                    //RemoteAddressRange.IPAddressRange
                    Mco xmlRemoteIPAddressRange = new Mco("IPAddressRange", null, McoType.ObjectWithItems);
                    List<Mco> xmlRemoteIPAddressRangeItems = new List<Mco>();

                    //RemoteAddressRange.IPAddressRange.IPAddressStart
                    Mco xmlRemoteIPAddressStart = new Mco("IpAddressStart", IPsecAddressTemplate.RemoteAddressRange.IPAddressRange.IPAddressStart, McoType.PrimitiveValue);
                    xmlRemoteIPAddressRangeItems.Add(xmlRemoteIPAddressStart);

                    //RemoteAddressRange.IPAddressRange.IPAddressEnd
                    Mco xmlRemoteIPAddressEnd = new Mco("IpAddressEnd", IPsecAddressTemplate.RemoteAddressRange.IPAddressRange.IPAddressEnd, McoType.PrimitiveValue);
                    xmlRemoteIPAddressRangeItems.Add(xmlRemoteIPAddressEnd);

                    xmlRemoteIPAddressRange.Value = xmlRemoteIPAddressRangeItems;
                    xmlRemoteAddressRangeItems.Add(xmlRemoteIPAddressRange);
                }

                xmlRemoteAddressRange.Value = xmlRemoteAddressRangeItems;
                xmlIPsecAddressTemplate.Add(xmlRemoteAddressRange);

                // Each template list holds, in order, AddressTemplateName, AddressTemplateType,
                // LocalAddressRange and RemoteAddressRange.
                IPsecAddressTemplatesCollection.Add(xmlIPsecAddressTemplate);
            }

            xmlIPsecAddressTemplates.Value = IPsecAddressTemplatesCollection;
            IPsecParentXmlNode.Add(xmlIPsecAddressTemplates);

            #endregion

            #region IPsecServices

            //IPsecServices
            Mco xmlIPsecServices = new Mco("IPsecServices", null, McoType.ObjectWithItems);
            // Services, like address templates, are stored as one unnamed Mco list per entry.
            Collection<List<Mco>> IPsecServicesCollection = new Collection<List<Mco>>();

            // Services must be non-null, and each service needs a non-null ServiceSendPortRange
            // and ServiceRecvPortRange.
            foreach (Common.IPSecFirewallService IPsecService in valueIPSecItem.Services)
            {
                List<Mco> xmlIPsecService = new List<Mco>();
                //IPsecService.ServiceName
                Mco xmlIPsecServiceName = new Mco("ServiceName", IPsecService.ServiceName, McoType.PrimitiveValue);
                xmlIPsecService.Add(xmlIPsecServiceName);

                //IPsecService.ServiceId
                Mco xmlIPsecServiceId = new Mco("ServiceId", IPsecService.ServiceId, McoType.PrimitiveValue);
                xmlIPsecService.Add(xmlIPsecServiceId);

                //IPsecService.ServiceType
                Mco xmlIPsecServiceType = new Mco("ServiceType", IPsecService.ServiceType, McoType.PrimitiveValue);
                xmlIPsecService.Add(xmlIPsecServiceType);

                //IPsecService.ServiceTransportType
                Mco xmlIPsecServiceTransportType = new Mco("ServiceTransportType", IPsecService.ServiceTransportType, McoType.PrimitiveValue);
                xmlIPsecService.Add(xmlIPsecServiceTransportType);

                //IPsecService.ServiceSendPortRange
                Mco xmlIPsecServiceSendPortRange = new Mco("ServiceSendPortRange", null, McoType.ObjectWithItems);
                List<Mco> xmlIPsecServiceSendPortRangeItems = new List<Mco>();

                //ServiceSendPortRange.RangeType
                Mco xmlIPsecServiceSendPortRangeType = new Mco("RangeType", IPsecService.ServiceSendPortRange.RangeType, McoType.PrimitiveValue);
                xmlIPsecServiceSendPortRangeItems.Add(xmlIPsecServiceSendPortRangeType);

                // A single port is sent only when non-empty, and a port of "0" is dropped unless
                // the transport type starts with "ICMP". For example, Port "0" with transport
                // "TCP" sends no Port node, Port "0" with "ICMP" sends "0", and Port "80" is sent
                // for any transport.
                if (IPsecService.ServiceSendPortRange.Port != null && IPsecService.ServiceSendPortRange.Port != "")
                {
                    // StartsWith is reached only when Port is "0", so ServiceTransportType must be
                    // non-null just in that case.
                    if ((IPsecService.ServiceSendPortRange.Port != "0") || (IPsecService.ServiceTransportType.StartsWith("ICMP")))
                    {
                        //ServiceSendPortRange.Port
                        Mco xmlIPsecServiceSendPortRangePort = new Mco("Port", IPsecService.ServiceSendPortRange.Port, McoType.PrimitiveValue);
                        xmlIPsecServiceSendPortRangeItems.Add(xmlIPsecServiceSendPortRangePort);
                    }
                    
                }

                // A port range is sent as PortRange with PortStart and PortEnd only when both ends
                // are non-empty. A single port and a range may both be present.
                if (IPsecService.ServiceSendPortRange.Range != null && IPsecService.ServiceSendPortRange.Range.RangeStart != null
                    && IPsecService.ServiceSendPortRange.Range.RangeStart != "" && IPsecService.ServiceSendPortRange.Range.RangeEnd != null
                    && IPsecService.ServiceSendPortRange.Range.RangeEnd != "")
                {
                    //ServiceSendPortRange.Range
                    Mco xmlIPsecServiceSendPortRangePortRange = new Mco("PortRange", null, McoType.ObjectWithItems);
                    List<Mco> xmlIPsecServiceSendPortRangePortRangeItems = new List<Mco>();

                    //ServiceSendPortRange.Range.RangeStart
                    Mco xmlIPsecServiceSendPortRangeStart = new Mco("PortStart", IPsecService.ServiceSendPortRange.Range.RangeStart, McoType.PrimitiveValue);
                    xmlIPsecServiceSendPortRangePortRangeItems.Add(xmlIPsecServiceSendPortRangeStart);

                    //ServiceSendPortRange.Range.RangeEnd
                    Mco xmlIPsecServiceSendPortRangeEnd = new Mco("PortEnd", IPsecService.ServiceSendPortRange.Range.RangeEnd, McoType.PrimitiveValue);
                    xmlIPsecServiceSendPortRangePortRangeItems.Add(xmlIPsecServiceSendPortRangeEnd);

                    xmlIPsecServiceSendPortRangePortRange.Value = xmlIPsecServiceSendPortRangePortRangeItems;
                    xmlIPsecServiceSendPortRangeItems.Add(xmlIPsecServiceSendPortRangePortRange);
                }

                // The send range node is always added, holding at least RangeType.
                xmlIPsecServiceSendPortRange.Value = xmlIPsecServiceSendPortRangeItems;
                xmlIPsecService.Add(xmlIPsecServiceSendPortRange);

                //IPsecService.ServiceRecvPortRange
                Mco xmlIPsecServiceRecvPortRange = new Mco("ServiceRecvPortRange", null, McoType.ObjectWithItems);
                List<Mco> xmlIPsecServiceRecvPortRangeItems = new List<Mco>();

                //ServiceRecvPortRange.RangeType
                Mco xmlIPsecServiceRecvPortRangeType = new Mco("RangeType", IPsecService.ServiceRecvPortRange.RangeType, McoType.PrimitiveValue);
                xmlIPsecServiceRecvPortRangeItems.Add(xmlIPsecServiceRecvPortRangeType);

                // The receive side uses the same rules as the send side, including the ICMP
                // exception for port "0".
                if (IPsecService.ServiceRecvPortRange.Port != null && IPsecService.ServiceRecvPortRange.Port != "")
                {
                    if ((IPsecService.ServiceRecvPortRange.Port != "0") || (IPsecService.ServiceTransportType.StartsWith("ICMP")))
                    {
                        //ServiceRecvPortRange.Port
                        Mco xmlIPsecServiceRecvPortRangePort = new Mco("Port", IPsecService.ServiceRecvPortRange.Port, McoType.PrimitiveValue);
                        xmlIPsecServiceRecvPortRangeItems.Add(xmlIPsecServiceRecvPortRangePort);
                    }
                }

                if (IPsecService.ServiceRecvPortRange.Range != null && IPsecService.ServiceRecvPortRange.Range.RangeStart != null
                    && IPsecService.ServiceRecvPortRange.Range.RangeStart != "" && IPsecService.ServiceRecvPortRange.Range.RangeEnd != null
                    && IPsecService.ServiceRecvPortRange.Range.RangeEnd != "")
                {
                    //ServiceRecvPortRange.Range
                    Mco xmlIPsecServiceRecvPortRangePortRange = new Mco("PortRange", null, McoType.ObjectWithItems);
                    List<Mco> xmlIPsecServiceRecvPortRangePortRangeItems = new List<Mco>();

                    //ServiceRecvPortRange.Range.RangeStart
                    Mco xmlIPsecServiceRecvPortRangeStart = new Mco("PortStart", IPsecService.ServiceRecvPortRange.Range.RangeStart, McoType.PrimitiveValue);
                    xmlIPsecServiceRecvPortRangePortRangeItems.Add(xmlIPsecServiceRecvPortRangeStart);

                    //ServiceRecvPortRange.Range.RangeEnd
                    Mco xmlIPsecServiceRecvPortRangeEnd = new Mco("PortEnd", IPsecService.ServiceRecvPortRange.Range.RangeEnd, McoType.PrimitiveValue);
                    xmlIPsecServiceRecvPortRangePortRangeItems.Add(xmlIPsecServiceRecvPortRangeEnd);

                    xmlIPsecServiceRecvPortRangePortRange.Value = xmlIPsecServiceRecvPortRangePortRangeItems;
                    xmlIPsecServiceRecvPortRangeItems.Add(xmlIPsecServiceRecvPortRangePortRange);
                }

                xmlIPsecServiceRecvPortRange.Value = xmlIPsecServiceRecvPortRangeItems;
                xmlIPsecService.Add(xmlIPsecServiceRecvPortRange);

                // Each service list holds ServiceName, ServiceId, ServiceType,
                // ServiceTransportType, ServiceSendPortRange and ServiceRecvPortRange, in that
                // order.
                IPsecServicesCollection.Add(xmlIPsecService);
            }

            xmlIPsecServices.Value = IPsecServicesCollection;
            IPsecParentXmlNode.Add(xmlIPsecServices);

            #endregion

            #region IPsecServiceTemplates

            //IPsecServiceTemplates
            Mco xmlIPsecServicesTemplates = new Mco("IPsecServiceTemplates", null, McoType.ObjectWithItems);
            // Service templates differ from the other repeated sections: each one is wrapped in a
            // named ServiceTemplate node inside a Collection<Mco>.
            Collection<Mco> IPsecServicesTemplatesCollection = new Collection<Mco>();

            foreach (IPSecFirewallServiceTemplate IPsecServicesTemplate in valueIPSecItem.ServiceTemplates)
            {
                //IPsecServicesTemplate
                Mco xmlIPsecServicesTemplate = new Mco("ServiceTemplate", null, McoType.ObjectWithItems);
                Collection<Mco> xmlIPsecServicesTemplateItems = new Collection<Mco>();

                //ServiceTemplateName
                Mco xmlIPsecServicesTemplateName = new Mco("ServiceTemplateName", IPsecServicesTemplate.ServiceTemplateName, McoType.PrimitiveValue);
                xmlIPsecServicesTemplateItems.Add(xmlIPsecServicesTemplateName);

                //ServiceTemplateType
                Mco xmlIPsecServicesTemplateType = new Mco("ServiceTemplateType", IPsecServicesTemplate.ServiceTemplateType, McoType.PrimitiveValue);
                xmlIPsecServicesTemplateItems.Add(xmlIPsecServicesTemplateType);
                
                // Each listed service is sent as a ServiceId node after the template's name and
                // type. A null or empty list adds none, leaving only the name and type.
                if (IPsecServicesTemplate.Services != null && IPsecServicesTemplate.Services.Count != 0)
                {
                    foreach (string Service in IPsecServicesTemplate.Services)
                    {
                        //ServiceTemplateServices
                        Mco xmlIPsecServicesTemplateService = new Mco("ServiceId", Service, McoType.PrimitiveValue);
                        xmlIPsecServicesTemplateItems.Add(xmlIPsecServicesTemplateService);
                    }
                }

                xmlIPsecServicesTemplate.Value = xmlIPsecServicesTemplateItems;
                IPsecServicesTemplatesCollection.Add(xmlIPsecServicesTemplate);
            }
            xmlIPsecServicesTemplates.Value = IPsecServicesTemplatesCollection;
            // An empty ServiceTemplates list still adds this section node with an empty
            // collection; every section in this method does the same.
            IPsecParentXmlNode.Add(xmlIPsecServicesTemplates);
            #endregion

            #region IPsecTemplates

            //IPsecTemplates
            Mco xmlIPsecTemplates = new Mco("IPsecTemplates", null, McoType.ObjectWithItems);
            // IPsec templates are stored as one unnamed Mco list per template.
            Collection<List<Mco>> IPsecTemplatesCollection = new Collection<List<Mco>>();

            foreach (IPSecFirewallIPsecTemplate IPsecTemplate in valueIPSecItem.IPsecTemplates)
            {
                List<Mco> xmlIPsecTemplateItems = new List<Mco>();

                //IPsecTemplateName
                Mco xmlIPsecTemplateName = new Mco("TemplateName", IPsecTemplate.IPsecTemplateName, McoType.PrimitiveValue);
                // The source properties IPsecTemplateName and IPsecTemplateType are sent under the
                // shorter names TemplateName and TemplateType.
                xmlIPsecTemplateItems.Add(xmlIPsecTemplateName);

                //IPsecTemplateType
                Mco xmlIPsecTemplateType = new Mco("TemplateType", IPsecTemplate.IPsecTemplateType, McoType.PrimitiveValue);
                xmlIPsecTemplateItems.Add(xmlIPsecTemplateType);

                //IPsecTemplate.ProtocolInfo
                Mco xmlIPsecTemplateProtocolInfo = new Mco("ProtocolInfo", null, McoType.ObjectWithItems);
                Collection<Mco> xmlIPsecTemplateProtocolInfoItems = new Collection<Mco>();

                // IPsecTemplate.ProtocolInfo.EncapsulationType
                Mco xmlIPsecTemplateProtocolInfoEncapsulationType = new Mco("EncapsulationType", IPsecTemplate.ProtocolInfo.EncapsulationType, McoType.PrimitiveValue);
                xmlIPsecTemplateProtocolInfoItems.Add(xmlIPsecTemplateProtocolInfoEncapsulationType);

                // IPsecTemplate.ProtocolInfo.CompressionMethod
                Mco xmlIPsecTemplateProtocolInfoCompressionMethod = new Mco("CompressionMethod", IPsecTemplate.ProtocolInfo.CompressionMethod, McoType.PrimitiveValue);
                xmlIPsecTemplateProtocolInfoItems.Add(xmlIPsecTemplateProtocolInfoCompressionMethod);

                // IPsecTemplate.ProtocolInfo.ProtocolType
                Mco xmlIPsecTemplateProtocolInfoProtocolType = new Mco("ProtocolType", IPsecTemplate.ProtocolInfo.ProtocolType, McoType.PrimitiveValue);
                xmlIPsecTemplateProtocolInfoItems.Add(xmlIPsecTemplateProtocolInfoProtocolType);

                // With no encryption methods, a single EncryptionMethod node holding the literal
                // "none" is sent instead of leaving the field out. Otherwise one node is sent per
                // method, in list order.
                if (IPsecTemplate.ProtocolInfo.EncryptionMethod != null && (IPsecTemplate.ProtocolInfo.EncryptionMethod.Count != 0))
                {
                    foreach (string EncryptionMethod in IPsecTemplate.ProtocolInfo.EncryptionMethod)
                        {
                            Mco xmlIPsecTemplateProtocolInfoEncryptionMethod = new Mco("EncryptionMethod", EncryptionMethod, McoType.PrimitiveValue);
                            xmlIPsecTemplateProtocolInfoItems.Add(xmlIPsecTemplateProtocolInfoEncryptionMethod);
                        }
                }
                else
                {
                    Mco xmlIPsecTemplateProtocolInfoEncryptionMethod = new Mco("EncryptionMethod", "none", McoType.PrimitiveValue);
                    xmlIPsecTemplateProtocolInfoItems.Add(xmlIPsecTemplateProtocolInfoEncryptionMethod);
                }

                // IPsecTemplate.ProtocolInfo.AuthenticationMethod
                foreach (string AuthenticationMethod in IPsecTemplate.ProtocolInfo.AuthenticationMethod)
                {
                    // ProtocolInfo.AuthenticationMethod is iterated without a null check, so it
                    // must be non-null. An empty list adds no node, unlike the encryption methods
                    // above.
                    Mco xmlIPsecTemplateProtocolInfoAuthenticationMethod = new Mco("AuthenticationMethod", AuthenticationMethod, McoType.PrimitiveValue);
                    xmlIPsecTemplateProtocolInfoItems.Add(xmlIPsecTemplateProtocolInfoAuthenticationMethod);
                }

                // TunnelPeerAddresses is sent only when both the local and the remote address are
                // non-empty; if either is missing, the node is left out.
                if (IPsecTemplate.ProtocolInfo.TunnelPeerAddresses != null && IPsecTemplate.ProtocolInfo.TunnelPeerAddresses.LocalAddress != null
                    && IPsecTemplate.ProtocolInfo.TunnelPeerAddresses.LocalAddress != "" && IPsecTemplate.ProtocolInfo.TunnelPeerAddresses.RemoteAddress != null
                    && IPsecTemplate.ProtocolInfo.TunnelPeerAddresses.RemoteAddress != "")
                {
                    //IPsecTemplate.ProtocolInfo.TunnelPeerAddresses
                    Mco xmlIPsecTemplateProtocolInfoTunnelPeerAddresses = new Mco("TunnelPeerAddresses", null, McoType.ObjectWithItems);
                    List<Mco> xmlIPsecTemplateProtocolInfoTunnelPeerAddressesItems = new List<Mco>();

                    //IPsecTemplate.ProtocolInfo.TunnelPeerAddresses.LocalAddress
                    Mco xmlIPsecTemplateProtocolInfoTunnelPeerAddressesLocalAddresses = new Mco("LocalAddress", IPsecTemplate.ProtocolInfo.TunnelPeerAddresses.LocalAddress, McoType.PrimitiveValue);
                    xmlIPsecTemplateProtocolInfoTunnelPeerAddressesItems.Add(xmlIPsecTemplateProtocolInfoTunnelPeerAddressesLocalAddresses);

                    //IPsecTemplate.ProtocolInfo.TunnelPeerAddresses.RemoteAddress
                    Mco xmlIPsecTemplateProtocolInfoTunnelPeerAddressesRemoteAddresses = new Mco("RemoteAddress", IPsecTemplate.ProtocolInfo.TunnelPeerAddresses.RemoteAddress, McoType.PrimitiveValue);
                    xmlIPsecTemplateProtocolInfoTunnelPeerAddressesItems.Add(xmlIPsecTemplateProtocolInfoTunnelPeerAddressesRemoteAddresses);

                    xmlIPsecTemplateProtocolInfoTunnelPeerAddresses.Value = xmlIPsecTemplateProtocolInfoTunnelPeerAddressesItems;
                    xmlIPsecTemplateProtocolInfoItems.Add(xmlIPsecTemplateProtocolInfoTunnelPeerAddresses);
                }

                // ExtendedSequenceNumberSize is optional and, when non-empty, comes last within
                // ProtocolInfo.
                if (IPsecTemplate.ProtocolInfo.ExtendedSequenceNumberSize != null && IPsecTemplate.ProtocolInfo.ExtendedSequenceNumberSize != "")
                {
                    // IPsecTemplate.ProtocolInfo.ExtendedSequenceNumberSize
                    Mco xmlIPsecTemplateProtocolInfoExtendedSequenceNumberSize = new Mco("ExtendedSequenceNumberSize", IPsecTemplate.ProtocolInfo.ExtendedSequenceNumberSize, McoType.PrimitiveValue);
                    xmlIPsecTemplateProtocolInfoItems.Add(xmlIPsecTemplateProtocolInfoExtendedSequenceNumberSize);
                }

                //IPsecTemplate.ProtocolInfo             
                xmlIPsecTemplateProtocolInfo.Value = xmlIPsecTemplateProtocolInfoItems;
                // ProtocolInfo items run in this order: EncapsulationType, CompressionMethod,
                // ProtocolType, encryption methods, authentication methods, optional tunnel peers,
                // optional sequence number size.
                xmlIPsecTemplateItems.Add(xmlIPsecTemplateProtocolInfo);

                // IPsecTemplate.NegotiationMethodField
                Mco xmlIPsecTemplateNegotiationMethod = new Mco("NegotiationMethod", IPsecTemplate.NegotiationMethodField, McoType.PrimitiveValue);
                // NegotiationMethodField is sent as NegotiationMethod, placed between ProtocolInfo
                // and IKEv1Config.
                xmlIPsecTemplateItems.Add(xmlIPsecTemplateNegotiationMethod);


                //IPsecTemplate.IKEv1Config
                Mco xmlIPsecTemplateIKEv1Config = new Mco("IKEv1Config", null, McoType.ObjectWithItems);
                Collection<Mco> xmlIPsecTemplateIKEv1ConfigItems = new Collection<Mco>();

                // PFS is included only when PfsFlagsField is not exactly "none". The comparison is
                // case-sensitive, so "None" or a null flag still includes the block. Pfs itself
                // must be non-null.
                if (IPsecTemplate.IKEv1Config.Pfs.PfsFlagsField != "none")
                {
                    //IPsecTemplate.IKEv1Config.PFS
                    Mco xmlIPsecTemplateIKEv1ConfigPFS = new Mco("PFS", null, McoType.ObjectWithItems);
                    Collection<Mco> xmlIPsecTemplateIKEv1ConfigPFSItems = new Collection<Mco>
                            {
                                //IPsecTemplate.IKEv1Config.PFS.PFSFlags
                                new Mco("PFSFlags", IPsecTemplate.IKEv1Config.Pfs.PfsFlagsField, McoType.PrimitiveValue)
                            };

                        // Inside PFS, PFSFlags comes first, followed by one DHGroup node for each
                        // entry of DHGroupField.
                        foreach (string DHGroup in IPsecTemplate.IKEv1Config.Pfs.DHGroupField)
                        {
                            xmlIPsecTemplateIKEv1ConfigPFSItems.Add(new Mco("DHGroup", DHGroup, McoType.PrimitiveValue));
                        }

                        xmlIPsecTemplateIKEv1ConfigPFS.Value = xmlIPsecTemplateIKEv1ConfigPFSItems;
                        xmlIPsecTemplateIKEv1ConfigItems.Add(xmlIPsecTemplateIKEv1ConfigPFS);
                }

                // IPsecTemplate.IKEv1Config.ReplayDetection
                Mco xmlIPsecTemplateIKEv1ConfigReplayDetection = new Mco("ReplayDetection", IPsecTemplate.IKEv1Config.ReplayDetection, McoType.PrimitiveValue);
                // ReplayDetection is always sent; it is the first IKEv1Config item whenever PFS is
                // left out.
                xmlIPsecTemplateIKEv1ConfigItems.Add(xmlIPsecTemplateIKEv1ConfigReplayDetection);

                // IPsecTemplate.IKEv1Config.DHGroup
                foreach (string DHGroup in IPsecTemplate.IKEv1Config.DHGroup)
                {
                    // These DHGroup nodes sit directly under IKEv1Config and are separate from the
                    // DHGroup nodes inside PFS.
                    Mco xmlIPsecTemplateIKEv1ConfigDHGroup = new Mco("DHGroup", DHGroup, McoType.PrimitiveValue);
                    xmlIPsecTemplateIKEv1ConfigItems.Add(xmlIPsecTemplateIKEv1ConfigDHGroup);
                }

                //IPsecTemplate.IKEv1Config.Phase1NegotiationMode
                Mco xmlIPsecTemplateIKEv1ConfigPhase1NegotiationMode = new Mco("Phase1NegotiationMode", IPsecTemplate.IKEv1Config.Phase1NegotiationMode, McoType.PrimitiveValue);
                xmlIPsecTemplateIKEv1ConfigItems.Add(xmlIPsecTemplateIKEv1ConfigPhase1NegotiationMode);

                // IPsecTemplate.IKEv1Config.EncryptionMethod
                foreach (string EncryptionMethod in IPsecTemplate.IKEv1Config.EncryptionMethod)
                {
                    Mco xmlIPsecTemplateIKEv1ConfigEncryptionMethod = new Mco("EncryptionMethod", EncryptionMethod, McoType.PrimitiveValue);
                    xmlIPsecTemplateIKEv1ConfigItems.Add(xmlIPsecTemplateIKEv1ConfigEncryptionMethod);
                }
                
                // IPsecTemplate.IKEv1Config.AuthenticationMethod
                foreach (string AuthenticationMethod in IPsecTemplate.IKEv1Config.AuthenticationMethod)
                {
                    Mco xmlIPsecTemplateIKEv1ConfigAuthenticationMethod = new Mco("AuthenticationMethod", AuthenticationMethod, McoType.PrimitiveValue);
                    xmlIPsecTemplateIKEv1ConfigItems.Add(xmlIPsecTemplateIKEv1ConfigAuthenticationMethod);
                }

                //IPsecTemplate.IKEv1Config.Phase1Authentication
                Mco xmlIPsecTemplateIKEv1ConfigPhase1Authentication = new Mco("Phase1Authentication", null, McoType.ObjectWithItems);
                List<Mco> xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationItems = new List<Mco>();

                // IPsecTemplate.IKEv1Config.Phase1Authentication.AuthenticationType
                Mco xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationMethodAuthenticationType = new Mco("AuthenticationType", IPsecTemplate.IKEv1Config.Phase1Authentication.AuthenticationType, McoType.PrimitiveValue);
                xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationItems.Add(xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationMethodAuthenticationType);


                // Pre-shared key details are sent for every authentication type except exactly
                // "certificates", for which only AuthenticationType is sent. PreSharedKeyType must
                // be non-null on the pre-shared key path.
                if (IPsecTemplate.IKEv1Config.Phase1Authentication.AuthenticationType != "certificates")
                {
                    // IPsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKey
                    Mco xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationMethodPreSharedKey = new Mco("PreSharedKey", IPsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKey, McoType.PrimitiveValue);
                    xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationItems.Add(xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationMethodPreSharedKey);

                    //IPsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKeyType
                    Mco xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationPreSharedKeyType = new Mco("PreSharedKeyType", null, McoType.ObjectWithItems);
                    List<Mco> xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationPreSharedKeyTypeItems = new List<Mco>
                    {
                        //IPsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKeyType.KeyEncodingType
                        new Mco("KeyEncodingType", IPsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKeyType.KeyEncodingType, McoType.PrimitiveValue),
                        //IPsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKeyType.AuthenticationMethod
                        new Mco("AuthenticationMethod", IPsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKeyType.AuthenticationMethod, McoType.PrimitiveValue)
                    };

                    xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationPreSharedKeyType.Value = xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationPreSharedKeyTypeItems;
                    xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationItems.Add(xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationPreSharedKeyType);
                }
                xmlIPsecTemplateIKEv1ConfigPhase1Authentication.Value = xmlIPsecTemplateIKEv1ConfigPhase1AuthenticationItems;
                xmlIPsecTemplateIKEv1ConfigItems.Add(xmlIPsecTemplateIKEv1ConfigPhase1Authentication);

                // IPsecTemplate.IKEv1Config.Phase1SALifetime
                Mco xmlIPsecTemplateIKEv1ConfigPhase1SALifetime = new Mco("Phase1SALifetime", null, McoType.ObjectWithItems);
                // NumberSeconds is always sent, while NumberKilobytes is appended only when
                // non-empty, so a lifetime may carry seconds alone.
                List<Mco> xmlIPsecTemplateIKEv1ConfigPhase1SALifetimeDurations = new List<Mco>
                    {
                        new Mco("NumberSeconds", IPsecTemplate.IKEv1Config.Phase1SALifetime.NumberSeconds, McoType.PrimitiveValue)
                    };

                if (IPsecTemplate.IKEv1Config.Phase1SALifetime.NumberKilobytes != null && IPsecTemplate.IKEv1Config.Phase1SALifetime.NumberKilobytes != "")
                {
                    xmlIPsecTemplateIKEv1ConfigPhase1SALifetimeDurations.Add(new Mco("NumberKilobytes", IPsecTemplate.IKEv1Config.Phase1SALifetime.NumberKilobytes, McoType.PrimitiveValue));
                }

                xmlIPsecTemplateIKEv1ConfigPhase1SALifetime.Value = xmlIPsecTemplateIKEv1ConfigPhase1SALifetimeDurations;
                xmlIPsecTemplateIKEv1ConfigItems.Add(xmlIPsecTemplateIKEv1ConfigPhase1SALifetime);

                // IPsecTemplate.IKEv1Config.Phase2SALifetime
                Mco xmlIPsecTemplateIKEv1ConfigPhase2SALifetime = new Mco("Phase2SALifetime", null, McoType.ObjectWithItems);
                // The phase 2 lifetime follows the same rule as phase 1.
                List<Mco> xmlIPsecTemplateIKEv1ConfigPhase2SALifetimeDurations = new List<Mco>
                    {
                        new Mco("NumberSeconds", IPsecTemplate.IKEv1Config.Phase2SALifetime.NumberSeconds, McoType.PrimitiveValue)
                    };

                if (IPsecTemplate.IKEv1Config.Phase2SALifetime.NumberKilobytes != null && IPsecTemplate.IKEv1Config.Phase2SALifetime.NumberKilobytes != "")
                {
                    xmlIPsecTemplateIKEv1ConfigPhase2SALifetimeDurations.Add(new Mco("NumberKilobytes", IPsecTemplate.IKEv1Config.Phase2SALifetime.NumberKilobytes, McoType.PrimitiveValue));
                }

                xmlIPsecTemplateIKEv1ConfigPhase2SALifetime.Value = xmlIPsecTemplateIKEv1ConfigPhase2SALifetimeDurations;
                xmlIPsecTemplateIKEv1ConfigItems.Add(xmlIPsecTemplateIKEv1ConfigPhase2SALifetime);

                //IPsecTemplate.IKEv1Config
                xmlIPsecTemplateIKEv1Config.Value = xmlIPsecTemplateIKEv1ConfigItems;
                // Each template list ends up holding TemplateName, TemplateType, ProtocolInfo,
                // NegotiationMethod and IKEv1Config.
                xmlIPsecTemplateItems.Add(xmlIPsecTemplateIKEv1Config);

                IPsecTemplatesCollection.Add(xmlIPsecTemplateItems);
            }
            
            xmlIPsecTemplates.Value = IPsecTemplatesCollection;
            IPsecParentXmlNode.Add(xmlIPsecTemplates);

            #endregion

            #region IPsecRules

            //IPsecRules
            Mco xmlIPsecRules = new Mco("IPsecRules", null, McoType.ObjectWithItems);
            // Rules are stored as one unnamed Mco list per rule.
            Collection<List<Mco>> IPsecRulesCollection = new Collection<List<Mco>>();

            foreach (IPSecFirewallPolicyRule IPsecRule in valueIPSecItem.PolicyRules)
            {
                List<Mco> xmlIPsecRule = new List<Mco>();

                //IPsecRule.RulePrecedence
                Mco xmlIPsecRulePrecedence = new Mco("RulePrecedence", IPsecRule.RulePrecedence, McoType.PrimitiveValue);
                xmlIPsecRule.Add(xmlIPsecRulePrecedence);

                // Optional rule fields are checked only for null, so an empty string is still
                // sent, unlike the null-or-empty checks in the sections above.
                if (IPsecRule.RuleStatus != null)
                {
                    //IPsecRule.RuleStatus
                    Mco xmlIPsecRuleRuleStatus = new Mco("RuleStatus", IPsecRule.RuleStatus, McoType.PrimitiveValue);
                    xmlIPsecRule.Add(xmlIPsecRuleRuleStatus);
                }

                //IPsecRule.RuleType
                Mco xmlIPsecRuleRuleType = new Mco("RuleType", IPsecRule.RuleType, McoType.PrimitiveValue);
                xmlIPsecRule.Add(xmlIPsecRuleRuleType);

                //IPsecRule.RuleAction
                //ActionType
                Mco xmlIPsecRuleRuleActionActionType = new Mco("ActionType", IPsecRule.RuleAction.ActionType, McoType.PrimitiveValue);
                // ActionType is placed flat in the rule list, not nested under a RuleAction node;
                // RuleAction must be non-null.
                xmlIPsecRule.Add(xmlIPsecRuleRuleActionActionType);

                if (IPsecRule.RuleAction.IPSecTemplateName != null)
                {
                    //IPsecTemplateName
                    Mco xmlIPsecRuleRuleActionIPSecTemplateName = new Mco("IPsecTemplateName", IPsecRule.RuleAction.IPSecTemplateName, McoType.PrimitiveValue);
                    // The source property IPSecTemplateName is sent under the spelling
                    // IPsecTemplateName.
                    xmlIPsecRule.Add(xmlIPsecRuleRuleActionIPSecTemplateName);
                }

                if (IPsecRule.AddressTemplateName != null)
                {
                    //IPsecRule.AddressTemplateName
                    Mco xmlIPsecRuleAddressTemplateName = new Mco("AddressTemplateName", IPsecRule.AddressTemplateName, McoType.PrimitiveValue);
                    xmlIPsecRule.Add(xmlIPsecRuleAddressTemplateName);
                }

                if (IPsecRule.ServiceTemplateName != null)
                {
                    //IPsecRule.ServiceTemplateName
                    Mco xmlIPsecRuleServiceTemplateName = new Mco("ServiceTemplateName", IPsecRule.ServiceTemplateName, McoType.PrimitiveValue);
                    xmlIPsecRule.Add(xmlIPsecRuleServiceTemplateName);
                }

                IPsecRulesCollection.Add(xmlIPsecRule);
            }
            xmlIPsecRules.Value = IPsecRulesCollection;
            IPsecParentXmlNode.Add(xmlIPsecRules);

            #endregion

            // Returned as object so InitializeRequest can treat every transform result alike; the
            // runtime type is List<Mco>.
            return IPsecParentXmlNode;
        }

        /// <summary>
        /// Converts role assignments into one Mco list per assignment. An empty Name gives the
        /// short form with RoleName and SignInMethod only. Any other Name, including null, gives
        /// the full form with Name, Type, RoleName and SignInMethod. For example, Name "" gives two
        /// nodes and Name "ops" gives four.
        /// </summary>
        private object TransformAssignRoleListToMco(List<AssignRole> valueListAssignRole)
        {
            Collection<List<Mco>> rolesCollection = new Collection<List<Mco>>();

            // valueListAssignRole must be non-null; an empty list returns an empty collection.
            foreach (AssignRole role in valueListAssignRole)
            {
                if (role.Name == "")
                {
                    List<Mco> roleLocalList = new List<Mco>
                                                  {
                                                      new Mco("RoleName", role.RoleName, McoType.PrimitiveValue),
                                                      new Mco("SignInMethod", role.SignInMethod, McoType.PrimitiveValue)
                                                  };
                    rolesCollection.Add(roleLocalList);
                }
                else
                {
                    List<Mco> roleDomainList = new List<Mco>
                                                   {
                                                       new Mco("Name", role.Name, McoType.PrimitiveValue),
                                                       new Mco("Type", role.Type, McoType.PrimitiveValue),
                                                       new Mco("RoleName", role.RoleName, McoType.PrimitiveValue),
                                                       new Mco("SignInMethod", role.SignInMethod, McoType.PrimitiveValue)
                                                   };
                    rolesCollection.Add(roleDomainList);
                }
            }

            // The runtime type is Collection<List<Mco>>, returned as object like the other
            // transforms.
            return rolesCollection;
        }

        /// <summary>
        /// Converts RBAC roles into one Mco list per role, holding RoleType, DeviceRole,
        /// DeviceRoleName, a Permissions node and DefaultAccessGranted, in that order.
        /// </summary>
        private object TransformRbacRoleListToMco(List<RbacRole> value)
        {
            Collection<List<Mco>>  rolesCollection = new Collection<List<Mco>>();

            foreach (RbacRole role in value)
            {
                // DeviceRole is derived from DeviceRoleName by GetDeviceRole, so every role needs
                // a DeviceRoleName with at least one non-space character.
                List<Mco> roleList = new List<Mco>
                {
                    new Mco("RoleType", role.RoleType, McoType.PrimitiveValue),
                    new Mco("DeviceRole", GetDeviceRole(role.DeviceRoleName), McoType.PrimitiveValue),
                    new Mco("DeviceRoleName", role.DeviceRoleName, McoType.PrimitiveValue)
                };

                Mco permissions = new Mco("Permissions", null, McoType.ObjectWithItems);
                // Permissions holds one unnamed list per permission, each with Permission and
                // Selected; role.Permissions must be non-null.
                Collection<List<Mco>> rolesCollections = new Collection<List<Mco>>();

                foreach (RolePermission permission in role.Permissions)
                {
                    // Booleans are sent as the strings "True" and "False", not as bool values.
                    string selected = permission.Selected?"True":"False";

                    List<Mco> permissionsList = new List<Mco>
                                                    {
                                                        new Mco("Permission", permission.PermissionValue, McoType.PrimitiveValue),
                                                        new Mco("Selected", selected, McoType.PrimitiveValue)
                                                    };

                    rolesCollections.Add(permissionsList);
                }

                permissions.Value = rolesCollections;
                roleList.Add(permissions);

                // DefaultAccessGranted uses the same "True"/"False" strings and comes after the
                // Permissions node.
                string defaultAccessGranted = role.DefaultAccessGranted ? "True" : "False";
                roleList.Add(new Mco("DefaultAccessGranted", defaultAccessGranted, McoType.PrimitiveValue));

                rolesCollection.Add(roleList);
            }

            return rolesCollection;
        }

        /// <summary>
        /// Derives a device role key by removing spaces and lower-casing only the first character,
        /// so "Network Admin" becomes "networkAdmin". Only the space character is removed; tabs and
        /// other whitespace stay. A null name throws in Replace, and a name that is empty after the
        /// spaces are removed throws when indexing its first character.
        /// </summary>
        private object GetDeviceRole(string deviceRoleName)
        {
            string deviceRole = string.Empty;
            deviceRole = deviceRoleName.Replace(" ", string.Empty);
            // ToLowerInvariant keeps the result independent of the current culture; the rest of
            // the string keeps its original casing.
            deviceRole = char.ToLowerInvariant(deviceRole[0]) + deviceRole.Substring(1);
            return deviceRole;
        }

        /// <summary>
        /// Maps a boolean-like value to "Enabled" or "Disabled" by its lowercase text, so true,
        /// "True" and "TRUE" all give "Enabled". Any other text returns null, and a null value
        /// throws on ToString.
        /// </summary>
        private object TransformDeviceAnnouncementToMco(object value)
        {
            object mcovalue = null;
            switch (value.ToString().ToLower())
            {
                case "false":
                    mcovalue = "Disabled";
                    break;
                case "true":
                    mcovalue = "Enabled";
                    break;
            }

            return mcovalue;
        }

        /// <summary>
        /// Maps three erase-mode labels, matched case-insensitively, to camel-case values; for
        /// example "Secure Fast Erase" gives "secureFastErase". Unrecognised text returns null,
        /// which InitializeRequest still passes on to AddMcoToRequest.
        /// </summary>
        private object TransformSecureFileEraseModeToMco(object value)
        {
            object mcovalue = null;
            switch (value.ToString().ToLower())
            {
                case "non-secure fast erase":
                    mcovalue = "nonSecureFastErase";
                    break;
                case "secure fast erase":
                    mcovalue = "secureFastErase";
                    break;
                case "secure sanitize erase":
                    mcovalue = "secureSanitizeErase";
                    break;

            }

            return mcovalue;
        }
         
    }
}

/*
 * Turns one device's MCO response into Locksmith LabelValue objects, one config item at a time.
 * TryMcoValue is the entry point: it calls GetMcoFromResponse to find the response entry whose MCO
 * name matches the item id ignoring case. On a successful result it calls GetMcoValue, which
 * builds a LabelValue whose contents type and value type come from the MCO's capabilities or, for
 * a few names, from the name itself. TransformToLSSupportedValue then reshapes the raw value: some
 * settings map device strings to display text, and the RBAC, role-assignment and IPsec settings
 * are walked as nested MCO collections into typed objects. The only state is the device response
 * and policy given to a constructor, and no method changes either after construction.
 */
using Common;
using LocksmithBusinessLogic;
using McoCommonLib.MCObjectModel;
using McoTranslation.Message;
using PolicyFramework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace AssessmentRemediation
{
    /// <summary>
    /// Class to manage translating EAP MCO values to Locksmith ConfigItem values.
    /// </summary>
    public class McoDatResponse
    {
        /// <summary>
        /// Set by both constructors and read through DeviceResponse by GetMcoFromResponse. That
        /// lookup dereferences it without a check, so it must be non-null before TryMcoValue or
        /// GetMcoFromResponse is called.
        /// </summary>
        private McoDeviceResponse deviceResponse;
        /// <summary>
        /// Assigned only by the two-argument constructor. Instances built with the one-argument
        /// constructor keep it null, and within this class it is only read back through the Policy
        /// property.
        /// </summary>
        private Policy policy;

        /// <summary>
        /// Constructor. 
        /// </summary>
        public McoDatResponse(McoDeviceResponse deviceResponse, Policy policy)
        {
            // Both references are stored as given, with no null checks and no copying. Later
            // lookups read the response's current McoResponses each time they run.
            this.deviceResponse = deviceResponse;
            this.policy = policy;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public McoDatResponse(McoDeviceResponse deviceResponse)
        {
            // Policy is left at its default null here, so the Policy property returns null for
            // instances built with this constructor.
            this.deviceResponse = deviceResponse;
        }

        /// <summary>
        /// Internal accessor through which GetMcoFromResponse reaches the McoResponses collection
        /// being searched.
        /// </summary>
        internal McoDeviceResponse DeviceResponse { get { return this.deviceResponse; } }

        /// <summary>
        /// Exposes the stored policy to derived classes. It is null when the one-argument
        /// constructor was used.
        /// </summary>
        protected Policy Policy { get { return this.policy; } }

        /// <summary>
        /// Attempts to translate an MCO response into a config item value
        /// </summary>
        /// <param name="itemId">item to find</param>
        /// <param name="result">mco result code</param>
        /// <param name="reason">mco result reason</param>
        /// <param name="validValue">whether value was found</param>
        /// <param name="mcoValue">The translated mco value</param>
        /// <returns>whether the mco value is translatable</returns>
        internal bool TryMcoValue(ItemId itemId, out McoResultCode result,out McoResultReason reason, out bool validValue, out LabelValue mcoValue)
        {
            // Becomes the return value. It turns true only when the item is found and its result
            // code is Success, so a found-but-failed item still returns false.
            var translated = false;
            // Out parameters must be assigned on every path. These defaults are the values the
            // not-found and failed paths hand back, apart from the empty LabelValue assigned
            // further down.
            validValue = false;
            mcoValue = null;

            KeyValuePair<Mco, McoResponseResult> response;
            // The item id is reduced to a string name, which GetMcoFromResponse compares against
            // each MCO name in lowercase. For example, an id yielding "IPsec" matches an MCO named
            // "ipsec".
            if (this.GetMcoFromResponse(itemId.GetConfigItemId(), out response))
            {
                // The device's own code and reason are passed out for every found entry, whatever
                // the code. A caller can therefore tell a device-reported failure from the
                // NotFound reason set below.
                result = response.Value.ResultCode;
                reason = response.Value.ResultReason;
                // Only a Success code leads to value extraction. Any other code leaves translated
                // false and mcoValue null here, which the block at the end replaces with an empty
                // LabelValue.
                if (result == McoResultCode.Success)
                {
                    translated = true;
                    // validValue is set independently of the return value. A Success entry whose
                    // transformed value fails validation returns true with validValue false, and
                    // mcoValue still holds the unvalidated LabelValue.
                    mcoValue = this.GetMcoValue(response.Key, out validValue);
                }

            }
            else
            {
                // No entry with this name exists in the response. The method reports Failure with
                // reason NotFound, returns false and hands back an empty LabelValue.
                result = McoResultCode.Failure;
                reason = McoResultReason.NotFound;
            }
            // initialize the label value
            if (!translated)
            {
                // Every non-translated path, not-found or non-Success, replaces the null with a
                // fresh LabelValue. This way the out value is never null when the method returns
                // false.
                mcoValue = new LabelValue();
            }
            return translated;
        }


        /// <summary>
        /// Retrieves an MCO from the mcoResponse if it exists..
        /// </summary>
        /// <param name="itemId">item to find</param>
        /// <param name="response">found value</param>
        /// <returns>true if found, false otherwise</returns>
        public bool GetMcoFromResponse(string itemId, out KeyValuePair<Mco, McoResponseResult> response)
        {
            // Names on both sides are lowercased, so the match ignores case. SingleOrDefault
            // yields the default pair when nothing matches and throws InvalidOperationException
            // when two or more MCO names match, for example "IPsec" and "ipsec" in the same
            // response.
            var mcoResponse = this.DeviceResponse.McoResponses.SingleOrDefault(x => x.Key.Name.ToLower() == itemId.ToLower());

            // The default pair has a null Key and a null Value. Any matched entry has a non-null
            // Key, because the predicate above read its Name, so the comparison only reports a
            // miss when no match was found.
            if (!mcoResponse.Equals(default(KeyValuePair<Mco, McoResponseResult>)))
            {
                response = mcoResponse;
                return true;
            }
            // The out parameter must be assigned on the miss path too. Callers should rely on the
            // boolean rather than the default pair.
            response = default(KeyValuePair<Mco, McoResponseResult>);
            return false;
        }


        /// <summary>
        /// Method for extracting values from an Mco object
        /// </summary>
        /// <param name="mco"></param>
        private LabelValue GetMcoValue(Mco mco, out bool validValue)
        {
            // Both the contents type and the value type are worked out from the same MCO before
            // the value is set. Validation below checks the value against these two settings.
            LabelValue val = new LabelValue(this.GetLabelValueContentsType(mco), this.GetLabelValueType(mco));
            // The raw MCO value is reshaped per setting name first. Known settings become display
            // strings or typed objects; others pass through unchanged.
            val.SetValue(this.TransformToLSSupportedValue(mco));

            // ValidateContentsAndType decides whether the reshaped value fits the declared
            // contents and type. A failure is logged but does not stop the LabelValue from being
            // returned.
            if (!val.ValidateContentsAndType())
            {
                validValue = false;
                // log a warning that the value was not transformed correctly
                var message = String.Format("Unable to validate Mco {0} with value {1}", mco.Name, mco.Value);
                // Logged at error level with the MCO name and its raw, untransformed value, not
                // the reshaped one placed in the LabelValue.
                LocksmithLog.ServiceLogger.Error(message);
            }
            else
            {
                validValue = true;
            }
            // The LabelValue is returned whether or not it validated. The validValue out parameter
            // is the only signal of a validation failure.
            return val;
        }

        /// <summary>
        /// Method for determining the LabelValue type from an Mco value by using the capabilities it contains.
        /// </summary>
        private ValueTypeType GetLabelValueType(Mco mco)
        {
            // The ValueType capability is read directly, with no TryGetValue fallback as used for
            // ValueContentsType, and the stored object is cast to the MCO ValueType enum.
            var mcoValue = (McoCommonLib.MCObjectModel.ValueType)mco.Metadata.Capabilities["ValueType"];
            ValueTypeType labelType;
            // Most MCO value kinds map one-to-one onto a Locksmith ValueTypeType. Three list kinds
            // are merged, JavaArray is decided by name, and anything unlisted becomes Mixed.
            switch (mcoValue)
            {
                case McoCommonLib.MCObjectModel.ValueType.Binary:
                    labelType = ValueTypeType.Binary;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.Boolean:
                    labelType = ValueTypeType.BooleanValue;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.Integer:
                    labelType = ValueTypeType.IntegerValue;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.Float:
                    labelType = ValueTypeType.FloatValue;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.Enumeration:
                    labelType = ValueTypeType.EnumValue;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.View:
                    labelType = ValueTypeType.ViewValue;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.Indices:
                    labelType = ValueTypeType.IndicesValue;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.Records:
                    labelType = ValueTypeType.RecordValue;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.RawBytes:
                    labelType = ValueTypeType.RawBytesValue;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.AccelerationEta:
                    labelType = ValueTypeType.AccelerationEta;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.Range:
                    labelType = ValueTypeType.RangeValue;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.PcIndex:
                    labelType = ValueTypeType.PCIndex;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.DiskIndex:
                    labelType = ValueTypeType.DiskIndex;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.FrequencyDowngrade:
                    labelType = ValueTypeType.FrequencyDowngrade;
                    break;
                case McoCommonLib.MCObjectModel.ValueType.RpmIndex:
                    labelType = ValueTypeType.RpmIndex;
                    break;
                // ListListData, ListTableData and ListMixed all fall through to the single
                // CollectionValue type, so their differences are not carried into the LabelValue
                // type.
                case McoCommonLib.MCObjectModel.ValueType.ListListData:
                case McoCommonLib.MCObjectModel.ValueType.ListTableData:
                case McoCommonLib.MCObjectModel.ValueType.ListMixed:
                    labelType = ValueTypeType.CollectionValue;
                    break;
                // JavaArray carries no element type of its own here, so the MCO name picks the
                // type. For example, a JavaArray named "ipsec" becomes Ipsec.
                case McoCommonLib.MCObjectModel.ValueType.JavaArray:
                    labelType = this.DetermineValueType(mco.Name);
                    break;
                // Any value kind not listed above, including ones added to the enum later, is
                // treated as Mixed.
                default:
                    labelType = ValueTypeType.Mixed;
                    break;
            }
            return labelType;
        }

        /// <summary>
        /// method that determines a value type based on the name of the value
        /// </summary>
        /// <param name="name">name of the value</param>
        /// <returns></returns>
        private ValueTypeType DetermineValueType(string name)
        {
            // The lowercased name is matched against the same three settings that
            // TransformToLSSupportedValue reshapes into typed objects. For example,
            // "AccessControlPermissions" gives RbacValue, which matches the List<RbacRole> its
            // value becomes. Any other JavaArray name gives Mixed.
            switch (name.ToLower())
            {
                case "accesscontrolpermissions":
                    return ValueTypeType.RbacValue;
                case "assignrolestouser":
                    return ValueTypeType.AssignedRole;
                case "ipsec":
                    return ValueTypeType.Ipsec;
                default:
                    return ValueTypeType.Mixed;
            }
        }

        /// <summary>
        /// LabelValue Contents are stored on the Capabilities dictionary for the mco
        /// </summary>
        /// <param name="mco"></param>
        /// <returns></returns>
        private ValueContentsType GetLabelValueContentsType(Mco mco)
        {
            object mcoValueContentsType;
            // AnyValue is returned when there is neither a ValueContentsType capability nor one of
            // the special names below.
            var valueContentsType = ValueContentsType.AnyValue; // default to return anyvalue
            // A ValueContentsType capability, when present, takes priority. The name-based
            // branches below run only when the MCO carries no such capability.
            if (mco.Metadata.Capabilities.TryGetValue("ValueContentsType", out mcoValueContentsType))
            {
                // The capability object's string form must be the name of a ValueContentsType
                // member. Enum.Parse matches case-sensitively by default and throws
                // ArgumentException for any other string, for example an empty one.
                valueContentsType = (ValueContentsType)Enum.Parse(typeof(ValueContentsType), mcoValueContentsType.ToString());
            }
            else if (mco.Name.ToLower() == "accesscontrolpermissions" || mco.Name.ToLower() == "assignrolestouser")
            {
                valueContentsType = ValueContentsType.StructuredValues;
            }
            else if (mco.Name.ToLower() == "ipsec")
            {
                // Without a capability, ipsec also gets AnyValue, the same value the default
                // already holds.
                valueContentsType = ValueContentsType.AnyValue;
            }

            return valueContentsType;
        }

        /// <summary>
        /// Mco values need to be transformed to use the LS representations inside LabelValue
        /// </summary>
        private object TransformToLSSupportedValue(Mco mco)
        {
            // Each branch assigns this, so it only reaches the return as null if a transform
            // itself returns null.
            object labelValue = null;
            switch (mco.Name.ToLower())
            {
                // Dispatch is by lowercased setting name. The two string-mapping transforms
                // receive the value's string form, so a null Value cannot reach them without an
                // exception here.
                case "securefileerasemode":
                    labelValue = this.TransformSecureFileEraseModeFromMco(mco.Value.ToString());
                    break;
                case "deviceannouncementenable":
                // Both announcement settings share one enabled/disabled to "True"/"False" mapping.
                case "deviceannouncementrequiremutualauth":
                    labelValue = this.TransformDeviceAnnouncementFromMco(mco.Value.ToString());
                    break;
                case "accesscontrolpermissions":
                    // The raw object is passed through uncast. Each structured transform checks
                    // the collection shape it expects and returns an empty result when the shape
                    // differs.
                    labelValue = this.TransformRbacFromMco(mco.Value);
                    break;
                case "assignrolestouser":
                    labelValue = this.TransformAssignRolesFromMco(mco.Value);
                    break;
                case "ipsec":
                    labelValue = this.TransformIPsecFromMco(mco.Value);
                    break;
                default:
                    // Every other setting keeps its raw MCO value unchanged. The contents type and
                    // value type worked out earlier decide whether it validates.
                    labelValue = mco.Value;
                    break;
            }
            return labelValue;
        }

        /// <summary>
        /// Mco values need to be transformed to use the LS representations inside LabelValue
        /// </summary>

        private object TransformAssignRolesFromMco(object value)
        {
            // This list is returned even when the value has the wrong shape, so a mismatch yields
            // an empty list rather than null.
            var assignRoles = new List<AssignRole>();
            // The value is expected as Collection<Collection<Mco>>, with each inner collection
            // describing one role assignment. The RBAC transform, by contrast, expects
            // Collection<List<Mco>>.
            var mcoDataSets = value as Collection<Collection<Mco>>;
            if (mcoDataSets != null)
            {
                foreach (var dataSet in mcoDataSets)
                {
                    // One AssignRole is added per data set, even if none of its entries carry a
                    // recognised name.
                    var assignRole = new AssignRole();

                    //Combine assign role and the access control permissions into one mco and parse them out, if required. This variation of AssignRole does not have name and type
                    if (dataSet.Count == 2)
                    {
                        // Only the entry count picks this branch. Within it, only rolename and
                        // signinmethod entries are read, and any other names in a two-entry set
                        // are ignored.
                        foreach (var data in dataSet)
                        {
                            switch (data.Name.ToLower())
                            {
                                case "rolename":
                                    // A null role name becomes an empty string. SignInMethod has
                                    // no such guard and calls ToString on the value directly.
                                    assignRole.RoleName = (data.Value == null) ? String.Empty : data.Value.ToString();
                                    break;
                                case "signinmethod":
                                    assignRole.SignInMethod = data.Value.ToString();
                                    break;
                            }
                        }
                        //To maintain backward compatability for reports, this will create empty name and empty type
                        assignRole.Name = "";
                        assignRole.Type = "";
                    }
                    else
                    {
                        // Sets of any size other than two, including one or three entries, read
                        // all four fields. A field with no matching entry keeps the AssignRole
                        // default.
                        foreach (var data in dataSet)
                        {
                            switch (data.Name.ToLower())
                            {
                                case "name":
                                    assignRole.Name = data.Value.ToString();
                                    break;
                                case "type":
                                    assignRole.Type = data.Value.ToString();
                                    break;
                                case "rolename":
                                    assignRole.RoleName = (data.Value == null) ? String.Empty : data.Value.ToString();
                                    break;
                                case "signinmethod":
                                    assignRole.SignInMethod = data.Value.ToString();
                                    break;
                            }
                        }
                    }

                    // Each assignment is appended in the device's order. Duplicates are kept as
                    // separate entries.
                    assignRoles.Add(assignRole);
                }
            }
            return assignRoles;
        }

        /// <summary>
        /// Mco values need to be transformed to use the LS representations inside LabelValue.  Parse all ipsec policy settings.
        /// </summary>
        private object TransformIPsecFromMco(object value)
        {
            // An IPSec object is always returned. When the value is not the expected eight-entry
            // list, all of its sections stay at their defaults.
            var ipsecMCO = new IPSec();
            var collection = value as List<Mco>;
            // Parsing happens only when the value is a List<Mco> holding exactly eight top-level
            // entries. For example, a list of seven entries, or a Collection<Mco> of eight,
            // returns an IPSec with nothing filled in.
            if (collection != null && collection.Count == 8)
            {
                //Specific Settings//
                //PolicyStatus//
                //Advanced Policy Options//
                //Policy Rules//
                //Address Templates//
                //Service Templates//
                //IPsec Templates//
                //Services//
                foreach (var data in collection)
                {
                    // Top-level entries are dispatched by lowercased name, so their order in the
                    // list does not matter. An entry with an unrecognised name is skipped.
                    switch (data.Name.ToLower())
                    {
                        case "ipsecspecificsettings":
                            // The specific settings are expected as a List<Mco>. The settings
                            // object is created either way, so a missing or differently typed
                            // value leaves it present but empty.
                            var ipsecSpecificSettings = data.Value as List<Mco>;
                            ipsecMCO.IPSecSpecificSettings = new IPSecSpecificSettings();
                            foreach (var ipsecStuff in (ipsecSpecificSettings ?? Enumerable.Empty<Mco>()))
                            {
                                switch (ipsecStuff.Name.ToLower())
                                {
                                    case "retries":
                                        ipsecMCO.IPSecSpecificSettings.Retries = ipsecStuff.Value.ToString();
                                        break;
                                    case "retransmitinterval":
                                        ipsecMCO.IPSecSpecificSettings.RetransmitInterval = ipsecStuff.Value.ToString();
                                        break;
                                    case "dpdtimeinterval":
                                        ipsecMCO.IPSecSpecificSettings.DPDTimeInterval = ipsecStuff.Value.ToString();
                                        break;
                                }
                            }
                            break;
                        case "ipsecstate":
                            // The policy state is copied as its string form into PolicyStatus.
                            ipsecMCO.PolicyStatus = data.Value.ToString();
                            break;
                        case "ipsecadvancedsettings":
                            // Advanced settings are expected as a Collection<Mco>, not a
                            // List<Mco>. The bypass-service list is created before the loop so
                            // that each matching entry can be appended.
                            var ipsecAdvancedSettings = data.Value as Collection<Mco>;
                            ipsecMCO.AdvancedPolicyOptions = new IPSecFirewallAdvancedPolicyOptions();
                            ipsecMCO.AdvancedPolicyOptions.BroadcastMulticastBypassService = new List<string>();
                            foreach (var advsettings in (ipsecAdvancedSettings ?? Enumerable.Empty<Mco>()))
                            {
                                switch (advsettings.Name.ToLower())
                                {
                                    case "failsafeoption":
                                        ipsecMCO.AdvancedPolicyOptions.FailsafeOption = advsettings.Value.ToString();
                                        break;
                                    case "broadcastmulticastbypassservice":
                                        // Each broadcastmulticastbypassservice entry adds one
                                        // string, so several entries with this name build up a
                                        // list of services.
                                        ipsecMCO.AdvancedPolicyOptions.BroadcastMulticastBypassService.Add(advsettings.Value.ToString());
                                        break;
                                }
                            }
                            break;
                        case "ipsecrules":
                            // Rules are expected as a Collection<List<Mco>>, one inner list per
                            // rule. PolicyRules is assigned only when that cast succeeds.
                            var ipsecPolicyRules = data.Value as Collection<List<Mco>>;
                            if (ipsecPolicyRules != null)
                            {
                                ipsecMCO.PolicyRules = new List<IPSecFirewallPolicyRule>();
                                foreach (var ipsecRule in ipsecPolicyRules)
                                {
                                    var ipsecPolicyRule = new IPSecFirewallPolicyRule();
                                    // RuleAction is created before reading the entries, because
                                    // actiontype and ipsectemplatename are written into it rather
                                    // than onto the rule.
                                    ipsecPolicyRule.RuleAction = new IPSecFirewallPolicyRulesPolicyRuleRuleAction();
                                    foreach (var ruleData in ipsecRule)
                                    {
                                        switch (ruleData.Name.ToLower())
                                        {
                                            case "ruleprecedence":
                                                ipsecPolicyRule.RulePrecedence = ruleData.Value.ToString();
                                                break;
                                            case "rulestatus":
                                                ipsecPolicyRule.RuleStatus = ruleData.Value.ToString();
                                                break;
                                            case "ruletype":
                                                ipsecPolicyRule.RuleType = ruleData.Value.ToString();
                                                break;
                                            case "actiontype":
                                                ipsecPolicyRule.RuleAction.ActionType = ruleData.Value.ToString();
                                                break;
                                            case "ipsectemplatename":
                                                ipsecPolicyRule.RuleAction.IPSecTemplateName = ruleData.Value.ToString();
                                                break;
                                            case "addresstemplatename":
                                                ipsecPolicyRule.AddressTemplateName = ruleData.Value.ToString();
                                                break;
                                            case "servicetemplatename":
                                                ipsecPolicyRule.ServiceTemplateName = ruleData.Value.ToString();
                                                break;
                                        }
                                    }

                                    // Every inner list produces a rule, in device order, even if
                                    // none of its entries were recognised.
                                    ipsecMCO.PolicyRules.Add(ipsecPolicyRule);
                                }
                            }
                            break;
                        case "ipsecaddresstemplates":
                            var ipsecAddressTemplates = data.Value as Collection<List<Mco>>;
                            if (ipsecAddressTemplates != null)
                            {
                                // Address templates use the same Collection<List<Mco>> shape as
                                // rules. AddressTemplates is assigned only when the cast succeeds.
                                ipsecMCO.AddressTemplates = new List<IPSecFirewallAddressTemplate>();
                                foreach (var addressTemplate in ipsecAddressTemplates)
                                {
                                    var ipsecAddressTemplate = new IPSecFirewallAddressTemplate();
                                    // Both the local and remote range objects and their nested IP
                                    // range objects are created up front. The assignments below
                                    // can then write into them without null checks, and a template
                                    // without range entries still has empty range objects.
                                    ipsecAddressTemplate.LocalAddressRange = new IPSecFirewallAddressTemplateAddressRange();
                                    ipsecAddressTemplate.LocalAddressRange.IPAddressRange = new IPAddressRangeAddressTemplate();
                                    ipsecAddressTemplate.RemoteAddressRange = new IPSecFirewallAddressTemplateAddressRange();
                                    ipsecAddressTemplate.RemoteAddressRange.IPAddressRange = new IPAddressRangeAddressTemplate();
                                    foreach (var templateData in addressTemplate)
                                    {
                                        switch (templateData.Name.ToLower())
                                        {
                                            case "addresstemplatename":
                                                ipsecAddressTemplate.AddressTemplateName = templateData.Value.ToString();
                                                break;
                                            case "addresstemplatetype":
                                                ipsecAddressTemplate.AddressTemplateType = templateData.Value.ToString();
                                                break;
                                            case "localaddressrange":
                                                // A local range is expected as a Collection<Mco>,
                                                // while its nested ipaddressrange is expected as a
                                                // List<Mco>. A differently typed value is silently
                                                // skipped through the empty-sequence fallback.
                                                var localAddressRange = templateData.Value as Collection<Mco>;
                                                foreach (var range in (localAddressRange ?? Enumerable.Empty<Mco>()))
                                                {
                                                    switch (range.Name.ToLower())
                                                    {
                                                        case "rangetype":
                                                            ipsecAddressTemplate.LocalAddressRange.RangeType = range.Value.ToString();
                                                            break;
                                                        case "ipaddress":
                                                            ipsecAddressTemplate.LocalAddressRange.IPAddress = range.Value.ToString();
                                                            break;
                                                        case "ipaddressrange":
                                                            // The start and end addresses are copied as strings.
                                                            // No check is made that start comes before end.
                                                            var ipaddrrgs = range.Value as List<Mco>;
                                                            foreach (var ipaddrrgData in (ipaddrrgs ?? Enumerable.Empty<Mco>()))
                                                            {
                                                                switch (ipaddrrgData.Name.ToLower())
                                                                {
                                                                    case "ipaddressstart":
                                                                        ipsecAddressTemplate.LocalAddressRange.IPAddressRange.IPAddressStart = ipaddrrgData.Value.ToString();
                                                                        break;
                                                                    case "ipaddressend":
                                                                        ipsecAddressTemplate.LocalAddressRange.IPAddressRange.IPAddressEnd = ipaddrrgData.Value.ToString();
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }
                                                break;
                                            case "remoteaddressrange":
                                                // The remote range is read exactly as the local
                                                // range above, with the same container types,
                                                // writing into RemoteAddressRange.
                                                var remoteAddressRange = templateData.Value as Collection<Mco>;
                                                foreach (var range in (remoteAddressRange ?? Enumerable.Empty<Mco>()))
                                                {
                                                    switch (range.Name.ToLower())
                                                    {
                                                        case "rangetype":
                                                            ipsecAddressTemplate.RemoteAddressRange.RangeType = range.Value.ToString();
                                                            break;
                                                        case "ipaddress":
                                                            ipsecAddressTemplate.RemoteAddressRange.IPAddress = range.Value.ToString();
                                                            break;
                                                        case "ipaddressrange":
                                                            // As on the local side, the nested range must be a
                                                            // List<Mco>, and its start and end are copied as
                                                            // strings.
                                                            var ipaddrrgs = range.Value as List<Mco>;
                                                            foreach (var ipaddrrgData in (ipaddrrgs ?? Enumerable.Empty<Mco>()))
                                                            {
                                                                switch (ipaddrrgData.Name.ToLower())
                                                                {
                                                                    case "ipaddressstart":
                                                                        ipsecAddressTemplate.RemoteAddressRange.IPAddressRange.IPAddressStart = ipaddrrgData.Value.ToString();
                                                                        break;
                                                                    case "ipaddressend":
                                                                        ipsecAddressTemplate.RemoteAddressRange.IPAddressRange.IPAddressEnd = ipaddrrgData.Value.ToString();
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }
                                                break;
                                        }
                                    }

                                    // Each template is appended whether or not any of its entries
                                    // were recognised.
                                    ipsecMCO.AddressTemplates.Add(ipsecAddressTemplate);
                                }
                            }
                            break;
                        case "ipsecservicetemplates":
                            // Service templates differ from the other lists. The outer value is a
                            // Collection<Mco>, and each template is one Mco whose own Value must
                            // be a Collection<Mco> of its fields.
                            var ipsecServiceTemplates = data.Value as Collection<Mco>;
                            if (ipsecServiceTemplates != null)
                            {
                                ipsecMCO.ServiceTemplates = new List<IPSecFirewallServiceTemplate>();
                                foreach (var serviceTemplate in ipsecServiceTemplates)
                                {
                                    var ipsecServiceTemplate = new IPSecFirewallServiceTemplate();
                                    // Services is created per template, so serviceid entries build
                                    // up a list of service ids for that template.
                                    ipsecServiceTemplate.Services = new List<string>();
                                    var serviceTemplData = serviceTemplate.Value as Collection<Mco>;
                                    foreach (var serviceTemplateData in (serviceTemplData ?? Enumerable.Empty<Mco>()))
                                    {
                                        switch (serviceTemplateData.Name.ToLower())
                                        {
                                            case "servicetemplatename":
                                                ipsecServiceTemplate.ServiceTemplateName = serviceTemplateData.Value.ToString();
                                                break;
                                            case "servicetemplatetype":
                                                ipsecServiceTemplate.ServiceTemplateType = serviceTemplateData.Value.ToString();
                                                break;
                                            case "serviceid":
                                                // Each serviceid entry appends one string. Repeated
                                                // ids are kept.
                                                ipsecServiceTemplate.Services.Add(serviceTemplateData.Value.ToString());
                                                break;
                                        }
                                    }

                                    ipsecMCO.ServiceTemplates.Add(ipsecServiceTemplate);
                                }
                            }
                            break;
                        case "ipsectemplates":
                            // IPsec templates are expected as a Collection<List<Mco>>, one inner
                            // list per template. IPsecTemplates is assigned only when the cast
                            // succeeds.
                            var ipsecTemplates = data.Value as Collection<List<Mco>>;
                            if (ipsecTemplates != null)
                            {
                                ipsecMCO.IPsecTemplates = new List<IPSecFirewallIPsecTemplate>();
                                foreach (var ipsecTemplate in ipsecTemplates)
                                {
                                    var ipsecIpsecTemplate = new IPSecFirewallIPsecTemplate();
                                    // All nested objects and lists of the template are created up
                                    // front: protocol info, IKEv1 configuration, PFS, phase-1
                                    // authentication, pre-shared key type and both lifetimes. The
                                    // nested switches can then assign or append without null
                                    // checks.
                                    ipsecIpsecTemplate.ProtocolInfo = new IPSecFirewallIPsecTemplatesIPsecTemplateProtocolInfo();
                                    ipsecIpsecTemplate.ProtocolInfo.AuthenticationMethod = new List<string>();
                                    ipsecIpsecTemplate.ProtocolInfo.EncryptionMethod = new List<string>();
                                    ipsecIpsecTemplate.IKEv1Config = new IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1Config();
                                    ipsecIpsecTemplate.IKEv1Config.Pfs = new IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1ConfigPFS();
                                    ipsecIpsecTemplate.IKEv1Config.Pfs.DHGroupField = new List<string>();
                                    ipsecIpsecTemplate.IKEv1Config.AuthenticationMethod = new List<string>();
                                    ipsecIpsecTemplate.IKEv1Config.DHGroup = new List<string>();
                                    ipsecIpsecTemplate.IKEv1Config.EncryptionMethod = new List<string>();
                                    ipsecIpsecTemplate.IKEv1Config.Phase1Authentication = new IPSecFirewallIPsecTemplatesIPsecTemplateIKEv1ConfigPhase1Authentication();
                                    ipsecIpsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKeyType = new PreSharedKeyType();
                                    ipsecIpsecTemplate.IKEv1Config.Phase1SALifetime = new SALifetime();
                                    ipsecIpsecTemplate.IKEv1Config.Phase2SALifetime = new SALifetime();
                                    foreach (var ipsecTemplateData in ipsecTemplate)
                                    {
                                        switch (ipsecTemplateData.Name.ToLower())
                                        {
                                            case "templatename":
                                                ipsecIpsecTemplate.IPsecTemplateName = ipsecTemplateData.Value.ToString();
                                                break;
                                            case "templatetype":
                                                ipsecIpsecTemplate.IPsecTemplateType = ipsecTemplateData.Value.ToString();
                                                break;
                                            case "protocolinfo":
                                                // Protocol info is expected as a Collection<Mco>.
                                                // Its encryption and authentication method entries
                                                // each append to their lists, while the other fields
                                                // are overwritten by later entries of the same name.
                                                var protocolInfo = ipsecTemplateData.Value as Collection<Mco>;
                                                foreach (var piData in (protocolInfo ?? Enumerable.Empty<Mco>()))
                                                {
                                                    switch (piData.Name.ToLower())
                                                    {
                                                        case "encapsulationtype":
                                                            ipsecIpsecTemplate.ProtocolInfo.EncapsulationType = piData.Value.ToString();
                                                            break;
                                                        case "compressionmethod":
                                                            ipsecIpsecTemplate.ProtocolInfo.CompressionMethod = piData.Value.ToString();
                                                            break;
                                                        case "protocoltype":
                                                            ipsecIpsecTemplate.ProtocolInfo.ProtocolType = piData.Value.ToString();
                                                            break;
                                                        case "encryptionmethod":
                                                            ipsecIpsecTemplate.ProtocolInfo.EncryptionMethod.Add(piData.Value.ToString());
                                                            break;
                                                        case "authenticationmethod":
                                                            ipsecIpsecTemplate.ProtocolInfo.AuthenticationMethod.Add(piData.Value.ToString());
                                                            break;
                                                        case "tunnelpeeraddresses":
                                                            // Unlike the other nested objects,
                                                            // TunnelPeerAddresses is created only when a
                                                            // tunnelpeeraddresses entry appears, and it is
                                                            // replaced if a second one appears. Its value is
                                                            // expected as a List<Mco>.
                                                            var tunPeerAddresses = piData.Value as List<Mco>;
                                                            ipsecIpsecTemplate.ProtocolInfo.TunnelPeerAddresses = new TunnelPeerAddresses();
                                                            foreach (var tunPeerAddr in (tunPeerAddresses ?? Enumerable.Empty<Mco>()))
                                                            {
                                                                switch (tunPeerAddr.Name.ToLower())
                                                                {
                                                                    case "localaddress":
                                                                        ipsecIpsecTemplate.ProtocolInfo.TunnelPeerAddresses.LocalAddress = tunPeerAddr.Value.ToString();
                                                                        break;
                                                                    case "remoteaddress":
                                                                        ipsecIpsecTemplate.ProtocolInfo.TunnelPeerAddresses.RemoteAddress = tunPeerAddr.Value.ToString();
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                            case "extendedsequencenumbersize":
                                                            // extendedsequencenumbersize is read at the same
                                                            // level as the other protocol info entries, beside
                                                            // tunnelpeeraddresses rather than inside it.
                                                            ipsecIpsecTemplate.ProtocolInfo.ExtendedSequenceNumberSize = piData.Value.ToString();
                                                            break;
                                                    }
                                                }
                                                break;
                                            case "negotiationmethod":
                                                // The negotiation method is stored as its string
                                                // form on the template itself, not inside protocol
                                                // info.
                                                ipsecIpsecTemplate.NegotiationMethodField = ipsecTemplateData.Value.ToString();
                                                break;
                                            case "ikev1config":
                                                // The IKEv1 configuration is expected as a
                                                // Collection<Mco>. Several of its entries append to
                                                // lists, while the rest overwrite single fields.
                                                var ikeConfig = ipsecTemplateData.Value as Collection<Mco>;
                                                foreach (var ikeData in (ikeConfig ?? Enumerable.Empty<Mco>()))
                                                {
                                                    switch (ikeData.Name.ToLower())
                                                    {
                                                        case "pfs":
                                                            // PFS is expected as a Collection<Mco>. Its dhgroup
                                                            // entries go to Pfs.DHGroupField, separate from the
                                                            // dhgroup entries directly under IKEv1 config, which
                                                            // go to IKEv1Config.DHGroup.
                                                            var pfsMco = ikeData.Value as Collection<Mco>;
                                                            foreach (var pfsData in (pfsMco ?? Enumerable.Empty<Mco>()))
                                                            {
                                                                switch (pfsData.Name.ToLower())
                                                                {
                                                                    case "pfsflags":
                                                                        ipsecIpsecTemplate.IKEv1Config.Pfs.PfsFlagsField = pfsData.Value.ToString();
                                                                        break;
                                                                    case "dhgroup":
                                                                        ipsecIpsecTemplate.IKEv1Config.Pfs.DHGroupField.Add(pfsData.Value.ToString());
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                        case "replaydetection":
                                                            ipsecIpsecTemplate.IKEv1Config.ReplayDetection = ikeData.Value.ToString();
                                                            break;
                                                        case "dhgroup":
                                                            // A dhgroup entry directly under the IKEv1 config
                                                            // appends to IKEv1Config.DHGroup, so several groups
                                                            // can be listed.
                                                            ipsecIpsecTemplate.IKEv1Config.DHGroup.Add(ikeData.Value.ToString());
                                                            break;
                                                        case "phase1authentication":
                                                            // Phase-1 authentication is expected as a List<Mco>,
                                                            // and its presharedkeytype entry as a further
                                                            // List<Mco>. Either one in a different container
                                                            // type leaves the pre-created objects empty.
                                                            var phase1Auth = ikeData.Value as List<Mco>;
                                                            foreach (var ph1AData in (phase1Auth ?? Enumerable.Empty<Mco>()))
                                                            {
                                                                switch (ph1AData.Name.ToLower())
                                                                {
                                                                    case "authenticationtype":
                                                                        ipsecIpsecTemplate.IKEv1Config.Phase1Authentication.AuthenticationType = ph1AData.Value.ToString();
                                                                        break;
                                                                    case "presharedkey":
                                                                        // The pre-shared key is copied as its plain string
                                                                        // form into the model.
                                                                        ipsecIpsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKey = ph1AData.Value.ToString();
                                                                        break;
                                                                    case "presharedkeytype":
                                                                        var phase1AuthPreShKT = ph1AData.Value as List<Mco>;
                                                                        foreach (var ph1AshktData in (phase1AuthPreShKT ?? Enumerable.Empty<Mco>()))
                                                                        {
                                                                            switch (ph1AshktData.Name.ToLower())
                                                                            {
                                                                                case "keyencodingtype":
                                                                                    ipsecIpsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKeyType.KeyEncodingType = ph1AshktData.Value.ToString();
                                                                                    break;
                                                                                case "authenticationmethod":
                                                                                    ipsecIpsecTemplate.IKEv1Config.Phase1Authentication.PreSharedKeyType.AuthenticationMethod = ph1AshktData.Value.ToString();
                                                                                    break;
                                                                            }
                                                                        }
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                        case "phase1negotiationmode":
                                                            ipsecIpsecTemplate.IKEv1Config.Phase1NegotiationMode = ikeData.Value.ToString();
                                                            break;
                                                        case "encryptionmethod":
                                                            // Encryption and authentication method entries each
                                                            // append, so the IKEv1 config can list several of
                                                            // each.
                                                            ipsecIpsecTemplate.IKEv1Config.EncryptionMethod.Add(ikeData.Value.ToString());
                                                            break;
                                                        case "authenticationmethod":
                                                            ipsecIpsecTemplate.IKEv1Config.AuthenticationMethod.Add(ikeData.Value.ToString());
                                                            break;
                                                        case "phase1salifetime":
                                                            // Phase-1 and phase-2 lifetimes are both expected as
                                                            // List<Mco>. Seconds and kilobytes are copied as
                                                            // strings without range checks.
                                                            var ph1SaLife = ikeData.Value as List<Mco>;
                                                            foreach (var ph1SaLifeData in (ph1SaLife ?? Enumerable.Empty<Mco>()))
                                                            {
                                                                switch (ph1SaLifeData.Name.ToLower())
                                                                {
                                                                    case "numberseconds":
                                                                        ipsecIpsecTemplate.IKEv1Config.Phase1SALifetime.NumberSeconds = ph1SaLifeData.Value.ToString();
                                                                        break;
                                                                    case "numberkilobytes":
                                                                        ipsecIpsecTemplate.IKEv1Config.Phase1SALifetime.NumberKilobytes = ph1SaLifeData.Value.ToString();
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                        case "phase2salifetime":
                                                            // Phase 2 uses the same entry names as phase 1 but
                                                            // writes into the separate Phase2SALifetime object.
                                                            var ph2SaLife = ikeData.Value as List<Mco>;
                                                            foreach (var ph2SaLifeData in (ph2SaLife ?? Enumerable.Empty<Mco>()))
                                                            {
                                                                switch (ph2SaLifeData.Name.ToLower())
                                                                {
                                                                    case "numberseconds":
                                                                        ipsecIpsecTemplate.IKEv1Config.Phase2SALifetime.NumberSeconds = ph2SaLifeData.Value.ToString();
                                                                        break;
                                                                    case "numberkilobytes":
                                                                        ipsecIpsecTemplate.IKEv1Config.Phase2SALifetime.NumberKilobytes = ph2SaLifeData.Value.ToString();
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }
                                                break;
                                        }
                                    }

                                    // Each template is appended in device order whether or not its
                                    // entries were recognised.
                                    ipsecMCO.IPsecTemplates.Add(ipsecIpsecTemplate);
                                }

                            }
                            break;
                        case "ipsecservices":
                            // Services are expected as a Collection<List<Mco>>. Services is
                            // assigned only when the cast succeeds.
                            var ipsecServices = data.Value as Collection<List<Mco>>;
                            if (ipsecServices != null)
                            {
                                ipsecMCO.Services = new List<IPSecFirewallService>();
                                foreach (var service in ipsecServices)
                                {
                                    var ipsecService = new IPSecFirewallService();
                                    // Send and receive port ranges, each with its nested
                                    // PortRange, are created up front so the nested switches can
                                    // assign start and end without null checks.
                                    ipsecService.ServiceRecvPortRange = new IPSecFirewallServicesServicePortRange();
                                    ipsecService.ServiceRecvPortRange.Range = new PortRange();
                                    ipsecService.ServiceSendPortRange = new IPSecFirewallServicesServicePortRange();
                                    ipsecService.ServiceSendPortRange.Range = new PortRange();
                                    foreach (var servData in service)
                                    {
                                        switch (servData.Name.ToLower())
                                        {
                                            case "serviceid":
                                                ipsecService.ServiceId = servData.Value.ToString();
                                                break;
                                            case "servicename":
                                                ipsecService.ServiceName = servData.Value.ToString();
                                                break;
                                            case "servicetype":
                                                ipsecService.ServiceType = servData.Value.ToString();
                                                break;
                                            case "servicetransporttype":
                                                ipsecService.ServiceTransportType = servData.Value.ToString();
                                                break;
                                            case "servicesendportrange":
                                                // A send port range is expected as a
                                                // Collection<Mco>, while its nested portrange is
                                                // expected as a List<Mco>, the same pairing used for
                                                // address ranges.
                                                var sendPortRange = servData.Value as Collection<Mco>;
                                                foreach (var sendPRange in (sendPortRange ?? Enumerable.Empty<Mco>()))
                                                {
                                                    switch (sendPRange.Name.ToLower())
                                                    {
                                                        case "rangetype":
                                                            ipsecService.ServiceSendPortRange.RangeType = sendPRange.Value.ToString();
                                                            break;
                                                        case "port":
                                                            ipsecService.ServiceSendPortRange.Port = sendPRange.Value.ToString();
                                                            break;
                                                        case "portrange":
                                                            var portRng = sendPRange.Value as List<Mco>;
                                                            foreach (var pto in (portRng ?? Enumerable.Empty<Mco>()))
                                                            {
                                                                switch (pto.Name.ToLower())
                                                                {
                                                                    case "portstart":
                                                                        ipsecService.ServiceSendPortRange.Range.RangeStart = pto.Value.ToString();
                                                                        break;
                                                                    case "portend":
                                                                        ipsecService.ServiceSendPortRange.Range.RangeEnd = pto.Value.ToString();
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }
                                                break;
                                            case "servicerecvportrange":
                                                // The receive port range is read exactly as the send
                                                // range above, with the same container types,
                                                // writing into ServiceRecvPortRange.
                                                var recvPortRange = servData.Value as Collection<Mco>;
                                                foreach (var recvPRange in (recvPortRange ?? Enumerable.Empty<Mco>()))
                                                {
                                                    switch (recvPRange.Name.ToLower())
                                                    {
                                                        case "rangetype":
                                                            ipsecService.ServiceRecvPortRange.RangeType = recvPRange.Value.ToString();
                                                            break;
                                                        case "port":
                                                            ipsecService.ServiceRecvPortRange.Port = recvPRange.Value.ToString();
                                                            break;
                                                        case "portrange":
                                                            var recvportRng = recvPRange.Value as List<Mco>;
                                                            foreach (var recvpto in (recvportRng ?? Enumerable.Empty<Mco>()))
                                                            {
                                                                switch (recvpto.Name.ToLower())
                                                                {
                                                                    case "portstart":
                                                                        ipsecService.ServiceRecvPortRange.Range.RangeStart = recvpto.Value.ToString();
                                                                        break;
                                                                    case "portend":
                                                                        ipsecService.ServiceRecvPortRange.Range.RangeEnd = recvpto.Value.ToString();
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }
                                                break;
                                            case "configuredby":
                                                // configuredby is copied as its string form.
                                                ipsecService.ConfiguredBy = servData.Value.ToString();
                                                break;
                                        }
                                    }
                                    ipsecMCO.Services.Add(ipsecService);
                                }
                            }
                           break;
                    }
                }

            }

            //Parse //Policy Rules//Address Templates//Service Templates//IPsec Templates//Services//
            return ipsecMCO;
        }

        /// <summary>
        /// Mco values need to be transformed to use the LS representations inside LabelValue
        /// </summary>
        private object TransformRbacFromMco(object value)
        {
            // Returned even when the value has the wrong shape, giving an empty list rather than
            // null.
            var rbacRoles = new List<RbacRole>();
            // Roles are expected as a Collection<List<Mco>>, one inner list per role. An
            // AssignRoles value has a different shape and would not pass this cast.
            var mcoDataSets = value as Collection<List<Mco>>;
            if (mcoDataSets != null)
            {
                foreach (var dataSet in mcoDataSets)
                {
                    // Data sets with fewer than four entries are skipped entirely. For example, a
                    // set holding only roletype, devicerole and devicerolename adds no role.
                    if (dataSet.Count >= 4)
                    {
                        var rbacRole = new RbacRole();

                        // Marks a role whose type is the built-in read-only group. Such roles are
                        // dropped rather than added.
                        var builtIn = false;
                        foreach (var data in dataSet)
                        {
                            switch (data.Name.ToLower())
                            {
                                case "roletype":
                                    // The role type value is compared exactly and case-sensitively
                                    // with "BuiltInReadOnlyRoles". Only other role types are
                                    // stored on RoleType.
                                    if (data.Value.ToString() == "BuiltInReadOnlyRoles")
                                    {
                                        builtIn = true;
                                    }
                                    else
                                    {
                                        rbacRole.RoleType = data.Value.ToString();
                                    }
                                    break;
                                case "devicerole":
                                    rbacRole.DeviceRole = data.Value.ToString();
                                    break;
                                case "devicerolename":
                                    rbacRole.DeviceRoleName = data.Value.ToString();
                                    break;
                                case "permissions":
                                    // Permissions are parsed by GetPermissionsFromMco into a list
                                    // of RolePermission objects.
                                    rbacRole.Permissions = this.GetPermissionsFromMco(data.Value);
                                    break;
                                case "defaultaccessgranted":
                                    bool granted;
                                    // Boolean.TryParse accepts "True" or "false" in any case, with
                                    // surrounding whitespace. Any other text, for example "1" or
                                    // "yes", leaves DefaultAccessGranted false.
                                    var Parsable = Boolean.TryParse(data.Value.ToString(), out granted);
                                    rbacRole.DefaultAccessGranted = (Parsable == false) ? false : granted;
                                    break;
                            }
                            // This break leaves the entry loop, not just the switch, as soon as a
                            // built-in role type is seen. Entries after it in the set are never
                            // read.
                            if (builtIn) break;

                        }

                        // Non-built-in roles are added in device order. A role missing some of its
                        // fields still gets added once its set has four or more entries.
                        if (!builtIn)
                        {
                            rbacRoles.Add(rbacRole);
                        }
                    }
                }
            }
            return rbacRoles;
        }

        /// <summary>
        /// Turns a Collection&lt;List&lt;Mco&gt;&gt; of permission sets into RolePermission
        /// objects. A value of any other shape gives an empty list.
        /// </summary>
        private List<RolePermission> GetPermissionsFromMco(object value)
        {
            var rolePermissions = new List<RolePermission>();
            var mcoDataSets = value as Collection<List<Mco>>;
            if (mcoDataSets != null)
            {
                foreach (var dataSet in mcoDataSets)
                {
                    // One RolePermission is created per data set, even if none of its entries are
                    // recognised.
                    var rolePermission = new RolePermission();

                    foreach (var data in dataSet)
                    {
                        switch (data.Name.ToLower())
                        {
                            case "permission":
                                rolePermission.PermissionValue = data.Value.ToString();
                                break;
                            case "selected":
                                bool selected;
                                // A value that Boolean.TryParse cannot read, for example "1",
                                // leaves Selected false. "True" and "true" both give true.
                                var Parsable = Boolean.TryParse(data.Value.ToString(), out selected);
                                rolePermission.Selected = (Parsable == false) ? false : selected;
                                break;
                        }
                    }

                    // Permissions keep the device's order. Duplicate permission values are all
                    // kept.
                    rolePermissions.Add(rolePermission);
                }
            }
            return rolePermissions;
        }

        /// <summary>
        /// Mco values need to be transformed to use the LS representations inside LabelValue
        /// </summary>
        private object TransformDeviceAnnouncementFromMco(String mcoValue)
        {
            object transformedVal = null;
            // Matching ignores case: "Enabled" becomes the string "True" and "DISABLED" becomes
            // "False". Any other value, including an empty string, gives null, and that null is
            // what ends up in the LabelValue.
            switch (mcoValue.ToLower())
            {
                case "disabled":
                    transformedVal = "False";
                    break;
                case "enabled":
                    transformedVal = "True";
                    break;
            }
            return transformedVal;
        }

        /// <summary>
        /// Mco values need to be transformed to use the LS representations inside LabelValue
        /// </summary>
        private object TransformSecureFileEraseModeFromMco(String mcoValue)
        {
            object transformedVal = null;
            // Matching ignores case, and each of the three device erase modes maps to its display
            // text. For example, "SecureSanitizeErase" becomes "Secure Sanitize Erase", while any
            // other value gives null.
            switch (mcoValue.ToLower())
            {
                case "nonsecurefasterase":
                    transformedVal = "Non-secure Fast Erase";
                    break;
                case "securefasterase":
                    transformedVal = "Secure Fast Erase";
                    break;
                case "securesanitizeerase":
                    transformedVal = "Secure Sanitize Erase";
                    break;
            }
            return transformedVal;
        }
    }
}

/*
 * Builds, once per process, the fixed catalogue of what a device group filter may use: six
 * filterable properties, the operators that join conditions, and the options that can apply to a
 * condition. GetGroupFilterMetadataProperties assembles the property list. The static constructor
 * wraps that list, together with the operator and option lists, into one GroupFilterMetadata, and
 * getGroupFilterMetaData hands that same instance to every caller. GroupFilterMetadata and
 * GroupFilterProperty are data contracts, so the catalogue can be serialized as is. Their setters
 * are internal, so only this assembly fills them in.
 */
using System;
using System.Collections.Generic;
using Common;

namespace LocksmithBusinessLogic.GroupMgmt
{
    public static class GroupFilterManager
    {
        /// <summary>
        /// Assigned once by the static constructor and never replaced. The lists inside are
        /// ordinary mutable List instances, so a change made through any caller's reference is seen
        /// by every later caller.
        /// </summary>
        private static readonly GroupFilterMetadata groupFilterMetadata;

        /// <summary>
        /// The runtime runs this before the class is first used, so getGroupFilterMetaData always
        /// returns a fully built catalogue. Both the operator list and the option list carry a None
        /// entry beside the real choices.
        /// </summary>
        static GroupFilterManager()
        {
            groupFilterMetadata = new GroupFilterMetadata();
            groupFilterMetadata.GroupFilterProperties = GetGroupFilterMetadataProperties();
            groupFilterMetadata.SupportedOperators = new List<FilterOperator>(new FilterOperator[] { FilterOperator.Operator_And, FilterOperator.Operator_Or, FilterOperator.Operator_None});
            groupFilterMetadata.SupportedOptions = new List<GroupFilterOption>(new GroupFilterOption[] { GroupFilterOption.GroupFilterOption_Not, GroupFilterOption.GroupFilterOption_None });
        }

        /// <summary>
        /// Returns the shared instance itself, not a copy, and takes no lock, because nothing in
        /// this class writes to it after construction.
        /// </summary>
        public static GroupFilterMetadata getGroupFilterMetaData()
        {
            return groupFilterMetadata;
        }

        /// <summary>
        /// The order of the Add calls sets the order of GroupFilterProperties: device status, IP
        /// address, group name, has child devices, host name, model. Enum and boolean properties
        /// list their allowed values. String properties get an empty SupportedValues list rather
        /// than null.
        /// </summary>
        private static List<GroupFilterProperty> GetGroupFilterMetadataProperties()
        {
            List<GroupFilterProperty> supportedProperties = new List<GroupFilterProperty>();

            // The allowed values are the names produced by ToString on eleven
            // UIDeviceStatusExtended members, and equality is the only comparison offered.
            GroupFilterProperty deviceStatusFilterProperty = new GroupFilterProperty()
            {
                Name = FilterProperty.DeviceStatus,
                InternalName = FilterPropertyInternalName.DeviceStatus,
                Type = FilterValueType.ValueType_Enum,
                SupportedValues = new List<string>(new string[] { (UIDeviceStatusExtended.All_Devices).ToString(), (UIDeviceStatusExtended.Not_Managed).ToString(), (UIDeviceStatusExtended.Not_Secure).ToString(), (UIDeviceStatusExtended.Insecure_And_Compliant).ToString(), (UIDeviceStatusExtended.Insecure_And_Not_Compliant).ToString(), (UIDeviceStatusExtended.Insecure_And_Unreachable).ToString(), (UIDeviceStatusExtended.Secure).ToString(), (UIDeviceStatusExtended.Secure_And_Compliant).ToString(), (UIDeviceStatusExtended.Secure_And_Not_Compliant).ToString(), (UIDeviceStatusExtended.Secure_And_Unreachable).ToString(), (UIDeviceStatusExtended.Unreachable).ToString() }),
                SupportedFunctions = new List<FilterFunction> { FilterFunction.Function_IsEqualTo }
            };

            supportedProperties.Add(deviceStatusFilterProperty);

            // IP address is the only property that offers Function_IPAddressLocatedIn, in addition
            // to the begins-with, equals and contains comparisons it shares with group name, host
            // name and model.
            GroupFilterProperty ipAddressProperty = new GroupFilterProperty()
            {
                Name = FilterProperty.IP_ADDRESS,
                InternalName = FilterPropertyInternalName.IP_ADDRESS,
                Type = FilterValueType.ValueType_String,
                SupportedValues = new List<string>(),
                SupportedFunctions = new List<FilterFunction> { FilterFunction.Function_BeginsWith, FilterFunction.Function_IsEqualTo, FilterFunction.Function_Contains, FilterFunction.Function_IPAddressLocatedIn }
            };

            supportedProperties.Add(ipAddressProperty);

            GroupFilterProperty groupNameProperty = new GroupFilterProperty()
            {
                Name = FilterProperty.GROUP_NAME,
                InternalName = FilterPropertyInternalName.GROUP_NAME,
                Type = FilterValueType.ValueType_String,
                SupportedValues = new List<string>(),
                SupportedFunctions = new List<FilterFunction> { FilterFunction.Function_BeginsWith, FilterFunction.Function_IsEqualTo, FilterFunction.Function_Contains }
            };

            supportedProperties.Add(groupNameProperty);

            // bool.ToString yields "True" and "False", so those capitalized strings are the
            // allowed values, and only equality is offered.
            GroupFilterProperty hasChildDevicesProperty = new GroupFilterProperty()
            {
                Name = FilterProperty.HAS_CHILD_DEVICES,
                InternalName = FilterPropertyInternalName.HAS_CHILD_DEVICES,
                Type = FilterValueType.ValueType_Boolean,
                SupportedValues = new List<string>(new string[] { (true).ToString(), (false).ToString() }),
                SupportedFunctions = new List<FilterFunction> { FilterFunction.Function_IsEqualTo }
            };

            supportedProperties.Add(hasChildDevicesProperty);

            GroupFilterProperty hostNameProperty = new GroupFilterProperty()
            {
                Name = FilterProperty.HOST_NAME,
                InternalName = FilterPropertyInternalName.HOST_NAME,
                Type = FilterValueType.ValueType_String,
                SupportedValues = new List<string>(),
                SupportedFunctions = new List<FilterFunction> { FilterFunction.Function_BeginsWith, FilterFunction.Function_IsEqualTo, FilterFunction.Function_Contains }
            };

            supportedProperties.Add(hostNameProperty);

            GroupFilterProperty modelProperty = new GroupFilterProperty()
            {
                Name = FilterProperty.MODEL,
                InternalName = FilterPropertyInternalName.MODEL,
                Type = FilterValueType.ValueType_String,
                SupportedValues = new List<string>(),
                SupportedFunctions = new List<FilterFunction> { FilterFunction.Function_BeginsWith, FilterFunction.Function_IsEqualTo, FilterFunction.Function_Contains }
            };

            supportedProperties.Add(modelProperty);

            return supportedProperties;
        }
     
    }

    [System.Runtime.Serialization.DataContractAttribute()]
    public class GroupFilterMetadata
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<GroupFilterProperty> GroupFilterProperties { get; internal set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<FilterOperator> SupportedOperators { get; internal set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<GroupFilterOption> SupportedOptions { get; internal set; }  
    }

    /// <summary>
    /// Describes one filterable field. Name and InternalName are set to the matching member of two
    /// parallel enums, Type tells how to read values, and SupportedFunctions lists the comparisons
    /// a condition on this field may use.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GroupFilterProperty
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FilterProperty Name { get; internal set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FilterPropertyInternalName InternalName { get; internal set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FilterValueType Type { get; internal set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<string> SupportedValues { get; internal set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<FilterFunction> SupportedFunctions { get; internal set; }
    }
}

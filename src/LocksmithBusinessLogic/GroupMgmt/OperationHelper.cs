/*
 * Checks one parsed filter call against a device. StartsWith, EndsWith, EQ and Contains read the
 * property name, value and optional option from the parameter list and find the metadata entry
 * with that name. They then read the device property named by its InternalName through reflection
 * and compare it with Matches or a type-specific equality. negate inverts a completed outcome. If
 * anything throws during the lookup or comparison, the error is logged with the device IP and the
 * result is false even when negated.
 */
using System;
using System.Collections.Generic;
using LocksmithBusinessLogic.DeviceMgmt;
using Common;

namespace LocksmithBusinessLogic.GroupMgmt
{
    public static class OperationHelper
    {
        public static bool Matches(FilterFunction filterFunction, string valueText, string pattern, GroupFilterOption options)
        {
            // Matching ignores case unless the MatchCase flag is set; both comparison modes use
            // the current culture.
            bool ignoreCase = (options & GroupFilterOption.MatchCase) != GroupFilterOption.MatchCase;
            StringComparison comparison = StringComparison.CurrentCulture;
            if (ignoreCase)
            {
                comparison = StringComparison.CurrentCultureIgnoreCase;
            }

            switch (filterFunction)
            {
                case FilterFunction.Contains:
                    return (valueText.IndexOf(pattern, comparison) != -1);
                case FilterFunction.EndsWith:
                    return valueText.EndsWith(pattern, comparison);
                case FilterFunction.EQ:
                    return valueText.Equals(pattern, comparison);
                case FilterFunction.StartsWith:
                    return valueText.StartsWith(pattern, comparison);
                // Functions without their own case fall back to a substring search.
                default:
                    return (valueText.IndexOf(pattern, comparison) != -1);
            }
        }

        internal static bool StartsWith(DeviceDetails deviceVo, IList<object> parameters, bool negate)
        {
            bool result = false;
            // parameters[0] is the property name, [1] the filter value, and [2] an optional option
            // parsed ignoring case. A failed parse leaves options at the enum's default value.
            string propertyName = parameters[0] as string;
            GroupFilterOption options = GroupFilterOption.None;
            if (parameters.Count == 3)
            {
                Enum.TryParse(parameters[2].ToString(), true, out options);
            }
            GroupFilterMetadata filterMetaData = GroupFilterManager.getGroupFilterMetaData();
            try
            {
                if (filterMetaData != null)
                {
                    foreach (GroupFilterProperty groupFilterProperty in filterMetaData.GroupFilterProperties)
                    {
                        // Only string-typed properties qualify, and the name must equal the
                        // metadata Name text exactly.
                        if (groupFilterProperty.Name.ToString().Equals(propertyName) && groupFilterProperty.Type.Equals(FilterValueType.ValueStringType))
                        {
                            // Reads the device property named by InternalName through reflection
                            // and casts it to string.
                            string propertyValue = (string)deviceVo.GetType().GetProperty(groupFilterProperty.InternalName.ToString()).GetValue(deviceVo, null);
                            result = LocksmithBusinessLogic.GroupMgmt.OperationHelper.Matches(FilterFunction.StartsWith, propertyValue,parameters[1] as string, options);
                            break; 
                        }
                    }
                }

                // Negation comes after the lookup, so a property with no matching entry gives
                // false, or true when negated.
                if (negate)
                {
                    result = !result;
                }
            }
            catch (Exception ex)
            {
                // The catch sets false after any negation, so a failed evaluation never matches.
                LocksmithLog.ServiceLogger.ErrorFormat("GroupFilterProcessor.StartsWith - Exception in processing 'StartsWith' match. Device:{0} , Exception :{1} ", deviceVo.IPAddress, ex.Message);
                result = false;
            }
            return result;
        }

        internal static bool EndsWith(DeviceDetails deviceVo, IList<object> parameters, bool negate)
        {
            bool result = false;
            string propertyName = parameters[0] as string;
            GroupFilterOption options = GroupFilterOption.None;
            if (parameters.Count == 3)
            {
                Enum.TryParse(parameters[2].ToString(), true, out options);
            }
            GroupFilterMetadata filterMetaData = GroupFilterManager.getGroupFilterMetaData();
            try
            {
                if (filterMetaData != null)
                {
                    foreach (GroupFilterProperty groupFilterProperty in filterMetaData.GroupFilterProperties)
                    {
                        if (groupFilterProperty.Name.ToString().Equals(propertyName) && groupFilterProperty.Type.Equals(FilterValueType.ValueStringType))
                        {
                            string propertyValue = (string)deviceVo.GetType().GetProperty(groupFilterProperty.InternalName.ToString()).GetValue(deviceVo, null);
                            // Same flow as StartsWith, but it tests the end of the value.
                            result = LocksmithBusinessLogic.GroupMgmt.OperationHelper.Matches(FilterFunction.EndsWith, propertyValue, parameters[1] as string, options);
                            break;
                        }
                    }
                }

                if (negate)
                {
                    result = !result;
                }
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("GroupFilterProcessor.EndsWith - Exception in processing 'EndsWith' match. Device:{0} , Exception :{1} ", deviceVo.IPAddress, ex.Message);
                result = false;
            }
            return result;
        }

        internal static bool EQ(DeviceDetails deviceVo, IList<object> parameters, bool negate)
        {
            bool result = false;
            string propertyName = parameters[0] as string;
            GroupFilterMetadata filterMetaData = GroupFilterManager.getGroupFilterMetaData();
            GroupFilterOption options = GroupFilterOption.None;
            if (parameters.Count == 3)
            {
                Enum.TryParse(parameters[2].ToString(), true, out options);
            }
            try
            {
                if (filterMetaData != null)
                {
                    foreach (GroupFilterProperty groupFilterProperty in filterMetaData.GroupFilterProperties)
                    {
                        // EQ is the only helper that handles string, enum and bool properties; the
                        // others accept only string types.
                        if (groupFilterProperty.Name.ToString().Equals(propertyName))
                        {
                            if (groupFilterProperty.Type.Equals(FilterValueType.ValueStringType))
                            {
                                string propertyStringValue = (string)deviceVo.GetType().GetProperty(groupFilterProperty.InternalName.ToString()).GetValue(deviceVo, null);
                                result = LocksmithBusinessLogic.GroupMgmt.OperationHelper.Matches(FilterFunction.EQ, propertyStringValue, parameters[1] as string, options);
                                break;

                            }
                            else if (groupFilterProperty.Type.Equals(FilterValueType.ValueEnumType))
                            {
                                Enum enumValue = (Enum)deviceVo.GetType().GetProperty(groupFilterProperty.InternalName.ToString()).GetValue(deviceVo, null);
                                //if device status returned is INITIAL_SETTING or PENDING, mark as UNVERIFIED
                                if (groupFilterProperty.InternalName.Equals(FilterPropertyInternalName.DeviceStatus))
                                {
                                    // INITIAL_SETTING and PENDING are compared as UNVERIFIED. A
                                    // filter value of UNVERIFIED therefore matches them, while the
                                    // validator rejects those two values in filters.
                                    if (enumValue.Equals(UIDeviceStatusExtended.INITIAL_SETTING) || enumValue.Equals(UIDeviceStatusExtended.PENDING))
                                    {
                                        enumValue = UIDeviceStatusExtended.UNVERIFIED;
                                    }
                                }
                                // Enum values are compared by name with case-sensitive ordinal
                                // equality, so "online" does not match a status whose name is
                                // ONLINE.
                                result = enumValue.ToString().Equals(parameters[1].ToString());
                                break;
                            }
                            else if (groupFilterProperty.Type.Equals(FilterValueType.ValueBoolType))
                            {
                                bool propertyBoolValue = (bool)deviceVo.GetType().GetProperty(groupFilterProperty.InternalName.ToString()).GetValue(deviceVo, null);
                                bool filterValue;
                                // An unparsable filter value leaves filterValue false, so it
                                // matches devices whose flag is false.
                                bool.TryParse(parameters[1].ToString(), out filterValue);
                                result = propertyBoolValue.Equals(filterValue);
                                break;
                            }
                        }
                    }
                }
                if (negate)
                {
                    result = !result;
                }
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("GroupFilterProcessor.EQ - Exception in processing 'equal' match. Device:{0} , Exception :{1} ", deviceVo.IPAddress, ex.Message);
                result = false;
            }
            return result;
        }

        internal static bool Contains(DeviceDetails deviceVo, IList<object> parameters, bool negate)
        {
            bool result = false;
            string propertyName = parameters[0] as string;
            GroupFilterOption options = GroupFilterOption.None;
            if (parameters.Count == 3)
            {
                Enum.TryParse(parameters[2].ToString(), true, out options);
            }
            GroupFilterMetadata filterMetaData = GroupFilterManager.getGroupFilterMetaData();

            try
            {
                if (filterMetaData != null)
                {
                    // Unlike the other helpers, this loop does not stop at the first matching
                    // entry.
                    foreach (GroupFilterProperty groupFilterProperty in filterMetaData.GroupFilterProperties)
                    {
                        if (groupFilterProperty.Name.ToString().Equals(propertyName) && groupFilterProperty.Type.Equals(FilterValueType.ValueStringType))
                        {
                            string propertyValue = (string)deviceVo.GetType().GetProperty(groupFilterProperty.InternalName.ToString()).GetValue(deviceVo, null);
                            result = LocksmithBusinessLogic.GroupMgmt.OperationHelper.Matches(FilterFunction.Contains, propertyValue, parameters[1] as string, options);
                        }
                    }
                }

                if (negate)
                {
                    result = !result;
                }
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("GroupFilterProcessor.Contains - Exception in processing 'Contains' match. Device:{0} , Exception :{1} ", deviceVo.IPAddress, ex.Message);
                result = false;
            }
            return result;
        }
    }
}

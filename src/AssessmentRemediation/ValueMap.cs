using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using LocksmithCore;

namespace AssessmentRemediation
{
    /// <summary>
    /// Represents a map of policy values to device values with clear text labels.
    /// </summary>
    class ValueMap
    {
        private string name;
        private List<MapItem> mapItems = new List<MapItem>();


        /// <summary>
        /// create new value map with given
        /// mapping name (used only for 
        /// display purposes)
        /// </summary>
        /// <param name="mapName"></param>
        internal ValueMap(string mapName)
        {
            name = mapName;
        }

        /// <summary>
        /// item is added to the list of
        /// possible mappings for this
        /// map
        /// </summary>
        /// <param name="item"></param>
        internal void AddItem(MapItem item)
        {
            mapItems.Add(item);
        }

        /// <summary>
        /// Map a value from the policy
        /// configuration format to
        /// the device's format.
        /// Throws an exception if 
        /// there is no mapping available
        /// for the given configValues
        /// value (given values name
        /// is not relevant for this
        /// map).
        /// e.g.
        ///     Value Map: Anonymous session lockout map
        /// 
        ///     Map  Device Setting        Policy Setting 
        ///     (A)        False           Disabled
        ///     (B)        True            Enabled 
        ///
        ///     Config Setting  Name  Value
        ///     Anonymous session lockout: False           --> map to (a) result: device setting False
        ///     Anonymous session lockout: 'disabled'      --> map to (a) result: device setting False
        ///     Anonymous session lockout: 'False'         --> map to (a) result: device setting False
        ///     Anonymous session lockout: 'cheese'        --> map to none result: EXCEPTION
        /// </summary>
        /// <param name="configValue"></param>
        /// <returns></returns>
        internal bool MapDeviceFromConfig(LabelValue configValue, out LabelValue deviceValue)
        {
            // Items are checked in insertion order and the first match wins, so an earlier AddItem
            // takes priority over a later one.
            bool found = false;
            deviceValue = null;
            foreach (MapItem item in mapItems)
            {
                    if (item.TryDerivedFromRaw(configValue, out deviceValue))
                    {
                        found = true;
                        break;
                    }
            }

            if (!found)
            {

                string msg = FormatMapErrorMsg("Device Value not found for {0}.  Map name is {1}  - mapping error", "ConfigItem Value is empty.  Map name is {0}  - mapping error", configValue);

                // The error is passed to the exception helper; if that returns, the method returns
                // false with deviceValue null.
                LocksmithException.CreateAndProcessLocksmithException(msg);
            }

            return found;
        }

        /// <summary>
        /// Map a value from the device
        /// configuration format to
        /// the policy's format.
        /// Throws an exception if 
        /// there is no mapping available
        /// for the given device values name
        /// and value.
        /// e.g.
        ///     Value Map: Anonymous session lockout map
        /// 
        ///     Map  Device Setting        Policy Setting 
        ///     (A)        False           Disabled
        ///     (B)        True            Enabled 
        ///
        ///     Device Setting  Name   Value
        ///     Anonymous session lockout: False     --> map to (a) result: policy setting Disabled
        ///     Anonymous session lockout: True      --> map to (b) result: policy setting Enabled
        ///     Anonymous session lockout: 0         --> EXCEPTION
        ///     Anonymous session lockout: false     --> EXCEPTION
        /// </summary>
        /// <param name="deviceValue"></param>
        /// <returns></returns>
        internal bool MapConfigFromDevice(LabelValue deviceValue, out LabelValue configValue)
        {
            bool found = false;
            configValue = null;
            foreach (MapItem item in mapItems)
            {
                if (item.TryRawFromDerived(deviceValue, out configValue))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {

                string msg = FormatMapErrorMsg("Config Item Value not found for {0}.  Map name is {1}  - mapping error", "Device Value is empty.  Map name is {0}  - mapping error", deviceValue);

                LocksmithException.CreateAndProcessLocksmithException(msg);
            }


            return found;
        }

        private string FormatMapErrorMsg(string valueMsg, string nullMsg, LabelValue value)
        {
            string msg;
            // A null or empty value gets the shorter message, which names only the map.
            if ((value != null) && (!string.IsNullOrEmpty(value.ValueAsString())))
            {
                msg = string.Format(valueMsg, value.ValueAsString(), name);
            }
            else
            {
                msg = string.Format(nullMsg, name);
            }
            return msg;
        }

        /// <summary>
        /// An exact, case-sensitive string compare on the raw value, unlike the LabelsMatch
        /// lookups; returns an empty string when nothing matches.
        /// </summary>
        internal bool GetDerivedValue(string rawValue, out string derivedValue)
        {
            bool found = false;
            derivedValue = "";
            foreach (MapItem item in mapItems)
            {
                if (item.RawValue.ValueAsString().Equals(rawValue))
                {
                    derivedValue = item.DerivedValue.ValueAsString();
                    found = true;
                    break;
                }
            }
            return found;
        }
    }

    /// <summary>
    /// A device-value / policy-value pair within a value map
    /// </summary>
    public class MapItem
    {
        internal LabelValue DerivedValue { get; set; }
        internal LabelValue RawValue { get; set; }

        /// <summary>
        /// Create an map item containing a device-value / policy-value pair
        /// </summary>
        public MapItem() {}

        /// <summary>
        /// Attempt to retrieve a raw value using a derived value for a lookup.
        /// </summary>        
        /// <param name="derived">derived (device) value that is an input into this mapping</param>
        /// <param name="raw">raw (store) value that is returned by this mapping</param>
        /// <returns></returns>
        public bool TryRawFromDerived(LabelValue derived, out LabelValue raw)
        {
            // Throws if DerivedValue was never set, since items are built with the parameterless
            // constructor.
            bool found = DerivedValue.LabelsMatch(derived);
            if (found)
            {
                raw = this.RawValue;
            }
            else {
                raw = null;
            }
            return found;
        }

        /// <summary>
        /// Attempt to retrieve a derived value using a raw value for a lookup.
        /// </summary>        
        /// <param name="raw">raw (store) value that is an input into this mapping</param>
        /// <param name="derived">derived (device) value that is returned by this mapping</param>
        /// <returns></returns>
        public bool TryDerivedFromRaw(LabelValue raw, out LabelValue derived)
        {
            // Throws if RawValue was never set.
            bool found = RawValue.LabelsMatch(raw);
            if (found)
            {
                derived = this.DerivedValue;
            }
            else
            {
                derived = null;
            }
            return found;
        }
    }

    
}

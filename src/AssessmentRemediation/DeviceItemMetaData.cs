using System;
using System.Collections.Generic;

namespace AssessmentRemediation
{
	/// <summary>
    /// This class automatically determines the Device value based
    /// on the config policy value.  This class uses a value map to
    /// determine teh meta data value, and it is 1 to N data value 
    /// fields in the config policy setting.  
    /// </summary>
    internal class DeviceItemMetaData : DeviceItem
    {
        internal ValueMap ValueMap { get; set; }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="id">The item Id</param>
        internal DeviceItemMetaData(Common.ItemId id) : base(id)
        {
            ValueMap = null;
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="id">The item Id</param>
        /// <param name="configItemId">The policy config item id</param>
        /// <param name="map">The value map being used to derive the device item value</param>
        internal DeviceItemMetaData(Common.ItemId id, Common.ItemId configItemId, ValueMap map)
            : base(id, configItemId)
        {
            ValueMap = map;
        }

        /// <summary>
        /// This method takes the config value and uses the value map to determine the derived device item value
        /// </summary>
        internal override bool CreateDeviceValue(Common.LabelValue configItemValue, out Common.LabelValue deviceValue)
        {
            // Starts false so an empty config value list yields no device value and a false
            // return.
            bool ret = false;
            deviceValue = null;

            List<string> configItemValueList = configItemValue.ValueAsList();

            string outValue;
            List<string> derivedValueList = new List<string>();

            foreach (string configValueListItem in configItemValueList)
            {
                // Using the config value, we lookup the derived value
                if (ValueMap.GetDerivedValue(configValueListItem, out outValue))
                {
                    derivedValueList.Add(outValue);
                    ret = true;
                }
                else
                {
                    // If the derived value cannot be found, we cannot devie to the derived value
                    ret = false;
                    // One unmapped entry fails the whole conversion, and the values already
                    // derived are discarded.
                    break;
                }
            }

            if (ret)
            {
                // We succeeded in deriving the device item value
                deviceValue = new Common.LabelValue(configItemValue.ValueContents, configItemValue.ValueType);
                deviceValue.SetValue(derivedValueList);
            }

            return ret;
        }

        /// <summary>
        /// Only the config-to-device direction is supported, so this always returns false with a
        /// null value.
        /// </summary>
        public override bool CreateConfigItemValue(Common.LabelValue deviceValue, out Common.LabelValue configItemValue)
        {
            configItemValue = null;
            return false;
        }
    }
}

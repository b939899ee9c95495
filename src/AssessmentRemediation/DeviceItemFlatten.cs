/*
 * Device item for one entry of a collection value, which is a dictionary keyed by index strings.
 * CreateDeviceValue picks the entry at Index and, if a ValueMap is set, maps it.
 * CreateConfigItemValue works the other way, placing a device value into a one-entry dictionary
 * under the same Index.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;

using Common;
using DataObjects;
using LocksmithCore;
using McoTranslation.Message;

#endregion

namespace AssessmentRemediation
{
    internal class DeviceItemFlatten: DeviceItem
    {
        #region Device Item Constructors

        /// <summary>
        /// Uses index 0 with no map.
        /// </summary>
        internal DeviceItemFlatten(ItemId id) 
            : base(id)
        {
            this.Index = 0;
            this.ValueMap = null;
        }

        internal DeviceItemFlatten(ItemId id, ItemId configItemId, int index)
            : base(id, configItemId)
        {
            this.Index = index;
            this.ValueMap = null;
        }

        internal DeviceItemFlatten(ItemId id, ItemId configItemId, int index, ValueMap map)
            : base(id, configItemId)
        {
            this.Index = index;
            this.ValueMap = map;
        }
        #endregion Device Item Constructors

        /// <summary>
        /// Index is used as a string key; Index 2 reads and writes the entry "2".
        /// </summary>
        internal int Index {get; set;}
        internal ValueMap ValueMap { get; set; }

        /// the ValueType of device configItemValue - the configItemValue (LabelValue) has a ContentsType of Collection and
        internal override bool CreateDeviceValue(LabelValue configItemValue, out LabelValue deviceValue)
        {
            deviceValue = null;
            bool retVal;
            Dictionary<string, string> values = configItemValue.ValueAsDictionary();
            // If the dictionary has no entry for Index, the indexer throws KeyNotFoundException.
            string val = values[this.Index.ToString()];

            if (this.ValueMap == null)
            {
                // Without a map, the entry becomes a simple value with the collection's ValueType.
                deviceValue = new LabelValue((ValueContentsType)(int)LabelValue.ValueContentsType.Simple, configItemValue.ValueType);
                deviceValue.SetValue(val);
                retVal = true;
            }                
            else
            {
                //tempoary patch to set MaxAttachmentSize config file from DWORD to Logical
                if (DatItemId.Name.Contains("MaxAttachmentSize"))
                {
                    LabelValue LV = new LabelValue((ValueContentsType)(int)LabelValue.ValueContentsType.Simple, (ValueTypeType)(int)LabelValue.ValueTypeType.Logical);
                    LV.SetValue(val);
                    retVal = this.ValueMap.MapDeviceFromConfig(LV, out deviceValue);
                }
                else
                {
                    // Other items keep the collection's ValueType for the entry before it is
                    // mapped.
                    LabelValue LV = new LabelValue((ValueContentsType)(int)LabelValue.ValueContentsType.Simple, configItemValue.ValueType);
                    LV.SetValue(val);
                    retVal = this.ValueMap.MapDeviceFromConfig(LV, out deviceValue);
                }

            }

            return retVal;
        }

        /// <summary>
        /// Puts a device value into the catch all value at the given Index-- The configItemValue (LabelValue) will have a ContentsType of Collection and a ValueType of Dictionary
        /// </summary>
        /// <param name="deviceValue"></param>
        /// <param name="configItemValue"></param>
        /// <returns></returns>
        public override bool CreateConfigItemValue(LabelValue deviceValue, out LabelValue configItemValue)
        {
            bool retVal = true;
            // The result is a collection that takes its ValueType from the device value.
            configItemValue = new LabelValue((ValueContentsType)(int)LabelValue.ValueContentsType.Collection, deviceValue.ValueType);
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (this.ValueMap == null)
            {
                // For example, Index 3 and device value "on" give the dictionary {"3": "on"}.
                values.Add(this.Index.ToString(), deviceValue.ValueAsString());
                retVal = true;
            }
            else
            {
                LabelValue LV = new LabelValue((ValueContentsType)(int)LabelValue.ValueContentsType.Simple, configItemValue.ValueType);
                // The map's result becomes the return value, and the entry is added whatever that
                // result is.
                retVal = this.ValueMap.MapConfigFromDevice(deviceValue, out LV);
                values.Add(this.Index.ToString(), LV.ValueAsString());
            }
            configItemValue.SetValue(values);
            return retVal;
        }

    }
}

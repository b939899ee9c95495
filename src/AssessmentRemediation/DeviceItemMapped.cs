/*
 * Device item whose values are translated in both directions by a ValueMap. CreateDeviceValue maps
 * a response value to the device form, CreateConfigItemValue maps it back, and each returns the
 * map's success flag.
 */
#region Using directives

#region Using directives


using Common;
using DataObjects;
using LocksmithCore;
using McoTranslation.Message;

#endregion

#endregion

namespace AssessmentRemediation
{
    public class DeviceItemMapped : DeviceItem
    {
        #region Device Item Constructors

        /// <summary>
        /// ValueMap stays null here, so it must be assigned before either conversion runs or the
        /// call throws NullReferenceException.
        /// </summary>
        internal DeviceItemMapped(ItemId id) 
            : base(id)
        {
            this.ValueMap = null;
        }

        internal DeviceItemMapped(ItemId id, ItemId configItemId, ValueMap map)
            : base(id, configItemId)
        {
            this.ValueMap = map;
        }

        #endregion Device Item Constructors

        internal ValueMap ValueMap {get; set;}

        internal override bool CreateDeviceValue(LabelValue configItemValue, out LabelValue deviceValue)
        {
            bool retVal = this.ValueMap.MapDeviceFromConfig(configItemValue, out deviceValue);
            return retVal;
        }
        
        public override bool CreateConfigItemValue(LabelValue deviceValue, out LabelValue configItemValue)
        {
            bool retVal = this.ValueMap.MapConfigFromDevice(deviceValue, out configItemValue);
            return retVal;
        }

    }
}

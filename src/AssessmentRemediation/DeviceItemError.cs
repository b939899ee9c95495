/*
 * Device item that always reports an error. Every GetDeviceValue overload returns a DeviceValue
 * with result Status_Problem and reason Attribute_Not_Expected. Both conversions fail with null,
 * and the item adds nothing to a request.
 */
#region Using directives


using Common;
using DataObjects;
using LocksmithCore;
using McoTranslation.Message;

#endregion

namespace AssessmentRemediation
{
    public class DeviceItemError : DeviceItem
    {
        #region Device Item Constructors

        internal DeviceItemError(ItemId id)
            : base(id)
        { }

        internal DeviceItemError(ItemId id, ItemId configItemId)
            : base(id, configItemId)
        { }

        #endregion Device Item Constructors

        internal override DeviceValue GetDeviceValue(McoDatResponse response, Device dev)
        {
            return CreateErrorValue();
        }

        internal override DeviceValue GetDeviceValue(McoDatResponse response)
        {
            return CreateErrorValue();
        }

        /// <summary>
        /// Only Result and Reason are set; Value and ValueStatus are left untouched.
        /// </summary>
        private DeviceValue CreateErrorValue()
        {
            return new DeviceValue()
            {
                Result = McoResultCode.Status_Problem,
                Reason = McoResultReason.Attribute_Not_Expected
            };
        }

        internal override DeviceValue GetDeviceValue(Device dev)
        {
            return CreateErrorValue();
        }

        internal override bool CreateDeviceValue(LabelValue configItemValue, out LabelValue deviceValue)
        {
            deviceValue = null;
            return false;
        }

        public override bool CreateConfigItemValue(LabelValue deviceValue, out LabelValue configItemValue)
        {
            configItemValue = null;
            return false;
        }

        /// <summary>
        /// Nothing is added, so no response data exists for this item.
        /// </summary>
        public override void AddToRequest(McoDatRequest datRequest)
        {
            //nothing to do here
        }
    }
}

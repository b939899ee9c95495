/*
 * Device item whose value comes from the database record for a device rather than from a device
 * response. The Device overloads ask DeviceValueManager for the stored value of Identity. The
 * response-only overload returns null, both conversions fail, and nothing is added to requests.
 */
#region Using directives


using Common;
using DataObjects;
using LocksmithCore;
using McoTranslation.Message;

#endregion

namespace AssessmentRemediation
{
    public class DeviceItemDb: DeviceItem
    {
        #region Device Item Constructors

        internal DeviceItemDb(ItemId id)
            : base(id)
        { }

        internal DeviceItemDb(ItemId id, ItemId configItemId)
            : base(id, configItemId)
        { }

        #endregion Device Item Constructors

        private DeviceValueManager devValMan = new DeviceValueManager();

        internal override DeviceValue GetDeviceValue(McoDatResponse response, Device dev)
        {
            return GetDeviceValue(dev);
        }

        /// <summary>
        /// Without a device there is nothing to look up, so this returns null.
        /// </summary>
        internal override DeviceValue GetDeviceValue(McoDatResponse response)
        {
            return null;
        }

        internal override DeviceValue GetDeviceValue(Device dev)
        {
            // Only Value is filled; result, reason and status are not set here.
            return new DeviceValue() { Value = devValMan.GetDeviceDbValue(Identity, dev) };
        }
        
        /// <summary>
        /// Values are never taken from a response, so conversion in either direction fails with
        /// null.
        /// </summary>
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

        public override void AddToRequest(McoDatRequest request)
        {
            //nothing to do here
        }
    }
}

/*
 * Base device item that ties an item id and its DAT item id to a value read from a device
 * response, and supplies the hooks that subclasses override. GetDeviceValue(response) asks the
 * response for the DAT item and sorts the outcome into a DeviceValueStatusType. Valid raw values
 * pass through CreateDeviceValue, which here returns them unchanged. AddToRequest puts the DAT
 * item and its assessment parameters into a request, and ItemUses decides whether the item serves
 * assessment, remediation or both.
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
    /// <summary>
    /// Subclasses change how values are produced by overriding the GetDeviceValue overloads, the
    /// two conversion methods and AddToRequest.
    /// </summary>
    public class DeviceItem
    {
        #region Device Item Constructors

        internal DeviceItem()
        { }

        internal DeviceItem(ItemId id)
        {
            Identity = id;
        }

        /// <summary>
        /// Identity names the item, while DatItemId is the id used in requests and to look up the
        /// value in a response; the two can differ.
        /// </summary>
        internal DeviceItem(ItemId id, ItemId configItemId)
        {
            Identity = id;
            DatItemId = configItemId;
        }

        #endregion Device Item Constructors

        internal virtual ItemId Identity { get; set; }
        internal virtual List<ItemUseType> ItemUses { get; set; }
        internal virtual ItemId DatItemId { get; set; }

        /// <summary>
        /// If it is a remediation item, what ConfigItemValue should be sent to the device
        /// </summary>
        internal LabelValue DatRemediationValue { get; set; }

        /// <summary>
        /// What type of content is in the value, if the store value has been written (ie is Desired or Successful) 
        /// </summary>
        internal ValueContentsType DeviceValueContents { get; set; }

        internal ValueTypeType DeviceValueType { get; set; }

        internal List<DatParameter> DatAssessmentParameters { get; set; }
        internal List<DatParameter> DatRemediationParameters { get; set; }

        #region
        #region get/create device or config item Values

        /// <summary>
        /// The base ignores the device and reads only the response; DeviceItemDb and
        /// DeviceItemConditional override this to use the device.
        /// </summary>
        internal virtual DeviceValue GetDeviceValue(McoDatResponse response, Device dev)
        {
            return GetDeviceValue(response);
        }

        /// <summary>
        /// The base returns null; only subclasses that can produce a value without a response
        /// override it.
        /// </summary>
        internal virtual DeviceValue GetDeviceValue(Device dev)
        {
            return null;
        }

        /// <summary>
        /// Get the DeviceValue for this device item found from the response -- do not know the Name and key yet so that cannot be filled in yet
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        internal virtual DeviceValue GetDeviceValue(McoDatResponse response)
        {
            McoResultCode result = (McoResultCode)0;
            McoResultReason reason;
            LabelValue labelValue;

            DeviceValue devValue = new DeviceValue();
            devValue.DeviceItemId = Identity;

            bool validVal;

            // The failure branch is taken when the lookup failed or returned result 0 with reason
            // 0. Reasons 21, 27 and 28 mark the value as not present, and every other reason
            // counts as a communication error; both cases store LabelValue(0, 0).
            if (!response.TryMcoValue(DatItemId, out result, out reason, out validVal, out labelValue) || (result == 0 && reason == 0))
            {
                if ((McoResultReason)21 == reason || (McoResultReason)27 == reason || (McoResultReason)28 == reason)
                {
                    devValue.ValueStatus = DeviceValueStatusType.FailureValueNotPresent;
                    devValue.Value = new LabelValue(0, 0);
                }
                else
                {
                    devValue.ValueStatus = DeviceValueStatusType.FailureDeviceCommunicationError;
                    devValue.Value = new LabelValue(0, 0);
                }
            }
            else
            {
                // The lookup succeeded but the response flagged the value as invalid.
                if (!validVal)
                {
                    devValue.ValueStatus = DeviceValueStatusType.FailureValueError;
                    devValue.Value = new LabelValue(0, 0);
                }
                else
                {
                    LabelValue deviceValue;
                    // A valid value can still fail here if the subclass conversion refuses it, for
                    // example DeviceItemCertificateProperty when the value holds no certificates.
                    if (!CreateDeviceValue(labelValue, out deviceValue))
                    {
                        devValue.ValueStatus = DeviceValueStatusType.FailureValueError;
                        devValue.Value = new LabelValue(0, 0);
                    }
                    else
                    {
                        devValue.ValueStatus = DeviceValueStatusType.Success;
                        devValue.Value = deviceValue;
                    }
                }
            }
            // Result and reason are copied on every branch, including the failures.
            devValue.Result = result;
            devValue.Reason = reason;

            return devValue;
        }

        /// <summary>
        /// The default conversion passes the response value through unchanged; subclasses override
        /// it to reshape the value.
        /// </summary>
        internal virtual bool CreateDeviceValue(LabelValue configItemValue, out LabelValue deviceValue)
        {
            deviceValue = configItemValue;
            return true;
        }

        /// <summary>
        /// Put a device value into a configItemValue format.  This is of limited use since some Devices cannot fill in the configItemValue so only return true if can
        /// </summary>
        /// <param name="deviceValue"></param>
        /// <param name="configItemValue"></param>
        /// <returns></returns>
        public virtual bool CreateConfigItemValue(LabelValue deviceValue, out LabelValue configItemValue)
        {
            configItemValue = deviceValue;
            return true;
        }

        #endregion get/create device or config item Values

        #region communication functions

        /// <summary>
        /// Adds DatItemId, then each assessment parameter under that same id;
        /// DatAssessmentParameters must be set, because a null list throws in the loop.
        /// </summary>
        public virtual void AddToRequest(McoDatRequest request)
        {
            request.AddMcoToRequest(DatItemId);

            foreach (DatParameter dp in DatAssessmentParameters)
            {
                request.AddParameterToRequest(DatItemId, dp.Id, dp.ParameterValue);
            }
        }

        #endregion communication functions

        /// <summary>
        /// Keys are parameter names and values are their string form; two parameters with the same
        /// name make Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, string> GetParametersForRemediation()
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();
            foreach (DatParameter dp in DatRemediationParameters)
            {
                retVal.Add(dp.Id.Name, dp.ParameterValue.ToString());
            }
            return retVal;
        }

        #region public status properties

        /// <summary>
        /// Both status properties need ItemUses to be set, and one item can be both an assessment
        /// and a remediation item.
        /// </summary>
        public virtual bool IsAssessmentItem
        {
            get
            {
                if (this.ItemUses.Contains(ItemUseType.Assessment))
                    return true;
                else
                    return false;
            }
        }

        public virtual bool IsRemediationItem
        {
            get
            {
                if (this.ItemUses.Contains(ItemUseType.Remediation))
                    return true;
                else
                    return false;
            }
        }
        #endregion public status properties
        #endregion
    }
}

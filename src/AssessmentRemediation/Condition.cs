using System;
using System.Collections.Generic;
using System.Linq;

using Common;
using DataObjects;

namespace AssessmentRemediation
{
    /// <summary>
    /// A condition compares a target value on the device or in the policy against a list of allowed
    /// values, and it matches when any one of them matches.
    /// </summary>
    abstract class Condition
    {
        #region Properties

        internal ItemId ConditionTarget { get; set; }
        internal List<LabelValue> CompareValues { get; set; }

        #endregion Properties

        #region Fields

        PolicyFramework.Policy policy;
        DeviceValueManager devValMan;

        #endregion Fields

        #region Constructors

        internal Condition(PolicyFramework.Policy pol)
        {
            this.policy = pol;
            this.devValMan = new DeviceValueManager();
            CompareValues = new List<LabelValue>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Evaluate this condition.
        /// 
        /// </summary>
        /// <param name="device">The device.  We do not pass this in the constructor because
        /// when deserializon recommendation there is no device.</param>
        /// <returns></returns>
        internal virtual bool Evaluate(Device device, List<DeviceValue> deviceItemValues)
        {
            // With an empty CompareValues list the condition is never met, so ConditionNotEqual
            // returns true.
            bool conditionMet = false;
            LabelValue targetValue = this.GetValueForTarget(device, deviceItemValues);

            // Find out if any of the compare values match the result passed in.
            foreach (LabelValue compareValue in this.CompareValues)
            {
                if (targetValue.LabelsMatch(compareValue))
                {
                    conditionMet = true;
                    break;
                }
            }

            return conditionMet;
        }

        /// <summary>
        /// Get the value in effect on the device for a policy item.
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        internal LabelValue GetValueForTarget(Device device, List<DeviceValue> deviceItemValues)
        {
            LabelValue retVal;
            // An unrecognised resource type gives an empty LabelValue, which is then matched like
            // any other value.
            switch (ConditionTarget.Resource)
            {
                case ResourceType.Device:
                    retVal = GetDeviceDbValue(device);
                    break;
                case ResourceType.PolicyControl:
                    // Policy control targets are read from the current policy value and do not
                    // depend on the device.
                    retVal = policy.GetControlValue(ConditionTarget, PolicyFramework.PolicyControlValueType.hpCurrent).Value;
                    break;
                case ResourceType.DeviceItem:
                case ResourceType.DeviceLanguage:
                    retVal = GetDeviceItemValue(deviceItemValues);
                    break;
                default:
                    retVal = new LabelValue();
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Get a value from a device database field
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private LabelValue GetDeviceDbValue(Device device)
        {
            if (device == null)
            {
                string message = String.Format("Unable to evaluate {0}, device  missing", ConditionTarget.Name);
                throw LocksmithCore.LocksmithException.CreateAndProcessLocksmithException(message);
            }

            return this.devValMan.GetDeviceDbValue(ConditionTarget, device);
        }

        /// <summary>
        /// Get a value from a value contained in device items
        /// </summary>
        /// <returns></returns>
        private LabelValue GetDeviceItemValue(List<DeviceValue> deviceItemValues)
        {
            if (deviceItemValues == null)
            {
                string message = String.Format("Unable to evaluate {0}, device or device items missing", ConditionTarget.Name);
                throw LocksmithCore.LocksmithException.CreateAndProcessLocksmithException(message);
            }

            LabelValue targetValue = null;
            string logMessage = null;

            // See if the device has the desired item.
            foreach (DeviceValue deviceValue in deviceItemValues)
            {
                // Only the first item with a matching identity is used; a failed get for that item
                // ends the search without checking later duplicates.
                if (ConditionTarget.IdentityMatches(deviceValue.DeviceItemId))
                {
                    // Make sure the device item get was successful.
                    if (deviceValue.Result == McoTranslation.Message.McoResultCode.Success)
                    {
                        targetValue = deviceValue.Value;
                    }
                    else
                    {
                        // The item is on the device but we did not get the value.  It may simply have been missed
                        // in the same with other items or maybe we don't get along with the value in the printer
                        logMessage = String.Format("Unable to get device item value {0}:  item get not successful.", ConditionTarget.Name);
                    }
                    break;
                }
            }

            if (targetValue == null)
            {
                // Not able to find the item in the deviceValue list.
                // Analysis:  if the printer didn't support the item, the item will not be in DeviceValue items.
                // If the get was culled out from other get items into other calls, we will not be able to find it here
                // and devices will end up excessively non-compliant in the auto remediations.
                // Solution:  Block on requiring device item based tests and wait until after SIM development to put them in.
                // Even after then, customers may evaluate only the first 12 lines or so of a printer and will see very
                // few violations.
                logMessage = String.Format("Unable to get device item value {0}:  item not found.", ConditionTarget.Name);
                Common.LocksmithLog.AssessmentLogger.Warn(logMessage);

                // An item that is missing or failed is treated as an empty value rather than an
                // error, so the condition can still be evaluated.
                targetValue = new LabelValue();
            }

            return targetValue;
        }

        #endregion Methods
    }
    class ConditionEqual : Condition
    {
        #region Constructors

        internal ConditionEqual(PolicyFramework.Policy pol) : base(pol) { }

        #endregion Constructors
    }
    class ConditionNotEqual : Condition
    {
        #region Constructors

        internal ConditionNotEqual(PolicyFramework.Policy pol) : base(pol) { }

        #endregion Constructors

        internal override bool Evaluate(Device device, List<DeviceValue> deviceItemValues)
        {
            // Not-equal is the exact negation, so a missing device item, seen as an empty value,
            // usually meets it.
            return !base.Evaluate(device,deviceItemValues);
        }
    }
}

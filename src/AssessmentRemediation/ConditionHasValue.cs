/*
 * Passes when the value that the base class's GetValueForTarget returns for this condition's
 * target is not empty; compare values play no part.
 */
using System;
using System.Collections.Generic;
using DataObjects;
using PolicyFramework;

namespace AssessmentRemediation
{
    class ConditionHasValue : Condition
    {
        internal ConditionHasValue(Policy pol)
            : base(pol)
        {
        }

        internal override Boolean Evaluate(Device device, List<DeviceValue> deviceItemValues)
        {
            Common.LabelValue labelValue = GetValueForTarget(device, deviceItemValues);

            if (!labelValue.IsEmpty)
            {
                return true;
            }

            return false;
        }
    }
}

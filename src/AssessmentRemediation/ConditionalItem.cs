using System;
using System.Collections.Generic;
using System.Linq;
using DataObjects;

namespace AssessmentRemediation
{
    /// <summary>
    /// Holds ordered condition lists, each paired with a success value, plus a fail value used when
    /// none pass.
    /// </summary>
    class ConditionalItem
    {
        // Internal classes
        internal class ConditionValue
        {
            internal ConditionList CondList
            {
                get;
                set;
            }

            internal String SuccessValue
            {
                get;
                set;
            }
        }


        // Private variables
        private SortedList<int, ConditionValue> itemConditions = new SortedList<int, ConditionValue>();


        // Property definitions
        internal String Name
        {
            get;
            set;
        }

        internal String FailValue
        {
            get;
            set;
        }


        // Returns the reference value based on the condition evaluation
        internal String GetReferenceValue(Device device, List<DeviceValue> deviceItemValues = null)
        {
            String successValue = null;

            // Evaluate each condition list until we find one that succeeds
            for (int index = 0; index < itemConditions.Count; index++)
            {
                ConditionValue conditionValue;

                // Get Condition
                itemConditions.TryGetValue(index, out conditionValue);

                // Evaluate Condition
                if (conditionValue.CondList.Evaluate(device,deviceItemValues))
                {
                    successValue = conditionValue.SuccessValue;
                    break;
                }
            }

            // If no condition was successfull, set the fail value
            if (successValue == null)
            {
                successValue = this.FailValue;
            }

            return successValue;
        }


        // Adds a condition to the condition list
        internal void AddCondition(ConditionList newConditionList, String successValue)
        {
            ConditionValue conditionValue = new ConditionValue();

            conditionValue.CondList = newConditionList;
            conditionValue.SuccessValue = successValue;

            // The current count is the key, so keys run 0, 1, 2 in insertion order, and the lookup
            // loop in GetReferenceValue relies on that gap-free sequence.
            itemConditions.Add(itemConditions.Count, conditionValue);
        }

    }
}

using System;
using System.Collections.Generic;
using DataObjects;

namespace AssessmentRemediation
{
    // Condition joins define how conditions are joined together - i.e. And, Or, None
    // A join is applied to one or more condition lists

    abstract class ConditionList
    {
        internal abstract Boolean Evaluate(Device device, List<DeviceValue> deviceItemValues);

        internal String Name
        {
            get;
            set;
        }

        internal List<Condition> Conditions
        {
            get;
            set;
        }

        internal ConditionList()
        {
            Conditions = new List<Condition>();
        }
    }


    // One condition has to fail for the join to fail, all conditions have to pass for the join to succeed
    class ConditionListAnd : ConditionList
    {
        internal ConditionListAnd()
            : base()
        {
        }

        internal override Boolean Evaluate(Device device, List<DeviceValue> deviceItemValues)
        {
            Boolean evalResult = true;

            foreach (Condition condition in Conditions)
            {
                if (condition.Evaluate(device, deviceItemValues) == false)
                {
                    evalResult = false;
                    break;
                }
            }

            return evalResult;
        }
    }


    // One condition has to succeed for the join to succeed, all conditions have to fail for the join to fail
    class ConditionListOr : ConditionList
    {
        internal ConditionListOr()
            : base()
        {
        }

        internal override Boolean Evaluate(Device device, List<DeviceValue> deviceItemValues)
        {
            Boolean evalResult = false;

            foreach (Condition condition in Conditions)
            {
                if (condition.Evaluate(device, deviceItemValues) == true)
                {
                    evalResult = true;
                    break;
                }
            }

            return evalResult;
        }
    }


    // Only the first condition is evaluated; with no conditions the join fails
    class ConditionListNone : ConditionList
    {
        internal ConditionListNone()
            : base()
        {
        }

        internal override Boolean Evaluate(Device device, List<DeviceValue> deviceItemValues)
        {
            Boolean evalResult = false;

            if ((Conditions != null) && (Conditions.Count > 0))
            {
                evalResult = Conditions[0].Evaluate(device, deviceItemValues);
            }

            return evalResult;
        }
    }
}

/*
 * Stands in for one of several candidate device items and picks the one that applies to a given
 * device. SetMatchingItem asks the condition evaluator for an item reference and caches the
 * candidate that reference names. Value lookups, conversions and the ItemUses, Identity and
 * DatItemId properties then forward to that cached item. AddToRequest always adds every candidate,
 * whether or not a match exists.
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
    public class DeviceItemConditional: DeviceItem
    {

        /// <summary>
        /// This is the name passed to the evaluator to choose among the candidates.
        /// </summary>
        private string conditionReferenceName;
        private ConditionEvaluator conditionEval;
        /// <summary>
        /// Candidates are keyed by the reference string the evaluator returns.
        /// </summary>
        private Dictionary<string, DeviceItem> possibleItems;
        /// <summary>
        /// Null until SetMatchingItem finds the returned reference among possibleItems; once set,
        /// the GetDeviceValue overloads reuse it instead of evaluating again.
        /// </summary>
        private DeviceItem itemMatchingCondition; 

        private DeviceValueManager devValMan = new DeviceValueManager();

        #region Device Item Constructors

        internal DeviceItemConditional(string conditionalRef, ConditionEvaluator conditions, Dictionary<string, DeviceItem> conditionalItems)
            : base()
        {
            this.conditionReferenceName = conditionalRef;
            this.conditionEval = conditions;
            this.possibleItems = conditionalItems;
        }

        #endregion Device Item Constructors

        /// <summary>
        /// Resolves the match against dev on the first call, then returns the matched item's value
        /// from its GetDeviceValue(Device) overload rather than from the response.
        /// </summary>
        internal override DeviceValue GetDeviceValue(McoDatResponse response, Device dev)
        {
            if (itemMatchingCondition == null)
                this.SetMatchingItem(dev);

            // If the condition names no known item the cache stays null and null is returned.
            if (itemMatchingCondition == null)
                return null;
            return itemMatchingCondition.GetDeviceValue(dev);
        }

        /// <summary>
        /// This overload never resolves a match, so it returns null unless a Device overload or
        /// SetMatchingItem has already cached one.
        /// </summary>
        internal override DeviceValue GetDeviceValue(McoDatResponse response)
        {
            if (itemMatchingCondition == null)
                return null;
            return itemMatchingCondition.GetDeviceValue(response);
        }

        internal override DeviceValue GetDeviceValue(Device dev)
        {
            if (itemMatchingCondition == null)
                this.SetMatchingItem(dev);

            if (itemMatchingCondition == null)
                return null;
            return itemMatchingCondition.GetDeviceValue(dev);
        }

        /// <summary>
        /// Before a match exists, both conversions fail with a null out value.
        /// </summary>
        internal override bool CreateDeviceValue(LabelValue configItemValue, out LabelValue deviceValue)
        {
            if(itemMatchingCondition != null)
                return itemMatchingCondition.CreateDeviceValue(configItemValue, out deviceValue);
            deviceValue = null;
            return false;
        }

        public override bool CreateConfigItemValue(LabelValue deviceValue, out LabelValue configItemValue)
        {
            if (itemMatchingCondition != null)
                return itemMatchingCondition.CreateConfigItemValue(deviceValue, out configItemValue);
            configItemValue = null;
            return false;
        }

        /// <summary>
        /// Every candidate, not just the matched one, adds its data to the request.
        /// </summary>
        public override void AddToRequest(McoDatRequest request)
        {
            foreach (KeyValuePair<string, DeviceItem> item in possibleItems)
            {
                item.Value.AddToRequest(request);
            }
        }

        /// <summary>
        /// deviceItemValues is passed through to the evaluator. If the returned reference is not a
        /// key, TryGetValue sets the cached item to null, so a repeated call can clear an earlier
        /// match.
        /// </summary>
        internal void SetMatchingItem(Device dev, List<DeviceValue> deviceItemValues = null)
        {
            string itemReference = this.conditionEval.GetConditionalItemReference(this.conditionReferenceName, dev, deviceItemValues);
            this.possibleItems.TryGetValue(itemReference, out this.itemMatchingCondition);
        }

        internal override List<ItemUseType> ItemUses
        {
            get
            {
                // Before a match, returns the union of all candidates' uses without duplicates;
                // for example, {Assessment} and {Assessment, Remediation} give {Assessment,
                // Remediation}.
                if (itemMatchingCondition != null)
                    return itemMatchingCondition.ItemUses;
                List<ItemUseType> retVal = new List<ItemUseType>();
                foreach (KeyValuePair<string, DeviceItem> item in possibleItems)
                {
                    foreach (ItemUseType use in item.Value.ItemUses)
                        if (!retVal.Contains(use))
                            retVal.Add(use);
                }
                return retVal;
            }
            // Assignments to ItemUses, Identity and DatItemId are ignored; their values come from
            // the match or the base.
            set
            {
                //cant do
            }
        }

        internal override ItemId Identity
        {
            get
            {
                if (itemMatchingCondition != null)
                    return itemMatchingCondition.Identity;
                return base.DatItemId;
            }
            set
            {
                //cant do
            }
        }

        internal override ItemId DatItemId
        {
            get
            {
                if (itemMatchingCondition != null)
                    return itemMatchingCondition.DatItemId;
                return base.DatItemId;
            }
            set
            {
                //cant do
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using PolicyFramework;
using McoTranslation.Message;
using DataObjects;

namespace AssessmentRemediation
{
    /// <summary>
    /// Assesses a setting against the most secure value the device supports, taken from the
    /// policy's priority list.
    /// </summary>
    internal class PolicyItemBestPossibleAvailable : PolicyItem
    {
        public PolicyItemBestPossibleAvailable(ItemId id, Policy policy)
            : base(id, policy)
        {
        }

        /// <summary>
        /// Override of the base PolicyItem method.  Performs a best value assessment.
        /// </summary>
        /// <param name="response">The response of the Dat</param>
        /// <param name="device">The device of the DatResponse</param>
        /// <returns></returns>
        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, DataObjects.Device device, bool allowRemediation)
        {
            PolicyLabel policyLabel = policy.GetPolicyLabelInstance(Identity);
            PolicyItemAssessmentResult mergedResult = new PolicyItemAssessmentResult();
            mergedResult.Severity = policyLabel.Severity;
            PolicyItemAssessmentResult validationResult = new PolicyItemAssessmentResult();
            
            DeviceValue supportedValues = null;

            //Get the list of device configuration values from the MetaData DeviceValue
            if (GetDeviceSupportedValues(response, out supportedValues))
            {
                if (DeviceValueStatusType.Success == supportedValues.ValueStatus)  //If the MetaData deviceValue is none sucess then there are no supported values for the configItem.
                {
                    List<DeviceItem> assessmentDeviceItems = GetAssessmentDeviceItems();

                    //Compare the device supported value list and the policy defined list as prioritized list to find the best value possible
                    //loop through the device items to compare and assess value.
                    LabelValue bestValue = null;
                    foreach (DeviceItem di in assessmentDeviceItems)
                    {
                        validationResult = new PolicyItemAssessmentResult();
                        DeviceValue deviceValue = di.GetDeviceValue(response);
                        if (DeviceValueStatusType.Success == deviceValue.ValueStatus)
                        {
                            // The best value depends only on the policy and the supported list,
                            // yet it is recomputed for each assessment item.
                            if (GetBestValue(policyLabel.Value, supportedValues.Value, out bestValue))
                            {
                                AssessValue(policyLabel, deviceValue, bestValue, validationResult);
                            }
                            else
                            {
                                Reason reason = new Reason();
                                reason.PolicyItemId = Identity;
                                reason.ReasonId = ReasonId.UnableToDetermineBestPossible;
                                reason.AssessmentStatus = ReasonStatus.Noncompliant;
                                validationResult.Status = RecommendationAssessmentStatus.Noncompliant;
                                validationResult.Reasons.Add(reason);
                            }
                        }
                        else
                        {
                            ProcessDeviceValueFailureResult(deviceValue, policyLabel, validationResult);
                        }

                        // If this is a new or different recommendation from the one returned in
                        // the scenario where the device value does not match the policy contents,
                        // then create a new recommendation
                        if (validationResult.Status == RecommendationAssessmentStatus.RemediationRecommended)
                        {
                            if ((true == allowRemediation) &&
                                (RemediationType.AutomaticAndManual == policyLabel.Remediation))
                            {
                                // bestValue is null when the item's value read failed, so any
                                // action created on that path gets a null desired value.
                                AddRecommendationActionToAssessResult(di, bestValue, deviceValue, mergedResult);
                            }
                        }
                        UpdateAssessStatus(mergedResult, validationResult);
                    }
                }
                else
                {
                    // MCO/MFD error cases
                    ProcessDeviceValueFailureResult(supportedValues, policyLabel, validationResult);
                    UpdateAssessStatus(mergedResult, validationResult);
                }
            }
            else
            {
                string exMsg = "PolicyItemBestPossibleAvailable.Assess - Could not get supported values list from DatResponse";
                LocksmithLog.ServiceLogger.Error(exMsg);
                throw new LocksmithCore.LocksmithException(exMsg);
            }
            return mergedResult;
        }

        /// <summary>
        /// Obtains a device's supported values from the meta data provided
        /// by the DatResponse.  This method simply gets the pair of data type
        /// and use with a list, and calls the appropriate GetDeviceValue
        /// method on each deviceItem.
        /// Only one meta data item should be in this list.
        /// </summary>
        /// <param name="response"></param>
        /// <param name="supportedValues"></param>
        /// <returns></returns>
        private bool GetDeviceSupportedValues(McoDatResponse response, out DeviceValue supportedValues)
        {
            supportedValues = null;

            foreach (DeviceItem deviceItem in DeviceItems)
            {
                if (deviceItem.ItemUses.Contains(ItemUseType.MetaData))
                {
                    supportedValues = deviceItem.GetDeviceValue(response);
                    break;
                }
            }

            return (null != supportedValues);
        }

        /// <summary>
        /// The first policy value the device supports wins; for example, priority [A, B, C] with
        /// supported [C, B] gives B. Returns false when nothing overlaps.
        /// </summary>
        private bool GetBestValue(LabelValue prioritizedValues, LabelValue supportedValues, out LabelValue bestValue)
        {
            bestValue = null;
            List<string> pList = prioritizedValues.ValueAsList();
            List<string> sList = supportedValues.ValueAsList();

            // Step through confg item prioritized values list, and set the best value
            // as the first value on the prioritized list that is also supported in the
            // device supported values list.  Configuration item values are rank
            // from best to worst as being more secure.
            foreach (string v in pList)
            {
                if (sList.Contains(v))
                {
                    bestValue = new LabelValue(v, ValueContentsType.ContentsString, prioritizedValues.ValueType);
                    break;
                }
            }

            return (null != bestValue);
        }

        /// <summary>
        /// Metadata-only items are left out, so only assessment items are compared.
        /// </summary>
        private List<DeviceItem> GetAssessmentDeviceItems()
        {
            List<DeviceItem> assessmentDeviceItems = new List<DeviceItem>();
            foreach (DeviceItem deviceItem in DeviceItems)
            {
                if (deviceItem.IsAssessmentItem)
                {
                    assessmentDeviceItems.Add(deviceItem);
                }
            }
            return assessmentDeviceItems;
        }

        private void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, LabelValue bestValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;

            if (bestValue.ValuesMatch(deviceValue.Value))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = ReasonId.DeviceConfigItemValueMismatch;
                reason.ReasonValues.Add(ReasonValueName.Policy, new ReasonValue(bestValue));
                reason.ReasonValues.Add(ReasonValueName.Device, new ReasonValue(deviceValue.Value));
                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }

            result.Reasons.Add(reason);
        }        
    }
}

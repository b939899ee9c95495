using System.Collections.Generic;
using Common;
using PolicyFramework;
using McoTranslation.Message;
using DataObjects;
using LocksmithBusinessLogic;

namespace AssessmentRemediation
{
    /// <summary>
    /// The ACL policy always includes this server's own address, so the server is not locked out of
    /// a device whose access list is enforced.
    /// </summary>
    internal class PolicyItemACL : PolicyItem
    {
        public PolicyItemACL(ItemId id, Policy policy)
            : base(id, policy)
        {
        }

        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, DataObjects.Device device, bool allowRemediation)
        {
            PolicyLabel policyLabel = policy.GetPolicyLabelInstance(Identity);
            // An empty ACL policy is left as it is and no server entry is added.
            if (!policyLabel.Value.IsEmpty)
            {
                //Set the Value in Bizzlogic
                BizLogicMgr.Instance.ServerConfig.UpdateLocalAddresses();
                // The first address slot is overwritten with the server's current IP and a
                // single-host mask before comparing, and this change is written into the shared
                // label value.
                string ipAddress = BizLogicMgr.Instance.GetServerFirstIpAddress(false);
                Dictionary<string, string> policyIpAddressDict = policyLabel.Value.ValueAsDictionary();
                policyIpAddressDict["IpAddress-1"] = ipAddress;
                policyIpAddressDict["Mask-1"] = "255.255.255.255"; //Defaulting the Mask so that we have some Mask value to compare against.
                policyLabel.Value.SetValue(policyIpAddressDict);
            }

            PolicyItemAssessmentResult mergedResult = new PolicyItemAssessmentResult();
            mergedResult.Severity = policyLabel.Severity;
            PolicyItemAssessmentResult validationResult = new PolicyItemAssessmentResult();

            foreach (DeviceItem deviceItem in DeviceItems)
            {
                validationResult = new PolicyItemAssessmentResult();
                // Get a device value for a device item based on the device item parsing
                // information.  Each device item can provide a different value from the
                // same DatResponse for the device
                DeviceValue deviceValue = deviceItem.GetDeviceValue(response);

                // If This was a successful device configuration value (RETURNED_OK),
                // then pass to policy item for a comparison of policy value (Contents)
                // against device value (Value).  This method
                // may be overridden for policy item specific assessing, but
                // any changes made by any policy item still need to be made
                // to the device item processing.
                if (DeviceValueStatusType.Success == deviceValue.ValueStatus)
                {
                    AssessValue(policyLabel, deviceValue, validationResult);
                }
                else
                {
                    ProcessDeviceValueFailureResult(deviceValue, policyLabel, validationResult);
                }

                // If this is a new or different recommendation from the one returned in
                // the scenario where the device value does not match the policy contents,
                // then create a new recommendation
                if ((RecommendationAssessmentStatus.RemediationRecommended == validationResult.Status) &&
                    (true == allowRemediation) &&
                    (RemediationType.AutomaticAndManual == policyLabel.Remediation))
                {
                    AddRecommendationActionToAssessResult(deviceItem, policyLabel.Value, deviceValue, mergedResult);
                }
                UpdateAssessStatus(mergedResult, validationResult);
            }
            return mergedResult;
        }

        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;

            if (policyLabel.Value.ValuesMatch(deviceValue.Value))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = ReasonId.DeviceConfigItemValueMismatch;
                reason.ReasonValues.Add(ReasonValueName.Policy, new ReasonValue(policyLabel.Value));
                reason.ReasonValues.Add(ReasonValueName.Device, new ReasonValue(deviceValue.Value));
                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }

            result.Reasons.Add(reason);
        }
    }
}

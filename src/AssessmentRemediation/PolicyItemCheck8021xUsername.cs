/*
 * Checks the 802.1X user name on a device against the policy's user name, for wired and wireless
 * items. When both are empty, the policy label is first filled with a name taken from the device's
 * host name. Each device item gets a fresh result, which is compared, may trigger a remediation
 * action if it fails, and is then folded into the returned result.
 */
namespace AssessmentRemediation
{
    using Common;
    using DataObjects;
    using PolicyFramework;

    internal class PolicyItemCheck8021xUsername : PolicyItem
    {
        public PolicyItemCheck8021xUsername(ItemId id, Policy policy) : base(id, policy)
        {

        }

        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, DataObjects.Device device, bool allowRemediation)
        {
            PolicyLabel policyLabel = policy.GetPolicyLabelInstance(Identity);

            PolicyItemAssessmentResult assessResult = new PolicyItemAssessmentResult();
            assessResult.Severity = policyLabel.Severity;

            PolicyItemAssessmentResult result = new PolicyItemAssessmentResult();
            Reason reason = new Reason();

            foreach (DeviceItem deviceItem in DeviceItems)
            {
                result = new PolicyItemAssessmentResult();
                DeviceValue deviceValue = deviceItem.GetDeviceValue(response);

                if (deviceValue.ValueStatus == ValueStatus.Valid)
                {
                    // Valid items with other names are skipped and fold an empty result into the
                    // overall status.
                    if (deviceItem.DatItemId.Name.Equals("Dot1xUser") || deviceItem.DatItemId.Name.Equals("WirelessDot1xUserName"))
                    {
                        // Derivation happens only when policy and device both lack a name;
                        // otherwise the existing values are compared as they are.
                        if (string.IsNullOrEmpty(policyLabel.Value.ValueAsString()) &&
                            string.IsNullOrEmpty(deviceValue.Value.ValueAsString()))
                        {
                            string userName = null;
                            if (!string.IsNullOrEmpty(device.HostName))
                            {
                                string HostName = device.HostName;
                                // Keeps the first label of a dotted host name, e.g. "host1.lab"
                                // gives "host1".
                                if (HostName.Contains("."))
                                {
                                    string[] splitStrng = HostName.Split('.');
                                    userName = splitStrng[0];
                                }
                                // A host name without a dot leaves userName null, so the label is
                                // set to null rather than the host name. The label object is
                                // reused, so later device items see the derived value.
                                policyLabel.Value.SetValue(userName);

                            }
                            else
                            {
                                // Reached only when the device name is empty too, so this copies
                                // the device's empty value into the label.
                                policyLabel.Value.SetValue(deviceValue.Value.ValueAsString());
                            }
                        }
                        AssessValue(policyLabel, deviceValue, result);
                    }
                }
                else
                {
                    ProcessDeviceValueFailureResult(deviceValue, policyLabel, result);
                }

                // The result is recreated for each device item, so only this item's Fail adds its
                // remediation.
                if (RecommendationAssessmentStatus.Fail == result.Status)
                {
                    if (allowRemediation && RemediationType.Enforced == policyLabel.Remediation)
                    {
                        AddRecommendationActionToAssessResult(deviceItem, policyLabel.Value, deviceValue, assessResult);
                    }
                }

                UpdateAssessStatus(assessResult, result);
            }

            return assessResult;
        }

        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;

            // An empty policy name accepts any non-empty device name. For example, policy "" and
            // device "alice" pass, while policy "bob" and device "alice" fail unless ValuesMatch
            // holds.
            if (policyLabel.Value.ValuesMatch(deviceValue.Value) ||
                (string.IsNullOrEmpty(policyLabel.Value.ValueAsString()) &&
                !string.IsNullOrEmpty(deviceValue.Value.ValueAsString())))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = ReasonId.StringValueFail;
                // The reason carries both values so the failure can show the expected and actual
                // names side by side.
                reason.ReasonValues.Add(ReasonValueName.Source, new DataObjects.ReasonValue(policyLabel.Value));
                reason.ReasonValues.Add(ReasonValueName.Device, new DataObjects.ReasonValue(deviceValue.Value));
                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }

            result.Reasons.Add(reason);
        }

    }
}

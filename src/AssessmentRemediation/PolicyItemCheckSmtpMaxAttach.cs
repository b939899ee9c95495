/*
 * Provides two policy items. PolicyItemCheckSmtpMaxAttach compares the server's maximum email
 * attachment size, divided by 1024, against the policy value, lowered to the device's own maximum
 * when that maximum is smaller. On failure it adds a remediation action when allowed.
 * PolicyItemDeviceContains passes when the policy value is empty or is contained in the device's
 * values.
 */
using System;
using System.Linq;
using DataObjects;
using PolicyFramework;
using Common;
using LocksmithBusinessLogic;

namespace AssessmentRemediation
{
    /// <summary>
    /// PolicyItem specific to SMTP max attachment size
    /// </summary>
    class PolicyItemCheckSmtpMaxAttach : PolicyItem
    {
        /// <summary>
        /// Holds the policy's original value, captured on the first Assess call. Assess later
        /// overwrites policyLabel.Value with a capped value, and without this copy the capped value
        /// would become the next call's requirement.
        /// </summary>
        private LabelValue policyLableVal;

        /// <summary>
        /// parameterized constructor
        /// </summary>
        /// <param name="id">ID of the policy item.</param>
        /// <param name="policy">Policy containing this item.</param>
        public PolicyItemCheckSmtpMaxAttach(ItemId id, Policy policy)
            : base(id, policy)
        {
        }

        /// <summary>
        /// Assess the given value
        /// </summary>
        /// <param name="response"></param>
        /// <param name="device"></param>
        /// <param name="allowRemediation"></param>
        /// <returns></returns>
        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, Device device, bool allowRemediation)
        {
            PolicyLabel policyLabel = policy.GetPolicyLabelInstance(Identity);
            if (null == policyLableVal)
            {
                policyLableVal = new LabelValue(policyLabel.Value);
            }
            PolicyItemAssessmentResult result = new PolicyItemAssessmentResult();
            result.Severity = policyLabel.Severity;
            DeviceValue deviceEMailAttValMax = null, deviceEMailAttValServ = null;
            // The first pass only collects the two sizes, because assessing the server size needs
            // the device maximum, which may come later in DeviceItems.
            foreach (DeviceItem di in DeviceItems)
            {
                if (di.DatItemId.Name.Equals("MaxEmailAttachmentSize"))
                {
                    deviceEMailAttValMax = di.GetDeviceValue(response, device);
                }
                else if (di.DatItemId.Name.Equals("EmailMaxAttachmentSize"))
                {
                    deviceEMailAttValServ = di.GetDeviceValue(response, device);
                }
            }
            PolicyItemAssessmentResult deviceResult = new PolicyItemAssessmentResult();
            // In the second pass, only the EmailMaxAttachmentSize item is assessed against the
            // policy. A successful read of the other item adds nothing to its deviceResult.
            foreach (DeviceItem di in DeviceItems)
            {
                deviceResult = new PolicyItemAssessmentResult();
                DeviceValue deviceValue = di.GetDeviceValue(response);
                if (DeviceValueStatusType.Success == deviceValue.ValueStatus)
                {
                    if (di.DatItemId.Name.Equals("EmailMaxAttachmentSize"))
                    {
                        if (null != deviceEMailAttValServ)
                        {
                            // The server size is divided by 1024 and kept to at most two decimals.
                            // For example, 3072 becomes "3" and 1536 becomes "1.5".
                            deviceEMailAttValServ.Value.SetValue((deviceEMailAttValServ.Value.ValueAsDouble() / 1024.0).ToString("0.##"));
                        }
                        if (null != deviceEMailAttValMax)
                        {
                            // The requirement is the smaller of the original policy value and the
                            // device maximum. A policy of 10 with a maximum of 5 requires 5, and a
                            // policy of 3 with a maximum of 5 requires 3.
                            if (policyLableVal.ValueAsInt().CompareTo(deviceEMailAttValMax.Value.ValueAsInt()) > 0)
                            {
                                policyLabel.Value.SetValue(deviceEMailAttValMax.Value.ValueAsString());
                            }
                            else
                            {
                                policyLabel.Value.SetValue(policyLableVal);
                            }
                        }
                        else
                        {
                            policyLabel.Value.SetValue(policyLableVal);
                        }
                        AssessValue(policyLabel, deviceEMailAttValServ, deviceResult);
                    }

                }
                else
                {
                    ProcessDeviceValueFailureResult(deviceValue, policyLabel, deviceResult);
                }

                // deviceResult is created fresh for each item, so only this item's outcome is
                // seen here.
                if (RecommendationAssessmentStatus.Fail == deviceResult.Status)
                {
                    if (allowRemediation && RemediationType.Allowed == policyLabel.Remediation)
                    {
                        // The action carries the effective, possibly capped, requirement held in
                        // policyLabel.Value.
                        AddRecommendationActionToAssessResult(di, policyLabel.Value, deviceEMailAttValServ, result);
                    }
                }

                // Each item's outcome is merged into the overall result, including failures to
                // read an item.
                UpdateAssessStatus(result, deviceResult);
            }
            return result;
        }

        /// <summary>
        /// Assess single device value except the unsupported case.
        /// </summary>
        /// <param name="policyLabel">label value</param>
        /// <param name="deviceValue">Device value</param>
        /// <param name="result">result of assessment of this item</param>
        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;
            // A device value with no contents fails as BAD_VALUE, even if ValuesMatch would accept
            // it.
            if (deviceValue.Value.ValueContents != ValueContentsType.NoValue && policyLabel.Value.ValuesMatch(deviceValue.Value))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = ReasonId.BAD_VALUE;
                reason.ReasonValues.Add(ReasonValueName.Required, new ReasonValue(policyLabel.Value));
                reason.ReasonValues.Add(ReasonValueName.Actual, new ReasonValue(deviceValue.Value));
                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            result.Reasons.Add(reason);
        }
    }


    /// <summary>
    /// Policy item specific for checking whether the values from device do  contains in String policy.
    /// </summary>
    class PolicyItemDeviceContains : PolicyItem
    {
        /// <summary>
        /// parameterized constructor
        /// </summary>
        /// <param name="id">ID of the policy item.</param>
        /// <param name="policy">Policy containing this item.</param>
        public PolicyItemDeviceContains(ItemId id, Policy policy)
            : base(id, policy)
        {
        }

        /// <summary>
        /// Assess single device value except the unsupported case.
        /// </summary>
        /// <param name="policyLabel">label value</param>
        /// <param name="deviceValue">Device value</param>
        /// <param name="result">result of assessment of this item</param>
        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;
            // An empty policy value passes whatever the device reports.
            if (policyLabel.Value.IsEmpty || deviceValue.Value.ValuesContain(policyLabel.Value))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = ReasonId.BAD_VALUE;
                reason.ReasonValues.Add(ReasonValueName.Required, new ReasonValue(policyLabel.Value));
                // The device's values are shown joined by ", ". For example, the values "a" and
                // "b" appear as "a, b".
                string actualVal = string.Join(", ", deviceValue.Value.ValueAsList().ToArray());
                LabelValue lvActual = new LabelValue(actualVal,
                                                        ValueContentsType.Text,
                                                        ValueTypeType.String);
                reason.ReasonValues.Add(ReasonValueName.Actual, new ReasonValue(lvActual));
                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            result.Reasons.Add(reason);
        }
    }
}

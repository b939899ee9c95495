/*
 * Judges a device's server-certificate validation setting. The item passes when the device value
 * matches the policy value, or when the device value's first list entry is exactly "True".
 * Otherwise it fails with ValidateServerCert_Required and carries both values.
 */
using DataObjects;
using PolicyFramework;

namespace AssessmentRemediation
{
    class PolicyItemValidateServerCert : PolicyItem
    {
        public PolicyItemValidateServerCert(Common.ItemId id, Policy policy) : base(id, policy)
        {

        }

        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;

            if (policyLabel.Value.ValuesMatch(deviceValue.Value))
            {
                SetPassStatus(result, reason);
            }
            else if (deviceValue.Value.ValueAsList()[0] == "True")
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = Common.ReasonId.ValidateServerCert_Required;

                reason.ReasonValues.Add(Common.ReasonValueName.Policy, new ReasonValue(policyLabel.Value));
                reason.ReasonValues.Add(Common.ReasonValueName.Device, new ReasonValue(deviceValue.Value));
                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }

            result.Reasons.Add(reason);
        }
    }
}

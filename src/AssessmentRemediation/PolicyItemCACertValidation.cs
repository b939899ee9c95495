/*
 * Validates the CA certificates held in the policy itself, not any value read from the device. It
 * sets the item's severity and then reuses the chain checks of the base certificate validator.
 */
namespace AssessmentRemediation
{
    using Common;
    using DataObjects;
    using PolicyFramework;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    internal class PolicyItemCACertValidation : PolicyItemCertValidation
    {
        public PolicyItemCACertValidation(ItemId id, Policy policy) : base(id, policy)
        {
        }

        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, DataObjects.Device device, bool allowRemediation)
        {
            PolicyLabel policyLabel = policy.GetPolicyLabelInstance(Identity);
            PolicyItemAssessmentResult assessResult = new PolicyItemAssessmentResult();
            assessResult.Severity = policyLabel.Severity;

            // The device value is passed as null because this class's AssessValue never reads it.
            AssessValue(policyLabel, null , assessResult);

            return assessResult;
        }

        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            // Certificates come from the CA certificate label. The label passed in only supplies
            // the severity applied when a certificate fails.
            PolicyLabel caCertificatePolicyItem = policy.GetPolicyLabelInstance(new ItemId(caCertificatePolicyItemId));
            List<X509Certificate2> policyCerts = caCertificatePolicyItem.Value.ValueAsCert();

            ValidateCertificate(policyCerts, policyLabel, result);
        }
    }
}

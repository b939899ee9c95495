/*
 * Checks each CA certificate stored in the policy against a minimum remaining lifetime, read as a
 * number of days from this item's label. Each certificate adds one pass or warning reason to a
 * single shared result.
 */
namespace AssessmentRemediation
{
    using Common;
    using DataObjects;
    using PolicyFramework;
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    internal class PolicyItemCACertExpiration : PolicyItem
    {
        public PolicyItemCACertExpiration(ItemId id, Policy policy) : base(id, policy)
        {
        }

        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, DataObjects.Device device, bool allowRemediation)
        {
            PolicyLabel policyLabel = policy.GetPolicyLabelInstance(Identity);
            // The label value is a count of days measured from local now. With 30, a certificate
            // passes only if its NotAfter is later than 30 days from now.
            DateTime target = DateTime.Now.AddDays(policyLabel.Value.ValueAsDouble());
            PolicyLabel label = policy.GetPolicyLabelInstance(new ItemId(caCertificatePolicyItemId));
            List<X509Certificate2> certs = label.Value.ValueAsCert();
            PolicyItemAssessmentResult assessResult = new PolicyItemAssessmentResult();
            try
            {
                // An empty certificate list adds no reasons and leaves the result as constructed,
                // apart from nothing being set.
                foreach (X509Certificate2 cert in certs)
                {
                    DateTime expirationDate = cert.NotAfter;
                    Reason reason = new Reason();
                    assessResult.Severity = policyLabel.Severity;
                    reason.PolicyItemId = Identity;
                    // A negative result means the target moment comes before NotAfter, so the
                    // certificate outlives the window. An exact tie counts as insufficient and
                    // becomes a warning.
                    int compareResult = target.CompareTo(expirationDate);

                    if (0 > compareResult)
                    {
                        SetPassStatus(assessResult, reason);
                    }
                    else
                    {
                        reason.ReasonId = ReasonId.ExpirationInsufficient;
                        reason.AssessmentStatus = ReasonStatus.Warning;
                        assessResult.Status = RecommendationAssessmentStatus.Warning;
                    }

                    assessResult.Reasons.Add(reason);
                }
            }
            catch (CryptographicException e)
            {
                // A cryptographic failure ends the loop, but reasons already added stay in the
                // partial result returned below.
                LocksmithLog.ServiceLogger.Error($"PolicyItemCACertExpiration.Assess - Error: {e.Message}");
            }
            return assessResult;
        }
    }
}

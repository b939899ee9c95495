using System;
using System.Linq;
using Common;
using DataObjects;
using PolicyFramework;
using LocksmithXMLRepository;
using LocksmithCore;

namespace AssessmentRemediation
{
    /// <summary>
    /// Passes only when the device password expires later than today plus the number of days set in
    /// the policy.
    /// </summary>
    class PolicyItemExpiration : PolicyItem
    {
        public PolicyItemExpiration(ItemId id, Policy policy)
            : base(id, policy)
        {
        }

        /// <summary>
        /// Assess ExpirationRule for passwords value for accepetable expirations
        /// </summary>
        /// <param name="policyLabel"></param>
        /// <param name="deviceValue"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;

            DateTime deviceExpireDate = deviceValue.Value.ValueAsDate();  //the date the device will expire as reported from the device
            // The policy value is read as days and may be fractional; for example 90 gives now
            // plus 90 days.
            DateTime policyExpireDate = DateTime.Now.AddDays(policyLabel.Value.ValueAsDouble()); //the max date until expiration ( from policy )

            int isAfterPolicyExpire = policyExpireDate.CompareTo(deviceExpireDate);
            
            // deviceExpireDate > policyExpireDate = -1

            if (isAfterPolicyExpire < 0)
            {
                SetPassStatus(result, reason);
            }
            else
            {
                reason.ReasonId = ReasonId.PasswordExpiration_fmt;

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }

            result.Reasons.Add(reason);
        }

    }
}

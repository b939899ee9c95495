/*
 * Turns a device's reported password-check outcome into a pass or fail reason for one policy item.
 * AssessValue compares the reported value's string form with the names of PasswordResultType
 * members. Only SET_Match passes, and four other known results fail with their own ReasonId
 * through DetermineFailAssessmentStatus. Any other text logs an error and marks the item as an
 * assessment error. Exactly one Reason is added to the result on every path.
 */
using System;
using Common;
using DataObjects;
using PolicyFramework;
using LocksmithXMLRepository;
using LocksmithCore;

namespace AssessmentRemediation
{
    class PolicyItemPassword : PolicyItem
    {
        public PolicyItemPassword(ItemId id, Policy policy)
            : base(id, policy)
        {
            
        }
        /// <summary>
        /// Assess the passwords value for accepetable passwords
        /// </summary>
        /// <param name="policyLabel"></param>
        /// <param name="deviceValue"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;
            
            // Each branch reads ValueAsString again and compares it exactly, and case-sensitively,
            // with an enum member's name, so a reported value that differs only in letter case
            // falls through to the final else.
            if (deviceValue.Value.ValueAsString().Equals(PasswordResultType.SET_Match.ToString()))
            {
                SetPassStatus(result, reason);
            }
            else if (deviceValue.Value.ValueAsString().Equals(PasswordResultType.SET_NoMatch.ToString()))
            {
                reason.ReasonId = ReasonId.Password_DefaultPasswordsNotAllowed; // Reason: Default password used

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            else if (deviceValue.Value.ValueAsString().Equals(PasswordResultType.SET_UnknownMatch.ToString()))
            {
                reason.ReasonId = ReasonId.Password_UnknownUsed; // Reason: Unknown Password used

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            else if (deviceValue.Value.ValueAsString().Equals(PasswordResultType.NOT_SET.ToString()))
            {
                reason.ReasonId = ReasonId.Password_PasswordNotConfigured; // Reason: Password not configured

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            else if (deviceValue.Value.ValueAsString().Equals(PasswordResultType.PASSWORD_SET.ToString()))
            {
                reason.ReasonId = ReasonId.Password_PasswordMatchError; // Reason: Password match unknown

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            else
            {
                // Unrecognised values skip DetermineFailAssessmentStatus, so the label's
                // remediation setting plays no part here and the result status is set directly to
                // ItemAssessmentError.
                LocksmithLog.ServiceLogger.Error("PolicyItemPassword.Assess Error " + this.Identity.Name + "  Unknown deviceValue: " + deviceValue.Value.ValueAsString());
                reason.ReasonId = ReasonId.DA_DeviceResponseInvalidWebException;
                reason.AssessmentStatus = ReasonStatus.Fail_Error;
                result.Status = RecommendationAssessmentStatus.ItemAssessmentError;
            }

            result.Reasons.Add(reason);
        }

 

    }
}

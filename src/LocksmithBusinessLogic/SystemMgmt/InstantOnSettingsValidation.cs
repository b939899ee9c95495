/*
 * Rejects Instant On updates that are enabled but incomplete, throwing ArgumentException before
 * UpdateInstantOnSettings changes anything. Requests with EnableInstantOn false or null pass
 * without checks.
 */
using System;
using Common;
using LocksmithCore;

namespace LocksmithBusinessLogic.SystemMgmt
{
    public static class InstantOnSettingsValidation
    {
        public static void ValidateInstantOnSettings(InstantOnSettings instantOnSettings, string user, string clientId)
        {
            if (instantOnSettings.EnableInstantOn.HasValue && instantOnSettings.EnableInstantOn.Value)
            {
                CheckForValidAuthenticationMode(instantOnSettings);

                CheckForEnableAutomaticRemediation(instantOnSettings, user, clientId);
            }
        }

        /// <summary>
        /// Only Certificate and SerialNumber are accepted. Certificate needs a non-blank
        /// thumbprint. SerialNumber with the list option on needs a non-null list, though an empty
        /// one passes.
        /// </summary>
        private static void CheckForValidAuthenticationMode(InstantOnSettings instantOnSettings)
        {
            switch (instantOnSettings.AuthenticationMode)
            {
                case HdapAuthenticationMode.Certificate:
                    if (string.IsNullOrWhiteSpace(instantOnSettings.CertificateThumbprint))
                    {
                        throw new ArgumentException("Invalid request");
                    }

                    break;
                case HdapAuthenticationMode.SerialNumber:
                    if (instantOnSettings.UseDeviceSerialNumberList && instantOnSettings.DeviceSerialNumbers == null)
                    {
                        throw new ArgumentException("Invalid request");
                    }

                    break;
                default:
                    throw new ArgumentException("Invalid request");
            }
        }

        /// <summary>
        /// Requires a non-empty policy id and a policy that GetPolicy can find. The policy's Ready
        /// state is checked later by the manager, not here.
        /// </summary>
        private static void CheckForEnableAutomaticRemediation(InstantOnSettings instantOnSettings, string user, string clientId)
        {
            if (instantOnSettings.EnableAutomaticRemediation)
            {
                if (instantOnSettings.PolicyId.Equals(Guid.Empty))
                    throw new ArgumentException("Empty policy id");

                try
                {
                    PolicyState retPolicyState;
                    State tmpState;
                    var policyVO = BizLogicMgr.Instance.GetPolicy(
                        instantOnSettings.PolicyId, false, false, true, user, clientId, out tmpState, out retPolicyState);
                }
                catch (ExceptionNotFound)
                {
                    throw new ArgumentException("Policy Id does not exist in system.");
                }
            }
        }
    }
}

/*
 * Assesses a device's SNMPv3 credential-check result against the policy, with the
 * PLSnmpV3EncryptionAlgorithms label deciding how MD5/DES and SHA1/AES outcomes are judged. The
 * constructor caches that label's value as a string. Assess walks every device item and assesses
 * each into a fresh result; when an item fails, remediation is allowed and the label's remediation
 * type is automated, it builds a RecommendationAction whose parameters are chosen from the item's
 * first reason. AssessValue maps each known result name, combined with the encryption setting, to
 * a pass or to a specific ReasonId, and throws LocksmithException for combinations it has no rule
 * for. The PLFips140 label can switch some SHA1/AES reasons to plainer ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using DataObjects;
using PolicyFramework;
using LocksmithXMLRepository;
using LocksmithCore;

namespace AssessmentRemediation
{
    class PolicyItemV3Cred : PolicyItem
    {
        protected PolicyLabel v3EncryptionAlgoPL;
        protected string encryptionProtocols;
        /// <summary>
        /// These are the accepted values of encryptionProtocols. AssessValue compares them with
        /// case-sensitive Equals, so any other spelling reaches the throwing branches for
        /// encryption-specific results.
        /// </summary>
        protected const string best = "best";
        protected const string md5 = "md5des";
        protected const string sha1 = "sha1aes";

        public PolicyItemV3Cred(ItemId id, Policy policy)
            : base(id, policy)
        {
            // The label's value is captured as a string once, here, and AssessValue uses this copy
            // rather than reading the label again.
            v3EncryptionAlgoPL = policy.GetPolicyLabelInstance(new ItemId("PLSnmpV3EncryptionAlgorithms"));
            encryptionProtocols = v3EncryptionAlgoPL.Value.ValueAsString();
        }

        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, Device device, bool allowRemediation)
        {
            // The label matching this item's own Identity supplies the severity, the remediation
            // type and the target value used to build remediation.
            PolicyLabel policyLabel = policy.GetPolicyLabelInstance(Identity);
            PolicyItemAssessmentResult result = new PolicyItemAssessmentResult();
            result.Severity = policyLabel.Severity;
            // This result is recreated for each device item, so each item's status and reasons
            // are assessed on their own.
            PolicyItemAssessmentResult itemResult = new PolicyItemAssessmentResult();
            foreach (DeviceItem deviceItem in DeviceItems)
            {
                itemResult = new PolicyItemAssessmentResult();
                // What value does the device have for this policy item
                DeviceValue deviceValue = deviceItem.GetDeviceValue(response);
                // Only a successful read is assessed; any other status goes through
                // ProcessDeviceValueFailureResult, so the item still receives a status.
                if (deviceValue.ValueStatus == DeviceValue.DeviceValueStatus.Success)
                {
                    AssessValue(policyLabel, deviceValue, itemResult);
                }
                else
                {
                    ProcessDeviceValueFailureResult(deviceValue, policyLabel, itemResult);
                }

                // Remediation is built only for items whose status is FailAutomatedRemediation,
                // and then only if the caller allows remediation and the label's remediation type
                // is AutomatedRemediation.
                if (RecommendationAssessmentStatus.FailAutomatedRemediation == itemResult.Status)
                {

                    if (allowRemediation && RemediationType.AutomatedRemediation == policyLabel.Remediation)
                    {
                        //Ask the config module to create the proper AssessmentValue
                        LabelValue newLabelValue = null;

                        // The device item converts the policy's target value into the value to
                        // configure and returns it through newLabelValue.
                        deviceItem.CreateConfigItemValue(policyLabel.Value, out newLabelValue);

                        AssessmentValue newAssessmentValue = new AssessmentValue(Identity, newLabelValue);

                        // create remediation  for the item.
                        RecommendationAction newRecommendationAction = new RecommendationAction(newAssessmentValue, deviceItem.DatItemId, deviceItem.Identity, this.Identity,
                               GetRemediationParameters(deviceItem,itemResult.Reasons[0].ReasonId), deviceValue.Value);

                        // Remediation parameters come from Reasons[0], so the item result must
                        // hold at least one reason whenever it fails with automated remediation;
                        // AssessValue adds one on every path that does not throw.
                        result.RecommendationActions.Add(newRecommendationAction);
                    }

                }
                //build up result status from all deviceItem results.
                UpdateAssessStatus(result, itemResult);

            }

            return result;
        }

        /// <summary>
        /// Check V3 password provided when performing local analysis for any V3 auth or priv passwords
        /// </summary>
        /// <param name="result"></param>
        /// <param name="deviceValue"> value of password used to authenticate DCA against device  </param>
        /// <param name="policyLabel">eg PL4v3CredentialsWithinRange</param>
        /// <param name="result">overall test result</param>
        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;
            // The device reports one PasswordResultType name as a string. Each branch below tests
            // that string exactly, and the encryption-specific names are also judged against
            // encryptionProtocols.
            string deviceValueResult = deviceValue.Value.ValueAsString();
            if (deviceValueResult.Equals(PasswordResultType.SET_Match.ToString()))
            {
                SetPassStatus(result, reason);
            }
            else if (deviceValueResult.Equals(PasswordResultType.SET_Match_MD5DES.ToString()))
            {
                // An MD5/DES match passes under "best" and fails as weak encryption under
                // "sha1aes". Any other setting has no rule here, so the error is logged and a
                // LocksmithException propagates out of Assess.
                if (encryptionProtocols.Equals(best))
                {
                    SetPassStatus(result, reason);
                }
                else if (encryptionProtocols.Equals(sha1))
                {
                    reason.ReasonId = ReasonId.SNMPv3Credentials_MatchedWithWeakEncryption; // Reason: SNMP V3 credentials theppcm password matched with weak encryption (MD5DES)

                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
                }
                else
                {
                    string msg = "V3 encryption algorithm: " + encryptionProtocols + "  is invalid for this password result " + deviceValueResult;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new LocksmithException(msg);
                }
            }
            else if (deviceValueResult.Equals(PasswordResultType.SET_Match_SHA1AES.ToString()))
            {
                // A SHA1/AES match fails only under "md5des", and every other setting throws. When
                // policyDisablingFips140 is true, the plain do-not-match reason replaces the
                // strong-encryption one.
                if (encryptionProtocols.Equals(md5))
                {
                    reason.ReasonId = policyDisablingFips140() ? ReasonId.SNMPv3Credentials_DoNotMatch : ReasonId.SNMPv3Credentials_MatchedWithStrongEncryption; // Reason: SNMP V3 credentials theppcm password matched with strong encryption (SHA1AES)
                                                      

                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
                }
                else
                {
                    string msg = "V3 encryption algorithm: " + encryptionProtocols + "  is invalid for this password result " + deviceValueResult;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new LocksmithException(msg);
                }
            }
            else if (deviceValueResult.Equals(PasswordResultType.SET_NoMatch.ToString()))
            {
                reason.ReasonId = ReasonId.SNMPv3Credentials_DoNotMatch; // Reason: SNMP V3 credentials auth and priv passwords do not match 

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            else if (deviceValueResult.Equals(PasswordResultType.SET_NoMatch_MD5DES.ToString()))
            {
                // A no-match with MD5/DES picks a different reason under "best" than under
                // "sha1aes". The "best" reason also makes GetRemediationParameters force the MD5
                // and DES protocols.
                if (encryptionProtocols.Equals(best))
                {
                    reason.ReasonId = ReasonId.SNMPv3Credentials_DoNotMatchMD5STANDARD; // Reason: SNMP V3 credentials auth and priv passwords do not match and theppcm password matches with weak encryption (MD5STANDARD)

                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
                }
                else if (encryptionProtocols.Equals(sha1))
                {
                    reason.ReasonId = ReasonId.SNMPv3Credentials_DoNotMatchMD5; // Reason: SNMP V3 credentials auth and priv passwords do not match and theppcm password matches with weak encryption (MD5)

                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
                }
                else
                {
                    string msg = "V3 encryption algorithm: " + encryptionProtocols + "  is invalid for this password result " + deviceValueResult;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new LocksmithException(msg);
                }
            }
            else if (deviceValueResult.Equals(PasswordResultType.SET_NoMatch_SHA1AES.ToString()))
            {
                // Under "md5des", a policy that turns FIPS 140 off gets the generic do-not-match
                // reason instead of the SHA1/AES-specific one.
                if (encryptionProtocols.Equals(md5))
                {
                    reason.ReasonId = policyDisablingFips140() ? ReasonId.SNMPv3Credentials_DoNotMatch : ReasonId.SNMPv3Credentials_BothDoNotMatchSHA1AES; // Reason: SNMP V3 credentials auth and priv passwords do not match and theppcm password matches with strong/weak encryption (SHA1AES)

                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
                }
                else
                {
                    string msg = "V3 encryption algorithm: " + encryptionProtocols + "  is invalid for this password result " + deviceValueResult;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new LocksmithException(msg);
                }
            }
            else if (deviceValueResult.Equals(PasswordResultType.SET_UnknownMatch.ToString()))
            {
                // The unknown, not-set and password-set outcomes fail whatever encryptionProtocols
                // holds.
                reason.ReasonId = ReasonId.Password_UnknownUsed;

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            else if (deviceValueResult.Equals(PasswordResultType.NOT_SET.ToString()))
            {
                reason.ReasonId = ReasonId.SNMPv3Credentials_AuthenticationandPrivacyPasswordsNotConfigured; // Reason: Password SNMP V3 credentials auth and priv passwords not configured

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }
            else if (deviceValueResult.Equals(PasswordResultType.PASSWORD_SET.ToString()))
            {
                reason.ReasonId = ReasonId.Password_PasswordMatchError;

                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }

            else if (deviceValueResult.Equals(PasswordResultType.NOT_SET_MD5DES.ToString()))
            {
                // This is handled like the MD5/DES no-match case: "best" gets the MD5STANDARD
                // reason, which leads to MD5/DES remediation parameters, and "sha1aes" gets the
                // MD5DES reason.
                if (encryptionProtocols.Equals(best))
                {
                    reason.ReasonId = ReasonId.SNMPv3Credentials_DoNotMatchNotConfiguredMD5STANDARD;

                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
                }
                else if (encryptionProtocols.Equals(sha1))
                {
                    reason.ReasonId = ReasonId.SNMPv3Credentials_DoNotMatchNotConfiguredMD5DES; // Reason: SNMP V3 credentials theppcm password matched with weak encryption (MD5DES)

                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
                }
                else
                {
                    string msg = "V3 encryption algorithm: " + encryptionProtocols + "  is invalid for this password result " + deviceValueResult;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new LocksmithException(msg);
                }
            }
            else if (deviceValueResult.Equals(PasswordResultType.NOT_SET_SHA1AES.ToString()))
            {
                // When the policy turns FIPS 140 off, the generic not-configured reason replaces
                // the SHA1/AES-specific one.
                if (encryptionProtocols.Equals(md5))
                {
                    reason.ReasonId = policyDisablingFips140() ? ReasonId.SNMPv3Credentials_AuthenticationandPrivacyPasswordsNotConfigured : ReasonId.SNMPv3Credentials_DoNotMatchNotConfiguredSHA1AES; // Reason: SNMP V3 credentials auth and priv passwords do not match and theppcm password matches with strong/weak encryption (SHA1AES)

                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
                }
                else
                {
                    string msg = "V3 encryption algorithm: " + encryptionProtocols + "  is invalid for this password result " + deviceValueResult;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new LocksmithException(msg);
                }
            }

            // This runs after every non-throwing branch, so each call contributes exactly one
            // Reason.
            result.Reasons.Add(reason);
        }

        private void SetReasonValues(Reason reason)
        {
            LabelValue lv = new LabelValue(ValueContentsType.String, ValueTypeType.PolicyResource);

            reason.ReasonValues.Add(ReasonValueName.Policy, new ReasonValue(lv));

            reason.ReasonValues.Add(ReasonValueName.Device, new ReasonValue(lv));
        }

        /// <summary>
        /// Returns true only when the PLFips140 label is included, valid and its value reads false,
        /// meaning the policy explicitly turns FIPS 140 off. An excluded or invalid label counts as
        /// not disabling it. The label is looked up again on each call.
        /// </summary>
        private bool policyDisablingFips140()
        {
            PolicyLabel fips140PL = policy.GetPolicyLabelInstance(new ItemId("PLFips140"));

            bool result = fips140PL.IsIncluded && fips140PL.IsValid && !fips140PL.Value.ValueAsBool();
            return result;
        }

        /// <summary>
        /// Starts from the device item's own remediation parameters. For the two MD5STANDARD
        /// reasons it overwrites authProtocol with MD5 and privacyProtocol with DES; any other
        /// reason leaves the dictionary as it was returned.
        /// </summary>
        private Dictionary<string, string> GetRemediationParameters(DeviceItem deviceItem, ReasonId reasonId)
        {
            Dictionary<string, string> remediationParameters = deviceItem.GetParametersForRemediation();

            if (reasonId == ReasonId.SNMPv3Credentials_DoNotMatchMD5STANDARD ||
                reasonId == ReasonId.SNMPv3Credentials_DoNotMatchNotConfiguredMD5STANDARD)
            {
                remediationParameters["authProtocol"] = LSSnmpV3AuthenticationProtocolType.MD5.ToString();
                remediationParameters["privacyProtocol"] = LSSnmpV3PrivacyProtocolType.DES.ToString();
            }

            return remediationParameters;

        }
    }
}

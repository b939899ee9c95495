/*
 * Validates X509 certificates with the platform's Verify. For each certificate that fails, it
 * rebuilds the chain with online revocation checks and turns every reported chain problem into a
 * failure reason. AssessValue takes the certificates from the device value, while subclasses call
 * ValidateCertificate with their own list. All reasons go into the one result passed in, so they
 * accumulate across certificates in list order.
 */
namespace AssessmentRemediation
{
    using Common;
    using DataObjects;
    using PolicyFramework;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    internal class PolicyItemCertValidation : PolicyItem
    {
        public PolicyItemCertValidation(ItemId id, Policy policy) : base(id, policy)
        {
        }

        /// <summary>
        /// The device value is parsed as certificates; this class reads nothing from the policy
        /// label here except severity on failure.
        /// </summary>
        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
            List<X509Certificate2> certs = deviceValue.Value.ValueAsCert();
            ValidateCertificate(certs, policyLabel, result);
        }

        /// <summary>
        /// An empty list adds no reasons and leaves the result untouched. Each passing certificate
        /// adds exactly one pass reason, and each failing one adds one reason per chain problem.
        /// </summary>
        protected void ValidateCertificate(List<X509Certificate2> certs, PolicyLabel policyLabel, PolicyItemAssessmentResult result)
        {
            foreach (X509Certificate2 cert in certs)
            {
                // Verify validates the chain under the default system policy but returns only a
                // bool. The chain is rebuilt below just to learn which checks failed.
                if (cert.Verify())
                {
                    LocksmithLog.ServiceLogger.Info("cert.Verify passed");

                    Reason reason = new Reason();
                    reason.PolicyItemId = Identity;
                    
                    SetPassStatus(result, reason);
                    result.Reasons.Add(reason);
                }
                else
                {
                    LocksmithLog.ServiceLogger.Info("cert.Verify failed");

                    // Any single failing certificate marks the shared result Fail with the label's
                    // severity, whatever other certificates in the list do.
                    result.Status = RecommendationAssessmentStatus.Fail;
                    result.Severity = policyLabel.Severity;

                    X509Chain chain = new X509Chain();
                    // Revocation is checked online for every certificate in the chain. Reasons can
                    // therefore include Revoked, RevocationStatusUnknown or OfflineRevocation when
                    // revocation data can't be reached.
                    chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;

                    try
                    {
                        // The bool from Build is not used; the problems are read from ChainStatus
                        // instead, which is empty when this build finds none.
                        chain.Build(cert);
                        X509ChainStatus[] chainStatuses = chain.ChainStatus;

                        foreach (X509ChainStatus chainStatus in chainStatuses)
                        {
                            // Each status entry is handled separately, so one certificate can add
                            // several failure reasons, one per problem.
                            if (X509ChainStatusFlags.NoError != chainStatus.Status)
                            {
                                Reason reason = new Reason();
                                reason.AssessmentStatus = ReasonStatus.Fail;
                                reason.PolicyItemId = Identity;
                                // Statuses without a matching case still add a Fail reason, but
                                // with ReasonId not set by this method.
                                SetFailedValidityReasonId(chainStatus.Status, reason);
                                result.Reasons.Add(reason);
                            }
                        }
                    }
                    catch (CryptographicException e)
                    {
                        // The catch sits inside the loop, so an error stops only this
                        // certificate's status processing and the next certificate is still
                        // checked.
                        LocksmithLog.ServiceLogger.Error($"PolicyItemCaCertValidation.Assess - Error: {e.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Matches the flag value exactly, so a status value combining several flags matches no
        /// case.
        /// </summary>
        private void SetFailedValidityReasonId(X509ChainStatusFlags chainStatus, Reason reason)
        {
            switch (chainStatus)
            {
                case X509ChainStatusFlags.CtlNotSignatureValid:
                    reason.ReasonId = ReasonId.CaCertCtlNotSignatureValid;
                    break;
                case X509ChainStatusFlags.CtlNotTimeValid:
                    reason.ReasonId = ReasonId.CaCertCtlNotTimeValid;
                    break;
                case X509ChainStatusFlags.CtlNotValidForUsage:
                    reason.ReasonId = ReasonId.CaCertCtlNotValidForUsage;
                    break;
                case X509ChainStatusFlags.Cyclic:
                    reason.ReasonId = ReasonId.CaCertCyclic;
                    break;
                case X509ChainStatusFlags.HasExcludedNameConstraint:
                    reason.ReasonId = ReasonId.CaCertHasExcludedNameConstraint;
                    break;
                case X509ChainStatusFlags.HasNotDefinedNameConstraint:
                    reason.ReasonId = ReasonId.CaCertHasNotDefinedNameConstraint;
                    break;
                case X509ChainStatusFlags.HasNotPermittedNameConstraint:
                    reason.ReasonId = ReasonId.CaCertHasNotPermittedNameConstraint;
                    break;
                case X509ChainStatusFlags.HasNotSupportedNameConstraint:
                    reason.ReasonId = ReasonId.CaCertHasNotSupportedNameConstraint;
                    break;
                case X509ChainStatusFlags.InvalidBasicConstraints:
                    reason.ReasonId = ReasonId.CaCertInvalidBasicConstraints;
                    break;
                case X509ChainStatusFlags.InvalidExtension:
                    reason.ReasonId = ReasonId.CaCertInvalidExtension;
                    break;
                case X509ChainStatusFlags.InvalidNameConstraints:
                    reason.ReasonId = ReasonId.CaCertInvalidNameConstraints;
                    break;
                case X509ChainStatusFlags.InvalidPolicyConstraints:
                    reason.ReasonId = ReasonId.CaCertInvalidPolicyConstraints;
                    break;
                case X509ChainStatusFlags.NoIssuanceChainPolicy:
                    reason.ReasonId = ReasonId.CaCertNoIssuanceChainPolicy;
                    break;
                case X509ChainStatusFlags.NotSignatureValid:
                    reason.ReasonId = ReasonId.CaCertNotSignatureValid;
                    break;
                case X509ChainStatusFlags.NotTimeNested:
                    reason.ReasonId = ReasonId.CaCertNotTimeNested;
                    break;
                case X509ChainStatusFlags.NotTimeValid:
                    reason.ReasonId = ReasonId.CaCertNotTimeValid;
                    break;
                case X509ChainStatusFlags.NotValidForUsage:
                    reason.ReasonId = ReasonId.CaCertNotValidForUsage;
                    break;
                case X509ChainStatusFlags.OfflineRevocation:
                    reason.ReasonId = ReasonId.CaCertOfflineRevocation;
                    break;
                case X509ChainStatusFlags.PartialChain:
                    reason.ReasonId = ReasonId.CaCertPartialChain;
                    break;
                case X509ChainStatusFlags.RevocationStatusUnknown:
                    reason.ReasonId = ReasonId.CaCertRevocationStatusUnknown;
                    break;
                case X509ChainStatusFlags.Revoked:
                    reason.ReasonId = ReasonId.CaCertRevoked;
                    break;
                case X509ChainStatusFlags.UntrustedRoot:
                    reason.ReasonId = ReasonId.CaCertUntrustedRoot;
                    break;
            }
        }
    }
}

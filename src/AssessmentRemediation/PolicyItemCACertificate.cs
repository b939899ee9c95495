/*
 * Compares the device's installed CA certificates, identified by lowercase thumbprints, with the
 * certificates listed in the policy. Assess gives each assessment device item a fresh result and
 * reads the CertDeviceCASupport response entry. For the PLCertReplaceFlag item it reports device
 * certificates absent from the trusted policy set, meaning ones to delete. For any other item it
 * reports policy certificates missing from the device. In Single mode, a device without
 * thumbprints can also pass by matching public key, serial number and expiry date. A FailRemediate
 * reason may add a remediation action, and each item's result is folded into the returned result.
 */
namespace AssessmentRemediation
{
    using Common;
    using DataObjects;
    using LocksmithBusinessLogic.Localization;
    using Microsoft.Practices.Unity;
    using McoCommonLib.MCObjectModel;
    using McoTranslation.Message;
    using PolicyFramework;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    internal class PolicyItemCACertificate : PolicyItem
    {
        public PolicyItemCACertificate(ItemId id, Policy policy) : base(id, policy)
        {

        }

        internal override PolicyItemAssessmentResult Assess(McoDatResponse response, DataObjects.Device device, bool allowRemediation)
        {
            PolicyLabel policyLabel = policy.GetPolicyLabelInstance(Identity);

            PolicyItemAssessmentResult assessResult = new PolicyItemAssessmentResult();
            assessResult.Severity = policyLabel.Severity;

            // Replaced for every assessment item; this first instance is never used.
            PolicyItemAssessmentResult result = new PolicyItemAssessmentResult();
            foreach (DeviceItem deviceItem in DeviceItems)
            {
                if (deviceItem.IsAssessmentItem)
                {
                    result = new PolicyItemAssessmentResult();
                    DeviceValue deviceValue = deviceItem.GetDeviceValue(response);

                    if (deviceValue.ValueStatus == ValueStatus.Valid)
                    {
                        // Single() throws unless exactly one CertDeviceCASupport entry exists, so
                        // that entry must be present whenever the device value is valid.
                        var cacert = response.DeviceResponse.McoResponses.Where(mco => mco.Key.Name.Equals("CertDeviceCASupport")).Single();
                        if (this.Identity.Name == "PLCertReplaceFlag")
                        {
                            // First() throws if no label has the CA certificate id. Trusted
                            // certificates come from that label, while this item's label only
                            // supplies the boolean deciding whether extra device certificates
                            // fail.
                            PolicyLabel caTrustedPolicyCertificates = policy.PolicyLabels.First(label => label.Name == caCertificatePolicyItemId);
                            Boolean deleteExistingCerts = policyLabel.Value.ValueAsBool();
                            AssessValueToDelete(caTrustedPolicyCertificates, deviceValue, result, cacert.Key.Value.ToString(), deleteExistingCerts);
                        }
                        else
                        {
                            // An empty CA support value is treated as Single, which selects the
                            // single-certificate comparisons in AssessCACertValue.
                            string cacertValue = string.IsNullOrEmpty(cacert.Key.Value.ToString()) ? "Single" : cacert.Key.Value.ToString();
                            AssessCACertValue(policyLabel, deviceValue, result, cacertValue, response);
                        }
                    }
                    else
                    {
                        ProcessDeviceValueFailureResult(deviceValue, policyLabel, result);
                    }

                    // Reasons[0] is this device item's reason, as the result is recreated for each
                    // device item.
                    if (ReasonStatus.FailRemediate == result.Reasons[0].AssessmentStatus)
                    {
                        if (allowRemediation && RemediationType.Enforced == policyLabel.Remediation)
                        {
                            AddRecommendationActionToAssessResult(deviceItem, policyLabel.Value, deviceValue, assessResult);
                        }
                    }

                    UpdateAssessStatus(assessResult, result);
                }
            }

            return assessResult;
        }

        /// <summary>
        /// Left empty: Assess calls AssessCACertValue or AssessValueToDelete directly instead.
        /// </summary>
        internal override void AssessValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result)
        {
        }

        internal void AssessCACertValue(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result, string certCASupport, McoDatResponse response)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;

            List<X509Certificate2> policyCerts = policyLabel.Value.ValueAsCert();
            // Both sides are lowercased so thumbprint comparison ignores case. Policy duplicates
            // are removed so each certificate is reported once.
            List<string> deviceThumbprints = deviceValue.Value.ValueList.Select(thumbprint => thumbprint.ToLower()).ToList();
            List<string> policyThumbprints = policyCerts.Select(x => x.Thumbprint.ToLower()).Distinct().ToList();

            // Passes when every policy thumbprint is on the device, e.g. policy [a,b] and device
            // [b,a,c]. In Single mode it also passes when only the first entries agree, e.g.
            // policy [a,b] and device [a]. An empty policy list passes through All, so
            // policyThumbprints[0] below is never read on an empty list.
            if (policyThumbprints.All(z => deviceThumbprints.Contains(z)) || (certCASupport == "Single" && deviceThumbprints.Count > 0 && policyThumbprints[0] == deviceThumbprints[0]))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                List<string> opMissingCertList = new List<string>();
                if (certCASupport != "Single" && deviceThumbprints.Count == 0)
                {
                    opMissingCertList = policyThumbprints;
                }
                else if (certCASupport != "Single" && deviceThumbprints.Count > 0)
                {
                    // Reports only the absent ones; policy [a,b,c] and device [b] gives [a,c].
                    opMissingCertList = policyThumbprints.Except(deviceThumbprints).ToList();
                }
                else if ((certCASupport == "Single" && deviceThumbprints.Count == 0 && string.IsNullOrEmpty(response.DeviceResponse.McoResponses.Where(mco => mco.Key.Name.Equals("CertCAPublicKey")).Single().Key.Value.ToString()))
                            || (certCASupport == "Single" && deviceThumbprints.Count > 0))
                {
                    // In Single mode with a differing device thumbprint, or with none and an empty
                    // CertCAPublicKey entry, only the first policy certificate is reported.
                    opMissingCertList.Add(policyThumbprints[0]);
                }
                else
                {
                    // This branch is reached only in Single mode with no device thumbprints and a
                    // non-empty public key. Raw key bytes become lowercase colon-separated hex,
                    // e.g. bytes 0A FF become "0a:ff", to match the device's text form.
                    string mPubKey = BitConverter.ToString(policyCerts[0].PublicKey.EncodedKeyValue.RawData).Replace('-', ':').ToLower();
                    string mSerialNo = policyCerts[0].SerialNumber.ToLower();
                    string mExpDate = policyCerts[0].GetExpirationDateString();

                    var devPubKey = response.DeviceResponse.McoResponses.Where(mco => mco.Key.Name.Equals("CertCAPublicKey")).Single();
                    string dPubKey = devPubKey.Key.Value.ToString().ToLower();

                    var serialNo = response.DeviceResponse.McoResponses.Where(mco => mco.Key.Name.Equals("CertCASerialNumber")).Single();
                    // The device serial is given with colons, e.g. "0a:1b", and is joined to
                    // "0a1b" to compare with the certificate's hex SerialNumber.
                    string[] pdSerialNo = serialNo.Key.Value.ToString().ToLower().Split(':');
					string dSerialNo = string.Join("", pdSerialNo);

					var expirationDate = response.DeviceResponse.McoResponses.Where(mco => mco.Key.Name.Equals("CertCAExpiryDate")).Single();
                    string dExpDate = expirationDate.Key.Value.ToString().ToLower();

					//Convert String to DateTime for Cert Expiry Date Compare
					DateTime formatedMExpDate;
					DateTime.TryParse(mExpDate, out formatedMExpDate);
					DateTime formatedDExpDate;
					// Trim strips any run of the letters u, t and c from both ends, removing a
					// "utc" suffix. A failed TryParse leaves DateTime.MinValue.
					DateTime.TryParse(dExpDate.Trim(new char[] { 'u', 't', 'c' }), out formatedDExpDate);

                    // Serial and key use Contains, so the device strings may be substrings of the
                    // policy strings. Dates are compared by calendar day only.
                    if (((mSerialNo.Contains(dSerialNo)) && (DateTime.Compare(formatedMExpDate.Date, formatedDExpDate.Date) == 0) && (mPubKey.Contains(dPubKey))))
                    {
                        SetPassStatus(result, reason);
                    }
                    else
                    {
                        opMissingCertList.Add(policyThumbprints[0]);
                    }
                }

                // When the key, serial and date check passed, the list stays empty and the reason
                // keeps its pass status.
                if (opMissingCertList.Count > 0)
                {
                    reason.ReasonId = ReasonId.StringValueFail;
                    // Source lists the thumbprints to install, while Device keeps the device's
                    // full reported value.
                    LabelValue addCertValue = new LabelValue(opMissingCertList, ValueContentsType.MixedList, ValueTypeType.CaCert);
                    reason.ReasonValues.Add(ReasonValueName.Source, new DataObjects.ReasonValue(addCertValue));
                    reason.ReasonValues.Add(ReasonValueName.Device, new DataObjects.ReasonValue(deviceValue.Value));
                    DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
                }
            }

            result.Reasons.Add(reason);
        }

        /// <summary>
        /// Pass conditions: every device thumbprint is trusted, or deletion is turned off, or
        /// Single mode with no device certificates. For example, policy [a], device [a,x,y] and the
        /// flag on fail with extras [x,y].
        /// </summary>
        internal void AssessValueToDelete(PolicyLabel policyLabel, DeviceValue deviceValue, PolicyItemAssessmentResult result, string certCASupport, Boolean deleteExistingCerts)
        {
            Reason reason = new Reason();
            reason.PolicyItemId = Identity;

            List<X509Certificate2> policyCerts = policyLabel.Value.ValueAsCert();
            List<string> deviceThumbprints = deviceValue.Value.ValueList.Select(thumbprint => thumbprint.ToLower()).ToList();
            List<string> policyThumbprints = policyCerts.Select(x => x.Thumbprint.ToLower()).Distinct().ToList();

            if (deviceThumbprints.All(z => policyThumbprints.Contains(z)) || !deleteExistingCerts || (certCASupport == "Single" && deviceThumbprints.Count == 0))
            {
                SetPassStatus(result, reason);
            }
            else
            {
                List<string> opMissingCertList = deviceThumbprints.Except(policyThumbprints).ToList();
                // One placeholder text per extra certificate keeps the Source list the same length
                // as the Device list, entry for entry.
                List<string> missingCertList = Enumerable.Repeat(ResourcesStrings.CertificateNotAvailableReasonDisplayText, opMissingCertList.Count).ToList();

                reason.ReasonId = ReasonId.StringValueFail;
                LabelValue addCertValue = new LabelValue(opMissingCertList, ValueContentsType.MixedList, ValueTypeType.CaCert);
                LabelValue addMissingThumbprint = new LabelValue(missingCertList, ValueContentsType.MixedList, ValueTypeType.CaCert);
                reason.ReasonValues.Add(ReasonValueName.Source, new DataObjects.ReasonValue(addMissingThumbprint));
                reason.ReasonValues.Add(ReasonValueName.Device, new DataObjects.ReasonValue(addCertValue));
                DetermineFailAssessmentStatus(policyLabel.Remediation, policyLabel.Name, result, reason);
            }

            result.Reasons.Add(reason);
        }
    }
}

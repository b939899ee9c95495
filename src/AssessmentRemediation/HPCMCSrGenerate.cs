/*
 * Builds a PKCS#10 certificate signing request through the Windows CertEnroll COM interop. It
 * creates a new exportable key pair in the current user's context using one named provider, then
 * sets the subject, the enhanced key usage (code signing and time-stamp signing), the key usage,
 * the hash algorithm and optional subject alternative names. It returns the base64 request text,
 * together with the enrollment object that produced it. GetSubjectAlternateNames turns a
 * '|'-separated string into alternative-name entries and uses IsAnIPAddress to pick each entry's
 * type.
 */
using Common;
using System;
using System.Linq;
using NETcertenroll;
using System.Net;
using static Common.LocksmithLog;
namespace AssessmentRemediation
{
    class HPCMCSrGenerate
    {
        #region -Private Constants-
        /// <summary>
        /// Provider name that objCsp is initialized from; it is the only entry in the provider list
        /// given to the private key, so key creation is limited to this provider.
        /// </summary>
        private const string CRYPTOGRAHIC_SERVICE_PROVIDER = "Microsoft Enhanced Cryptographic Provider v1.0";
        #endregion
        #region Internal Methods
        /// <summary>
        /// Returns true on success and reports every failure by throwing, never by returning false.
        /// keyLength is in bits, subjectName is an X.500 name string, subjectAlternativeNames is
        /// '|'-separated, and hashAlgorithmName is resolved by name.
        /// </summary>
        internal static bool GenerateCSr(string subjectName, string subjectAlternativeNames, string hashAlgorithmName, int keyLength, out string certRequest, out CX509Enrollment objEnroll)
        {
            try
            {
                ServiceLogger.Debug("GenerateCsr: Init");
                CX509CertificateRequestPkcs10 objPkcs10 = new CX509CertificateRequestPkcs10Class();

                CX509PrivateKey objPrivateKey = new CX509PrivateKeyClass();
                CCspInformation objCsp = new CCspInformationClass();
                CCspInformations objCsps = new CCspInformationsClass();
                objEnroll = new CX509Enrollment();
                objCsp.InitializeFromName(CRYPTOGRAHIC_SERVICE_PROVIDER);
                objCsps.Add(objCsp);
                objPrivateKey.Length = keyLength;


                // Key exchange spec, paired with the key encipherment usage bit added to the
                // request below.
                objPrivateKey.KeySpec = X509KeySpec.XCN_AT_KEYEXCHANGE;
                objPrivateKey.ExportPolicy = X509PrivateKeyExportFlags.XCN_NCRYPT_ALLOW_EXPORT_FLAG;
                objPrivateKey.KeyUsage = X509PrivateKeyUsageFlags.XCN_NCRYPT_ALLOW_ALL_USAGES;
                // The key goes to the current user's store, matching the ContextUser context used
                // when the request is initialized from this key.
                objPrivateKey.MachineContext = false;
                objPrivateKey.CspInformations = objCsps;
                try
                {
                    // Create generates the key pair, so a key length the provider does not support
                    // surfaces here as a COMException.
                    objPrivateKey.Create();
                }
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    // This one error code is treated as a bad keyLength and rewrapped as
                    // ArgumentOutOfRangeException, with the COM exception kept as the inner
                    // exception.
                    if (comException.ErrorCode == -2146893815)
                    {
                        ServiceLogger.Error("GenerateCSr: ArgumentOutOfRangeException for keyLength\n" + comException.ToString());
                        throw new System.ArgumentOutOfRangeException("Specified argument was out of the range of valid values.\nParameter name: keyLength.", comException);

                    }
                    else
                    {
                        ServiceLogger.Error("GenerateCSr: objPrivateKey.Create: Unknown COMException\n" + comException.ToString());
                        // Any other COM error is rethrown unchanged and is logged a second time by
                        // the outer catch.
                        throw;
                    }

                }

                // Binds the request to the key just created; no template is passed.
                objPkcs10.InitializeFromPrivateKey(X509CertificateEnrollmentContext.ContextUser, objPrivateKey, null);

                CX500DistinguishedName objDN = new CX500DistinguishedNameClass();
                // Parses subjectName; a malformed name throws here and reaches the outer catch.
                objDN.Encode(subjectName, X500NameFlags.XCN_CERT_NAME_STR_NONE);
                objPkcs10.Subject = objDN;
                CObjectIdClass oidCodeSigningOID = new CObjectIdClass();
                CObjectIdClass oidTimeStampingOID = new CObjectIdClass();
                oidCodeSigningOID.InitializeFromName(CERTENROLL_OBJECTID.XCN_OID_KP_CODE_SIGNING);
                oidTimeStampingOID.InitializeFromName(CERTENROLL_OBJECTID.XCN_OID_KP_TIME_STAMP_SIGNING);

                // The enhanced key usage list holds exactly two purposes: code signing and
                // time-stamp signing.
                CObjectIds objOIDs = new CObjectIdsClass();
                objOIDs.Add(oidCodeSigningOID);
                objOIDs.Add(oidTimeStampingOID);

                CX509ExtensionEnhancedKeyUsage objExtension = new CX509ExtensionEnhancedKeyUsageClass();
                objExtension.InitializeEncode(objOIDs);
                objPkcs10.X509Extensions.Add((CX509Extension)objExtension);

                CX509ExtensionKeyUsage keyUsage = new CX509ExtensionKeyUsageClass();
                // Key usage bits are ORed together, so the request asks for both digital signature
                // and key encipherment.
                keyUsage.InitializeEncode(X509KeyUsageFlags.XCN_CERT_DIGITAL_SIGNATURE_KEY_USAGE | X509KeyUsageFlags.XCN_CERT_KEY_ENCIPHERMENT_KEY_USAGE);

                objPkcs10.X509Extensions.Add((CX509Extension)keyUsage);

                CObjectId objHashAlgo = new CObjectIdClass();

                // The name is looked up in the hash-algorithm OID group; a name that is not known
                // there fails inside the interop call.
                objHashAlgo.InitializeFromAlgorithmName(ObjectIdGroupId.XCN_CRYPT_HASH_ALG_OID_GROUP_ID,
                                            ObjectIdPublicKeyFlags.XCN_CRYPT_OID_INFO_PUBKEY_ANY,
                                            AlgorithmFlags.AlgorithmFlagsNone, hashAlgorithmName);
                objPkcs10.HashAlgorithm = objHashAlgo;

                // Null when no alternative names were passed, and then the extension is left out
                // of the request.
                CX509ExtensionAlternativeNames subjectAltNames = GetSubjectAlternateNames(subjectAlternativeNames);
                if (subjectAltNames != null)
                {
                    objPkcs10.X509Extensions.Add((CX509Extension)subjectAltNames);
                }


                // The subject, the extensions and the hash algorithm are all set on objPkcs10
                // before the enrollment object is initialized from it.
                objEnroll.InitializeFromRequest(objPkcs10);

                // CreateRequest produces the encoded request as base64 text.
                certRequest = objEnroll.CreateRequest(EncodingType.XCN_CRYPT_STRING_BASE64);
                ServiceLogger.Debug("GenerateCsr: Exit");

                return true;

            }
            catch (Exception ex)
            {
                // Every failure, including the rewrapped key-length error, is logged with this
                // fixed message and then rethrown.
                ServiceLogger.Error("GenerateCSr: Exception while getting certificate from OpenTrust");
                throw ex;
            }

        }

        private static CX509ExtensionAlternativeNames GetSubjectAlternateNames(string subjectAlternateNames)
        {
            if (string.IsNullOrEmpty(subjectAlternateNames))
            {
                return null;
            }

            CAlternativeNames subjectAltNames = new CAlternativeNamesClass();

            string[] names = subjectAlternateNames.Split('|');

            foreach (string name in names)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    CAlternativeName subjectAltName = new CAlternativeNameClass();

                    // The '@' test runs first, so a piece containing '@' is never tested as an IP
                    // address.
                    if (name.Contains("@"))
                    {
                        subjectAltName = new CAlternativeNameClass();
                        subjectAltName.InitializeFromString(AlternativeNameType.XCN_CERT_ALT_NAME_USER_PRINCIPLE_NAME, name);
                        subjectAltNames.Add(subjectAltName);
                    }

                    else if (IsAnIPAddress(name))
                    {
                        IPAddress address = IPAddress.Parse(name);

                        subjectAltName = new CAlternativeNameClass();
                        // The address is stored as its raw bytes in base64: 4 bytes for IPv4 and
                        // 16 for IPv6.
                        subjectAltName.InitializeFromRawData(AlternativeNameType.XCN_CERT_ALT_NAME_IP_ADDRESS, EncodingType.XCN_CRYPT_STRING_BASE64, Convert.ToBase64String(address.GetAddressBytes()));
                        subjectAltNames.Add(subjectAltName);

                        if (!string.IsNullOrEmpty(name))
                        {
                            // The same text is also added as a DNS name entry.
                            subjectAltName = new CAlternativeNameClass();
                            subjectAltName.InitializeFromString(AlternativeNameType.XCN_CERT_ALT_NAME_DNS_NAME, name);
                            subjectAltNames.Add(subjectAltName);
                        }
                    }
                    else
                    {
                        subjectAltName = new CAlternativeNameClass();
                        subjectAltName.InitializeFromString(AlternativeNameType.XCN_CERT_ALT_NAME_DNS_NAME, name);
                        subjectAltNames.Add(subjectAltName);
                    }
                }
            }
            CX509ExtensionAlternativeNames altNames = new CX509ExtensionAlternativeNames();
            // Input made only of separators, such as "||", reaches here with no names added, so
            // encoding is skipped.
            if (subjectAltNames.Count > 0)
            {
                altNames.InitializeEncode(subjectAltNames);
            }

            return (altNames);
        }

        private static bool IsAnIPAddress(string inputValue)
        {
            IPAddress testInput;
            return IPAddress.TryParse(inputValue, out testInput);
        }
        #endregion
    }
}

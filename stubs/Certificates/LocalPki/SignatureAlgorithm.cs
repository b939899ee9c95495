// Part of the stand-in for the certificate services (certificate-management service, CA manager,
// Windows certificate-enrolment COM library): the RSA signature algorithms the local PKI knows.
using System;

namespace LocalPki
{
    /// <summary>
    /// One hash with RSA PKCS#1 v1.5: its name (as policies and the enrolment library spell it),
    /// the hash OID and the signature OID.
    /// </summary>
    internal sealed class SignatureAlgorithm
    {
        private static readonly SignatureAlgorithm[] known =
        {
            new SignatureAlgorithm("SHA1", "1.3.14.3.2.26", "1.2.840.113549.1.1.5"),
            new SignatureAlgorithm("SHA256", "2.16.840.1.101.3.4.2.1", "1.2.840.113549.1.1.11"),
            new SignatureAlgorithm("SHA384", "2.16.840.1.101.3.4.2.2", "1.2.840.113549.1.1.12"),
            new SignatureAlgorithm("SHA512", "2.16.840.1.101.3.4.2.3", "1.2.840.113549.1.1.13"),
            new SignatureAlgorithm("MD5", "1.2.840.113549.2.5", "1.2.840.113549.1.1.4"),
        };

        public static readonly SignatureAlgorithm Sha256 = known[1];

        private SignatureAlgorithm(string name, string hashOid, string signatureOid)
        {
            this.Name = name;
            this.HashOid = hashOid;
            this.SignatureOid = signatureOid;
        }

        /// <summary>
        /// The hash name as System.Security.Cryptography knows it (SignData/VerifyData).
        /// </summary>
        public string Name { get; private set; }

        public string HashOid { get; private set; }

        public string SignatureOid { get; private set; }

        /// <summary>
        /// By name, ignoring case and a dash ("sha-256"); null when unknown.
        /// </summary>
        public static SignatureAlgorithm FromName(string name)
        {
            string wanted = (name ?? string.Empty).Replace("-", string.Empty).Trim();
            foreach (SignatureAlgorithm algorithm in known)
            {
                if (string.Equals(algorithm.Name, wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return algorithm;
                }
            }
            return null;
        }

        public static SignatureAlgorithm FromHashOid(string oid)
        {
            foreach (SignatureAlgorithm algorithm in known)
            {
                if (algorithm.HashOid == oid)
                {
                    return algorithm;
                }
            }
            return null;
        }

        public static SignatureAlgorithm FromSignatureOid(string oid)
        {
            foreach (SignatureAlgorithm algorithm in known)
            {
                if (algorithm.SignatureOid == oid)
                {
                    return algorithm;
                }
            }
            return null;
        }
    }
}

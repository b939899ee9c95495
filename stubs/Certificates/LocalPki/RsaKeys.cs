// Part of the stand-in for the certificate services (certificate-management service, CA manager,
// Windows certificate-enrolment COM library): RSA keys and their SubjectPublicKeyInfo encoding.
using System;
using System.Security.Cryptography;

namespace LocalPki
{
    internal static class RsaKeys
    {
        public const string RsaEncryptionOid = "1.2.840.113549.1.1.1";

        /// <summary>
        /// A new key pair. A length the provider does not support throws CryptographicException.
        /// </summary>
        public static RSACryptoServiceProvider Create(int keyLength)
        {
            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            if (!IsLegalLength(key, keyLength))
            {
                key.Dispose();
                throw new CryptographicException(string.Format("Key length {0} is not supported by the RSA provider", keyLength));
            }
            key.Dispose();

            key = new RSACryptoServiceProvider(keyLength);
            key.PersistKeyInCsp = false;
            return key;
        }

        public static bool IsLegalLength(RSA key, int keyLength)
        {
            foreach (KeySizes sizes in key.LegalKeySizes)
            {
                if (keyLength >= sizes.MinSize && keyLength <= sizes.MaxSize &&
                    (sizes.SkipSize == 0 ? keyLength == sizes.MinSize : (keyLength - sizes.MinSize) % sizes.SkipSize == 0))
                {
                    return true;
                }
            }
            return false;
        }

        public static byte[] SubjectPublicKeyInfo(RSA key)
        {
            RSAParameters parameters = key.ExportParameters(false);
            byte[] publicKey = Der.Sequence(Der.UnsignedInteger(parameters.Modulus), Der.UnsignedInteger(parameters.Exponent));
            return Der.Sequence(Der.AlgorithmIdentifier(RsaEncryptionOid), Der.BitString(publicKey, 0));
        }

        /// <summary>
        /// The public key of an encoded SubjectPublicKeyInfo; only RSA keys are accepted.
        /// </summary>
        public static RSACryptoServiceProvider FromSubjectPublicKeyInfo(byte[] subjectPublicKeyInfo)
        {
            DerReader info = new DerReader(subjectPublicKeyInfo).ReadSequence();
            string algorithm = info.ReadSequence().ReadObjectIdentifier();
            if (algorithm != RsaEncryptionOid)
            {
                throw new CryptographicException("Only RSA public keys are supported, not " + algorithm);
            }

            DerReader publicKey = new DerReader(info.ReadBitString()).ReadSequence();
            RSAParameters parameters = new RSAParameters();
            parameters.Modulus = publicKey.ReadUnsignedInteger();
            parameters.Exponent = publicKey.ReadUnsignedInteger();

            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            key.PersistKeyInCsp = false;
            key.ImportParameters(parameters);
            return key;
        }

        public static bool SamePublicKey(RSA first, RSA second)
        {
            RSAParameters a = first.ExportParameters(false);
            RSAParameters b = second.ExportParameters(false);
            return Convert.ToBase64String(a.Modulus) == Convert.ToBase64String(b.Modulus) &&
                   Convert.ToBase64String(a.Exponent) == Convert.ToBase64String(b.Exponent);
        }
    }
}

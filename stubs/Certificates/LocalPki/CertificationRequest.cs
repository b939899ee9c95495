// Part of the stand-in for the certificate services (certificate-management service, CA manager,
// Windows certificate-enrolment COM library): PKCS#10 certification requests (RFC 2986), built
// and read here.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace LocalPki
{
    internal sealed class CertificationRequest
    {
        private const string ExtensionRequestOid = "1.2.840.113549.1.9.14";

        private CertificationRequest()
        {
            this.Extensions = new List<byte[]>();
        }

        /// <summary>
        /// The encoded subject Name.
        /// </summary>
        public byte[] Subject { get; private set; }

        /// <summary>
        /// The encoded SubjectPublicKeyInfo.
        /// </summary>
        public byte[] SubjectPublicKeyInfo { get; private set; }

        /// <summary>
        /// The requested extensions, each an encoded Extension element.
        /// </summary>
        public List<byte[]> Extensions { get; private set; }

        /// <summary>
        /// Builds and signs a request with the key pair that it asks a certificate for.
        /// </summary>
        public static byte[] Create(byte[] subject, RSACryptoServiceProvider key, IList<byte[]> extensions, SignatureAlgorithm algorithm)
        {
            byte[] attributes;
            if (extensions.Count > 0)
            {
                attributes = Der.ContextConstructed(0, Der.Sequence(Der.ObjectIdentifier(ExtensionRequestOid), Der.Set(Der.Sequence(extensions))));
            }
            else
            {
                attributes = Der.ContextConstructed(0);
            }

            byte[] info = Der.Sequence(Der.Integer(0), subject, RsaKeys.SubjectPublicKeyInfo(key), attributes);
            byte[] signature = key.SignData(info, algorithm.Name);
            return Der.Sequence(info, Der.AlgorithmIdentifier(algorithm.SignatureOid), Der.BitString(signature, 0));
        }

        /// <summary>
        /// Reads a request given as base64 (with or without PEM armour) and checks its signature.
        /// Anything that is not a well-formed, correctly signed RSA request throws
        /// CryptographicException.
        /// </summary>
        public static CertificationRequest Decode(string base64)
        {
            byte[] der;
            try
            {
                StringBuilder text = new StringBuilder();
                foreach (string line in (base64 ?? string.Empty).Split('\n'))
                {
                    if (!line.TrimStart().StartsWith("-----"))
                    {
                        text.Append(line.Trim());
                    }
                }
                der = Convert.FromBase64String(text.ToString());
            }
            catch (FormatException e)
            {
                throw new CryptographicException("The certificate request is not base64 text", e);
            }
            if (der.Length == 0)
            {
                throw new CryptographicException("The certificate request is empty");
            }
            return Decode(der);
        }

        public static CertificationRequest Decode(byte[] der)
        {
            CertificationRequest request = new CertificationRequest();
            DerReader outer = new DerReader(der).ReadSequence();
            byte[] info = outer.ReadElement();
            string signatureOid = outer.ReadSequence().ReadObjectIdentifier();
            byte[] signature = outer.ReadBitString();

            DerReader infoReader = new DerReader(info).ReadSequence();
            infoReader.ReadUnsignedInteger();
            request.Subject = infoReader.ReadElement();
            request.SubjectPublicKeyInfo = infoReader.ReadElement();
            if (infoReader.HasData && infoReader.PeekTag() == 0xA0)
            {
                DerReader attributes = infoReader.ReadConstructed(0xA0);
                while (attributes.HasData)
                {
                    DerReader attribute = attributes.ReadSequence();
                    string type = attribute.ReadObjectIdentifier();
                    DerReader values = attribute.ReadConstructed(0x31);
                    if (type == ExtensionRequestOid && values.HasData)
                    {
                        DerReader extensions = values.ReadSequence();
                        while (extensions.HasData)
                        {
                            request.Extensions.Add(extensions.ReadElement());
                        }
                    }
                }
            }

            SignatureAlgorithm algorithm = SignatureAlgorithm.FromSignatureOid(signatureOid);
            if (algorithm == null)
            {
                throw new CryptographicException("Unsupported request signature algorithm " + signatureOid);
            }
            using (RSACryptoServiceProvider key = RsaKeys.FromSubjectPublicKeyInfo(request.SubjectPublicKeyInfo))
            {
                if (!key.VerifyData(info, algorithm.Name, signature))
                {
                    throw new CryptographicException("The signature of the certificate request does not match its public key");
                }
            }
            return request;
        }
    }
}

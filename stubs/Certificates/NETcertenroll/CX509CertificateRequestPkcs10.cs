// Stand-in for the Windows certificate-enrolment COM library: a PKCS#10 request built from a
// private key, a subject, extensions and a hash algorithm. The library's "...Class" coclasses are
// plain subclasses here.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LocalPki;

namespace NETcertenroll
{
    public class CX509CertificateRequestPkcs10
    {
        private readonly CX509Extensions extensions = new CX509Extensions();

        public CX500DistinguishedName Subject { get; set; }

        public CX509Extensions X509Extensions
        {
            get { return this.extensions; }
        }

        /// <summary>
        /// The hash the request is signed with; SHA1 when none is set, as in the library.
        /// </summary>
        public CObjectId HashAlgorithm { get; set; }

        internal CX509PrivateKey PrivateKey { get; private set; }

        /// <summary>
        /// The request is for the given key, which Create has made.
        /// </summary>
        public void InitializeFromPrivateKey(X509CertificateEnrollmentContext Context, CX509PrivateKey pPrivateKey, string strTemplate)
        {
            this.PrivateKey = pPrivateKey;
        }

        /// <summary>
        /// The signed request in DER.
        /// </summary>
        internal byte[] Encode()
        {
            if (this.PrivateKey == null || this.PrivateKey.Key == null || this.Subject == null || this.Subject.EncodedName == null)
            {
                throw new COMException("The request has no key or no subject", ComErrors.InvalidState);
            }

            List<byte[]> encoded = new List<byte[]>();
            foreach (CX509Extension extension in this.extensions.Items)
            {
                if (extension.Encoded == null)
                {
                    throw new COMException("An extension of the request was never initialized", ComErrors.InvalidState);
                }
                encoded.Add(extension.Encoded);
            }

            SignatureAlgorithm algorithm = this.HashAlgorithm != null && this.HashAlgorithm.Algorithm != null
                ? this.HashAlgorithm.Algorithm
                : SignatureAlgorithm.FromName("SHA1");
            return CertificationRequest.Create(this.Subject.EncodedName, this.PrivateKey.Key, encoded, algorithm);
        }
    }

    public class CX509CertificateRequestPkcs10Class : CX509CertificateRequestPkcs10
    {
    }
}

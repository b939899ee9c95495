// Stand-in for the Windows certificate-enrolment COM library: the enrolment object that makes the
// request text, installs the issued certificate with its private key, and exports both as a PFX.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using LocalPki;

namespace NETcertenroll
{
    public class CX509Enrollment
    {
        private CX509CertificateRequestPkcs10 request;
        private X509Certificate2 installed;

        public void InitializeFromRequest(CX509CertificateRequestPkcs10 pRequest)
        {
            this.request = pRequest;
        }

        /// <summary>
        /// The signed PKCS#10 request as base64 text with line breaks.
        /// </summary>
        public string CreateRequest(EncodingType Encoding)
        {
            if (this.request == null)
            {
                throw new COMException("The enrollment has no request", ComErrors.InvalidState);
            }
            return Convert.ToBase64String(this.request.Encode(), Base64FormattingOptions.InsertLineBreaks);
        }

        /// <summary>
        /// Takes the issued certificate (base64, a DER certificate or a PKCS#7 that holds it), joins
        /// it to the request's private key and adds it to the My store of the key's context
        /// (current user unless the key is a machine key). A response without a certificate for
        /// this request's key throws CryptographicException.
        /// </summary>
        public void InstallResponse(InstallResponseRestrictionFlags Restrictions, string strResponse, EncodingType Encoding, string strPassword)
        {
            if (this.request == null || this.request.PrivateKey == null || this.request.PrivateKey.Key == null)
            {
                throw new COMException("The enrollment has no request", ComErrors.InvalidState);
            }

            X509Certificate2Collection response = new X509Certificate2Collection();
            response.Import(Convert.FromBase64String(strResponse));

            RSACryptoServiceProvider key = this.request.PrivateKey.Key;
            X509Certificate2 issued = null;
            foreach (X509Certificate2 certificate in response)
            {
                RSA publicKey = certificate.GetRSAPublicKey();
                if (issued == null && publicKey != null && RsaKeys.SamePublicKey(publicKey, key))
                {
                    issued = certificate;
                }
            }
            if (issued == null)
            {
                throw new CryptographicException("The response holds no certificate for the key of this request");
            }

            this.installed = issued.CopyWithPrivateKey(key);

            StoreLocation location = this.request.PrivateKey.MachineContext ? StoreLocation.LocalMachine : StoreLocation.CurrentUser;
            X509Store store = new X509Store(StoreName.My, location);
            store.Open(OpenFlags.ReadWrite);
            try
            {
                store.Add(this.installed);
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// The installed certificate with its private key as a base64 PFX protected by the
        /// password. The chain is left out: Mono's X509Certificate2Collection.Export writes only
        /// one certificate of a collection, so a PFX of the certificate and its chain would lose
        /// the key.
        /// </summary>
        public string CreatePFX(string strPassword, PFXExportOptions ExportOptions, EncodingType Encoding)
        {
            if (this.installed == null)
            {
                throw new COMException("No response has been installed", ComErrors.InvalidState);
            }
            return Convert.ToBase64String(this.installed.Export(X509ContentType.Pfx, strPassword));
        }
    }
}

// Stand-in for the CA manager, the component that requests certificates from certificate
// authorities. The only CA it knows is the local test CA (LocalPki/LocalTestCa.cs), named by its
// common name; it issues at once, so no request is ever left pending. The web-service PKIs
// (certificate-profile requests) cannot be reached. Answers come through CaManagerEvent on a
// thread-pool thread.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using LocalPki;

namespace CAManager
{
    public class CaManager : ICaManager
    {
        private static readonly CaManager instance = new CaManager();

        private readonly object workLock = new object();
        private int running;

        private CaManager()
        {
        }

        public static CaManager Instance
        {
            get { return instance; }
        }

        public event EventHandler<CaManagerEventArgs> CaManagerEvent;

        public int MaxThreadCount { get; set; }

        /// <summary>
        /// The local test CA issues at once, so there is never a certificate waiting for a request
        /// number: false. An unknown CA throws CertificateAuthorityNameException.
        /// </summary>
        public bool GetPendingCert(string caName, int caRequestId, ref X509Certificate2 certificate)
        {
            FindCa(caName);
            return false;
        }

        /// <summary>
        /// As GetPendingCert.
        /// </summary>
        public bool GetPendingPFX(string caName, int caRequestId, ref X509Certificate2 certificate, ref string base64PrivateKey)
        {
            FindCa(caName);
            return false;
        }

        public void RequestCertificateCsrEnt(Guid caManagerRequestId, string caName, string csr, string templateName)
        {
            this.Run(caManagerRequestId, result =>
            {
                LocalTestCa ca = FindCa(caName);
                CheckTemplate(templateName);
                IssueFromCsr(ca, csr, result);
            });
        }

        public void RequestCertificateCsrSA(Guid caManagerRequestId, string caName, string csr)
        {
            this.Run(caManagerRequestId, result => IssueFromCsr(FindCa(caName), csr, result));
        }

        public void RequestCertificateOpenTrustDeviceCsr(Guid caManagerRequestId, string certificateProfileOid, Dictionary<string, string> parameters, string csr)
        {
            this.Run(caManagerRequestId, result => { throw NoWebServicePki(certificateProfileOid); });
        }

        public void RequestCertificateCsrSymantec(Guid caManagerRequestId, string certificateProfileOid, string raCertificate, Dictionary<string, string> parameters, string csr)
        {
            this.Run(caManagerRequestId, result => { throw NoWebServicePki(certificateProfileOid); });
        }

        public void RequestCertificateEnterprise(Guid caManagerRequestId, string caName, string subjectName, string subjectAlternativeName, string signatureAlgorithm, int keyLength, string templateName)
        {
            this.Run(caManagerRequestId, result =>
            {
                LocalTestCa ca = FindCa(caName);
                CheckTemplate(templateName);
                IssueWithNewKey(ca, subjectName, subjectAlternativeName, signatureAlgorithm, keyLength, result);
            });
        }

        public void RequestCertificateSA(Guid caManagerRequestId, string caName, string subjectName, string subjectAlternativeName, string signatureAlgorithm, int keyLength)
        {
            this.Run(caManagerRequestId, result => IssueWithNewKey(FindCa(caName), subjectName, subjectAlternativeName, signatureAlgorithm, keyLength, result));
        }

        public void RequestCertificateOpenTrustHPSMCsr(Guid caManagerRequestId, string certificateProfileOid, Dictionary<string, string> parameters, string subjectName, string subjectAlternativeName, string signatureAlgorithm, int keyLength)
        {
            this.Run(caManagerRequestId, result => { throw NoWebServicePki(certificateProfileOid); });
        }

        public void RequestCertificateSymantec(Guid caManagerRequestId, string certificateProfileOid, string raCertificate, Dictionary<string, string> parameters, string subjectName, string subjectAlternativeName, string signatureAlgorithm, int keyLength)
        {
            this.Run(caManagerRequestId, result => { throw NoWebServicePki(certificateProfileOid); });
        }

        /// <summary>
        /// Works on the request on a thread-pool thread, at most MaxThreadCount at a time, and
        /// raises CaManagerEvent with SUCCESS, or CA_EXCEPTION and the fault.
        /// </summary>
        private void Run(Guid caManagerRequestId, Action<CaManagerEventArgs> work)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                CaManagerEventArgs result = new CaManagerEventArgs(caManagerRequestId);
                lock (this.workLock)
                {
                    while (this.MaxThreadCount > 0 && this.running >= this.MaxThreadCount)
                    {
                        Monitor.Wait(this.workLock);
                    }
                    this.running++;
                }
                try
                {
                    work(result);
                    result.Status = CaManagerEventArgs.RequestStatus.SUCCESS;
                }
                catch (Exception e)
                {
                    result.Status = CaManagerEventArgs.RequestStatus.CA_EXCEPTION;
                    result.Exception = e;
                }
                finally
                {
                    lock (this.workLock)
                    {
                        this.running--;
                        Monitor.PulseAll(this.workLock);
                    }
                }

                EventHandler<CaManagerEventArgs> handler = this.CaManagerEvent;
                if (handler != null)
                {
                    handler(this, result);
                }
            });
        }

        private static LocalTestCa FindCa(string caName)
        {
            LocalTestCa ca = LocalTestCa.Instance;
            if (!string.Equals(caName, ca.Name, StringComparison.OrdinalIgnoreCase))
            {
                throw new CertificateAuthorityNameException("Unknown certificate authority '" + caName + "'; the CA here is '" + ca.Name + "'");
            }
            return ca;
        }

        private static void CheckTemplate(string templateName)
        {
            if (string.IsNullOrEmpty(templateName))
            {
                throw new UnsupportedCertTemplateException("An enterprise certificate authority issues from a certificate template; none was given");
            }
        }

        private static Exception NoWebServicePki(string certificateProfileOid)
        {
            return new WebServiceConnectionException("No PKI web service can be reached for certificate profile " + certificateProfileOid);
        }

        private static void IssueFromCsr(LocalTestCa ca, string csr, CaManagerEventArgs result)
        {
            CertificationRequest request;
            try
            {
                request = CertificationRequest.Decode(csr);
            }
            catch (CryptographicException e)
            {
                throw new CsrException("Invalid certificate signing request: " + e.Message, e);
            }
            result.Certificate = ca.Issue(request.Subject, request.SubjectPublicKeyInfo, request.Extensions);
            result.CaRequestId = ca.NextRequestId();
        }

        /// <summary>
        /// Makes the key pair and a request signed with the given hash, has the CA sign it, and
        /// answers with the certificate joined to its key and a new password to export them with.
        /// </summary>
        private static void IssueWithNewKey(LocalTestCa ca, string subjectName, string subjectAlternativeName, string signatureAlgorithm, int keyLength, CaManagerEventArgs result)
        {
            SignatureAlgorithm algorithm = SignatureAlgorithm.FromName(signatureAlgorithm);
            if (algorithm == null)
            {
                throw new HashAlgorithmNameException("Unknown signature hash algorithm '" + signatureAlgorithm + "'");
            }

            byte[] subject;
            try
            {
                subject = new X500DistinguishedName(subjectName).RawData;
            }
            catch (Exception e) when (e is CryptographicException || e is FormatException || e is ArgumentException)
            {
                // .NET reports a malformed name with CryptographicException, Mono with FormatException.
                throw new BadRequestSubjectException("Invalid subject name '" + subjectName + "'", e);
            }

            RSACryptoServiceProvider key;
            try
            {
                key = RsaKeys.Create(keyLength);
            }
            catch (CryptographicException e)
            {
                throw new KeyLengthException("Key length " + keyLength + " is not supported", e);
            }

            List<byte[]> extensions = new List<byte[]>();
            List<byte[]> names = CertificateExtensions.GeneralNamesFromList(subjectAlternativeName);
            if (names.Count > 0)
            {
                extensions.Add(CertificateExtensions.SubjectAlternativeName(names));
            }
            CertificationRequest request = CertificationRequest.Decode(CertificationRequest.Create(subject, key, extensions, algorithm));

            X509Certificate2 issued = ca.Issue(request.Subject, request.SubjectPublicKeyInfo, request.Extensions);
            result.Certificate = issued.CopyWithPrivateKey(key);
            byte[] password = new byte[12];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(password);
            }
            result.Password = Convert.ToBase64String(password);
            result.CaRequestId = ca.NextRequestId();
        }
    }
}

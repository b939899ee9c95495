// Stand-in for the CA manager, the component that requests certificates from certificate
// authorities: its interface, as the request code calls it.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace CAManager
{
    /// <summary>
    /// Certificate requests are answered through CaManager.CaManagerEvent with the request id the
    /// caller gave. "Csr" requests sign the caller's CSR; the others make the key pair as well and
    /// answer with a password-protected certificate and key.
    /// </summary>
    public interface ICaManager
    {
        /// <summary>
        /// How many requests are worked on at the same time; 0 or less means no limit.
        /// </summary>
        int MaxThreadCount { get; set; }

        bool GetPendingCert(string caName, int caRequestId, ref X509Certificate2 certificate);

        bool GetPendingPFX(string caName, int caRequestId, ref X509Certificate2 certificate, ref string base64PrivateKey);

        void RequestCertificateCsrEnt(Guid caManagerRequestId, string caName, string csr, string templateName);

        void RequestCertificateCsrSA(Guid caManagerRequestId, string caName, string csr);

        void RequestCertificateOpenTrustDeviceCsr(Guid caManagerRequestId, string certificateProfileOid, Dictionary<string, string> parameters, string csr);

        void RequestCertificateCsrSymantec(Guid caManagerRequestId, string certificateProfileOid, string raCertificate, Dictionary<string, string> parameters, string csr);

        void RequestCertificateEnterprise(Guid caManagerRequestId, string caName, string subjectName, string subjectAlternativeName, string signatureAlgorithm, int keyLength, string templateName);

        void RequestCertificateSA(Guid caManagerRequestId, string caName, string subjectName, string subjectAlternativeName, string signatureAlgorithm, int keyLength);

        void RequestCertificateOpenTrustHPSMCsr(Guid caManagerRequestId, string certificateProfileOid, Dictionary<string, string> parameters, string subjectName, string subjectAlternativeName, string signatureAlgorithm, int keyLength);

        void RequestCertificateSymantec(Guid caManagerRequestId, string certificateProfileOid, string raCertificate, Dictionary<string, string> parameters, string subjectName, string subjectAlternativeName, string signatureAlgorithm, int keyLength);
    }
}

// Stand-in for the certificate-management service client: enrolment requests go to the local
// test CA (LocalPki/LocalTestCa.cs), which signs the CSR at once, or, while it holds the
// provider's requests for approval, answers Pending with the request's number; a request with the
// provider parameter "CertificateRequestId" asks for that held request again. The result comes
// back through HPCMEvent on a thread-pool thread, as the real service's asynchronous answer does.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using HP.HPCM.Contract;
using HP.HPCM.Contract.Exception;
using LocalPki;

namespace HP.HPCM
{
    public interface IHPCMService
    {
        void EnrollCertificate(CertificateEnrollData enrollData);
    }

    public class HPCMService : IHPCMService
    {
        private static readonly HPCMService instance = new HPCMService();

        /// <summary>
        /// The providers the stand-in offers; both are served by the local test CA. An enterprise
        /// CA issues from a certificate template, so that provider needs one.
        /// </summary>
        private readonly List<PkiProviderInfo> providers = new List<PkiProviderInfo>
        {
            new PkiProviderInfo("MSStandalone", new List<PkiExtendedParamters>()),
            new PkiProviderInfo("MSEnterprise", new List<PkiExtendedParamters>
            {
                new PkiExtendedParamters("TemplateName", PkiParamConfigType.Dynamic, true)
            })
        };

        private HPCMService()
        {
        }

        public static HPCMService Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Raised once per EnrollCertificate call, on a thread-pool thread.
        /// </summary>
        public event EventHandler<HPCMResultEventArgs> HPCMEvent;

        public List<IPkiProviderInfo> GetProviders()
        {
            return new List<IPkiProviderInfo>(this.providers);
        }

        /// <summary>
        /// Queues the enrolment and returns; HPCMEvent reports Success with the signed
        /// certificate, Pending with the held request's number, or Error with the fault
        /// (PendingRequestIdException for a held request the CA does not have).
        /// </summary>
        public void EnrollCertificate(CertificateEnrollData enrollData)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                HPCMResultEventArgs result = this.Enroll(enrollData);
                EventHandler<HPCMResultEventArgs> handler = this.HPCMEvent;
                if (handler != null)
                {
                    handler(this, result);
                }
            });
        }

        internal PkiProviderInfo FindProvider(string providerName)
        {
            foreach (PkiProviderInfo provider in this.providers)
            {
                if (string.Equals(provider.PkiProviderName, providerName, StringComparison.OrdinalIgnoreCase))
                {
                    return provider;
                }
            }
            return null;
        }

        private HPCMResultEventArgs Enroll(CertificateEnrollData enrollData)
        {
            HPCMResultEventArgs result = new HPCMResultEventArgs(enrollData.ClientRequestId, enrollData.PkiProviderName);
            try
            {
                PkiProviderInfo provider = this.FindProvider(enrollData.PkiProviderName);
                if (provider == null)
                {
                    throw new CertificateAuthorityNameException("Unknown PKI provider '" + enrollData.PkiProviderName + "'");
                }
                foreach (PkiExtendedParamters parameter in provider.ExtendedParameters)
                {
                    string value;
                    if (parameter.Required && (enrollData.ExtendedParams == null || !enrollData.ExtendedParams.TryGetValue(parameter.Name, out value) || string.IsNullOrEmpty(value)))
                    {
                        throw new ParametersNotAvalibleException("The PKI provider " + provider.PkiProviderName + " needs the parameter " + parameter.Name);
                    }
                }

                LocalTestCa ca = LocalTestCa.Instance;
                string heldRequestId;
                if (enrollData.ExtendedParams != null && enrollData.ExtendedParams.TryGetValue("CertificateRequestId", out heldRequestId))
                {
                    int requestId;
                    X509Certificate2 held;
                    if (!int.TryParse(heldRequestId, out requestId) || !ca.TryGetHeld(requestId, out held))
                    {
                        throw new PendingRequestIdException("The certificate authority has no request " + heldRequestId);
                    }
                    result.PkiResponseData.Add("CertificateRequestId", requestId.ToString());
                    if (held == null)
                    {
                        result.Status = RequestStatus.Pending;
                    }
                    else
                    {
                        result.SignedCertString = Convert.ToBase64String(held.RawData);
                        result.Status = RequestStatus.Success;
                    }
                    return result;
                }

                CertificationRequest request;
                try
                {
                    request = CertificationRequest.Decode(enrollData.CsrString);
                }
                catch (CryptographicException e)
                {
                    throw new CsrException("Invalid certificate signing request: " + e.Message, e);
                }

                List<byte[]> extensions = new List<byte[]>();
                List<byte[]> names = AlternativeNames(enrollData.SubjectAlternativeNames);
                foreach (byte[] extension in request.Extensions)
                {
                    if (names.Count == 0 || CertificateExtensions.OidOf(extension) != CertificateExtensions.SubjectAlternativeNameOid)
                    {
                        extensions.Add(extension);
                    }
                }
                if (names.Count > 0)
                {
                    extensions.Add(CertificateExtensions.SubjectAlternativeName(names));
                }

                if (ca.HoldsRequests(provider.PkiProviderName))
                {
                    result.PkiResponseData.Add("CertificateRequestId", ca.Hold(request.Subject, request.SubjectPublicKeyInfo, extensions).ToString());
                    result.Status = RequestStatus.Pending;
                    return result;
                }

                X509Certificate2 certificate = ca.Issue(request.Subject, request.SubjectPublicKeyInfo, extensions);
                result.SignedCertString = Convert.ToBase64String(certificate.RawData);
                result.PkiResponseData.Add("CertificateRequestId", ca.NextRequestId().ToString());
                result.Status = RequestStatus.Success;
            }
            catch (Exception e)
            {
                HPCMLog.Logger.Error("Certificate enrollment " + enrollData.ClientRequestId + " failed: " + e.Message);
                result.Exception = e;
                result.Status = RequestStatus.Error;
            }
            return result;
        }

        private static List<byte[]> AlternativeNames(List<SubjectAlternativeName> subjectAlternativeNames)
        {
            List<byte[]> names = new List<byte[]>();
            if (subjectAlternativeNames == null)
            {
                return names;
            }

            foreach (SubjectAlternativeName name in subjectAlternativeNames)
            {
                switch (name.Type)
                {
                    case SubjectAlternativeNameType.IP:
                        names.Add(CertificateExtensions.IPAddressName(name.Name));
                        break;
                    case SubjectAlternativeNameType.UPN:
                        names.Add(CertificateExtensions.UserPrincipalName(name.Name));
                        break;
                    default:
                        names.Add(CertificateExtensions.DnsName(name.Name));
                        break;
                }
            }
            return names;
        }
    }
}

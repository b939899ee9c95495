// Stand-in for the certificate-management service's contract: the data an enrolment request
// carries and the description of the PKI providers the service offers.
using System;
using System.Collections.Generic;

namespace HP.HPCM.Contract
{
    /// <summary>
    /// One certificate enrolment: the CSR, the provider that signs it, the provider's parameters
    /// and the names the certificate is for. Each request gets its own ClientRequestId, which the
    /// result event carries back.
    /// </summary>
    public class CertificateEnrollData
    {
        public CertificateEnrollData()
        {
            this.ClientRequestId = Guid.NewGuid();
            this.ExtendedParams = new Dictionary<string, string>();
            this.SubjectAlternativeNames = new List<SubjectAlternativeName>();
        }

        public Guid ClientRequestId { get; private set; }

        /// <summary>
        /// The base64 PKCS#10 request.
        /// </summary>
        public string CsrString { get; set; }

        public string PkiProviderName { get; set; }

        /// <summary>
        /// Provider parameters by name (see PkiProviderInfo.ExtendedParameters).
        /// </summary>
        public Dictionary<string, string> ExtendedParams { get; set; }

        /// <summary>
        /// Names for the certificate's subject-alternative-name extension; when empty, the names
        /// the CSR asks for are used.
        /// </summary>
        public List<SubjectAlternativeName> SubjectAlternativeNames { get; set; }

        public PkiCsrParameters PkiCsrParameters { get; set; }
    }

    /// <summary>
    /// The subject the request was made for, field by field.
    /// </summary>
    public class PkiCsrParameters
    {
        public string CommonName { get; set; }

        public string Organization { get; set; }

        public string OrganizationUnit { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string SignatureAlgorithm { get; set; }
    }

    public enum SubjectAlternativeNameType
    {
        DNS,
        IP,
        UPN
    }

    public class SubjectAlternativeName
    {
        public string Name { get; set; }

        public SubjectAlternativeNameType Type { get; set; }
    }

    public interface IPkiProviderInfo
    {
        string PkiProviderName { get; }
    }

    /// <summary>
    /// A PKI provider of the service and the parameters an enrolment through it takes.
    /// </summary>
    public class PkiProviderInfo : IPkiProviderInfo
    {
        public PkiProviderInfo(string pkiProviderName, List<PkiExtendedParamters> extendedParameters)
        {
            this.PkiProviderName = pkiProviderName;
            this.ExtendedParameters = extendedParameters;
        }

        public string PkiProviderName { get; private set; }

        public List<PkiExtendedParamters> ExtendedParameters { get; private set; }
    }

    /// <summary>
    /// A provider parameter: its name, whether its value is per provider (Static) or shared by
    /// all providers (Dynamic), and whether an enrolment needs it.
    /// </summary>
    public class PkiExtendedParamters
    {
        public PkiExtendedParamters(string name, HP.HPCM.PkiParamConfigType configType, bool required)
        {
            this.Name = name;
            this.ConfigType = configType;
            this.Required = required;
        }

        public string Name { get; private set; }

        public HP.HPCM.PkiParamConfigType ConfigType { get; private set; }

        public bool Required { get; private set; }
    }
}

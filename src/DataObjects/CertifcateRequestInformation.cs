/*
 * Holds what an identity certificate request needs. The policy constructor fills most settings
 * from named policy labels through LabelText, parses the key length, and derives from the
 * certificate creator label which of the three CA flags is set. DomainName, UserName,
 * SubjectAlternativeName and the SAN and CSR flags are not read from the policy; they keep their
 * empty or false defaults until a caller sets them.
 */
using System;
using Common;
using PolicyFramework;

namespace DataObjects
{
    /// <summary>
    /// What an identity certificate request asks for: the certificate authority and template or
    /// profile, key and signature settings, the subject fields and the subject alternative
    /// name, and how far the request has got. Kept with its recommendation.
    /// </summary>
    public class CertifcateRequestInformation
    {
        /// <summary>
        /// Every string property starts empty rather than null; KeyLength starts at 0 and every
        /// flag, Created included, at false.
        /// </summary>
        public CertifcateRequestInformation()
        {
            this.CertificateAuthorityName = string.Empty;
            this.TemplateName = string.Empty;
            this.CertificateProfileOid = string.Empty;
            this.RaCertificate = string.Empty;
            this.SignatureAlgorithm = string.Empty;
            this.CommonName = string.Empty;
            this.Organization = string.Empty;
            this.OrganizationalUnit = string.Empty;
            this.City = string.Empty;
            this.State = string.Empty;
            this.Country = string.Empty;
            this.DomainName = string.Empty;
            this.UserName = string.Empty;
            this.SubjectAlternativeName = string.Empty;
        }

        /// <summary>
        /// The request the policy's certificate labels describe; the certificate creator label
        /// says which kind of certificate authority (Symantec, OpenTrust or an enterprise CA).
        /// </summary>
        public CertifcateRequestInformation(Policy policy)
            : this()
        {
            // Each setting is read by LabelText, so a label missing from the policy, or one
            // without a value, yields an empty string, never null.
            this.CertificateAuthorityName = LabelText(policy, "PLCertificateAuthority");
            this.TemplateName = LabelText(policy, "PLTemplateName");
            this.CommonName = LabelText(policy, "PLCommonName");
            this.Organization = LabelText(policy, "PLOrganization");
            this.OrganizationalUnit = LabelText(policy, "PLOrganizationalUnit");
            this.City = LabelText(policy, "PLCity");
            this.State = LabelText(policy, "PLState");
            this.Country = LabelText(policy, "PLCountry");
            this.SignatureAlgorithm = LabelText(policy, "PLSignatureAlgorithm");
            this.CertificateProfileOid = LabelText(policy, "PLCertificateProfileOid");
            this.RaCertificate = LabelText(policy, "PLSymantecRACertificateSubjectName");
            int keyLength;
            // KeyLength changes only when the label text parses as an integer: "2048" sets 2048,
            // while an empty or non-numeric text leaves it at 0.
            if (int.TryParse(LabelText(policy, "PLKeyLength"), out keyLength))
            {
                this.KeyLength = keyLength;
            }
            string creator = LabelText(policy, "PLCertificateCreator");
            // Case-insensitive substring tests: a creator text of "symantec managed pki" sets
            // SymantecCa; a text naming both sets both flags; any other text, an empty one
            // included, sets EnterpriseCa only.
            this.SymantecCa = creator.IndexOf("Symantec", StringComparison.OrdinalIgnoreCase) >= 0;
            this.OpentrustCa = creator.IndexOf("OpenTrust", StringComparison.OrdinalIgnoreCase) >= 0;
            this.EnterpriseCa = !this.SymantecCa && !this.OpentrustCa;
            // Only this constructor sets Created, which tells a request built from a policy apart
            // from one built empty.
            this.Created = true;
        }

        public string CertificateAuthorityName { get; set; }

        public bool EnterpriseCa { get; set; }

        public bool SymantecCa { get; set; }

        public bool OpentrustCa { get; set; }

        public string TemplateName { get; set; }

        public string CertificateProfileOid { get; set; }

        public string RaCertificate { get; set; }

        public string SignatureAlgorithm { get; set; }

        public int KeyLength { get; set; }

        public string CommonName { get; set; }

        public string Organization { get; set; }

        public string OrganizationalUnit { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string DomainName { get; set; }

        public string UserName { get; set; }

        public string SubjectAlternativeName { get; set; }

        public bool AddSAN { get; set; }

        public bool IsSanSupportedInCSR { get; set; }

        public bool DeviceGeneratedCsr { get; set; }

        public bool BestGeneratedCsr { get; set; }

        public bool Created { get; set; }

        private static string LabelText(Policy policy, string labelName)
        {
            // The label is looked up by an ItemId built from its name.
            PolicyLabel label = policy.GetPolicyLabelInstance(new ItemId(labelName));
            return label != null && label.Value != null ? label.Value.ValueAsString() : string.Empty;
        }
    }
}

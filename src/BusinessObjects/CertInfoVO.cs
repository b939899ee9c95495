/*
 * Carries one certificate's details across WCF as a data contract, with every field already turned
 * into text except HasPrivateKey and the Extensions list. The constructor takes the three
 * identifying values and starts an empty extension list. Every other member is filled by
 * assignment afterwards and stays null or false until then.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// The details of one certificate as text, with its extensions.
    /// </summary>
    [DataContract]
    public class CertInfoVO
    {
        /// <summary>
        /// There is no parameterless constructor. DataContractSerializer does not run constructors
        /// when it reads an instance, so a received object gets Extensions only from the message.
        /// </summary>
        public CertInfoVO(string friendlyName, string subjectName, string thumbprint)
        {
            FriendlyName = friendlyName;
            SubjectName = subjectName;
            Thumbprint = thumbprint;
            Extensions = new List<Extension>();
        }

        [DataMember]
        public string FriendlyName { get; set; }

        [DataMember]
        public string SubjectName { get; set; }

        [DataMember]
        public string Thumbprint { get; set; }

        /// <summary>
        /// The issuer's simple name.
        /// </summary>
        [DataMember]
        public string SimpleName { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string SignatureAlgorithm { get; set; }

        [DataMember]
        public string Issuer { get; set; }

        /// <summary>
        /// The subject's simple name.
        /// </summary>
        [DataMember]
        public string IssuedTo { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        /// <summary>
        /// NotBefore and NotAfter are strings, so comparing validity dates means parsing them
        /// first.
        /// </summary>
        [DataMember]
        public string NotBefore { get; set; }

        [DataMember]
        public string NotAfter { get; set; }

        [DataMember]
        public string PublicKey { get; set; }

        [DataMember]
        public string PublicKeyAlgorithm { get; set; }

        [DataMember]
        public string PublicKeyAlgorithmSize { get; set; }

        [DataMember]
        public bool HasPrivateKey { get; set; }

        [DataMember]
        public List<Extension> Extensions { get; set; }
    }
}

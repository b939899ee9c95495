// Stand-in for the Windows certificate-enrolment COM library: the extensions a request asks for.
// The library's "...Class" coclasses are plain subclasses here.
using System.Collections.Generic;
using LocalPki;

namespace NETcertenroll
{
    /// <summary>
    /// An extension; Encoded stays null until the extension is initialized.
    /// </summary>
    public class CX509Extension
    {
        /// <summary>
        /// The encoded Extension element.
        /// </summary>
        internal byte[] Encoded { get; set; }
    }

    public class CX509Extensions
    {
        internal readonly List<CX509Extension> Items = new List<CX509Extension>();

        public void Add(CX509Extension pVal)
        {
            this.Items.Add(pVal);
        }
    }

    public class CX509ExtensionKeyUsage : CX509Extension
    {
        public void InitializeEncode(X509KeyUsageFlags UsageFlags)
        {
            this.Encoded = CertificateExtensions.KeyUsage((int)UsageFlags, false);
        }
    }

    public class CX509ExtensionKeyUsageClass : CX509ExtensionKeyUsage
    {
    }

    public class CX509ExtensionEnhancedKeyUsage : CX509Extension
    {
        public void InitializeEncode(CObjectIds pValue)
        {
            List<string> oids = new List<string>();
            foreach (CObjectId oid in pValue.Items)
            {
                oids.Add(oid.Value);
            }
            this.Encoded = CertificateExtensions.EnhancedKeyUsage(oids);
        }
    }

    public class CX509ExtensionEnhancedKeyUsageClass : CX509ExtensionEnhancedKeyUsage
    {
    }

    public class CX509ExtensionAlternativeNames : CX509Extension
    {
        public void InitializeEncode(CAlternativeNames pValue)
        {
            List<byte[]> names = new List<byte[]>();
            foreach (CAlternativeName name in pValue.Items)
            {
                names.Add(name.Encoded);
            }
            this.Encoded = CertificateExtensions.SubjectAlternativeName(names);
        }
    }
}

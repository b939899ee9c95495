// Stand-in for the Windows certificate-enrolment COM library: subject alternative names.
// The library's "...Class" coclasses are plain subclasses here.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LocalPki;

namespace NETcertenroll
{
    public class CAlternativeName
    {
        /// <summary>
        /// The name as an encoded GeneralName.
        /// </summary>
        internal byte[] Encoded { get; private set; }

        /// <summary>
        /// A DNS name or a user principal name; other types fail with E_INVALIDARG.
        /// </summary>
        public void InitializeFromString(AlternativeNameType Type, string strValue)
        {
            switch (Type)
            {
                case AlternativeNameType.XCN_CERT_ALT_NAME_DNS_NAME:
                    this.Encoded = CertificateExtensions.DnsName(strValue);
                    break;
                case AlternativeNameType.XCN_CERT_ALT_NAME_USER_PRINCIPLE_NAME:
                    this.Encoded = CertificateExtensions.UserPrincipalName(strValue);
                    break;
                default:
                    throw new COMException("The alternative name type " + Type + " is not given as a string", ComErrors.InvalidArgument);
            }
        }

        /// <summary>
        /// An IP address given as its base64 address bytes (4 for IPv4, 16 for IPv6); other
        /// types fail with E_INVALIDARG.
        /// </summary>
        public void InitializeFromRawData(AlternativeNameType Type, EncodingType Encoding, string strRawData)
        {
            if (Type != AlternativeNameType.XCN_CERT_ALT_NAME_IP_ADDRESS)
            {
                throw new COMException("The alternative name type " + Type + " is not given as raw data", ComErrors.InvalidArgument);
            }
            this.Encoded = CertificateExtensions.IPAddressName(Convert.FromBase64String(strRawData));
        }
    }

    public class CAlternativeNameClass : CAlternativeName
    {
    }

    public class CAlternativeNames
    {
        internal readonly List<CAlternativeName> Items = new List<CAlternativeName>();

        public int Count
        {
            get { return this.Items.Count; }
        }

        public void Add(CAlternativeName pVal)
        {
            this.Items.Add(pVal);
        }
    }

    public class CAlternativeNamesClass : CAlternativeNames
    {
    }
}

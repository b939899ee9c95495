// Part of the stand-in for the certificate services (certificate-management service, CA manager,
// Windows certificate-enrolment COM library): the X.509 extensions the requests and certificates
// carry, encoded as DER Extension elements (RFC 5280).
using System;
using System.Collections.Generic;
using System.Net;

namespace LocalPki
{
    internal static class CertificateExtensions
    {
        public const string BasicConstraintsOid = "2.5.29.19";
        public const string KeyUsageOid = "2.5.29.15";
        public const string EnhancedKeyUsageOid = "2.5.29.37";
        public const string SubjectAlternativeNameOid = "2.5.29.17";
        public const string UserPrincipalNameOid = "1.3.6.1.4.1.311.20.2.3";

        public static byte[] BasicConstraints(bool certificateAuthority)
        {
            if (certificateAuthority)
            {
                return Der.Extension(BasicConstraintsOid, true, Der.Sequence(Der.Boolean(true)));
            }
            return Der.Extension(BasicConstraintsOid, false, Der.Sequence());
        }

        /// <summary>
        /// Key usage bits as the enrolment library numbers them: 0x80 digital signature, 0x40 non
        /// repudiation, 0x20 key encipherment, 0x10 data encipherment, 0x08 key agreement, 0x04
        /// certificate signing, 0x02 CRL signing, 0x01 encipher only, 0x8000 decipher only.
        /// </summary>
        public static byte[] KeyUsage(int bits, bool critical)
        {
            byte first = (byte)(bits & 0xFF);
            byte second = (byte)((bits >> 8) & 0xFF);
            byte[] value = second != 0 ? new byte[] { first, second } : (first != 0 ? new byte[] { first } : new byte[0]);

            int unusedBits = 0;
            if (value.Length > 0)
            {
                byte last = value[value.Length - 1];
                while ((last & (1 << unusedBits)) == 0)
                {
                    unusedBits++;
                }
            }
            return Der.Extension(KeyUsageOid, critical, Der.BitString(value, unusedBits));
        }

        public static byte[] EnhancedKeyUsage(IEnumerable<string> oids)
        {
            List<byte[]> items = new List<byte[]>();
            foreach (string oid in oids)
            {
                items.Add(Der.ObjectIdentifier(oid));
            }
            return Der.Extension(EnhancedKeyUsageOid, false, Der.Sequence(items));
        }

        public static byte[] SubjectAlternativeName(IList<byte[]> generalNames)
        {
            return Der.Extension(SubjectAlternativeNameOid, false, Der.Sequence(generalNames));
        }

        public static byte[] DnsName(string name)
        {
            return Der.ContextPrimitive(2, System.Text.Encoding.ASCII.GetBytes(name));
        }

        public static byte[] IPAddressName(byte[] address)
        {
            return Der.ContextPrimitive(7, address);
        }

        public static byte[] IPAddressName(string address)
        {
            return IPAddressName(IPAddress.Parse(address).GetAddressBytes());
        }

        /// <summary>
        /// otherName { user principal name OID, [0] EXPLICIT UTF8String }.
        /// </summary>
        public static byte[] UserPrincipalName(string name)
        {
            return Der.ContextConstructed(0, Der.ObjectIdentifier(UserPrincipalNameOid), Der.ContextConstructed(0, Der.Utf8String(name)));
        }

        /// <summary>
        /// A '|'-separated name list as the request code writes it: entries with '@' are user
        /// principal names, IP literals are IP addresses, anything else a DNS name.
        /// </summary>
        public static List<byte[]> GeneralNamesFromList(string names)
        {
            List<byte[]> generalNames = new List<byte[]>();
            if (string.IsNullOrEmpty(names))
            {
                return generalNames;
            }

            foreach (string name in names.Split('|'))
            {
                IPAddress address;
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                if (name.Contains("@"))
                {
                    generalNames.Add(UserPrincipalName(name));
                }
                else if (IPAddress.TryParse(name, out address))
                {
                    generalNames.Add(IPAddressName(address.GetAddressBytes()));
                }
                else
                {
                    generalNames.Add(DnsName(name));
                }
            }
            return generalNames;
        }

        /// <summary>
        /// The OID of a DER Extension element.
        /// </summary>
        public static string OidOf(byte[] extension)
        {
            return new DerReader(extension).ReadSequence().ReadObjectIdentifier();
        }
    }
}

// Part of the stand-in for the certificate services (certificate-management service, CA manager,
// Windows certificate-enrolment COM library): a small DER writer. Mono 6.8 has no
// CertificateRequest that net48 code can load, so requests and certificates are encoded here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LocalPki
{
    /// <summary>
    /// Encodes the ASN.1 DER elements that PKCS#10 requests and X.509 certificates are made of.
    /// </summary>
    internal static class Der
    {
        public static byte[] Element(byte tag, params byte[][] contents)
        {
            int length = 0;
            foreach (byte[] content in contents)
            {
                length += content.Length;
            }

            MemoryStream stream = new MemoryStream();
            stream.WriteByte(tag);
            WriteLength(stream, length);
            foreach (byte[] content in contents)
            {
                stream.Write(content, 0, content.Length);
            }
            return stream.ToArray();
        }

        public static byte[] Sequence(params byte[][] items)
        {
            return Element(0x30, items);
        }

        public static byte[] Sequence(IList<byte[]> items)
        {
            byte[][] array = new byte[items.Count][];
            items.CopyTo(array, 0);
            return Element(0x30, array);
        }

        public static byte[] Set(params byte[][] items)
        {
            return Element(0x31, items);
        }

        /// <summary>
        /// An INTEGER from an unsigned big-endian value.
        /// </summary>
        public static byte[] UnsignedInteger(byte[] value)
        {
            int start = 0;
            while (start < value.Length - 1 && value[start] == 0)
            {
                start++;
            }

            bool pad = (value[start] & 0x80) != 0;
            byte[] content = new byte[value.Length - start + (pad ? 1 : 0)];
            Array.Copy(value, start, content, pad ? 1 : 0, value.Length - start);
            return Element(0x02, content);
        }

        public static byte[] Integer(int value)
        {
            return UnsignedInteger(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }

        public static byte[] Boolean(bool value)
        {
            return Element(0x01, new byte[] { value ? (byte)0xFF : (byte)0x00 });
        }

        public static byte[] Null()
        {
            return new byte[] { 0x05, 0x00 };
        }

        public static byte[] ObjectIdentifier(string dotted)
        {
            string[] parts = dotted.Split('.');
            MemoryStream stream = new MemoryStream();
            stream.WriteByte((byte)(int.Parse(parts[0]) * 40 + int.Parse(parts[1])));
            for (int i = 2; i < parts.Length; i++)
            {
                long arc = long.Parse(parts[i]);
                List<byte> bytes = new List<byte>();
                bytes.Add((byte)(arc & 0x7F));
                arc >>= 7;
                while (arc > 0)
                {
                    bytes.Insert(0, (byte)(0x80 | (arc & 0x7F)));
                    arc >>= 7;
                }
                stream.Write(bytes.ToArray(), 0, bytes.Count);
            }
            return Element(0x06, stream.ToArray());
        }

        public static byte[] BitString(byte[] value, int unusedBits)
        {
            byte[] content = new byte[value.Length + 1];
            content[0] = (byte)unusedBits;
            Array.Copy(value, 0, content, 1, value.Length);
            return Element(0x03, content);
        }

        public static byte[] OctetString(byte[] value)
        {
            return Element(0x04, value);
        }

        public static byte[] Utf8String(string value)
        {
            return Element(0x0C, Encoding.UTF8.GetBytes(value));
        }

        public static byte[] IA5String(string value)
        {
            return Element(0x16, Encoding.ASCII.GetBytes(value));
        }

        /// <summary>
        /// UTCTime up to 2049, GeneralizedTime from 2050 on (RFC 5280).
        /// </summary>
        public static byte[] Time(DateTime value)
        {
            DateTime utc = value.ToUniversalTime();
            if (utc.Year < 2050)
            {
                return Element(0x17, Encoding.ASCII.GetBytes(utc.ToString("yyMMddHHmmss") + "Z"));
            }
            return Element(0x18, Encoding.ASCII.GetBytes(utc.ToString("yyyyMMddHHmmss") + "Z"));
        }

        /// <summary>
        /// [n] EXPLICIT, or an IMPLICIT constructed [n].
        /// </summary>
        public static byte[] ContextConstructed(int number, params byte[][] contents)
        {
            return Element((byte)(0xA0 | number), contents);
        }

        /// <summary>
        /// An IMPLICIT primitive [n].
        /// </summary>
        public static byte[] ContextPrimitive(int number, byte[] value)
        {
            return Element((byte)(0x80 | number), value);
        }

        public static byte[] AlgorithmIdentifier(string oid)
        {
            return Sequence(ObjectIdentifier(oid), Null());
        }

        public static byte[] Extension(string oid, bool critical, byte[] value)
        {
            if (critical)
            {
                return Sequence(ObjectIdentifier(oid), Boolean(true), OctetString(value));
            }
            return Sequence(ObjectIdentifier(oid), OctetString(value));
        }

        private static void WriteLength(Stream stream, int length)
        {
            if (length < 0x80)
            {
                stream.WriteByte((byte)length);
                return;
            }

            List<byte> bytes = new List<byte>();
            while (length > 0)
            {
                bytes.Insert(0, (byte)length);
                length >>= 8;
            }
            stream.WriteByte((byte)(0x80 | bytes.Count));
            stream.Write(bytes.ToArray(), 0, bytes.Count);
        }
    }
}

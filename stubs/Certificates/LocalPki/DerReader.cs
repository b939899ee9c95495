// Part of the stand-in for the certificate services (certificate-management service, CA manager,
// Windows certificate-enrolment COM library): a small DER reader for the requests the CA signs.
using System;
using System.Security.Cryptography;
using System.Text;

namespace LocalPki
{
    /// <summary>
    /// Reads DER elements one after another from a byte range. Malformed input throws
    /// CryptographicException.
    /// </summary>
    internal sealed class DerReader
    {
        private readonly byte[] data;
        private int position;
        private readonly int end;

        public DerReader(byte[] data)
            : this(data, 0, data.Length)
        {
        }

        private DerReader(byte[] data, int offset, int length)
        {
            this.data = data;
            this.position = offset;
            this.end = offset + length;
        }

        public bool HasData
        {
            get { return this.position < this.end; }
        }

        public byte PeekTag()
        {
            if (!this.HasData)
            {
                throw new CryptographicException("ASN.1: unexpected end of data");
            }
            return this.data[this.position];
        }

        /// <summary>
        /// The next element with its tag and length, as it is encoded.
        /// </summary>
        public byte[] ReadElement()
        {
            int start = this.position;
            int contentStart;
            int length;
            this.ReadHeader(out contentStart, out length);
            this.position = contentStart + length;

            byte[] element = new byte[this.position - start];
            Array.Copy(this.data, start, element, 0, element.Length);
            return element;
        }

        /// <summary>
        /// The contents of the next element, which must carry the given tag.
        /// </summary>
        public byte[] ReadContent(byte tag)
        {
            int contentStart;
            int length;
            this.ExpectTag(tag);
            this.ReadHeader(out contentStart, out length);
            this.position = contentStart + length;

            byte[] content = new byte[length];
            Array.Copy(this.data, contentStart, content, 0, length);
            return content;
        }

        /// <summary>
        /// A reader over the contents of the next constructed element with the given tag.
        /// </summary>
        public DerReader ReadConstructed(byte tag)
        {
            int contentStart;
            int length;
            this.ExpectTag(tag);
            this.ReadHeader(out contentStart, out length);
            this.position = contentStart + length;
            return new DerReader(this.data, contentStart, length);
        }

        public DerReader ReadSequence()
        {
            return this.ReadConstructed(0x30);
        }

        public string ReadObjectIdentifier()
        {
            byte[] content = this.ReadContent(0x06);
            if (content.Length == 0)
            {
                throw new CryptographicException("ASN.1: empty object identifier");
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(content[0] / 40).Append('.').Append(content[0] % 40);
            long arc = 0;
            for (int i = 1; i < content.Length; i++)
            {
                arc = (arc << 7) | (long)(content[i] & 0x7F);
                if ((content[i] & 0x80) == 0)
                {
                    builder.Append('.').Append(arc);
                    arc = 0;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// The value of an INTEGER as unsigned big-endian bytes, without a leading sign byte.
        /// </summary>
        public byte[] ReadUnsignedInteger()
        {
            byte[] content = this.ReadContent(0x02);
            int start = 0;
            while (start < content.Length - 1 && content[start] == 0)
            {
                start++;
            }
            byte[] value = new byte[content.Length - start];
            Array.Copy(content, start, value, 0, value.Length);
            return value;
        }

        /// <summary>
        /// The bytes of a BIT STRING, without its unused-bits count.
        /// </summary>
        public byte[] ReadBitString()
        {
            byte[] content = this.ReadContent(0x03);
            if (content.Length == 0)
            {
                throw new CryptographicException("ASN.1: empty bit string");
            }
            byte[] value = new byte[content.Length - 1];
            Array.Copy(content, 1, value, 0, value.Length);
            return value;
        }

        private void ExpectTag(byte tag)
        {
            if (this.PeekTag() != tag)
            {
                throw new CryptographicException(string.Format("ASN.1: tag 0x{0:X2} found where 0x{1:X2} was expected", this.PeekTag(), tag));
            }
        }

        private void ReadHeader(out int contentStart, out int length)
        {
            int index = this.position + 1;
            if (index >= this.end)
            {
                throw new CryptographicException("ASN.1: unexpected end of data");
            }

            int first = this.data[index++];
            if (first < 0x80)
            {
                length = first;
            }
            else
            {
                int count = first & 0x7F;
                if (count == 0 || count > 4 || index + count > this.end)
                {
                    throw new CryptographicException("ASN.1: bad length");
                }
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | this.data[index++];
                }
            }

            if (length < 0 || index + length > this.end)
            {
                throw new CryptographicException("ASN.1: length past the end of data");
            }
            contentStart = index;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text;
using LocksmithCore;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// A statement of health (SOH), the packet an instant-on device sends over its SSL connection.
    /// The packet is one TLV: type (2 bytes), length of the value (2 bytes), value; numbers are
    /// big-endian. An SOH has type 1 and its value is a run of attribute TLVs, each an attribute
    /// number, a value length and the value:
    ///   1     package version, a 2-byte number
    ///   2     correlation bytes chosen by the device; the reply repeats them
    ///   other a UTF-8 text field kept under its number (1017 product name, 1025 MAC address,
    ///         1026 IP address, 1028 device serial number, 1029 network serial number,
    ///         1030 host name, 1110 admin password hash)
    /// The reply (SohR) is a TLV of type 2 built the same way.
    /// </summary>
    public class Soh : IDisposable
    {
        internal const int TLV_HEADER_LENGTH = 4;
        internal const int TLV_TYPE_SOH = 1;
        internal const int TLV_TYPE_SOHR = 2;
        internal const int ATTRIBUTE_VERSION = 1;
        internal const int ATTRIBUTE_CORRELATION_ID = 2;
        internal const int ATTRIBUTE_RESULT = 3;

        private NapPackageInfo napPackageInfo = new NapPackageInfo();
        private Dictionary<int, string> stringDict = new Dictionary<int, string>();

        public NapPackageInfo NapPackageInfo
        {
            get { return this.napPackageInfo; }
        }

        /// <summary>
        /// The text fields of the packet by attribute number.
        /// </summary>
        public IDictionary<int, string> StringDict
        {
            get { return this.stringDict; }
        }

        /// <summary>
        /// Reads the packet; throws SohException when it is not a whole SOH.
        /// </summary>
        public void Init(byte[] bytes)
        {
            this.napPackageInfo = new NapPackageInfo();
            this.stringDict.Clear();

            if (bytes == null || bytes.Length < TLV_HEADER_LENGTH)
            {
                throw new SohException("SOH packet is too short");
            }
            int type = ReadNumber16(bytes, 0);
            int length = ReadNumber16(bytes, 2);
            if (type != TLV_TYPE_SOH)
            {
                throw new SohException("Packet type " + type + " is not an SOH");
            }
            if (length != bytes.Length - TLV_HEADER_LENGTH)
            {
                throw new SohException("SOH length " + length + " does not match the packet length " + bytes.Length);
            }

            int offset = TLV_HEADER_LENGTH;
            while (offset < bytes.Length)
            {
                if (offset + TLV_HEADER_LENGTH > bytes.Length)
                {
                    throw new SohException("SOH attribute header is cut off at " + offset);
                }
                int number = ReadNumber16(bytes, offset);
                int valueLength = ReadNumber16(bytes, offset + 2);
                offset += TLV_HEADER_LENGTH;
                if (offset + valueLength > bytes.Length)
                {
                    throw new SohException("SOH attribute " + number + " is cut off");
                }

                switch (number)
                {
                    case ATTRIBUTE_VERSION:
                        if (valueLength != 2)
                        {
                            throw new SohException("SOH version attribute has length " + valueLength);
                        }
                        this.napPackageInfo.Version = ReadNumber16(bytes, offset);
                        break;
                    case ATTRIBUTE_CORRELATION_ID:
                        byte[] correlationId = new byte[valueLength];
                        Array.Copy(bytes, offset, correlationId, 0, valueLength);
                        this.napPackageInfo.CorrelationId = correlationId;
                        break;
                    default:
                        this.stringDict[number] = Encoding.UTF8.GetString(bytes, offset, valueLength);
                        break;
                }
                offset += valueLength;
            }
        }

        /// <summary>
        /// Drops the fields read from the packet (they include the admin password hash).
        /// </summary>
        public void Dispose()
        {
            this.stringDict.Clear();
        }

        internal static int ReadNumber16(byte[] bytes, int offset)
        {
            return (bytes[offset] << 8) | bytes[offset + 1];
        }

        /// <summary>
        /// Appends one TLV (number, value length, value) to the packet being built.
        /// </summary>
        internal static void AppendTlv(List<byte> packet, int number, byte[] value)
        {
            if (value.Length > 0xFFFF)
            {
                throw new SohException("SOH attribute " + number + " is longer than 65535 bytes");
            }
            packet.Add((byte)(number >> 8));
            packet.Add((byte)number);
            packet.Add((byte)(value.Length >> 8));
            packet.Add((byte)value.Length);
            packet.AddRange(value);
        }
    }
}

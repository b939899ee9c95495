using System;
using System.IO;

namespace TaskManager
{
    /// <summary>
    /// Reads the statement of health a device sends over its SSL connection: one TLV, a 4-byte
    /// header (type, then the value length, 2 bytes each, big-endian) and the value.
    /// </summary>
    public class DirectSSLSohReader
    {
        private const int TLV_HEADER_LENGTH = 4;

        /// <summary>
        /// The whole packet, header included; null when the connection ends before the packet
        /// is complete.
        /// </summary>
        public byte[] Read(Stream stream)
        {
            byte[] header = new byte[TLV_HEADER_LENGTH];
            if (!ReadFully(stream, header, 0, TLV_HEADER_LENGTH))
            {
                return null;
            }

            int length = (header[2] << 8) | header[3];
            byte[] packet = new byte[TLV_HEADER_LENGTH + length];
            Array.Copy(header, packet, TLV_HEADER_LENGTH);
            if (!ReadFully(stream, packet, TLV_HEADER_LENGTH, length))
            {
                return null;
            }
            return packet;
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int read = stream.Read(buffer, offset, count);
                if (read <= 0)
                {
                    return false;
                }
                offset += read;
                count -= read;
            }
            return true;
        }
    }
}

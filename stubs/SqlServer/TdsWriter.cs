// Stand-in for Microsoft SQL Server: builds the server's TDS reply (tokens of MS-TDS: LOGINACK,
// ENVCHANGE, COLMETADATA, ROW, DONE, ERROR, RETURNSTATUS) and sends it in packets.
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Gathers reply tokens in a memory buffer, and Send then cuts the buffer into packets; unlike
    /// SQL Server, several fields of the reply hold fixed values.
    /// </summary>
    public sealed class TdsWriter
    {
        public const byte Done = 0xFD;
        public const byte DoneProc = 0xFE;
        public const byte DoneInProc = 0xFF;
        public const ushort DoneMore = 0x01;
        public const ushort DoneError = 0x02;
        public const ushort DoneCount = 0x10;
        public const ushort DoneAttention = 0x20;

        /// <summary>Latin1_General_CI_AS with code page 1252 (LCID 0x0409, sort id 52).</summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private static readonly DateTime BaseDate = new DateTime(1900, 1, 1);

        private readonly MemoryStream buffer = new MemoryStream();

        public void Byte(byte value)
        {
            buffer.WriteByte(value);
        }

        public void Bytes(byte[] value)
        {
            buffer.Write(value, 0, value.Length);
        }

        public void UShort(int value)
        {
            Bytes(BitConverter.GetBytes((ushort)value));
        }

        public void Int(int value)
        {
            Bytes(BitConverter.GetBytes(value));
        }

        public void Long(long value)
        {
            Bytes(BitConverter.GetBytes(value));
        }

        /// <summary>B_VARCHAR: a one-byte length in characters, then UTF-16.</summary>
        public void BVarChar(string value)
        {
            if (value.Length > 255) value = value.Substring(0, 255);
            Byte((byte)value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        /// <summary>US_VARCHAR: a two-byte length in characters, then UTF-16.</summary>
        public void UsVarChar(string value)
        {
            UShort(value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        public byte[] ToArray()
        {
            return buffer.ToArray();
        }

        /// <summary>A token whose body begins with a two-byte length.</summary>
        private void Token(byte token, Action<TdsWriter> body)
        {
            var inner = new TdsWriter();
            body(inner);
            var bytes = inner.ToArray();
            Byte(token);
            UShort(bytes.Length);
            Bytes(bytes);
        }

        public void LoginAck(uint tdsVersion)
        {
            // The interface, program name and version are fixed here, whereas SQL Server reports
            // its own build.
            Token(0xAD, w =>
            {
                w.Byte(1);
                w.Byte((byte)(tdsVersion >> 24));
                w.Byte((byte)(tdsVersion >> 16));
                w.Byte((byte)(tdsVersion >> 8));
                w.Byte((byte)tdsVersion);
                w.BVarChar("Microsoft SQL Server");
                w.Bytes(new byte[] { 11, 0, 0, 0 });
            });
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Token(0xE3, w =>
            {
                w.Byte(type);
                w.BVarChar(newValue);
                w.BVarChar(oldValue);
            });
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Token(0xE3, w =>
            {
                w.Byte(type);
                w.Byte((byte)newValue.Length);
                w.Bytes(newValue);
                w.Byte((byte)oldValue.Length);
                w.Bytes(oldValue);
            });
        }

        public void Error(int number, string message)
        {
            // State, class, server name, procedure name and line number are fixed here, whereas
            // SQL Server fills them from the actual error.
            Token(0xAA, w =>
            {
                w.Int(number);
                w.Byte(1);
                w.Byte(16);
                w.UsVarChar(message);
                w.BVarChar("127.0.0.1");
                w.BVarChar("");
                w.Int(1);
            });
        }

        public void DoneToken(byte token, ushort status, ushort command, long count)
        {
            Byte(token);
            UShort(status);
            UShort(command);
            Long(count);
        }

        public void ReturnStatus(int value)
        {
            Byte(0x79);
            Int(value);
        }

        public void ColumnMetadata(ResultSet result)
        {
            Byte(0x81);
            UShort(result.Names.Length);
            for (int i = 0; i < result.Names.Length; i++)
            {
                // Every column gets user type 0 and the nullable flag, and every text column is
                // sent as nvarchar(max) with the fixed collation, whereas SQL Server describes
                // each column as it is declared.
                Int(0);
                UShort(0x0001);
                switch (result.Types[i])
                {
                    case SqlType.UniqueIdentifier: Byte(0x24); Byte(16); break;
                    case SqlType.Bit: Byte(0x68); Byte(1); break;
                    case SqlType.Int: Byte(0x26); Byte(4); break;
                    case SqlType.BigInt: Byte(0x26); Byte(8); break;
                    case SqlType.DateTime: Byte(0x6F); Byte(8); break;
                    case SqlType.Float: Byte(0x6D); Byte(8); break;
                    case SqlType.VarBinary: Byte(0xA5); UShort(0xFFFF); break;
                    default: Byte(0xE7); UShort(0xFFFF); Bytes(Collation); break;
                }
                BVarChar(result.Names[i]);
            }
        }

        public void Row(ResultSet result, object[] row)
        {
            Byte(0xD1);
            for (int i = 0; i < row.Length; i++)
            {
                var value = row[i];
                switch (result.Types[i])
                {
                    case SqlType.NVarChar:
                        Plp(value == null ? null : Encoding.Unicode.GetBytes((string)value));
                        break;
                    case SqlType.VarBinary:
                        Plp((byte[])value);
                        break;
                    case SqlType.UniqueIdentifier:
                        Fixed(value == null ? null : ((Guid)value).ToByteArray());
                        break;
                    case SqlType.Bit:
                        Fixed(value == null ? null : new[] { (bool)value ? (byte)1 : (byte)0 });
                        break;
                    case SqlType.Int:
                        Fixed(value == null ? null : BitConverter.GetBytes((int)value));
                        break;
                    case SqlType.BigInt:
                        Fixed(value == null ? null : BitConverter.GetBytes((long)value));
                        break;
                    case SqlType.Float:
                        Fixed(value == null ? null : BitConverter.GetBytes((double)value));
                        break;
                    case SqlType.DateTime:
                        Fixed(value == null ? null : DateTimeBytes((DateTime)value));
                        break;
                }
            }
        }

        /// <summary>A value with a one-byte length; no bytes mean null.</summary>
        private void Fixed(byte[] value)
        {
            if (value == null)
            {
                Byte(0);
                return;
            }
            Byte((byte)value.Length);
            Bytes(value);
        }

        /// <summary>A (max) value: total length, one chunk, terminator.</summary>
        private void Plp(byte[] value)
        {
            if (value == null)
            {
                Long(-1);
                return;
            }
            Long(value.Length);
            if (value.Length > 0)
            {
                Int(value.Length);
                Bytes(value);
            }
            Int(0);
        }

        /// <summary>datetime: days since 1900-01-01, then 1/300 seconds since midnight.</summary>
        private static byte[] DateTimeBytes(DateTime value)
        {
            int days = (value.Date - BaseDate).Days;
            long ticks = (long)Math.Round(value.TimeOfDay.TotalMilliseconds * 0.3);
            if (ticks >= 300L * 86400)
            {
                days++;
                ticks = 0;
            }
            var bytes = new byte[8];
            BitConverter.GetBytes(days).CopyTo(bytes, 0);
            BitConverter.GetBytes((uint)ticks).CopyTo(bytes, 4);
            return bytes;
        }

        public static DateTime ReadDateTime(int days, uint ticks)
        {
            return BaseDate.AddDays(days).AddMilliseconds(Math.Round(ticks / 0.3));
        }

        /// <summary>Sends the reply as packets of type 4 (tabular result), the last marked end of message.</summary>
        public void Send(Stream stream, int packetSize)
        {
            var data = ToArray();
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(packetSize - 8, data.Length - offset);
                bool last = offset + length >= data.Length;
                var packet = new byte[length + 8];
                packet[0] = 4;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                // The SPID bytes and the window byte of the header stay zero here, whereas SQL
                // Server puts the session's process id in the SPID bytes.
                packet[6] = packetId++;
                Array.Copy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < data.Length);
            stream.Flush();
        }
    }
}

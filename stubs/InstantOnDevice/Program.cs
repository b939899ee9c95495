// Stand-in for an instant-on device announcing itself to the service's device SSL listener: it
// connects over TLS (taking the listener's certificate as it comes, as a device without a trust
// anchor does), sends its statement of health and reads the reply.
// The statement is one TLV of type 1 (2-byte type, 2-byte length, big-endian) holding attribute
// TLVs: 1 the version (2 bytes), 2 correlation bytes, and the device's text fields (UTF-8) by
// number: 1017 product name, 1025 MAC address, 1026 IP address, 1028 serial number, 1030 host
// name. The reply is a TLV of type 2 whose attribute 3 is the result (4 bytes: 0 healthy,
// 1 authentication failure).
//   mono InstantOnDevice.exe --port 8443 --address 192.0.2.20 --mac 00:00:5E:00:53:20
//        --serial CNB0000020 --name "Office Printer" --hostname npi20.example.test [--version 1]
// It prints "result: N", or "no reply" when the listener closes the connection without one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;

namespace InstantOnDevice
{
    public static class Program
    {
        public const int ProductName = 1017;
        public const int MacAddress = 1025;
        public const int IpAddress = 1026;
        public const int SerialNumber = 1028;
        public const int HostName = 1030;

        public static int Main(string[] args)
        {
            string host = "127.0.0.1";
            int port = 0;
            int version = 1;
            Dictionary<int, string> fields = new Dictionary<int, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--host": host = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--version": version = int.Parse(args[i + 1]); break;
                    case "--name": fields[ProductName] = args[i + 1]; break;
                    case "--mac": fields[MacAddress] = args[i + 1]; break;
                    case "--address": fields[IpAddress] = args[i + 1]; break;
                    case "--serial": fields[SerialNumber] = args[i + 1]; break;
                    case "--hostname": fields[HostName] = args[i + 1]; break;
                }
            }

            if (port == 0)
            {
                Console.Error.WriteLine("usage: InstantOnDevice --port PORT [--host HOST] [--version N] --address IP --mac MAC --serial SN --name NAME --hostname HOST");
                return 2;
            }

            int? result = Announce(host, port, Statement(version, fields));
            Console.WriteLine(result.HasValue ? "result: " + result.Value : "no reply");
            return 0;
        }

        /// <summary>
        /// The statement of health with the version, four random correlation bytes and the fields.
        /// </summary>
        public static byte[] Statement(int version, IDictionary<int, string> fields)
        {
            byte[] correlation = new byte[4];
            new Random().NextBytes(correlation);
            List<byte> attributes = new List<byte>();
            AppendTlv(attributes, 1, new[] { (byte)(version >> 8), (byte)version });
            AppendTlv(attributes, 2, correlation);
            foreach (KeyValuePair<int, string> field in fields)
            {
                AppendTlv(attributes, field.Key, Encoding.UTF8.GetBytes(field.Value));
            }
            List<byte> packet = new List<byte>();
            AppendTlv(packet, 1, attributes.ToArray());
            return packet.ToArray();
        }

        /// <summary>
        /// Sends the statement and returns the reply's result; null when there is no reply.
        /// </summary>
        public static int? Announce(string host, int port, byte[] statement)
        {
            using (TcpClient client = new TcpClient(host, port))
            using (SslStream ssl = new SslStream(client.GetStream(), false, (sender, certificate, chain, errors) => true))
            {
                ssl.AuthenticateAsClient(host);
                ssl.ReadTimeout = 30000;
                ssl.Write(statement);
                ssl.Flush();

                byte[] header = new byte[4];
                if (!ReadFully(ssl, header))
                {
                    return null;
                }
                byte[] value = new byte[(header[2] << 8) | header[3]];
                if (!ReadFully(ssl, value))
                {
                    return null;
                }
                for (int offset = 0; offset + 4 <= value.Length;)
                {
                    int number = (value[offset] << 8) | value[offset + 1];
                    int length = (value[offset + 2] << 8) | value[offset + 3];
                    offset += 4;
                    if (number == 3 && length == 4)
                    {
                        return (value[offset] << 24) | (value[offset + 1] << 16) | (value[offset + 2] << 8) | value[offset + 3];
                    }
                    offset += length;
                }
                return null;
            }
        }

        private static void AppendTlv(List<byte> packet, int number, byte[] value)
        {
            packet.Add((byte)(number >> 8));
            packet.Add((byte)number);
            packet.Add((byte)(value.Length >> 8));
            packet.Add((byte)value.Length);
            packet.AddRange(value);
        }

        /// <summary>
        /// False when the listener ends the connection first.
        /// </summary>
        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int offset = 0;
            try
            {
                while (offset < buffer.Length)
                {
                    int read = stream.Read(buffer, offset, buffer.Length - offset);
                    if (read <= 0)
                    {
                        return false;
                    }
                    offset += read;
                }
            }
            catch (IOException)
            {
                return false;
            }
            return true;
        }
    }
}

using System.Net;
using System.Net.Sockets;

namespace Common
{
    /// <summary>
    /// DNS helpers.
    /// </summary>
    public static class DnsResolverStatic
    {
        /// <summary>What a list of addresses to resolve holds.</summary>
        public enum AddressType
        {
            IP = 0
        }

        /// <summary>True when the text is an IPv4 address in dotted form.</summary>
        public static bool IsIPv4Type(string address)
        {
            IPAddress parsed;
            return !string.IsNullOrEmpty(address)
                && address.Split('.').Length == 4
                && IPAddress.TryParse(address, out parsed)
                && parsed.AddressFamily == AddressFamily.InterNetwork;
        }

        /// <summary>The host name of an address, or an empty string when it does not resolve.</summary>
        public static string ResolveIpToHostname(string ipAddress)
        {
            try
            {
                return Dns.GetHostEntry(ipAddress).HostName;
            }
            catch (SocketException)
            {
                return string.Empty;
            }
        }
    }
}

/*
 * Records the IP address, MAC address, host name and port a device was reached at; neither
 * constructor leaves a string null, and neither sets the port, so it starts at 0.
 */
namespace DataObjects
{
    /// <summary>
    /// The connection a device was reached at, as recorded with a device reference.
    /// </summary>
    public class ConnectionReference
    {
        public ConnectionReference()
        {
            this.ConnectionRefIPAddress = string.Empty;
            this.ConnectionRefMacAddress = string.Empty;
            this.ConnectionRefHostName = string.Empty;
        }

        /// <summary>
        /// Argument order is IP, MAC, host name, unlike Connection's MAC, IP, host name.
        /// </summary>
        public ConnectionReference(string ipAddress, string macAddress, string hostName)
        {
            this.ConnectionRefIPAddress = ipAddress ?? string.Empty;
            this.ConnectionRefMacAddress = macAddress ?? string.Empty;
            this.ConnectionRefHostName = hostName ?? string.Empty;
        }

        public string ConnectionRefIPAddress { get; set; }

        public string ConnectionRefMacAddress { get; set; }

        public string ConnectionRefHostName { get; set; }

        public int ConnectionRefPort { get; set; }
    }
}

namespace DataObjects
{
    /// <summary>
    /// One network address a device was seen at: MAC address, IP address and host name. A
    /// device keeps its connections in DeviceToConnectionsTable.
    /// </summary>
    public class Connection
    {
        public Connection(string macAddress, string ipAddress, string hostName)
        {
            this.MacAddress = macAddress ?? string.Empty;
            this.IPAddress = ipAddress ?? string.Empty;
            this.HostName = hostName ?? string.Empty;
        }

        public string MacAddress { get; set; }

        public string IPAddress { get; set; }

        public string HostName { get; set; }
    }
}

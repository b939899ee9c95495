using System;

namespace DataObjects
{
    /// <summary>
    /// The few values of a device a task needs to plan its work: ID, address and host name,
    /// with the results of resolving the host name again.
    /// </summary>
    public class DeviceSummary
    {
        public DeviceSummary(Guid id, string ipAddress, string hostName)
        {
            this.ID = id;
            this.IPAddress = ipAddress ?? string.Empty;
            this.HostName = hostName ?? string.Empty;
        }

        public Guid ID { get; private set; }

        public string IPAddress { get; set; }

        public string HostName { get; set; }

        public bool IpAddressChanged { get; set; }

        public bool HostNameResolutionFailed { get; set; }

        public bool HasHostName()
        {
            return !string.IsNullOrEmpty(this.HostName);
        }
    }
}

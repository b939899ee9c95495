// Stand-in for the device-communication platform's discovery library: what discovery learned
// about one device.
namespace HP.IndependentDiscovery
{
    public class PrinterIdentificationTicket
    {
        public string IPv4Address { get; internal set; }

        public string SerialNumber { get; internal set; }

        public string ModelName { get; internal set; }

        public string MacAddress { get; internal set; }

        public string HostName { get; internal set; }

        /// <summary>
        /// The device's own system name.
        /// </summary>
        public string SytemName { get; internal set; }

        public string PrinterFirmwareVersion { get; internal set; }

        /// <summary>
        /// The firmware version of the device's network interface.
        /// </summary>
        public string NicVersion { get; internal set; }
    }
}

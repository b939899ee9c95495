using System;

namespace DataObjects
{
    /// <summary>
    /// A device by its database ID and name, with the connection it was reached at, as recorded
    /// with recommendations and assessment logs.
    /// </summary>
    public class DeviceReference
    {
        public DeviceReference()
        {
            this.DeviceName = string.Empty;
            this.ConnectionRef = new ConnectionReference();
        }

        public DeviceReference(Device device)
        {
            this.DeviceDBRef = device.ID;
            this.DeviceName = device.Name ?? string.Empty;
            this.ConnectionRef = device.ActiveConnectionRef;
        }

        public Guid DeviceDBRef { get; set; }

        public string DeviceName { get; set; }

        public ConnectionReference ConnectionRef { get; set; }

        public string ConnectionInfoString()
        {
            return "ip: " + this.ConnectionRef.ConnectionRefIPAddress + " mac: " + this.ConnectionRef.ConnectionRefMacAddress + " host: " + this.ConnectionRef.ConnectionRefHostName + " db id: " + this.DeviceDBRef;
        }
    }
}

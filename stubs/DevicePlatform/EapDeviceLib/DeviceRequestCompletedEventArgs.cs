// Stand-in for the device-communication platform: raised by the device manager once one device of
// a request has answered.
using System;

namespace EapDeviceLib
{
    public class DeviceRequestCompletedEventArgs : EventArgs
    {
        internal DeviceRequestCompletedEventArgs(Guid clientRequestId, Guid deviceRequestId)
        {
            this.ClientRequestId = clientRequestId;
            this.DeviceRequestId = deviceRequestId;
        }

        public Guid ClientRequestId { get; private set; }

        public Guid DeviceRequestId { get; private set; }
    }
}

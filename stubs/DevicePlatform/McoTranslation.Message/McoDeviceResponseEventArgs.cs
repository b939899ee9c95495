// Stand-in for the device-communication platform: raised with each device's answer to a request.
using System;

namespace McoTranslation.Message
{
    public class McoDeviceResponseEventArgs : EventArgs
    {
        internal McoDeviceResponseEventArgs(Guid clientRequestId, McoDeviceRequest request, McoDeviceResponse response)
        {
            this.ClientRequestId = clientRequestId;
            this.DeviceRequestId = Guid.NewGuid();
            this.McoDeviceRequest = request;
            this.McoDeviceResponse = response;
        }

        /// <summary>
        /// The Id of the McoDevicesRequest.
        /// </summary>
        public Guid ClientRequestId { get; private set; }

        /// <summary>
        /// The Id of this device's part of the request.
        /// </summary>
        public Guid DeviceRequestId { get; private set; }

        public McoDeviceRequest McoDeviceRequest { get; private set; }

        public McoDeviceResponse McoDeviceResponse { get; private set; }
    }
}

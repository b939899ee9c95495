// Stand-in for the device-communication platform: raised by the device manager once a request
// has answered for all of its devices.
using System;

namespace EapDeviceLib
{
    public class ClientRequestCompletedEventArgs : EventArgs
    {
        internal ClientRequestCompletedEventArgs(Guid requestId)
        {
            this.RequestId = requestId;
        }

        public Guid RequestId { get; private set; }
    }
}

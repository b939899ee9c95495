// Stand-in for the device-communication platform: raised once a request has answered for all of
// its devices (or was cancelled).
using System;

namespace McoTranslation.Message
{
    public class McoDevicesRequestCompletedEventArgs : EventArgs
    {
        internal McoDevicesRequestCompletedEventArgs(Guid requestId)
        {
            this.RequestId = requestId;
        }

        public Guid RequestId { get; private set; }
    }
}

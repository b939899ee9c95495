// Stand-in for the device-communication platform: the error the platform throws when it cannot
// take a request (here: the device file is missing or unreadable).
using System;

namespace EapDeviceLib
{
    public class EapException : Exception
    {
        public EapException(string message)
            : base(message)
        {
        }

        public EapException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

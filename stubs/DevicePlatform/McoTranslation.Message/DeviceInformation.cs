// Stand-in for the device-communication platform: one device of a request, with the credentials
// to use on it and the kind of operation.
using EapDeviceLib;

namespace McoTranslation.Message
{
    public class DeviceInformation
    {
        public string DeviceAddress { get; set; }

        public DeviceCredentials DeviceCredentials { get; set; }

        public RequestOperationType RequestOperationType { get; set; }
    }
}

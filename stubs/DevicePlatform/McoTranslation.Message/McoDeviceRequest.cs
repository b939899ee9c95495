// Stand-in for the device-communication platform: the part of a request that went to one device,
// as reported with that device's answer.
namespace McoTranslation.Message
{
    public class McoDeviceRequest
    {
        internal McoDeviceRequest(DeviceInformation device)
        {
            this.DeviceAddress = device.DeviceAddress;
        }

        /// <summary>
        /// The address exactly as it was given in the request.
        /// </summary>
        public string DeviceAddress { get; private set; }
    }
}

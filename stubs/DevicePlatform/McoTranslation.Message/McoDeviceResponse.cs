// Stand-in for the device-communication platform: one device's answer to a request: the result
// for the device, how each credential fared, and the MCOs (filled only when the device result is
// eapSuccess).
using EapDeviceLib;

namespace McoTranslation.Message
{
    public class McoDeviceResponse : McoResponse
    {
        internal McoDeviceResponse(DeviceResultCode resultCode, DeviceAuthenticationResponse authentication)
        {
            this.DeviceResultCode = resultCode;
            this.DeviceResultReason = DeviceResultReason.None;
            this.DeviceAuthenticationResponse = authentication;
        }

        public DeviceResultCode DeviceResultCode { get; private set; }

        public DeviceResultReason DeviceResultReason { get; private set; }

        public DeviceAuthenticationResponse DeviceAuthenticationResponse { get; private set; }
    }
}

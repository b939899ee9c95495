// Stand-in for the device-communication platform: the result of a whole device in an answer.
// The callers use several names for some results.
namespace EapDeviceLib
{
    public enum DeviceResultCode
    {
        eapSuccess = 0,
        Success = eapSuccess,

        // The device answered, but the request failed on the client side.
        eapFailed = 1,
        FailedClient = eapFailed,

        // The device answered with an error of its own.
        eapDeviceError = 2,
        FailedServer = eapDeviceError,

        eapNotSupported = 3,
        eapNotEnoughDeviceCredentials = 4,
        eapAuthenticationFailure = 5,
        eapCommunicationError = 6,
        eapUnreachable = 7,
        eapMissingDeviceidentity = 8,
        eapNotAuthorized = 9
    }
}

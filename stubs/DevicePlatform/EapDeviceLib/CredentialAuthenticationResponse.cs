// Stand-in for the device-communication platform: how one credential fared on a device.
// eapCredentialBlocked means the credential was not tried (none was sent).
namespace EapDeviceLib
{
    public enum CredentialAuthenticationResponse
    {
        eapSuccess,
        eapFailure,
        eapError,
        eapTimeout,
        eapCredentialBlocked
    }
}

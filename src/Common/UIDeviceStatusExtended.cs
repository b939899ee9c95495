/*
 * Numbers the detailed device statuses the user interface shows, 0 to 28; each error meaning has a
 * short Error name and a longer descriptive alias with the same value.
 */
namespace Common
{
    /// <summary>
    /// Detailed device status as the user interface shows it. The group filter compares these
    /// by name, so only members of one meaning share a value.
    /// </summary>
    public enum UIDeviceStatusExtended
    {
        None = 0,
        NotTried = 1,
        /// <summary>
        /// Completed is 2 here but 1 in UIDeviceStatus, and NotTried is 1 here but 0 there, so
        /// casting one enum to the other shifts the meaning.
        /// </summary>
        Completed = 2,
        DeviceAssessedSuccess = Completed,
        Good = 3,
        NoInfo = 4,
        DeviceAssessedButNoInformation = NoInfo,
        Error = 5,
        DeviceAssessedWithErrors = Error,
        ErrorNetworkConnection = 6,
        NetworkConnectionError = ErrorNetworkConnection,
        ErrorCredentials_FailedSNMP = 7,
        SNMPCredentialFailed = ErrorCredentials_FailedSNMP,
        ErrorNotSupported = 8,
        DeviceNotSupported = ErrorNotSupported,
        Error_EWS = 9,
        EWSError = Error_EWS,
        ErrorCredentials_FailedAdmin = 10,
        AdminCredentialFailed = ErrorCredentials_FailedAdmin,
        ErrorNotAuthorized = 11,
        NotAuthorized = ErrorNotAuthorized,
        License_Required = 12,
        LicenseRequiredForAssessment = License_Required,
        ErrorHostResolution = 13,
        HostResolutionError = ErrorHostResolution,
        /// <summary>
        /// From UNKNOWN (14) to Unreachable (28) each value has one name, so ToString returns
        /// exactly that name.
        /// </summary>
        UNKNOWN = 14,
        INITIAL_SETTING = 15,
        PENDING = 16,
        UNVERIFIED = 17,
        All_Devices = 18,
        Not_Managed = 19,
        Not_Secure = 20,
        Insecure_And_Compliant = 21,
        Insecure_And_Not_Compliant = 22,
        Insecure_And_Unreachable = 23,
        Secure = 24,
        Secure_And_Compliant = 25,
        Secure_And_Not_Compliant = 26,
        Secure_And_Unreachable = 27,
        Unreachable = 28
    }
}

namespace Common
{
    /// <summary>
    /// Whether a device credential works (stored per credential on the device).
    /// </summary>
    public enum LSCredentialStatus
    {
        unknown = 0,
        Unknown = unknown,
        NotTried = 1,
        NotSet = NotTried,
        works = 2,
        Works = works,
        Yes = works,
        Success = works,
        doesNotWork = 3,
        No = doesNotWork,
        Failed = doesNotWork,
        noCredentials = 4,
        timedOut = 5,
        readOnlyAccess = 6,
        ErrorNoCommunicationsPossible = 7,
        BlockedFromCommunication = 8,
        SslValidationFailed = 9
    }
}

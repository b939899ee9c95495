namespace Common
{
    /// <summary>
    /// Whether a device credential works (stored per credential on the device). Declared in
    /// value order so that Mono's ToString gives NotTried, Success and Failed, the names the
    /// reports build their display-text keys from.
    /// </summary>
    public enum LSCredentialStatus
    {
        unknown = 0,
        Unknown = unknown,
        NotSet = 1,
        NotTried = NotSet,
        works = 2,
        Success = works,
        Works = works,
        Yes = works,
        Failed = 3,
        doesNotWork = Failed,
        No = Failed,
        noCredentials = 4,
        timedOut = 5,
        readOnlyAccess = 6,
        ErrorNoCommunicationsPossible = 7,
        BlockedFromCommunication = 8,
        SslValidationFailed = 9
    }
}

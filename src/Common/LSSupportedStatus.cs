namespace Common
{
    /// <summary>
    /// Whether a device model or firmware is supported.
    /// </summary>
    public enum LSSupportedStatus
    {
        Unknown = 0,
        works = 1,
        Supported = works,
        doesNotWork = 2,
        NotSupported = doesNotWork,
        NoInformation = 3,
        Error = 4
    }
}

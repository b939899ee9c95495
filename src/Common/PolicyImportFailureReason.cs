namespace Common
{
    /// <summary>
    /// Why a policy import failed.
    /// </summary>
    public enum PolicyImportFailureReason
    {
        Unknown = 0,
        InvalidPolicy = 1,
        FileNameSpecialChars = 2,
        InvalidPassphrase = 3,
        LowerPolicyVersion = 4
    }
}

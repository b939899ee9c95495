namespace LocksmithXMLRepository
{
    /// <summary>
    /// The answer of a device password check, reported as the value's text: whether a password
    /// is set and whether it matches the password the check was given (for SNMPv3 credentials
    /// also which encryption matched).
    /// </summary>
    public enum PasswordResultType
    {
        NOT_SET,
        PASSWORD_SET,
        SET_Match,
        SET_NoMatch,
        SET_UnknownMatch,
        SET_Match_MD5DES,
        SET_Match_SHA1AES,
        SET_NoMatch_MD5DES,
        SET_NoMatch_SHA1AES,
        NOT_SET_MD5DES,
        NOT_SET_SHA1AES
    }
}

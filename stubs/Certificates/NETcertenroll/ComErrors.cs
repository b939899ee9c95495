// Stand-in for the Windows certificate-enrolment COM library: the HRESULTs its calls fail with,
// as the COMExceptions a caller of the interop assembly receives.
namespace NETcertenroll
{
    internal static class ComErrors
    {
        /// <summary>
        /// NTE_BAD_FLAGS: the key provider refuses the key parameters (e.g. an unsupported length).
        /// </summary>
        public const int BadFlags = unchecked((int)0x80090009);

        /// <summary>
        /// CRYPT_E_NOT_FOUND: no algorithm or object of that name.
        /// </summary>
        public const int NotFound = unchecked((int)0x80092004);

        /// <summary>
        /// E_INVALIDARG.
        /// </summary>
        public const int InvalidArgument = unchecked((int)0x80070057);

        /// <summary>
        /// HRESULT_FROM_WIN32(ERROR_INVALID_STATE): an object used before it was initialized.
        /// </summary>
        public const int InvalidState = unchecked((int)0x8007139F);
    }
}

namespace LocksmithCore
{
    /// <summary>
    /// Processing a certificate failed.
    /// </summary>
    public class ExceptionCertificateProcessing : LocksmithException
    {
        public ExceptionCertificateProcessing(string message)
            : base(message)
        {
        }
    }
}

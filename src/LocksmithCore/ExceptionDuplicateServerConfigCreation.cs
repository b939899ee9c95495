namespace LocksmithCore
{
    /// <summary>
    /// A server configuration already exists; only one may be created.
    /// </summary>
    public class ExceptionDuplicateServerConfigCreation : LocksmithException
    {
        public ExceptionDuplicateServerConfigCreation(string message)
            : base(message)
        {
        }
    }
}

namespace LocksmithCore
{
    /// <summary>
    /// The requested object does not exist.
    /// </summary>
    public class ExceptionNotFound : LocksmithException
    {
        public ExceptionNotFound()
        {
        }

        public ExceptionNotFound(string message)
            : base(message)
        {
        }
    }
}

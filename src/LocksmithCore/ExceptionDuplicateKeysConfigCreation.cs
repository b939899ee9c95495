namespace LocksmithCore
{
    /// <summary>
    /// The data keys already exist; only one set may be created.
    /// </summary>
    public class ExceptionDuplicateKeysConfigCreation : LocksmithException
    {
        public ExceptionDuplicateKeysConfigCreation(string message)
            : base(message)
        {
        }
    }
}

namespace LocksmithCore
{
    /// <summary>
    /// The object is locked by another user.
    /// </summary>
    public class ExceptionObjectLocked : LocksmithException
    {
        public ExceptionObjectLocked(string message)
            : base(message)
        {
        }
    }
}

namespace LocksmithCore
{
    /// <summary>
    /// An object of that name already exists.
    /// </summary>
    public class ExceptionDuplicateName : LocksmithException
    {
        public ExceptionDuplicateName(string message)
            : base(message)
        {
        }
    }
}

namespace LocksmithCore
{
    /// <summary>
    /// The object failed validation.
    /// </summary>
    public class ExceptionValidation : LocksmithException
    {
        public ExceptionValidation(string message)
            : base(message)
        {
        }
    }
}

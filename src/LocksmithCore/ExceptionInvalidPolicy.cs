namespace LocksmithCore
{
    /// <summary>
    /// The policy of a task is missing or not valid.
    /// </summary>
    public class ExceptionInvalidPolicy : LocksmithException
    {
        public ExceptionInvalidPolicy(string message)
            : base(message)
        {
        }
    }
}

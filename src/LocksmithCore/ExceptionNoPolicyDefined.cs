namespace LocksmithCore
{
    /// <summary>
    /// No policy is defined for the operation.
    /// </summary>
    public class ExceptionNoPolicyDefined : LocksmithException
    {
        public ExceptionNoPolicyDefined(string message)
            : base(message)
        {
        }
    }
}

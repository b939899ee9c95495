namespace LocksmithCore
{
    /// <summary>
    /// The operation is not allowed on the object in its current state.
    /// </summary>
    public class ExceptionInvalidOperation : LocksmithException
    {
        public ExceptionInvalidOperation(string message)
            : base(message)
        {
        }
    }
}

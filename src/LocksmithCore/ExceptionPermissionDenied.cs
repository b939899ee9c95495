namespace LocksmithCore
{
    /// <summary>
    /// The caller may not perform the operation.
    /// </summary>
    public class ExceptionPermissionDenied : LocksmithException
    {
        public ExceptionPermissionDenied(string message)
            : base(message)
        {
        }
    }
}

namespace LocksmithCore
{
    /// <summary>
    /// A device message received by the listener could not be handled.
    /// </summary>
    public class ExceptionPackagerHdap : LocksmithException
    {
        public ExceptionPackagerHdap(string message)
            : base(message)
        {
        }
    }
}

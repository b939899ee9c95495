namespace LocksmithCore
{
    /// <summary>
    /// A stored object was changed or removed by someone else since it was read.
    /// </summary>
    public class ExceptionDatabaseStaleData : ExceptionDatabase
    {
        public ExceptionDatabaseStaleData(string message)
            : base(message)
        {
        }
    }
}

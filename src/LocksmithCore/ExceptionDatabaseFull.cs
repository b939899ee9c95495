using System;

namespace LocksmithCore
{
    /// <summary>
    /// The database has no room left.
    /// </summary>
    public class ExceptionDatabaseFull : ExceptionDatabase
    {
        public ExceptionDatabaseFull(string message)
            : base(message)
        {
        }

        public ExceptionDatabaseFull(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

/*
 * Exception for failed database operations, optionally wrapping the underlying error; the
 * connection, full and stale-data exceptions derive from it.
 */
using System;

namespace LocksmithCore
{
    /// <summary>
    /// A database operation failed.
    /// </summary>
    public class ExceptionDatabase : LocksmithException
    {
        public ExceptionDatabase(string message)
            : base(message)
        {
        }

        public ExceptionDatabase(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

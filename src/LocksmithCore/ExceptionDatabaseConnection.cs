/*
 * Signals an unreachable database; because it derives from ExceptionDatabase, handlers for that
 * type also catch it, and it can wrap the original connection error.
 */
using System;

namespace LocksmithCore
{
    /// <summary>
    /// The database could not be reached.
    /// </summary>
    public class ExceptionDatabaseConnection : ExceptionDatabase
    {
        public ExceptionDatabaseConnection(string message)
            : base(message)
        {
        }

        public ExceptionDatabaseConnection(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

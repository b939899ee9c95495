using System;
using Common;

namespace LocksmithCore
{
    /// <summary>
    /// Base of the service's own exceptions.
    /// </summary>
    public class LocksmithException : Exception
    {
        public LocksmithException()
        {
        }

        public LocksmithException(string message)
            : base(message)
        {
        }

        public LocksmithException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Logs the message as an error and returns the exception for the caller to throw.
        /// </summary>
        public static LocksmithException CreateAndProcessLocksmithException(string message)
        {
            LocksmithLog.ServiceLogger.Error("LocksmithException: " + message);
            return new LocksmithException(message);
        }
    }
}

using Common;

namespace LocksmithCore
{
    /// <summary>
    /// A policy document or policy operation is not valid.
    /// </summary>
    public class LocksmithPolicyException : LocksmithException
    {
        public LocksmithPolicyException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Logs the message as an error and returns the exception for the caller to throw.
        /// </summary>
        public static LocksmithPolicyException CreateAndProcessPolicyException(string message)
        {
            LocksmithLog.ServiceLogger.Error("LocksmithPolicyException: " + message);
            return new LocksmithPolicyException(message);
        }
    }
}

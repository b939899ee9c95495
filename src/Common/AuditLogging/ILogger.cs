using System;

namespace Common.AuditLogging
{
    /// <summary>
    /// The audit and function logs of the service.
    /// </summary>
    public interface ILogger
    {
        void Info(string message);

        /// <summary>
        /// An audit entry: what was done, by whom, from which address, with which outcome.
        /// </summary>
        void Info(string message, string userName, string ipAddress, AuditLoggingOutcome outcome = AuditLoggingOutcome.Success);

        void Warn(string message, Exception exception);

        void Error(string message);
    }
}

using System;
using log4net;

namespace Common.AuditLogging
{
    /// <summary>
    /// ILogger that writes to a named log4net logger; the host's log4net configuration gives
    /// that logger its file appender.
    /// </summary>
    public class FileLogger : ILogger
    {
        private readonly ILog log;

        public FileLogger(string loggerName)
        {
            this.log = LogManager.GetLogger(loggerName);
        }

        public void Info(string message)
        {
            this.log.Info(message);
        }

        public void Info(string message, string userName, string ipAddress, AuditLoggingOutcome outcome = AuditLoggingOutcome.Success)
        {
            this.log.Info(string.Format("{0} | User: {1} | Address: {2} | Outcome: {3}", message, userName, ipAddress, outcome));
        }

        public void Warn(string message, Exception exception)
        {
            this.log.Warn(message, exception);
        }

        public void Error(string message)
        {
            this.log.Error(message);
        }
    }
}

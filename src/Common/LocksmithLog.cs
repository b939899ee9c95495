using log4net;

namespace Common
{
    /// <summary>
    /// The service's named log4net loggers. Their appenders and levels come from the log4net
    /// section of the host's configuration (XmlConfigurator.Configure at start-up).
    /// </summary>
    public static class LocksmithLog
    {
        /// <summary>Business logic, tasks and the WCF operations.</summary>
        public static readonly ILog ServiceLogger = LogManager.GetLogger("ServiceLogger");

        /// <summary>Database access.</summary>
        public static readonly ILog DataLogger = LogManager.GetLogger("DataLogger");

        /// <summary>Operations started from the user interface (e.g. discovery).</summary>
        public static readonly ILog UILogger = LogManager.GetLogger("UILogger");

        /// <summary>The manager classes called by the web layer.</summary>
        public static readonly ILog WebLogger = LogManager.GetLogger("WebLogger");

        /// <summary>Assessment of device settings against a policy.</summary>
        public static readonly ILog AssessmentLogger = LogManager.GetLogger("AssessmentLogger");
    }
}

using log4net;

namespace Common.AuditLogging
{
    /// <summary>
    /// Sets up the audit logging of the process before log4net reads its configuration: the
    /// global context property "AuditLogSource" tells the configuration (e.g. in a file name,
    /// %property{AuditLogSource}) whether the service or the web layer writes the audit log.
    /// </summary>
    public static class AuditDataConstants
    {
        private const string AuditLogSourceProperty = "AuditLogSource";

        public static void InitializeServiceAppLogging()
        {
            GlobalContext.Properties[AuditLogSourceProperty] = "Service";
        }

        public static void InitializeWebAuditLogging()
        {
            GlobalContext.Properties[AuditLogSourceProperty] = "Web";
        }
    }
}

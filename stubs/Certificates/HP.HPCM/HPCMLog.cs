// Stand-in for the certificate-management service client: its log, a log4net logger named
// "HPCM" (configured with the host's log4net settings).
using log4net;

namespace HP.HPCM
{
    public static class HPCMLog
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(HPCMLog).Assembly, "HPCM");

        public static ILog Logger
        {
            get { return logger; }
        }
    }
}

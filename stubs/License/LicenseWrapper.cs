// Stand-in for the licence server client. There is no licence server here: every call that would
// reach the server fails as a client with no server to reach does (EndpointNotFoundException),
// TestConnection answers false, the status shows no connection and no licences, and no licensed
// feature is present. The licence object the caller passes (its feature list) is taken as object,
// since this assembly cannot see the program's own types.
using System.ServiceModel;

namespace TaskManager
{
    public sealed class LicenseWrapper
    {
        private static readonly LicenseWrapper instance = new LicenseWrapper();

        private LicenseWrapper()
        {
        }

        public static LicenseWrapper Instance
        {
            get { return instance; }
        }

        public void Init(string ipAddress, object license, bool okToLogErrors, bool firstTime)
        {
            throw NoServer("connect from " + ipAddress);
        }

        public void Heartbeat(object license, bool okToLogErrors, bool firstTime)
        {
            throw NoServer("send the heartbeat");
        }

        public bool CheckOut(int numLicenses, ref int numSeatsMissing)
        {
            throw NoServer("check out " + numLicenses + " licences");
        }

        public bool CheckIn(int numLicenses)
        {
            throw NoServer("check in " + numLicenses + " licences");
        }

        public bool AddLicense(byte[] licenseFile, string fileName, object license)
        {
            throw NoServer("add the licence file " + fileName);
        }

        public bool TestConnection()
        {
            return false;
        }

        /// <summary>
        /// What the client knows of its licences: it has never reached a server, so no connection
        /// and no licences.
        /// </summary>
        public LicenseData GetLicenseStatus()
        {
            return new LicenseData();
        }

        public bool IsLicenseCMPS(object license)
        {
            return false;
        }

        public bool IsLicenseLimitedPolicy(object license)
        {
            return false;
        }

        private static EndpointNotFoundException NoServer(string action)
        {
            return new EndpointNotFoundException("No licence server can be reached to " + action + ": this installation has no licence server");
        }
    }
}

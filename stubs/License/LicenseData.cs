// Stand-in for the licence server client: the licence status it reports.
using System;

namespace TaskManager
{
    public class LicenseData
    {
        public int numberDaysUntilLicenseExpire;
        public int numberLicensesAssigned;
        public int numberLicensesAvailable;
        public int numberLicensesTotal;

        /// <summary>
        /// DateTime.MinValue: never connected.
        /// </summary>
        public DateTime lastTimeConnectedToLicenseServer = DateTime.MinValue;

        public string licenseSession;
        public string serverSecurityToken;
        public string clientSecurityToken;
        public bool connectionStatusOk;

        public string DebugString()
        {
            return string.Format(
                "LicenseData: connectionStatusOk={0} total={1} assigned={2} available={3} daysUntilExpire={4} lastConnected={5} session={6}",
                this.connectionStatusOk, this.numberLicensesTotal, this.numberLicensesAssigned, this.numberLicensesAvailable,
                this.numberDaysUntilLicenseExpire, this.lastTimeConnectedToLicenseServer, this.licenseSession ?? "(none)");
        }
    }
}

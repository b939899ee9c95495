/*
 * Holds the service's settings as a ServerConfigTable row that refers to a Server row through
 * Server_REF. A new configuration is prepared with Init, which creates the Server, sets the
 * listener and SMTP ports and then calls UpdateLocalAddresses to fill the host name and IPv4
 * addresses. UpdateLocalAddresses can be called again later to refresh them. SetActivePolicy saves
 * the object itself. IsReportOnly, StartSSLListner and BuildDebugInfoString only read fields.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Common;

namespace DataObjects
{
    /// <summary>
    /// The service's settings: the server it runs on and its addresses, the global and default
    /// credential sets, the device announcement (SSL listener) settings, SMTP settings, report
    /// options and the licence figures.
    /// </summary>
    [DBTable("ServerConfigTable")]
    public class ServerConfig : BaseDataObjects
    {
        /// <summary>
        /// This is the port Init writes into HdapConnectPortNumber.
        /// </summary>
        private const int DEFAULT_HDAP_PORT = 8443;

        /// <summary>
        /// The constructor leaves Server null and both ports at 0. Init sets all three, and
        /// UpdateLocalAddresses creates the Server when it is missing.
        /// </summary>
        public ServerConfig()
        {
            this.Hostname = string.Empty;
            this.IPV4Addresses = string.Empty;
            this.HdapCertThumbprint = string.Empty;
            this.SmtpServer = string.Empty;
            this.SmtpDomain = string.Empty;
            this.SmtpFromAddress = string.Empty;
            this.SmtpUsername = string.Empty;
            this.SmtpPassword = string.Empty;
            this.SmtpEncryptedPassword = string.Empty;
            this.SmtpRecipients = string.Empty;
            this.SmtpSubjectLine = string.Empty;
            this.LicenseSession = string.Empty;
            this.LicenseServerSecurityToken = string.Empty;
            this.LicenseSecurityToken = string.Empty;
            // MinValue comes before any real connection time.
            this.LastTimeConnectedToLicenseServer = DateTime.MinValue;
        }

        #region server

        /// <summary>
        /// Stored by reference in the Server_REF column. It is null on an object that neither Init
        /// nor UpdateLocalAddresses has set up.
        /// </summary>
        [DBColumn("Server_REF")]
        public Server Server { get; set; }

        /// <summary>
        /// UpdateLocalAddresses fills this from Dns.GetHostName and also copies it into Server.Name
        /// and Server.HostName.
        /// </summary>
        [DBColumn("Hostname")]
        public string Hostname { get; set; }

        /// <summary>
        /// The server's IPv4 addresses, comma separated.
        /// </summary>
        [DBColumn("IPV4Addresses")]
        public string IPV4Addresses { get; set; }

        #endregion

        #region credentials and options

        /// <summary>
        /// The constructor does not set this or DefaultCredentialID, so both stay Guid.Empty until
        /// they are assigned.
        /// </summary>
        [DBColumn("GlobalCredentialID")]
        public Guid GlobalCredentialID { get; set; }

        [DBColumn("DefaultCredentialID")]
        public Guid DefaultCredentialID { get; set; }

        [DBColumn("ReportOnly")]
        public bool ReportOnly { get; set; }

        [DBColumn("ResolveIpToHostName")]
        public bool ResolveIpToHostName { get; set; }

        [DBColumn("GeneratePassedRecommendations")]
        public bool GeneratePassedRecommendations { get; set; }

        #endregion

        #region device announcements

        [DBColumn("UseHdapListener")]
        public bool UseHdapListener { get; set; }

        /// <summary>
        /// This is 0 until Init sets it to DEFAULT_HDAP_PORT.
        /// </summary>
        [DBColumn("HdapConnectPortNumber")]
        public int HdapConnectPortNumber { get; set; }

        [DBColumn("HdapAuthenticationMode")]
        public HdapAuthenticationMode HdapAuthenticationMode { get; set; }

        [DBColumn("HdapCertThumbprint")]
        public string HdapCertThumbprint { get; set; }

        [DBColumn("DoSerialNumberAuthenticationHdap")]
        public bool DoSerialNumberAuthenticationHdap { get; set; }

        [DBColumn("DoAutoAssessmentOnHdapAnnouncement")]
        public bool DoAutoAssessmentOnHdapAnnouncement { get; set; }

        [DBColumn("ActiveHdapPolicyID")]
        public Guid ActiveHdapPolicyID { get; set; }

        #endregion

        #region SMTP

        [DBColumn("SmtpServer")]
        public string SmtpServer { get; set; }

        /// <summary>
        /// This is 0 until Init sets it to 25, the standard SMTP port.
        /// </summary>
        [DBColumn("SmtpPort")]
        public int SmtpPort { get; set; }

        [DBColumn("SmtpDomain")]
        public string SmtpDomain { get; set; }

        [DBColumn("SmtpEnableSSL")]
        public bool SmtpEnableSSL { get; set; }

        [DBColumn("SmtpFromAddress")]
        public string SmtpFromAddress { get; set; }

        [DBColumn("SmtpUsername")]
        public string SmtpUsername { get; set; }

        [DBColumn("SmtpPassword")]
        public string SmtpPassword { get; set; }

        /// <summary>
        /// The SMTP password of older configurations, encrypted with DPAPI under the host name.
        /// </summary>
        [DBColumn("SmtpEncryptedPassword")]
        public string SmtpEncryptedPassword { get; set; }

        [DBColumn("SmtpUseDefaultCredentials")]
        public bool SmtpUseDefaultCredentials { get; set; }

        [DBColumn("SmtpRecipients")]
        public string SmtpRecipients { get; set; }

        [DBColumn("SmtpSubjectLine")]
        public string SmtpSubjectLine { get; set; }

        #endregion

        #region licences

        /// <summary>
        /// Nothing here keeps total, assigned and available consistent with one another; each count
        /// is stored as it is set.
        /// </summary>
        [DBColumn("NumberLicensesTotal")]
        public int NumberLicensesTotal { get; set; }

        [DBColumn("NumberLicensesAssigned")]
        public int NumberLicensesAssigned { get; set; }

        [DBColumn("NumberLicensesAvailable")]
        public int NumberLicensesAvailable { get; set; }

        [DBColumn("NumberDaysUntilLicenseExpire")]
        public int NumberDaysUntilLicenseExpire { get; set; }

        [DBColumn("LastTimeConnectedToLicenseServer")]
        public DateTime LastTimeConnectedToLicenseServer { get; set; }

        [DBColumn("LicenseServerConnectionStatus")]
        public LicenseServerConnectionStatus LicenseServerConnectionStatus { get; set; }

        [DBColumn("LicenseSession")]
        public string LicenseSession { get; set; }

        [DBColumn("LicenseServerSecurityToken")]
        public string LicenseServerSecurityToken { get; set; }

        [DBColumn("LicenseSecurityToken")]
        public string LicenseSecurityToken { get; set; }

        #endregion

        /// <summary>
        /// Sets up a new configuration: this machine as the server, the default listener port
        /// and SMTP port, and the machine's addresses.
        /// </summary>
        public void Init()
        {
            // Init replaces any Server already referenced with a new object, so calling it on a
            // loaded configuration swaps that Server object out.
            this.Server = new Server();
            this.HdapConnectPortNumber = DEFAULT_HDAP_PORT;
            this.SmtpPort = 25;
            // This runs after the Server is created so that the new Server receives the host name
            // and first address.
            this.UpdateLocalAddresses();
        }

        /// <summary>
        /// Reads this machine's host name and IPv4 addresses into the configuration and its
        /// server.
        /// </summary>
        public void UpdateLocalAddresses()
        {
            // The same name is stored and then resolved below, so Hostname and the addresses
            // always come from one lookup.
            this.Hostname = Dns.GetHostName();
            List<string> addresses = new List<string>();
            try
            {
                foreach (IPAddress address in Dns.GetHostAddresses(this.Hostname))
                {
                    if (address.AddressFamily == AddressFamily.InterNetwork && !addresses.Contains(address.ToString()))
                    {
                        addresses.Add(address.ToString());
                    }
                }
            }
            catch (SocketException e)
            {
                // A resolution failure is only logged. The list stays empty, so IPV4Addresses and
                // Server.Address become "". Exceptions other than SocketException propagate.
                LocksmithLog.ServiceLogger.Warn("ServerConfig.UpdateLocalAddresses - cannot resolve " + this.Hostname + ": " + e.Message);
            }
            this.IPV4Addresses = string.Join(",", addresses);
            // Creating the Server here lets this method run on a configuration that never went
            // through Init.
            if (this.Server == null)
            {
                this.Server = new Server();
            }
            this.Server.Name = this.Hostname;
            this.Server.HostName = this.Hostname;
            // The server's address is the first IPv4 address found, or empty when there is none.
            this.Server.Address = addresses.Count > 0 ? addresses[0] : string.Empty;
        }

        public bool IsReportOnly()
        {
            return this.ReportOnly;
        }

        /// <summary>
        /// Whether the device announcement listener is to run.
        /// </summary>
        public bool StartSSLListner()
        {
            return this.UseHdapListener;
        }

        /// <summary>
        /// Makes the policy the one applied to announcing devices and saves.
        /// </summary>
        public void SetActivePolicy(Guid policyID)
        {
            this.ActiveHdapPolicyID = policyID;
            // The change is saved right away, so the caller needs no separate Save call.
            this.Save();
        }

        public string BuildDebugInfoString()
        {
            // Builds one line for logging from host, addresses, listener, policy, SMTP host and
            // port, and the licence total. SMTP credentials and licence tokens are not included.
            StringBuilder text = new StringBuilder("ServerConfig:");
            text.Append(" host: ").Append(this.Hostname);
            text.Append(" addresses: ").Append(this.IPV4Addresses);
            text.Append(" report only: ").Append(this.ReportOnly);
            text.Append(" listener: ").Append(this.UseHdapListener).Append(" port: ").Append(this.HdapConnectPortNumber);
            text.Append(" active policy: ").Append(this.ActiveHdapPolicyID);
            text.Append(" smtp: ").Append(this.SmtpServer).Append(":").Append(this.SmtpPort);
            text.Append(" licences: ").Append(this.NumberLicensesTotal);
            return text.ToString();
        }
    }
}

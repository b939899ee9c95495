/*
 * Carries the whole server configuration in one data contract object with no logic and no
 * constructor. Every value keeps its type's default (false, 0, null, Guid.Empty,
 * DateTime.MinValue) until a caller or deserialization sets it.
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// The server configuration: general settings, global credentials, instant-on (HDAP)
    /// settings, SMTP settings and the licence state.
    /// </summary>
    [DataContract]
    public class ServerConfigVO
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public bool ReportOnly { get; set; }

        [DataMember]
        public bool ResolveIpToHostName { get; set; }

        /// <summary>
        /// Refers to a stored credential by its ID and is Guid.Empty when none is set.
        /// </summary>
        [DataMember]
        public Guid GlobalCredentialID { get; set; }

        [DataMember]
        public bool UseHdapListener { get; set; }

        [DataMember]
        public HdapAuthenticationMode HdapAuthenticationMode { get; set; }

        [DataMember]
        public string HdapConnectCertThumbprint { get; set; }

        [DataMember]
        public bool DoSerialNumberAuthenticationHdap { get; set; }

        [DataMember]
        public bool DoAutoAssessmentOnHdapAnnouncement { get; set; }

        /// <summary>
        /// Guid.Empty when no policy is chosen; like GlobalCredentialID, it names a stored item by
        /// its ID.
        /// </summary>
        [DataMember]
        public Guid ActiveHdapPolicyID { get; set; }

        [DataMember]
        public string SmtpServer { get; set; }

        /// <summary>
        /// Stays 0 until set, because nothing here supplies a default port.
        /// </summary>
        [DataMember]
        public int SmtpPort { get; set; }

        [DataMember]
        public string SmtpDomain { get; set; }

        [DataMember]
        public bool SmtpEnableSSL { get; set; }

        [DataMember]
        public string SmtpFromAddress { get; set; }

        [DataMember]
        public string SmtpUsername { get; set; }

        [DataMember]
        public string SmtpPassword { get; set; }

        [DataMember]
        public bool SmtpUseDefaultCredentials { get; set; }

        /// <summary>
        /// Comma-separated e-mail addresses.
        /// </summary>
        [DataMember]
        public string SmtpRecipients { get; set; }

        [DataMember]
        public string SmtpSubjectLine { get; set; }

        /// <summary>
        /// The three licence counts are set independently of each other. Nothing here keeps
        /// NumberLicensesAvailable equal to total minus assigned: a total of 10 and 4 assigned show
        /// 6 available only if the caller sets 6.
        /// </summary>
        [DataMember]
        public int NumberLicensesTotal { get; set; }

        [DataMember]
        public int NumberLicensesAssigned { get; set; }

        [DataMember]
        public int NumberLicensesAvailable { get; set; }

        [DataMember]
        public int NumberDaysUntilLicenseExpire { get; set; }

        [DataMember]
        public DateTime LastTimeConnectedToLicenseServer { get; set; }

        [DataMember]
        public LicenseServerConnectionStatus LicenseServerConnectionStatus { get; set; }

        [DataMember]
        public string LicenseSession { get; set; }

        [DataMember]
        public string LicenseServerSecurityToken { get; set; }

        [DataMember]
        public string LicenseSecurityToken { get; set; }
    }
}

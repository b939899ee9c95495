using System;
using System.Runtime.Serialization;

namespace LocksmithBusinessLogic.SystemMgmt
{
    /// <summary>
    /// Data structure to store all application settings of Locksmith.
    /// </summary>
    [DataContract]
    public class AppSettings
    {
        /// <summary>
        /// Server Id
        /// </summary>
        [DataMember]
        public Guid Id { get; internal set; }

        /// <summary>
        /// Enable Remediation
        /// </summary>
        [DataMember]
        public bool? EnableRemediation { get; set; }

        /// <summary>
        /// Resolve IPs to HostNames
        /// </summary>
        [DataMember]
        public bool? ResolveIpToHostName { get; set; }
    }
}

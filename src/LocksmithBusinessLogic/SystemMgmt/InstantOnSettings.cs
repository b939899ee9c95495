using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LocksmithBusinessLogic.SystemMgmt
{
    /// <summary>
    /// Data structure to store the instant on settings of Locksmith.
    /// </summary>
    [DataContract]
    public class InstantOnSettings
    {
        /// <summary>
        /// Server Id
        /// </summary>
        [DataMember]
        public Guid Id { get; internal set; }
        /// <summary>
        /// enableInstantOn
        /// </summary>
        [DataMember]
        public bool? EnableInstantOn { get; set; }
        /// <summary>
        /// authenticationMode
        /// </summary>
        [DataMember]
        public Common.HdapAuthenticationMode AuthenticationMode { get; set; }
        /// <summary>
        /// certificateThumbprint
        /// </summary>
        [DataMember]
        public string CertificateThumbprint { get; set; }
        /// <summary>
        /// useDeviceSerialNumberList
        /// </summary>
        [DataMember]
        public Boolean UseDeviceSerialNumberList { get; set; }
        /// <summary>
        /// deviceSerialNumbers
        /// </summary>
        [DataMember]
        public List<string> DeviceSerialNumbers { get; set; }
        /// <summary>
        /// enableAutomaticRemediation
        /// </summary>
        [DataMember]
        public Boolean EnableAutomaticRemediation { get; set; }
        /// <summary>
        /// policyId
        /// </summary>
        [DataMember]
        public Guid PolicyId { get; set; }
    }
}

/*
 * Holds a device's stored credentials as a flat data contract, in which every value is paired with
 * a bool Flag...Set field. There is no constructor, so a new instance has ID as Guid.Empty, every
 * string null, the two SNMPv3 protocol enums at their zero value and every flag false. Nothing
 * ties a value to its flag. Code that assigns a value must set the matching flag itself, and a
 * flag can be true while its value is null.
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// The credentials stored for a device: each value and whether it is set.
    /// </summary>
    [DataContract]
    public class CredentialsVO
    {
        /// <summary>
        /// CredentialsSetRequestVO.ID reads and writes this field, so the request and its
        /// credentials share one ID.
        /// </summary>
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string AdminPassword { get; set; }

        [DataMember]
        public bool FlagAdminPasswordSet { get; set; }

        [DataMember]
        public string FileSystemPassword { get; set; }

        [DataMember]
        public bool FlagFileSystemPasswordSet { get; set; }

        [DataMember]
        public string PjlPassword { get; set; }

        [DataMember]
        public bool FlagPjlPasswordSet { get; set; }

        [DataMember]
        public string BootloaderPassword { get; set; }

        [DataMember]
        public bool FlagBootloaderPasswordSet { get; set; }

        [DataMember]
        public string SnmpV1GetCommunityName { get; set; }

        [DataMember]
        public bool FlagSnmpV1GetCommunityNameSet { get; set; }

        [DataMember]
        public string SnmpV1SetCommunityName { get; set; }

        [DataMember]
        public bool FlagSnmpV1SetCommunityNameSet { get; set; }

        [DataMember]
        public string SnmpV3UserName { get; set; }

        [DataMember]
        public bool FlagSnmpV3UserNameSet { get; set; }

        [DataMember]
        public LSSnmpV3AuthenticationProtocolType SnmpV3AuthenticationProtocol { get; set; }

        [DataMember]
        public bool FlagSnmpV3AuthenticationProtocolSet { get; set; }

        [DataMember]
        public string SnmpV3AuthenticationPassword { get; set; }

        [DataMember]
        public bool FlagSnmpV3AuthenticationPasswordSet { get; set; }

        [DataMember]
        public LSSnmpV3PrivacyProtocolType SnmpV3PrivacyProtocol { get; set; }

        [DataMember]
        public bool FlagSnmpV3PrivacyProtocolSet { get; set; }

        [DataMember]
        public string SnmpV3PrivacyPassword { get; set; }

        [DataMember]
        public bool FlagSnmpV3PrivacyPasswordSet { get; set; }
    }
}

/*
 * Wraps a CredentialsVO so that one object carries both the credential values and eleven update
 * flags over WCF. The constructor creates the wrapped CredentialsVO, and every plain property
 * below reads and writes straight through to it, so the request and its CredentialsVO always show
 * the same values. Only CredentialsVO and the update flags are data members. The pass-through
 * properties are not serialized on their own, so each value travels once, inside CredentialsVO.
 * The update flags start false and are set one by one or all at once with SetAllUpdateFlagsTrue.
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// A request to change device credentials: the credential values with their set flags
    /// (held in CredentialsVO) and, for each value, whether the request changes it. A value whose
    /// update flag is clear keeps what is stored.
    /// </summary>
    [DataContract]
    public class CredentialsSetRequestVO
    {
        /// <summary>
        /// Every pass-through property dereferences CredentialsVO, so it must be non-null before
        /// they are used. This constructor ensures that for a new request. An instance read by
        /// DataContractSerializer gets CredentialsVO only from the message, because the constructor
        /// is not run.
        /// </summary>
        public CredentialsSetRequestVO()
        {
            CredentialsVO = new CredentialsVO();
        }

        /// <summary>
        /// This property is settable, so assigning another CredentialsVO redirects every
        /// pass-through property to it. Writes through this request change that shared object, and
        /// anything else holding the same reference sees them.
        /// </summary>
        [DataMember]
        public CredentialsVO CredentialsVO { get; set; }

        /// <summary>
        /// Each update flag is a bool that defaults to false, so a new or received request whose
        /// flags were never set marks none of the values for change.
        /// </summary>
        [DataMember]
        public bool UpdateFlagAdminPassword { get; set; }

        [DataMember]
        public bool UpdateFlagSystemPassword { get; set; }

        [DataMember]
        public bool UpdateFlagPjlPassword { get; set; }

        [DataMember]
        public bool UpdateFlagBootloaderPassword { get; set; }

        [DataMember]
        public bool UpdateFlagSnmpV1GetCommunityName { get; set; }

        [DataMember]
        public bool UpdateFlagSnmpV1SetCommunityName { get; set; }

        [DataMember]
        public bool UpdateFlagSnmpV3UserName { get; set; }

        [DataMember]
        public bool UpdateFlagSnmpV3AuthenticationProtocol { get; set; }

        [DataMember]
        public bool UpdateFlagSnmpV3AuthenticationPassword { get; set; }

        [DataMember]
        public bool UpdateFlagSnmpV3PrivacyProtocol { get; set; }

        [DataMember]
        public bool UpdateFlagSnmpV3PrivacyPassword { get; set; }

        /// <summary>
        /// Sets all eleven update flags, marking every value in CredentialsVO for change, and
        /// leaves the Flag...Set values in CredentialsVO as they are. No method clears the update
        /// flags again, so to mark only some values, set those flags one at a time instead.
        /// </summary>
        public void SetAllUpdateFlagsTrue()
        {
            UpdateFlagAdminPassword = true;
            UpdateFlagSystemPassword = true;
            UpdateFlagPjlPassword = true;
            UpdateFlagBootloaderPassword = true;
            UpdateFlagSnmpV1GetCommunityName = true;
            UpdateFlagSnmpV1SetCommunityName = true;
            UpdateFlagSnmpV3UserName = true;
            UpdateFlagSnmpV3AuthenticationProtocol = true;
            UpdateFlagSnmpV3AuthenticationPassword = true;
            UpdateFlagSnmpV3PrivacyProtocol = true;
            UpdateFlagSnmpV3PrivacyPassword = true;
        }

        /// <summary>
        /// The request has no ID of its own: reading or writing ID uses CredentialsVO.ID. For
        /// example, setting request.ID to a device's Guid also sets it on the wrapped credentials.
        /// </summary>
        public Guid ID
        {
            get { return CredentialsVO.ID; }
            set { CredentialsVO.ID = value; }
        }

        public string AdminPassword
        {
            get { return CredentialsVO.AdminPassword; }
            set { CredentialsVO.AdminPassword = value; }
        }

        /// <summary>
        /// Each Flag...Set pass-through reaches the matching flag in CredentialsVO, which is
        /// separate from the UpdateFlag properties above.
        /// </summary>
        public bool FlagAdminPasswordSet
        {
            get { return CredentialsVO.FlagAdminPasswordSet; }
            set { CredentialsVO.FlagAdminPasswordSet = value; }
        }

        public string FileSystemPassword
        {
            get { return CredentialsVO.FileSystemPassword; }
            set { CredentialsVO.FileSystemPassword = value; }
        }

        public bool FlagFileSystemPasswordSet
        {
            get { return CredentialsVO.FlagFileSystemPasswordSet; }
            set { CredentialsVO.FlagFileSystemPasswordSet = value; }
        }

        public string PjlPassword
        {
            get { return CredentialsVO.PjlPassword; }
            set { CredentialsVO.PjlPassword = value; }
        }

        public bool FlagPjlPasswordSet
        {
            get { return CredentialsVO.FlagPjlPasswordSet; }
            set { CredentialsVO.FlagPjlPasswordSet = value; }
        }

        public string BootloaderPassword
        {
            get { return CredentialsVO.BootloaderPassword; }
            set { CredentialsVO.BootloaderPassword = value; }
        }

        public bool FlagBootloaderPasswordSet
        {
            get { return CredentialsVO.FlagBootloaderPasswordSet; }
            set { CredentialsVO.FlagBootloaderPasswordSet = value; }
        }

        public string SnmpV1GetCommunityName
        {
            get { return CredentialsVO.SnmpV1GetCommunityName; }
            set { CredentialsVO.SnmpV1GetCommunityName = value; }
        }

        public bool FlagSnmpV1GetCommunityNameSet
        {
            get { return CredentialsVO.FlagSnmpV1GetCommunityNameSet; }
            set { CredentialsVO.FlagSnmpV1GetCommunityNameSet = value; }
        }

        public string SnmpV1SetCommunityName
        {
            get { return CredentialsVO.SnmpV1SetCommunityName; }
            set { CredentialsVO.SnmpV1SetCommunityName = value; }
        }

        public bool FlagSnmpV1SetCommunityNameSet
        {
            get { return CredentialsVO.FlagSnmpV1SetCommunityNameSet; }
            set { CredentialsVO.FlagSnmpV1SetCommunityNameSet = value; }
        }

        public string SnmpV3UserName
        {
            get { return CredentialsVO.SnmpV3UserName; }
            set { CredentialsVO.SnmpV3UserName = value; }
        }

        public bool FlagSnmpV3UserNameSet
        {
            get { return CredentialsVO.FlagSnmpV3UserNameSet; }
            set { CredentialsVO.FlagSnmpV3UserNameSet = value; }
        }

        /// <summary>
        /// The SNMPv3 protocol values are enums, so a fresh CredentialsVO holds the enum's zero
        /// value here, with its set flag false until it is assigned.
        /// </summary>
        public LSSnmpV3AuthenticationProtocolType SnmpV3AuthenticationProtocol
        {
            get { return CredentialsVO.SnmpV3AuthenticationProtocol; }
            set { CredentialsVO.SnmpV3AuthenticationProtocol = value; }
        }

        public bool FlagSnmpV3AuthenticationProtocolSet
        {
            get { return CredentialsVO.FlagSnmpV3AuthenticationProtocolSet; }
            set { CredentialsVO.FlagSnmpV3AuthenticationProtocolSet = value; }
        }

        public string SnmpV3AuthenticationPassword
        {
            get { return CredentialsVO.SnmpV3AuthenticationPassword; }
            set { CredentialsVO.SnmpV3AuthenticationPassword = value; }
        }

        public bool FlagSnmpV3AuthenticationPasswordSet
        {
            get { return CredentialsVO.FlagSnmpV3AuthenticationPasswordSet; }
            set { CredentialsVO.FlagSnmpV3AuthenticationPasswordSet = value; }
        }

        public LSSnmpV3PrivacyProtocolType SnmpV3PrivacyProtocol
        {
            get { return CredentialsVO.SnmpV3PrivacyProtocol; }
            set { CredentialsVO.SnmpV3PrivacyProtocol = value; }
        }

        public bool FlagSnmpV3PrivacyProtocolSet
        {
            get { return CredentialsVO.FlagSnmpV3PrivacyProtocolSet; }
            set { CredentialsVO.FlagSnmpV3PrivacyProtocolSet = value; }
        }

        public string SnmpV3PrivacyPassword
        {
            get { return CredentialsVO.SnmpV3PrivacyPassword; }
            set { CredentialsVO.SnmpV3PrivacyPassword = value; }
        }

        public bool FlagSnmpV3PrivacyPasswordSet
        {
            get { return CredentialsVO.FlagSnmpV3PrivacyPasswordSet; }
            set { CredentialsVO.FlagSnmpV3PrivacyPasswordSet = value; }
        }
    }
}

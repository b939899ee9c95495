/*
 * Stores one set of device access credentials as a row of CredentialsTable: admin, file-system,
 * PJL and bootloader passwords, SNMP v1 community names and SNMP v3 user, protocols and passwords.
 * Every credential has a companion flag column recording whether it was set, and IsOneSet looks at
 * those flags rather than at the values. CopyFrom moves all values and flags onto an existing
 * object, which keeps its own row ID and, unless asked otherwise, its own version, the number that
 * decides whether the next save updates or inserts.
 */
using System;
using Common;

namespace DataObjects
{
    /// <summary>
    /// The credentials a device (or the server's global and default sets) is reached with, each
    /// with a flag telling whether it was set.
    /// </summary>
    [DBTable("CredentialsTable")]
    public class Credentials : BaseDataObjects
    {
        /// <summary>
        /// A new object has every string empty and every flag false, so IsOneSet is false, while
        /// the authentication protocol holds NotDefined and the privacy protocol DES even though
        /// neither protocol flag is set.
        /// </summary>
        public Credentials()
        {
            this.AdminPassword = string.Empty;
            this.FileSystemPassword = string.Empty;
            this.SnmpV1GetCommunityName = string.Empty;
            this.SnmpV1SetCommunityName = string.Empty;
            this.PjlPassword = string.Empty;
            this.BootloaderPassword = string.Empty;
            this.SnmpV3UserName = string.Empty;
            this.SnmpV3AuthenticationPassword = string.Empty;
            this.SnmpV3PrivacyPassword = string.Empty;
            this.SnmpV3AuthenticationProtocol = LSSnmpV3AuthenticationProtocolType.NotDefined;
            this.SnmpV3PrivacyProtocol = LSSnmpV3PrivacyProtocolType.DES;
        }

        /// <summary>
        /// Each value column is paired with a Flag...Set column; the flag alone marks the
        /// credential as set, so an empty AdminPassword with FlagAdminPasswordSet true still counts
        /// as set, and a non-empty one with the flag false does not.
        /// </summary>
        [DBColumn("AdminPassword")]
        public string AdminPassword { get; set; }

        [DBColumn("FlagAdminPasswordSet")]
        public bool FlagAdminPasswordSet { get; set; }

        [DBColumn("FileSystemPassword")]
        public string FileSystemPassword { get; set; }

        [DBColumn("FlagFileSystemPasswordSet")]
        public bool FlagFileSystemPasswordSet { get; set; }

        [DBColumn("SnmpV1GetCommunityName")]
        public string SnmpV1GetCommunityName { get; set; }

        [DBColumn("FlagSnmpV1GetCommunityNameSet")]
        public bool FlagSnmpV1GetCommunityNameSet { get; set; }

        [DBColumn("SnmpV1SetCommunityName")]
        public string SnmpV1SetCommunityName { get; set; }

        [DBColumn("FlagSnmpV1SetCommunityNameSet")]
        public bool FlagSnmpV1SetCommunityNameSet { get; set; }

        [DBColumn("PjlPassword")]
        public string PjlPassword { get; set; }

        [DBColumn("FlagPjlPasswordSet")]
        public bool FlagPjlPasswordSet { get; set; }

        [DBColumn("BootloaderPassword")]
        public string BootloaderPassword { get; set; }

        [DBColumn("FlagBootloaderPasswordSet")]
        public bool FlagBootloaderPasswordSet { get; set; }

        [DBColumn("SnmpV3UserName")]
        public string SnmpV3UserName { get; set; }

        [DBColumn("FlagSnmpV3UserNameSet")]
        public bool FlagSnmpV3UserNameSet { get; set; }

        /// <summary>
        /// The protocol enums go to int columns, since DBSession sends enum values as Int
        /// parameters and reads them back with Enum.ToObject.
        /// </summary>
        [DBColumn("SnmpV3AuthenticationProtocol")]
        public LSSnmpV3AuthenticationProtocolType SnmpV3AuthenticationProtocol { get; set; }

        [DBColumn("FlagSnmpV3AuthenticationProtocolSet")]
        public bool FlagSnmpV3AuthenticationProtocolSet { get; set; }

        [DBColumn("SnmpV3AuthenticationPassword")]
        public string SnmpV3AuthenticationPassword { get; set; }

        [DBColumn("FlagSnmpV3AuthenticationPasswordSet")]
        public bool FlagSnmpV3AuthenticationPasswordSet { get; set; }

        [DBColumn("SnmpV3PrivacyProtocol")]
        public LSSnmpV3PrivacyProtocolType SnmpV3PrivacyProtocol { get; set; }

        [DBColumn("FlagSnmpV3PrivacyProtocolSet")]
        public bool FlagSnmpV3PrivacyProtocolSet { get; set; }

        [DBColumn("SnmpV3PrivacyPassword")]
        public string SnmpV3PrivacyPassword { get; set; }

        [DBColumn("FlagSnmpV3PrivacyPasswordSet")]
        public bool FlagSnmpV3PrivacyPasswordSet { get; set; }

        /// <summary>
        /// True when at least one credential is set.
        /// </summary>
        public bool IsOneSet()
        {
            // Tests only the eleven flags, never the values, and returns true as soon as one of
            // them is set.
            return this.FlagAdminPasswordSet || this.FlagFileSystemPasswordSet || this.FlagSnmpV1GetCommunityNameSet
                || this.FlagSnmpV1SetCommunityNameSet || this.FlagPjlPasswordSet || this.FlagBootloaderPasswordSet
                || this.FlagSnmpV3UserNameSet || this.FlagSnmpV3AuthenticationProtocolSet
                || this.FlagSnmpV3AuthenticationPasswordSet || this.FlagSnmpV3PrivacyProtocolSet
                || this.FlagSnmpV3PrivacyPasswordSet;
        }

        /// <summary>
        /// Copies every credential and flag; the row identity (ID) is kept, and the version only
        /// when copyVersionFlag is set.
        /// </summary>
        public void CopyFrom(Credentials o, bool copyVersionFlag)
        {
            // Copies the eleven values and eleven flags one by one; ID, State and the DB session
            // are left as they are, so a later save writes to this object's own row. The argument
            // must not be null.
            this.AdminPassword = o.AdminPassword;
            this.FlagAdminPasswordSet = o.FlagAdminPasswordSet;
            this.FileSystemPassword = o.FileSystemPassword;
            this.FlagFileSystemPasswordSet = o.FlagFileSystemPasswordSet;
            this.SnmpV1GetCommunityName = o.SnmpV1GetCommunityName;
            this.FlagSnmpV1GetCommunityNameSet = o.FlagSnmpV1GetCommunityNameSet;
            this.SnmpV1SetCommunityName = o.SnmpV1SetCommunityName;
            this.FlagSnmpV1SetCommunityNameSet = o.FlagSnmpV1SetCommunityNameSet;
            this.PjlPassword = o.PjlPassword;
            this.FlagPjlPasswordSet = o.FlagPjlPasswordSet;
            this.BootloaderPassword = o.BootloaderPassword;
            this.FlagBootloaderPasswordSet = o.FlagBootloaderPasswordSet;
            this.SnmpV3UserName = o.SnmpV3UserName;
            this.FlagSnmpV3UserNameSet = o.FlagSnmpV3UserNameSet;
            this.SnmpV3AuthenticationProtocol = o.SnmpV3AuthenticationProtocol;
            this.FlagSnmpV3AuthenticationProtocolSet = o.FlagSnmpV3AuthenticationProtocolSet;
            this.SnmpV3AuthenticationPassword = o.SnmpV3AuthenticationPassword;
            this.FlagSnmpV3AuthenticationPasswordSet = o.FlagSnmpV3AuthenticationPasswordSet;
            this.SnmpV3PrivacyProtocol = o.SnmpV3PrivacyProtocol;
            this.FlagSnmpV3PrivacyProtocolSet = o.FlagSnmpV3PrivacyProtocolSet;
            this.SnmpV3PrivacyPassword = o.SnmpV3PrivacyPassword;
            this.FlagSnmpV3PrivacyPasswordSet = o.FlagSnmpV3PrivacyPasswordSet;
            // The version decides how the next save runs: at 0 the row is inserted, otherwise it
            // is updated, and inserted when no row has this ID. Example: a new object copying
            // version 3 gets a fresh ID on save, tries an UPDATE, finds no row and inserts with
            // version 4; without the copy it inserts with version 1. Credentials does not check
            // versions, so a stale copied version raises no error.
            if (copyVersionFlag)
            {
                this.DBVersion = o.DBVersion;
            }
        }
    }
}

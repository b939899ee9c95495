/*
 * Holds one device row plus the list of connections it was seen at, which lives in a separate
 * table keyed by the device ID. Callers merge connections through AddOrMergeConnection, which can
 * copy the matched connection into IPAddress, MacAddress and HostName; RemoveConnection clears the
 * copied MAC address when its connection goes. Before each save BeforeSave recomputes the search
 * columns (support, credential, assessment and UI status) from the raw status fields, so those
 * columns reflect the values as of the last save. LoadCollections and SaveCollections read and
 * rewrite the connection rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Common;

namespace DataObjects
{
    /// <summary>
    /// A printing device of the inventory: its identity, the connections it was seen at (the
    /// active one copied into IPAddress, MacAddress and HostName), its credentials, and what is
    /// known of its support, credential and assessment status.
    /// </summary>
    [DBTable("DeviceTable")]
    public class Device : BaseDataObjects
    {
        /// <summary>
        /// Each row holds one connection joined to the device through KEY_ID = ID, the key that
        /// LoadCollections, SaveCollections and DeleteCollections all use.
        /// </summary>
        private const string CONNECTIONS_TABLE = "DeviceToConnectionsTable";
        /// <summary>
        /// A serial number equal to this exact text is rejected by IsValidSerialNumber with a
        /// case-sensitive comparison, while UNKNOWN is rejected in any letter case.
        /// </summary>
        private const string INVALID_SERIAL_NUMBER = "XXXXXXXXXX";
        private const string UNKNOWN = "unknown";

        /// <summary>
        /// Not a DB column: it is filled only by AddOrMergeConnection and LoadCollections, and
        /// reaches storage only through SaveCollections.
        /// </summary>
        private List<Connection> connections = new List<Connection>();

        public Device()
        {
            // Every string starts empty rather than null; RemoveConnection calls Equals on
            // MacAddress and the connection methods compare against these values.
            this.SerialNumber = string.Empty;
            this.Model = string.Empty;
            this.Name = string.Empty;
            this.IPAddress = string.Empty;
            this.MacAddress = string.Empty;
            this.HostName = string.Empty;
            this.DeviceHostName = string.Empty;
            this.DeviceFWVersion = string.Empty;
            this.NetworkFWVersion = string.Empty;
            this.NetworkModel = string.Empty;
            this.LastAssessedPolicyName = string.Empty;
            this.IdentityCertThumbprint = string.Empty;
            this.DeviceIdentityCsr = string.Empty;
            this.Credentials = new Credentials();
            this.CreationTime = DateTime.Now;
            // Never changed by a remediation: the latest date, which the Remediated report leaves out.
            this.LastChangedWhen = DateTime.MaxValue;
            this.IsNewDevice = true;
            // Both resets run last so the status fields start as NotTried and Unknown; the second
            // also stamps IsSupportedUpdatedWhen with the creation moment.
            this.ResetCredentialStatus();
            this.ResetDeviceSupportedFlagsAndTime();
        }

        #region identity and address

        [DBColumn("SerialNumber")]
        public string SerialNumber { get; set; }

        [DBColumn("Model")]
        public string Model { get; set; }

        [DBColumn("DeviceName")]
        public string Name { get; set; }

        [DBColumn("IpAddress")]
        public string IPAddress { get; set; }

        [DBColumn("MacAddress")]
        public string MacAddress { get; set; }

        [DBColumn("HostName")]
        public string HostName { get; set; }

        [DBColumn("DeviceHostName")]
        public string DeviceHostName { get; set; }

        [DBColumn("HostnameResolutionFailed")]
        public bool HostnameResolutionFailed { get; set; }

        [DBColumn("DeviceFWVersion")]
        public string DeviceFWVersion { get; set; }

        [DBColumn("NetworkFWVersion")]
        public string NetworkFWVersion { get; set; }

        [DBColumn("NetworkModel")]
        public string NetworkModel { get; set; }

        [DBColumn("VendorType")]
        public VendorType VendorType { get; set; }

        [DBColumn("creationTime")]
        public DateTime CreationTime { get; set; }

        [DBColumn("LastChangedWhen")]
        public DateTime LastChangedWhen { get; set; }

        /// <summary>
        /// Not set by the constructor, so a new device holds DateTime.MinValue here.
        /// </summary>
        [DBColumn("WhenDeleted")]
        public DateTime WhenDeleted { get; set; }

        [DBColumn("IsNewDevice")]
        public bool IsNewDevice { get; set; }

        #endregion

        #region management and licences

        [DBColumn("isManaged")]
        public bool IsManaged { get; set; }

        [DBColumn("isLicensed")]
        public bool IsLicensed { get; set; }

        [DBColumn("IsLicensedWhen")]
        public DateTime IsLicensedWhen { get; set; }

        [DBColumn("isAuthorized")]
        public bool IsAuthorized { get; set; }

        [DBColumn("IsAuthorizedWhen")]
        public DateTime IsAuthorizedWhen { get; set; }

        [DBColumn("NotLicensedForAssessmentError")]
        public bool NotLicensedForAssessmentError { get; set; }

        [DBColumn("wasHdapDiscovered")]
        public bool WasHdapDiscovered { get; set; }

        [DBColumn("WasHdapDiscoveredWhen")]
        public DateTime WasHdapDiscoveredWhen { get; set; }

        #endregion

        #region credentials

        /// <summary>
        /// Set by the constructor; BeforeSave still checks it for null before asking whether any
        /// credential is set.
        /// </summary>
        [DBColumn("Credentials_REF")]
        public Credentials Credentials { get; set; }

        [DBColumn("Credentialtype")]
        public CredentialType Credentialtype { get; set; }

        [DBColumn("IsCredentialRetryRequired")]
        public bool IsCredentialRetryRequired { get; set; }

        [DBColumn("AdminCredentialWorks")]
        public LSCredentialStatus AdminCredentialWorks { get; set; }

        [DBColumn("AdminCredentialWorksWhen")]
        public DateTime AdminCredentialWorksWhen { get; set; }

        [DBColumn("SnmpV1ReadWorks")]
        public LSCredentialStatus SnmpV1ReadWorks { get; set; }

        [DBColumn("SnmpV1ReadWorksWhen")]
        public DateTime SnmpV1ReadWorksWhen { get; set; }

        [DBColumn("SnmpV1ReadWriteWorks")]
        public LSCredentialStatus SnmpV1ReadWriteWorks { get; set; }

        [DBColumn("SnmpV1ReadWriteWorksWhen")]
        public DateTime SnmpV1ReadWriteWorksWhen { get; set; }

        [DBColumn("SnmpV3Works")]
        public LSCredentialStatus SnmpV3Works { get; set; }

        [DBColumn("SnmpV3WorksWhen")]
        public DateTime SnmpV3WorksWhen { get; set; }

        [DBColumn("BootLoaderCredentialWorks")]
        public LSCredentialStatus BootLoaderCredentialWorks { get; set; }

        [DBColumn("CannotAccessEWS")]
        public bool CannotAccessEWS { get; set; }

        [DBColumn("SslValidCert")]
        public LSCredentialStatus SslValidCert { get; set; }

        [DBColumn("EnforceSslCertifcateValidation")]
        public bool EnforceSslCertifcateValidation { get; set; }

        /// <summary>
        /// Kept for the device searches: whether any credential is set on the device.
        /// </summary>
        [DBColumn("HasCredentialsSet")]
        internal bool HasCredentialsSet { get; set; }

        /// <summary>
        /// Kept for the device searches: the summary of the credential checks.
        /// </summary>
        [DBColumn("HasValidCredentials")]
        internal LSCredentialStatus HasValidCredentials { get; set; }

        #endregion

        #region support and status

        [DBColumn("ConnectivityStatus")]
        public ConnectivityStatus ConnectivityStatus { get; set; }

        [DBColumn("ModelIsSupported")]
        public LSSupportedStatus ModelIsSupported { get; set; }

        [DBColumn("FWIsSupported")]
        public LSSupportedStatus FWIsSupported { get; set; }

        [DBColumn("NetworkModelIsSupported")]
        public LSSupportedStatus NetworkModelIsSupported { get; set; }

        /// <summary>
        /// Set to the current time by ResetDeviceSupportedFlagsAndTime, which the constructor also
        /// calls.
        /// </summary>
        [DBColumn("IsSupportedUpdatedWhen")]
        public DateTime IsSupportedUpdatedWhen { get; set; }

        [DBColumn("isDeviceSupported")]
        public LSSupportedStatus IsDeviceSupported { get; set; }

        /// <summary>
        /// Source of UIAssessmentStatus, mapped through AssessmentScale in BeforeSave.
        /// </summary>
        [DBColumn("MaxAssessmentStatus")]
        public MaxAssessmentStatus MaxAssessmentStatus { get; set; }

        [DBColumn("NumberRecommendations")]
        public int NumberRecommendations { get; set; }

        [DBColumn("LastAssessedDate")]
        public DateTime LastAssessed { get; set; }

        [DBColumn("LastAssessedPolicyId")]
        public Guid LastAssessedPolicyId { get; set; }

        [DBColumn("lastPolicyName")]
        public string LastAssessedPolicyName { get; set; }

        [DBColumn("uiDeviceStatus")]
        internal UIDeviceStatus UIDeviceStatus { get; set; }

        [DBColumn("UIDeviceStatusExtended")]
        internal UIDeviceStatusExtended UIDeviceStatusExtended { get; set; }

        /// <summary>
        /// The assessment status on the scale the device searches use: 0 none, 1 pass, 2 not
        /// assessed (also a device whose status is not known yet), 3 to 5 low, medium and high
        /// severity.
        /// </summary>
        [DBColumn("uiAssessmentStatus")]
        internal int UIAssessmentStatus { get; set; }

        #endregion

        #region certificates

        [DBColumn("CaRequestId")]
        public int CaRequestId { get; set; }

        [DBColumn("CertifcateApprovalPending")]
        public bool CertifcateApprovalPending { get; set; }

        [DBColumn("DeviceIdentityCsr")]
        public string DeviceIdentityCsr { get; set; }

        [DBColumn("IdentityCertThumbprint")]
        public string IdentityCertThumbprint { get; set; }

        #endregion

        /// <summary>
        /// The connection the device is reached at now.
        /// </summary>
        public ConnectionReference ActiveConnectionRef
        {
            // A new object on each read, built from the three active-address strings; it does not
            // follow later changes to them.
            get { return new ConnectionReference(this.IPAddress, this.MacAddress, this.HostName); }
        }

        #region serial number and model

        /// <summary>
        /// Null, empty, the placeholder and "unknown" in any letter case are all invalid; for
        /// example "UNKNOWN" fails, while a lower-case form of the placeholder passes because that
        /// comparison is case-sensitive.
        /// </summary>
        public static bool IsValidSerialNumber(string serialNumber)
        {
            return !string.IsNullOrEmpty(serialNumber)
                && !serialNumber.Equals(INVALID_SERIAL_NUMBER)
                && !serialNumber.Equals(UNKNOWN, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same rule as for the serial number, without the placeholder check.
        /// </summary>
        public static bool IsValidModel(string model)
        {
            return !string.IsNullOrEmpty(model) && !model.Equals(UNKNOWN, StringComparison.OrdinalIgnoreCase);
        }

        public bool HasValidSerialNumberAndModel()
        {
            return IsValidSerialNumber(this.SerialNumber) && IsValidModel(this.Model);
        }

        /// <summary>
        /// Takes each of the values that is valid.
        /// </summary>
        public void UpdateValidSerialNumberAndModel(string serialNumber, string model)
        {
            // Each value is checked on its own, so a valid model is still taken when the serial
            // number is invalid, and invalid input never overwrites a stored value.
            if (IsValidSerialNumber(serialNumber))
            {
                this.SerialNumber = serialNumber;
            }
            if (IsValidModel(model))
            {
                this.Model = model;
            }
        }

        #endregion

        #region connections

        /// <summary>
        /// Merges the connection into the one of the device with the same MAC address (or, for a
        /// connection without one, the same IP address, or host name when okMatchOnHostName is
        /// set), or adds it. replaceMacAddress lets a connection found by IP address take the new
        /// MAC address; makeActive makes it the device's current address.
        /// </summary>
        public void AddOrMergeConnection(Connection connection, bool okMatchOnHostName, bool replaceMacAddress, bool makeActive)
        {
            // The first stored connection that passes any of the three tests wins, in list order,
            // so an incoming connection can merge with one found by IP even when a later one
            // shares its MAC address.
            Connection match = null;
            foreach (Connection c in this.connections)
            {
                // An empty incoming MAC never matches by MAC, which keeps it from matching every
                // stored connection that has no MAC; the incoming connection's three strings must
                // be non-null for these Length calls.
                bool sameMac = connection.MacAddress.Length > 0 && c.MacAddress.Equals(connection.MacAddress, StringComparison.OrdinalIgnoreCase);
                // IP matches only when one side has no MAC or replaceMacAddress is set, so two
                // different MACs on one IP stay separate. Example: stored (MAC A, IP x), incoming
                // (MAC B, IP x) adds a new connection, unless replaceMacAddress, in which case the
                // stored one takes MAC B.
                bool sameIp = connection.IPAddress.Length > 0 && c.IPAddress.Equals(connection.IPAddress) && (c.MacAddress.Length == 0 || connection.MacAddress.Length == 0 || replaceMacAddress);
                // Host names count only when the caller allows it, and are compared ignoring case.
                bool sameHost = okMatchOnHostName && connection.HostName.Length > 0 && c.HostName.Equals(connection.HostName, StringComparison.OrdinalIgnoreCase);
                if (sameMac || sameIp || sameHost)
                {
                    match = c;
                    break;
                }
            }

            if (match == null)
            {
                // A copy is stored rather than the caller's object, so later changes to the
                // argument do not reach the device's list.
                match = new Connection(connection.MacAddress, connection.IPAddress, connection.HostName);
                this.connections.Add(match);
            }
            else
            {
                // Only non-empty fields overwrite, so merging a connection that lacks a host name
                // keeps the stored host name.
                if (connection.MacAddress.Length > 0)
                {
                    match.MacAddress = connection.MacAddress;
                }
                if (connection.IPAddress.Length > 0)
                {
                    match.IPAddress = connection.IPAddress;
                }
                if (connection.HostName.Length > 0)
                {
                    match.HostName = connection.HostName;
                }
            }

            if (makeActive)
            {
                // IPAddress is copied even when empty, while the active MAC and host name keep
                // their old values when the match has none.
                this.IPAddress = match.IPAddress;
                if (match.MacAddress.Length > 0)
                {
                    this.MacAddress = match.MacAddress;
                }
                if (match.HostName.Length > 0)
                {
                    this.HostName = match.HostName;
                }
            }
        }

        /// <summary>
        /// Drops the connections with the MAC address; the active MAC address is cleared when it
        /// was that one.
        /// </summary>
        public void RemoveConnection(string macAddress)
        {
            // Ignores case as AddOrMergeConnection does; an empty argument removes every
            // connection that has no MAC.
            this.connections.RemoveAll(c => c.MacAddress.Equals(macAddress, StringComparison.OrdinalIgnoreCase));
            // The active MAC is a copy and not tied to the list, so it has to be cleared
            // separately.
            if (this.MacAddress.Equals(macAddress, StringComparison.OrdinalIgnoreCase))
            {
                this.MacAddress = string.Empty;
            }
        }

        public bool TryGetConnectionMatchingMacAndIpAddress(string macAddress, string ipAddress, ref Connection connection)
        {
            foreach (Connection c in this.connections)
            {
                // MAC matches ignoring case and IP matches exactly; when nothing matches, the ref
                // argument is left as passed in.
                if (c.MacAddress.Equals(macAddress, StringComparison.OrdinalIgnoreCase) && c.IPAddress.Equals(ipAddress))
                {
                    connection = c;
                    return true;
                }
            }
            return false;
        }

        public string ConnectionInfoString()
        {
            return "ip: " + this.IPAddress + " mac: " + this.MacAddress + " host: " + this.HostName + " db id: " + this.ID;
        }

        public string IdInfoString()
        {
            return "serial#: " + this.SerialNumber + " model: " + this.Model + " " + this.ConnectionInfoString();
        }

        #endregion

        #region status

        public bool HasGoodConnectivity()
        {
            return this.ConnectivityStatus == ConnectivityStatus.connected;
        }

        public bool HasLastAssessedPolicyId()
        {
            return this.LastAssessedPolicyId != Guid.Empty;
        }

        /// <summary>
        /// True once an assessment of the device has been recorded.
        /// </summary>
        public bool WasSuccessfullyAssessed()
        {
            // Both a policy ID and an assessment date must be set; a new device has Guid.Empty and
            // DateTime.MinValue, so it counts as not assessed.
            return this.HasLastAssessedPolicyId() && this.LastAssessed > DateTime.MinValue;
        }

        public void ResetCredentialStatus()
        {
            // Statuses return to NotTried and their times to DateTime.MaxValue; the boot loader
            // and SSL statuses have no time field to reset.
            this.AdminCredentialWorks = LSCredentialStatus.NotTried;
            this.SnmpV1ReadWorks = LSCredentialStatus.NotTried;
            this.SnmpV1ReadWriteWorks = LSCredentialStatus.NotTried;
            this.SnmpV3Works = LSCredentialStatus.NotTried;
            this.BootLoaderCredentialWorks = LSCredentialStatus.NotTried;
            this.SslValidCert = LSCredentialStatus.NotTried;
            this.AdminCredentialWorksWhen = DateTime.MaxValue;
            this.SnmpV1ReadWorksWhen = DateTime.MaxValue;
            this.SnmpV1ReadWriteWorksWhen = DateTime.MaxValue;
            this.SnmpV3WorksWhen = DateTime.MaxValue;
            // Clearing this also stops ExtendedStatus from reporting Error_EWS until a new check
            // sets it.
            this.CannotAccessEWS = false;
        }

        public void ResetDeviceSupportedFlagsAndTime()
        {
            this.ModelIsSupported = LSSupportedStatus.Unknown;
            this.FWIsSupported = LSSupportedStatus.Unknown;
            this.NetworkModelIsSupported = LSSupportedStatus.Unknown;
            this.IsSupportedUpdatedWhen = DateTime.Now;
        }

        public void SetToLicensed()
        {
            this.IsLicensed = true;
            this.IsLicensedWhen = DateTime.Now;
        }

        public bool Equals(Device device)
        {
            // Identity is the stored ID alone, so two objects for the same row are equal whatever
            // their other values.
            return device != null && device.ID == this.ID;
        }

        #endregion

        #region storage

        /// <summary>
        /// Works out the columns the device searches filter on from the device's values.
        /// </summary>
        protected internal override void BeforeSave()
        {
            // False when Credentials is null as well as when nothing in it is set.
            this.HasCredentialsSet = this.Credentials != null && this.Credentials.IsOneSet();
            // Must be set before ExtendedStatus runs, because ExtendedStatus reads
            // IsDeviceSupported; moving it later would make the saved status use the value from
            // before this save.
            this.IsDeviceSupported = SupportedStatus(this.ModelIsSupported, this.FWIsSupported, this.NetworkModelIsSupported);
            this.HasValidCredentials = CredentialStatus(this.AdminCredentialWorks, this.SnmpV1ReadWorks, this.SnmpV1ReadWriteWorks, this.SnmpV3Works);
            this.UIAssessmentStatus = AssessmentScale(this.MaxAssessmentStatus);
            // UIDeviceStatus is the coarse form of the extended status: NotTried, Completed and
            // NoInfo carry over, and every other value, License_Required included, becomes Error.
            this.UIDeviceStatusExtended = this.ExtendedStatus();
            switch (this.UIDeviceStatusExtended)
            {
                case UIDeviceStatusExtended.NotTried:
                    this.UIDeviceStatus = UIDeviceStatus.NotTried;
                    break;
                case UIDeviceStatusExtended.Completed:
                    this.UIDeviceStatus = UIDeviceStatus.Completed;
                    break;
                case UIDeviceStatusExtended.NoInfo:
                    this.UIDeviceStatus = UIDeviceStatus.NoInfo;
                    break;
                default:
                    this.UIDeviceStatus = UIDeviceStatus.Error;
                    break;
            }
        }

        private static int AssessmentScale(MaxAssessmentStatus status)
        {
            // Example: LowSeverity gives 3, NotAssessed and Unknown both give 2, and any value not
            // listed gives 0.
            switch (status)
            {
                case MaxAssessmentStatus.Secure:
                    return 1;
                case MaxAssessmentStatus.Unknown:
                case MaxAssessmentStatus.NotAssessed:
                    return 2;
                case MaxAssessmentStatus.LowSeverity:
                    return 3;
                case MaxAssessmentStatus.MediumSeverity:
                    return 4;
                case MaxAssessmentStatus.HighSeverity:
                    return 5;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The first problem found, in the order: host name, network, support, SNMP and admin
        /// credentials, web server, authorization, licence; otherwise completed (or not tried when
        /// the device was never reached).
        /// </summary>
        private UIDeviceStatusExtended ExtendedStatus()
        {
            // The checks run in a fixed order and the first hit is returned. Example: a connected
            // device with a failed admin credential and no EWS access reports
            // ErrorCredentials_FailedAdmin, because that test comes before the EWS test.
            if (this.HostnameResolutionFailed)
            {
                return UIDeviceStatusExtended.ErrorHostResolution;
            }
            switch (this.ConnectivityStatus)
            {
                // Unknown connectivity comes before every later check, while any state other than
                // connected or unknown is reported as a network error.
                case ConnectivityStatus.unknown:
                    return UIDeviceStatusExtended.NotTried;
                case ConnectivityStatus.connected:
                    break;
                default:
                    return UIDeviceStatusExtended.ErrorNetworkConnection;
            }
            if (this.IsDeviceSupported == LSSupportedStatus.doesNotWork)
            {
                return UIDeviceStatusExtended.ErrorNotSupported;
            }
            // A failed SNMPv1 read is excused only when SNMPv3 works; an SNMPv3 status of NotTried
            // or Failed does not excuse it.
            if (this.SnmpV1ReadWorks == LSCredentialStatus.Failed && this.SnmpV3Works != LSCredentialStatus.works)
            {
                return UIDeviceStatusExtended.ErrorCredentials_FailedSNMP;
            }
            if (this.AdminCredentialWorks == LSCredentialStatus.Failed)
            {
                return UIDeviceStatusExtended.ErrorCredentials_FailedAdmin;
            }
            if (this.CannotAccessEWS)
            {
                return UIDeviceStatusExtended.Error_EWS;
            }
            if (this.NotLicensedForAssessmentError)
            {
                return UIDeviceStatusExtended.License_Required;
            }
            return UIDeviceStatusExtended.Completed;
        }

        private static LSSupportedStatus SupportedStatus(params LSSupportedStatus[] statuses)
        {
            // Any doesNotWork wins over works. Examples: (works, doesNotWork, Unknown) gives
            // doesNotWork, (works, Unknown, Unknown) gives works, and all Unknown gives Unknown.
            if (Array.Exists(statuses, s => s == LSSupportedStatus.doesNotWork))
            {
                return LSSupportedStatus.doesNotWork;
            }
            if (Array.Exists(statuses, s => s == LSSupportedStatus.works))
            {
                return LSSupportedStatus.works;
            }
            return LSSupportedStatus.Unknown;
        }

        private static LSCredentialStatus CredentialStatus(params LSCredentialStatus[] statuses)
        {
            // The precedence is the reverse of SupportedStatus: one working credential is enough.
            // Example: (Failed, works, NotTried, Failed) gives works, and (Failed, NotTried,
            // NotTried, NotTried) gives Failed.
            if (Array.Exists(statuses, s => s == LSCredentialStatus.works))
            {
                return LSCredentialStatus.works;
            }
            if (Array.Exists(statuses, s => s == LSCredentialStatus.Failed))
            {
                return LSCredentialStatus.Failed;
            }
            return LSCredentialStatus.NotTried;
        }

        protected internal override void LoadCollections(DBSession session)
        {
            // Clearing first makes a reload replace the list instead of appending the same
            // connections again.
            this.connections.Clear();
            foreach (Dictionary<string, object> row in session.Select("SELECT MacAddress, IPAddress, HostName FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + CONNECTIONS_TABLE + " WHERE KEY_ID = @ID", "@ID", this.ID))
            {
                this.connections.Add(new Connection((string)DBSession.FromDB(row["MacAddress"], typeof(string)), (string)DBSession.FromDB(row["IPAddress"], typeof(string)), (string)DBSession.FromDB(row["HostName"], typeof(string))));
            }
        }

        protected internal override void SaveCollections(DBSession session)
        {
            // Deleting first leaves the table holding exactly the in-memory list; an empty list
            // leaves the device with no connection rows.
            this.DeleteCollections(session);
            foreach (Connection c in this.connections)
            {
                session.Execute("INSERT INTO " + DataConstants.QUERY_TABLE_PREFIX + "." + CONNECTIONS_TABLE + " (KEY_ID, MacAddress, IPAddress, HostName) VALUES (@ID, @mac, @ip, @host)",
                    "@ID", this.ID, "@mac", c.MacAddress, "@ip", c.IPAddress, "@host", c.HostName);
            }
        }

        protected internal override void DeleteCollections(DBSession session)
        {
            session.Execute("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + CONNECTIONS_TABLE + " WHERE KEY_ID = @ID", "@ID", this.ID);
        }

        #endregion
    }
}

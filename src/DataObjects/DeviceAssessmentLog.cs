/*
 * Holds one row of DeviceAssessmentLogTable: the device, policy and server a result belongs to,
 * plus that result's values. The three public reference objects are kept in flat columns through
 * private properties that read and write their fields. Because of this, DeviceRef, PolicyRef and
 * ServerRef must be non-null whenever a column is read or written. The default constructor
 * supplies empty references and the current local time, and the other constructor swaps in the
 * caller's references.
 */
using System;
using Common;

namespace DataObjects
{
    /// <summary>
    /// The latest assessment result of one device under one policy on this server: the highest
    /// policy label severity and recommendation status found, and the assessment's unique ID.
    /// </summary>
    [DBTable("DeviceAssessmentLogTable")]
    public class DeviceAssessmentLog : BaseDataObjects
    {
        /// <summary>
        /// Empty references are needed because every private column property below dereferences
        /// DeviceRef, PolicyRef or ServerRef, so a fresh object would otherwise fail on its first
        /// column access.
        /// </summary>
        public DeviceAssessmentLog()
        {
            this.DeviceRef = new DeviceReference();
            this.PolicyRef = new PolicyReference();
            this.ServerRef = new ServerReference();
            // DateTime.Now is local time, not UTC.
            this.Date = DateTime.Now;
        }

        /// <summary>
        /// Chaining to this() keeps the Date stamp; the given references replace the empty ones as
        /// they are, so a null one makes its column properties throw.
        /// </summary>
        public DeviceAssessmentLog(DeviceReference deviceRef, PolicyReference policyRef, ServerReference serverRef)
            : this()
        {
            this.DeviceRef = deviceRef;
            this.PolicyRef = policyRef;
            this.ServerRef = serverRef;
        }

        public DeviceReference DeviceRef { get; set; }

        public PolicyReference PolicyRef { get; set; }

        public ServerReference ServerRef { get; set; }

        [DBColumn("AssessmentAndPolicyUniqueID")]
        public Guid AssessmentAndPolicyUniqueID { get; set; }

        [DBColumn("HighestAssessedPLSeverityLevel")]
        public SeverityType HighestAssessedPLSeverityLevel { get; set; }

        [DBColumn("HighestAssessedRecommendationState")]
        public RecommendationAssessmentStatus HighestAssessedRecommendationState { get; set; }

        [DBColumn("Date")]
        public DateTime Date { get; set; }

        #region reference columns

        [DBColumn("DeviceDBRef")]
        private Guid DeviceDBRef
        {
            // Guid is a value type, so the Guid columns need no null handling.
            get { return this.DeviceRef.DeviceDBRef; }
            set { this.DeviceRef.DeviceDBRef = value; }
        }

        [DBColumn("DeviceName")]
        private string DeviceName
        {
            get { return this.DeviceRef.DeviceName; }
            // A null value is stored as empty, so reading back a NULL column leaves DeviceName
            // empty rather than null.
            set { this.DeviceRef.DeviceName = value ?? string.Empty; }
        }

        [DBColumn("DeviceRefIpAddress")]
        private string DeviceRefIpAddress
        {
            // This reaches two levels down, so DeviceRef.ConnectionRef must also be non-null.
            get { return this.DeviceRef.ConnectionRef.ConnectionRefIPAddress; }
            set { this.DeviceRef.ConnectionRef.ConnectionRefIPAddress = value ?? string.Empty; }
        }

        [DBColumn("DeviceRefMacAddress")]
        private string DeviceRefMacAddress
        {
            get { return this.DeviceRef.ConnectionRef.ConnectionRefMacAddress; }
            set { this.DeviceRef.ConnectionRef.ConnectionRefMacAddress = value ?? string.Empty; }
        }

        [DBColumn("DeviceRefHostName")]
        private string DeviceRefHostName
        {
            get { return this.DeviceRef.ConnectionRef.ConnectionRefHostName; }
            set { this.DeviceRef.ConnectionRef.ConnectionRefHostName = value ?? string.Empty; }
        }

        [DBColumn("PolicyDBRef")]
        private Guid PolicyDBRef
        {
            get { return this.PolicyRef.PolicyDBRef; }
            set { this.PolicyRef.PolicyDBRef = value; }
        }

        [DBColumn("PolicyName")]
        private string PolicyName
        {
            get { return this.PolicyRef.PolicyName; }
            set { this.PolicyRef.PolicyName = value ?? string.Empty; }
        }

        [DBColumn("ServerDBRef")]
        private Guid ServerDBRef
        {
            get { return this.ServerRef.ServerDBRef; }
            set { this.ServerRef.ServerDBRef = value; }
        }

        #endregion
    }
}

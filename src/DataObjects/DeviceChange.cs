/*
 * Records one setting change a task made on a device as a DeviceChangeTable row. The full
 * constructor copies the device, policy and connection fields out of the recommendation and takes
 * the policy item name from the action. It serializes the action's DeviceValue and the given
 * toValue with LabelValueXml. The shorter constructor first finds the reason that matches the
 * action's policy item, then hands it to the full constructor. Two extra columns repeat the policy
 * and assessment names under other column names.
 */
using System;
using Common;

namespace DataObjects
{
    /// <summary>
    /// A setting the service changed on a device: which recommendation and policy item, by
    /// which task and when, with the old and new values.
    /// </summary>
    [DBTable("DeviceChangeTable")]
    public class DeviceChange : BaseDataObjects
    {
        /// <summary>
        /// Leaves every string null, unlike the other constructors, which store empty strings.
        /// </summary>
        public DeviceChange()
        {
        }

        /// <summary>
        /// A change recorded under the reason the recommendation gives for the action's policy
        /// item.
        /// </summary>
        public DeviceChange(Recommendation recommendation, RecommendationAction action, string taskName, DateTime date, LabelValue toValue)
            : this(recommendation, action, ReasonFor(recommendation, action), taskName, date, toValue)
        {
        }

        /// <summary>
        /// recommendation, action, recommendation.DeviceRef with its ConnectionRef, and
        /// recommendation.PolicyRef must all be non-null; only the two item IDs and taskName are
        /// checked for null.
        /// </summary>
        public DeviceChange(Recommendation recommendation, RecommendationAction action, ReasonId reasonId, string taskName, DateTime date, LabelValue toValue)
        {
            this.DeviceID = recommendation.DeviceRef.DeviceDBRef;
            this.RecommendationID = recommendation.ID;
            this.PolicyName = recommendation.PolicyRef.PolicyName;
            this.PolicySetID = recommendation.PolicyRef.PolicySetId;
            this.PLSeverity = recommendation.Severity;
            this.DeviceName = recommendation.DeviceName;
            this.IPAddress = recommendation.DeviceRef.ConnectionRef.ConnectionRefIPAddress;
            this.MacAddress = recommendation.DeviceRef.ConnectionRef.ConnectionRefMacAddress;
            this.HostName = recommendation.DeviceRef.ConnectionRef.ConnectionRefHostName;
            // A missing assessment item or policy item gives an empty name rather than null.
            this.AssessName = recommendation.AssessmentItemId != null ? recommendation.AssessmentItemId.Name : string.Empty;
            this.PolicyItemName = action.PolicyItemId != null ? action.PolicyItemId.Name : string.Empty;
            this.ReasonId = reasonId;
            this.TaskName = taskName ?? string.Empty;
            this.Date = date;
            // FromXML comes from the action's DeviceValue and ToXML from the toValue argument.
            this.FromXML = LabelValueXml.ToXml(action.DeviceValue);
            this.ToXML = LabelValueXml.ToXml(toValue);
        }

        [DBColumn("DeviceID")]
        public Guid DeviceID { get; set; }

        [DBColumn("RecommendationID")]
        public Guid RecommendationID { get; set; }

        [DBColumn("PolicyName")]
        public string PolicyName { get; set; }

        [DBColumn("PolicySetID")]
        public string PolicySetID { get; set; }

        [DBColumn("PLSeverity")]
        public SeverityType PLSeverity { get; set; }

        [DBColumn("TaskName")]
        public string TaskName { get; set; }

        [DBColumn("DeviceName")]
        public string DeviceName { get; set; }

        [DBColumn("HostName")]
        public string HostName { get; set; }

        [DBColumn("MacAddress")]
        public string MacAddress { get; set; }

        [DBColumn("IPAddress")]
        public string IPAddress { get; set; }

        [DBColumn("Date")]
        public DateTime Date { get; set; }

        [DBColumn("ToXML")]
        public string ToXML { get; set; }

        [DBColumn("FromXML")]
        public string FromXML { get; set; }

        [DBColumn("ReasonId")]
        public ReasonId ReasonId { get; set; }

        [DBColumn("PolicyItemName")]
        public string PolicyItemName { get; set; }

        [DBColumn("AssessName")]
        public string AssessName { get; set; }

        /// <summary>
        /// The policy and label names again, under the names the device searches filter on.
        /// </summary>
        [DBColumn("lastPolicyName")]
        private string LastPolicyNameColumn
        {
            // The setter discards its value, so loading a row never overwrites PolicyName from
            // this column; PolicyName comes only from its own column.
            get { return this.PolicyName; }
            set { }
        }

        [DBColumn("PolicyLabelName")]
        private string PolicyLabelNameColumn
        {
            // Same as above for AssessName: the column is only ever written from it.
            get { return this.AssessName; }
            set { }
        }

        private static ReasonId ReasonFor(Recommendation recommendation, RecommendationAction action)
        {
            // Find returns the first reason whose PolicyItemId equals the action's, skipping
            // reasons with no PolicyItemId; Reasons must be non-null.
            Reason reason = recommendation.Reasons.Find(r => r.PolicyItemId != null && r.PolicyItemId.Equals(action.PolicyItemId));
            // With no match, the result falls back to default(ReasonId) instead of failing.
            return reason != null ? reason.ReasonId : default(ReasonId);
        }
    }
}

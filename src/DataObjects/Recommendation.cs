/*
 * Stores one recommendation as a row of RecommendationTable; its reasons and actions are saved as
 * separate objects and tied to it through two link tables keyed by KEY_ID. The device, policy and
 * server references and the assessment item ID are spread over private column properties. Some of
 * those properties are computed on save and ignored on load, so searches can read them as plain
 * columns. IsFailed, OkForAutomaticRemediation and UpdateRecommendationState all decide from
 * RecAssessmentStatus and, where it matters, whether any actions exist, and they agree on which
 * statuses count as failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Common;

namespace DataObjects
{
    /// <summary>
    /// The outcome of assessing one assessment item of a policy on one device: its status,
    /// severity and state, the actions that would fix it and the reasons behind it, with
    /// references to the device, policy and server, and for identity certificates the
    /// certificate request.
    /// </summary>
    [DBTable("RecommendationTable")]
    public class Recommendation : BaseDataObjects
    {
        /// <summary>
        /// Link tables with columns KEY_ID (this recommendation's ID) and Reason or
        /// RecommendationAction (the linked object's ID).
        /// </summary>
        private const string REASONS_TABLE = "RecToReasonsTable";
        private const string ACTIONS_TABLE = "RecToRecommendationActionsTable";

        public Recommendation()
        {
            // Empty reference objects let the column setters below fill in fields while a row is
            // loaded; a null reference there would throw.
            this.DeviceRef = new DeviceReference();
            this.PolicyRef = new PolicyReference();
            this.ServerRef = new ServerReference();
            this.DeviceName = string.Empty;
            // Date defaults to the local time at construction; the full constructor replaces it.
            this.Date = DateTime.Now;
            this.RecommendationActions = new List<RecommendationAction>();
            this.Reasons = new List<Reason>();
        }

        /// <summary>
        /// Chains to the parameterless constructor and then overwrites its defaults. The action and
        /// reason lists are copied, so later changes to the caller's lists do not reach this
        /// object, and null lists or a null device name become empty ones. RecState is not set
        /// here; UpdateRecommendationState derives it.
        /// </summary>
        public Recommendation(DeviceReference deviceRef, PolicyReference policyRef, ServerReference serverRef, DateTime date, Guid assessmentAndPolicyUniqueID,
            SeverityType severity, string deviceName, List<RecommendationAction> actions, List<Reason> reasons, RecommendationAssessmentStatus recAssessmentStatus, ItemId assessmentItemId)
            : this()
        {
            // The column properties read members of DeviceRef (including its ConnectionRef),
            // PolicyRef and ServerRef, so the references passed here must be non-null by the time
            // the object is saved.
            this.DeviceRef = deviceRef;
            this.PolicyRef = policyRef;
            this.ServerRef = serverRef;
            this.Date = date;
            this.AssessmentAndPolicyUniqueID = assessmentAndPolicyUniqueID;
            this.Severity = severity;
            this.DeviceName = deviceName ?? string.Empty;
            this.RecommendationActions = actions != null ? new List<RecommendationAction>(actions) : new List<RecommendationAction>();
            this.Reasons = reasons != null ? new List<Reason>(reasons) : new List<Reason>();
            this.RecAssessmentStatus = recAssessmentStatus;
            this.AssessmentItemId = assessmentItemId;
        }

        public DeviceReference DeviceRef { get; set; }

        public PolicyReference PolicyRef { get; set; }

        public ServerReference ServerRef { get; set; }

        [DBColumn("Date")]
        public DateTime Date { get; set; }

        [DBColumn("AssessmentAndPolicyUniqueID")]
        public Guid AssessmentAndPolicyUniqueID { get; set; }

        [DBColumn("Severity")]
        public SeverityType Severity { get; set; }

        [DBColumn("DeviceName")]
        public string DeviceName { get; set; }

        [DBColumn("RecAssessmentStatus")]
        public RecommendationAssessmentStatus RecAssessmentStatus { get; set; }

        [DBColumn("recState")]
        public RecommendationState RecState { get; set; }

        [DBColumn("WhenDeleted")]
        public DateTime WhenDeleted { get; set; }

        public ItemId AssessmentItemId { get; set; }

        public List<RecommendationAction> RecommendationActions { get; private set; }

        public List<Reason> Reasons { get; private set; }

        public CertifcateRequestInformation CertificateRequestInfo { get; set; }

        #region state

        /// <summary>
        /// A recommendation that did not pass (and was not remediated) counts as failed.
        /// </summary>
        public bool IsFailed()
        {
            // Only the five statuses listed count as not failed; every other value falls to
            // default, so NotRemediated, FailAutomatedRemediation and any status not named here
            // return true.
            switch (this.RecAssessmentStatus)
            {
                case RecommendationAssessmentStatus.none:
                case RecommendationAssessmentStatus.informational:
                case RecommendationAssessmentStatus.NotAssessed:
                case RecommendationAssessmentStatus.Passed:
                case RecommendationAssessmentStatus.Remediated:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// A failed recommendation that has actions to write can be remediated automatically.
        /// </summary>
        public bool OkForAutomaticRemediation()
        {
            // True exactly when UpdateRecommendationState would choose
            // PolicyExistsDeviceNotManagedAutoRemediation. For example, NotRemediated with two
            // actions gives true, NotRemediated with none gives false, and a remediation failure
            // gives false whatever the actions.
            return this.RecAssessmentStatus == RecommendationAssessmentStatus.NotRemediated && this.RecommendationActions.Count > 0;
        }

        /// <summary>
        /// The reasons that say an item cannot be fixed.
        /// </summary>
        public List<Reason> GetNoFixReasons()
        {
            // FindAll returns a new list, empty when no reason has either status, so callers may
            // change it without touching Reasons.
            return this.Reasons.FindAll(r => r.AssessmentStatus == ReasonStatus.NotFixable || r.AssessmentStatus == ReasonStatus.FailureWithNoActionAvailable);
        }

        /// <summary>
        /// Sets the state from the assessment status: passed and remediated recommendations are
        /// final, one that can be fixed automatically is open for remediation, one whose fix
        /// failed is a remediation failure, any other failure needs a manual fix.
        /// </summary>
        public void UpdateRecommendationState()
        {
            // The statuses IsFailed treats as not failed map to Detected or a finalized state, and
            // all other statuses map to a PolicyExists state, so the two methods agree.
            switch (this.RecAssessmentStatus)
            {
                case RecommendationAssessmentStatus.none:
                case RecommendationAssessmentStatus.informational:
                case RecommendationAssessmentStatus.NotAssessed:
                    this.RecState = RecommendationState.Detected;
                    break;
                case RecommendationAssessmentStatus.Passed:
                    this.RecState = RecommendationState.finalizedPass44;
                    break;
                case RecommendationAssessmentStatus.Remediated:
                    this.RecState = RecommendationState.finalizedRemediated46;
                    break;
                case RecommendationAssessmentStatus.NotRemediated:
                    // NotRemediated with one or more actions becomes
                    // PolicyExistsDeviceNotManagedAutoRemediation, the same case in which
                    // OkForAutomaticRemediation returns true; with no actions the item needs a
                    // manual fix.
                    this.RecState = this.RecommendationActions.Count > 0
                        ? RecommendationState.PolicyExistsDeviceNotManagedAutoRemediation
                        : RecommendationState.PolicyExistsPerformManualRemediation;
                    break;
                // A fix that was tried and failed, whether while running or while testing the
                // action, becomes a remediation failure whatever the number of actions.
                case RecommendationAssessmentStatus.FailAutomatedRemediation:
                case RecommendationAssessmentStatus.RemediationActionTestFailure:
                case RecommendationAssessmentStatus.ErrorWhileTestingRemediationAction:
                    this.RecState = RecommendationState.PolicyExistsDeviceRemediationFailure;
                    break;
                // Any status not named in this switch is treated as needing manual remediation.
                default:
                    this.RecState = RecommendationState.PolicyExistsPerformManualRemediation;
                    break;
            }
        }

        #endregion

        #region columns

        /// <summary>
        /// The device, policy and server columns below read and write members of the reference
        /// objects in place, so a load fills those objects field by field and they must already
        /// exist.
        /// </summary>
        [DBColumn("DeviceDBRef")]
        private Guid DeviceDBRefColumn
        {
            get { return this.DeviceRef.DeviceDBRef; }
            set { this.DeviceRef.DeviceDBRef = value; }
        }

        [DBColumn("DeviceRefIpAddress")]
        private string DeviceRefIpAddress
        {
            get { return this.DeviceRef.ConnectionRef.ConnectionRefIPAddress; }
            // A null from the database becomes an empty string, here and in the other text setters
            // below, so the references hold no null strings after a load.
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

        [DBColumn("DeviceRefPort")]
        private int DeviceRefPort
        {
            get { return this.DeviceRef.ConnectionRef.ConnectionRefPort; }
            set { this.DeviceRef.ConnectionRef.ConnectionRefPort = value; }
        }

        [DBColumn("PolicyDBRef")]
        private Guid PolicyDBRefColumn
        {
            get { return this.PolicyRef.PolicyDBRef; }
            set { this.PolicyRef.PolicyDBRef = value; }
        }

        [DBColumn("policyName")]
        private string PolicyNameColumn
        {
            get { return this.PolicyRef.PolicyName; }
            set { this.PolicyRef.PolicyName = value ?? string.Empty; }
        }

        [DBColumn("PolicySetId")]
        private string PolicySetIdColumn
        {
            get { return this.PolicyRef.PolicySetId; }
            set { this.PolicyRef.PolicySetId = value ?? string.Empty; }
        }

        [DBColumn("ServerDBRef")]
        private Guid ServerDBRefColumn
        {
            get { return this.ServerRef.ServerDBRef; }
            set { this.ServerRef.ServerDBRef = value; }
        }

        [DBColumn("AssessmentItemId")]
        private string AssessmentItemIdColumn
        {
            // The AssessmentItemId property has no column attribute, so the ItemId is stored as
            // text through ItemIdText.
            get { return ItemIdText.ToText(this.AssessmentItemId); }
            set { this.AssessmentItemId = ItemIdText.FromText(value); }
        }

        /// <summary>
        /// The assessment item's name, which the assessment summary groups by.
        /// </summary>
        [DBColumn("AssessItemName")]
        private string AssessItemNameColumn
        {
            // Computed from AssessmentItemId on save, and an empty string when there is no item
            // ID. The empty setter means a load ignores the stored value; the name comes back
            // through AssessmentItemIdColumn instead.
            get { return this.AssessmentItemId != null ? this.AssessmentItemId.Name : string.Empty; }
            set { }
        }

        /// <summary>
        /// The assessment item's name, which the searches call the policy label name.
        /// </summary>
        [DBColumn("policyLabelName")]
        private string PolicyLabelNameColumn
        {
            // Holds the same value as AssessItemName under the column name the searches use; this
            // column is also ignored on load.
            get { return this.AssessmentItemId != null ? this.AssessmentItemId.Name : string.Empty; }
            set { }
        }

        [DBColumn("UsageReferenceName")]
        private string UsageReferenceNameColumn
        {
            // A null Usage is stored as an empty string, as is a missing item ID.
            get { return this.AssessmentItemId != null ? this.AssessmentItemId.Usage ?? string.Empty : string.Empty; }
            set { }
        }

        /// <summary>
        /// The value the first action would write and the device's value, for the searches.
        /// </summary>
        [DBColumn("DesiredXML")]
        private string DesiredXmlColumn
        {
            // Only the first action counts: with no actions, or with a first action whose
            // ActionValue is null, the column is null. Like the other derived columns it is
            // recomputed on every save and ignored on load.
            get { return this.RecommendationActions.Count > 0 && this.RecommendationActions[0].ActionValue != null ? LabelValueXml.ToXml(this.RecommendationActions[0].ActionValue.LabelValue) : null; }
            set { }
        }

        [DBColumn("ActualXML")]
        private string ActualXmlColumn
        {
            // Unlike DesiredXML, this column checks only that an action exists and passes the
            // first action's DeviceValue to ToXml as it is.
            get { return this.RecommendationActions.Count > 0 ? LabelValueXml.ToXml(this.RecommendationActions[0].DeviceValue) : null; }
            set { }
        }

        [DBColumn("CertificateRequestInfo")]
        private string CertificateRequestInfoColumn
        {
            get
            {
                // With no certificate request the column stores null, and the setter maps null or
                // an empty string back to null, so a missing request survives a save and a reload.
                if (this.CertificateRequestInfo == null)
                {
                    return null;
                }
                using (StringWriter writer = new StringWriter())
                {
                    // The setter deserializes this same XmlSerializer text, so any change to the
                    // XML shape of CertifcateRequestInformation affects rows already stored.
                    new XmlSerializer(typeof(CertifcateRequestInformation)).Serialize(writer, this.CertificateRequestInfo);
                    return writer.ToString();
                }
            }
            set
            {
                this.CertificateRequestInfo = string.IsNullOrEmpty(value) ? null
                    : (CertifcateRequestInformation)new XmlSerializer(typeof(CertifcateRequestInformation)).Deserialize(new StringReader(value));
            }
        }

        #endregion

        #region collections

        protected internal override void LoadCollections(DBSession session)
        {
            // Both lists are rebuilt from scratch, so a reload replaces their contents.
            this.Reasons = new List<Reason>();
            foreach (Dictionary<string, object> row in session.Select("SELECT Reason FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + REASONS_TABLE + " WHERE KEY_ID = @ID", "@ID", this.ID))
            {
                Reason reason = (Reason)session.GetByID(typeof(Reason), (Guid)DBSession.FromDB(row["Reason"], typeof(Guid)));
                // A link for which GetByID returns null is skipped, so a list can end up with
                // fewer items than the link table has rows.
                if (reason != null)
                {
                    this.Reasons.Add(reason);
                }
            }
            this.RecommendationActions = new List<RecommendationAction>();
            foreach (Dictionary<string, object> row in session.Select("SELECT RecommendationAction FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + ACTIONS_TABLE + " WHERE KEY_ID = @ID", "@ID", this.ID))
            {
                RecommendationAction action = (RecommendationAction)session.GetByID(typeof(RecommendationAction), (Guid)DBSession.FromDB(row["RecommendationAction"], typeof(Guid)));
                if (action != null)
                {
                    this.RecommendationActions.Add(action);
                }
            }
        }

        protected internal override void SaveCollections(DBSession session)
        {
            // Deleting the links first means that reasons or actions removed from the lists are no
            // longer linked; their own rows are not deleted here.
            this.DeleteCollections(session);
            foreach (Reason reason in this.Reasons)
            {
                // Each reason and each action is saved as an object of its own, and then a link
                // row records its ID.
                session.SaveObject(reason);
                session.Execute("INSERT INTO " + DataConstants.QUERY_TABLE_PREFIX + "." + REASONS_TABLE + " (KEY_ID, Reason) VALUES (@ID, @reason)", "@ID", this.ID, "@reason", reason.ID);
            }
            foreach (RecommendationAction action in this.RecommendationActions)
            {
                session.SaveObject(action);
                session.Execute("INSERT INTO " + DataConstants.QUERY_TABLE_PREFIX + "." + ACTIONS_TABLE + " (KEY_ID, RecommendationAction) VALUES (@ID, @action)", "@ID", this.ID, "@action", action.ID);
            }
        }

        protected internal override void DeleteCollections(DBSession session)
        {
            // Removes only the link rows from both tables; the Reason and RecommendationAction
            // rows stay.
            session.Execute("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + REASONS_TABLE + " WHERE KEY_ID = @ID", "@ID", this.ID);
            session.Execute("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + ACTIONS_TABLE + " WHERE KEY_ID = @ID", "@ID", this.ID);
        }

        #endregion
    }
}

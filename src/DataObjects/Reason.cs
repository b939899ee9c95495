/*
 * Stores a reason as a row of ReasonTable, and its explaining values as ReasonValue rows linked
 * through a side table that records each value's name. The policy item ID is kept as text through
 * ItemIdText. Saving a reason saves each value object and rewrites its links; loading rebuilds the
 * dictionary from those links.
 */
using System;
using System.Collections.Generic;
using Common;

namespace DataObjects
{
    /// <summary>
    /// Why a recommendation came out as it did for one policy item: the reason ID, the values
    /// that explain it and the item's assessment status.
    /// </summary>
    [DBTable("ReasonTable")]
    public class Reason : BaseDataObjects
    {
        /// <summary>
        /// Link table with columns ID (the reason's ID), ReasonValueName and ReasonValue_ID.
        /// </summary>
        private const string VALUES_TABLE = "ReasonToReasonValuesTable";

        public Reason()
        {
            this.ReasonValues = new Dictionary<ReasonValueName, ReasonValue>();
        }

        public Reason(ReasonId reasonId, IDictionary<ReasonValueName, ReasonValue> reasonValues, ItemId policyItemId, ReasonStatus assessmentStatus)
        {
            this.ReasonId = reasonId;
            // The caller's dictionary is copied, so later changes to it do not reach this reason;
            // null gives an empty dictionary.
            this.ReasonValues = reasonValues != null ? new Dictionary<ReasonValueName, ReasonValue>(reasonValues) : new Dictionary<ReasonValueName, ReasonValue>();
            this.PolicyItemId = policyItemId;
            this.AssessmentStatus = assessmentStatus;
        }

        [DBColumn("ReasonId")]
        public ReasonId ReasonId { get; set; }

        [DBColumn("AssessmentStatus")]
        public ReasonStatus AssessmentStatus { get; set; }

        public ItemId PolicyItemId { get; set; }

        public Dictionary<ReasonValueName, ReasonValue> ReasonValues { get; private set; }

        [DBColumn("PolicyItemId")]
        private string PolicyItemIdColumn
        {
            // The PolicyItemId property has no DBColumn attribute; this text column stands in for
            // it through ItemIdText.
            get { return ItemIdText.ToText(this.PolicyItemId); }
            set { this.PolicyItemId = ItemIdText.FromText(value); }
        }

        protected internal override void LoadCollections(DBSession session)
        {
            this.ReasonValues = new Dictionary<ReasonValueName, ReasonValue>();
            foreach (Dictionary<string, object> row in session.Select("SELECT ReasonValueName, ReasonValue_ID FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + VALUES_TABLE + " WHERE ID = @ID", "@ID", this.ID))
            {
                ReasonValue value = (ReasonValue)session.GetByID(typeof(ReasonValue), (Guid)DBSession.FromDB(row["ReasonValue_ID"], typeof(Guid)));
                // A link for which GetByID returns null is skipped rather than stored as a null
                // value.
                if (value != null)
                {
                    // Entries are keyed by name, so two links with the same name leave only the
                    // later one.
                    this.ReasonValues[(ReasonValueName)DBSession.FromDB(row["ReasonValueName"], typeof(ReasonValueName))] = value;
                }
            }
        }

        protected internal override void SaveCollections(DBSession session)
        {
            // Old links go first so that values removed from the dictionary are no longer linked;
            // the ReasonValue rows they pointed to are not deleted here.
            this.DeleteCollections(session);
            foreach (KeyValuePair<ReasonValueName, ReasonValue> value in this.ReasonValues)
            {
                // Each value object is saved along with its link, which refers to it by
                // value.Value.ID.
                session.SaveObject(value.Value);
                session.Execute("INSERT INTO " + DataConstants.QUERY_TABLE_PREFIX + "." + VALUES_TABLE + " (ID, ReasonValueName, ReasonValue_ID) VALUES (@ID, @name, @value)",
                    "@ID", this.ID, "@name", value.Key, "@value", value.Value.ID);
            }
        }

        protected internal override void DeleteCollections(DBSession session)
        {
            session.Execute("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + VALUES_TABLE + " WHERE ID = @ID", "@ID", this.ID);
        }
    }
}

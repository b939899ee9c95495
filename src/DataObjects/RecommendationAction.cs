/*
 * Stores a proposed device change as a row of RecommendationActionTable. Its three item IDs and
 * the device's value are kept as text columns, and its command parameters as name/value rows in a
 * side table. ActionValue is mapped directly to the ActionValue_REF column, while DeviceValue is
 * saved and loaded through LabelValueXml. Saving rewrites the parameter rows from the dictionary,
 * and loading rebuilds the dictionary from those rows.
 */
using System;
using System.Collections.Generic;
using Common;

namespace DataObjects
{
    /// <summary>
    /// One change a recommendation proposes: the value to write (ActionValue) to a device item
    /// through a command item, for a policy item, with the command's parameters and the device's
    /// value at assessment time.
    /// </summary>
    [DBTable("RecommendationActionTable")]
    public class RecommendationAction : BaseDataObjects
    {
        /// <summary>
        /// Side table with columns ID (this action's ID), ParameterName and ParameterValue, one row
        /// per parameter.
        /// </summary>
        private const string PARAMETERS_TABLE = "RecActionsToParametersTable";

        public RecommendationAction()
        {
            this.Parameters = new Dictionary<string, string>();
        }

        public RecommendationAction(AssessmentValue actionValue, ItemId datItemId, ItemId deviceItemId, ItemId policyItemId, Dictionary<string, string> parameters, LabelValue deviceValue)
        {
            this.ActionValue = actionValue;
            this.DatItemId = datItemId;
            this.DeviceItemId = deviceItemId;
            this.PolicyItemId = policyItemId;
            // The caller's parameters are copied, so later changes to that dictionary do not reach
            // this action; null gives an empty dictionary. The other values are stored as given.
            this.Parameters = parameters != null ? new Dictionary<string, string>(parameters) : new Dictionary<string, string>();
            this.DeviceValue = deviceValue;
        }

        [DBColumn("ActionValue_REF")]
        public AssessmentValue ActionValue { get; set; }

        public ItemId DatItemId { get; set; }

        public ItemId DeviceItemId { get; set; }

        public ItemId PolicyItemId { get; set; }

        public Dictionary<string, string> Parameters { get; private set; }

        /// <summary>
        /// The device's value when the action was made; a device change records it as the old
        /// value.
        /// </summary>
        internal LabelValue DeviceValue { get; set; }

        #region columns

        [DBColumn("DatItemId")]
        private string DatItemIdColumn
        {
            // Each ItemId is kept as text through ItemIdText, because the ItemId properties
            // themselves carry no column attribute.
            get { return ItemIdText.ToText(this.DatItemId); }
            set { this.DatItemId = ItemIdText.FromText(value); }
        }

        [DBColumn("DeviceItemId")]
        private string DeviceItemIdColumn
        {
            get { return ItemIdText.ToText(this.DeviceItemId); }
            set { this.DeviceItemId = ItemIdText.FromText(value); }
        }

        [DBColumn("PolicyItemId")]
        private string PolicyItemIdColumn
        {
            get { return ItemIdText.ToText(this.PolicyItemId); }
            set { this.PolicyItemId = ItemIdText.FromText(value); }
        }

        [DBColumn("DeviceValue")]
        private string DeviceValueXml
        {
            // DeviceValue is internal, but it is still saved and loaded as XML through this
            // private column.
            get { return LabelValueXml.ToXml(this.DeviceValue); }
            set { this.DeviceValue = LabelValueXml.FromXml(value); }
        }

        #endregion

        protected internal override void LoadCollections(DBSession session)
        {
            // Starts from an empty dictionary so that a reload replaces the parameters instead of
            // merging with them.
            this.Parameters = new Dictionary<string, string>();
            foreach (Dictionary<string, object> row in session.Select("SELECT ParameterName, ParameterValue FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + PARAMETERS_TABLE + " WHERE ID = @ID", "@ID", this.ID))
            {
                // Assigning through the indexer means a repeated parameter name keeps the value
                // from its last row instead of throwing.
                this.Parameters[(string)DBSession.FromDB(row["ParameterName"], typeof(string))] = (string)DBSession.FromDB(row["ParameterValue"], typeof(string));
            }
        }

        protected internal override void SaveCollections(DBSession session)
        {
            // Old rows are deleted first so that parameters removed from the dictionary disappear;
            // each remaining pair gets one row.
            this.DeleteCollections(session);
            foreach (KeyValuePair<string, string> parameter in this.Parameters)
            {
                session.Execute("INSERT INTO " + DataConstants.QUERY_TABLE_PREFIX + "." + PARAMETERS_TABLE + " (ID, ParameterName, ParameterValue) VALUES (@ID, @name, @value)",
                    "@ID", this.ID, "@name", parameter.Key, "@value", parameter.Value);
            }
        }

        protected internal override void DeleteCollections(DBSession session)
        {
            // Removes every parameter row of this action; SaveCollections calls it before writing
            // the current parameters.
            session.Execute("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + PARAMETERS_TABLE + " WHERE ID = @ID", "@ID", this.ID);
        }
    }
}

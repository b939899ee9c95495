/*
 * Pairs a policy item with the LabelValue to write for it; private column properties convert both
 * to text, so the row holds the ID as text and the value as XML.
 */
using Common;

namespace DataObjects
{
    /// <summary>
    /// The value a recommendation action writes to a device, for one policy item.
    /// </summary>
    [DBTable("AssessmentValueTable")]
    public class AssessmentValue : BaseDataObjects
    {
        /// <summary>
        /// Rows read back are built through this constructor before their columns are set.
        /// </summary>
        public AssessmentValue()
        {
        }

        public AssessmentValue(ItemId policyItemId, LabelValue labelValue)
        {
            this.PolicyItemId = policyItemId;
            this.LabelValue = labelValue;
        }

        public ItemId PolicyItemId { get; set; }

        public LabelValue LabelValue { get; set; }

        [DBColumn("PolicyItemId")]
        private string PolicyItemIdColumn
        {
            get { return ItemIdText.ToText(this.PolicyItemId); }
            set { this.PolicyItemId = ItemIdText.FromText(value); }
        }

        [DBColumn("Value")]
        private string ValueXml
        {
            get { return LabelValueXml.ToXml(this.LabelValue); }
            set { this.LabelValue = LabelValueXml.FromXml(value); }
        }
    }
}

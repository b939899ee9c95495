using Common;

namespace DataObjects
{
    /// <summary>
    /// One value that explains a reason, such as the policy's or the device's value.
    /// </summary>
    [DBTable("ReasonValueTable")]
    public class ReasonValue : BaseDataObjects
    {
        public ReasonValue()
        {
        }

        public ReasonValue(LabelValue value)
        {
            this.LabelValue = value;
        }

        public LabelValue LabelValue { get; set; }

        [DBColumn("Value")]
        private string ValueXml
        {
            get { return LabelValueXml.ToXml(this.LabelValue); }
            set { this.LabelValue = LabelValueXml.FromXml(value); }
        }
    }
}

using Common;

namespace PolicyFramework
{
    /// <summary>
    /// One of the values a label may take. An enabled choice turns on the labels that depend on
    /// the label; any other choice turns them off.
    /// </summary>
    public class ChoiceValue
    {
        internal ChoiceValue(string id, LabelValue choiceLabelValue, bool isEnabledChoice)
        {
            Id = id;
            ChoiceLabelValue = choiceLabelValue;
            IsEnabledChoice = isEnabledChoice;
        }

        public string Id { get; private set; }

        public LabelValue ChoiceLabelValue { get; private set; }

        public bool IsEnabledChoice { get; private set; }
    }
}

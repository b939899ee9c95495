using Common;

namespace AssessmentRemediation
{
    // This represents a parameter (included in a DAT file;  stored in LinkToDatCriterion or RemediateDevice nodes)

    class DatParameter
    {
        internal ItemId Id
        {
            get;
            set;
        }

        internal ItemId ParameterValueId
        {
            get;
            set;
        }

        internal object ParameterValue
        {
            get;
            set;
        }

        internal ValueMap ValMap
        {
            get;
            set;
        }

        public DatParameter()
        {
        }

        public DatParameter(ItemId id, ItemId valueId)
        {
            Id = id;
            ParameterValueId = valueId;
        }
    }
}

/*
 * Lists the ways a LabelValue's contents can be read; several names are aliases sharing one
 * number, so Single, SingleValue, Value, VALUE and ActualValue all equal Simple (1), and String
 * and ContentsString equal Text (3).
 */
namespace Common
{
    /// <summary>
    /// How the contents of a LabelValue are to be read.
    /// </summary>
    public enum ValueContentsType
    {
        Undefined = 0,
        Simple = 1,
        Single = Simple,
        SingleValue = Simple,
        Value = Simple,
        VALUE = Simple,
        ActualValue = Simple,
        Collection = 2,
        Text = 3,
        String = Text,
        ContentsString = Text,
        LITERAL = 4,
        Content = 5,
        ItemName = 6,
        AnyValue = 7,
        NoValue = 8,
        AUTOMATICTRANSLATION = 9,
        StringList = 10,
        MixedList = 11,
        PatternList = 12,
        KeyValueList = 13,
        StructuredValues = 14
    }
}

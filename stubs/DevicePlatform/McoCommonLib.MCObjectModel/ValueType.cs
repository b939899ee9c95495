// Stand-in for the device-communication platform: the kind of value an MCO holds, as reported in
// its metadata. String is the kind of plain text values.
namespace McoCommonLib.MCObjectModel
{
    public enum ValueType
    {
        String,
        Binary,
        Boolean,
        Integer,
        Float,
        Enumeration,
        View,
        Indices,
        Records,
        RawBytes,
        AccelerationEta,
        Range,
        PcIndex,
        DiskIndex,
        FrequencyDowngrade,
        RpmIndex,
        ListListData,
        ListTableData,
        ListMixed,
        JavaArray
    }
}

// Stand-in for the device-communication platform: the shape of an MCO, a single value or an
// object made of other MCOs. The callers use several names for each shape.
namespace McoCommonLib.MCObjectModel
{
    public enum McoType
    {
        PrimitiveValue = 0,
        Simple = PrimitiveValue,
        single = PrimitiveValue,

        ObjectWithItems = 1,
        Complex = ObjectWithItems,
        list = ObjectWithItems
    }
}

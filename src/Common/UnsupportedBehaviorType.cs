namespace Common
{
    /// <summary>
    /// How an item the device does not support is assessed.
    /// </summary>
    public enum UnsupportedBehaviorType
    {
        Fail = 0,
        Pass = 1,
        UnsupportedIsPass = Pass
    }
}

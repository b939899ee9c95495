namespace Common
{
    /// <summary>
    /// Where the value named by an ItemId comes from.
    /// </summary>
    public enum ResourceType
    {
        PolicyLabel = 0,
        PolicyControl = 1,
        PolicyConfig = 2,
        Device = 3,
        DeviceItem = 4,
        DeviceLanguage = 5,
        DB = 6,
        FlattenMap = 7,
        AccessRight = 8
    }
}

namespace Common
{
    /// <summary>
    /// Kind of device group.
    /// </summary>
    public enum GroupType
    {
        None = 0,
        Device = 1,
        ALL = 2,
        AllDevicesRoot = ALL,
        Root = ALL,
        WorkingRoot = ALL,
        RootAllGroups = 3,
        AllGroupsRoot = RootAllGroups,
        CUSTOM = 4,
        RootCustom = CUSTOM,
        CustomRoot = CUSTOM,
        Custom = 5,
        LOCATION = 6
    }
}

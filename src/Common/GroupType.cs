namespace Common
{
    /// <summary>
    /// Kind of device group. The group tree has two roots: the all-devices root (ALL, stored as
    /// 2, which the code also names Device, RootAllGroups and WorkingRoot) and the custom root.
    /// </summary>
    public enum GroupType
    {
        None = 0,
        ALL = 2,
        AllDevicesRoot = ALL,
        Root = ALL,
        WorkingRoot = ALL,
        Device = ALL,
        RootAllGroups = ALL,
        AllGroupsRoot = RootAllGroups,
        CUSTOM = 4,
        RootCustom = CUSTOM,
        CustomRoot = CUSTOM,
        Custom = 5,
        // A group users make under the custom root (the kind MoveGroup moves).
        LOCATION = Custom
    }
}

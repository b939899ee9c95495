/*
 * Mirrors PermissionType member for member, each value taken from the same-named PermissionType
 * member, so casting between the two enums keeps both name and number. A PermissionType member
 * added without a counterpart here casts to an unnamed PermissionsType value.
 */
namespace Common
{
    /// <summary>
    /// Permission areas as a user role lists them; same names and values as PermissionType.
    /// </summary>
    public enum PermissionsType
    {
        Task_Edit = PermissionType.Task_Edit,
        GROUPS = PermissionType.GROUPS,
        ScheduleView = PermissionType.ScheduleView,
        DeviceView = PermissionType.DeviceView,
        MODIFY_ANALYTICS_GROUP = PermissionType.MODIFY_ANALYTICS_GROUP,
        VIEW_ANALYTICS = PermissionType.VIEW_ANALYTICS,
        READWRITEDELETE = PermissionType.READWRITEDELETE,
        DiscoverySettings = PermissionType.DiscoverySettings,
        Devices = PermissionType.Devices,
        MANAGE_DEVICES = PermissionType.MANAGE_DEVICES,
        ADD_DEVICES_TO_GROUP = PermissionType.ADD_DEVICES_TO_GROUP,
        VIEW_ROOT_GROUPS = PermissionType.VIEW_ROOT_GROUPS,
        GroupContent = PermissionType.GroupContent,
        RunAssessment = PermissionType.RunAssessment,
        /// <summary>
        /// Reports is 14 here because PermissionType.Reports is 14; the value follows that member
        /// if it is renumbered.
        /// </summary>
        Reports = PermissionType.Reports,
        Authorities = PermissionType.Authorities,
        Roles = PermissionType.Roles,
        Users = PermissionType.Users,
        CLEAR_DEVICE_RECOMMENDATIONS = PermissionType.CLEAR_DEVICE_RECOMMENDATIONS,
        POLICY_MODIFY = PermissionType.POLICY_MODIFY,
        ServerSetup = PermissionType.ServerSetup,
        LicenseAdmin = PermissionType.LicenseAdmin,
        /// <summary>
        /// UseSystemMgmtComp, at 22, is the highest value in both enums.
        /// </summary>
        UseSystemMgmtComp = PermissionType.UseSystemMgmtComp
    }
}

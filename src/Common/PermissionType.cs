/*
 * Numbers the permission areas consecutively from 0 to 22; PermissionsType is defined from these
 * members, so changing a number here changes its counterpart there too.
 */
namespace Common
{
    /// <summary>
    /// Area a permission applies to.
    /// </summary>
    public enum PermissionType
    {
        /// <summary>
        /// Values are explicit, so reordering members leaves their numbers unchanged.
        /// </summary>
        Task_Edit = 0,
        GROUPS = 1,
        ScheduleView = 2,
        DeviceView = 3,
        MODIFY_ANALYTICS_GROUP = 4,
        VIEW_ANALYTICS = 5,
        READWRITEDELETE = 6,
        DiscoverySettings = 7,
        Devices = 8,
        MANAGE_DEVICES = 9,
        ADD_DEVICES_TO_GROUP = 10,
        VIEW_ROOT_GROUPS = 11,
        GroupContent = 12,
        RunAssessment = 13,
        Reports = 14,
        Authorities = 15,
        Roles = 16,
        Users = 17,
        CLEAR_DEVICE_RECOMMENDATIONS = 18,
        POLICY_MODIFY = 19,
        ServerSetup = 20,
        LicenseAdmin = 21,
        UseSystemMgmtComp = 22
    }
}

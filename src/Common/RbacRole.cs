using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// A role of a device's access control with the permissions it grants.
    /// </summary>
    public class RbacRole
    {
        public string RoleType { get; set; }

        public string DeviceRole { get; set; }

        public string DeviceRoleName { get; set; }

        public List<RolePermission> Permissions { get; set; }

        public bool DefaultAccessGranted { get; set; }
    }
}

namespace Common
{
    /// <summary>
    /// One permission of an access-control role and whether it is granted.
    /// </summary>
    public class RolePermission
    {
        public string PermissionValue { get; set; }

        public bool Selected { get; set; }
    }
}

namespace Common
{
    /// <summary>
    /// A permission an operation needs: an area and whether reading and/or writing it.
    /// </summary>
    public class Permission
    {
        public Permission(PermissionType permissionType, bool read, bool write)
        {
            this.PermissionType = permissionType;
            this.Read = read;
            this.Write = write;
        }

        public PermissionType PermissionType { get; private set; }

        public bool Read { get; private set; }

        public bool Write { get; private set; }
    }
}

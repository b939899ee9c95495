namespace Common
{
    /// <summary>
    /// Assignment of an access-control role to a user or group of a device.
    /// </summary>
    public class AssignRole
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string RoleName { get; set; }

        public string SignInMethod { get; set; }
    }
}

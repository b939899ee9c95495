namespace DataObjects
{
    /// <summary>
    /// A user role, by name.
    /// </summary>
    [DBTable("RoleTable")]
    public class Role : BaseDataObjects
    {
        public Role()
        {
            this.Name = string.Empty;
        }

        [DBColumn("Name")]
        public string Name { get; set; }
    }
}

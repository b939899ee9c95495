namespace DataObjects
{
    /// <summary>
    /// A user of the web layer, by name; user preferences refer to it.
    /// </summary>
    [DBTable("UserTable")]
    public class User : BaseDataObjects
    {
        public User()
        {
            this.Name = string.Empty;
        }

        [DBColumn("Name")]
        public string Name { get; set; }
    }
}

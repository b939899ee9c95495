namespace DataObjects
{
    /// <summary>
    /// The one row that says which product the database belongs to; ID is that product's ID.
    /// </summary>
    [DBTable("MetaDataTable")]
    public class MetaData : BaseDataObjects
    {
        public MetaData()
        {
            this.ID = string.Empty;
        }

        [DBColumn("ProductID")]
        public new string ID { get; set; }
    }
}

using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// One sort order of a device query: the column and its direction.
    /// </summary>
    [DataContract]
    public class SortFilterVO
    {
        [DataMember]
        public string TableAndFieldName { get; set; }

        [DataMember]
        public LSSortOrder Type { get; set; }
    }
}

using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// One certificate extension: its name, whether it is critical, and its value as readable
    /// text.
    /// </summary>
    [DataContract]
    public class Extension
    {
        [DataMember]
        public string Field { get; set; }

        [DataMember]
        public bool IsCritical { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}

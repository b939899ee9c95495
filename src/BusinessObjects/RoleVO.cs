using System;
using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// A user role, as listed, created, read and saved through the role operations.
    /// </summary>
    [DataContract]
    public class RoleVO
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}

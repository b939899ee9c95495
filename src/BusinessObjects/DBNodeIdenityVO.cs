using System;
using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// Identity of one database node (a device) in the device list of a query filter; the
    /// filters key these by the same ID.
    /// </summary>
    [DataContract]
    public class DBNodeIdenityVO
    {
        public DBNodeIdenityVO(Guid id)
        {
            ID = id;
        }

        [DataMember]
        public Guid ID { get; set; }
    }
}

using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// A device group: its place in the group tree, its kind and, for an auto group, the filter
    /// criteria that select its members.
    /// </summary>
    [DataContract]
    public class LSGroupVO
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public long DBVersion { get; set; }

        [DataMember]
        public State State { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid ParentID { get; set; }

        [DataMember]
        public string ParentName { get; set; }

        [DataMember]
        public GroupType GroupType { get; set; }

        [DataMember]
        public bool HasChildren { get; set; }

        [DataMember]
        public bool IsAutoGroup { get; set; }

        [DataMember]
        public string GroupFilterCriteria { get; set; }

        [DataMember]
        public QueryFilterDeviceVO FilterVO { get; set; }
    }
}

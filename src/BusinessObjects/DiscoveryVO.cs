using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// Discovery settings of a discovery task: the kind of discovery, the address range and the
    /// group the found devices go to.
    /// </summary>
    [DataContract]
    public class DiscoveryVO
    {
        [DataMember]
        public DiscoveryTaskType DiscoveryType { get; set; }

        [DataMember]
        public string StartIPRange { get; set; }

        [DataMember]
        public string EndIPRange { get; set; }

        [DataMember]
        public Guid GroupID { get; set; }
    }
}

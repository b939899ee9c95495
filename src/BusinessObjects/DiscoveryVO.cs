using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// Discovery settings of a discovery task: the kind of discovery, the address range (or a
    /// subnet with its hop count, or a list of addresses) and the group the found devices go to.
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

        /// <summary>
        /// Addresses, each "address[:hostname]", separated by ';'.
        /// </summary>
        [DataMember]
        public string IPAddresses { get; set; }

        [DataMember]
        public int Hops { get; set; }
    }
}

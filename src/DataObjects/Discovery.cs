using System;
using BusinessObjects;
using Common;

namespace DataObjects
{
    /// <summary>
    /// What a discovery task looks for: a subnet (with a hop count), an address range or a list
    /// of addresses, and the group found devices are put in.
    /// </summary>
    [DBTable("DiscoveryTable")]
    public class Discovery : BaseDataObjects
    {
        public Discovery()
        {
            this.StartIPRange = string.Empty;
            this.EndIPRange = string.Empty;
            this.IPAddresses = string.Empty;
        }

        public Discovery(DiscoveryVO discoveryVO)
            : this()
        {
            this.DiscoveryType = discoveryVO.DiscoveryType;
            this.StartIPRange = discoveryVO.StartIPRange ?? string.Empty;
            this.EndIPRange = discoveryVO.EndIPRange ?? string.Empty;
            this.GroupID = discoveryVO.GroupID;
            this.IPAddresses = discoveryVO.IPAddresses ?? string.Empty;
            this.Hops = discoveryVO.Hops;
        }

        [DBColumn("DiscoveryType")]
        public DiscoveryTaskType DiscoveryType { get; set; }

        [DBColumn("StartIPRange")]
        public string StartIPRange { get; set; }

        [DBColumn("EndIPRange")]
        public string EndIPRange { get; set; }

        /// <summary>
        /// Addresses separated by ';'.
        /// </summary>
        [DBColumn("IPAddresses")]
        public string IPAddresses { get; set; }

        [DBColumn("Hops")]
        public int Hops { get; set; }

        [DBColumn("GroupID")]
        public Guid GroupID { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// Device query filter: the devices of a group or an explicit device list, parts of their name
    /// or address, the policy a task runs with, support-status and assessment filters, paging and
    /// the sort orders.
    /// </summary>
    [DataContract]
    public class QueryFilterDeviceVO : QueryFilterVO
    {
        public QueryFilterDeviceVO()
        {
            PolicyRefVO = new PolicyReferenceVO();
            SortFilterVOs = new List<SortFilterVO>();
            NotAssessed = true;
        }

        /// <summary>
        /// The ID of a saved device filter.
        /// </summary>
        [DataMember]
        public Guid ID { get; set; }

        /// <summary>
        /// The name a saved device filter is listed under.
        /// </summary>
        [DataMember]
        public string QueryName { get; set; }

        [DataMember]
        public Guid GroupID { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public PolicyReferenceVO PolicyRefVO { get; set; }

        [DataMember]
        public bool NotAssessed { get; set; }

        [DataMember]
        public bool DeviceSupportedStatusSuccess { get; set; }

        [DataMember]
        public bool DeviceSupportedStatusError { get; set; }

        [DataMember]
        public bool DeviceSupportedStatusNoInfo { get; set; }

        [DataMember]
        public List<SortFilterVO> SortFilterVOs { get; set; }

        /// <summary>
        /// Part of the device name or of the IP address the devices must have.
        /// </summary>
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public string IPAddress { get; set; }

        /// <summary>
        /// First and last row number (from 1) of a page; paging is on when EndRecord is above 0.
        /// </summary>
        [DataMember]
        public int StartRecord { get; set; }

        [DataMember]
        public int EndRecord { get; set; }
    }
}

using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// Device change query filter: the devices, the recommendation states and the time range.
    /// </summary>
    [DataContract]
    public class QueryFilterDeviceChangeVO : QueryFilterVO
    {
        [DataMember]
        public RecommendationStateFilter RecommendationStateFilter { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
    }
}

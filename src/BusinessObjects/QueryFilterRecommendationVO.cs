using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// Recommendation query filter: a group or device list and the recommendation states wanted.
    /// </summary>
    [DataContract]
    public class QueryFilterRecommendationVO : QueryFilterVO
    {
        [DataMember]
        public Guid GroupID { get; set; }

        [DataMember]
        public RecommendationStateFilter RecommendationStateFilter { get; set; }

        [DataMember]
        public bool OnlyIncludeCurrentRecommendations { get; set; }
    }
}

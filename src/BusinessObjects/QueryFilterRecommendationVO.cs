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
        /// <summary>
        /// A filter the code makes itself asks for the devices' current recommendations, as
        /// QueryFilterRecommendation's does: the recommendation query joins its device and
        /// assessment clauses with AND.
        /// </summary>
        public QueryFilterRecommendationVO()
        {
            OnlyIncludeCurrentRecommendations = true;
        }

        [DataMember]
        public Guid GroupID { get; set; }

        [DataMember]
        public RecommendationStateFilter RecommendationStateFilter { get; set; }

        [DataMember]
        public bool OnlyIncludeCurrentRecommendations { get; set; }
    }
}

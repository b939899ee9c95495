using BusinessObjects;

namespace DataObjects
{
    /// <summary>
    /// Criteria of a recommendation search.
    /// </summary>
    public class QueryFilterRecommendation : QueryFilter
    {
        /// <summary>
        /// A filter the code makes itself asks for the devices' current recommendations: the
        /// recommendation query joins its device and assessment clauses with AND.
        /// </summary>
        public QueryFilterRecommendation()
        {
            this.OnlyIncludeCurrentRecommendations = true;
        }

        public QueryFilterRecommendation(QueryFilterRecommendationVO vo)
            : base(vo)
        {
        }
    }
}

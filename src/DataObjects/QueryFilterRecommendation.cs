using BusinessObjects;

namespace DataObjects
{
    /// <summary>
    /// Criteria of a recommendation search.
    /// </summary>
    public class QueryFilterRecommendation : QueryFilter
    {
        public QueryFilterRecommendation()
        {
        }

        public QueryFilterRecommendation(QueryFilterRecommendationVO vo)
            : base(vo)
        {
        }
    }
}

/*
 * Builds device change search criteria, either empty or from a VO; CopyFromVO brings the shared
 * values, and the recommendation state and time range are copied directly.
 */
using BusinessObjects;

namespace DataObjects
{
    /// <summary>
    /// Criteria of a device change search.
    /// </summary>
    public class QueryFilterDeviceChange : QueryFilter
    {
        public QueryFilterDeviceChange()
        {
        }

        public QueryFilterDeviceChange(QueryFilterDeviceChangeVO vo)
            : this()
        {
            this.CopyFromVO(vo);
            this.RecommendationStateFilter = vo.RecommendationStateFilter;
            this.StartTime = vo.StartTime;
            this.EndTime = vo.EndTime;
        }
    }
}

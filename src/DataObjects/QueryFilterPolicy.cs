using BusinessObjects;

namespace DataObjects
{
    /// <summary>
    /// Criteria of a policy search.
    /// </summary>
    public class QueryFilterPolicy : QueryFilter
    {
        public QueryFilterPolicy()
        {
        }

        /// <summary>
        /// The policy criteria of another filter: policy reference, name and state filter.
        /// </summary>
        public QueryFilterPolicy(QueryFilter filter)
            : this()
        {
            this.PolicyRef = filter.PolicyRef;
            this.PolicyName = filter.PolicyName;
            if (filter.HasPolicyStateFilters())
            {
                this.PolicyStateFilter = filter.PolicyStateFilter;
            }
            this.SortFilters.AddRange(filter.SortFilters);
        }

        public QueryFilterPolicy(QueryFilterPolicyVO vo)
            : this()
        {
            this.CopyFromVO(vo);
        }
    }
}

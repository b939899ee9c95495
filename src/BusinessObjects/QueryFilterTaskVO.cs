using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// Task query filter. An empty TaskName selects every task; a status filter and a start time
    /// (with its end time) narrow the list when set.
    /// </summary>
    [DataContract]
    public class QueryFilterTaskVO : QueryFilterVO
    {
        public QueryFilterTaskVO()
        {
            TaskName = string.Empty;
        }

        [DataMember]
        public string TaskName { get; set; }

        [DataMember]
        public TaskStateFilter? TaskStateFilter { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
    }
}

using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// Task query filter. An empty TaskName selects every task.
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
    }
}

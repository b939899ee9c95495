using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// Policy query filter sent by GetPolicyDataSet.
    /// </summary>
    [DataContract]
    public class QueryFilterPolicyVO : QueryFilterVO
    {
    }
}

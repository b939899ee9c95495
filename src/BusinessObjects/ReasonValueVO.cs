using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// One value named by a reason.
    /// </summary>
    [DataContract]
    public class ReasonValueVO
    {
        [DataMember]
        public LabelValue LabelValue { get; set; }
    }
}

using System.Collections.Generic;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// One reason of a recommendation: the policy item, the reason, its assessment status and
    /// the values it names (for example the device's old value and the policy's new value).
    /// </summary>
    [DataContract]
    public class ReasonVO
    {
        public ReasonVO()
        {
            ReasonValuesVO = new Dictionary<ReasonValueName, ReasonValueVO>();
        }

        [DataMember]
        public ItemId PolicyItemId { get; set; }

        [DataMember]
        public ReasonId ReasonId { get; set; }

        [DataMember]
        public ReasonStatus AssessmentStatus { get; set; }

        [DataMember]
        public Dictionary<ReasonValueName, ReasonValueVO> ReasonValuesVO { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// One recommendation from an assessment: the device, the policy and policy item it comes
    /// from, its severity and state, when it was made, and the reasons behind it.
    /// </summary>
    [DataContract]
    public class RecommendationVO
    {
        public RecommendationVO()
        {
            ReasonVOs = new List<ReasonVO>();
        }

        [DataMember]
        public DeviceReferenceVO DeviceRefVO { get; set; }

        [DataMember]
        public PolicyReferenceVO PolicyRefVO { get; set; }

        [DataMember]
        public ItemId AssessmentItemId { get; set; }

        [DataMember]
        public SeverityType Severity { get; set; }

        [DataMember]
        public RecommendationState RecommendationState { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public List<ReasonVO> ReasonVOs { get; set; }

        public string DebugString()
        {
            return "RecommendationVO - device: " + DeviceRefVO.IpAddress
                + " policy: " + PolicyRefVO.PolicyName
                + " item: " + AssessmentItemId.Name
                + " severity: " + Severity
                + " state: " + RecommendationState
                + " date: " + Date
                + " reasons: " + ReasonVOs.Count;
        }
    }
}

using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// A policy: its metadata and its policy XML. A new one holds empty metadata.
    /// </summary>
    [DataContract]
    public class PolicyVO
    {
        public PolicyVO()
        {
            PolicyMetaDataVO = new PolicyMetaDataVO();
        }

        /// <summary>
        /// Copies the metadata reference and the XML of the given policy.
        /// </summary>
        public PolicyVO(PolicyVO policyVO)
        {
            PolicyMetaDataVO = policyVO.PolicyMetaDataVO;
            PolicyXML = policyVO.PolicyXML;
        }

        [DataMember]
        public PolicyMetaDataVO PolicyMetaDataVO { get; set; }

        [DataMember]
        public string PolicyXML { get; set; }
    }
}

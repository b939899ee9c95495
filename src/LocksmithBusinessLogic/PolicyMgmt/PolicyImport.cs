/*
 * Two serializable messages for policy import. The request carries a name, a pass phrase and the
 * policy data as strings, and the result carries a status and a failure reason.
 */
using System.Runtime.Serialization;

namespace LocksmithBusinessLogic.PolicyMgmt
{
    [DataContract]
    public class PolicyImport
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string PassPhrase { get; set; }
        [DataMember]
        public string Data { get; set; }
        
    }

    [DataContract]
    public class PolicyImportResult
    {
        [DataMember]
        public Common.Status Status { get; set; }
        [DataMember]
        public Common.PolicyImportFailureReason Reason { get; set; }

    }
}

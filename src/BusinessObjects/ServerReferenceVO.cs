using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// Reference to the server that created a policy (PolicyMetaDataVO.ServerRefVO).
    /// </summary>
    [DataContract]
    public class ServerReferenceVO
    {
    }
}

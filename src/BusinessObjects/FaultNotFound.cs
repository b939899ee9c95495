using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when the object the operation names does not exist. The message travels in
    /// the FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultNotFound
    {
    }
}

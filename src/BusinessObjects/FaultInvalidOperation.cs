using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when the operation is not allowed in the object's current state. The
    /// message travels in the FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultInvalidOperation
    {
    }
}

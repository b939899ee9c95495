using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when the object is locked by another user. The message travels in the
    /// FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultObjectLocked
    {
    }
}

using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when the caller does not have the permission the operation needs. The
    /// message travels in the FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultPermissionDenied
    {
    }
}

using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when the name is already used by another object of the same kind. The
    /// message travels in the FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultDuplicateName
    {
    }
}

using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when an argument of the operation is missing or not valid. The message
    /// travels in the FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultInvalidArgument
    {
    }
}

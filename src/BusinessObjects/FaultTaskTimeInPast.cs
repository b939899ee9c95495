using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when a run-once task is scheduled more than ten minutes in the past. The
    /// message travels in the FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultTaskTimeInPast
    {
    }
}

using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when the task cannot be rerun in its current status. The message travels
    /// in the FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultTaskCannotRerun
    {
    }
}

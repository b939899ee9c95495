using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when the policy does not pass validation. The message travels in the
    /// FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultValidation
    {
    }
}

using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when a device is not a member of the group. The message travels in the
    /// FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultDeviceNotFoundInGroup
    {
    }
}

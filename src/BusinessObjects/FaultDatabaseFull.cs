using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when the database is full. The message travels in the FaultReason of the
    /// FaultException.
    /// </summary>
    [DataContract]
    public class FaultDatabaseFull
    {
    }
}

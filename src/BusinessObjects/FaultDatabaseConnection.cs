using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// WCF fault detail sent when the database cannot be reached. The message travels in the
    /// FaultReason of the FaultException.
    /// </summary>
    [DataContract]
    public class FaultDatabaseConnection
    {
    }
}

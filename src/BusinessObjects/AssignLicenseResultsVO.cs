using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// The result of assigning licences to devices.
    /// </summary>
    [DataContract]
    public class AssignLicenseResultsVO
    {
    }
}

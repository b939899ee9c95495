using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// The result of assigning licences to devices.
    /// </summary>
    [DataContract]
    public class AssignLicenseResultsVO
    {
        /// <summary>
        /// The devices of the request that had no licence.
        /// </summary>
        [DataMember]
        public int NumberDevicesRequested { get; set; }

        [DataMember]
        public int NumberDevicesLicensed { get; set; }

        /// <summary>
        /// The seats the licence server lacked for the request.
        /// </summary>
        [DataMember]
        public int NumberLicensesMissing { get; set; }
    }
}

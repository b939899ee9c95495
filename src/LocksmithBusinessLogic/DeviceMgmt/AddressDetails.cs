using Common;
using System.Runtime.Serialization;

namespace LocksmithBusinessLogic.DeviceMgmt
{
    /// <summary>
    /// This class is used to store the IP address details
    /// </summary>
    [DataContract]
    public class AddressDetails
    {
        /// <summary>
        /// Creates address details with an empty error message
        /// </summary>
        public AddressDetails(){
            // ErrorMessage starts empty rather than null, so callers can test it without a null
            // check when nothing failed.
            this.ErrorMessage = string.Empty;
        }

        /// <summary>
        /// IPAddress of the client
        /// </summary>
        [DataMember]
        public string IPAddress { get; set; }

        /// <summary>
        /// Host Name of the client
        /// </summary>
        [DataMember]
        public string HostName { get; set; }
        
        /// <summary>
        /// Gets/Sets status of device if updation is failed
        /// </summary>
        /// <remarks>This variable will have the value when we try to create a devices, but device updation is failed.
        /// If all the entries created successfully, then the object will return null status</remarks>
        [DataMember]
        public Status Status { get; internal set; }
        
        /// <summary>
        /// Gets/Sets error Message of the device if updation is failed.
        /// </summary>
        /// <remarks>This variable will have the value when we try to create a devices, but device updation is failed.
        /// If all the entries created successfully, then the object will return it as Empty string</remarks>
        [DataMember]
        public string ErrorMessage { get; internal set; }
    }
}

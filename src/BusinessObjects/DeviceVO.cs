using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// A device with its state and its credentials.
    /// </summary>
    [DataContract]
    public class DeviceVO
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public State State { get; set; }

        [DataMember]
        public CredentialsVO CredentialsVO { get; set; }
    }
}

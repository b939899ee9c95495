using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// Reference to the device a recommendation belongs to.
    /// </summary>
    [DataContract]
    public class DeviceReferenceVO
    {
        [DataMember]
        public string IpAddress { get; set; }
    }
}

using System.Runtime.Serialization;

namespace Common
{
    /// <summary>
    /// The DeviceDetails property a group filter constraint reads through reflection
    /// (GetProperty(InternalName.ToString())): each member keeps the name its callers use and
    /// gives the property's name as its text. The device status constraint reads the extended
    /// status, whose values the filter names. GROUP_NAME and HAS_CHILD_DEVICES name no property.
    /// </summary>
    [DataContract]
    public sealed class FilterPropertyInternalName
    {
        public static readonly FilterPropertyInternalName DeviceStatus = new FilterPropertyInternalName("DeviceStatusExtended");
        public static readonly FilterPropertyInternalName IP_ADDRESS = new FilterPropertyInternalName("IPAddress");
        public static readonly FilterPropertyInternalName GROUP_NAME = new FilterPropertyInternalName("GROUP_NAME");
        public static readonly FilterPropertyInternalName HAS_CHILD_DEVICES = new FilterPropertyInternalName("HAS_CHILD_DEVICES");
        public static readonly FilterPropertyInternalName HOST_NAME = new FilterPropertyInternalName("HostName");
        public static readonly FilterPropertyInternalName MODEL = new FilterPropertyInternalName("Model");

        [DataMember]
        private string propertyName;

        private FilterPropertyInternalName(string propertyName)
        {
            this.propertyName = propertyName;
        }

        public override string ToString()
        {
            return this.propertyName;
        }
    }
}

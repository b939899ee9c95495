using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// The result of importing devices from XML (ImportDevicesXML).
    /// </summary>
    [DataContract]
    public class DeviceImportResultsVO
    {
        /// <summary>
        /// Text for the debug log that names this result and its values.
        /// </summary>
        public string DebugInfo()
        {
            return GetType().Name;
        }
    }
}

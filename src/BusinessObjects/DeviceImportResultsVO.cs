using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BusinessObjects
{
    /// <summary>
    /// The result of importing devices from XML (ImportDevicesXML).
    /// </summary>
    [DataContract]
    public class DeviceImportResultsVO
    {
        public DeviceImportResultsVO()
        {
            FailedEntries = new List<string>();
        }

        /// <summary>
        /// Devices added to the inventory by the import.
        /// </summary>
        [DataMember]
        public int NumberDevicesCreated { get; set; }

        /// <summary>
        /// Devices of the import already in the inventory.
        /// </summary>
        [DataMember]
        public int NumberDevicesFound { get; set; }

        /// <summary>
        /// The addresses that could not be resolved or imported.
        /// </summary>
        [DataMember]
        public List<string> FailedEntries { get; set; }

        /// <summary>
        /// Text for the debug log that names this result and its values.
        /// </summary>
        public string DebugInfo()
        {
            return GetType().Name + " created: " + NumberDevicesCreated + " found: " + NumberDevicesFound + " failed: " + FailedEntries.Count;
        }
    }
}

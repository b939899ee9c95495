using System;

using DataObjects;
using System.Data.SqlClient;
using System.Diagnostics.Contracts;
using System.Net.NetworkInformation;


namespace LocksmithBusinessLogic
{
    /// <summary>
    /// This class encapsulates the available indentity information of a device.
    /// </summary>
    public class DeviceIdentity
    {
        /// <summary>
        /// All identity fields are strings; the default constructor makes them empty rather than
        /// null.
        /// </summary>
        public string IpAddress { get; set; }
        public string MacAddress { get; set; }
        public string PrinterName { get; set; }
        public string DeviceSerialNumber { get; set; }
        public string ModelName { get; set; }
        public string PrinterFWVersion { get; set; }
        public string NetworkFWVersion { get; set; }
        public string NetworkModelName { get; set; }
        public string DeviceSystemName { get; set; }

        /// <summary>
        /// Default constructor that sets all property values to Empty or Zero Guid
        /// </summary>
        public DeviceIdentity()
        {
            IpAddress = string.Empty;
            MacAddress = string.Empty;
            PrinterName = string.Empty;
            DeviceSerialNumber = string.Empty;
            ModelName = string.Empty;
            PrinterFWVersion = string.Empty;
            NetworkFWVersion = string.Empty;
            NetworkModelName = string.Empty;
            DeviceSystemName = string.Empty;
        }

        /// <summary>
        /// Constructor that initializes all device identity properties with the given values
        /// </summary>
        /// <param name="ipAddress">IP Address</param>
        /// <param name="macAddress">MAC/Hardware Address</param>
        /// <param name="printerName">Printer Name</param>
        /// <param name="deviceSerialNumber">Device serial number (UDS)</param>
        /// <param name="modelName">Product Model name</param>
        /// <param name="printerFWVersion">Printer firmware version</param>
        /// <param name="networkFWVersion">Network firmware version</param>
        /// <param name="networkModelName">Network model name</param>
        /// <param name="deviceSystemName">Device system name</param>
        public DeviceIdentity(string ipAddress, string macAddress,
            string printerName, string deviceSerialNumber,
            string modelName, string printerFWVersion,
            string networkFWVersion, string networkModelName,
            string deviceSystemName)
        {
            IpAddress = ipAddress;
            MacAddress = macAddress;
            PrinterName = printerName;
            DeviceSerialNumber = deviceSerialNumber;
            ModelName = modelName;
            PrinterFWVersion = printerFWVersion;
            NetworkFWVersion = networkFWVersion;
            NetworkModelName = networkModelName;
            DeviceSystemName = deviceSystemName;
        }

        /// <summary>
        /// Looks for the device based on the currently populatd device ideitity members.
        /// ONLY THOSE MEMBERS CARRYING MEANINGFUL INFORMATION AS DEFINED BY THE
        /// SEED RULE MATRIX FOR IDENTITY COMPARISONS WILL BE USED.  IE: IF DEVICE
        /// SYSTEM NAME IS PRESENT IT WILL NOT BE USED.
        /// </summary>
        /// <returns>The device matching the defined identity properties or null if no match is found.</returns>
        public Device GetDevice()
        {
            // GetDevice, GetDeviceOrCreate and DeviceExists pass the same lookup arguments except
            // isCreatedByNetScan, so they differ only in what they return and in that one flag.
            Device device = null;//Output of identity logic
            bool wasCreated = false;
            string printerName = string.Empty;
            Guid policyAid = Guid.Empty;
            bool teardownOnDelete = true;
            bool reassessOnMoveOut = false;
            bool updateRelationship = false;
            bool isCreatedByNetScan = false;
            bool allowINTToINTMove = false;

            // Only serial, model, MAC and IP are passed; printer name is sent empty and the system
            // name and firmware fields are not used.
            BizLogicMgr.Instance.TryGetDevice(this.DeviceSerialNumber,
                this.ModelName, this.MacAddress, this.IpAddress, printerName, policyAid,
                teardownOnDelete, reassessOnMoveOut, updateRelationship, isCreatedByNetScan,
                allowINTToINTMove, out device, out wasCreated);
            return device;
        }

        /// <summary>
        /// Same lookup as GetDevice but with isCreatedByNetScan set; wasCreated reports whether
        /// TryGetDevice made a new device.
        /// </summary>
        public Device GetDeviceOrCreate(out bool wasCreated)
        {
            Device device = null;//Output of identity logic
            string printerName = string.Empty; 
            Guid policyAid = Guid.Empty;
            bool teardownOnDelete = true;
            bool reassessOnMoveOut = false;
            bool updateRelationship = false;
            bool isCreatedByNetScan = true;
            bool allowINTToINTMove = false;
            wasCreated = false;

            BizLogicMgr.Instance.TryGetDevice(this.DeviceSerialNumber,
                this.ModelName, this.MacAddress, this.IpAddress, printerName, policyAid,
                teardownOnDelete, reassessOnMoveOut, updateRelationship, isCreatedByNetScan,
                allowINTToINTMove, out device, out wasCreated);
            return device;
        }

        /// <summary>
        /// Does a device exist that has been populated in the device identity component
        /// </summary>
        /// <returns>True if the device exists, false otherwise</returns>
        public bool DeviceExists()
        {
            Device device = null;//Output of identity logic
            bool wasCreated = false;
            string printerName = string.Empty; 
            Guid policyAid = Guid.Empty;
            bool teardownOnDelete =true; 
            bool reassessOnMoveOut = false;
            bool updateRelationship = false; 
            bool isCreatedByNetScan = false;
            bool allowINTToINTMove = false;

            // Returns the TryGetDevice result itself and discards the device it found.
            return BizLogicMgr.Instance.TryGetDevice(this.DeviceSerialNumber,
                this.ModelName, this.MacAddress, this.IpAddress, printerName, policyAid,
                 teardownOnDelete, reassessOnMoveOut, updateRelationship, 
                isCreatedByNetScan, allowINTToINTMove, out device, out wasCreated);
        }
    }
}

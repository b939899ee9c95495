using System;
using DataObjects;

namespace TrustedPlatformManagement
{
    /// <summary>
    /// The firmware index last read: where it came from, its LastModified stamp (the index's own
    /// version) and when it was read or last found unchanged (TimeStamp).
    /// </summary>
    [DBTable("FirmwareIndexFileInfoTable")]
    public class FirmwareIndexFileInfo : BaseDataObjects
    {
        public FirmwareIndexFileInfo()
        {
            this.Name = string.Empty;
            this.LastModified = string.Empty;
            this.TimeStamp = DateTime.Now;
        }

        /// <summary>
        /// The URL or file name the index was read from.
        /// </summary>
        [DBColumn("Name")]
        public string Name { get; set; }

        [DBColumn("LastModified")]
        public string LastModified { get; set; }

        [DBColumn("TimeStamp")]
        public DateTime TimeStamp { get; set; }

        [DBColumn("UpdatedFrom")]
        public FirmwareIndexFileUpdatedFrom UpdatedFrom { get; set; }

        [DBColumn("FirmwareIdxLocationType")]
        public FirmwareIndexLocationType FirmwareIdxLocationType { get; set; }

        /// <summary>
        /// The firmware check looks rows up by FirmwareIdxLocationType but deletes them by a
        /// column named after the enum type, so the row keeps the location under both names.
        /// </summary>
        [DBColumn("FirmwareIndexLocationType")]
        private FirmwareIndexLocationType IndexLocationType
        {
            get { return this.FirmwareIdxLocationType; }
            set { this.FirmwareIdxLocationType = value; }
        }
    }
}

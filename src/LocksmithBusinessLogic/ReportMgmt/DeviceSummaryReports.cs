/*
 * Defines the serializable shapes of a device summary report. Device is a flat per-device record
 * of identity, credential, support, licensing, connectivity and assessment fields.
 * DeviceSummaryReportsResult wraps a report type, a timestamp and a list of those records. Every
 * setter is internal or private, so only code in this assembly fills these objects, while code
 * receiving them after serialization can only read them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common;
using DataObjects;
using System.Diagnostics.CodeAnalysis;

namespace LocksmithBusinessLogic.ReportMgmt
{
    /// <summary>
    /// One row of the report. Every property is marked [DataMember], so each one is written when
    /// the object is serialized with the data contract serializer.
    /// </summary>
    [DataContract]
    public class Device
    {     
        [DataMember]
        public Guid Id { get; internal set; }

        [DataMember]
        public string Name { get; internal set; }

        [DataMember]
        public string HostName { get; internal set; }
      
        [DataMember]
        public String Model { get; internal set; }

        [DataMember]
        public String IPAddress { get; internal set; }

        [DataMember]
        public Boolean HasCredentialsSet { get; internal set; }

        [DataMember]
        public LSCredentialStatus CredentialStatus { get; internal set; }

        /// <summary>
        /// This is the only member here with an explicit Order. Members without an Order are
        /// serialized first and members with one come after them, so this value follows all the
        /// other fields whatever its declared position.
        /// </summary>
        [DataMember(Order = 21)]
        public LSSupportedStatus DeviceSupportedStatus { get; internal set; }

        [DataMember]
        public bool IsLicensed { get; internal set; }

        [DataMember]
        public bool IsAuthorized { get; internal set; }

        [DataMember]
        public bool IsNewDevice { get; internal set; }

        [DataMember]
        public ConnectivityStatus ConnectivityStatus { get; internal set; }
        [DataMember]
        public LSSupportedStatus ModelIsSupported { get; internal set; }
        
        [DataMember]
        public LSSupportedStatus NetworkModelIsSupported { get; internal set; }

        [DataMember]
        public LSSupportedStatus FWIsSupported { get; internal set; }

        [DataMember]
        public LSSupportedStatus NetworkFwIsSupported { get; internal set; }

        [DataMember]
        public UIDeviceStatus DeviceStatus { get; internal set; }

        [DataMember]
        public UIDeviceStatusExtended DeviceStatusExtended { get; internal set; }

        [DataMember]
        public DateTime LastAssessed { get; internal set; }

        [DataMember]
        public UIAssessmentStatus AssessmentStatus { get; internal set; }

        [DataMember]
        public int NumberRecommendations { get; internal set; }

        [DataMember]
        public DateTime LastChangedDate { get; internal set; }
    }
   
    /// <summary>
    /// The result of one report run. The report type comes in through the constructor, and the
    /// device list is assigned later by code in this assembly.
    /// </summary>
    [DataContract]
    public class DeviceSummaryReportsResult
    {
        /// <summary>
        /// The report type is fixed when the object is built and has no public setter.
        /// </summary>
        public DeviceSummaryReportsResult(ReportType reportType)
        {
            // Stored in the backing field that the ReportType property reads and writes.
            _reportyType = reportType;
        }
        ReportType _reportyType;
        [DataMember]
        public ReportType ReportType { get { return _reportyType; } private set { _reportyType = value; } }
        /// <summary>
        /// The getter reads the clock on every access, so the serialized value is the moment of
        /// serialization rather than of construction. The empty setter discards any assigned value,
        /// so a deserialized copy also reports its own read time.
        /// </summary>
        [DataMember]
        public DateTime ReportDateTime { get { return DateTime.Now; } private set { } }
        /// <summary>
        /// Stays null until assembly code assigns it, because the constructor does not create a
        /// list.
        /// </summary>
        [DataMember]
        public List<Device> Devices { get; internal set; }

    }
}

/*
 * Defines serializable value objects for assessment reports: a per-device result with identity,
 * status, count and policy detail data, the nested policy and policy-item records, and a report
 * wrapper holding the report type, date range and policy report. DataContractSerializer writes
 * only the members marked DataMember, so anything without that attribute stays local to the
 * process. CopyFrom fills one result object from another.
 */
using Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace LocksmithBusinessLogic.ReportMgmt
{
    [DataContract]
    public class AssessmentResultVO
    {
        private LSCredentialStatus credentialStatus;
        private LSSupportedStatus supportedStatus;
        private UIAssessmentStatus assessmentStatus;
        private bool isAuthorized = false;
        private ConnectivityStatus connectivityStatus;
        private UIDeviceStatus deviceStatus;
        private UIDeviceStatusExtended deviceStatusExtended;
        private bool emptyTable = false;
        private int numRecommendations = 0;
        private SeverityType severity;

        private Guid id = Guid.Empty;
        private string ipAddress = String.Empty;
        private string hostName = String.Empty;
        private string deviceModel = String.Empty;

        /// <summary>
        /// Auto-properties start at their defaults, so ID is Guid.Empty and IpAddress, HostName and
        /// DeviceModel are null until set.
        /// </summary>
        public AssessmentResultVO() { }
        /// <summary>
        /// This copy constructor copies the identity, status and count data from the source. Passing null throws
        /// NullReferenceException.
        /// </summary>
        public AssessmentResultVO(AssessmentResultVO o)
        {
            CopyFrom(o, true);
        }

        /// <summary>
        /// Copies every property except IsLicensed and ReportPolicy, which keep this object's
        /// current values, so a copy made by the copy constructor has IsLicensed false and
        /// ReportPolicy null.
        /// </summary>
        public void CopyFrom(AssessmentResultVO o, bool copyVersionFlag)
        {
            this.ID = o.ID;
            this.IpAddress = o.IpAddress;
            this.HostName = o.HostName;
            this.DeviceModel = o.DeviceModel;
            this.CredentialStatus = o.CredentialStatus;
            this.SupportedStatus = o.SupportedStatus;
            this.IsAuthorized = o.IsAuthorized;
            this.AssessmentStatus = o.AssessmentStatus;
            this.ConnectivityStatus = o.ConnectivityStatus;
            this.DeviceStatus = o.DeviceStatus;
            this.DeviceStatusExtended = o.DeviceStatusExtended;
            this.Severity = o.Severity;
            // emptyTable has no property and no DataMember attribute, so it is carried by CopyFrom
            // but never serialized.
            this.emptyTable = o.emptyTable;
            this.NumRecommendations = o.NumRecommendations;
        }

        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string IpAddress { get; set; }

        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public int NumRecommendations { get; set; }

        [DataMember]
        public string DeviceModel { get; set; }
        
        [DataMember]
        public LSCredentialStatus CredentialStatus { get; set; }

        [DataMember]
        public LSSupportedStatus SupportedStatus { get; set; }

        [DataMember]
        public bool IsLicensed { get; set; }

        [DataMember]
        public bool IsAuthorized { get; set; }

        [DataMember]
        public ConnectivityStatus ConnectivityStatus { get; set; }

        [DataMember]
        public UIDeviceStatus DeviceStatus { get; set; }

        [DataMember]
        public UIDeviceStatusExtended DeviceStatusExtended { get; set; }

        [DataMember]
        public UIAssessmentStatus AssessmentStatus { get; set; }

        [DataMember]
        public SeverityType Severity { get; set; }

        /// <summary>
        /// Null until assigned, because nothing creates the list.
        /// </summary>
        [DataMember]
        public List<ReportPolicyDetailsVO> ReportPolicy
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Not marked DataContract; AssessmentStatus here is a string rather than the
    /// UIAssessmentStatus enum used above.
    /// </summary>
    public class ReportPolicyDetailsVO
    {
        public string PolicyName { get; set; }
        public string PolicyLabelName { get; set; }
        public DateTime LastAssessedDate { get; set; }
        public string Category { get; set; }
        public string AssessmentStatus { get; set; }
        /// <summary>
        /// Null until assigned, like ReportPolicy.
        /// </summary>
        public List<PolicyItemsVO> policyItemsDetailsVO { get; set; }
    }

    public class PolicyItemsVO
    {
        public string PolicyItemName { get; set; }
        public string Reason { get; set; }
    }

    [DataContract]
    public class DeviceDetailsReportsResult
    {
        /// <summary>
        /// Set only in the constructor; the private setter of ReportType lets deserialization write
        /// it while callers cannot.
        /// </summary>
        private ReportType _reportyType;
        /// <summary>
        /// MinValue and MaxValue span the whole DateTime range until code in this assembly narrows
        /// it through the internal setters.
        /// </summary>
        private DateTime _fromDate = DateTime.MinValue;
        private DateTime _toDate = DateTime.MaxValue;

        public DeviceDetailsReportsResult(ReportType reportType)
        {
             this._reportyType = reportType;
        }

        [DataMember]
        public ReportType ReportType 
        {
            get { return this._reportyType; }
            private set { this._reportyType = value; }
        }

        [DataMember]
        public DateTime ReportDateTime
        {
            // Evaluated on every read and the setter discards input, so a serialized copy carries
            // the time of serialization, and a deserialized object reports its reader's current
            // local time.
            get { return DateTime.Now; }
            private set { }
        }

        [DataMember]
        public DateTime FromDate
        {
            get { return this._fromDate; }
            internal set { this._fromDate = value; }
        }

        [DataMember]
        public DateTime ToDate
        {
            get { return this._toDate; }
            internal set { this._toDate = value; }
        }

        /// <summary>
        /// Null until set by code in this assembly.
        /// </summary>
        [DataMember]
        public PolicyReportResult PolicyDetailsReport { get; internal set; }
    }
}

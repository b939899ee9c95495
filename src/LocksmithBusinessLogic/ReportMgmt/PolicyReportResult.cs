/*
 * Defines the serializable shape of a per-device policy report. It is a device copied from a plain
 * Device and extended with a tree of assessment results: each policy holds its assessed items,
 * each item holds reasons, and each reason holds key/value detail maps. Every setter is internal,
 * so only code in this assembly can fill the tree; outside callers only read it or receive it
 * serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Common;

namespace LocksmithBusinessLogic.ReportMgmt
{ 
    [DataContract]
    public class PolicyReportResult : Device
    {
        /// <summary>
        /// Copies the base device fields one at a time, so any Device property not listed here
        /// keeps its default. PolicyAssessed is not set and stays null until assembly code assigns
        /// it. A null argument throws NullReferenceException on the first read.
        /// </summary>
        public PolicyReportResult(Device deviceReportResult)
        {
            Id = deviceReportResult.Id;
            Name = deviceReportResult.Name;
            HostName = deviceReportResult.HostName;
            Model = deviceReportResult.Model;
            IPAddress = deviceReportResult.IPAddress;
            HasCredentialsSet = deviceReportResult.HasCredentialsSet;
            CredentialStatus = deviceReportResult.CredentialStatus;
            DeviceSupportedStatus = deviceReportResult.DeviceSupportedStatus;
            IsLicensed = deviceReportResult.IsLicensed;
            IsAuthorized = deviceReportResult.IsAuthorized;
            ConnectivityStatus = deviceReportResult.ConnectivityStatus;
            ModelIsSupported = deviceReportResult.ModelIsSupported;
            NetworkModelIsSupported = deviceReportResult.NetworkModelIsSupported;
            FWIsSupported = deviceReportResult.FWIsSupported;
            NetworkFwIsSupported = deviceReportResult.NetworkFwIsSupported;
            DeviceStatus = deviceReportResult.DeviceStatus;
            DeviceStatusExtended = deviceReportResult.DeviceStatusExtended;
            LastAssessed = deviceReportResult.LastAssessed;
            AssessmentStatus = deviceReportResult.AssessmentStatus;
            NumberRecommendations = deviceReportResult.NumberRecommendations;
            LastChangedDate = deviceReportResult.LastChangedDate;
        }

        /// <summary>
        /// Top of the assessment tree, with one entry per policy; consumers should allow for null
        /// because the constructor leaves it unset.
        /// </summary>
        [DataMember]
        public List<PolicyAssessed> PolicyAssessed { get; internal set; }
    }

    [DataContract]
    public class PolicyAssessed
    {
        [DataMember]
        public string PolicyName { get; internal set; }

        [DataMember]
        public List<PolicyItemsAssessed> PolicyItemAssessed { get; internal set; }
    }

    [DataContract]
    public class PolicyItemsAssessed
    {
        [DataMember]
        public string PolicyItem { get; internal set; }

        [DataMember]
        public System.DateTime DateExecuted { get; internal set; }

        [DataMember]
        public bool CanRemediate { get; internal set; }

        [DataMember]
        public string Category { get; internal set; }

        /// <summary>
        /// Holds an enum value rather than a string, unlike SeverityType and Category.
        /// </summary>
        [DataMember]
        public RecommendationState RecommendationState { get; internal set; }

        [DataMember]
        public string SeverityType { get; internal set; }

        /// <summary>
        /// One item can carry several reasons, and each reason repeats the item name, remediation
        /// flag and execution date.
        /// </summary>
        [DataMember]
        public List<ReasonDetails> Reason { get; internal set; }
    }

    [DataContract]
    public class ReasonDetails
    {
        [DataMember]
        public bool CanRemediate { get; internal set; }

        [DataMember]
        public string PolicyItem { get; internal set; }

        [DataMember]
        public ReasonId Reason { get; internal set; }

        [DataMember]
        public System.DateTime DateExecuted { get; internal set; }

        /// <summary>
        /// A list of maps, so one reason can report several separate sets of named values.
        /// </summary>
        [DataMember]
        public List<ItemValues> Values { get; internal set; }
    }

    [DataContract]
    public class ItemValues
    {
        /// <summary>
        /// Stores the detail values of one reason as string key/value pairs; the keys are whatever
        /// the filling code supplies.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> ReasonValue { get; internal set; }
    }
}

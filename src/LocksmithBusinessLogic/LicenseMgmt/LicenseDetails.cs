/*
 * Serializable snapshot of license counts, days to expiry, last license-server contact, connection
 * status and license type; the setters are internal, so outside this assembly the values come only
 * from deserialization.
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace LocksmithBusinessLogic.LicenseMgmt
{
    [DataContract]
    public class LicenseDetails
    {
        [DataMember]
        public int TotalLicenses { get; internal set; }

        [DataMember]
        public int LicensesAssigned { get; internal set; }

        [DataMember]
        public int LicensesAvailable { get; internal set; }

        [DataMember]
        public int NumberDaysUntilLicenseExpire { get; internal set; }

        [DataMember]
        public DateTime LastTimeConnectedToLicenseServer { get; internal set; }

        [DataMember]
        public LicenseServerConnectionStatus LicenseServerConnectionStatus { get; internal set; }

        /// <summary>
        /// Set by GetLicenseDetails, which checks limited policy before CMPS.
        /// </summary>
        [DataMember]
        public LicenseType LicenseType { get; internal set; }
    }
}

/*
 * Holds the seven text fields of a device that was not assessed, filled once through the
 * constructor but still writable afterwards through public setters.
 */
using BusinessObjects;
using Common;
using System.Diagnostics.CodeAnalysis;
using Telerik.Reporting;

namespace LocksmithBusinessLogic.ReportMgmt.ReportsAsFile
{
    public class NotAssessedCsvData
    {
        /// <summary>
        /// Arguments are copied one-for-one into the property of the same name, with no checks, so
        /// null or empty strings are kept as given.
        /// </summary>
        public NotAssessedCsvData(string device, string hostname, string ipAddress, string notAssessedReason, string connectivity, string credentials, string supported)
        {
            this.Device = device;
            Hostname = hostname;
            IPAddress = ipAddress;
            NotAssessedReason = notAssessedReason;
            Connectivity = connectivity;
            Credentials = credentials;
            Supported = supported;
        }

        public string Device { get; set; }
        public string Hostname { get; set; }
        public string IPAddress { get; set; }
        public string NotAssessedReason { get; set; }
        public string Connectivity { get; set; }
        public string Credentials { get; set; }
        public string Supported { get; set; }
    }
}

/*
 * Contract for device reports. It provides summary and detail results, assessed policy items per
 * group, export data as objects or CSV text, and an executive summary PDF as a MemoryStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using DataObjects;
using Common;

namespace LocksmithBusinessLogic.ReportMgmt
{
    public interface IDeviceReportManager
    {
        DeviceSummaryReportsResult GetDeviceSummaryReports(Guid groupId, ReportType reportType);
        /// <summary>
        /// fromDate and toDate default to null, so callers may omit either end of the date range.
        /// </summary>
        DeviceDetailsReportsResult GetDeviceDetailsReports(Guid deviceId, ReportType reportType,DateTime? fromDate = null, DateTime? toDate = null);
        List<PolicyItems> GetPolicyItemsAssessed(Guid groupId);
        List<PolicyReportResult> GetDeviceSummaryReportsExportData(Guid groupId, ReportType reportType, DateTime? fromDate = null, DateTime? toDate = null);
        /// <summary>
        /// The locale defaults to an empty string, and userName is passed in alongside the report
        /// parameters.
        /// </summary>
        string GetDeviceSummaryReportsExportDataCSV(Guid groupId, ReportType reportType, string userName, DateTime? fromDate = null, DateTime? toDate = null, string locale = "");
        MemoryStream RetrieveExecutiveSummaryReportsAsPDF(Guid groupId, String userName);

    }
}

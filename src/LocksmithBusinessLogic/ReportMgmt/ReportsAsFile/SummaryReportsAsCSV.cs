namespace LocksmithBusinessLogic.ReportMgmt.ReportsAsFile
{
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Linq;
    using System.Text;
    using BusinessObjects;
    using Common;
    using LocksmithBusinessLogic.Localization;
    using Microsoft.Practices.Unity.Utility;

    /// <summary>
    /// Builds localized CSV text. The not-assessed report has its own columns, and every other
    /// report type shares the assessment layout.
    /// </summary>
    public class SummaryReportsAsCSV
    {
        private Dictionary<string, string> dictionaryResourceStrings;
        private Dictionary<string, string> dictionaryDefaultResourceStrings;
        private PreferenceValue timeFormat;

        /// <summary>
        /// Strings come from the requested locale first, then from en-US, then from the inline
        /// default.
        /// </summary>
        public String CreateCSVReports(Guid groupId, ReportType reportType, DateTime? fromDate, DateTime? toDate, string locale, string userName="")
        {
            Guard.ArgumentNotNullOrEmpty(locale, "locale");
            if (groupId.Equals(Guid.Empty))
                throw new ArgumentException("Empty Group ID.");

            // Only the time-period report needs dates. Other types ignore fromDate and toDate.
            if (reportType == ReportType.DeviceSummaryTimePeriod)
                this.ValidateFromToDate(fromDate, toDate);
            string report;
            DeviceReportManager manager = new DeviceReportManager();
            DisplayStringsManager displayStringsManager = new DisplayStringsManager();
            dictionaryResourceStrings = displayStringsManager.Get(locale);
            dictionaryDefaultResourceStrings = displayStringsManager.Get("en-US");
            // This must be set before processing, because every DateRun value is formatted with
            // timeFormat.
            timeFormat = BizLogicMgr.Instance.GetUserTimeFormat(userName);
               
            switch (reportType)
            {
                case ReportType.NotAssessed: 
                    var notAssessedExportData = new List<NotAssessedCsvData>();
                    var notAssessedResult = manager.GetDeviceSummaryReports(groupId,reportType);
                    // A null result still produces a CSV that has only the header row.
                    if (notAssessedResult != null)
                        notAssessedExportData = this.ProcessNotAssessedDevicesResultForCsvExport(notAssessedResult, locale);
                    report = this.GenerateNotAssessedCsvData(notAssessedExportData);
                    break;

                default:
                    var exportData = new List<CsvData>();
                    var result = manager.GetDeviceSummaryReportsExportData(groupId, reportType, fromDate, toDate);
                    if (result != null)
                    exportData = this.ProcessDevicesResultForCsvExport(result, reportType, locale);
                    report = this.GenerateCsvData(exportData);
                    break;
            }

            return report;
        }

        /// <summary>
        /// This method is used to parse the data retrieved from reports manager and get common data properties like deviceMedelName, hostname, IPAddress, severityType, dateExecuted and policyReason for each device.
        /// </summary>
        /// <param name="devicesReportResult">It holds the result data retrieved from reports manager.</param>
        /// <returns>returns the exportData as list.</returns>
        private List<CsvData> ProcessDevicesResultForCsvExport(List<PolicyReportResult> devicesReportResult, ReportType? deviceReportType, string locale)
        {
            var exportData = new List<CsvData>();
            CsvData csvData = null;

            foreach (var deviceReport in devicesReportResult)
            {
                // An empty or null model falls back to the device name.
                string deviceModelName = deviceReport.Model != null && deviceReport.Model != "" ? deviceReport.Model : deviceReport.Name;
                foreach (var policyReport in deviceReport.PolicyAssessed)
                {
                    foreach (var policyItemsAssessed in policyReport.PolicyItemAssessed)
                    {
                        string policyItemDisplayText = GetDictionaryValue(("AI" + policyItemsAssessed.PolicyItem).ToLower(), policyItemsAssessed.PolicyItem);
                        // A null Reason list means the item passed. It gets one row whose risk is
                        // always "Medium" and whose description is the literal, untranslated
                        // "Passed".
                        if (policyItemsAssessed.Reason == null)
                        {
                            string severityType = "Medium"; // Default value Medium.
                            string description = "Passed";
                            csvData = new CsvData(deviceModelName, deviceReport.HostName, deviceReport.IPAddress, Util.GetPreferredDateTime(policyItemsAssessed.DateExecuted, timeFormat), policyReport.PolicyName, policyItemDisplayText, severityType, description);
                            exportData.Add(csvData);
                        }
                        else
                        {
                            foreach (var policyReason in policyItemsAssessed.Reason)
                            {
                                string cannotRemediate = "";
                                string reasonPolicyItemDisplayText = GetDictionaryValue((policyReason.PolicyItem + "DisplayText").ToLower(), policyReason.PolicyItem);
                                string reasonDisplayText = GetDictionaryValue((policyReason.Reason.ToString() + "ReasonDisplayText").ToLower(), policyReason.Reason.ToString());

                                // When the reason names a sub-item that differs from the parent
                                // item, the row shows "Item:SubItem".
                                if (reasonPolicyItemDisplayText != policyItemDisplayText)
                                {
                                    reasonPolicyItemDisplayText = policyItemDisplayText + ":" + reasonPolicyItemDisplayText;
                                }

                                // The "cannot remediate" marker is left off the Remediated report,
                                // where the item is already fixed.
                                if (!(policyReason.CanRemediate) && deviceReportType.ToString().ToUpper() != "REMEDIATED"  )
                                {
                                    cannotRemediate = " *" + GetDictionaryValue("stringCannotRemediate".ToLower(), "CannotRemediate");
                                }

                                // The description is wrapped in quotes because it may contain the
                                // commas from GetReasonDisplay. Only the first Values entry is
                                // shown.
                                string description = "\"" + reasonDisplayText + (policyReason.Values != null ? GetReasonDisplay(policyReason.Reason, policyReason.Values[0], deviceReportType) : "") + cannotRemediate + "\"";
                                csvData = new CsvData(deviceModelName, deviceReport.HostName, deviceReport.IPAddress, Util.GetPreferredDateTime(policyItemsAssessed.DateExecuted, timeFormat), policyReport.PolicyName, reasonPolicyItemDisplayText, policyItemsAssessed.SeverityType, description);
                                exportData.Add(csvData);
                            }
                        }
                    }
                }
            }
            return exportData;
        }

        /// <summary>
        /// This method is used to retrieve the user selected language display strings. If any key not found then It returns the default EN-US language displaystring.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns>It returns the display string present in the dictionary bag</returns>
        private string GetDictionaryValue(string key, string defaultValue)
        {
            // The key is lower-cased here, so the callers that already lower-case it get the same
            // result.
            dictionaryResourceStrings.TryGetValue(key.ToLower(), out string returnValue);

            if (returnValue == null)
            {
                dictionaryDefaultResourceStrings.TryGetValue(key.ToLower(), out returnValue);
                if (returnValue == null)
                {
                    returnValue = defaultValue;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Only the three change and not-applied reasons add detail. Each report type sets which
        /// pair of values is shown, and every other case returns an empty string.
        /// </summary>
        private string GetReasonDisplay(ReasonId reasonId, ItemValues value, ReportType? reportType)
        {
            string reasonDisplayString = string.Empty;

            switch (reasonId)
            {
                case ReasonId.ChangeFailed:
                case ReasonId.NotAppliedLocallyPresent:
                case ReasonId.NotAppliedOverrridePresent:
                    // value will be always having one recrod for these reason id
                    switch (reportType)
                    {
                        case ReportType.Group:
                        case ReportType.BitLevel:
                            string policyValue = GetDictionaryValue(("Choice" + value.ReasonValue["PolicyValue"] + "DisplayText").ToLower(), value.ReasonValue["PolicyValue"]);
                            string deviceValue = GetDictionaryValue(("Choice" + value.ReasonValue["DeviceValue"] + "DisplayText").ToLower(), value.ReasonValue["DeviceValue"]);
                            // A result that still starts with "Choice" is treated as the
                            // unlooked-up key, and the raw value is shown instead. A value of
                            // exactly six characters is never replaced.
                            policyValue = policyValue.Length > 6 && policyValue.Substring(0, 6) == "Choice" ? value.ReasonValue["PolicyValue"] : policyValue;
                            deviceValue = deviceValue.Length > 6 && deviceValue.Substring(0, 6) == "Choice" ? value.ReasonValue["DeviceValue"] : deviceValue;
                            reasonDisplayString = " {" + GetDictionaryValue("stringPolicy".ToLower(), "Policy") + " : " + policyValue + ", " + GetDictionaryValue("stringDevice".ToLower(), "Device") + " : " + deviceValue + " }";
                            break;

                        case ReportType.DeviceSummaryTimePeriod:
                            string newValue = GetDictionaryValue(("Choice" + value.ReasonValue["NewValue"] + "DisplayText").ToLower(), value.ReasonValue["NewValue"]);
                            string oldValue = GetDictionaryValue(("Choice" + value.ReasonValue["OldValue"] + "DisplayText").ToLower(), value.ReasonValue["OldValue"]);
                            newValue = newValue.Length > 6 && newValue.Substring(0, 6) == "Choice" ? value.ReasonValue["NewValue"] : newValue;
                            oldValue = oldValue.Length > 6 && oldValue.Substring(0, 6) == "Choice" ? value.ReasonValue["OldValue"] : oldValue;
                            reasonDisplayString = " {" + GetDictionaryValue("stringNewValueReport".ToLower(), "NewValueReport") + " : " + newValue + ", " + GetDictionaryValue("stringOldValueReport".ToLower(), "OldValueReport") + " : " + oldValue + " }";
                            break;
                    }
                    break;
            }

             return reasonDisplayString;
        }

        /// <summary>
        /// This method is to generate single string for export.
        /// </summary>
        /// <param name="exportData">This holds the list of CSV data</param>
        /// <returns>Returns the string with CSV data that needs to be exported</returns>
        private string GenerateCsvData(List<CsvData> exportData)
        {
            var csvData = new StringBuilder();
            csvData.AppendLine(GetDictionaryValue("DeviceHeaderText", "Device") + "," + GetDictionaryValue("HostnameHeaderText", "Hostname") + "," + GetDictionaryValue("DeviceIPAddressHeaderText", "IPAddress") + "," + GetDictionaryValue("stringDateRun", "Date Run") + "," + GetDictionaryValue("PolicyHeaderText", "Policy") + "," + GetDictionaryValue("ItemHeaderText", "Item") + "," + GetDictionaryValue("RiskHeaderText", "Risk") + "," + GetDictionaryValue("DescriptionHeaderText", "Description"));
            string line;

            foreach (var export in exportData)
            {
                // Fields are joined without quoting. Only Description is quoted, in
                // ProcessDevicesResultForCsvExport, so commas in any other field shift the
                // columns.
                line = export.Device + "," + export.Hostname + "," + export.IPAddress + "," + export.DateRun + "," + export.Policy + "," + export.Item + "," + export.Risk + "," + export.Description;
                csvData.AppendLine(line);
            }

            return csvData.ToString();
        }


        /// <summary>
        /// This method is used to parse the data retrieved from reports manager and get common data properties like deviceMedelName, hostname, IPAddress, severityType, dateExecuted and policyReason for each device.
        /// </summary>
        /// <param name="devicesNotAssessedReportResult">It holds the result data retrieved from reports manager.</param>
        /// <returns>returns the exportData as list.</returns>
        private List<NotAssessedCsvData> ProcessNotAssessedDevicesResultForCsvExport(DeviceSummaryReportsResult devicesNotAssessedReportResult, string locale)
        {
            List<NotAssessedCsvData> exportData = new List<NotAssessedCsvData>();
            NotAssessedCsvData csvData = null;

            if(devicesNotAssessedReportResult.Devices!= null)
            foreach (var device in devicesNotAssessedReportResult.Devices)
            {
                string deviceModelName = device.Model != null && device.Model != "" ? device.Model : device.Name;
                // Only the suffix is lower-cased here, but GetDictionaryValue lower-cases the
                // whole key again.
                string supportedType = GetDictionaryValue(device.DeviceSupportedStatus.ToString() + "SupportedStatusDisplayText".ToLower(), device.DeviceSupportedStatus.ToString());

                // Only the model name is quoted, since model strings may contain commas.
                csvData = new NotAssessedCsvData("\"" + deviceModelName + "\"", device.HostName, device.IPAddress, getNotAssessedReason(device.DeviceStatusExtended), GetConnectivityStatus(device.ConnectivityStatus), GetCredentials(device.HasCredentialsSet, device.CredentialStatus), supportedType);
                exportData.Add(csvData);
            }

            return exportData;
        }

        private string getNotAssessedReason(UIDeviceStatusExtended uiDeviceStatusExtended)
        {
            return GetDictionaryValue(uiDeviceStatusExtended.ToString().ToLower() + "connectivitydisplaytext", uiDeviceStatusExtended.ToString());
        }
        
        private string GetConnectivityStatus(ConnectivityStatus connectivityStatus)
        {
            string statusOutput = string.Empty;
            // Unreachable, no-information and none all show the same "None" text. Any status not
            // listed counts as an unknown error.
            switch (connectivityStatus.ToString().ToUpper())
            {
                case "NOINFORMATION":
                case "NOTREACHABLE":
                case "NONE":
                    statusOutput = GetDictionaryValue("NoneRemediationDisplayText".ToLower(), "None");
                    break;
                case "SUCCESS": 
                    statusOutput = GetDictionaryValue("stringSuccessTitle".ToLower(), "Success");
                    break;
                default:
                    statusOutput = GetDictionaryValue("stringUnknownError".ToLower(), "Unknown Error");
                    break;

            }
            return statusOutput;
        }

        private string GetCredentials(bool hasCredentials, LSCredentialStatus credentialsStatus)
        {
            String statusOutput = string.Empty;
            // The text starts as "Default" or "Set", and " / status" is always added after it. For
            // example, a device with credentials whose status is Failed shows "Set / Fail".
            statusOutput = GetDictionaryValue("stringDefaultCredentials".ToLower(), "Default");

            if (hasCredentials)
            {
                statusOutput= GetDictionaryValue("stringSet".ToLower(), "Set");
            }

            switch (credentialsStatus.ToString().ToUpper())
            {
                case "NOTTRIED": statusOutput = statusOutput + " / " + GetDictionaryValue(credentialsStatus.ToString() + "CredentialDisplayText".ToLower(), credentialsStatus.ToString());
                    break;

                case "FAILED": statusOutput = statusOutput + " / " + GetDictionaryValue("failunsupportedbehaviordisplaytext", "Fail");
                    break;

                default: statusOutput = statusOutput + " / " + GetDictionaryValue(credentialsStatus.ToString() + "CredentialDisplayText".ToLower(), credentialsStatus.ToString());
                    break;

            }
            return statusOutput;
        }

        /// <summary>
        /// This method is to generate single string for export.
        /// </summary>
        /// <param name="exportData">This holds the list of CSV data</param>
        /// <returns>Returns the string with CSV data that needs to be exported</returns>
        private string GenerateNotAssessedCsvData(List<NotAssessedCsvData> exportData)
        {
            var csvData = new StringBuilder();
            csvData.AppendLine(GetDictionaryValue("DeviceHeaderText", "Device") + "," + GetDictionaryValue("HostnameHeaderText", "Hostname") + "," + GetDictionaryValue("DeviceIPAddressHeaderText", "IPAddress") + "," + GetDictionaryValue("NotAssessedReasonHeaderText", "Not Assessed Reason") + "," + GetDictionaryValue("ConnectivityHeaderText", "Connectivity") + "," + GetDictionaryValue("CredentialsHeaderText", "Credentials") + "," + GetDictionaryValue("SupportedHeaderText", "Supported"));
            string line;

            foreach (var export in exportData)
            {
                line = export.Device + "," + export.Hostname + "," + export.IPAddress + "," + export.NotAssessedReason + "," + export.Connectivity + "," + export.Credentials + "," + export.Supported;
                csvData.AppendLine(line);
            }

            return csvData.ToString();
        }

        /// <summary>
        /// This method is to validate the from date and todate values for Device Summary Time Period Report.
        /// </summary>
        /// <param name="fromDate">It holds the from date</param>
        /// <param name="toDate">It holds the to date</param>
        private void ValidateFromToDate(DateTime? fromDate, DateTime? toDate)
        {
            Guard.ArgumentNotNull(fromDate, "fromDate");
            Guard.ArgumentNotNull(toDate, "toDate");

            // Null was rejected by the Guard calls above, so this only catches DateTime.MinValue
            // by comparing their string forms.
            if (fromDate.ToString() == DateTime.MinValue.ToString())
                throw new ArgumentException("From date should not be empty or default value.");

            if (toDate.ToString() == DateTime.MinValue.ToString())
                throw new ArgumentException("To date should not be empty or default value.");

            // Equal dates are allowed. Only a To date earlier than the From date is rejected.
            int result = DateTime.Compare(toDate.Value, fromDate.Value);

            if (result < 0)
                throw new ArgumentException("From date should not be greater than To date.");
        }
    }

    /// <summary>
    /// One assessment CSV row. The values are stored already formatted and quoted, and written in
    /// the same order as the header.
    /// </summary>
    public class CsvData
    {
        public CsvData(string device, string hostname, string ipAddress, string dateRun, string policy, string item, string risk, string description)
        {
            Device = device;
            Hostname = hostname;
            IPAddress = ipAddress;
            DateRun = dateRun;
            Policy = policy;
            Item = item;
            Risk = risk;
            Description = description;
        }
        /// <summary>
        /// Gets or sets the device of the export data
        /// </summary>
        public String Device { get; set; }

        /// <summary>
        /// Gets or sets the hostname of the export data
        /// </summary>
        public String Hostname { get; set; }

        /// <summary>
        /// Gets or sets the ipAddress of the export data
        /// </summary>
        public String IPAddress { get; set; }

        /// <summary>
        /// Gets or sets the dateRun of the export data
        /// </summary>
        public String DateRun { get; set; }

        /// <summary>
        /// Gets or sets the policy of the export data
        /// </summary>
        public String Policy { get; set; }

        /// <summary>
        /// Gets or sets the item of the export data
        /// </summary>
        public String Item { get; set; }

        /// <summary>
        /// Gets or sets the risk of the export data
        /// </summary>
        public String Risk { get; set; }

        /// <summary>
        /// Gets or sets the description of the export data
        /// </summary>
        public String Description { get; set; }
    }
}

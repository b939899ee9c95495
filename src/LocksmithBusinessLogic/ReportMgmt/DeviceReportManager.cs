namespace LocksmithBusinessLogic.ReportMgmt
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using BusinessObjects;
    using Common;
    using Common.AuditLogging;
    using static Common.LocksmithLog;
    using DataObjects;
    using LocksmithBusinessLogic.ReportMgmt.ReportsAsFile;
    using Microsoft.Practices.Unity.Utility;

    /// <summary>
    /// The device report mananger
    /// </summary>
    public class DeviceReportManager : IDeviceReportManager
    {
        #region Members

        //Reason for password hiding changes: CLX-20541 and 16584
        private const string stringPasswordHidingStars = "********";

        private const string ChoiceUserDisplayText = "User";

        private const string ChoicePublicDisplayText = "Public";

        /// <summary>
        /// Number of device IDs sent in one export query. GetDeviceSummaryReportsExportData walks
        /// the device list in steps of this size, so 250 devices go out as batches of 100, 100 and
        /// 50, and each batch makes its own recommendation or change-list query.
        /// </summary>
        private const int chunkSize = 100;

        #endregion Members

        #region API

        /// <summary>
        /// Get the Device summary reports as per the report type
        /// </summary>
        /// <param name="groupId">group id to get group</param>
        /// <param name="reportType">different types of reports</param>
        /// <returns><returns>device summary list</returns>
        public DeviceSummaryReportsResult GetDeviceSummaryReports(Guid groupId, ReportType reportType)
        {
            // The empty-guid check runs before any query. The group itself is validated later,
            // because every device-list helper below reaches ValidateGroup through
            // GetDeviceDataSet.
            if (groupId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty Group ID.");
            }

            // Stays null for report types with no case below, and also when the query finds no
            // rows, because RetrieveDeviceListFromDataSet returns null rather than an empty list.
            List<Device> summaryDevice = null;
            // The four paths differ only in the NotAssessed flag passed to GetDeviceDataSet and
            // the RowFilter applied afterwards. Assessed uses false with no filter, not-assessed
            // uses true with a status filter, scan-only uses false with a status filter, and
            // remediation uses true with a LastChangedWhen filter.
            switch (reportType)
            {
                case ReportType.AssessmentReport:
                    {
                        summaryDevice = this.GetAssessedDeviceReport(groupId);
                        break;
                    }

                case ReportType.DeviceNotAssessedReport:
                    {
                        summaryDevice = this.GetUnAssessedDeviceReport(groupId);
                        break;
                    }

                case ReportType.RecommendationsScanOnlyReport:
                    {
                        summaryDevice = this.GetRecommendedDeviceReport(groupId);
                        break;
                    }

                case ReportType.RemediationReport:
                    {
                        summaryDevice = this.GetRemediatedDeviceReport(groupId);
                        break;
                    }
            }

            // The result records the requested report type even when Devices is null, so callers
            // can still tell which report was asked for.
            DeviceSummaryReportsResult deviceSummaryReportsResult = new DeviceSummaryReportsResult(reportType);
            deviceSummaryReportsResult.Devices = summaryDevice;

            // Written only after the list has been built; an exception from the id check, the
            // group lookup or the query skips this audit entry.
            BizLogicMgr.AuditLog.Info("Device summary report of type " + reportType.ToString() + " for group id " + groupId.ToString() + " generated", LogUtils.GetUserName(), LogUtils.GetIPAddress());
            return deviceSummaryReportsResult;
        }

        /// <summary>
        /// Get the Device details reports as per the report type
        /// </summary>
        /// <param name="deviceId">device id to get device</param>
        /// <param name="reportType">different types of reports</param>
        /// <param name="fromDate">start date</param>
        /// <param name="toDate">end date</param>
        /// <returns>a list of device details</returns>
        public DeviceDetailsReportsResult GetDeviceDetailsReports(Guid deviceId, ReportType reportType, DateTime? fromDate = null, DateTime? toDate = null)
        {
            // Only the id's emptiness is checked here; a non-empty id that matches no device gives
            // a null PolicyDetailsReport instead of an exception.
            if (deviceId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty device id.");
            }

            // Stays null for DeviceNotAssessedReport and any other type without a case, and also
            // when GetDeviceDetails cannot find or parse exactly one device row.
            PolicyReportResult policyReportResult = null;

            switch (reportType)
            {
                case ReportType.AssessmentReport:
                    {
                        // The assessment and scan-only detail paths differ only in the
                        // recommendation state filter their helper passes to
                        // GetRecommendationsList.
                        policyReportResult = this.GetRecommendationsForAssessedDevice(deviceId);
                        break;
                    }

                case ReportType.RecommendationsScanOnlyReport:
                    {
                        policyReportResult = this.GetRecommendationsOnlyDevice(deviceId);
                        break;
                    }

                case ReportType.RemediationReport:
                    {
                        // Dates are validated inside GetRemediationsReport before the device
                        // lookup, so missing, default or reversed dates throw from here even when
                        // the device does not exist.
                        policyReportResult = this.GetRemediationsReport(deviceId, fromDate, toDate);
                        break;
                    }
            }

            DeviceDetailsReportsResult deviceDetailsReportsResult = new DeviceDetailsReportsResult(reportType);
            deviceDetailsReportsResult.PolicyDetailsReport = policyReportResult;

            // Reaching this point with RemediationReport means ValidateFromToDate already passed
            // inside GetRemediationsReport, so both nullable dates hold values when read below.
            if (reportType == ReportType.RemediationReport)
            {
                deviceDetailsReportsResult.FromDate = fromDate.Value;
                deviceDetailsReportsResult.ToDate = toDate.Value;
            }

            BizLogicMgr.AuditLog.Info("Device details report of type " + reportType.ToString() + " for device id " + deviceId.ToString() + " generated", LogUtils.GetUserName(), LogUtils.GetIPAddress());
            return deviceDetailsReportsResult;
        }

        /// <summary>
        /// Get the Policy Items Assessed as per the group id
        /// </summary>
        /// <param name="groupId">group id to get policy items</param>
        /// <returns>list of assessed policy items</returns>
        public List<PolicyItems> GetPolicyItemsAssessed(Guid groupId)
        {
            if (groupId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty Group ID.");
            }

            // Runs the group lookup before the assessment query; its return value is not used, and
            // only an exception raised by the lookup has any effect.
            this.ValidateGroup(groupId);

            List<PolicyItems> lstPolicyItems = new List<PolicyItems>();

            try
            {
                QueryFilterRecommendationVO recommendationFilter = new QueryFilterRecommendationVO();
                // Asks for current recommendations across the whole group, using the same state
                // filter the scan-only reports use. The DataSet is expected to return rows with
                // AssessItemName, SeverityType and Total columns.
                recommendationFilter.RecommendationStateFilter = RecommendationStateFilter.RecommendationsPreRemediationNotApprovedPostRemediation;
                recommendationFilter.OnlyIncludeCurrentRecommendations = true;
                recommendationFilter.GroupID = groupId;
                DataSet assessmentResult = BizLogicMgr.Instance.GetAssessmentSummary(new QueryFilter(recommendationFilter));

                if (assessmentResult != null && assessmentResult.Tables.Count > 0)
                {
                    // Distinct AssessItemName values from the first table give one PolicyItems
                    // entry per item, however many severity rows that item has.
                    var dtAssessItems = assessmentResult.Tables[0].DefaultView.ToTable(true, new string[] { "AssessItemName" });
                    DataRow[] dtSeverityRow;

                    foreach (DataRow item in dtAssessItems.Rows)
                    {
                        // Collects every row for this item, one per severity, so that its
                        // per-severity device counts can be gathered into one entry.
                        dtSeverityRow = assessmentResult.Tables[0].Select("AssessItemName = '" + item["AssessItemName"] + "'");

                        var policyitems = new PolicyItems();
                        policyitems.Name = item["AssessItemName"].ToString();
                        policyitems.FeatureCategory = this.GetFeatureCategory(item["AssessItemName"].ToString());

                        // Trace: rows (Telnet, High, 3) and (Telnet, Low, 2) give one "Telnet"
                        // entry with FeatureCategory "Protect the Network" and two SeverityDetails
                        // entries, with DevicesCount 3 and 2.
                        foreach (DataRow drrow in dtSeverityRow)
                        {
                            var severityDetails = new SeverityDetails();
                            // Both casts unbox the column values directly, so the columns must
                            // hold values of exactly the enum's underlying type and an int.
                            severityDetails.Severity = (SeverityType)drrow["SeverityType"];
                            severityDetails.DevicesCount = (int)drrow["Total"];

                            // The list is created on the first severity row, so SeverityDetails is
                            // null until at least one row has been seen.
                            if (policyitems.SeverityDetails == null)
                            {
                                policyitems.SeverityDetails = new List<SeverityDetails>();
                            }

                            policyitems.SeverityDetails.Add(severityDetails);
                        }

                        lstPolicyItems.Add(policyitems);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure anywhere ends the whole loop. Items added before the failure are still
                // returned, and the audit entry below is still written as if the report succeeded.
                WebLogger.Error("GetPolicyItemsAssessed - " + e.Message);
            }

            BizLogicMgr.AuditLog.Info("Policy Items Assessed report of assessed device for group id " + groupId.ToString() + " generated", LogUtils.GetUserName(), LogUtils.GetIPAddress());
            return lstPolicyItems;
        }

        /// <summary>
        /// Get the Device summary reports data, detailed information required for export
        /// </summary>
        /// <param name="groupId">group id to get group</param>
        /// <param name="reportType">different types of reports</param>
        /// <param name="fromDate">start date</param>
        /// <param name="toDate">end date</param>
        /// <returns><returns>device summary list</returns>
        public List<PolicyReportResult> GetDeviceSummaryReportsExportData(Guid groupId, ReportType reportType, DateTime? fromDate = null, DateTime? toDate = null)
        {
            // Empty group ids are rejected before the date check and before any data is read.
            if (groupId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty Group ID.");
            }

            // Dates are checked before the summary query, so a remediation export with missing,
            // default or reversed dates throws before any device list is fetched.
            if (reportType == ReportType.RemediationReport)
            {
                this.ValidateFromToDate(fromDate, toDate);
            }

            // Reuses the summary path, so the devices exported and their order are decided by the
            // same filters and sort used for the on-screen summary of this report type.
            var deviceSummaryReports = this.GetDeviceSummaryReports(groupId, reportType);

            // Stays null when no devices are found, when the report type has no export case (for
            // example DeviceNotAssessedReport), or when no batch yields a result. The helpers
            // create the list on their first add through the ref parameter.
            List<PolicyReportResult> lstPolicyReportResult = null;
            if (deviceSummaryReports.Devices != null)
            {
                List<Device> chunkDevices = null;

                for (int i = 0; i < deviceSummaryReports.Devices.Count; i += chunkSize)
                {
                    // Trace for 250 devices: at i = 200 the remaining count is 50, which is below
                    // chunkSize, so the last GetRange takes 50 items and never runs past the end
                    // of the list.
                    var remainingItems = deviceSummaryReports.Devices.Count - i;
                    var currentChunkSize = remainingItems < chunkSize ? remainingItems : chunkSize;
                    chunkDevices = deviceSummaryReports.Devices.GetRange(i, currentChunkSize);
                    QueryFilterVO queryFilterVO = new QueryFilterVO();
                    // Each batch gets a fresh filter object, cleared before use, so only the
                    // current batch's device ids are queried.
                    queryFilterVO.ClearDeviceIDs();
                    foreach (var item in chunkDevices)
                    {
                        queryFilterVO.AddDeviceID(item.Id);
                    }

                    switch (reportType)
                    {
                        // Assessment exports use AllPagesUnApprovedPostRemediation, the same
                        // filter as the per-device assessment report. Scan-only and remediation
                        // exports use RecommendationsPreRemediationNotApprovedPostRemediation.
                        case ReportType.AssessmentReport:
                            {
                                // From Device Summary Panel, Excel Export Data, Assessemnt Report
                                // Policy Score needs to be shown too
                                this.GetRecommendationsForExport(queryFilterVO, RecommendationStateFilter.AllPagesUnApprovedPostRemediation, chunkDevices, ref lstPolicyReportResult);
                                break;
                            }

                        case ReportType.RecommendationsScanOnlyReport:
                            {
                                // From Device Summary Pabel, Excel Export Data, RecommendationsScanOnly Report
                                this.GetRecommendationsForExport(queryFilterVO, RecommendationStateFilter.RecommendationsPreRemediationNotApprovedPostRemediation, chunkDevices, ref lstPolicyReportResult);
                                break;
                            }

                        case ReportType.RemediationReport:
                            {
                                // From Device Summary Panel, Excel Export Data, RemediationAttempts Report
                                this.GetChangeListForExport(queryFilterVO, RecommendationStateFilter.RecommendationsPreRemediationNotApprovedPostRemediation, fromDate, toDate, chunkDevices, ref lstPolicyReportResult);
                                break;
                            }
                    }
                }
            }

            // Logged once for the whole export after all batches, whether or not any batch
            // produced results.
            BizLogicMgr.AuditLog.Info("Device summary report for export of type " + reportType.ToString() + " for group id " + groupId.ToString() + " generated", LogUtils.GetUserName(), LogUtils.GetIPAddress());
            return lstPolicyReportResult;
        }

        /// <summary>
        /// Get the Device summary reports data as CSV file
        /// </summary>
        /// <param name="groupId">group id to get group</param>
        /// <param name="reportType">different types of reports</param>
        /// <param name="userName">username</param>
        /// <param name="fromDate">start date</param>
        /// <param name="toDate">end date</param>
        /// <param name="locale">string holds locale</param>
        /// <returns>returns csv file path</returns>
        public string GetDeviceSummaryReportsExportDataCSV(Guid groupId, ReportType reportType, string userName, DateTime? fromDate = null, DateTime? toDate = null, string locale = "")
        {
            // Empty group ids are rejected before dates are validated or the CSV builder runs.
            if (groupId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty Group ID.");
            }

            if (reportType == ReportType.RemediationReport)
            {
                // Same date rules as the other remediation paths: both dates required, neither
                // equal to DateTime.MinValue, and from not later than to.
                this.ValidateFromToDate(fromDate, toDate);
            }

            // CSV building, including the data query and file creation, is handed entirely to
            // SummaryReportsAsCSV; unlike the data methods above, this method writes no audit
            // entry itself.
            SummaryReportsAsCSV summaryReportsAsCSV = new SummaryReportsAsCSV();

            var result = summaryReportsAsCSV.CreateCSVReports(groupId, reportType, fromDate, toDate, locale, userName);

            return result;
        }

        /// <summary>
        /// Get the Executive Summary reports data as PDF stream
        /// </summary>
        /// <param name="groupId">group id to get group</param>
        /// <param name="userName">username</param>
        /// <returns>returns the pdf memory stream</returns>
        public MemoryStream RetrieveExecutiveSummaryReportsAsPDF(Guid groupId, string userName)
        {
            // The user name is checked before the group id, so a call with both missing fails on
            // the user name first.
            Guard.ArgumentNotNullOrEmpty(userName, "Invalid username");

            if (groupId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty Group ID.");
            }

            // The PDF content is produced by ExecutiveSummaryReport; this method only validates
            // its inputs and returns the stream it receives.
            ReportsAsFile.ExecutiveSummaryReport executiveSummaryReport = new ReportsAsFile.ExecutiveSummaryReport();
            return executiveSummaryReport.GenerateMemoryStream(groupId, userName);
        }

        #endregion API

        #region Helpers

        /// <summary>
        /// Method to get list of Devices which are assessed based on the groupid
        /// </summary>
        /// <param name="groupId">group id to get group</param>
        /// <returns>device list</returns>
        private List<Device> GetAssessedDeviceReport(Guid groupId)
        {
            // The assessed report passes false and applies no row filter, so every row returned
            // for the group is listed, in the sort order set by GetDeviceDataSet.
            bool notassessed = false;
            DataSet dsDevices = GetDeviceDataSet(groupId, notassessed);
            return RetrieveDeviceListFromDataSet(dsDevices);
        }

        /// <summary>
        /// Method to get list of Devices which are unassessed based on the groupid
        /// </summary>
        /// <param name="groupId">group id to get group</param>
        /// <returns>unassessed device list</returns>
        private List<Device> GetUnAssessedDeviceReport(Guid groupId)
        {
            // Passes true for NotAssessed and then narrows the view to rows whose
            // UIAssessmentStatus equals Unassessed.
            bool notassessed = true;
            DataSet dsDevices = GetDeviceDataSet(groupId, notassessed);
            FilterDatasetForReportType(ReportType.DeviceNotAssessedReport, ref dsDevices);

            return RetrieveDeviceListFromDataSet(dsDevices);
        }

        /// <summary>
        /// Method to get list of Devices which are recommended based on the groupid
        /// </summary>
        /// <param name="groupId">group id to get group</param>
        /// <returns>recommended device list</returns>
        private List<Device> GetRecommendedDeviceReport(Guid groupId)
        {
            // Passes false for NotAssessed and then drops rows whose UIAssessmentStatus equals
            // NotApplicable.
            bool notassessed = false;
            DataSet dsDevices = GetDeviceDataSet(groupId, notassessed);
            FilterDatasetForReportType(ReportType.RecommendationsScanOnlyReport, ref dsDevices);

            return RetrieveDeviceListFromDataSet(dsDevices);
        }

        /// <summary>
        /// Method to get list of Devices which are remediated based on the groupid
        /// </summary>
        /// <param name="groupId">group id to get group</param>
        /// <returns>remediate device list</returns>
        private List<Device> GetRemediatedDeviceReport(Guid groupId)
        {
            // Uses the same true flag as the not-assessed list, then keeps only rows whose
            // LastChangedWhen lies more than one year before DateTime.MaxValue.
            bool notassessed = true;
            DataSet dsDevices = GetDeviceDataSet(groupId, notassessed);

            FilterDatasetForReportType(ReportType.RemediationReport, ref dsDevices);
            return RetrieveDeviceListFromDataSet(dsDevices);
        }

        /// <summary>
        /// Method to get the DataSet of devices
        /// </summary>
        /// <param name="groupId">group id to get group</param>
        /// <param name="NotAssessed">not assessed</param>
        /// <returns>devices DataSet</returns>
        private DataSet GetDeviceDataSet(Guid groupId, bool NotAssessed)
        {
            // Every group device list passes through here, so each of the four summary paths
            // performs the group lookup before querying devices.
            this.ValidateGroup(groupId);

            QueryFilterDeviceVO vo = new QueryFilterDeviceVO();
            vo.GroupID = groupId;
            vo.NotAssessed = NotAssessed;
            // Two sort keys are sent with the query: assessment status descending first, then
            // recommendation count descending among devices with equal status.
            // RetrieveDeviceListFromDataSet keeps this order because it reads the table's
            // DefaultView.
            SortFilterVO sortVO = new SortFilterVO();
            sortVO.TableAndFieldName = "UIAssessmentStatus";
            sortVO.Type = LSSortOrder.Descending;
            vo.SortFilterVOs.Add(sortVO);
            SortFilterVO sortVO1 = new SortFilterVO();
            sortVO1.TableAndFieldName = "NumberRecommendations";
            sortVO1.Type = LSSortOrder.Descending;
            vo.SortFilterVOs.Add(sortVO1);
            // The second argument is false here and in GetDeviceDetails; the change-list queries
            // below call the one-argument overload.
            return BizLogicMgr.Instance.GetDataSet(new QueryFilterDevice(vo), false);
        }

        /// <summary>
        /// Validate the group
        /// </summary>
        /// <param name="GroupId">id of the group</param>
        private void ValidateGroup(Guid GroupId)
        {
            // The returned group is discarded. Callers rely only on this call completing, and
            // anything it throws propagates to them.
            BizLogicMgr.Instance.GetGroup(GroupId);
        }

        /// <summary>
        /// Filter the dataset for report type
        /// </summary>
        /// <param name="reportType">The report Type</param>
        /// <param name="ds">The DataSet</param>
        private void FilterDatasetForReportType(ReportType reportType, ref DataSet ds)
        {
            // A null or table-less DataSet is left as it is; RetrieveDeviceListFromDataSet then
            // returns null for it.
            if (ds != null && ds.Tables.Count > 0)
            {
                // Report types without a case keep this empty filter, which shows every row of the
                // view.
                string filter = string.Empty;
                switch (reportType)
                {
                    case ReportType.DeviceNotAssessedReport:
                        {
                            // The enum is converted to its integer value so the filter compares
                            // against the numeric column content.
                            filter = "UIAssessmentStatus = " + Convert.ToInt32(UIAssessmentStatus.Unassessed);
                            break;
                        }

                    case ReportType.RecommendationsScanOnlyReport:
                        {
                            filter = "UIAssessmentStatus <> " + Convert.ToInt32(UIAssessmentStatus.NotApplicable);
                            break;
                        }

                    case ReportType.RemediationReport:
                        {
                            // The cutoff is DateTime.MaxValue minus one year, turned into text by
                            // DateTime.ToString in the current culture. Rows whose LastChangedWhen
                            // falls within that final year, including DateTime.MaxValue itself,
                            // are dropped.
                            filter = "LastChangedWhen < '" + DateTime.MaxValue.AddYears(-1) + "'";
                            break;
                        }
                }

                // Setting RowFilter on the view keeps any sort order the view already has; the
                // filter takes effect when the view is read through ToTable.
                ds.Tables["Devices"].DefaultView.RowFilter = filter;
            }
        }

        /// <summary>
        /// Converts the dataset to device list
        /// </summary>
        /// <param name="ds">The device Dataset.</param>
        /// <returns>The list of device which are populated.</returns>
        private List<Device> RetrieveDeviceListFromDataSet(DataSet ds)
        {
            // Created on the first parsed row, so callers get null rather than an empty list when
            // there are no rows or none of them parse.
            List<Device> deviceList = null;
            if (ds != null && ds.Tables.Count > 0)
            {
                // ToTable on the DefaultView copies only the rows that pass the current RowFilter,
                // in the view's sort order; reading ds.Tables["Devices"].Rows directly would
                // ignore both.
                DataTable dt = ds.Tables["Devices"].DefaultView.ToTable();
                foreach (DataRow row in dt.Rows)
                {
                    try
                    {
                        Device vo = this.RetrieveDeviceDetails(row);
                        if (deviceList == null)
                        {
                            deviceList = new List<Device>();
                        }

                        deviceList.Add(vo);
                    }
                    catch (Exception e)
                    {
                        // A row that fails to parse is logged and skipped, so the list can be
                        // shorter than the filtered view without any error reaching the caller.
                        WebLogger.Error("RetrieveDeviceListFromDataSet - " + e.Message);
                    }
                }
            }

            return deviceList;
        }

        /// <summary>
        /// Gets recommendations for assessed device
        /// </summary>
        /// <param name="deviceId">device id to get selected device</param>
        /// <returns>return the recommendations of the device</returns>
        private PolicyReportResult GetRecommendationsForAssessedDevice(Guid deviceId)
        {
            // Null is returned when the device cannot be read. Otherwise the result carries the
            // device even if no recommendations are attached below.
            PolicyReportResult policyReportResult = null;
            Device selectedDevice = this.GetDeviceDetails(deviceId);
            if (selectedDevice != null)
            {
                policyReportResult = new PolicyReportResult(selectedDevice);
                // Recommendations are attached in place to the result object created above;
                // failures there are logged inside GetRecommendationsList and leave the result
                // partly filled.
                this.GetRecommendationsList(deviceId, RecommendationStateFilter.AllPagesUnApprovedPostRemediation, policyReportResult);
            }

            return policyReportResult;
        }

        /// <summary>
        /// Gets recommendation for assessed device
        /// </summary>
        /// <param name="deviceId">device id to get selected device</param>
        /// <returns>return the recommendation of the device</returns>
        private PolicyReportResult GetRecommendationsOnlyDevice(Guid deviceId)
        {
            PolicyReportResult policyReportResult = null;
            Device selectedDevice = this.GetDeviceDetails(deviceId);
            if (selectedDevice != null)
            {
                policyReportResult = new PolicyReportResult(selectedDevice);
                // Identical to GetRecommendationsForAssessedDevice except for the
                // RecommendationsPreRemediationNotApprovedPostRemediation state filter.
                this.GetRecommendationsList(deviceId, RecommendationStateFilter.RecommendationsPreRemediationNotApprovedPostRemediation, policyReportResult);
            }

            return policyReportResult;
        }

        /// <summary>
        /// Gets policy report result for remediation of device
        /// </summary>
        /// <param name="deviceId">device id to get selected device</param>
        /// <param name="fromDate">start date</param>
        /// <param name="toDate">end date</param>
        /// <returns>return the policy report result for remediation</returns>
        private PolicyReportResult GetRemediationsReport(Guid deviceId, DateTime? fromDate, DateTime? toDate)
        {
            // Validation comes before the device lookup, so bad dates throw even for an unknown
            // device, and the Value reads further down cannot meet a null.
            this.ValidateFromToDate(fromDate, toDate);
            PolicyReportResult policyReportResult = null;
            Device selectedDevice = this.GetDeviceDetails(deviceId);
            if (selectedDevice != null)
            {
                policyReportResult = new PolicyReportResult(selectedDevice);
                // The change list always uses the
                // RecommendationsPreRemediationNotApprovedPostRemediation filter, limited to the
                // validated date range.
                this.GetChangeList(deviceId, RecommendationStateFilter.RecommendationsPreRemediationNotApprovedPostRemediation, policyReportResult, fromDate.Value, toDate.Value);
            }

            return policyReportResult;
        }

        /// <summary>
        /// Get Device Details as per the device id
        /// </summary>
        /// <param name="id">id of selected device</param>
        /// <returns>device details</returns>
        private Device GetDeviceDetails(Guid id)
        {
            Device vo = null;
            QueryFilterDeviceVO deviceFilterVO = new QueryFilterDeviceVO();
            // Filters by this single id only; no group, NotAssessed flag or sort is set, unlike
            // GetDeviceDataSet.
            deviceFilterVO.DeviceIDs.Add(id, new DBNodeIdenityVO(id));
            DataSet ds = BizLogicMgr.Instance.GetDataSet(new QueryFilterDevice(deviceFilterVO), false);

            // Exactly one row is required: zero or several rows give null, and so does a row that
            // fails to parse below.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables["Devices"].Rows.Count == 1)
            {
                // Reads the row through the DefaultView, which has no filter on this freshly
                // returned DataSet.
                DataTable dt = ds.Tables["Devices"].DefaultView.ToTable();
                try
                {
                    vo = this.RetrieveDeviceDetails(dt.Rows[0]);
                }
                catch (Exception e)
                {
                    WebLogger.Error("GetDeviceDetails - " + e.Message);
                }
            }

            return vo;
        }

        /// <summary>
        /// To get the recommendations list and attach to policy report result
        /// </summary>
        /// <param name="id">id of selected device</param>
        /// <param name="recFilter">recommendations filter</param>
        /// <param name="policyReportResult">policyReportResult to map the recommendation details</param>
        private void GetRecommendationsList(Guid id, RecommendationStateFilter recFilter, PolicyReportResult policyReportResult)
        {
            // Any failure in the query or in extraction is logged, and policyReportResult keeps
            // whatever had been filled in before the failure.
            try
            {
                QueryFilterRecommendationVO recommendationFilter = new QueryFilterRecommendationVO();
                // Limits the recommendation query to this one device; the state filter passed in
                // decides which recommendations come back.
                recommendationFilter.DeviceIDs.Add(id, new DBNodeIdenityVO(id));
                recommendationFilter.RecommendationStateFilter = recFilter;
                var recommendationsVO = BizLogicMgr.Instance.GetRecommendationVOList(new QueryFilterRecommendation(recommendationFilter));

                // Replaces the result's PolicyAssessed list only when at least one recommendation
                // came back.
                this.ExtractPolicyWiseDetailsFromRecVO(recommendationsVO, policyReportResult);
            }
            catch (Exception ex)
            {
                WebLogger.Error("GetRecommendationsList - " + ex.Message);
            }
        }

        /// <summary>
        /// To get the change list and attach to policy report result
        /// </summary>
        /// <param name="deviceId">id of selected device</param>
        /// <param name="recFilter">recommendations filter</param>
        /// <param name="policyReportResult">policyReportResult to map the recommendation details</param>
        /// <param name="fromDate">start date to get recommendations list</param>
        /// <param name="toDate">end date to get recommendations list</param>
        private void GetChangeList(Guid deviceId, RecommendationStateFilter recFilter, PolicyReportResult policyReportResult, DateTime fromDate, DateTime toDate)
        {
            QueryFilterDeviceChangeVO changeFilterVO = new QueryFilterDeviceChangeVO();
            changeFilterVO.RecommendationStateFilter = recFilter;
            // The device id collection is cleared before adding, so the query covers exactly this
            // one device.
            changeFilterVO.DeviceIDs.Clear();
            changeFilterVO.AddDeviceID(deviceId);
            // Both bounds come straight from the validated dates passed in by
            // GetRemediationsReport.
            changeFilterVO.StartTime = fromDate;
            changeFilterVO.EndTime = toDate;
            // Unlike the query in GetDeviceDataSet, this call is not wrapped in the try below, so
            // a failing query propagates to the caller.
            DataSet dsChangeList = BizLogicMgr.Instance.GetDataSet(new QueryFilterDeviceChange(changeFilterVO));

            // Only extraction is guarded; a null or empty DataSet leaves the result's
            // PolicyAssessed as constructed.
            if (dsChangeList != null && dsChangeList.Tables.Count > 0)
            {
                try
                {
                    this.ExtractPolicyWiseDetailsFromDS(dsChangeList, policyReportResult);
                }
                catch (Exception e)
                {
                    WebLogger.Error("GetChangeList - " + e.Message);
                }
            }
        }

        /// <summary>
        /// Extract Policy Wise Details From Recommendation Data Set
        /// </summary>
        /// <param name="recommendationsVO">recommendation vo to get recommendations</param>
        /// <param name="policyReportResult">policy report result</param>
        private void ExtractPolicyWiseDetailsFromRecVO(IList<RecommendationVO> recommendationsVO, PolicyReportResult policyReportResult)
        {
            // A null or empty list leaves PolicyAssessed as it was; otherwise the previous list is
            // discarded and rebuilt below.
            if (recommendationsVO != null && recommendationsVO.Count > 0)
            {
                policyReportResult.PolicyAssessed = null;

                // The key pairs PolicyDBRef with PolicyName, so the same reference seen under two
                // names yields two keys, and therefore two PolicyAssessed entries.
                var policiesAssessed = recommendationsVO.GroupBy(x => new { x.PolicyRefVO.PolicyDBRef, x.PolicyRefVO.PolicyName }).Select(x => x.Key).ToList();

                foreach (var policyRefVO in policiesAssessed)
                {
                    // Each policy is built in its own try block and added only at the end, so a
                    // policy that fails part-way is omitted entirely while the others are kept.
                    try
                    {
                        var policyAssessed = new PolicyAssessed();
                        policyAssessed.PolicyName = policyRefVO.PolicyName;
                        policyAssessed.PolicyItemAssessed = null;
                        // Items are selected by PolicyDBRef alone, so every key sharing a
                        // reference receives all of that reference's recommendations.
                        List<RecommendationVO> lstRecommendations = recommendationsVO.Where(s => s.PolicyRefVO.PolicyDBRef == policyRefVO.PolicyDBRef).ToList();

                        foreach (RecommendationVO recommendationVO in lstRecommendations)
                        {
                            PolicyItemsAssessed policyItemAssessed = new PolicyItemsAssessed();
                            policyItemAssessed.PolicyItem = recommendationVO.AssessmentItemId.Name;
                            policyItemAssessed.RecommendationState = recommendationVO.RecommendationState;
                            // Trace: Detected or PostRemediationFailure gives false, and any other
                            // recommendation state gives true.
                            policyItemAssessed.CanRemediate = recommendationVO.RecommendationState == RecommendationState.Detected ||
                                recommendationVO.RecommendationState == RecommendationState.PostRemediationFailure ? false : true;
                            // Severity and category are stored as display text; GetCategory
                            // returns "Unknown" for item names it does not list.
                            policyItemAssessed.SeverityType = recommendationVO.Severity.ToString();
                            policyItemAssessed.Category = this.GetCategory(recommendationVO.AssessmentItemId.Name);
                            policyItemAssessed.DateExecuted = recommendationVO.Date;

                            policyItemAssessed.Reason = null;
                            // Each reason inherits the recommendation's date rather than carrying
                            // a date of its own.
                            foreach (ReasonVO reasonVO in recommendationVO.ReasonVOs)
                            {
                                ReasonDetails reasonDetails = new ReasonDetails();
                                reasonDetails.PolicyItem = reasonVO.PolicyItemId.Name;
                                reasonDetails.Reason = reasonVO.ReasonId;
                                reasonDetails.DateExecuted = policyItemAssessed.DateExecuted;
                                // Display values for the reason are produced by
                                // ReportsValueExtractor from the whole reason object.
                                reasonDetails.Values = ReportsValueExtractor.GetReasonDisplay(reasonVO);
                                // Reasons whose status is Unknown or NotApplicable are marked as
                                // not remediable; every other status is marked remediable.
                                reasonDetails.CanRemediate = reasonVO.AssessmentStatus == ReasonStatus.Unknown || reasonVO.AssessmentStatus == ReasonStatus.NotApplicable ? false : true;
                                if (policyItemAssessed.Reason == null)
                                {
                                    policyItemAssessed.Reason = new List<ReasonDetails>();
                                }

                                policyItemAssessed.Reason.Add(reasonDetails);
                            }

                            if (policyAssessed.PolicyItemAssessed == null)
                            {
                                policyAssessed.PolicyItemAssessed = new List<PolicyItemsAssessed>();
                            }

                            policyAssessed.PolicyItemAssessed.Add(policyItemAssessed);
                        }

                        if (policyReportResult.PolicyAssessed == null)
                        {
                            policyReportResult.PolicyAssessed = new List<PolicyAssessed>();
                        }

                        policyReportResult.PolicyAssessed.Add(policyAssessed);
                    }
                    catch (Exception e)
                    {
                        WebLogger.Error("GetPolicyAssessedFromRecVO - " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Extract the details of policy wise based on device id
        /// </summary>
        /// <param name="dsChangeList">dataset for change list</param>
        /// <param name="policyReportResult">policy report result</param>
        private void ExtractPolicyWiseDetailsFromDS(DataSet dsChangeList, PolicyReportResult policyReportResult)
        {
            // Callers pass either a fresh query result or a one-table copy, so the first table's
            // view starts without a RowFilter here.
            if (dsChangeList.Tables.Count > 0)
            {
                policyReportResult.PolicyAssessed = null;

                // The distinct policy names are computed once, before the loop, so later RowFilter
                // changes on the same view do not change which policies are iterated.
                var policiesAssessed = dsChangeList.Tables[0].DefaultView.ToTable(true, new string[] { "PolicyName" });

                foreach (DataRow drPolicy in policiesAssessed.Rows)
                {
                    try
                    {
                        var policyAssessed = new PolicyAssessed();
                        policyAssessed.PolicyName = drPolicy["PolicyName"].ToString();
                        policyAssessed.PolicyItemAssessed = null;

                        // Doubling single quotes keeps a name with an apostrophe inside the quoted
                        // literal; a policy named "Lab's" becomes 'Lab''s' in the filter.
                        dsChangeList.Tables[0].DefaultView.RowFilter = "PolicyName = '" + drPolicy["PolicyName"].ToString().Replace("'", "''") + "'";
                        // Distinct (AssessName, Date, PolicyLabelSeverity) triples: the same item
                        // changed on two dates yields two PolicyItemsAssessed entries, each
                        // collecting only the reasons of its own date.
                        var policyItemsAssessed = dsChangeList.Tables[0].DefaultView.ToTable(true, new string[] { "AssessName", "Date", "PolicyLabelSeverity" });

                        foreach (DataRow drPolicyItem in policyItemsAssessed.Rows)
                        {
                            PolicyItemsAssessed policyItemAssessed = new PolicyItemsAssessed();
                            policyItemAssessed.PolicyItem = drPolicyItem["AssessName"].ToString();
                            policyItemAssessed.DateExecuted = (DateTime)drPolicyItem["Date"];
                            // Every change row is marked remediable; the severity comes from the
                            // PolicyLabelSeverity column rather than from a recommendation.
                            policyItemAssessed.CanRemediate = true;
                            policyItemAssessed.SeverityType = ((SeverityType)drPolicyItem["PolicyLabelSeverity"]).ToString(); // impact
                            policyItemAssessed.Category = this.GetCategory(drPolicyItem["AssessName"].ToString());
                            policyItemAssessed.Reason = null;

                            // Narrows the same shared view to one policy and item, and rows of
                            // other dates are skipped below; the next
                            // policy pass sets the filter again, and the last filter stays on the
                            // view after return.
                            dsChangeList.Tables[0].DefaultView.RowFilter = "PolicyName = '" + drPolicy["PolicyName"].ToString().Replace("'", "''") + "' AND AssessName = '" + drPolicyItem["AssessName"].ToString().Replace("'", "''") + "'";
                            var drchangeList = dsChangeList.Tables[0].DefaultView.ToTable();

                            foreach (DataRow drReasonDetail in drchangeList.Rows)
                            {
                                // Compares the boxed Date values of the reason row and the item
                                // row; rows of the same item at other dates are skipped here and
                                // handled by their own item entry.
                                if (!drReasonDetail["Date"].Equals(drPolicyItem["Date"]))
                                {
                                    continue;
                                }

                                ReasonDetails reasonDetails = new ReasonDetails();
                                reasonDetails.PolicyItem = drReasonDetail["PolicyItemName"].ToString();
                                reasonDetails.Reason = (ReasonId)drReasonDetail["ReasonId"];
                                reasonDetails.DateExecuted = (DateTime)drReasonDetail["Date"];
                                // Rows for the "PLAcl" policy item go through the ACL-specific
                                // extractor; every other policy item uses the general
                                // change-description extractor.
                                if (drReasonDetail["PolicyItemName"].ToString().Equals("PLAcl"))
                                {
                                    reasonDetails.Values = ReportsValueExtractor.GetChangeDescriptionAcl(reasonDetails.Reason, drReasonDetail);
                                }
                                else
                                {
                                    reasonDetails.Values = ReportsValueExtractor.GetChangeDescription(reasonDetails.Reason, drReasonDetail);
                                }

                                if (policyItemAssessed.Reason == null)
                                {
                                    policyItemAssessed.Reason = new List<ReasonDetails>();
                                }

                                policyItemAssessed.Reason.Add(reasonDetails);
                            }

                            if (policyAssessed.PolicyItemAssessed == null)
                            {
                                policyAssessed.PolicyItemAssessed = new List<PolicyItemsAssessed>();
                            }

                            policyAssessed.PolicyItemAssessed.Add(policyItemAssessed);
                        }

                        if (policyReportResult.PolicyAssessed == null)
                        {
                            policyReportResult.PolicyAssessed = new List<PolicyAssessed>();
                        }

                        policyReportResult.PolicyAssessed.Add(policyAssessed);
                    }
                    catch (Exception e)
                    {
                        // A failure drops only the current policy. Because the filter is rewritten
                        // at the top of each pass, the next policy still reads the right rows.
                        WebLogger.Error("GetChangeList - " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Fetch the Recommendations of the selected devices
        /// </summary>
        /// <param name="queryFilterVO">query filter VO to get the details of devices which are filtered</param>
        /// <param name="recFilter">The recommendation filter</param>
        /// <param name="devices">List of devices</param>
        /// <param name="policyReportResults">policy report results</param>
        private void GetRecommendationsForExport(QueryFilterVO queryFilterVO, RecommendationStateFilter recFilter, List<Device> devices, ref List<PolicyReportResult> policyReportResults)
        {
            // The whole batch is guarded by one try: a failure loses the rest of this batch, but
            // results added earlier, including those from earlier batches, stay in the shared
            // list.
            try
            {
                QueryFilterRecommendationVO recommendationFilter = new QueryFilterRecommendationVO();
                // The recommendation filter takes the batch filter's DeviceIDs collection itself,
                // so it queries exactly the ids added for this batch.
                recommendationFilter.DeviceIDs = queryFilterVO.DeviceIDs;
                recommendationFilter.RecommendationStateFilter = recFilter;
                var recommendationsVO = BizLogicMgr.Instance.GetRecommendationVOList(new QueryFilterRecommendation(recommendationFilter));
                if (recommendationsVO != null && recommendationsVO.Count > 0)
                {
                    // Recommendations are grouped by the device's IP address, not by device id,
                    // and the match to the Device list below also uses the IP address.
                    var devicesWithRec = recommendationsVO.GroupBy(x => new { x.DeviceRefVO.IpAddress }).Select(x => x.Key).ToList();

                    PolicyReportResult policyReportResult;
                    List<RecommendationVO> specificDeviceRecVO;
                    List<Device> specificDevice;
                    foreach (var device in devicesWithRec)
                    {
                        specificDeviceRecVO = recommendationsVO.Where(x => x.DeviceRefVO.IpAddress == device.IpAddress).ToList();
                        // When two devices in the batch share an IP address, the first match is
                        // used; recommendations whose IP matches no device in this batch are
                        // skipped.
                        specificDevice = devices.Where(x => x.IPAddress == device.IpAddress).ToList();
                        if (specificDevice.Count > 0)
                        {
                            policyReportResult = new PolicyReportResult(specificDevice[0]);
                            // Each device gets its own PolicyReportResult, filled from that
                            // device's recommendations alone.
                            this.ExtractPolicyWiseDetailsFromRecVO(specificDeviceRecVO, policyReportResult);

                            // Created on the first add. Because the list is passed by ref and
                            // shared across batches, all batches accumulate into one list, ordered
                            // batch by batch.
                            if (policyReportResults == null)
                            {
                                policyReportResults = new List<PolicyReportResult>();
                            }

                            policyReportResults.Add(policyReportResult);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WebLogger.Error("GetRecommendationsForExport - " + e.Message);
            }
        }

        /// <summary>
        /// Fetch the change list of the selected device
        /// </summary>
        /// <param name="queryFilterVO">query filter VO to get the details of devices which are filtered</param>
        /// <param name="recFilter">The recommendation filter</param>
        /// <param name="fromDate">date to start retrieving change list</param>
        /// <param name="toDate">date to end retrieving change list</param>
        /// <param name="devices">device list</param>
        /// <param name="policyReportResults">policy report results</param>
        private void GetChangeListForExport(QueryFilterVO queryFilterVO, RecommendationStateFilter recFilter, DateTime? fromDate, DateTime? toDate, List<Device> devices, ref List<PolicyReportResult> policyReportResults)
        {
            QueryFilterDeviceChangeVO changeFilterVO = new QueryFilterDeviceChangeVO();
            changeFilterVO.RecommendationStateFilter = recFilter;
            changeFilterVO.DeviceIDs.Clear();
            // The cleared collection is then replaced outright by the batch's collection, so the
            // query covers exactly this batch's devices.
            changeFilterVO.DeviceIDs = queryFilterVO.DeviceIDs;
            // The Value reads rely on ValidateFromToDate having run in
            // GetDeviceSummaryReportsExportData before any batch is processed.
            changeFilterVO.StartTime = fromDate.Value;
            changeFilterVO.EndTime = toDate.Value;
            // The query is outside the try below, so a failing query propagates out of the export
            // call instead of being logged.
            DataSet dsChangeList = BizLogicMgr.Instance.GetDataSet(new QueryFilterDeviceChange(changeFilterVO));

            if (dsChangeList != null && dsChangeList.Tables.Count > 0)
            {
                try
                {
                    // One pass per distinct IP address found in the change rows; devices with no
                    // changes in the range produce no entry.
                    var deviceList = dsChangeList.Tables[0].DefaultView.ToTable(true, new string[] { "IpAddress" });

                    foreach (DataRow drDevice in deviceList.Rows)
                    {
                        // Narrows the outer view to one device's rows just before copying them;
                        // each pass overwrites the previous device's filter.
                        dsChangeList.Tables[0].DefaultView.RowFilter = "IpAddress = '" + drDevice["IpAddress"].ToString() + "'";
                        DataSet dsChangeListSpecificDevice = new DataSet();
                        // The copy gets its own DataSet, so ExtractPolicyWiseDetailsFromDS, which
                        // reads Tables[0] and rewrites that table's view filter, sees only this
                        // device's rows and leaves the outer view alone.
                        dsChangeListSpecificDevice.Tables.Add(dsChangeList.Tables[0].DefaultView.ToTable());

                        // Matched by IP address; if no device in the batch has this address, its
                        // change rows are ignored.
                        List<Device> specificDevice = devices.Where(s => s.IPAddress == drDevice["IpAddress"].ToString()).ToList();

                        if (specificDevice.Count > 0)
                        {
                            PolicyReportResult policyReportResult = new PolicyReportResult(specificDevice[0]);
                            this.ExtractPolicyWiseDetailsFromDS(dsChangeListSpecificDevice, policyReportResult);

                            if (policyReportResults == null)
                            {
                                policyReportResults = new List<PolicyReportResult>();
                            }

                            policyReportResults.Add(policyReportResult);
                        }
                    }
                }
                catch (Exception e)
                {
                    // One try covers all devices in the batch, so a failure stops the remaining IP
                    // addresses of this batch; results already added stay in the shared list.
                    WebLogger.Error("GetChangeList - " + e.Message);
                }
            }
        }

        /// <summary>
        /// Extracts the device details from data row.
        /// </summary>
        /// <param name="row">The data row value.</param>>
        /// <returns>The Device VO which is populated.</returns>
        private Device RetrieveDeviceDetails(DataRow row)
        {
            // Every Parse call throws on text it cannot read. For example, bool.Parse rejects "1",
            // and Enum.Parse accepts either a member name or numeric text. Callers catch these
            // exceptions and either skip the row or return null.
            Device vo = new Device()
            {
                Id = Guid.Parse(row["ID"].ToString()),
                Name = row["DeviceName"].ToString(),
                HostName = row["HostName"].ToString(),
                Model = row["Model"].ToString(),
                IPAddress = row["IpAddress"].ToString(),
                HasCredentialsSet = bool.Parse(row["HasCredentialsSet"].ToString()),
                CredentialStatus = (LSCredentialStatus)Enum.Parse(typeof(LSCredentialStatus), row["HasValidCredentials"].ToString()),
                DeviceSupportedStatus = (LSSupportedStatus)Enum.Parse(typeof(LSSupportedStatus), row["IsDeviceSupported"].ToString()),
                IsLicensed = bool.Parse(row["IsLicensed"].ToString()),
                IsAuthorized = bool.Parse(row["IsAuthorized"].ToString()),
                ConnectivityStatus = (ConnectivityStatus)Enum.Parse(typeof(ConnectivityStatus), row["ConnectivityStatus"].ToString()),
                ModelIsSupported = (LSSupportedStatus)Enum.Parse(typeof(LSSupportedStatus), row["ModelIsSupported"].ToString()),
                NetworkModelIsSupported = (LSSupportedStatus)Enum.Parse(typeof(LSSupportedStatus), row["NetworkModelIsSupported"].ToString()),
                FWIsSupported = (LSSupportedStatus)Enum.Parse(typeof(LSSupportedStatus), row["FwIsSupported"].ToString()),
                NetworkFwIsSupported = (LSSupportedStatus)Enum.Parse(typeof(LSSupportedStatus), row["NetworkFwIsSupported"].ToString()),
                DeviceStatus = (UIDeviceStatus)Enum.Parse(typeof(UIDeviceStatus), row["UIDeviceStatus"].ToString()),
                DeviceStatusExtended = (UIDeviceStatusExtended)Enum.Parse(typeof(UIDeviceStatusExtended), row["UIDeviceStatusExtended"].ToString()),
                LastAssessed = DateTime.Parse(row["LastAssessedDate"].ToString()),
                AssessmentStatus = (UIAssessmentStatus)Enum.Parse(typeof(UIAssessmentStatus), row["UIAssessmentStatus"].ToString()),
                NumberRecommendations = Convert.ToInt32(row["NumberRecommendations"]),
                LastChangedDate = DateTime.Parse(row["LastChangedWhen"].ToString()),
            };

            // The columns read here must all be present in the device DataSet; a missing column
            // throws and is handled like a parse failure by the callers.
            return vo;
        }

        /// <summary>
        /// Validate the from date and to date
        /// </summary>
        /// <param name="fromDate">The start date is an nullable date</param>
        /// <param name="toDate">The end date is an nullable date</param>
        private void ValidateFromToDate(DateTime? fromDate, DateTime? toDate)
        {
            // Null dates are rejected by Guard before the other checks run.
            Guard.ArgumentNotNull(fromDate, "fromDate");
            Guard.ArgumentNotNull(toDate, "toDate");

            // Compares text forms: a value equal to DateTime.MinValue produces the same text and
            // is rejected, while any other value passes this check.
            if (fromDate.ToString() == DateTime.MinValue.ToString())
            {
                throw new ArgumentException("From date should not be empty or default value.");
            }

            if (toDate.ToString() == DateTime.MinValue.ToString())
            {
                throw new ArgumentException("To date should not be empty or default value.");
            }

            // Compare(toDate, fromDate) is negative only when fromDate is later. Equal dates give
            // 0 and are accepted, so a range of a single instant passes.
            int result = DateTime.Compare(toDate.Value, fromDate.Value);
            if (result < 0)
            {
                throw new ArgumentException("From date should not be greater than To date.");
            }
        }

        /// <summary>
        /// Get the category based on the assessment item name
        /// </summary>
        /// <param name="assessmentItemName">The name of the assessment item</param>
        /// <returns>The category</returns>
        private string GetCategory(string assessmentItemName)
        {
            string category;

            // Matching is exact and case-sensitive. "Telnet" gives "Network Services : General",
            // while "telnet" or any unlisted name falls through to "Unknown".
            switch (assessmentItemName)
            {
                // Authentication - Authentication Manager
                case "SigninAdministrativeFunctions":
                case "SigninDigitalServices":
                case "SigninJobStorageFunctions":
                case "SigninPrintAndCopy":
                case "GuestPermissionsEnabled":
                case "SigninEws":
                    category = "Authentication : Authentication Manager";
                    break;

                // Authentication - Authentication Services
                case "LdapAuth":
                case "8021x":
                case "8021xWireless":
                    category = "Authentication : Authentication Services";
                    break;

                // The certificate items form their own "Certificate Management" subgroup under
                // Authentication.
                case "CaCertificate":
                case "IdentityCertificate":
                case "CaCertificateDeletion":
                    category = "Authentication : Certificate Management";
                    break;

                // Authentication - Credentials
                case "RemoteConfigurationPassword":
                case "PjlPassword":
                case "DevicePinPresence":
                case "BootloaderPassword":
                case "FaxPinPresence":
                case "FileSystemPassword":
                case "SnmpV1V2":
                case "SnmpV3":
                case "UnifiedPassword":
                case "ServiceAccessCode":
                case "Group1Pin":
                case "Group2Pin":
                    category = "Authentication : Credentials";
                    break;

                // Device Control - General
                case "WirelessDirectPrintEnabled":
                case "PjlDeviceAccessCommandsEnabled":
                case "SecureDiskPassword":
                case "FileSystemAccessProtocols":
                case "EraseData":
                case "DiskEncryptionStatus":
                case "TpmStatus":
                case "CommandInvokeLoadExecute":
                case "RestrictColorAccess":
                case "IOTimeout":
                case "LockSpeedDial":
                case "NfcEnabled":
                case "WifiDirect":
                case "CancelPrintJobsEnabled":
                case "RoleBasedAccessControl":
                case "SmartUXEnabled":
                case "ExtendedSignatureVerification":
                case "AssignRolesToUsersGroups":
                    category = "Device Control : General";
                    break;

                // Device Control - Control Panel
                case "ControlPanelJobStatus":
                case "ControlPanelLock":
                case "ControlPanelTimeout":
                    category = "Device Control : Control Panel";
                    break;

                // Device Control - Device Security Checks
                case "CheckForLatestNetworkFirmware":
                case "IntrusionDetectionPresence":
                case "SecureBootPresence":
                case "WhitelistingPresence":
                case "CheckForLatestFirmware":
                case "Adb":
                    category = "Device Control : Device Security Checks";
                    break;

                // Device Control - External Connections
                case "DirectConnectPorts":
                case "HostUsbEnabled":
                case "RetrieveFromUsbEnabled":
                case "SaveToUsbEnabled":
                    category = "Device Control : External Connections";
                    break;

                // Device Control - Logging
                case "Syslog":
                    category = "Device Control : Logging";
                    break;

                // Device Control - Stored Data
                case "StoredDataPinProtection":
                case "SecureFileEraseMode":
                case "JobRetention":
                case "JobRetentionLimit":
                case "JobRetentionReboot":
                    category = "Device Control : Stored Data";
                    break;

                // Device Control - Fax Receive
                case "FaxReceive":
                    category = "Device Control : Fax Receive";
                    break;

                // Device Discovery - General
                case "WsDiscovery":
                case "V4Multicast":
                case "Llmnr":
                case "Slp":
                case "Bonjour":
                    category = "Device Discovery : General";
                    break;

                // Digital Services - General
                case "DigitalSend":
                case "LdapAddress":
                case "WebScan":
                    category = "Digital Services : General";
                    break;

                // Digital Services - Email
                case "SmtpEAlert":
                case "SmtpSendToEmail":
                case "SecureEmailEncryption":
                case "SecureEmailSigning":
                case "Pop":
                    category = "Digital Services : E-mail";
                    break;

                // Fax and folder sending each have a single-item subgroup under Digital Services.
                case "SendToFax":
                    category = "Digital Services : Fax";
                    break;

                case "SendToFolder":
                    category = "Digital Services : Folder";
                    break;

                // Network Security - General
                case "LdapWindows":
                case "Acl":
                case "Fips140":
                case "Firewall":
                case "Windows":
                case "WinsRegistration":
                case "VerifyCertificatePullPrinting":
                case "EnableWinsPort":
                case "DnsAnomalyProtection":
                case "CSRFPrevention":
                case "IPSec":
                    category = "Network Security : General";
                    break;

                // Network Services - General
                case "Telnet":
                case "TftpConfigFile":
                case "FtpFirmwareUpdate":
                case "FirmwareDowngrade":
                case "DeviceAnnouncementEnable":
                case "Ixa":
                case "Sha1FwUpgradeEnabled":
                case "Rcfg":
                case "RfuUpgrade":
                case "CertificateMgmtService":
                    category = "Network Services : General";
                    break;

                // Network Services - Web
                case "PhoneHome":
                case "Ews":
                case "GoButton":
                case "HttpsRedirect":
                case "CancelButton":
                case "ContinueButton":
                case "CORS":
                case "WebEncryptionSettings":
                case "InfoTab":
                    category = "Network Services : Web";
                    break;

                // Printing - General
                case "WsPrint":
                case "AirPrint":
                case "Appletalk":
                case "9100":
                case "Ftp":
                case "Dlc":
                case "Lpd":
                case "Ipp":
                case "IPPS":
                case "Ipx":
                    category = "Printing : General";
                    break;

                // Any name not listed above, including item names added elsewhere later, is
                // reported as "Unknown" in detail rows.
                default:
                    category = "Unknown";
                    break;
            }

            return category;
        }

        /// <summary>
        /// Get the feature category based on the assessment item name
        /// </summary>
        /// <param name="assessmentItemName">The name of the assessment item</param>
        /// <returns>The category</returns>
        private string GetFeatureCategory(string assessmentItemName)
        {
            string category = string.Empty;

            // A coarser grouping than GetCategory, used by GetPolicyItemsAssessed. "Telnet" gives
            // "Protect the Network", and "LdapAddress" gives "Authentication" here, while
            // GetCategory places it under "Digital Services : General".
            switch (assessmentItemName)
            {
                ////Authentication
                case "8021x":
                case "8021xWireless":
                case "LdapAuth":
                case "IdentityCertificate":
                case "CaCertificate":
                case "CaCertificateDeletion":
                case "UnifiedPassword":
                case "SnmpV1V2":
                case "SnmpV3":
                case "FileSystemPassword":
                case "PjlPassword":
                case "RemoteConfigurationPassword":
                case "DevicePinPresence":
                case "FaxPinPresence":
                case "SigninAdministrativeFunctions":
                case "SigninJobStorageFunctions":
                case "SigninPrintAndCopy":
                case "SigninDigitalServices":
                case "SigninEws":
                case "LdapAddress":
                case "LdapWindows":
                case "Windows":
                case "BootloaderPassword":
                case "GuestPermissionsEnabled":
                case "ServiceAccessCode":
                case "Group1Pin":
                case "Group2Pin":
                    category = "Authentication";
                    break;

                ////Protect the Network
                case "Slp":
                case "V4Multicast":
                case "Llmnr":
                case "WsDiscovery":
                case "Bonjour":
                case "SmtpSendToEmail":
                case "SmtpEAlert":
                case "Pop":
                case "Firewall":
                case "Fips140":
                case "Acl":
                case "Rcfg":
                case "Telnet":
                case "TftpConfigFile":
                case "Ixa":
                case "CertificateMgmtService":
                case "WebEncryptionSettings":
                case "HttpsRedirect":
                case "CORS":
                case "9100":
                case "AirPrint":
                case "Lpd":
                case "Ipp":
                case "IPPS":
                case "WsPrint":
                case "Ftp":
                case "Appletalk":
                case "Dlc":
                case "Ipx":
                case "VerifyCertificatePullPrinting":
                case "EnableWinsPort":
                case "WinsRegistration":
                case "DnsAnomalyProtection":
                case "CSRFPrevention":
                case "IPSec":
                    category = "Protect the Network";
                    break;

                ////Protect the Device
                case "EraseData":
                case "PjlDeviceAccessCommandsEnabled":
                case "NfcEnabled":
                case "WifiDirect":
                case "WirelessDirectPrintEnabled":
                case "CommandInvokeLoadExecute":
                case "FileSystemAccessProtocols":
                case "RestrictColorAccess":
                case "DiskEncryptionStatus":
                case "SecureDiskPassword":
                case "TpmStatus":
                case "IOTimeout":
                case "LockSpeedDial":
                case "ControlPanelLock":
                case "ControlPanelTimeout":
                case "ControlPanelJobStatus":
                case "DirectConnectPorts":
                case "HostUsbEnabled":
                case "SaveToUsbEnabled":
                case "RetrieveFromUsbEnabled":
                case "Syslog":
                case "DigitalSend":
                case "Sha1FwUpgradeEnabled":
                case "RfuUpgrade":
                case "FtpFirmwareUpdate":
                case "FirmwareDowngrade":
                case "DeviceAnnouncementEnable":
                case "Ews":
                case "InfoTab":
                case "CheckForLatestFirmware":
                case "SecureBootPresence":
                case "IntrusionDetectionPresence":
                case "WhitelistingPresence":
                case "CheckForLatestNetworkFirmware":
                case "FaxReceive":
                case "WebScan":
                case "CancelPrintJobsEnabled":
                case "SmartUXEnabled":
                case "ExtendedSignatureVerification":
                case "RoleBasedAccessControl":
                case "AssignRolesToUsersGroups":
                case "Adb":
                    category = "Protect the Device";
                    break;

                ////Protect the Document
                case "SecureFileEraseMode":
                case "JobRetention":
                case "JobRetentionReboot":
                case "JobRetentionLimit":
                case "StoredDataPinProtection":
                case "SecureEmailEncryption":
                case "SecureEmailSigning":
                case "SendToFax":
                case "SendToFolder":
                case "PhoneHome":
                case "GoButton":
                case "CancelButton":
                case "ContinueButton":
                    category = "Protect the Document";
                    break;

                // Unlisted or differently cased names fall back to "Unknown", the same fallback
                // text that GetCategory uses.
                default:
                    category = "Unknown";
                    break;
            }

            return category;
        }

        #endregion Helpers
    }
}

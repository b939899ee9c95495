/*
 * Defines a report row and a list of rows; each row pairs a name and feature category with a
 * severity and a devices count.
 */
using System.Collections.Generic;
using System.Drawing;
using Common;

namespace LocksmithBusinessLogic.ReportMgmt.PolicyItemsAssessedReport.ObjectDataSource
{
    public class PolicyItemsAssessedReportSource : List<PolicyItemsAssessedReportSourceProperties> {}

    public class PolicyItemsAssessedReportSourceProperties
    {
        public string Name { get; internal set; }
        public string FeatureCategory { get; internal set; }
        /// <summary>
        /// The severity is held as an image; SeverityOrder is the separate integer kept with it.
        /// </summary>
        public Bitmap Severity { get; internal set; }
        public int SeverityOrder { get; internal set; }
        public int DevicesCount { get; internal set; }
    }
}

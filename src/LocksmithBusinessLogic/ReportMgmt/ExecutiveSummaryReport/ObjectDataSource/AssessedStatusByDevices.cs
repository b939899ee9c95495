/*
 * Provides a list type whose parameterless constructor fills it with five fixed outcome rows, so
 * it can be bound without any input. Each row carries an outcome label, a literal count and a
 * display order. The counts are constants and are not computed from any assessment.
 */
using System.Collections.Generic;

namespace LocksmithBusinessLogic.ReportMgmt.ExecutiveSummaryReport.ObjectDataSource
{
    public class AssessedStatusByDevices : List<AssessedStatus>
    {
        public AssessedStatusByDevices()
        {
            // StatusOrder runs from 1 to 5 in the order the rows are added, which gives a sort key
            // independent of the Status text. Passed sorts first.
            AssessedStatus assessedStatus = new AssessedStatus() { Status = "Passed", ItemCount = 5, StatusOrder = 1 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatus() { Status = "High Risk Failure" , ItemCount = 0, StatusOrder = 2 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatus() { Status = "Medium Risk Failure", ItemCount = 24, StatusOrder = 3 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatus() { Status = "Low Risk Failure", ItemCount = 0, StatusOrder = 4 };
            this.Add(assessedStatus);

            // The fifth row, Not Assessed, appears only in this list; the policy item list stops
            // after the four pass and failure rows.
            assessedStatus = new AssessedStatus() { Status = "Not Assessed", ItemCount = 30, StatusOrder = 5 };
            this.Add(assessedStatus);
        }
    }

    /// <summary>
    /// A plain bindable row in which Status starts as an empty string rather than null.
    /// </summary>
    public class AssessedStatus
    {
        private string status = string.Empty;
        public string Status { get { return status; } set { status = value; } }

        private int itemCount;
        public int ItemCount { get { return itemCount; } set { itemCount = value; } }

        private int statusOrder;
        public int StatusOrder { get { return statusOrder; } set { statusOrder = value; } }

    }
}

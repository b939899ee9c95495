/*
 * Provides a list type holding four fixed outcome rows (Passed, High, Medium and Low Risk
 * Failure), each with a literal count and a display order from 1 to 4. The list fills itself in
 * its parameterless constructor. The counts 5, 0, 24 and 0 match the device list's first four
 * rows, but Not Assessed is absent and a separate row type is used.
 */
using System.Collections.Generic;

namespace LocksmithBusinessLogic.ReportMgmt.ExecutiveSummaryReport.ObjectDataSource
{
    public class AssessedStatusByPolicyItems : List<AssessedStatusByPolicyItem>
    {
        public AssessedStatusByPolicyItems()
        {
            // The four counts total 29, from 5 + 0 + 24 + 0.
            AssessedStatusByPolicyItem assessedStatus = new AssessedStatusByPolicyItem() { Status = "Passed", ItemCount = 5, StatusOrder = 1 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusByPolicyItem() { Status = "High Risk Failure", ItemCount = 0, StatusOrder = 2 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusByPolicyItem() { Status = "Medium Risk Failure", ItemCount = 24, StatusOrder = 3 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusByPolicyItem() { Status = "Low Risk Failure", ItemCount = 0, StatusOrder = 4 };
            this.Add(assessedStatus);
        }
    }

    /// <summary>
    /// Has the same three members as AssessedStatus but is a distinct class, so rows of the two
    /// lists are not interchangeable.
    /// </summary>
    public class AssessedStatusByPolicyItem
    {
        private string status = string.Empty;
        public string Status { get { return status; } set { status = value; } }

        private int itemCount;
        public int ItemCount { get { return itemCount; } set { itemCount = value; } }

        private int statusOrder;
        public int StatusOrder { get { return statusOrder; } set { statusOrder = value; } }

    }
}

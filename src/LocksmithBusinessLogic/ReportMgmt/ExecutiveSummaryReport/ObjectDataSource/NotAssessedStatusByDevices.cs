/*
 * Supplies a list of not-assessed status rows that is pre-filled on construction with three fixed
 * entries: Good with a count of 0, Error with 23 and Not Verified with 7, in order 1 to 3.
 * NotAssessedStatus is a simple holder for one row's label, count and order.
 */
using System;
using System.Collections.Generic;

namespace LocksmithBusinessLogic.ReportMgmt.ExecutiveSummaryReport.ObjectDataSource
{
    /// <summary>
    /// Not Assessed Status By DevicesObject Data Source
    /// </summary>
    public class NotAssessedStatusByDevices : List<NotAssessedStatus>
    {
        /// <summary>
        /// Every new instance gets the same three hard-coded rows, adding up to 30 items, and any
        /// later Add appends after them.
        /// </summary>
        public NotAssessedStatusByDevices()
        {
            NotAssessedStatus item = new NotAssessedStatus
            {
                Status = "Good",
                ItemCount = 0,
                StatusOrder = 1
            };
            Add(item);

            // Reassigning item to a new object leaves the row already added unchanged.
            item = new NotAssessedStatus
            {
                Status = "Error",
                ItemCount = 23,
                StatusOrder = 2
            };
            Add(item);

            item = new NotAssessedStatus
            {
                Status = "Not Verified",
                ItemCount = 7,
                StatusOrder = 3
            };
            Add(item);
        }
    }

    /// <summary>
    /// Not Assessed Status Object Data Source
    /// </summary>
    public class NotAssessedStatus
    {
        /// <summary>
        /// The field starts as an empty string, so an unset Status reads as "" and not null.
        /// </summary>
        string status = string.Empty;
        int itemCount;
        int statusOrder;

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public int ItemCount
        {
            get { return itemCount; }
            set { itemCount = value; }
        }

        /// <summary>
        /// StatusOrder is stored separately from the row's list position, even though the seeded
        /// values happen to match it.
        /// </summary>
        public int StatusOrder
        {
            get { return statusOrder; }
            set { statusOrder = value; }
        }
    }
}

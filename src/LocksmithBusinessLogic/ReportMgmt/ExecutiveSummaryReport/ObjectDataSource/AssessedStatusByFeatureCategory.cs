/*
 * Builds a fixed grid of sixteen rows, one for each of four categories combined with four
 * outcomes, and each row carries a literal count and two sort keys. The list fills itself in its
 * parameterless constructor. CategoryOrder groups the rows, and StatusOrder orders the outcomes
 * inside a group using the same 1 to 4 values given to these outcome names in the other status
 * lists. None of the counts are computed from assessments.
 */
using System.Collections.Generic;

namespace LocksmithBusinessLogic.ReportMgmt.ExecutiveSummaryReport.ObjectDataSource
{
    /// <summary>
    /// Declared without an access modifier, so the list type is internal, while its row type below
    /// is public. Code outside the assembly can use the rows but cannot create this list.
    /// </summary>
    class AssessedStatusByFeatureCategory : List<AssessedStatusFeatureCategory>
    {
        public AssessedStatusByFeatureCategory()
        {
            // Authentication block with CategoryOrder 1, in which all four counts are zero.
            AssessedStatusFeatureCategory assessedStatus = new AssessedStatusFeatureCategory() { Category = "Authentication", Status = "Passed", Count = 0, CategoryOrder = 1, StatusOrder = 1 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Authentication", Status = "High Risk Failure", Count = 0, CategoryOrder = 1, StatusOrder = 2 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Authentication", Status = "Medium Risk Failure", Count = 0, CategoryOrder = 1, StatusOrder = 3 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Authentication", Status = "Low Risk Failure", Count = 0, CategoryOrder = 1, StatusOrder = 4 };
            this.Add(assessedStatus);


            // Protect the Device block with CategoryOrder 2. It has 45 passed and 13 medium risk,
            // so the category totals 58.
            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Device", Status = "Passed", Count = 45, CategoryOrder = 2, StatusOrder = 1 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Device", Status = "High Risk Failure", Count = 0, CategoryOrder = 2, StatusOrder = 2 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Device", Status = "Medium Risk Failure", Count = 13, CategoryOrder = 2, StatusOrder = 3 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Device", Status = "Low Risk Failure", Count = 0, CategoryOrder = 2, StatusOrder = 4 };
            this.Add(assessedStatus);


            // Protect the Document block with CategoryOrder 3. Only its Passed row is non-zero, at
            // 116.
            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Document", Status = "Passed", Count = 116, CategoryOrder = 3, StatusOrder = 1 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Document", Status = "High Risk Failure", Count = 0, CategoryOrder = 3, StatusOrder = 2 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Document", Status = "Medium Risk Failure", Count = 0, CategoryOrder = 3, StatusOrder = 3 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Document", Status = "Low Risk Failure", Count = 0, CategoryOrder = 3, StatusOrder = 4 };
            this.Add(assessedStatus);


            // Protect the Network block with CategoryOrder 4. It has 50 passed plus 37 medium
            // risk, so the category totals 87.
            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Network", Status = "Passed", Count = 50, CategoryOrder = 4, StatusOrder = 1 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Network", Status = "High Risk Failure", Count = 0, CategoryOrder = 4, StatusOrder = 2 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Network", Status = "Medium Risk Failure", Count = 37, CategoryOrder = 4, StatusOrder = 3 };
            this.Add(assessedStatus);

            assessedStatus = new AssessedStatusFeatureCategory() { Category = "Protect the Network", Status = "Low Risk Failure", Count = 0, CategoryOrder = 4, StatusOrder = 4 };
            this.Add(assessedStatus);
        }
    }


    /// <summary>
    /// One cell of the category-by-outcome grid. Its string fields start as empty strings and its
    /// int fields start at zero.
    /// </summary>
    public class AssessedStatusFeatureCategory
    {
        private string category = string.Empty;
        public string Category { get { return category; } set { category = value; } }

        private int count;
        public int Count { get { return count; } set { count = value; } }

        private string status = string.Empty;
        public string Status { get { return status; } set { status = value; } }

        /// <summary>
        /// Sort key for the category group, from 1 to 4 in this list. Rows that share a Category
        /// also share this value.
        /// </summary>
        private int categoryOrder;
        public int CategoryOrder { get { return categoryOrder; } set { categoryOrder = value; } }

        /// <summary>
        /// Sort key for the outcome within a category, from 1 for Passed through 4 for Low Risk
        /// Failure.
        /// </summary>
        private int statusOrder;
        public int StatusOrder { get { return statusOrder; } set { statusOrder = value; } }

    }
        }

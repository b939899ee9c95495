/*
 * Keeps a scheduled report task's settings as a ScheduledReportsTable row, built either empty or
 * from a ScheduledReportsVO. The e-mail addresses are a list in memory, and a private property
 * stores them as one comma-joined column and splits that column back into a list when the row is
 * read.
 */
using System;
using System.Collections.Generic;
using BusinessObjects;
using Common;

namespace DataObjects
{
    /// <summary>
    /// The settings of a scheduled report task: which reports, for which group, as PDF or CSV,
    /// written where and mailed to whom.
    /// </summary>
    [DBTable("ScheduledReportsTable")]
    public class ScheduledReports : BaseDataObjects
    {
        /// <summary>
        /// The addresses are joined with this character when stored and split on it when read back.
        /// </summary>
        private const char EMAIL_SEPARATOR = ',';

        public ScheduledReports()
        {
            this.EmailAddresses = new List<string>();
            this.FileLocation = string.Empty;
            this.ScheduledBy = string.Empty;
            // This is the default for a new object. The value-object constructor overwrites it
            // with the VO's CreatedDate.
            this.CreatedDate = DateTime.Now;
        }

        public ScheduledReports(ScheduledReportsVO vo)
            : this()
        {
            // vo is used without a null check, so the caller must pass one.
            this.Name = vo.Name;
            this.GroupID = vo.GroupID;
            this.IsPDF = vo.IsPDF;
            this.IsCSV = vo.IsCSV;
            // The list is copied, so later changes to the VO's list do not reach this object. A
            // null list becomes an empty one.
            this.EmailAddresses = vo.EmailAddresses != null ? new List<string>(vo.EmailAddresses) : new List<string>();
            // Null strings become empty, so the string fields stay non-null as in the default
            // constructor.
            this.FileLocation = vo.FileLocation ?? string.Empty;
            this.OverWriteFileName = vo.OverWriteFileName;
            this.CreatedDate = vo.CreatedDate;
            this.ScheduledBy = vo.ScheduledBy ?? string.Empty;
            this.ExecutiveSummary = vo.ExecutiveSummary;
            this.DevicesAssessed = vo.DevicesAssessed;
            this.DevicesNotAssessed = vo.DevicesNotAssessed;
            this.PolicyItemsAssessed = vo.PolicyItemsAssessed;
            this.Recommendation = vo.Recommendation;
            this.Remediation = vo.Remediation;
        }

        /// <summary>
        /// The schedule's name (its task's name); the report files go in a folder of this name.
        /// </summary>
        [DBColumn("Name")]
        public string Name { get; set; }

        [DBColumn("GroupID")]
        public Guid GroupID { get; set; }

        [DBColumn("IsPDF")]
        public bool IsPDF { get; set; }

        [DBColumn("IsCSV")]
        public bool IsCSV { get; set; }

        public List<string> EmailAddresses { get; set; }

        [DBColumn("EmailAddresses")]
        private string EmailAddressesColumn
        {
            // Example: ["a@x", "b@y"] is stored as "a@x,b@y". An empty list is stored as "".
            get { return string.Join(EMAIL_SEPARATOR.ToString(), this.EmailAddresses); }
            // Null or "" gives an empty list. RemoveEmptyEntries drops empty pieces, so
            // "a@x,,b@y," reads back as two addresses. The whole list object is replaced.
            set { this.EmailAddresses = new List<string>((value ?? string.Empty).Split(new[] { EMAIL_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries)); }
        }

        [DBColumn("FileLocation")]
        public string FileLocation { get; set; }

        [DBColumn("OverWriteFileName")]
        public bool OverWriteFileName { get; set; }

        [DBColumn("CreatedDate")]
        public DateTime CreatedDate { get; set; }

        [DBColumn("ScheduledBy")]
        public string ScheduledBy { get; set; }

        [DBColumn("ExecutiveSummary")]
        public bool ExecutiveSummary { get; set; }

        [DBColumn("DevicesAssessed")]
        public bool DevicesAssessed { get; set; }

        [DBColumn("DevicesNotAssessed")]
        public bool DevicesNotAssessed { get; set; }

        [DBColumn("PolicyItemsAssessed")]
        public bool PolicyItemsAssessed { get; set; }

        [DBColumn("Recommendation")]
        public bool Recommendation { get; set; }

        [DBColumn("Remediation")]
        public bool Remediation { get; set; }
    }
}

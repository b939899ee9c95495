/*
 * Carries one scheduled report's settings as a WCF data contract with no logic of its own. Every
 * property is a DataMember and nothing is set on construction, so EmailAddresses is null and the
 * dates are DateTime.MinValue until a caller fills them in. ScheduledTaskVO holds one of these for
 * report tasks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// A scheduled report: the group, the formats and sections, where the file goes, who gets it
    /// by e-mail, the schedule and the last run.
    /// </summary>
    [DataContract]
    public class ScheduledReportsVO
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid GroupID { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public bool IsPDF { get; set; }

        [DataMember]
        public bool IsCSV { get; set; }

        /// <summary>
        /// Null on a new instance, so a caller that adds addresses must create the list first.
        /// </summary>
        [DataMember]
        public List<string> EmailAddresses { get; set; }

        [DataMember]
        public string FileLocation { get; set; }

        [DataMember]
        public bool OverWriteFileName { get; set; }

        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public string ScheduledBy { get; set; }

        [DataMember]
        public RepeatCycle RepeatCycle { get; set; }

        [DataMember]
        public DateTime StartDateTime { get; set; }

        [DataMember]
        public bool ExecutiveSummary { get; set; }

        [DataMember]
        public bool DevicesAssessed { get; set; }

        [DataMember]
        public bool DevicesNotAssessed { get; set; }

        [DataMember]
        public bool PolicyItemsAssessed { get; set; }

        [DataMember]
        public bool Recommendation { get; set; }

        [DataMember]
        public bool Remediation { get; set; }

        /// <summary>
        /// ScheduledTaskVO starts its own LastRunDate at DateTime.MaxValue to mean "never run", but
        /// this one stays DateTime.MinValue until it is set.
        /// </summary>
        [DataMember]
        public DateTime LastRunDate { get; set; }

        [DataMember]
        public string LastRunStatus { get; set; }
    }
}

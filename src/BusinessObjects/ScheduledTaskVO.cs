using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// A task as created, saved and rerun: the listed fields plus its parent, the devices still
    /// to process, the recommendations to remediate and the discovery or report settings.
    /// A new one holds an empty device filter (with an empty policy reference) and schedule,
    /// and the last run date DateTime.MaxValue that means "never run";
    /// DiscoveryVO and ScheduledReportsVO stay null unless the task is of that kind.
    /// </summary>
    [DataContract]
    public class ScheduledTaskVO : TaskBaseVO
    {
        public ScheduledTaskVO()
        {
            LastRunDate = DateTime.MaxValue;
            QueryFilterDeviceVO = new QueryFilterDeviceVO();
            ScheduleVO = new ScheduleVO();
            DevicesRemaining = new Dictionary<string, Guid>();
            RecommendationIDs = new List<Guid>();
        }

        [DataMember]
        public Guid ParentID { get; set; }

        [DataMember]
        public bool BlockingFlag { get; set; }

        [DataMember]
        public bool SendEmail { get; set; }

        /// <summary>
        /// Devices not yet processed: IP address to device ID.
        /// </summary>
        [DataMember]
        public Dictionary<string, Guid> DevicesRemaining { get; set; }

        [DataMember]
        public List<Guid> RecommendationIDs { get; set; }

        [DataMember]
        public DiscoveryVO DiscoveryVO { get; set; }

        [DataMember]
        public ScheduledReportsVO ScheduledReportsVO { get; set; }

        /// <summary>
        /// Makes the task due now, the way the scheduler requeues a task: pending, next run now.
        /// </summary>
        public void SetToRunNow()
        {
            Status = TaskStatus.Pending;
            NextRunDate = DateTime.Now;
        }
    }
}

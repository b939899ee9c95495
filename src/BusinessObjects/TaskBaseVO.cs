/*
 * Carries the fields of a task as shown in lists, as a data contract base class with no logic.
 * ScheduledTaskVO derives from it, and its constructor gives LastRunDate, ScheduleVO and
 * QueryFilterDeviceVO non-default values. A TaskBaseVO made directly keeps DateTime.MinValue and
 * null for them.
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// A task as listed: identity, job, schedule, devices and policy, and its run state.
    /// </summary>
    [DataContract]
    public class TaskBaseVO
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ParentName { get; set; }

        /// <summary>
        /// State is the shared Common.State; the run state is Status, which
        /// ScheduledTaskVO.SetToRunNow sets to Pending.
        /// </summary>
        [DataMember]
        public State State { get; set; }

        [DataMember]
        public TaskStatus Status { get; set; }

        [DataMember]
        public string StatusMessage { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public TaskJob TaskJob { get; set; }

        [DataMember]
        public TaskType TaskType { get; set; }

        [DataMember]
        public TaskProcessingStep TaskProcessingStep { get; set; }

        [DataMember]
        public DateTime LastRunDate { get; set; }

        [DataMember]
        public DateTime NextRunDate { get; set; }

        [DataMember]
        public int RunCount { get; set; }

        [DataMember]
        public int RunningTasksCount { get; set; }

        [DataMember]
        public ScheduleVO ScheduleVO { get; set; }

        [DataMember]
        public QueryFilterDeviceVO QueryFilterDeviceVO { get; set; }
    }
}

using System;
using System.Runtime.Serialization;
using Common;

namespace BusinessObjects
{
    /// <summary>
    /// When a task runs: its start time and repeat cycle.
    /// </summary>
    [DataContract]
    public class ScheduleVO
    {
        [DataMember]
        public State State { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public RepeatCycle RepeatCycle { get; set; }
    }
}

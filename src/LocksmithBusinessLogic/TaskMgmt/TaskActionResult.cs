using Common;
using System;
using System.Threading.Tasks;

namespace LocksmithBusinessLogic.TaskMgmt
{
    /// <summary>
    /// Task Action Result class
    /// </summary>
    public class TaskActionResult
    {
        /// <summary>
        /// Gets or sets the status of task
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Status Status { get; internal set; }
    
        /// <summary>
        /// Gets or sets the reason of Status for TaskCommand.RerunTask
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public JobRerunFailureReason Reason { get; internal set; }
    }
}

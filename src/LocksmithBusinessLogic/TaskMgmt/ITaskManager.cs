/*
 * Contract for listing, reading, creating, updating, deleting, rerunning and renaming scheduled
 * tasks.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BusinessObjects;
using Common;

namespace LocksmithBusinessLogic.TaskMgmt
{
    public interface ITaskManager
    {
        List<TaskBaseVO> Get();
        /// <summary>
        /// Fetching one task needs both its Guid and its TaskJob type.
        /// </summary>
        ScheduledTaskVO Get( Guid taskId, TaskJob Type );
        ScheduledTaskVO Create( ScheduledTaskVO scheduledTaskVO, String userName, String clientId );
        void Update(Guid taskId, ScheduledTaskVO scheduledTaskVO, String userName, String clientId);
        void Delete(List<Guid> ids);
        /// <summary>
        /// Rerun reports its outcome as a TaskActionResult rather than void.
        /// </summary>
        TaskActionResult Rerun(Guid taskId);
        void Rename(Guid taskId, string name);
    }
}

/*
 * Takes a scheduled task, turns it into a background task, and either runs it at once or queues it
 * on the thread pool. Only the remove-old-policy-data job is accepted, and any other job is logged
 * and rejected. Before any work starts, the task is marked running with the message "Waiting", and
 * that status is sent back through a new ScheduleTaskManager. Every other override throws
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using BusinessObjects;
using DataObjects;
using Common;

namespace TaskManager
{
    public class BackgroundTaskManager : ScheduleTaskManager
    {
        public BackgroundTaskManager()
        {
        }

        public override void DoWork()
        {
            throw new NotImplementedException("Background Task Manager - DoWork is not implemented");
        }

        
        public bool ProcessTask(ScheduledTask task)
        {
            // The manager's own status is set to running before the job is checked, so it stays
            // running even when the method returns false.
            Status = TaskStatus.RUNNING;
            LocksmithLog.ServiceLogger.Debug("BackgroundTaskManager.ProcessTask: " + task.Name);
            ScheduleTaskManager stMgr = new ScheduleTaskManager();
            if (task.TaskJob == TaskJob.REMOVE_OLD_POLICY_DATA)
            {
                BackgroundTask bgTask = new BackgroundTask();
                bgTask.CopyFromScheduledTask(task, true);

                if (bgTask.Name.Equals(string.Empty))
                {
                    switch(bgTask.TaskJob)
                    {
                        case TaskJob.REMOVE_OLD_POLICY_DATA:
                            // An unnamed task is given a timestamped name in the format
                            // month/day/two-digit year and 12-hour time with AM/PM.
                            bgTask.Name = string.Format(LocksmithBusinessLogic.Properties.Resources.RemoveOldPolicyData, DateTime.Now.ToString("M/d/yy hh:mm tt"));
                            break;
                    }
                }

                bgTask.State = State.TASK_IN_PROCESS;
                // Reusing the scheduled task's ID lets the status update below target the original
                // scheduled entry.
                bgTask.ID = task.ID;
                bgTask.Status = TaskStatus.RUNNING;
                bgTask.StatusMessage = "Waiting";
                stMgr.UpdateTaskStatusToScheduledTaskMgr(TaskStatus.RUNNING, "Waiting", bgTask.ID);

                // A blocking task runs on the caller's thread, so the method returns only after
                // DoWork finishes. A queued task returns at once, so true means the task was
                // accepted, not that it completed.
                if (bgTask.IsTaskBlocking())
                {
                    bgTask.DoWork();
                }
                else
                {
                    ThreadPoolMgr.AddTaskToWaitQueue(bgTask);
                }
            }
            else
            {
                string msg = "BackgroundTaskManager.ProcessTask() ERROR - invalid job: " + task.TaskJob.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                return false;
            }
            return true;
        }

        public override List<TaskInfoVO> GetRunningTasks()
        {
            throw new NotImplementedException("BackgroundTaskManager - Get Running Tasks is not implemented");
        }

        public override void DeleteTask(Guid guid)
        {
            throw new NotImplementedException("BackgroundTaskManager - Delete Task is not implemented");
        }
    }
}

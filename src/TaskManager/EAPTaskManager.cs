/*
 * Turns a due ScheduledTask into a runnable TaskBase and then either runs it at once or queues it,
 * depending on whether the task reports itself as blocking. EAPScheduledTask.ProcessTask creates a
 * fresh EAPTaskManager on each call and passes itself in here. ProcessTask copies the scheduled
 * task, generates a name when the copy has none, and gives the copy the scheduled task's ID.
 * Before dispatch, it writes a Waiting status back to the scheduled-task record through a separate
 * ScheduleTaskManager. Jobs outside the accepted list are logged as errors and reported with
 * false.
 */
using System;
using System.Collections.Generic;
using Common;
using System.ServiceModel;

using System.Security.Cryptography.X509Certificates;
using BusinessObjects;
using DataObjects;
using Properties = LocksmithBusinessLogic.Properties;

namespace TaskManager
{
    public class EAPTaskManager : ScheduleTaskManager
    {
        #region ScheduledTask

        public EAPTaskManager()
            :base()
        {
        }

        #endregion //ScheduledTask

        #region Overridden Methods
        
        /// <summary>
        /// EAPTaskManager.DoWork is not implemented
        /// </summary>       
        public override void DoWork()
        {
            throw new NotImplementedException("EAP Task Manager - DoWork is not implemented");
        }

        /// <summary>
        /// Copies the schedule task information to EAPTask information 
        /// then processes the EAP Task by job type.  EAP Tasks are assessment
        /// remediation, discovery, and assess and remediate jobs.
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public bool ProcessTask(ScheduledTask task)
        {
            // Marks this manager instance as waiting. The copied task gets its own Waiting status
            // a few steps later.
            Status = TaskStatus.TASK_WAITING;

            LocksmithLog.ServiceLogger.Debug("EAPTaskManager - ProcessTask: " + task.Name);

            // Used only to write the Waiting status back onto the stored scheduled task, found by
            // task.ID.
            ScheduleTaskManager spMgr = new ScheduleTaskManager();

            switch (task.TaskJob)
            {
                // Every job type listed here takes the same path. Any job not listed goes to the
                // default branch and is rejected.
                case TaskJob.JOB_SCHEDULED_REMEDIATION:
                case TaskJob.JOB_SCHEDULED_ASSESSMENT:
                case TaskJob.JOB_SCHEDULED_ASSESSMENT_REMEDIATE:
                case TaskJob.JOB_ASSESSMENT_REMEDIATE:
                case TaskJob.JOB_REMEDIATE:
                case TaskJob.JOB_DISCOVERY:
                case TaskJob.JOB_SCHEDULED_DISCOVERY:                
                case TaskJob.JOB_SMART_DISCOVERY:
                case TaskJob.JOB_ASSESS_USER:
                case TaskJob.JOB_REMEDIATE_USER:
                case TaskJob.JOB_ASSESS_REMEDIATE_USER:
                case TaskJob.JOB_DEVICE_CERTIFICATE: 
                case TaskJob.JOB_GET_DEVICE_CERTIFICATE:
                case TaskJob.JOB_DELETE_DEVICE_CERTIFICATE:
                case TaskJob.JOB_SUBMIT_DEVICE_CERTIFICATE_REQUEST:
                case TaskJob.JOB_SCHEDULED_REPORT_EXECUTION:
                case TaskJob.ManualVerification:
                case TaskJob.ManualRetry:

                    //Create task and add it to ThreadPoolManager
                    TaskBase eapTask = new TaskBase();

                    //Copy information from ScheduledTask to the task
                    eapTask.CopyFromScheduledTask(task, true);

                    //Check for Empty name, generate new name.
                    if (eapTask.Name.Equals(string.Empty))
                    {
                        // A generated name comes from a resource format string plus the current
                        // local time in M/d/yy hh:mm tt form, a 12-hour clock with an AM/PM
                        // marker. ManualVerification and ManualRetry have no case here, so for
                        // them an empty name stays empty.
                        switch (task.TaskJob)
                        {
                            case TaskJob.JOB_SCHEDULED_ASSESSMENT:
                            case TaskJob.JOB_ASSESS_USER:
                                eapTask.Name = string.Format(Properties.Resources.SystemGeneratedAssessmentTaskName, DateTime.Now.ToString("M/d/yy hh:mm tt"));
                                break;
                            case TaskJob.JOB_SCHEDULED_ASSESSMENT_REMEDIATE:
                            case TaskJob.JOB_ASSESSMENT_REMEDIATE:
                            case TaskJob.JOB_ASSESS_REMEDIATE_USER:
                                eapTask.Name = string.Format(Properties.Resources.SystemGeneratedAssessmentAndRemediateTaskName, DateTime.Now.ToString("M/d/yy hh:mm tt"));
                                break;
                            case TaskJob.JOB_SCHEDULED_REMEDIATION:
                            case TaskJob.JOB_REMEDIATE:
                            case TaskJob.JOB_REMEDIATE_USER:
                                eapTask.Name = string.Format(Properties.Resources.SystemGeneratedRemediationTaskName, DateTime.Now.ToString("M/d/yy hh:mm tt"));
                                break;
                            case TaskJob.JOB_DISCOVERY:
                            case TaskJob.JOB_SMART_DISCOVERY:
                            case TaskJob.JOB_SCHEDULED_DISCOVERY:
                                eapTask.Name = string.Format(Properties.Resources.SystemGeneratedDiscoveryTaskName, DateTime.Now.ToString("M/d/yy hh:mm tt"));
                                break;
                            case TaskJob.JOB_DEVICE_CERTIFICATE:
                            case TaskJob.JOB_GET_DEVICE_CERTIFICATE:
                                eapTask.Name = string.Format(Properties.Resources.SystemGeneratedCertificateTaskName, DateTime.Now.ToString("M/d/yy hh:mm tt"));
                                break;
                            case TaskJob.JOB_SUBMIT_DEVICE_CERTIFICATE_REQUEST:
                            case TaskJob.JOB_DELETE_DEVICE_CERTIFICATE:
                                eapTask.Name = string.Format(Properties.Resources.SystemGeneratedDeviceCsrTaskName, DateTime.Now.ToString("M/d/yy hh:mm tt"));
                                break;
                            case TaskJob.JOB_SCHEDULED_REPORT_EXECUTION:                            
                                // The format string has no placeholder, so the time argument has
                                // no effect and the name is exactly ScheduledReports.
                                eapTask.Name = string.Format("ScheduledReports", DateTime.Now.ToString("M/d/yy hh:mm tt"));

                                break;
                            default:
                                break;
                        }
                    }

                    // The copy is reset to New and Waiting, whatever state and status
                    // CopyFromScheduledTask brought over.
                    eapTask.State = State.New;
                    //Make sure task ID matches the task we will add to ThreadPoolManager
                    eapTask.ID = task.ID;
                    eapTask.Status = TaskStatus.TASK_WAITING;
                    eapTask.StatusMessage = "Waiting";
                    //Update the status in the ScheduledTask so Web UI will see this change
                    spMgr.UpdateTaskStatusToScheduledTaskMgr(TaskStatus.TASK_WAITING, "Waiting", task.ID);

                    // A blocking task is built into a Task by TaskFactory and run through
                    // ExecuteTask before ProcessTask returns. Any other task is only placed on the
                    // ThreadPoolMgr wait queue, so in that case a true result means queued, not
                    // finished.
                    if (eapTask.IsTaskBlocking())
                    {    	
                    	Task OTMTask = TaskFactory.CreateTask(eapTask);
                    	OTMTask.ExecuteTask();
                    }
                    else
                    {  	
                    	//Add task in the queue
                    	ThreadPoolMgr.AddTaskToWaitQueue(eapTask);
                    }
                   
                    break;
                // For an unknown job nothing is copied or queued and no status is written back.
                // The false result is how the caller learns of the rejection.
                default:
                    string msgErr = "EAPTaskManager - ProcessTask() ERROR - invalid job: " + task.TaskJob.ToString();
                    LocksmithLog.ServiceLogger.Error(msgErr);
                    return false;
            }

            // Reached only by the accepted jobs, after the task has been executed or queued.
            return true;
        }

        /// <summary>
        /// EAPTaskManager.GetRunningTasks - not implemented.
        /// </summary>
        /// <returns></returns>
        public override List<TaskInfoVO> GetRunningTasks()
        {
            throw new NotImplementedException("EAP Task Manager - Get Running Tasks is not implemented");
        }

        /// <summary>
        /// EAPTaskManager.DeleteTask - not implemented. 
        /// </summary>
        public override void DeleteTask(Guid guid)
        {
            throw new NotImplementedException("EAP Task Manager - Delete Task is not implemented");
        }
        #endregion //Overridden Methods
    
    }
}

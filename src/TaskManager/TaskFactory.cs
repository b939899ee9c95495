/*
 * Maps a TaskBase to the task object that runs it, choosing the class from the TaskJob value.
 * Several job kinds share one class: the learn, assess, check and policy-run jobs use
 * AssessmentTask, and the apply jobs use RemediationTask. Each new object is built from the same
 * TaskBase. Any job kind not listed is logged and rejected with an ArgumentException, so a new
 * TaskJob value needs a case here before it can run.
 */
using System;

using Common;
using static Common.LocksmithLog;
using DataObjects;

using LocksmithBusinessLogic.TaskMgmt;
using AssessmentRemediation;

namespace TaskManager
{
    /// <summary>
    /// The factory for creating task.
    /// </summary>
    class TaskFactory
    {
        /// <summary>
        /// Creates the task.
        /// </summary>
        /// <param name="taskBase">The task base.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException"></exception>
        public static Task CreateTask(TaskBase taskBase)
        {
            // A null taskBase fails here with a NullReferenceException before any case is matched.
            switch (taskBase.TaskJob)
            {
                case TaskJob.LearnDevice:
                case TaskJob.Learn:
                case TaskJob.Assess:
                case TaskJob.Check:
                case TaskJob.RunPolicy:
                    return new AssessmentTask(taskBase);

                case TaskJob.DeviceCsr:
                case TaskJob.ManualCsr:
                    return new DeviceCsrTask(taskBase);

                case TaskJob.PublishCertificateImmediately:
                case TaskJob.PublishCertificateAtNextSpecified:
                    return new CertificateTask(taskBase);

                case TaskJob.ApplyImmediately:
                case TaskJob.ApplyAtNextSpecified:
                // RunPolicyAndTakeEffect goes to RemediationTask while plain RunPolicy goes to
                // AssessmentTask above, so moving a job kind between groups changes which class
                // runs it.
                case TaskJob.RunPolicyAndTakeEffect:
                    return new RemediationTask(taskBase);

                case TaskJob.Discovery:
                    return new LocksmithBusinessLogic.DiscoveryTask(taskBase);

                case TaskJob.ManualVerification:
                case TaskJob.ManualRetry:
                    return new AssessmentRemediation.VerificationTask(taskBase);

                case TaskJob.ScheduledReports: return new LocksmithBusinessLogic.ScheduledReportsTask(taskBase);

                // The message names the unmatched TaskJob value and is both logged and used as the
                // exception text.
                default:
                    string strTaskType = "CreateTask - Invalid task type: " + taskBase.TaskJob.ToString();
                    ServiceLogger.Error(strTaskType);
                    throw new ArgumentException(strTaskType);
            }
        }
    }
}

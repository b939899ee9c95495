/*
 * Manages scheduled tasks by calling the BizLogicMgr.Instance singleton to list, fetch, create,
 * update, delete, rerun and rename them. Incoming task objects are first checked by the private
 * validators: shape checks, an SMTP check, and policy and group lookups that fill in the display
 * names. The task is then saved through BizLogicMgr, and a success entry is written to the audit
 * log. Dashboard query tasks skip most validation on create and update, and so do unassigned
 * certificate tasks on update. Listing reads a DataSet and turns each usable row into a
 * TaskBaseVO.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using Common;
using Common.AuditLogging;
using DataObjects;
using Microsoft.Practices.Unity.Utility;
using BusinessObjects;
using LocksmithCore;
using static Common.LocksmithLog;

namespace LocksmithBusinessLogic.TaskMgmt
{
    public class TaskManager : ITaskManager
    {
        /// <summary>
        /// Enforced only by Rename, and only for tasks that are not DashboardQuery jobs. For
        /// example, an 81-character name for any other job type is rejected.
        /// </summary>
        private const int MaxTaskNameLength = 80;

        /// <summary>
        /// Builds an empty filter, so the list query is not narrowed by any field. An empty or
        /// unreadable result, or any exception raised while converting it, is logged and swallowed,
        /// so callers get an empty list rather than an error.
        /// </summary>
        public List<TaskBaseVO> Get()
        {
            List<TaskBaseVO> taskVOLists = new List<TaskBaseVO>();
            QueryFilterTaskVO queryFilterTaskVO = new QueryFilterTaskVO();
            // The query runs outside the try block, so an exception thrown by GetDataSet itself
            // reaches the caller instead of being turned into an empty list.
            DataSet ds = BizLogicMgr.Instance.GetDataSet(new QueryFilterTask(queryFilterTaskVO), TaskQueryType.List);
            try
            {
                // A DataSet with no tables makes Tables[0] throw here; the catch below then logs
                // it and the method returns the empty list.
                if (ds == null || ds.Tables[0].Rows == null || ds.Tables[0].Rows.Count <= 0)
                {
                    ServiceLogger.Error("TaskMgmt.TaskManager - unable to read table/ when table is empty. Returning empty lists.");
                }
                else
                {
                    taskVOLists = TaskManager.RetrieveTaskListFromDataSet(ds);
                    return taskVOLists;
                }
            }
            catch (Exception ex)
            {
                ServiceLogger.Error("TaskMgmt.TaskManager  - Error retrieving task. Error -" + ex.Message);
            }
            return taskVOLists;
        }

        /// <summary>
        /// Loads the stored task and requires its job type to match the caller's. It then runs the
        /// list query filtered by the task's name to copy in the group and policy names. A task
        /// that is not found is logged and yields null, while every other failure is logged and
        /// rethrown.
        /// </summary>
        public ScheduledTaskVO Get(Guid taskId, TaskJob Type)
        {
            if (taskId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty task id.");
            }

            ScheduledTaskVO scheduledTaskVO = null;
            try
            {
                scheduledTaskVO = BizLogicMgr.Instance.GetTaskVO(taskId, true);

                // This ArgumentException is caught by the general catch below, so it is logged and
                // rethrown rather than turning into a null result.
                if (scheduledTaskVO.TaskJob != Type) { throw new ArgumentException("Job id is invalid."); }

                QueryFilterTask queryFilterTask = new QueryFilterTask();
                queryFilterTask.TaskName = scheduledTaskVO.Name;
                DataSet ds = BizLogicMgr.Instance.GetDataSet(queryFilterTask, TaskQueryType.List);

                // Names are copied only when exactly one row matches the task name; with zero or
                // several matching rows the loaded values are left as they are.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 1)
                {
                    scheduledTaskVO.QueryFilterDeviceVO.GroupName = ds.Tables[0].Rows[0]["GroupName"].ToString();
                    scheduledTaskVO.QueryFilterDeviceVO.PolicyRefVO.PolicyName = ds.Tables[0].Rows[0]["PolicyName"].ToString();
                }
            }
            catch (ExceptionNotFound)
            {
                ServiceLogger.ErrorFormat("Task id {0} not found.", taskId);
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("Failed to retrieve the details of task id {0}. Error - {1}", taskId, ex.Message);
                throw;
            }
            // Null here means the lookup raised ExceptionNotFound.
            return scheduledTaskVO;
        }

        /// <summary>
        /// The empty-check guard lets a name like three spaces through, so the whitespace check
        /// rejects it separately. DashboardQuery tasks go straight to CreateTask with no further
        /// validation. Every other job type is validated, created, and then read back through Get
        /// so the returned object carries group and policy names. The read-back can come back null
        /// if the new task is not found.
        /// </summary>
        public ScheduledTaskVO Create(ScheduledTaskVO scheduledTaskVO, string userName, string clientId)
        {
            ServiceLogger.Debug("In TaskManager - Create Task:");
            Guard.ArgumentNotNull(scheduledTaskVO, "scheduledTaskVO");
            Guard.ArgumentNotNullOrEmpty(scheduledTaskVO.Name, "scheduledTaskVO.Name");
            if (string.IsNullOrWhiteSpace(scheduledTaskVO.Name)) { throw new ArgumentException("Task name passed is not valid."); }
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");

            ScheduledTaskVO scheduledTaskVOOut;
            if (scheduledTaskVO.TaskJob == TaskJob.DashboardQuery)
            {
                scheduledTaskVOOut = BizLogicMgr.Instance.CreateTask(scheduledTaskVO, false, true);
            }
            else
            {
                // Validation writes the resolved group and policy names into the caller's object
                // before it is saved.
                ValidateCreateTaskVO(ref scheduledTaskVO, userName, clientId);
                var taskVO = BizLogicMgr.Instance.CreateTask(scheduledTaskVO, true, true);
                // The re-read uses the job type of the incoming object, which Get checks against
                // the stored task.
                scheduledTaskVOOut = Get(taskVO.ID, scheduledTaskVO.TaskJob);
            }
            // Audit logging happens only after creation (and, for non-dashboard tasks, the
            // re-read) has completed without throwing.
            BizLogicMgr.AuditLog.Info("Task " + scheduledTaskVO.Name + " of type " + scheduledTaskVO.TaskJob + " created ", userName, LogUtils.GetIPAddress(), AuditLoggingOutcome.Success);
            return scheduledTaskVOOut;
        }

        /// <summary>
        /// For DashboardQuery and UnassignedCert tasks only the name is carried over onto the
        /// stored task. Other job types are validated against the stored task, which may reset its
        /// status, and then have six fields copied in. Save failures are logged and rethrown, with
        /// duplicate names logged separately.
        /// </summary>
        public void Update(Guid taskId, ScheduledTaskVO scheduledTaskVO, string userName, string clientId)
        {
            Guard.ArgumentNotNull(scheduledTaskVO, "scheduledTaskVO");
            Guard.ArgumentNotNullOrEmpty(scheduledTaskVO.Name, "scheduledTaskVO.Name");
            if (string.IsNullOrWhiteSpace(scheduledTaskVO.Name)) { throw new ArgumentException("Task name passed is not valid."); }
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");
            if (taskId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty task id.");
            }

            ScheduledTaskVO scheduledTaskVOToUpdate = null;

            if (scheduledTaskVO.TaskJob == TaskJob.DashboardQuery
                || scheduledTaskVO.TaskJob == TaskJob.UnassignedCert)
            {
                // This lookup and the validation branch below sit outside the try block, so their
                // exceptions propagate without the logging done for save failures.
                scheduledTaskVOToUpdate = BizLogicMgr.Instance.GetTaskVO(taskId, true);
                scheduledTaskVOToUpdate.Name = scheduledTaskVO.Name;
            }
            else
            {
                // Order matters: ValidateUpdateTaskVO compares the stored schedule with the
                // incoming one before CopyInVOToUpdate overwrites it. If the copy ran first, a
                // schedule change would go undetected and the status would not be reset.
                scheduledTaskVOToUpdate = ValidateUpdateTaskVO(scheduledTaskVO, userName, clientId, taskId);
                CopyInVOToUpdate(scheduledTaskVO, ref scheduledTaskVOToUpdate);
            }

            try
            {
                BizLogicMgr.Instance.SaveTask(scheduledTaskVOToUpdate, true);
                BizLogicMgr.AuditLog.Info(
                    "Task " + scheduledTaskVO.Name + " of type " + scheduledTaskVO.TaskJob + " updated ",
                    userName,
                    LogUtils.GetIPAddress(),
                    AuditLoggingOutcome.Success);
            }
            catch (ExceptionDuplicateName)
            {
                ServiceLogger.ErrorFormat("TaskManager.Update - Error - Duplicate Task name: " + scheduledTaskVO.Name);
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("TaskManager.Update - Failed to save task unexpected Error: " + ex);
                throw;
            }
        }

        /// <summary>
        /// Deletes one id at a time with no error handling. If a deletion throws, the remaining ids
        /// are not processed, and the ids before it have already been passed to DeleteTask. A null
        /// list throws NullReferenceException.
        /// </summary>
        public void Delete(List<Guid> ids)
        {
            foreach (Guid id in ids)
            {
                BizLogicMgr.Instance.DeleteTask(id);
            }
        }

        /// <summary>
        /// Only tasks in the Active state can be rerun; any other state is reported as
        /// ExceptionNotFound. Preempted, Throttled and Cancelled tasks are not saved and return a
        /// Failure result carrying the matching reason. Otherwise the task is scheduled to run now,
        /// saved, audit-logged, and returns Success.
        /// </summary>
        public TaskActionResult Rerun(Guid taskId)
        {
            if (taskId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty task id.");
            }

            try
            {
                ScheduledTaskVO scheduledTaskVO = BizLogicMgr.Instance.GetTaskVO(taskId, true);
                if (scheduledTaskVO.State != State.Active) { throw new ExceptionNotFound("Taks is not in active state."); }
                if (scheduledTaskVO.Status == TaskStatus.Preempted
                    || scheduledTaskVO.Status == TaskStatus.Throttled
                    || scheduledTaskVO.Status == TaskStatus.Cancelled)
                {
                    // This return happens inside the try block, so no save or audit entry occurs
                    // for these three statuses.
                    return CreateTaskActionResult(Status.Failure, scheduledTaskVO.Status);
                }

                // The processing step is reset after SetToRunNow and before the save, so the saved
                // task restarts from its first step.
                scheduledTaskVO.SetToRunNow();
                scheduledTaskVO.TaskProcessingStep = TaskProcessingStep.NotStarted;
                BizLogicMgr.Instance.SaveTask(scheduledTaskVO, false);
                BizLogicMgr.AuditLog.Info("Task " + scheduledTaskVO.Name + " of type " + scheduledTaskVO.TaskJob + " initiated ", LogUtils.GetUserName(), LogUtils.GetIPAddress(), AuditLoggingOutcome.Success);
                // The reason comes from the status as it stands after SetToRunNow; any status
                // outside the three refused ones maps to Unknown.
                return CreateTaskActionResult(Status.Success, scheduledTaskVO.Status);
            }
            catch (ExceptionNotFound)
            {
                ServiceLogger.ErrorFormat(string.Format("TaskManager.ReRunTask - Error - Task Id: {0} not found.", taskId));
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("TaskManager.ReRunTask - Failed to save task unexpected Error: " + ex);
                throw;
            }
        }

        /// <summary>
        /// Same name checks as Create and Update. The length limit applies to every job type except
        /// DashboardQuery. Errors are logged and rethrown; a too-long name is an ArgumentException
        /// that lands in the general catch.
        /// </summary>
        public void Rename(Guid taskId, string name)
        {
            Guard.ArgumentNotNullOrEmpty(name, "name");
            if (string.IsNullOrWhiteSpace(name)) { throw new ArgumentException("Task name passed is not valid."); }
            if (taskId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty task id.");
            }

            try
            {
                ScheduledTaskVO scheduledTaskVO = BizLogicMgr.Instance.GetTaskVO(taskId, true);
                if (scheduledTaskVO.TaskJob != TaskJob.DashboardQuery && name.Length > MaxTaskNameLength)
                {
                    throw new ArgumentException("Taks name should not be allowed with more than " + MaxTaskNameLength + " characters.");
                }

                scheduledTaskVO.Name = name;
                BizLogicMgr.Instance.SaveTask(scheduledTaskVO, true);
                BizLogicMgr.AuditLog.Info("Task " + scheduledTaskVO.Name + " of type " + scheduledTaskVO.TaskJob + " renamed ", LogUtils.GetUserName(), LogUtils.GetIPAddress(), AuditLoggingOutcome.Success);
            }
            catch (ExceptionNotFound)
            {
                ServiceLogger.ErrorFormat("TaskManager.Rename - Task id {0} not found.", taskId);
                throw;
            }
            catch (ExceptionDuplicateName)
            {
                ServiceLogger.ErrorFormat("TaskManager.Rename - Error - Duplicate Task name: " + name);
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.ErrorFormat("TaskManager.Rename - Failed to rename task unexpected Error: " + ex);
                throw;
            }
        }

        #region private methods

        /// <summary>
        /// Only the name, policy reference, group id, start time, repeat cycle and email flag are
        /// taken from the incoming object. State, status, job type and every other stored field
        /// keep their saved values. Both objects need non-null nested filter, policy and schedule
        /// objects.
        /// </summary>
        private void CopyInVOToUpdate(ScheduledTaskVO scheduledTaskVOForUpdate, ref ScheduledTaskVO scheduleTaskVOToUpdate)
        {
            scheduleTaskVOToUpdate.Name = scheduledTaskVOForUpdate.Name;
            scheduleTaskVOToUpdate.QueryFilterDeviceVO.PolicyRefVO.PolicyDBRef = scheduledTaskVOForUpdate.QueryFilterDeviceVO.PolicyRefVO.PolicyDBRef;
            scheduleTaskVOToUpdate.QueryFilterDeviceVO.GroupID = scheduledTaskVOForUpdate.QueryFilterDeviceVO.GroupID;
            scheduleTaskVOToUpdate.ScheduleVO.StartTime = scheduledTaskVOForUpdate.ScheduleVO.StartTime;
            scheduleTaskVOToUpdate.ScheduleVO.RepeatCycle = scheduledTaskVOForUpdate.ScheduleVO.RepeatCycle;
            scheduleTaskVOToUpdate.SendEmail = scheduledTaskVOForUpdate.SendEmail;
        }

        /// <summary>
        /// The shape check runs first because the SMTP check and the lookups that follow
        /// dereference the nested filter and policy objects it verifies.
        /// </summary>
        private void ValidateCreateTaskVO(ref ScheduledTaskVO scheduledTaskVO, string userName, string clientId)
        {
            var policyName = string.Empty;
            var groupName = string.Empty;
            ValidateInputValues(scheduledTaskVO);
            ValidateSmtpConfiguration(scheduledTaskVO);

            // verify policyID / groupId if it's a valid policy/ group
            ValidatePolicy(scheduledTaskVO.QueryFilterDeviceVO.PolicyRefVO.PolicyDBRef, ref policyName, userName, clientId);
            // Unlike the policy lookup, a failure from GetGroup is not translated and reaches the
            // caller as thrown.
            ValidateGroup(scheduledTaskVO.QueryFilterDeviceVO.GroupID, ref groupName);
            scheduledTaskVO.QueryFilterDeviceVO.GroupName = groupName;
            scheduledTaskVO.QueryFilterDeviceVO.PolicyRefVO.PolicyName = policyName;
        }

        /// <summary>
        /// Returns the stored task rather than the incoming one. Its status may have been reset to
        /// NotStarted, and its group and policy names are resolved from the incoming ids. Those ids
        /// are the same ones CopyInVOToUpdate then copies, so the names and ids agree.
        /// </summary>
        private ScheduledTaskVO ValidateUpdateTaskVO(ScheduledTaskVO scheduledTaskVO, string userName, string clientId, Guid taskId)
        {
            var policyName = string.Empty;
            var groupName = string.Empty;
            var scheduledTaskVOOut = new ScheduledTaskVO();

            ValidateInputValues(scheduledTaskVO);
            ValidateSmtpConfiguration(scheduledTaskVO);

            // Verify Task DBID exits
            scheduledTaskVOOut = ValidateTaskExistance(taskId, scheduledTaskVO);

            // Verify task status
            ValidateTaskStatus(scheduledTaskVOOut);

            // Verify status need to be set to initial if start time or repeat cycle changed
            UpdateTaskStatus(scheduledTaskVO, ref scheduledTaskVOOut);

            // verify policyID / groupId if it's a valid policy/ group
            ValidatePolicy(scheduledTaskVO.QueryFilterDeviceVO.PolicyRefVO.PolicyDBRef, ref policyName, userName, clientId);
            ValidateGroup(scheduledTaskVO.QueryFilterDeviceVO.GroupID, ref groupName);
            scheduledTaskVOOut.QueryFilterDeviceVO.GroupName = groupName;
            scheduledTaskVOOut.QueryFilterDeviceVO.PolicyRefVO.PolicyName = policyName;

            return scheduledTaskVOOut;
        }

        /// <summary>
        /// The checks are joined with short-circuit OR, so each later condition is evaluated only
        /// after the nested object it dereferences has been found non-null. Empty policy or group
        /// ids are rejected too.
        /// </summary>
        private void ValidateInputValues(ScheduledTaskVO scheduledTaskVO)
        {
            if ((scheduledTaskVO.QueryFilterDeviceVO == null)
                || (scheduledTaskVO.ScheduleVO == null)
                || scheduledTaskVO.QueryFilterDeviceVO.PolicyRefVO == null
                || (scheduledTaskVO.QueryFilterDeviceVO.PolicyRefVO.PolicyDBRef.Equals(System.Guid.Empty))
                || scheduledTaskVO.QueryFilterDeviceVO.GroupID.Equals(System.Guid.Empty))
            {
                throw new ArgumentException("Invalid input arguments.");
            }
        }

        /// <summary>
        /// Applies only to tasks that run once (RepeatCycle.None), using local time. A start more
        /// than ten minutes in the past is rejected: with the current time at 12:00, a start of
        /// 11:49 throws while 11:51 passes.
        /// </summary>
        private void ValidatePastTime(ScheduledTaskVO scheduledTaskVO)
        {
            var allowedPastTime = new TimeSpan(0, 10, 0);
            var diffTime = DateTime.Now.Subtract(allowedPastTime);

            if (scheduledTaskVO.ScheduleVO.RepeatCycle == RepeatCycle.None)
            {
                if (DateTime.Compare(scheduledTaskVO.ScheduleVO.StartTime, diffTime) < 0)
                {
                    throw new ArgumentException("For frequency once StartTime in the past is not allowed.");
                }
            }
        }

        /// <summary>
        /// A null or empty SMTP server setting blocks only tasks that request email.
        /// </summary>
        private void ValidateSmtpConfiguration(ScheduledTaskVO scheduledTaskVO)
        {
            // verify smtp configuration
            if (scheduledTaskVO.SendEmail && string.IsNullOrEmpty(BizLogicMgr.Instance.ServerConfig.SmtpServer))
            {
                throw new ArgumentException("Smtp server is not configured.");
            }
        }

        /// <summary>
        /// A job type mismatch is reported as ExceptionNotFound, so callers see it the same way as
        /// a task that does not exist.
        /// </summary>
        private ScheduledTaskVO ValidateTaskExistance(Guid taskId, ScheduledTaskVO scheduledTaskVO)
        {
            var scheduledTaskVOOut = BizLogicMgr.Instance.GetTaskVO(taskId, true);
            if (scheduledTaskVO.TaskJob != scheduledTaskVOOut.TaskJob)
            {
                throw new ExceptionNotFound("Specified type of job is not found.");
            }

            return scheduledTaskVOOut;
        }

        /// <summary>
        /// Refuses the same three statuses that Rerun refuses.
        /// </summary>
        private void ValidateTaskStatus(ScheduledTaskVO scheduledTaskVOOut)
        {
            if (scheduledTaskVOOut.Status == TaskStatus.Preempted
                || scheduledTaskVOOut.Status == TaskStatus.Throttled
                || scheduledTaskVOOut.Status == TaskStatus.Cancelled)
            {
                throw new ArgumentException("Task is not in a state to be updated.");
            }
        }

        /// <summary>
        /// DateTime inequality compares exact ticks, so a start time moved by even one second
        /// resets the status to NotStarted, as does any change of repeat cycle.
        /// </summary>
        private void UpdateTaskStatus(ScheduledTaskVO scheduledTaskVOIn, ref ScheduledTaskVO scheduledTaskVOOut)
        {
            if (scheduledTaskVOOut.ScheduleVO.RepeatCycle != scheduledTaskVOIn.ScheduleVO.RepeatCycle
                || scheduledTaskVOOut.ScheduleVO.StartTime != scheduledTaskVOIn.ScheduleVO.StartTime)
            {
                // status need to be set to initial state
                scheduledTaskVOOut.Status = TaskStatus.NotStarted;
            }
        }

        /// <summary>
        /// Only ExceptionNotFound is turned into an ArgumentException; any other failure from
        /// GetPolicy propagates unchanged. The returned state and policy state outputs are not
        /// used.
        /// </summary>
        private void ValidatePolicy(Guid PolicyId, ref string PolicyName, string userName, string clientId)
        {
            try
            {
                State state = State.Active;
                PolicyState po;
                var policyVO = BizLogicMgr.Instance.GetPolicy(PolicyId, false, false, true, userName, clientId, out state, out po);
                PolicyName = policyVO.PolicyMetaDataVO.Name;
            }
            catch (ExceptionNotFound)
            {
                throw new ArgumentException("Policy id does not exist in system.");
            }
        }

        /// <summary>
        /// Stores the group's name through the ref parameter for the caller to copy into the task.
        /// </summary>
        private void ValidateGroup(Guid GroupId, ref string GroupName)
        {
            var grpVO = BizLogicMgr.Instance.GetGroup(GroupId);
            GroupName = grpVO.Name;
        }

        /// <summary>
        /// Maps the three refused statuses to their matching failure reasons; every other status
        /// maps to Unknown. This includes the normal Success path.
        /// </summary>
        private TaskActionResult CreateTaskActionResult(Status status, TaskStatus taskStatus)
        {
            JobRerunFailureReason reason;
            switch (taskStatus)
            {
                case TaskStatus.Preempted:
                    reason = JobRerunFailureReason.Preempted;
                    break;
                case TaskStatus.Throttled:
                    reason = JobRerunFailureReason.Throttled;
                    break;
                case TaskStatus.Cancelled:
                    reason = JobRerunFailureReason.Cancelled;
                    break;
                default:
                    reason = JobRerunFailureReason.Unknown;
                    break;
            }

            var actionResult = new TaskActionResult()
            {
                Status = status,
                Reason = reason
            };

            return actionResult;
        }

        /// <summary>
        /// Returns an empty list when the DataSet is null or has no tables. A missing "Tasks" table
        /// throws NullReferenceException, which Get's catch handles.
        /// </summary>
        private static List<TaskBaseVO> RetrieveTaskListFromDataSet(DataSet ds)
        {
            List<TaskBaseVO> taskList = new List<TaskBaseVO>();
            //individual task properties are saved in a row in a single "Tasks" tables
            if (ds != null && ds.Tables.Count > 0)
            {
                // Works on a copy of the table's default view with duplicate rows removed.
                DataTable dt = ds.Tables["Tasks"].DefaultView.ToTable(true, new string[0]);

                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        TaskBaseVO task = new TaskBaseVO();
                        // The job type is parsed first so that subtask rows are skipped before any
                        // other column is parsed.
                        Common.TaskJob taskjob = (TaskJob)Enum.Parse(typeof(TaskJob), dr["TaskJob"].ToString());
                        if (taskjob == TaskJob.Subtask) { continue; }

                        task.ID = Guid.Parse(dr["ID"].ToString());
                        task.State = (State)Enum.Parse(typeof(State), dr["State"].ToString());
                        task.Status = (Common.TaskStatus)Enum.Parse(typeof(Common.TaskStatus), dr["Status"].ToString());
                        task.Name = Convert.ToString(dr["TaskName"]);
                        task.ParentName = Convert.ToString(dr["ParentTaskName"]);
                        // An empty or DBNull last or next run date is not parsed and keeps its
                        // default value, so a task that has never run stays in the list.
                        string lastRunDate = dr["LastRunDate"].ToString();
                        if (!string.IsNullOrEmpty(lastRunDate)) { task.LastRunDate = DateTime.Parse(lastRunDate); }
                        string nextRunDate = dr["NextRunDate"].ToString();
                        if (!string.IsNullOrEmpty(nextRunDate)) { task.NextRunDate = DateTime.Parse(nextRunDate); }
                        // A DBNull count becomes an empty string, which makes Convert.ToInt32
                        // throw, so that row is dropped by the catch below.
                        task.RunCount = Convert.ToInt32(dr["NumberTimeRun"].ToString());
                        task.StatusMessage = Convert.ToString(dr["StatusMessage"]);
                        task.ErrorMessage = Convert.ToString(dr["ErrorMessage"]);
                        task.RunningTasksCount = Convert.ToInt32(dr["NumberCurrentlyRunning"].ToString());
                        task.TaskJob = taskjob;
                        task.TaskType = (TaskType)Enum.Parse(typeof(TaskType), dr["TaskType"].ToString());
                        task.TaskProcessingStep = (TaskProcessingStep)Enum.Parse(typeof(TaskProcessingStep), dr["TaskProcessingStep"].ToString());
                        // Unlike the run dates, the start time is parsed without an empty check,
                        // so a row with no start time throws and is dropped.
                        task.ScheduleVO = new ScheduleVO()
                        {
                            StartTime = DateTime.Parse(dr["StartTime"].ToString()),
                            RepeatCycle = (RepeatCycle)Enum.Parse(typeof(RepeatCycle), dr["RepeatCycle"].ToString())
                        };

                        task.QueryFilterDeviceVO = new QueryFilterDeviceVO()
                        {
                            GroupName = dr["GroupName"].ToString(),
                            PolicyRefVO = new PolicyReferenceVO()
                        };
                        task.QueryFilterDeviceVO.PolicyRefVO.PolicyName = dr["PolicyName"].ToString();

                        taskList.Add(task);
                    }
                    catch (Exception e)
                    {
                        // A row that fails to parse is logged and skipped, and the remaining rows
                        // are still converted.
                        WebLogger.Error("RetrieveTaskListFromDataSet - " + e.Message);
                    }
                }
            }
            return taskList;
        }

        #endregion private methods
    }
}

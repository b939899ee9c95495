/*
 * Reads, creates and updates scheduled report definitions, which are stored inside scheduled tasks
 * through BizLogicMgr. The report VO travels in the task's ScheduledReportsVO. Its ID, group name,
 * repeat cycle and start time are kept on the task itself, so each read and create copies them
 * back onto the report VO before returning it. Listing reads a DataSet and skips one-off
 * schedules. Single reads derive a last-run status from the task's last run date and error
 * message. Create and Update both validate the name and group, and both check that SMTP is
 * configured whenever e-mail recipients are given.
 */
using BusinessObjects;
using Common;
using Common.AuditLogging;
using HP.Imaging.Wjp.Core.Framework.Utility;
using LocksmithCore;
using LocksmithBusinessLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Security.Permissions;
using System.Threading.Tasks;

namespace LocksmithBusinessLogic.ReportMgmt
{
    public class ScheduledReportsManager : IScheduledReportsManager
    {
        /// <summary>
        /// Builds the list from the "ScheduledReports" table of the task DataSet. Rows whose repeat
        /// cycle is Once are skipped, and rows that fail to parse are dropped after being logged,
        /// so the result can hold fewer entries than the table.
        /// </summary>
        public IList<ScheduledReportsVO> Get()
        {
            DataSet ScheduledReportsDataSet = BizLogicMgr.Instance.GetAllScheduledReportsTaskDataSet();
            return RetrieveScheduledReportsVOFromDataSet(ScheduledReportsDataSet);
        }

        /// <summary>
        /// Returns null instead of throwing when the task is not found. An empty id is rejected
        /// before any lookup. Other lookup failures are logged and rethrown.
        /// </summary>
        public ScheduledReportsVO Get(Guid id)
        {
            if (id.Equals(Guid.Empty))
                      throw new ArgumentException("Empty ScheduledReports id.");
            ScheduledTaskVO scheduledTaskVO = null;
            try
            {
                scheduledTaskVO = BizLogicMgr.Instance.GetTaskVO(id,true);
                // The task holds the authoritative ID, group name, repeat cycle, start time and
                // last run date, so they are copied onto the report VO before it is returned.
                scheduledTaskVO.ScheduledReportsVO.ID = scheduledTaskVO.ID;
                scheduledTaskVO.ScheduledReportsVO.GroupName = scheduledTaskVO.QueryFilterDeviceVO.GroupName;
                scheduledTaskVO.ScheduledReportsVO.RepeatCycle = scheduledTaskVO.ScheduleVO.RepeatCycle;
                scheduledTaskVO.ScheduledReportsVO.StartDateTime = scheduledTaskVO.ScheduleVO.StartTime;
                scheduledTaskVO.ScheduledReportsVO.LastRunDate = scheduledTaskVO.LastRunDate;
                String LastRunStatus = String.Empty;
                // A last run date equal to DateTime.MaxValue, compared through the two dates'
                // string forms, leaves the status empty. Otherwise an empty error message gives
                // "Success", "waiting" in any case gives an empty status, and any other text, such
                // as "timeout", gives "Failed".
                if (scheduledTaskVO.ScheduledReportsVO.LastRunDate.ToString() != DateTime.MaxValue.ToString())
                {
                    if (string.IsNullOrEmpty(scheduledTaskVO.ErrorMessage))
                    {
                        LastRunStatus = "Success";
                    }
                    else
                    {
                        if (scheduledTaskVO.ErrorMessage.ToUpper() == "WAITING")
                        {
                            LastRunStatus = "";
                        }
                        else
                        {
                            LastRunStatus = "Failed";
                        }
                    }
                }
                scheduledTaskVO.ScheduledReportsVO.LastRunStatus = LastRunStatus;

            }
            catch (ExceptionNotFound)
            {
                // A placeholder task with a null report VO makes the shared return statement below
                // return null for a missing id.
                scheduledTaskVO = new ScheduledTaskVO();
                scheduledTaskVO.ScheduledReportsVO = null;
                Common.LocksmithLog.ServiceLogger.ErrorFormat("ScheduledReports id {0} not found.", id);
                // return no data
            }
            catch (Exception err)
            {
                Common.LocksmithLog.ServiceLogger.ErrorFormat("Failed to retrieve the details of ScheduledReports id {0}. Error - {1}", id, err.Message);
                throw;
            }
            return scheduledTaskVO.ScheduledReportsVO;
        }

        /// <summary>
        /// Validation runs in this order: a null VO, a null or empty name, a whitespace-only name,
        /// an empty group id, the userName and clientId arguments, and then the SMTP check. All of
        /// it happens before the group lookup and before anything is created. Beyond that check,
        /// clientId is not used.
        /// </summary>
        public ScheduledReportsVO Create(ScheduledReportsVO scheduledReportsVO, string userName, string clientId)
        {
            Common.LocksmithLog.ServiceLogger.Debug("In ScheduledReportsManager - Create ScheduledReports:");
            Guard.ArgumentNotNull(scheduledReportsVO, "scheduledReportsVO");
            Guard.ArgumentNotNullOrEmpty(scheduledReportsVO.Name, "scheduledReportsVO.Name");
            // The Guard call rejects null and empty names, and this check also catches names made
            // only of whitespace, such as "   ".
            if (string.IsNullOrWhiteSpace(scheduledReportsVO.Name))
            {
                throw new ArgumentException("Scheduled reports name passed is not valid.");
            }
            if (scheduledReportsVO.GroupID.Equals(Guid.Empty))
                throw new ArgumentException("Empty Group ID.");
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");
            ValidateSmtpConfiguration(scheduledReportsVO);
            // Throws an Exception in case the Specified GroupID is not Found.
            LSGroupVO groupVO = BizLogicMgr.Instance.GetGroup(scheduledReportsVO.GroupID);

            // CreatedDate is local server time, and ScheduledBy records the creating user. Update
            // later compares ScheduledBy against the caller to restrict guest users.
            scheduledReportsVO.CreatedDate = DateTime.Now;
            scheduledReportsVO.ScheduledBy = userName;

            ScheduledTaskVO scheduledTask = new ScheduledTaskVO();
            scheduledTask.Name = scheduledReportsVO.Name;
            scheduledTask.TaskJob = TaskJob.ScheduledReports;
            scheduledTask.TaskType = TaskType.Scheduled;
            scheduledTask.ScheduleVO.StartTime = scheduledReportsVO.StartDateTime;
            scheduledTask.ScheduleVO.RepeatCycle = scheduledReportsVO.RepeatCycle;

            // The task's device filter carries both the group id and the name read from the
            // looked-up group. Get(id) later reads the group name back from this filter.
            scheduledTask.QueryFilterDeviceVO = new QueryFilterDeviceVO()
            {
                GroupID = scheduledReportsVO.GroupID,
                GroupName = groupVO.Name
            };
            scheduledTask.ScheduledReportsVO = scheduledReportsVO;
            // Schedules that run Once pass false as the first flag to CreateTask, and every other
            // cycle passes true. Get() likewise leaves Once rows out of its listing.
            bool saveToDataBase = true;
            if (scheduledReportsVO.RepeatCycle == RepeatCycle.Once)
            {
                saveToDataBase = false;
            }
            ScheduledTaskVO taskVO = BizLogicMgr.Instance.CreateTask(scheduledTask, saveToDataBase, true, false);
            BizLogicMgr.AuditLog.Info("ScheduledReports " + scheduledReportsVO.Name + " created ", userName, LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
            // The caller receives the report VO with the id assigned to the new task, so that id
            // can be passed to Get(id) and Update.
            taskVO.ScheduledReportsVO.ID = taskVO.ID;
            taskVO.ScheduledReportsVO.GroupName = taskVO.QueryFilterDeviceVO.GroupName;
            taskVO.ScheduledReportsVO.RepeatCycle = taskVO.ScheduleVO.RepeatCycle;
            taskVO.ScheduledReportsVO.StartDateTime = taskVO.ScheduleVO.StartTime;
            return taskVO.ScheduledReportsVO;
        }

        /// <summary>
        /// With the default empty userRole, the guest ownership check does not apply. A missing
        /// task or an invalid group id surfaces as the exception thrown by the lookup.
        /// </summary>
        public void Update(Guid id, ScheduledReportsVO scheduledReportsVO, string userRole = "", string userName = "")
        {
            Guard.ArgumentNotNull(scheduledReportsVO, "scheduledReportsVO");
            Guard.ArgumentNotNullOrEmpty(scheduledReportsVO.Name, "scheduledReportsVO.Name");
            if (string.IsNullOrWhiteSpace(scheduledReportsVO.Name))
            {
                throw new ArgumentException("Scheduled reports name passed is not valid.");
            }
            if (id.Equals(Guid.Empty))
                throw new ArgumentException("Empty ScheduledReports id.");
            if (scheduledReportsVO.GroupID.Equals(Guid.Empty))
                throw new ArgumentException("Empty Group ID.");
            {
                // Runs before the stored task is loaded, so a missing SMTP server rejects the
                // update without reading anything.
                ValidateSmtpConfiguration(scheduledReportsVO);

                ScheduledTaskVO scheduledTaskVO;
                {
                    scheduledTaskVO = BizLogicMgr.Instance.GetTaskVO(id,true);

                    // Stops the id of another task kind from being rewritten as a scheduled
                    // report.
                    if (scheduledTaskVO.TaskJob != TaskJob.ScheduledReports)
                        throw new ArgumentException("Invalid Task Type.");

                    // A guest may change only schedules whose ScheduledBy matches its own user
                    // name, compared case-insensitively. Other roles are not limited by this
                    // check. When the group changes, the group's name is looked up again so that
                    // the task filter keeps a current name.
                    if (userRole.ToUpper() == "GUEST" && scheduledTaskVO.ScheduledReportsVO.ScheduledBy.ToUpper() != userName.ToUpper())
                    {
                        throw new UnauthorizedAccessException("Guest user is not allowed to update other's schedules.");
                    }

                    // Check for Group ID and update the Task GROUPID
                    if (!scheduledReportsVO.GroupID.Equals(scheduledTaskVO.ScheduledReportsVO.GroupID))
                    {
                        // Throws an Exception in case the Specified GroupID is not Found.
                        scheduledTaskVO.QueryFilterDeviceVO.GroupName = BizLogicMgr.Instance.GetGroup(scheduledReportsVO.GroupID).Name;
                    }
                }

                try
                {
                    // Copies the editable fields onto the stored report VO rather than replacing
                    // it. The stored ID, CreatedDate, ScheduledBy and last-run data therefore
                    // remain as saved.
                    CopyInVOToUpdate(scheduledReportsVO, scheduledTaskVO.ScheduledReportsVO);
                    scheduledTaskVO.Name = scheduledReportsVO.Name;
                    // The schedule lives on the task, so start time and repeat cycle are written
                    // there as well as onto the report VO.
                    scheduledTaskVO.ScheduleVO.StartTime = scheduledReportsVO.StartDateTime;
                    scheduledTaskVO.ScheduleVO.RepeatCycle = scheduledReportsVO.RepeatCycle;
                    // The group ID is set on both the report VO and the task filter. The task's
                    // GroupName is refreshed above when the group changed.
                    scheduledTaskVO.QueryFilterDeviceVO.GroupID = scheduledReportsVO.GroupID;

                    BizLogicMgr.Instance.SaveTask(scheduledTaskVO, true);
                    // The audit entry takes its user from LogUtils.GetUserName(), not from the
                    // userName argument.
                    BizLogicMgr.AuditLog.Info("ScheduledReports " + scheduledReportsVO.Name + " updated ", LogUtils.GetUserName(), LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
                }
                catch (ExceptionDuplicateName)
                {
                    // This handler comes before the general one, so a duplicate name is logged as
                    // such and rethrown with its own exception type for the caller.
                    Common.LocksmithLog.ServiceLogger.ErrorFormat("ScheduledReportsManager.Update - Error - Duplicate ScheduledReports name: " + scheduledReportsVO.Name);
                    throw;
                }
                catch (Exception e)
                {
                    Common.LocksmithLog.ServiceLogger.ErrorFormat("ScheduledReportsManager.Update - Failed to save ScheduledReports unexpected Error: " + e.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        /// A null DataSet, or one with no tables, yields an empty list. Each row is parsed inside
        /// its own try block, so one malformed row does not stop the rest.
        /// </summary>
        private List<ScheduledReportsVO> RetrieveScheduledReportsVOFromDataSet(DataSet ds)
        {
            List<ScheduledReportsVO> scheduledReportsVOList = new List<ScheduledReportsVO>();
            RepeatCycle repeatCycle;
            ScheduledReportsVO scheduledTaskReportsVO;
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    DataTable dtScheduledReports = ds.Tables["ScheduledReports"];
                    foreach (DataRow dr in dtScheduledReports.Rows)
                    {
                        try
                        {
                            // Enum.Parse accepts the member name or its numeric value as a string.
                            // An unknown value throws, and that row is dropped.
                            repeatCycle = (RepeatCycle)Enum.Parse(typeof(RepeatCycle), dr["RepeatCycle"].ToString());
                            // Only scheduled repetetion changes
                            if (repeatCycle == RepeatCycle.Once)
                                continue;

                            scheduledTaskReportsVO = new ScheduledReportsVO();
                            scheduledTaskReportsVO.ID = Guid.Parse(dr["ID"].ToString());
                            scheduledTaskReportsVO.Name = dr["TaskName"].ToString();
                            scheduledTaskReportsVO.GroupID = Guid.Parse(dr["GroupID"].ToString());
                            scheduledTaskReportsVO.IsPDF = bool.Parse(dr["IsPDF"].ToString());
                            scheduledTaskReportsVO.IsCSV = bool.Parse(dr["IsCSV"].ToString());
                            // Splits the stored comma-separated recipients and drops empty
                            // entries. For example, "a,,b," becomes the two entries "a" and "b".
                            scheduledTaskReportsVO.EmailAddresses = new List<string>(dr["EmailAddresses"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                            // Only whether the stored location is non-empty matters here. The path
                            // is rebuilt as the export folder plus the task name, so a task named
                            // "Weekly" maps to exportReportsFileLocation\Weekly.
                            scheduledTaskReportsVO.FileLocation = !String.IsNullOrEmpty(dr["FileLocation"].ToString()) ? DataConstants.exportReportsFileLocation +"\\" + dr["TaskName"].ToString() : string.Empty;
                            scheduledTaskReportsVO.OverWriteFileName = bool.Parse(dr["OverWriteFileName"].ToString());
                            scheduledTaskReportsVO.CreatedDate = DateTime.Parse(dr["CreatedDate"].ToString());
                            scheduledTaskReportsVO.ScheduledBy = dr["ScheduledBy"].ToString();
                            scheduledTaskReportsVO.GroupName = dr["GroupName"].ToString();
                            scheduledTaskReportsVO.RepeatCycle = repeatCycle;
                            scheduledTaskReportsVO.StartDateTime = DateTime.Parse(dr["StartTime"].ToString());
                            scheduledTaskReportsVO.ExecutiveSummary = bool.Parse(dr["ExecutiveSummary"].ToString());
                            scheduledTaskReportsVO.DevicesAssessed = bool.Parse(dr["DevicesAssessed"].ToString());
                            scheduledTaskReportsVO.DevicesNotAssessed = bool.Parse(dr["DevicesNotAssessed"].ToString());
                            scheduledTaskReportsVO.PolicyItemsAssessed = bool.Parse(dr["PolicyItemsAssessed"].ToString());
                            scheduledTaskReportsVO.Recommendation = bool.Parse(dr["Recommendation"].ToString());
                            scheduledTaskReportsVO.Remediation = bool.Parse(dr["Remediation"].ToString());

                            // Uses the same status rules as Get(id), with the error message taken
                            // from the row instead of the task.
                            scheduledTaskReportsVO.LastRunDate = DateTime.Parse(dr["LastRunDate"].ToString());
                            String LastRunStatus = String.Empty;
                            if (scheduledTaskReportsVO.LastRunDate.ToString() != DateTime.MaxValue.ToString())
                            {
                                if (string.IsNullOrEmpty(dr["ErrorMessage"].ToString()))
                                {
                                    LastRunStatus = "Success";
                                }
                                else
                                {
                                    if (dr["ErrorMessage"].ToString().ToUpper() == "WAITING")
                                    {
                                        LastRunStatus = "";
                                    }
                                    else
                                    {
                                        LastRunStatus = "Failed";
                                    }
                                }
                            }
                            scheduledTaskReportsVO.LastRunStatus = LastRunStatus;

                            scheduledReportsVOList.Add(scheduledTaskReportsVO);
                        }
                        catch (Exception e)
                        {
                            Common.LocksmithLog.WebLogger.Error("RetrieveScheduledReportsVOFromDataSet - " + e.Message);
                        }
                    }
                }
            }
            return scheduledReportsVOList;
        }

        /// <summary>
        /// Copies every editable report field from the first argument onto the second.
        /// EmailAddresses is assigned by reference, so both VOs end up holding the same list
        /// instance.
        /// </summary>
        private void CopyInVOToUpdate(ScheduledReportsVO scheduledReportsVOForUpdate, ScheduledReportsVO scheduledReportsVOToUpdate)
        {
            scheduledReportsVOToUpdate.Name = scheduledReportsVOForUpdate.Name;
            scheduledReportsVOToUpdate.GroupID = scheduledReportsVOForUpdate.GroupID;
            scheduledReportsVOToUpdate.IsPDF = scheduledReportsVOForUpdate.IsPDF;
            scheduledReportsVOToUpdate.IsCSV = scheduledReportsVOForUpdate.IsCSV;
            scheduledReportsVOToUpdate.EmailAddresses = scheduledReportsVOForUpdate.EmailAddresses;
            scheduledReportsVOToUpdate.FileLocation = scheduledReportsVOForUpdate.FileLocation;
            scheduledReportsVOToUpdate.OverWriteFileName = scheduledReportsVOForUpdate.OverWriteFileName;
            scheduledReportsVOToUpdate.RepeatCycle = scheduledReportsVOForUpdate.RepeatCycle;
            scheduledReportsVOToUpdate.StartDateTime = scheduledReportsVOForUpdate.StartDateTime;
            scheduledReportsVOToUpdate.ExecutiveSummary = scheduledReportsVOForUpdate.ExecutiveSummary;
            scheduledReportsVOToUpdate.DevicesAssessed = scheduledReportsVOForUpdate.DevicesAssessed;
            scheduledReportsVOToUpdate.DevicesNotAssessed = scheduledReportsVOForUpdate.DevicesNotAssessed;
            scheduledReportsVOToUpdate.PolicyItemsAssessed = scheduledReportsVOForUpdate.PolicyItemsAssessed;
            scheduledReportsVOToUpdate.Recommendation = scheduledReportsVOForUpdate.Recommendation;
            scheduledReportsVOToUpdate.Remediation = scheduledReportsVOForUpdate.Remediation;
        }

        /// <summary>
        /// Throws only when at least one recipient is given and the server config has a null or
        /// empty SMTP server. Schedules that only export files pass the check without SMTP.
        /// EmailAddresses must not be null, because its Count is read.
        /// </summary>
        private void ValidateSmtpConfiguration(ScheduledReportsVO scheduledReportsVO)
        {
            if ((scheduledReportsVO.EmailAddresses.Count > 0) && (String.IsNullOrEmpty(BizLogicMgr.Instance.ServerConfig.SmtpServer)))
            {
                throw new ArgumentException("Smtp server is not configured.");
            }
        }
    }
}

using System;
using System.Collections.Generic;
using BusinessObjects;
using Common;
using LocksmithCore;

namespace DataObjects
{
    /// <summary>
    /// A task as stored in ScheduledTaskTable. Each row keeps the name of its class (the
    /// device-platform or background kind of scheduled task), so a task read back is that kind
    /// and ProcessTask hands it to the right manager. Saves check the row version.
    /// </summary>
    [DBTable("ScheduledTaskTable", TypeColumn = "ObjectType")]
    public class ScheduledTask : TaskBase
    {
        public ScheduledTask()
        {
            this.Schedule = new Schedule();
            this.QueryFilterDevice = new QueryFilterDevice();
        }

        protected internal override bool CheckVersionOnSave
        {
            get { return true; }
        }

        /// <summary>
        /// Hands the task to the manager that runs its kind of work; true when it was taken.
        /// </summary>
        public virtual bool ProcessTask()
        {
            return false;
        }

        public void CopyFrom(TaskBase o, bool copyVersionFlag)
        {
            this.CopyTask(o, copyVersionFlag);
        }

        /// <summary>
        /// Takes the values of a task value object: the ID when copyID is set, and the schedule,
        /// filter, report and discovery settings when copyChildObjects is set. Value objects
        /// carry no row version, so copyVersionFlag leaves the version as it is.
        /// </summary>
        public void CopyFromVO(ScheduledTaskVO vo, bool copyID, bool copyVersionFlag, bool copyChildObjects)
        {
            if (copyID)
            {
                this.ID = vo.ID;
            }
            this.Name = vo.Name ?? string.Empty;
            this.ParentName = vo.ParentName ?? string.Empty;
            this.ParentID = vo.ParentID;
            this.State = vo.State;
            this.Status = vo.Status;
            this.StatusMessage = vo.StatusMessage ?? string.Empty;
            this.ErrorMessage = vo.ErrorMessage ?? string.Empty;
            this.TaskJob = vo.TaskJob;
            this.TaskType = vo.TaskType;
            this.TaskProcessingStep = vo.TaskProcessingStep;
            this.LastRunDate = vo.LastRunDate;
            this.NextRunDate = vo.NextRunDate;
            this.RunCount = vo.RunCount;
            this.RunningTasksCount = vo.RunningTasksCount;
            this.BlockingFlag = vo.BlockingFlag;
            this.SendEmail = vo.SendEmail;
            if (vo.DevicesRemaining != null)
            {
                this.InitializeDevicesRemaining(vo.DevicesRemaining);
            }
            this.RecommendationIDs.Clear();
            if (vo.RecommendationIDs != null)
            {
                this.RecommendationIDs.AddRange(vo.RecommendationIDs);
            }
            if (copyChildObjects)
            {
                this.Schedule = new Schedule(vo.ScheduleVO);
                this.QueryFilterDevice = vo.QueryFilterDeviceVO != null ? new QueryFilterDevice(vo.QueryFilterDeviceVO) : new QueryFilterDevice();
                this.ScheduledReports = vo.ScheduledReportsVO != null ? new ScheduledReports(vo.ScheduledReportsVO) : null;
                this.Discovery = vo.DiscoveryVO != null ? new Discovery(vo.DiscoveryVO) : null;
            }
        }

        /// <summary>
        /// Takes what the user can change on a task: name, status and next run, schedule, e-mail
        /// flag, device filter and report settings. A new start time is the next run.
        /// </summary>
        public void CopyOnlyUIChangesFromVO(ScheduledTaskVO vo)
        {
            this.Name = vo.Name ?? string.Empty;
            this.Status = vo.Status;
            this.NextRunDate = vo.NextRunDate;
            this.SendEmail = vo.SendEmail;
            if (vo.ScheduleVO != null)
            {
                if (this.Schedule == null)
                {
                    this.Schedule = new Schedule();
                }
                if (this.Schedule.StartTime != vo.ScheduleVO.StartTime)
                {
                    this.NextRunDate = vo.ScheduleVO.StartTime;
                }
                this.Schedule.StartTime = vo.ScheduleVO.StartTime;
                this.Schedule.RepeatCycle = vo.ScheduleVO.RepeatCycle;
            }
            if (vo.QueryFilterDeviceVO != null)
            {
                QueryFilterDevice filter = new QueryFilterDevice(vo.QueryFilterDeviceVO);
                if (this.QueryFilterDevice != null)
                {
                    filter.ID = this.QueryFilterDevice.ID;
                    filter.DBVersion = this.QueryFilterDevice.DBVersion;
                }
                this.QueryFilterDevice = filter;
            }
            if (vo.ScheduledReportsVO != null)
            {
                ScheduledReports reports = new ScheduledReports(vo.ScheduledReportsVO);
                if (this.ScheduledReports != null)
                {
                    reports.ID = this.ScheduledReports.ID;
                    reports.DBVersion = this.ScheduledReports.DBVersion;
                }
                this.ScheduledReports = reports;
            }
        }

        /// <summary>
        /// Makes the task a new, unsaved task to be one chunk of its original: new row IDs for it
        /// and its schedule, filter, report and discovery settings, an empty device list and no
        /// group (a chunk or a retry holds only the devices added to it), and no run history.
        /// </summary>
        public void ResetForChunking()
        {
            this.ID = Guid.Empty;
            this.DBVersion = 0;
            this.DB = null;
            this.RunCount = 0;
            this.RunningTasksCount = 0;
            this.LastRunDate = DateTime.MaxValue;
            this.ClearDevicesRemaining();
            foreach (BaseDataObjects owned in new BaseDataObjects[] { this.Schedule, this.QueryFilterDevice, this.ScheduledReports, this.Discovery })
            {
                if (owned != null)
                {
                    owned.ID = Guid.Empty;
                    owned.DBVersion = 0;
                }
            }
            if (this.QueryFilterDevice != null)
            {
                this.QueryFilterDevice.DeviceIDs = new Dictionary<Guid, DBNodeIdenity>();
                this.QueryFilterDevice.GroupID = Guid.Empty;
            }
        }

        /// <summary>
        /// Moves NextRunDate to the schedule's next run after now and returns it. shouldRunAgain
        /// is set when the schedule repeats and the task is still active; a task that does not
        /// run again gets DateTime.MaxValue.
        /// </summary>
        public DateTime SetNextRunTimeAndUpdateStatus(out bool shouldRunAgain)
        {
            DateTime next = this.Schedule == null ? DateTime.MaxValue : this.Schedule.NextRunTimeAfter(DateTime.Now);
            shouldRunAgain = next != DateTime.MaxValue && this.State == State.Active;
            this.NextRunDate = shouldRunAgain ? next : DateTime.MaxValue;
            return this.NextRunDate;
        }

        /// <summary>
        /// A task may be marked completed unless it ended in an error status.
        /// </summary>
        public bool CanSetStatusToCompleted()
        {
            switch (this.Status)
            {
                case TaskStatus.Pending:
                case TaskStatus.Running:
                case TaskStatus.Processing:
                case TaskStatus.Completed:
                    return true;
                default:
                    return false;
            }
        }

        public override void Save()
        {
            this.Save(this);
        }

        public void Save(ScheduledTask o)
        {
            DBSession session = o.DB;
            session.Save(o);
            session.CloseSession();
        }

        /// <summary>
        /// Saves the task; cnt counts the tries made after stale-data conflicts. On a conflict the
        /// stored task is read again, takes this task's values and is saved, at most twice.
        /// </summary>
        public void Save(ScheduledTask o, int cnt)
        {
            try
            {
                this.Save(o);
            }
            catch (ExceptionDatabaseStaleData)
            {
                if (cnt >= 2)
                {
                    throw;
                }
                ScheduledTask reload = (ScheduledTask)BaseDataObjects.Get(o.ID, typeof(ScheduledTask));
                reload.CopyFrom(o, false);
                this.Save(reload, cnt + 1);
            }
        }
    }
}

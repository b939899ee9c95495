/*
 * Holds a task's fields, the schedule, filter, report and discovery rows it refers to, and two
 * collections stored in side tables keyed by the task's ID. DevicesRemaining maps IP address to
 * device ID, and RecommendationIDs lists recommendation IDs. LoadCollections fills both from their
 * tables. SaveCollections rewrites them by deleting every row for the ID and inserting the current
 * contents. CopyTask copies every stored field, the child objects and the collections from another
 * task; ScheduledTask's CopyFrom and CopyFromScheduledTask both go through it. Shutdown is a flag
 * set from outside the running task.
 */
using System;
using System.Collections.Generic;
using Common;

namespace DataObjects
{
    /// <summary>
    /// A task: its job, type, status and processing step, the schedule, device filter, report
    /// settings and discovery settings it works with, the devices it still has to do and the
    /// recommendations it acts on. The background tasks derive from it and do their work in
    /// DoWork; the stored form is ScheduledTask.
    /// </summary>
    public class TaskBase : BaseDataObjects
    {
        /// <summary>
        /// These side-table names are prefixed with DataConstants.QUERY_TABLE_PREFIX in the SQL
        /// below, and each row carries the task's ID in its ID column.
        /// </summary>
        private const string DEVICES_REMAINING_TABLE = "TaskToDevicesRemainingTable";
        private const string RECOMMENDATIONS_TABLE = "TaskToRecTable";

        /// <summary>
        /// This map is neither stored nor copied by CopyTask. In this class only
        /// ClearRecommendationsToEapID touches it.
        /// </summary>
        private readonly Dictionary<Guid, Guid> recommendationsToEapID = new Dictionary<Guid, Guid>();

        public TaskBase()
        {
            this.Name = string.Empty;
            this.ParentName = string.Empty;
            this.StatusMessage = string.Empty;
            this.ErrorMessage = string.Empty;
            // LastRunDate, WhenDeleted and WhenCompleted start at MaxValue, a time no real event
            // reaches.
            this.LastRunDate = DateTime.MaxValue;
            this.NextRunDate = DateTime.Now;
            this.WhenDeleted = DateTime.MaxValue;
            this.WhenCompleted = DateTime.MaxValue;
            // Both setters are private. DevicesRemaining is only ever cleared and refilled, never
            // replaced, so a reference to it held elsewhere stays current. CopyTask replaces the
            // RecommendationIDs list.
            this.DevicesRemaining = new Dictionary<string, Guid>();
            this.RecommendationIDs = new List<Guid>();
        }

        [DBColumn("Name")]
        public string Name { get; set; }

        [DBColumn("ParentID")]
        public Guid ParentID { get; set; }

        [DBColumn("ParentName")]
        public string ParentName { get; set; }

        /// <summary>
        /// The parent ID under the name the task searches filter on.
        /// </summary>
        [DBColumn("TaskParentID")]
        private Guid TaskParentID
        {
            // The getter mirrors ParentID, so the TaskParentID column is written on save. The
            // empty setter discards the value on load, which leaves ParentID from its own column
            // as the source.
            get { return this.ParentID; }
            set { }
        }

        [DBColumn("Status")]
        public TaskStatus Status { get; set; }

        [DBColumn("StatusMessage")]
        public string StatusMessage { get; set; }

        [DBColumn("ErrorMessage")]
        public string ErrorMessage { get; set; }

        [DBColumn("TaskJob")]
        public TaskJob TaskJob { get; set; }

        [DBColumn("TaskType")]
        public TaskType TaskType { get; set; }

        [DBColumn("TaskProcessingStep")]
        public TaskProcessingStep TaskProcessingStep { get; set; }

        [DBColumn("LastRunDate")]
        public DateTime LastRunDate { get; set; }

        [DBColumn("NextRunDate")]
        public DateTime NextRunDate { get; set; }

        [DBColumn("RunCount")]
        public int RunCount { get; set; }

        [DBColumn("RunningTasksCount")]
        public int RunningTasksCount { get; set; }

        [DBColumn("WhenDeleted")]
        public DateTime WhenDeleted { get; set; }

        [DBColumn("WhenCompleted")]
        public DateTime WhenCompleted { get; set; }

        [DBColumn("BlockingFlag")]
        public bool BlockingFlag { get; set; }

        [DBColumn("SendEmail")]
        public bool SendEmail { get; set; }

        /// <summary>
        /// The four child objects are stored by reference and may be null.
        /// </summary>
        [DBColumn("Schedule_ref")]
        public Schedule Schedule { get; set; }

        [DBColumn("QFilterDevice_ref")]
        public QueryFilterDevice QueryFilterDevice { get; set; }

        [DBColumn("ScheduledReports_ref")]
        public ScheduledReports ScheduledReports { get; set; }

        [DBColumn("Discovery_ref")]
        public Discovery Discovery { get; set; }

        /// <summary>
        /// IP address to device ID of the devices the task has not done yet.
        /// </summary>
        public Dictionary<string, Guid> DevicesRemaining { get; private set; }

        public List<Guid> RecommendationIDs { get; private set; }

        /// <summary>
        /// Set when the service stops; a running task checks it and ends.
        /// </summary>
        public bool Shutdown { get; set; }

        /// <summary>
        /// This has the same effect as setting Shutdown directly. ProcessShutdown only ever sets it
        /// to true.
        /// </summary>
        public void SetShutdown(bool shutdownFlag)
        {
            this.Shutdown = shutdownFlag;
        }

        /// <summary>
        /// Asks the running task to stop.
        /// </summary>
        public void ProcessShutdown()
        {
            this.Shutdown = true;
        }

        public virtual void DoWork()
        {
        }

        /// <summary>
        /// The argument is ignored and the parameterless DoWork runs, so a derived task can
        /// override either overload.
        /// </summary>
        public virtual void DoWork(object o)
        {
            this.DoWork();
        }

        public bool HasParent()
        {
            return this.ParentID != Guid.Empty;
        }

        /// <summary>
        /// A blocking task runs at once on the caller's thread instead of the task queue.
        /// </summary>
        public bool IsTaskBlocking()
        {
            return this.BlockingFlag;
        }

        public QueryFilterDevice GetQueryFilterDevice()
        {
            return this.QueryFilterDevice;
        }

        public void AddDeviceToDevicesRemaining(string ipAddress, Guid deviceID)
        {
            // Assigning through the indexer means that adding an IP already present replaces its
            // device ID instead of throwing.
            this.DevicesRemaining[ipAddress] = deviceID;
        }

        public void RemoveDeviceFromDevicesRemaining(string ipAddress)
        {
            // Removing an IP that is not present does nothing.
            this.DevicesRemaining.Remove(ipAddress);
        }

        public void ClearDevicesRemaining()
        {
            this.DevicesRemaining.Clear();
        }

        public void InitializeDevicesRemaining(IDictionary<string, Guid> devices)
        {
            // The entries are copied into the existing dictionary rather than keeping the
            // caller's, so later changes to the source do not reach this task.
            this.DevicesRemaining.Clear();
            foreach (KeyValuePair<string, Guid> device in devices)
            {
                this.DevicesRemaining[device.Key] = device.Value;
            }
        }

        /// <summary>
        /// Forgets which device platform request each recommendation was sent in.
        /// </summary>
        public void ClearRecommendationsToEapID()
        {
            this.recommendationsToEapID.Clear();
        }

        public void CopyFromScheduledTask(ScheduledTask task, bool copyVersionFlag)
        {
            this.CopyTask(task, copyVersionFlag);
        }

        /// <summary>
        /// Copies the task's values; the schedule, filter, report and discovery objects are
        /// copied too (keeping their row IDs), the collections are copied.
        /// </summary>
        protected void CopyTask(TaskBase o, bool copyVersionFlag)
        {
            // ID and State are always copied, but DBVersion only when copyVersionFlag is set.
            // ScheduledTask's stale-data retry passes false so that the freshly read task keeps
            // its current version.
            this.ID = o.ID;
            this.State = o.State;
            if (copyVersionFlag)
            {
                this.DBVersion = o.DBVersion;
            }
            this.Name = o.Name;
            this.ParentID = o.ParentID;
            this.ParentName = o.ParentName;
            this.Status = o.Status;
            this.StatusMessage = o.StatusMessage;
            this.ErrorMessage = o.ErrorMessage;
            this.TaskJob = o.TaskJob;
            this.TaskType = o.TaskType;
            this.TaskProcessingStep = o.TaskProcessingStep;
            this.LastRunDate = o.LastRunDate;
            this.NextRunDate = o.NextRunDate;
            this.RunCount = o.RunCount;
            this.RunningTasksCount = o.RunningTasksCount;
            this.WhenDeleted = o.WhenDeleted;
            this.WhenCompleted = o.WhenCompleted;
            this.BlockingFlag = o.BlockingFlag;
            this.SendEmail = o.SendEmail;
            this.Schedule = o.Schedule == null ? null : (Schedule)o.Schedule.Copy();
            this.QueryFilterDevice = o.QueryFilterDevice == null ? null : (QueryFilterDevice)o.QueryFilterDevice.Copy();
            this.ScheduledReports = o.ScheduledReports == null ? null : (ScheduledReports)o.ScheduledReports.Copy();
            this.Discovery = o.Discovery == null ? null : (Discovery)o.Discovery.Copy();
            // Both collections are copied, so the two tasks never share them.
            // recommendationsToEapID, Shutdown and the database session are not copied.
            this.InitializeDevicesRemaining(o.DevicesRemaining);
            this.RecommendationIDs = new List<Guid>(o.RecommendationIDs);
        }

        protected internal override void LoadCollections(DBSession session)
        {
            // Clearing first means that loading twice does not merge old entries with the rows
            // read.
            this.DevicesRemaining.Clear();
            foreach (Dictionary<string, object> row in session.Select("SELECT IPAddress, DeviceID FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + DEVICES_REMAINING_TABLE + " WHERE ID = @ID", "@ID", this.ID))
            {
                // A NULL IPAddress becomes the key "". Two such rows collapse into one entry that
                // holds the later device ID.
                this.DevicesRemaining[(string)DBSession.FromDB(row["IPAddress"], typeof(string)) ?? string.Empty] = (Guid)DBSession.FromDB(row["DeviceID"], typeof(Guid));
            }
            this.RecommendationIDs.Clear();
            foreach (Dictionary<string, object> row in session.Select("SELECT Value_KEY_ID FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + RECOMMENDATIONS_TABLE + " WHERE ID = @ID", "@ID", this.ID))
            {
                this.RecommendationIDs.Add((Guid)DBSession.FromDB(row["Value_KEY_ID"], typeof(Guid)));
            }
        }

        protected internal override void SaveCollections(DBSession session)
        {
            // Deleting and then inserting makes the side tables match memory exactly, and an empty
            // collection leaves no rows. Each entry is its own INSERT, so 3 devices and 2
            // recommendations take 2 deletes plus 5 inserts.
            this.DeleteCollections(session);
            foreach (KeyValuePair<string, Guid> device in this.DevicesRemaining)
            {
                session.Execute("INSERT INTO " + DataConstants.QUERY_TABLE_PREFIX + "." + DEVICES_REMAINING_TABLE + " (ID, IPAddress, DeviceID) VALUES (@ID, @ip, @device)",
                    "@ID", this.ID, "@ip", device.Key, "@device", device.Value);
            }
            foreach (Guid recommendationID in this.RecommendationIDs)
            {
                session.Execute("INSERT INTO " + DataConstants.QUERY_TABLE_PREFIX + "." + RECOMMENDATIONS_TABLE + " (ID, Value_KEY_ID) VALUES (@ID, @rec)",
                    "@ID", this.ID, "@rec", recommendationID);
            }
        }

        protected internal override void DeleteCollections(DBSession session)
        {
            // Both deletes match on the task ID alone and remove every row for this task.
            session.Execute("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + DEVICES_REMAINING_TABLE + " WHERE ID = @ID", "@ID", this.ID);
            session.Execute("DELETE FROM " + DataConstants.QUERY_TABLE_PREFIX + "." + RECOMMENDATIONS_TABLE + " WHERE ID = @ID", "@ID", this.ID);
        }
    }
}

using System;
using System.Threading;
using Common;

namespace DataObjects
{
    /// <summary>
    /// A running task as the task managers track it: its ID (Guid), name, thread, status and the
    /// task itself. Two infos are equal when they are for the same task ID.
    /// </summary>
    public class TaskInfo
    {
        public TaskInfo(string name, Thread thread, TaskBase taskBase)
        {
            this.Name = name;
            this.Thread = thread;
            this.TaskBase = taskBase;
            this.Guid = taskBase != null ? taskBase.ID : Guid.Empty;
            this.Status = taskBase != null ? taskBase.Status : default(TaskStatus);
        }

        public Guid Guid { get; private set; }

        public string Name { get; private set; }

        public Thread Thread { get; private set; }

        public TaskBase TaskBase { get; private set; }

        public TaskStatus Status { get; set; }

        public TaskType TaskType
        {
            get { return this.TaskBase != null ? this.TaskBase.TaskType : default(TaskType); }
        }

        public void CopyFrom(TaskInfo o)
        {
            this.Guid = o.Guid;
            this.Name = o.Name;
            this.Thread = o.Thread;
            this.TaskBase = o.TaskBase;
            this.Status = o.Status;
        }

        public bool Equals(TaskInfo o)
        {
            return o != null && o.Guid == this.Guid;
        }

        public override bool Equals(object o)
        {
            return this.Equals(o as TaskInfo);
        }

        public override int GetHashCode()
        {
            return this.Guid.GetHashCode();
        }
    }
}

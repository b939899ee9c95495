using System;
using BusinessObjects;

namespace DataObjects
{
    /// <summary>
    /// Criteria of a task search.
    /// </summary>
    public class QueryFilterTask : QueryFilter
    {
        public QueryFilterTask()
        {
        }

        public QueryFilterTask(QueryFilterTaskVO vo)
            : this()
        {
            this.CopyFromVO(vo);
            this.TaskName = vo.TaskName;
        }

        public void AddTaskID(Guid taskID)
        {
            if (!this.TaskIDs.Contains(taskID))
            {
                this.TaskIDs.Add(taskID);
            }
        }
    }
}

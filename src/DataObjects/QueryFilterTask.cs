/*
 * Holds task search criteria, built empty or from a QueryFilterTaskVO, with task IDs added one at
 * a time.
 */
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
            // A VO without a task state leaves TaskStateFilter as it was.
            if (vo.TaskStateFilter.HasValue)
            {
                this.TaskStateFilter = vo.TaskStateFilter.Value;
            }
            this.StartTime = vo.StartTime;
            this.EndTime = vo.EndTime;
        }

        public void AddTaskID(Guid taskID)
        {
            // An ID already in the list is skipped, so adding the same task twice keeps one entry.
            if (!this.TaskIDs.Contains(taskID))
            {
                this.TaskIDs.Add(taskID);
            }
        }
    }
}

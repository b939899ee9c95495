using System;
using System.Data.SqlClient;
using Common;
using BusinessObjects;
using DataObjects;
    
namespace TaskManager
{
    /// <summary>
    /// Scheduled task for EAP jobs; saving retries on stale data and processing hands the task to
    /// EAPTaskManager.
    /// </summary>
    public class EAPScheduledTask : ScheduledTask
    {
        #region EAP ScheduledTask
        
        /// <summary>
        /// default constructor - used when new ScheduledTask is added to DB or
        /// when ScheduledTask must be initialized from the database
        /// </summary>
        public EAPScheduledTask()
            : base()
        {
        }

        /// <summary>
        /// Builds the task from a value object, so the first run is due at the schedule's start
        /// time rather than a computed later time.
        /// </summary>
        public EAPScheduledTask(ScheduledTaskVO sTaskVO)
            : base()
        {
            // All three copy flags are set, so the version is carried over along with the rest of
            // the value object.
            this.CopyFromVO(sTaskVO, true, true, true);
            this.NextRunDate = this.Schedule.StartTime;
            string st = " EAPScheduledTask constructor: Next Run time: "
                + this.NextRunDate.ToString("M/d/yy hh:mm");
            LocksmithLog.ServiceLogger.Debug(st);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="o"></param>
        public EAPScheduledTask(EAPScheduledTask o)
        {
            CopyFrom(o, true);
        }

        /// <summary>
        /// copy constructor used by DO model
        /// </summary>
        /// <param name="o"></param>
        public EAPScheduledTask(DataObjects.TaskBase o)
        {
            // The copy flag is false here, so the version of the data object is not copied.
            base.CopyFrom(o, false);
        }

        #endregion

        /// <summary>
        /// Copies the specified Object to "this" object
        /// </summary>
        /// <param name="o, bool copyVersionFlag"> Object to copy from, copyVersionFlag = true when you want to copy the version</param>
        public virtual void CopyFrom(EAPScheduledTask o, bool copyVersionFlag)
        {
            base.CopyFrom(o, copyVersionFlag);
        }

        /// <summary>
        /// Saves this object to the database or does an add if this is a new record.
        /// </summary>
        public override void Save()
        {
			Save(this, 0);
        }

		/// <summary>
		/// cnt counts stale-data retries already made; callers start at 0, and the success message
		/// is logged only when a retry got through.
		/// </summary>
		public virtual void Save(EAPScheduledTask o, int cnt)
        {
            try
            {
                base.Save(o);
                if (cnt > 0)
                {
                    string msgold = "*** Successful recovered from Database Stale Data error - saving "
                        + "EAPScheduledTask: " + o.ID;
                    LocksmithLog.ServiceLogger.Debug(msgold);  
                }
            }
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                // Connection and full-database errors are rethrown unchanged, because retrying
                // cannot help; only stale data is retried.
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseStaleData e)
            {
                // The old session holds the stale state, so a new session replaces it before any
                // retry.
                o.DB = new DataObjects.DBSession();    // retry with fresh DB object       
                // Retries happen only while cnt is 0 or 1; after that the failure is logged and
                // written to the event log, and not rethrown.
                if (cnt < 2)
                {
                    string st = "Warning - Database Stale Data error saving EAPScheduledTask object :" +
                    o.ID + ": to database (Retry# " + cnt + ") Reason: " + e.Message;  
                    LocksmithLog.ServiceLogger.Debug(st);
                    // The current row is reloaded and this object's values are copied onto it, so
                    // the save starts again from a fresh version. A task that is deleted or being
                    // deleted is not saved again.
                    ScheduledTask reload = (ScheduledTask) DataObjects.BaseDataObjects.Get(o.ID, typeof(ScheduledTask));
                    if (reload.State != State.Deleted && reload.State != State.Deleting)
                    {
                        // The flag is false, so the reloaded version is kept and not overwritten
                        // with the stale one.
                        reload.CopyFrom(o, false);
                        // The retry goes through the base Save with cnt + 1, so the count keeps
                        // growing across nested retries.
                        base.Save(reload, cnt + 1);
                    }
                }
                else
                {
                    string stack = "Error saving EAPScheduledTask object :" +
                    o.ID + ": to database - Exception Database Stale Data.  Reason: " + e.Message;  Common.LocksmithLog.ServiceLogger.Debug(stack);
                    // After the retries run out, the error is written to the event log so it shows
                    // even where debug logging is off.
                    System.Diagnostics.EventLog.WriteEntry("JetAdvantage Security Manager", stack, System.Diagnostics.EventLogEntryType.Error);
                }
            }
        }

        public override bool ProcessTask()
        {
            EAPTaskManager tMgr = new EAPTaskManager();
            return tMgr.ProcessTask(this);
        }
    }
}

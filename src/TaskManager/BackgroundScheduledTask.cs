namespace TaskManager
{
    using System;
    using System.Diagnostics;
    using BusinessObjects;
    using Common;
    using static Common.LocksmithLog;
    using DataObjects;
    using LocksmithCore;

    /// <summary>
    /// A scheduled task that is processed in the background.
    /// </summary>
    public class BackgroundScheduledTask : ScheduledTask
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundScheduledTask" /> class.
        /// </summary>
        public BackgroundScheduledTask()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of BackgroundScheduledTask from a BackgroundScheduledTaskVO.
        /// </summary>
        /// <param name="sTaskVO">
        /// The value object from which the new instance of Background ScheduledTask
        ///   is recreated.
        /// </param>
        public BackgroundScheduledTask(ScheduledTaskVO sTaskVO)
            : base()
        {
            // The three true flags tell CopyFromVO what to copy from the value object.
            CopyFromVO(sTaskVO, true, true, true);

            // Start Next Run Time from the time the service started.  This give the customer
            // a chance to know if their schedule is in accordance with their local time.
            NextRunDate = this.Schedule.StartTime; 
            // Only logged; the two-digit year and 12-hour format without AM/PM are for reading,
            // not for parsing.
            string message = " BackgroundScheduledTask constructor: Next Run time: " + this.NextRunDate.ToString("M/d/yy hh:mm");
            ServiceLogger.Debug(message);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundScheduledTask" /> class.
        /// </summary>
        /// <param name="o">
        /// Background ScheduledTask reference from which a new instance
        ///   of class BackgroundScheduledTask is created.
        /// </param>
        public BackgroundScheduledTask(BackgroundScheduledTask o)
            : base()
        {
            this.CopyFrom(o, true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundScheduledTask" /> class.
        /// </summary>
        /// <param name="o">
        /// Task reference from which a new instance of class
        ///   BackgroundScheduledTask is created.
        /// </param>
        public BackgroundScheduledTask(TaskBase o)
            : base()
        {
            // Copies without the DataObject version flag, so this copy does not take over the
            // source's stale-data check state.
            base.CopyFrom(o, false);
        }

        /// <summary>
        /// Copy this BackgroundScheduledTask object.
        /// </summary>
        /// <param name="o">Background ScheduledTask reference that copies data.</param>
        /// <param name="copyVersionFlag">
        /// The flag to decide whether to copy DataObject
        ///   version flag too.
        /// </param>
        public virtual void CopyFrom(BackgroundScheduledTask o, bool copyVersionFlag)
        {
            base.CopyFrom(o, copyVersionFlag);
        }

        /// <summary>
        /// Saves the ScheduledTask.
        /// </summary>
        public override void Save()
        {
            // Starts the retry counter at zero; the stale-data handler allows at most two retries.
            this.Save(this, 0);
        }

        /// <summary>
        ///     Saves the task to the database
        /// </summary>
        /// <param name="o">the task to save</param>
        /// <param name="cnt">the current retry cnt</param>
        public virtual void Save(
            BackgroundScheduledTask o,
            int cnt)
        {
            try
            {
                // Connection and database-full errors are rethrown to the caller; only stale-data
                // conflicts are retried here.
                base.Save(o);

                if (cnt > 0)
                {
                    string msg = "*** Successful recovered from Database Stale Data error - saving BackgroundScheduledTask: " + o.ID.ToString();
                    ServiceLogger.Debug(msg);
                }
            }
            catch (ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (ExceptionDatabaseFull)
            {
                throw;
            }
            catch (ExceptionDatabaseStaleData e)
            {
                // This exception is because of the DB version flag, so make a new 
                // session to clear it.
                o.DB = new DBSession();

                // We may have a conflict in saving the task to the DB.  If there is a
                //  conflict retry to correct the condition and return.  Don't correct the 
                //  Done State, code must perform a Done task save with the new WhenCompleted.
                if (cnt < 2)
                {
                    // Retries happen only while cnt is 0 or 1; a third conflict is logged as an
                    // error and not rethrown.
                    string exMsg = "Warning - Database Stale Data error saving BackgroundScheduledTask object :" +
                                   o.ID.ToString() + ": to database (Retry# " + cnt.ToString() + ") Reason: " + e.Message;
                    ServiceLogger.Warn(exMsg);

                    // Retrieve the latest task from the DB and copy this task's data onto it
                    ScheduledTask sTaskRetr = (ScheduledTask)BaseDataObjects.Get(o.ID, typeof(ScheduledTask));
                    // A task that is already Done or Deleted in the database is not overwritten,
                    // and this save is silently dropped.
                    if (sTaskRetr.State != State.Done && sTaskRetr.State != State.Deleted)
                    {
                        // The version flag is not copied, so sTaskRetr keeps the fresh version it
                        // just read and can save without another conflict.
                        sTaskRetr.CopyFrom(o, false);
                        // This calls the base Save overload, not this method, so a stale-data
                        // error thrown here is not caught by this handler.
                        base.Save(sTaskRetr, ++cnt);
                    }
                }
                else
                {
                    string exMsg = "Error saving BackgroundScheduledTask object :" + o.ID.ToString() +
                                   ": to database - Exception Database Stale Data.  Reason: " + e.Message;
                    ServiceLogger.Error(exMsg);
                    EventLog.WriteEntry(DataConstants.SMSvcName, exMsg, EventLogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// Process the scheduled task. 
        /// </summary>
        /// <returns> ScheduleTask processed successfully, or not. </returns>
        public override bool ProcessTask()
        {
            var taskMgr = new BackgroundTaskManager();
            return taskMgr.ProcessTask(this);
        }
    }
}

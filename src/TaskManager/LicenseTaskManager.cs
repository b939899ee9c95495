/*
 * Schedules and supervises a recurring license check. A one-shot Timer is armed through
 * SetNextEventTime and fires LicenseDispatchEvents, which starts a LicenseTask on its own thread
 * when no task is registered and then rearms the timer. All state is static and guarded by one
 * lock object, so the timer callback, task registration and shutdown share the same dictionary of
 * active tasks and the same next-run time. The interval is just under a day while LicenseMgr
 * reports a good connection and five seconds otherwise, and ResetHealthCheckTimeIfNeeded can pull
 * a distant run forward. DoWork idles until Shutdown is set, then stops the timer, signals the
 * registered tasks, waits briefly and aborts any that remain.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using Common;
using LocksmithCore;
using DataObjects;
using BusinessObjects;
using LocksmithBusinessLogic.Properties;
using LocksmithBusinessLogic;

namespace TaskManager
{


    /// <summary>
    /// Manages all currently executing license Tasks
    /// </summary>
    public class LicenseTaskManager : TaskManagerBase
    {
        /// <summary>
        /// Single lock shared by every static member; Monitor locks are reentrant, so DoWork can
        /// call ShutdownAllRunningTask and that can call ShutdownTask while the lock is already
        /// held.
        /// </summary>
        private static object licenseTaskManagerSyncObject = new object();

        /// <summary>
        /// The Executing tasks
        /// </summary>
        private static IDictionary<Guid, TaskInfo> activeTasks = new Dictionary<Guid, TaskInfo>();

        /// <summary>
        /// Last time ta user got an exception
        /// </summary>
        private static DateTime lastTimeLoggingError = DateTime.MaxValue;

        /// <summary>
        /// Last time ta user got an DB exception
        /// </summary>
        private static DateTime lastTimeLoggingDBError = DateTime.MaxValue;

        /// <summary>
        /// First time in license task execution
        /// </summary>
        private static bool firstTime = true;

        /// <summary>
        /// Timer that starts the license check
        /// </summary>
        private static Timer m_timer = new Timer(LicenseDispatchEvents, null, Timeout.Infinite, Timeout.Infinite);

        /// <summary>
        /// Next exec time to check license
        /// </summary>
        protected static DateTime m_nextTime;

        /// <summary>
        /// First do work callback from Timer to start process
        /// </summary>
        /// <param name="obj"></param>
        private static void LicenseDispatchEvents(object obj)
        {
            string errorMsg;
            string msg;
            string DBMsg;

            // The lock serializes this timer callback with Register, Unregister and
            // SetNextEventTime, so the Count check sees a consistent dictionary.
            lock (licenseTaskManagerSyncObject)
            {
                try
                {
                    LocksmithLog.ServiceLogger.Debug("LicenseTaskManager -DispatchEvents- doing work");
                    // The timer is created with due time and period both Infinite and is only ever
                    // armed as one-shot, so this disarm keeps a second callback from firing while
                    // the check runs; the finally block rearms it.
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                    // A new license task is started only when activeTasks is empty; if a task is
                    // still registered from an earlier run, this dispatch does nothing except
                    // reschedule.
                    if (LicenseTaskManager.Count() == 0)
                    {
                        LocksmithLog.ServiceLogger.Debug("  Doing License  Maintenance");
                        LicenseTask license = new LicenseTask(Guid.NewGuid());
                        license.Name = "License Task " + DateTime.Now.ToString("M/d/yy hh:mm");
                        license.State = State.Waiting;
                        // The task's DoWork runs on its own dedicated thread, so this callback
                        // returns without waiting for the license check to finish.
                        Thread thisThread = new Thread(new ThreadStart(license.DoWork));
                        thisThread.Name = license.Name;
                        thisThread.Start();
                    }
                    else
                    {
                        LocksmithLog.ServiceLogger.Debug("LicenseTaskManager- -DispatchEvents- Already running, skipping");
                    }
                }
                catch (ExceptionDatabaseConnection eDb)
                {
                    errorMsg = string.Format(LocksmithBusinessLogic.Properties.Resources.DatabaseConnectiveError);
                    DBMsg = "LicenseTaskManager.DispatchEvents - Skipping - DB Connection Error: " + eDb.Message;
                    LocksmithLog.DataLogger.Error(DBMsg);
                    // Setting this flag also makes ShutdownAllRunningTask skip its graceful wait
                    // and go straight to aborting the remaining tasks.
                    BizLogicMgr.Instance.HasCriticalDBError = true;
                    EventLog.WriteEntry("JetAdvantage Security Manager", errorMsg + " License", EventLogEntryType.Error);
                    // The return still runs the finally block, so a failed dispatch is rescheduled
                    // just like a successful one.
                    return;
                }
                catch (Exception e)
                {
                    errorMsg = string.Format(LocksmithBusinessLogic.Properties.Resources.TaskError, e.Message);
                    msg = "LicenseTaskManager.DispatchEvents - Skipping - Unexpected Error: " + e.ToString();
                    LocksmithLog.DataLogger.Error(msg);
                    EventLog.WriteEntry("JetAdvantage Security Manager", errorMsg + " License: " + e.ToString(), EventLogEntryType.Error);
                    return;
                }
                finally
                {
                    // Rearms the one-shot timer after every outcome; without it the check would
                    // never fire again, because the timer was disarmed at the start of the
                    // callback.
                    SetNextEventTime();
                }
            }
        }

        /// <summary>
        /// Computes the next due time from the connection state, records it in m_nextTime and arms
        /// the timer once with no period. It is called from DoWork to start the cycle, after every
        /// dispatch, and from ResetHealthCheckTimeIfNeeded.
        /// </summary>
        private static void SetNextEventTime()
        {
            TimeSpan tslen;

            lock (licenseTaskManagerSyncObject)
            {
                //If connection is down, check every five seconds
                //otherwise about once a day during normal operation
                if (LicenseMgr.LicenseConnectionOk)
                {
                    // 23 h 59 min is 86,340,000 ms, which fits in the int passed to Timer.Change
                    // below.
                    tslen = new TimeSpan(23, 59, 00); //one day
                }
                else
                {
                    tslen = new TimeSpan(0, 0, 5); //five seconds
                }
                // m_nextTime is the value ResetHealthCheckTimeIfNeeded compares against to decide
                // whether to shorten the wait.
                m_nextTime = DateTime.Now.Add(tslen);

                //Restart my timer.
                m_timer.Change((int)tslen.TotalMilliseconds, Timeout.Infinite);

                if (FirstTime == true)
                {
                    LocksmithLog.ServiceLogger.Debug("LicenseTaskManager.SetNextEventTime -Next run time: " + m_nextTime.ToString("M/d/yy hh:mm"));
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug("LicenseTaskManager.SetNextEventTime -Next run time: " + m_nextTime.ToString("M/d/yy hh:mm"));
                }
                // Cleared after the first scheduling, so FirstTime stays true only until
                // SetNextEventTime first completes.
                FirstTime = false;
            }
        }

        /// <summary>
        /// Plain unlocked accessors for the shared static timestamps, which start at
        /// DateTime.MaxValue.
        /// </summary>
        public static DateTime LastTimeLoggingError
        {
            get { return lastTimeLoggingError; }
            set { lastTimeLoggingError = value; }
        }

        public static DateTime LastTimeLoggingDBError
        {
            get { return lastTimeLoggingDBError; }
            set { lastTimeLoggingDBError = value; }
        }

        public static bool FirstTime
        {
            get { return firstTime; }
            set { firstTime = value; }
        }

        /// <summary>
        /// Shortens the wait only when the connection is down and the next run is more than five
        /// seconds away. With the next run 30 s away, 30 s &gt; 5 s, so the timer is rearmed for
        /// five seconds; with 3 s left nothing changes. While the connection is fine, the daily
        /// schedule is kept.
        /// </summary>
        public static void ResetHealthCheckTimeIfNeeded()
        {

            //If we are not successful, assume we are locked up and we want to try in 5 secs
            if (LicenseMgr.LicenseConnectionOk == false)
            {
                // Negative once the due time has passed, in which case the comparison below fails
                // and no reset happens.
                TimeSpan tsdiff = m_nextTime - DateTime.Now;
                TimeSpan tslen = new TimeSpan(0, 0, 5); //five second;
                if (tsdiff.CompareTo(tslen) > 0)
                {
                    LocksmithLog.ServiceLogger.Debug("LicenseTaskManager.ResetHealthCheckTimeIfNeeded - resetting timer ");
                    SetNextEventTime();
                }
            }
        }

        /// <summary>
        /// Next time the license check runs
        /// </summary>
        private static DateTime NextTime
        {
            get
            {
                lock (licenseTaskManagerSyncObject)
                {
                    return m_nextTime;
                }
            }
            set
            {
                lock (licenseTaskManagerSyncObject)
                {
                    m_nextTime = value;
                }
            }
        }

        /// <summary>
        /// Get the count of tasks.
        /// </summary>
        /// <returns>The count.</returns>
        public static int Count()
        {
            // Read under the lock so the count is consistent with concurrent Register and
            // Unregister calls.
            lock (licenseTaskManagerSyncObject)
            {
                return activeTasks.Count;
            }
        }

        /// <summary>
        /// Registers the specified task.
        /// </summary>
        /// <param name="taskInfoNew">The task.</param>
        /// <returns>True if the task was registered. False otherwise.</returns>
        public static bool Register(TaskInfo taskInfoNew)
        {
            TaskInfo taskInfo = null;
            lock (licenseTaskManagerSyncObject)
            {
                // A Guid that is already known updates the existing entry in place from the new
                // info and marks it Ready; an unknown Guid adds the passed object itself to the
                // dictionary.
                if (activeTasks.TryGetValue(taskInfoNew.Guid, out taskInfo))
                {
                    taskInfo.CopyFrom(taskInfoNew);
                    // just safe guarding with two copies of state
                    taskInfo.Status = TaskStatus.Ready;
                }
                else if (!activeTasks.ContainsKey(taskInfoNew.Guid))
                {
                    activeTasks.Add(taskInfoNew.Guid, taskInfoNew);
                }
            }
            // This logging runs outside the lock and dereferences taskInfoNew.Thread, so callers
            // must supply a non-null Thread.
            LocksmithLog.ServiceLogger.Debug("LicenseTaskManager - Registering " + taskInfoNew.Name + "  ThreadID:" + taskInfoNew.Thread.ManagedThreadId + " " + taskInfoNew.Guid.ToString());
            return true;
        }

        /// <summary>
        /// Unregisters the specified task.
        /// </summary>
        /// <param name="guid">The unique ID of the task to remove.</param>
        public static void Unregister(Guid guid)
        {
            TaskInfo taskInfo = null;
            lock (licenseTaskManagerSyncObject)
            {
                // Unknown Guids are ignored, so unregistering the same task twice is harmless.
                if (activeTasks.TryGetValue(guid, out taskInfo))
                {
                    activeTasks.Remove(guid);
                    LocksmithLog.ServiceLogger.Debug("UnRegistering LicenseTaskManager : " + taskInfo.Name + " " + taskInfo.Guid.ToString());
                }
            }
        }

         /// <summary>
        /// Shuts down the specified task.
        /// </summary>
        /// <param name="guid">The unique ID of the task to shutdown.</param>
        public override void ShutdownTask(Guid guid)
        {
            lock (licenseTaskManagerSyncObject)
            {
                LocksmithLog.ServiceLogger.Debug("LicenseTaskManager - ShutdownTask: " + guid.ToString());
                TaskInfo taskInfo = null;
                if (activeTasks.TryGetValue(guid, out taskInfo))
                {
                    // Shutdown is cooperative: this only sets the task's flag, and the task itself
                    // has to notice it and exit. Unknown Guids are ignored.
                    taskInfo.TaskBase.Shutdown = true;
                    LocksmithLog.ServiceLogger.Debug("Shutdown License task : " + taskInfo.Name + " " + taskInfo.Guid.ToString());
                }
            }
        }

        /// <summary>
        /// Shutdowns all running task
        /// </summary>
        public void ShutdownAllRunningTask()
        {
            LocksmithLog.ServiceLogger.Debug("LicenseTaskManager - ShutdownAllRunningTask");
            List<Guid> guildList = new List<Guid>();
            List<TaskInfo> taskInfoList = new List<TaskInfo>();
            bool ended = false;

            try
            {
                // Disarms the timer and pushes m_nextTime to MaxValue before signalling tasks, so
                // no new license task is dispatched while existing ones are being stopped.
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                m_nextTime = DateTime.MaxValue;

                lock (licenseTaskManagerSyncObject)
                {
                    foreach (KeyValuePair<Guid, TaskInfo> kv in activeTasks)
                    {
                        guildList.Add(kv.Key);
                    }
                    foreach (Guid g in guildList)
                    {
                        // Each registered task is asked to stop; ShutdownTask reacquires the lock
                        // that is already held here.
                        ShutdownTask(g);
                    }
                }
                int i = 0;
                if (BizLogicMgr.Instance.HasCriticalDBError == false)
                {
                    // Polls once a second for up to five seconds for activeTasks to become empty.
                    // When a critical DB error has been flagged, the wait is skipped and ended
                    // stays false.
                    for (; i < 5; i++)
                    {
                        Thread.Sleep(1000);
                        if (activeTasks.Count == 0)
                        {
                            LocksmithLog.ServiceLogger.Debug("LicenseTaskManager - ShutdownAllRunningTask completed in " + i + " seconds");
                            ended = true;
                            break;
                        }
                    }
                }
                if ((i >= 50) && (BizLogicMgr.Instance.HasCriticalDBError == false))
                {
                    LocksmithLog.ServiceLogger.Debug("LicenseTaskManager - ShutdownAllRunningTask - Waited 50 seconds for shutdown, giving up.");
                }
                // Reached when the wait was skipped or the tasks did not all leave within five
                // seconds.
                if (ended == false)
                {
                    LocksmithLog.ServiceLogger.Debug("LicenseTaskManager - ShutdownAllRunningTask - Killing any waiting processing that did not shutdown gracefully");
                    // Values are copied into a list first, so the abort loop does not enumerate
                    // activeTasks while aborted threads could still change it.
                    foreach (KeyValuePair<Guid, TaskInfo> kv in activeTasks)
                    {
                        taskInfoList.Add(kv.Value);
                    }
                    foreach (TaskInfo ti in taskInfoList)
                    {
                        LocksmithLog.ServiceLogger.Debug("LicenseTaskManager - ShutdownAllRunningTask - Aborting task: " + ti.Name + " " + ti.TaskBase.ID.ToString());
                        try
                        {
                            // Any exception from Abort is swallowed so the loop still reaches the
                            // remaining tasks.
                            ti.Thread.Abort();
                        }
                        catch (Exception)
                        {
                            //Task probably aborted normally
                        }
                    }
                }
            }
            finally
            {
                // Runs even if the shutdown steps above throw, so the license manager is removed
                // from TaskSupervisor however shutdown ends.
                TaskSupervisor.Instance.Unregister(LocksmithManager.License);
            }
        }

        /// <summary>
        /// Dos the work.
        /// </summary>
        public override void DoWork()
        {
            // Marks this manager Ready and arms the first license check; until then the timer,
            // created with an Infinite due time, never fires.
            Status = TaskStatus.Ready;
            LocksmithLog.ServiceLogger.Info("LicenseTaskManager - Started.");
            SetNextEventTime();
            // Polls the Shutdown flag every five seconds, so stopping can start up to five seconds
            // after the flag is set.
            while (Shutdown == false)
            {
                Thread.Sleep(5000);
            }
            if (Shutdown == true)
            {
                LocksmithLog.ServiceLogger.Debug("LicenseTaskManager - Stopping");
                // The whole stop sequence, including the wait of up to five seconds in
                // ShutdownAllRunningTask, runs under the shared lock, so timer callbacks and
                // Register calls block until it ends.
                lock (licenseTaskManagerSyncObject)
                {
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                    this.status = TaskStatus.Stopping;
                    ShutdownAllRunningTask();
                    this.status = TaskStatus.Stopped;
                }
                LocksmithLog.ServiceLogger.Debug("LicenseTaskManager - Stopped.");
            }
        }

        /// <summary>
        /// Gets all running tasks
        /// </summary>
        /// <returns>List of running tasks</returns>
        public override List<TaskInfoVO> GetRunningTasks()
        {
            throw new NotImplementedException("LicenseTaskManager - Get Running Tasks is not implemented");
        }

        /// <summary>
        /// Delete given task
        /// </summary>
        /// <param name="guid">The unique ID of the task.</param>
        public override void DeleteTask(Guid guid)
        {
            throw new NotImplementedException("LicenseTaskManager - Delete Task is not implemented");
        }
    }
}

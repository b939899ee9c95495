/*
 * Runs a maintenance job once a day on a thread of its own and keeps a static registry of the
 * maintenance tasks now running. A one-shot static timer fires MaintenanceDispatchEvents. That
 * method starts a new MaintenanceTask only when the registry is empty, then re-arms the timer for
 * 01:01:01 the next day. DoWork arms the first run and idles until its Shutdown flag is set.
 * ShutdownAllRunningTask then stops the timer, flags each registered task, waits briefly and
 * aborts the threads of tasks still registered. The registry, timer and next run time are static,
 * and most access to them takes one shared lock object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.Properties;
using LocksmithCore;

namespace TaskManager
{
    public class MaintenanceTaskManager : TaskManagerBase
    {
        /// <summary>
        /// Holds the time of the next dispatch; it stays at DateTime.MinValue until
        /// SetNextEventTime first runs and becomes DateTime.MaxValue during shutdown.
        /// </summary>
        protected static DateTime m_nextTime = new DateTime();

        public MaintenanceTaskManager() { }

        /// <summary>
        /// Lock shared by dispatch, scheduling, registry and shutdown code; C# lock is re-entrant,
        /// so ShutdownAllRunningTask can call ShutdownTask while already holding it.
        /// </summary>
        private static object maintenanceTaskManagerSyncObject = new object();
        /// <summary>
        /// Registry of running maintenance tasks keyed by Guid; entries come in through Register
        /// and leave through Unregister, and an empty registry is the condition for starting a new
        /// run.
        /// </summary>
        private static IDictionary<Guid, TaskInfo> activeTasks =
              new Dictionary<Guid, TaskInfo>();

        /// <summary>
        /// Created disarmed and with no period, so it fires only after SetNextEventTime gives it a
        /// due time, and each firing must re-arm it or no later runs happen.
        /// </summary>
        private static Timer m_timer = new Timer(new TimerCallback(MaintenanceDispatchEvents),
                                                         null, Timeout.Infinite, Timeout.Infinite);

        /// <summary>
        /// Timer callback; obj receives the null state given to the timer.
        /// </summary>
        private static void MaintenanceDispatchEvents(object obj)
        {
            lock (maintenanceTaskManagerSyncObject)
            {
                string alertText;
                try
                {
                    LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager.DispatchEvents- doing work");

                    // Stop Timer so that this synchronous polling instance does not overlap
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);

                    // A run starts only when no task is registered, so a run still going at the
                    // next due time makes that tick skip rather than start a second concurrent
                    // run.
                    if (Count() == 0)
                    {
                        LocksmithLog.ServiceLogger.Info("   Doing Maintenance Task processing");
                        MaintenanceTask task = new MaintenanceTask(Guid.NewGuid());
                        task.Name = ("Maintenance Task " + DateTime.Now.ToString("M/d/yy hh:mm"));
                        task.State = State.Enqueued;
                        // The task runs on its own thread, so this callback returns right away and
                        // holds the lock only long enough to start it.
                        Thread thread = new Thread(new ThreadStart(task.DoWork));
                        thread.Name = task.Name;
                        thread.Start();
                    }
                    else
                    {
                        LocksmithLog.ServiceLogger.Error("MaintenanceTaskManager- -DispatchEvents- Already running, skipping");
                    }
                }
                catch (ExceptionDatabaseConnection dbe)
                {
                    // Sets a global flag that ShutdownAllRunningTask reads to skip its graceful
                    // wait.
                    BizLogicMgr.Instance.HasCriticalDBError = true;
                    alertText = string.Format(Resources.DatabaseConnectiveError);
                    var msg = "MaintenanceTaskManager.DispatchEvents - Skipping - DB Connection Error: " + dbe.Message;
                    LocksmithLog.DataLogger.Error(msg);
                    EventLog.WriteEntry("HP JetAdvantage Security Manager", alertText + " Maintenance", EventLogEntryType.Error);
                    // Returning from the catch still runs the finally block, so the timer is
                    // re-armed for the next day even after a failure.
                    return;
                }
                catch (Exception ex)
                {
                    alertText = string.Format(Resources.TaskError, ex.Message);
                    var msg2 = "MaintenanceTaskManager.DispatchEvents - Skipping - Unexpected Error: " + ex.ToString();
                    LocksmithLog.DataLogger.Error(msg2);
                    EventLog.WriteEntry("HP JetAdvantage Security Manager", alertText + " Maintenance: " + ex.ToString(), EventLogEntryType.Error);
                    return;
                }
                finally
                {
                    // Re-arming in finally keeps the daily schedule alive whether the run started,
                    // was skipped or threw.
                    SetNextEventTime();
                    LocksmithLog.ServiceLogger.Info("   Done doing Maintenance Task processing");
                }
            }
        }

        /// <summary>
        /// Computes the delay to 01:01:01 tomorrow and arms the one-shot timer with it. Example:
        /// called at 14:30:00, today at 01:01:01 plus one day gives tomorrow 01:01:01, a due time
        /// of about 10 h 31 m 1 s.
        /// </summary>
        private static void SetNextEventTime()
        {
            lock (maintenanceTaskManagerSyncObject)
            {
                DateTime nextTime = DateTime.Now;
                nextTime = new DateTime(nextTime.Year, DateTime.Now.Month, DateTime.Now.Day, 1, 1, 1);

                nextTime = nextTime.AddDays(1);

                TimeSpan ts = nextTime.Subtract(DateTime.Now);
                // A negative delay falls back to 23 hours from now, since Timer.Change rejects
                // negative due times other than Timeout.Infinite.
                if (ts < TimeSpan.Zero)
                {
                    var twentythreehour = new TimeSpan(23, 0, 0);
                    nextTime = DateTime.Now.Add(twentythreehour);
                    ts = nextTime.Subtract(DateTime.Now);
                }
                // A period of Timeout.Infinite makes the timer fire once; the int cast drops
                // fractional milliseconds.
                m_timer.Change((int)ts.TotalMilliseconds,
                  Timeout.Infinite);
                m_nextTime = nextTime;

                LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager -Next time: " + m_nextTime.ToString("M/d/yy hh:mm"));
            }
        }

        /// <summary>
        /// Lock-guarded accessor for m_nextTime.
        /// </summary>
        private static DateTime NextTime
        {
            get
            {
                lock (maintenanceTaskManagerSyncObject)
                {
                    return m_nextTime;
                }
            }
            set
            {
                lock (maintenanceTaskManagerSyncObject)
                {
                    m_nextTime = value;
                }
            }
        }

        /// <summary>
        /// Number of registered tasks, read under the lock; MaintenanceDispatchEvents treats zero
        /// as the signal to start a run.
        /// </summary>
        public static int Count()
        {
            lock (maintenanceTaskManagerSyncObject)
            {
                return activeTasks.Count;
            }
        }


        /// <summary>
        /// Adds the task, or if its Guid is already present, copies the new data into the existing
        /// entry and marks it Running. It always returns true, and the log line dereferences
        /// taskInfoNew.Thread, so callers must pass a TaskInfo whose thread is set.
        /// </summary>
        public static bool Register(TaskInfo taskInfoNew)
        {
            TaskInfo taskInfo = null;
            lock (maintenanceTaskManagerSyncObject)
            {
                if (activeTasks.TryGetValue(taskInfoNew.Guid, out taskInfo))
                {
                    taskInfo.CopyFrom(taskInfoNew);
                    taskInfo.Status = TaskStatus.Running;
                }
                else
                {
                    if (!activeTasks.ContainsKey(taskInfoNew.Guid))
                    {
                        activeTasks.Add(taskInfoNew.Guid, taskInfoNew);
                    }
                }
            }

            LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager - Registering " + taskInfoNew.Name + "  ThreadID:" + taskInfoNew.Thread.ManagedThreadId + " " + taskInfoNew.Guid.ToString());
            return true;
        }

        /// <summary>
        /// Removes the entry for guid if present; an unknown guid does nothing.
        /// </summary>
        public static void Unregister(Guid guid)
        {
            TaskInfo taskInfo = null;

            // Unregister task being executed by this taskmanager.
            lock (maintenanceTaskManagerSyncObject)
            {
                if (activeTasks.TryGetValue(guid, out taskInfo))
                {
                    activeTasks.Remove(guid);
                    LocksmithLog.ServiceLogger.Debug("UnRegistering MaintenanceTaskManager : " + taskInfo.Name + " " + taskInfo.Guid.ToString());
                }
            }

        }

        
        /// <summary>
        /// Asks for a cooperative stop by setting the task's Shutdown flag; it neither waits for
        /// nor ends the thread, and an unknown guid is ignored.
        /// </summary>
        public override void ShutdownTask(Guid guid)
        {
            lock (maintenanceTaskManagerSyncObject)
            {
                LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager - ShutdownTask: " + guid.ToString());

                TaskInfo taskInfo = null;

                // Stop the Service
                if (activeTasks.TryGetValue(guid, out taskInfo))
                {
                    taskInfo.TaskBase.Shutdown = true;
                    LocksmithLog.ServiceLogger.Debug("Shutdown maintenance task : " + taskInfo.Name + " " + taskInfo.Guid.ToString());
                }
            }
        }

        /// <summary>
        /// Stops future runs, asks every registered task to stop, waits up to five seconds, then
        /// aborts the threads of tasks still registered; the finally block unregisters this manager
        /// from TaskSupervisor even if any of that throws.
        /// </summary>
        public void ShutdownAllRunningTask()
        {
            LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager - ShutdownAllRunningTask");

            // Keys are gathered first so the shutdown loop works from a fixed list of Guids.
            IList<Guid> guidsToCancel = new List<Guid>();
            bool completedShutDown = false;

            try
            {
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                m_nextTime = DateTime.MaxValue;  // Dont run any more jobs

                lock (maintenanceTaskManagerSyncObject)
                {
                    foreach (KeyValuePair<Guid, TaskInfo> pair in activeTasks)
                    {
                        guidsToCancel.Add(pair.Key);
                    }

                    foreach (Guid guid in guidsToCancel)
                    {
                        ShutdownTask(guid);
                    }
                }

                // wait five seconds for the tasks to shutdown
                int i = 0;
                // With a critical database error the wait is skipped, completedShutDown stays
                // false and the remaining tasks go straight to the abort step.
                if (!BizLogicMgr.Instance.HasCriticalDBError)
                {
                    // Polls once a second up to five times; the log shows the loop index, so a
                    // registry found empty after the first one-second sleep is reported as 0
                    // seconds.
                    for (; i < 5; ++i)
                    {
                        Thread.Sleep(1000);
                        if (activeTasks.Count == 0)
                        {
                            LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager - ShutdownAllRunningTask completed in " + i + " seconds");
                            completedShutDown = true;
                            break;
                        }
                    }
                }
                if (i >= 50 && !BizLogicMgr.Instance.HasCriticalDBError)
                {
                    LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager - ShutdownAllRunningTask - Waited 50 seconds for shutdown, giving up.");
                }

                // Force the ones that did not get shutdown to end
                if (!completedShutDown)
                {
                    LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager - ShutdownAllRunningTask - Killing any waiting processing that did not shutdown gracefully");
                    // Tasks are copied into a list first so the abort loop does not enumerate the
                    // dictionary itself.
                    IList<TaskInfo> lstTasksToKill = new List<TaskInfo>();
                    foreach (KeyValuePair<Guid, TaskInfo> pair in activeTasks)
                    {
                        lstTasksToKill.Add(pair.Value);
                    }
                    foreach (TaskInfo taskInfo in lstTasksToKill)
                    {
                        LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager - ShutdownAllRunningTask - Aborting task: " +
                                                taskInfo.Name + " " + taskInfo.TaskBase.ID.ToString());
                        try
                        {
                            // Exceptions from aborting a thread are swallowed so one failure does
                            // not stop the remaining aborts.
                            taskInfo.Thread.Abort();
                        }
                        catch (Exception) { }
                    }
                }
            }
            finally
            {
                TaskSupervisor.Instance.Unregister(LocksmithManager.MaintenanceTaskManager);
            }
        }

        //----------------------------------------------------------
        // * Override function from abstract base task
        //----------------------------------------------------------
        public override void DoWork()
        {
            Status = Common.TaskStatus.Running;
            LocksmithLog.ServiceLogger.Info("MaintenanceTaskManager - Started.");
            // The first dispatch is scheduled here, so no maintenance run happens until this
            // manager's DoWork has started.
            SetNextEventTime();

            // Don't exit
            while (this.Shutdown == false)
            {
                // The Shutdown flag is checked every five seconds, so a stop request can take up
                // to that long to be noticed.
                Thread.Sleep(5000);
            }

            if (this.Shutdown == true)
            {
                LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager - Stopping");
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                // Status becomes ShutdownRequested before tasks are stopped and
                // ShutdownAcknowleged only after ShutdownAllRunningTask returns, which can include
                // its wait of up to five seconds.
                this.status = Common.TaskStatus.ShutdownRequested;

                ShutdownAllRunningTask();
                this.status = Common.TaskStatus.ShutdownAcknowleged;

                LocksmithLog.ServiceLogger.Debug("MaintenanceTaskManager - Stopped.");
            }
        }

        public override List<TaskInfoVO> GetRunningTasks()
        {
            throw new NotImplementedException("Maintenance Task Manager - Get Running Tasks is not implemented");
        }

        public override void DeleteTask(Guid guid)
        {
            throw new NotImplementedException("Maintenance Task Manager - Delete Task is not implemented");
        }

    }
}

/*
 * Schedules periodic auto-group filter runs. A static one-shot timer fires
 * AutoGroupsDispatchEvents, which starts an AutoGroupsProcessor on a new thread only when no
 * auto-group task is registered, and then re-arms the timer for the next interval. Processors add
 * and remove themselves in the static activeTasks map through Register and Unregister. DoWork arms
 * the timer and idles until Shutdown is set. ShutdownAllRunningTask then stops the timer, asks
 * each registered task to stop, waits a few seconds, aborts leftover threads and unregisters the
 * manager from TaskSupervisor. Shared static state uses one lock object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithCore;
using log4net;
using Properties = LocksmithBusinessLogic.Properties;

namespace TaskManager
{
    /// <summary>
    /// Base for long-running managers: Shutdown is the stop request that a DoWork loop polls, and
    /// subclasses supply the shutdown, work and task-query operations.
    /// </summary>
    public abstract class TaskManagerBase
    {
        /// <summary>
        /// "run" flag
        /// </summary>
        protected bool signaled;
        private bool shutdown;
        private bool abort;
        /// <summary>
        /// Exposed through Status; AutoGroupsManager moves it from Executing to
        /// TerminationRequested to TaskTerminated.
        /// </summary>
        protected TaskStatus status = TaskStatus.NoStatus;

        public bool Shutdown
        {
            get { return shutdown; }
            set { shutdown = value; }
        }

        public bool Abort
        {
            get { return abort; }
            set { abort = value; }
        }

        public TaskStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        private Thread taskManagerThread;

        public Thread TaskManagerThread
        {
            get { return taskManagerThread; }
            set { taskManagerThread = value; }
        }

        public abstract void ShutdownTask(Guid guid);
        public abstract void DoWork();
        public abstract List<TaskInfoVO> GetRunningTasks();
        public abstract void DeleteTask(Guid guid);
    }


    public class AutoGroupsManager : TaskManagerBase
    {
        /// <summary>
        /// One lock shared by the timer callback, the scheduler and the Register, Unregister and
        /// Count calls made from processor threads.
        /// </summary>
        private static object autoGroupTaskManagerSyncObject = new object();
        /// <summary>
        /// Tasks registered by running processors, keyed by their Guid; a non-empty map makes the
        /// dispatcher skip a run.
        /// </summary>
        private static IDictionary<Guid, TaskInfo> activeTasks = new Dictionary<Guid, TaskInfo>();
        /// <summary>
        /// Created disarmed with Infinite due time and period. It fires only after SetNextEventTime
        /// arms it, and each arming is one-shot.
        /// </summary>
        private static Timer m_timer = new Timer(AutoGroupsDispatchEvents, null, Timeout.Infinite, Timeout.Infinite);
        protected static DateTime m_nextTime;
        
        /// <summary>
        /// Timer callback. It disarms the timer first, starts a processor thread only when Count()
        /// is zero, and re-arms in finally so the schedule continues after errors. The returns in
        /// the catch blocks still run finally. Count() and SetNextEventTime take the same lock
        /// again, which Monitor allows on the same thread.
        /// </summary>
        private static void AutoGroupsDispatchEvents(object obj)
        {
            lock (autoGroupTaskManagerSyncObject)
            {
                try
                {
                    LocksmithLog.ServiceLogger.Debug("AutoGroups.DispatchEvents- doing work");

                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                    if (Count() == 0)
                    {
                        LocksmithLog.ServiceLogger.Info("   Doing AutoGroups Task processing");

                        // The dispatcher does not wait for the processor: the new thread runs
                        // DoWork, which registers and unregisters the task itself.
                        AutoGroupsProcessor autoGroupsProcessor = new AutoGroupsProcessor(Guid.NewGuid())
                        {
                            Name = "AutoGroups Task " + DateTime.Now.ToString("M/d/yy hh:mm"),
                            State = State.ENABLED
                        };
                        Thread th = new Thread(new ThreadStart(autoGroupsProcessor.DoWork))
                        {
                            Name = autoGroupsProcessor.Name
                        };
                        th.Start();

                    }
                    else
                    {
                        LocksmithLog.ServiceLogger.Error("AutoGroups- -DispatchEvents- Already running, skipping");
                    }
                }
                catch (ExceptionDatabaseConnection edb)
                {
                    // Connection loss sets the global HasCriticalDBError flag. Later
                    // AutoGroupsProcessor runs then return without work, and
                    // ShutdownAllRunningTask skips its wait.
                    BizLogicMgr.Instance.HasCriticalDBError = true;

                    string logMessageSys = String.Format(Properties.Resources.DatabaseConnectiveError);
                    string logMessage = "AutoGroups.DispatchEvents - Skipping - DB Connection Error: " + edb.Message;
                    LocksmithLog.DataLogger.Error(logMessage);
                    EventLog.WriteEntry("HP JetAdvantage Security Manager", logMessageSys  + " AutoGroups", EventLogEntryType.Error);
                    return;
                }

                catch (Exception e)
                {
                    string logMessageSys = String.Format(Properties.Resources.TaskError, e.Message);
                    string logMessage = "AutoGroups.DispatchEvents - Skipping - Unexpected Error: " + e.ToString();
                    LocksmithLog.DataLogger.Error(logMessage);
                    EventLog.WriteEntry("HP JetAdvantage Security Manager", logMessageSys + " AutoGroups: " + e.ToString(), EventLogEntryType.Error);
                    return;
                }

                finally
                {
                    SetNextEventTime();
                    LocksmithLog.ServiceLogger.Info("   Done doing AutoGroups Task processing");
                }
            }
        }


        /// <summary>
        /// Arms the one-shot timer for autoGroupFilterExecutionFrequency from now and records that
        /// instant in m_nextTime. For example, a 30-minute frequency at 10:00 gives a due time of
        /// about 1,800,000 ms and an m_nextTime of 10:30.
        /// </summary>
        private static void SetNextEventTime()
        {
            lock (autoGroupTaskManagerSyncObject)
            {
                DateTime valueTime = DateTime.Now.Add(DataConstants.autoGroupFilterExecutionFrequency);
                TimeSpan ts = valueTime.Subtract(DateTime.Now);

                if (ts < TimeSpan.Zero)
                {
                    TimeSpan PollingFrequency = DataConstants.autoGroupFilterExecutionFrequency;
                    valueTime = DateTime.Now.Add(PollingFrequency);
                    ts = valueTime.Subtract(DateTime.Now);
                }

                m_timer.Change((int)ts.TotalMilliseconds, Timeout.Infinite);
                m_nextTime = valueTime;

                LocksmithLog.ServiceLogger.Debug("AutoGroupsTaskManager -Next time: " + m_nextTime.ToString("M/d/yy hh:mm"));
            }
        }
        

        private static DateTime NextTime
        {
            get
            {
                lock (autoGroupTaskManagerSyncObject)
                {
                    return m_nextTime;
                }
            }
            set
            {
                lock (autoGroupTaskManagerSyncObject)
                {
                    m_nextTime = value;
                }
            }
        }

        /// <summary>
        /// Number of registered auto-group tasks; zero is what allows the dispatcher to start a new
        /// run.
        /// </summary>
        public static int Count()
        {
            lock (autoGroupTaskManagerSyncObject)
            {
                return activeTasks.Count;
            }
        }

        /// <summary>
        /// Adds the task, or, if its Guid is already present, copies the new info into the existing
        /// entry and marks it Executing; it always returns true. The log line reads
        /// taskInfoNew.Thread, so a TaskInfo without a thread would throw there.
        /// </summary>
        public static bool Register(TaskInfo taskInfoNew)
        {
            TaskInfo task = null;
            lock (autoGroupTaskManagerSyncObject)
            {
                if (activeTasks.TryGetValue(taskInfoNew.Guid, out task))
                {
                    task.CopyFrom(taskInfoNew);
                    task.Status = TaskStatus.Executing;
                }
                else
                {
                    if (!activeTasks.ContainsKey(taskInfoNew.Guid))
                        activeTasks.Add(taskInfoNew.Guid, taskInfoNew);
                }
            }
            LocksmithLog.ServiceLogger.Debug("AutoGroupsTaskManager - Registering " + taskInfoNew.Name + "  ThreadID:" + taskInfoNew.Thread.ManagedThreadId + " " + taskInfoNew.Guid);
            return true;
        }


        /// <summary>
        /// An unknown Guid does nothing, so a second call or a call for a task that never
        /// registered has no effect.
        /// </summary>
        public static void Unregister(Guid guid)
        {
            TaskInfo task = null;
            lock (autoGroupTaskManagerSyncObject)
            {
                if (activeTasks.TryGetValue(guid, out task))
                {
                    activeTasks.Remove(guid);
                    LocksmithLog.ServiceLogger.Debug("UnRegistering AutoGroupsTaskManager : " + task.Name + " " + task.Guid);
                }
            }
        }

        /// <summary>
        /// Only sets the task's Shutdown flag, and the task must notice the flag itself. Unknown
        /// Guids are ignored.
        /// </summary>
        public override void ShutdownTask(Guid guid)
        {
            lock (autoGroupTaskManagerSyncObject)
            {

                LocksmithLog.ServiceLogger.Debug("AutoGroupsTaskManager - ShutdownTask: " + guid.ToString());

                TaskInfo task = null;
                if (activeTasks.TryGetValue(guid, out task))
                {
                    task.TaskBase.Shutdown = true;
                    LocksmithLog.ServiceLogger.Debug("Shutdown AutoGroups task : " + task.Name + " " + task.Guid);
                }
            }
        }

        /// <summary>
        /// Stops scheduling and requests shutdown of every registered task. It polls once a second,
        /// at most five times, for the map to empty, and skips that wait when a critical DB error
        /// is flagged. Threads of tasks still registered after that are aborted.
        /// </summary>
        public void ShutdownAllRunningTask()
        {
            LocksmithLog.ServiceLogger.Debug("AutoGroupsTaskManager - ShutdownAllRunningTask");

            List<Guid> allTaskToShutdown = new List<Guid>();
            List<TaskInfo> AllTasksToAbort = new List<TaskInfo>();
            bool bAllTasksStopped = false;

            try
            {
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                m_nextTime = DateTime.MaxValue;
                lock (autoGroupTaskManagerSyncObject)
                {
                    // Guids are collected first and then passed to ShutdownTask, which takes the
                    // same lock again on this thread.
                    foreach (KeyValuePair<Guid, TaskInfo> item in activeTasks)
                    {
                        allTaskToShutdown.Add(item.Key);
                    }

                    foreach (Guid guid in allTaskToShutdown)
                    {
                        this.ShutdownTask(guid);
                    }
                }

                int i = 0;

                //If we don't wait for the task to shut down, we write to a bad database connection and crash the service
                if (!BizLogicMgr.Instance.HasCriticalDBError)
                {
                    // With five one-second sleeps, the wait lasts at most about five seconds
                    // before falling through to the abort step.
                    for (i = 0; i < 5; i++)
                    {
                        Thread.Sleep(1000);
                        if (activeTasks.Count == 0)
                        {
                            LocksmithLog.ServiceLogger.Debug("AutoGroupsTaskManager - ShutdownAllRunningTask completed in " + i + " seconds");
                            bAllTasksStopped = true;
                            break;
                        }
                    }

                }

                if ((i >= 50) && !BizLogicMgr.Instance.HasCriticalDBError)
                {
                    LocksmithLog.ServiceLogger.Debug("AutoGroupsTaskManager - ShutdownAllRunningTask - Waited 50 seconds for shutdown, giving up.");
                }

                //Now abort any tasks that did not shutdown gracefully
                if (!bAllTasksStopped)
                {
                    LocksmithLog.ServiceLogger.Debug("AutoGroupsTaskManager - ShutdownAllRunningTask - Killing any waiting processing that did not shutdown gracefully");
                    // Values are copied under the lock so that the aborts below run without
                    // holding it.
                    lock (autoGroupTaskManagerSyncObject)
                    {
                        foreach (KeyValuePair<Guid, TaskInfo> item in activeTasks)
                        {
                            AllTasksToAbort.Add(item.Value);
                        }
                    }

                    foreach (TaskInfo task in AllTasksToAbort)
                    {
                        LocksmithLog.ServiceLogger.Debug("AutoGroupsTaskManager - ShutdownAllRunningTask - Aborting task: " + task.Name + " " + task.TaskBase.ID.ToString());
                        try
                        {
                            task.Thread.Abort();
                        }
                        catch (Exception e)
                        {
                            //expected - the thread may already have ended                                               
                        }
                    }
                }

            }
            finally
            {
                // Runs even if an exception escapes, so the manager is always removed from
                // TaskSupervisor.
                TaskSupervisor.Instance.Unregister(LocksmithManager.AutoGroupsMan);
            }

        }

        /// <summary>
        /// Arms the timer so the first run comes one interval after start, not immediately. It then
        /// polls Shutdown every five seconds, so a stop request can take up to about five seconds
        /// to be noticed.
        /// </summary>
        public override void DoWork()
        {
            Status = TaskStatus.Executing;
            LocksmithLog.ServiceLogger.Info("AutoGroupsTaskManager - Started.");

            SetNextEventTime();

            while (!Shutdown)
            {
                Thread.Sleep(5000);
            }

            if (Shutdown)
            {
                LocksmithLog.ServiceLogger.Debug("AutoGroupsTaskManager - Stopping");
                // Disable event processing
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                status = TaskStatus.TerminationRequested;
                ShutdownAllRunningTask();

                status = TaskStatus.TaskTerminated;
                LocksmithLog.ServiceLogger.Debug("AutoGroupsTaskManager - Stopped.");
            }
        }

        public override List<TaskInfoVO> GetRunningTasks()
        {
            throw new NotImplementedException("AutoGroups Task Manager - Get Running Tasks is not implemented");
        }

        public override void DeleteTask(Guid guid)
        {
            throw new NotImplementedException("AutoGroups Task Manager - Delete Task is not implemented");
        }

        public AutoGroupsManager() { }
    }

}

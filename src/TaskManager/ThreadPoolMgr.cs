/*
 * Launches queued tasks on the .NET thread pool one at a time, with a short pause between
 * launches. AddTaskToWaitQueue and RemoveTaskFromWaitQueue share a static queue and an ID
 * dictionary, and both take ThreadPoolMgrSyncObject. DoWork runs as a TaskSupervisor-managed loop
 * until its Shutdown flag is set, then unregisters so that ShutdownAll can finish.
 */
namespace TaskManager
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Common;
    using BusinessObjects;
    using LocksmithLog = Common.LocksmithLog;
    using DataObjects;

    public class ThreadPoolMgr : TaskManagerBase
    {
        private static object ThreadPoolMgrSyncObject = new object();
        /// <summary>
        /// Static, so every ThreadPoolMgr instance and every caller share the same queue.
        /// </summary>
        private static Queue eventQueue = Queue.Synchronized(new Queue());
        /// <summary>
        /// Holds the first task for each ID, but the queue receives every add. If the same ID is
        /// added twice, it is queued twice, and the first dequeue removes its dictionary entry.
        /// </summary>
        private static Dictionary<Guid, TaskBase> tasksInQuery = new Dictionary<Guid, TaskBase>();
        /// <summary>
        /// With a 30 ms pause after each loop, about 33 tasks per second at most are handed to the
        /// pool. A backlog of 100 tasks takes roughly 3 seconds to drain.
        /// </summary>
        private const int WAIT_TIME_BETWEEN_TASK_LAUNCH = 30;

        public ThreadPoolMgr()
		{
		}

        #region Members
        public static void AddTaskToWaitQueue(TaskBase task)
        {
            lock (ThreadPoolMgrSyncObject)
            {
                LocksmithLog.ServiceLogger.Debug(" - AddingTask - " + task.Name.ToString() + " id: " + task.ID.ToString());
                LocksmithLog.ServiceLogger.Debug(" # Tasks waiting in queue: - " + EventQueue.Count);

                if (!tasksInQuery.ContainsKey(task.ID))
                {
                    tasksInQuery.Add(task.ID, task);
                }
                EventQueue.Enqueue(task);
            }
        }

        public static Boolean RemoveTaskFromWaitQueue(out TaskBase task)
        {
            lock (ThreadPoolMgrSyncObject)
            {
                task = null;
                // Returns false without blocking when the queue is empty. DoWork then simply
                // sleeps and checks again.
                if (EventQueue.Count > 0)
                {
                    task = (TaskBase)EventQueue.Dequeue();
                    tasksInQuery.Remove(task.ID);
 
                    LocksmithLog.ServiceLogger.Debug(" - RemovingTask from queue - " + task.Name.ToString() + " id: " 
                                                        + task.ID.ToString());
                    LocksmithLog.ServiceLogger.Debug(" # Tasks waiting in queue: - " + EventQueue.Count);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion Members

        #region task mgr overloads
        /// <summary>
        /// Takes the waiting tasks off the queue one at a time and launches each on the thread
        /// pool, pausing WAIT_TIME_BETWEEN_TASK_LAUNCH milliseconds between launches, until
        /// shutdown.
        /// </summary>
        public override void DoWork()
        {
            Status = TaskStatus.Running;
            this.TaskManagerThread = Thread.CurrentThread;
            LocksmithLog.ServiceLogger.Info("ThreadPoolMgr - Started.");

            while (!Shutdown)
            {
                TaskBase task;
                if (RemoveTaskFromWaitQueue(out task))
                {
                    // Only hands the task over to the pool, so a long-running task does not hold
                    // up the next launch.
                    ThreadPool.QueueUserWorkItem(LaunchTask, task);
                }
                Thread.Sleep(WAIT_TIME_BETWEEN_TASK_LAUNCH);
            }

            // Unregistering removes THREAD_POOL_MGR from the supervisor, and ShutdownAll waits for
            // that to happen. Tasks still in the queue stay there.
            Status = TaskStatus.Shutdown;
            LocksmithLog.ServiceLogger.Debug("ThreadPoolMgr - Stopped, unregister from Task Manager");
            TaskSupervisor.Instance.Unregister(LocksmithManager.THREAD_POOL_MGR);
        }

        /// <summary>
        /// Runs one queued task on a pool thread: background tasks do their own work, the others
        /// run through the task made for their job.
        /// </summary>
        private static void LaunchTask(object o)
        {
            TaskBase task = (TaskBase)o;
            try
            {
                LocksmithLog.ServiceLogger.Debug("ThreadPoolMgr - Launching task - " + task.Name + " id: " + task.ID.ToString());
                // A BackgroundTask runs its own DoWork directly. Any other task is wrapped by
                // TaskFactory.CreateTask, which builds a Task from it, and that Task is then
                // executed.
                if (task is BackgroundTask)
                {
                    task.DoWork();
                }
                else
                {
                    Task threadPoolTask = TaskFactory.CreateTask(task);
                    threadPoolTask.ExecuteTask();
                }
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("ThreadPoolMgr - LaunchTask - Unexpected Error: " + e.ToString());
            }
        }

        public override List<TaskInfoVO> GetRunningTasks()
        {
            throw new NotImplementedException("ThreadPoolMgr - Get Running Tasks is not implemented");
        }

        public override void ShutdownTask(Guid guid)
        {
            // Ignores the guid and stops the whole launch loop.
            this.Shutdown = true;
        }

        public override void DeleteTask(Guid guid)
        {
            throw new NotImplementedException("ThreadPoolMgr - Delete Task is not implemented");
        }

        public static Queue EventQueue
        {
            get 
            {
                return eventQueue;
            }
        }

        public static Dictionary<Guid, TaskBase> TasksInQuery
        {
            get
            {
                return tasksInQuery;
            }
        }
        #endregion task mgr overloads
    }
}

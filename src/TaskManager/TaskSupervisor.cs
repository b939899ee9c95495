/*
 * Keeps one process-wide registry of task managers, keyed by LocksmithManager, and runs each
 * manager's DoWork on its own thread. Startup is two steps: Init creates the scheduled-task
 * manager, then InitRemainingTasks optionally starts the port listener, registers the other
 * managers and calls StartAll. Shutdown only sets each manager's Shutdown flag. The supervisor
 * then waits for managers to call Unregister, which takes them out of the dictionary. The port
 * listener has its own stop and restart path, which uses stoppingPortListenerFlag and polls until
 * the listener unregisters. Almost every member locks taskSupervisorSyncObject, and because C#
 * locks are reentrant, the nested calls between these methods on one thread do not deadlock.
 */
namespace TaskManager
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using BusinessObjects;
	using Common;
	using DataObjects;
	using LocksmithLog = Common.LocksmithLog;
	using System.Threading;


    /// <summary>
    /// oversees the start, stop and restart of internal tasks
    /// </summary>
    public sealed class TaskSupervisor
    {
        #region members
        /// <summary>
        /// Limits the shutdown polling. ShutdownAll and Wait check up to 60 times at 1 second each.
        /// RestartPortListner checks 60 / 3 = 20 times at 2 seconds each, which is up to 40
        /// seconds.
        /// </summary>
        private const int MAX_SECONDS_TO_WAIT_FOR_TASK_SHUTDOWN = 60;
        /// <summary>
        /// Guards the taskManagers dictionary, stoppingPortListenerFlag and scheduleTaskMgr.
        /// </summary>
        private static object taskSupervisorSyncObject = new object();
        /// <summary>
        /// A separate lock that makes restarts take turns. Because it is not the main lock,
        /// Unregister and the other members can still take taskSupervisorSyncObject while a restart
        /// is sleeping.
        /// </summary>
        private static object taskSupervisorRestartPortListenerSyncObject = new object();

        /// <summary>
        /// Holds only the thread started most recently; each new start overwrites it.
        /// </summary>
        private Thread thread;
        private static readonly TaskSupervisor instance = new TaskSupervisor();
        /// <summary>
        /// Set to true by ShutdownPortListner when it asks the listener to stop, and cleared only
        /// when the port listener unregisters. StartPortListner and Wait wait on this flag.
        /// </summary>
        private static bool stoppingPortListenerFlag = false;

        private ScheduleTaskManager scheduleTaskMgr;
        /// <summary>
        /// Holds at most one manager per enum key, because AddTaskManager ignores a key that is
        /// already present.
        /// </summary>
        private Dictionary<LocksmithManager, TaskManagerBase> taskManagers = 
            new Dictionary<LocksmithManager, TaskManagerBase>();
        #endregion members

        private TaskSupervisor()
        {
        }

        /// <summary>
        /// Must run before InitRemainingTasks. If it has not run, scheduleTaskMgr stays null and no
        /// scheduled-task manager gets registered.
        /// </summary>
        public void Init()
        {
            lock (taskSupervisorSyncObject)
            {
                LocksmithLog.ServiceLogger.Info("TaskSupervisor.Init - SELBELIA Starting");
                this.scheduleTaskMgr = new ScheduleTaskManager();

                // Passes 10 * 1000 = 10000 to the static scheduler; it does not depend on the
                // instance created on the line above.
                TaskManager.ScheduleTaskManager.SetNextEventTime(10 * 1000);
            }
        }

        /// <summary>
        /// Thread-pool callback used by RestartPortListnerBackGround. The state argument is ignored
        /// and the work is sent to the singleton's RestartPortListner.
        /// </summary>
        private static void RestartPortListener(object stateInfo)
        {
            Instance.RestartPortListner(null);
        }

        /// <summary>
        /// start tasks on init
        /// </summary>
        /// <param name="startSSLListner">option to not start SSl listner at this time</param>
        public void InitRemainingTasks(Boolean startSSLListner)
        {
            lock (taskSupervisorSyncObject)
            {
                LocksmithLog.ServiceLogger.Debug("TaskSupervisor - InitRemainingTasks - start SSL Listner: " + startSSLListner);
                // The listener is registered and started here, before the other managers. The
                // StartAll call below then only starts it again if its status is still NOT_STARTED
                // or COMPLETED.
                if (startSSLListner)
                {
                    this.StartPortListner(true);
                }
                // now start the rest of the tasks
                if (this.scheduleTaskMgr != null)
                {
                    Instance.AddTaskManager(LocksmithManager.SCHEDULED_TASKS, this.scheduleTaskMgr);
                }
                Instance.AddTaskManager(LocksmithManager.MAINTENANCE, new MaintenanceTaskManager());
                Instance.AddTaskManager(LocksmithManager.THREAD_POOL_MGR, new ThreadPoolMgr());
                Instance.AddTaskManager(LocksmithManager.LICENSE_MANAGER, new LicenseTaskManager());
                Instance.AddTaskManager(LocksmithManager.AUTO_GROUPS_MANAGER, new AutoGroupsManager()); 
                // Starts every registered manager whose status allows it, including any that were
                // registered earlier.
                Instance.StartAll();
                LocksmithLog.ServiceLogger.Debug("TaskSupervisor - InitRemainingTasks - started ");
            }
        }

        public static TaskSupervisor Instance
        {
            get
            {
                return instance;
            }
        }

        public static bool StoppingPortListenerFlag
        {
            get
            {
                lock (taskSupervisorSyncObject)
                {
                    return stoppingPortListenerFlag;
                }
            }

            set
            {
                lock (taskSupervisorSyncObject)
                {
                    stoppingPortListenerFlag = value;
                }
            }
        }

        private void AddTaskManager(LocksmithManager managerEnum, TaskManagerBase taskManager)
        {
            lock (taskSupervisorSyncObject)
            {
                // Adding a key that is already present is ignored silently, so calling
                // InitRemainingTasks twice keeps the managers created the first time.
                if (!this.taskManagers.ContainsKey(managerEnum))
                {
                    this.taskManagers.Add(managerEnum, taskManager);
                }
            }
        }

        #region startup shutdown methods

        public void StartAll()
        {
            LocksmithLog.ServiceLogger.Debug("TaskSupervisor - StartAll - Starting Task Managers.");
            lock (taskSupervisorSyncObject)
            {
                foreach (KeyValuePair<LocksmithManager, TaskManagerBase> paraKeyVal in this.taskManagers)
                {
                    // A manager is started only if it has never run or has finished. Managers in
                    // any other state, such as RUNNING or an error state, are skipped and not
                    // restarted.
                    if ((paraKeyVal.Value.Status == TaskStatus.NOT_STARTED) ||
                        (paraKeyVal.Value.Status == TaskStatus.COMPLETED))
                    {
                        this.thread = new Thread(new ThreadStart(paraKeyVal.Value.DoWork));
                        this.thread.Start();
                    }
                }
            }
        }

        /// <summary>
        /// restart the port listner, this is called from the soft restart button on config
        /// It spawns a new thread to following through on the port listner restart to allow the user to return
        /// to the browser page 
        /// </summary>
        public void RestartPortListnerBackGround()
        {
            LocksmithLog.ServiceLogger.Debug("TaskSupervisor.RestartPortListnerBackGround");
            // Returns at once. The stop, wait and start sequence runs on a thread-pool thread
            // through the static RestartPortListener callback.
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskSupervisor.RestartPortListener));
        }

        /// <summary>
        /// need to restart the port listner, one of the MRU/impex adapters has changed
        /// </summary>
        private void RestartPortListner(object stateInfo)
        {
            Boolean retVal = false;

            lock (taskSupervisorRestartPortListenerSyncObject)
            {
                LocksmithLog.ServiceLogger.Info("TaskSupervisor.RestartPortListner - stop and start port listner");

                //  stop the task
                this.ShutdownPortListner();

                // Polls every 2 seconds, up to 20 times. The listener counts as stopped once it is
                // no longer registered, meaning it has called Unregister.
                for (int ii = 0; ii < (MAX_SECONDS_TO_WAIT_FOR_TASK_SHUTDOWN / 3); ii++)
                {
                    System.Threading.Thread.Sleep(2000);

                    if (!this.PortListnerIsRunning())
                    {
                        LocksmithLog.ServiceLogger.Debug("TaskSupervisor.RestartPortListner done waiting ");
                        retVal = true;

                        break;
                    }
                }

                // If the listener has not unregistered after about 40 seconds, the restart is
                // abandoned. No new listener is started, and the old one stays registered with its
                // Shutdown flag set.
                if (!retVal)
                {
                    LocksmithLog.ServiceLogger.Error("TaskSupervisor.RestartPortListner did not stop in time ");
                    return;
                }

                //  now start it up again
                StartPortListner(true);
            }
        }

        /// <summary>
        /// Checks registration only, not the task's Status, and reads the dictionary under the
        /// lock.
        /// </summary>
        public Boolean PortListnerIsRunning()
        {
            lock (taskSupervisorSyncObject)
            {
                foreach (KeyValuePair<LocksmithManager, TaskManagerBase> paraKeyVal in this.taskManagers)
                {
                    if (paraKeyVal.Key == LocksmithManager.PORT_LISTENER)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// called from outside, has no retry count property to pass
        /// </summary>
        /// <param name="startTaskImmediately"></param>
        public void StartPortListner(Boolean startTaskImmediately)
        {
            LocksmithLog.ServiceLogger.Info("TaskSupervisor.StartPortListner - Starting Port Listner");
            // Starts the recursive retry sequence with a count of 0.
            this.StartPortListner(startTaskImmediately, 0);
            LocksmithLog.ServiceLogger.Debug("TaskSupervisor.StartPortListner - completed");
        }

        /// <summary>
        /// start the port listner, typically do to the an event on MRU/impex Web page
        /// </summary>
        /// <param name="startTaskImmediately"></param>
        /// <param name="retryCount"></param>
        private void StartPortListner(Boolean startTaskImmediately, int retryCount)
        {
            Boolean doesExist = false;
            TaskManagerBase task = null;

            // Only logs once the count passes 2. The method still goes on with the start attempt
            // after logging.
            if (retryCount > 2)
            {
                LocksmithLog.ServiceLogger.Error("TaskSupervisor - StartPortListner - ERROR exceeded retryCount: " + retryCount);
            }

            //  check if the port listner is shutting down , if so then wait
            if (StoppingPortListenerFlag)
            {
                LocksmithLog.ServiceLogger.Debug("TaskSupervisor - StartPortListner - while shutting down, wait and retry ");
                this.Wait();

                // The retry call runs the rest of the start sequence itself, so this call returns.
                this.StartPortListner(startTaskImmediately, retryCount = retryCount + 1);
                return;
            }

            lock (taskSupervisorSyncObject)
            {
                LocksmithLog.ServiceLogger.Debug("TaskSupervisor - StartPortListner - retryCount: " + retryCount);

                // Finds the registered listener, if there is one.
                foreach (KeyValuePair<LocksmithManager, TaskManagerBase> paraKeyVal in this.taskManagers)
                {
                    if (paraKeyVal.Key == LocksmithManager.PORT_LISTENER)
                    {
                        doesExist = true;
                        task = paraKeyVal.Value;
                    }
                }

                // Registers a new listener when none exists. If startTaskImmediately is false, the
                // new listener stays NOT_STARTED until a later StartAll or StartPortListner(true)
                // runs it.
                if (!doesExist)
                {
                    task = new DirectSSLListenerTaskManager();
                    Instance.AddTaskManager(LocksmithManager.PORT_LISTENER, task);
                }
            }

            //  we have the task, take action based on the state
            if (task == null)
            {
                LocksmithLog.ServiceLogger.Error("TaskSupervisor - StartPortListner  Error - task object is null");
                return;
            }

            // Only NOT_STARTED or COMPLETED can lead to a new thread. Running states are left
            // alone, and error states are only logged.
            switch (task.Status)
            {
                case Common.TaskStatus.NOT_STARTED:
                case Common.TaskStatus.COMPLETED:
                    LocksmithLog.ServiceLogger.Debug("TaskSupervisor - StartPortListner  Starting the task ");

                    if (startTaskImmediately)
                    {
                        this.thread = new Thread(new ThreadStart(task.DoWork));
                        this.thread.Start();
                    }
                    break;

                case Common.TaskStatus.ERROR:
                case Common.TaskStatus.ERROR_CONFIGURING:
                case Common.TaskStatus.ERROR_COULD_NOT_START:
                case Common.TaskStatus.NO_LICENSE:
                case Common.TaskStatus.SHUTTING_DOWN:
                case Common.TaskStatus.TIMEOUT:
                case Common.TaskStatus.UNKNOWN:
                    LocksmithLog.ServiceLogger.Error("TaskSupervisor - StartPortListner  Error - task is in an invalid state: " + task.Status);
                    break;

                case Common.TaskStatus.CONFIGURING:
                case Common.TaskStatus.RUNNING:
                case Common.TaskStatus.STARTING:
                    LocksmithLog.ServiceLogger.Debug("TaskSupervisor - StartPortListner  Task is already running, skipping");
                    break;

                // A WAITING listener is handled like a pending stop: wait up to 60 seconds, then
                // retry with retryCount + 1.
                case Common.TaskStatus.WAITING:
                    LocksmithLog.ServiceLogger.Debug("TaskSupervisor - StartPortListner - while shutting down, wait and retry ");
                    this.Wait();
                    this.StartPortListner(startTaskImmediately, retryCount = retryCount + 1);
                    break;

                default:
                    LocksmithLog.ServiceLogger.Error("TaskSupervisor - StartPortListner  Error - task is in an invalid state: " + task.Status);
                    break;
            }
        }

        /// <summary>
        /// pause for a maximum of 60 seconds, looking for the port listner to shutdown 
        /// </summary>
        private void Wait()
        {
            // Returns early as soon as Unregister clears the flag; otherwise it returns after 60
            // one-second sleeps.
            for (int ii = 0; ii < MAX_SECONDS_TO_WAIT_FOR_TASK_SHUTDOWN; ii++)
            {
                System.Threading.Thread.Sleep(1000);

                if (!StoppingPortListenerFlag)
                {
                    LocksmithLog.ServiceLogger.Debug("TaskSupervisor - StartPortListner - done waiting ");
                    break;
                }
            }
        }

        public void ShutdownPortListner()
        {
            LocksmithLog.ServiceLogger.Info("TaskSupervisor - ShutdownPortListner");

            lock (taskSupervisorSyncObject)
            {
                Boolean found = false;
                foreach (KeyValuePair<LocksmithManager, TaskManagerBase> paraKeyVal in this.taskManagers)
                {
                    if (paraKeyVal.Key == LocksmithManager.PORT_LISTENER)
                    {
                        found = true;
                        // Sets the flag only on the first request, so a second call while a stop
                        // is pending does nothing. The field is written directly because this lock
                        // is already held.
                        if (paraKeyVal.Value.Shutdown == false)
                        {
                            paraKeyVal.Value.Shutdown = true;
                            stoppingPortListenerFlag = true;
                            LocksmithLog.ServiceLogger.Debug("TaskSupervisor - ShutdownPortListner - settting shutdown flag");
                        }
                        else
                        {
                            LocksmithLog.ServiceLogger.Debug("TaskSupervisor - ShutdownPortListner - already shutdown, skipping");
                        }
                    }
                }

                if (!found)
                {
                    LocksmithLog.ServiceLogger.Debug("TaskSupervisor - ShutdownPortListner - Not found - cannnot shutdown, skipping");
                }
            }
            LocksmithLog.ServiceLogger.Debug("TaskSupervisor.ShutdownPortListner - completed");
        }
       
        /// <summary>
        /// shutdown all tasks, this is called when the Service is being stopped
        /// </summary>
        public void ShutdownAll()
        {
            LocksmithLog.ServiceLogger.Info("TaskSupervisor - starting shutdown");
            lock (taskSupervisorSyncObject)
            {
                // if no managers added, still shut down scheduled
                if ((this.taskManagers.Count == 0) && (this.scheduleTaskMgr != null))
                {
                    this.scheduleTaskMgr.Shutdown = true;
                }

                foreach (KeyValuePair<LocksmithManager, TaskManagerBase> paraKeyVal in this.taskManagers)
                {
                    if (paraKeyVal.Value != null)
                    {
                        // Null entries are skipped. Setting the flag only signals the manager;
                        // each manager is expected to notice it and call Unregister.
                        paraKeyVal.Value.Shutdown = true;
                    }
                }
            }

            //  wait for all threads to shutdown
            int ii;
            // Polls once per second until every manager has unregistered. For example, if the
            // dictionary is empty at the third check, ii is 2 and the log says 2 seconds.
            for (ii = 0; ii < MAX_SECONDS_TO_WAIT_FOR_TASK_SHUTDOWN; ii++)
            {
                System.Threading.Thread.Sleep(1000);

                if (this.taskManagers.Count == 0)
                {
                    LocksmithLog.ServiceLogger.Debug("TaskSupervisor - ShutdownAll completed in " + ii + " seconds");
                    break;
                }
            }

            // ii reaches 60 only when the loop ran to the end without the dictionary emptying.
            if (ii >= MAX_SECONDS_TO_WAIT_FOR_TASK_SHUTDOWN)
            {
                LocksmithLog.ServiceLogger.Debug("TaskSupervisor - ShutdownAll - Waited 60 seconds for shutdown, giving up.");
            }

            LocksmithLog.ServiceLogger.Info("TaskSupervisor - shutdown returning ");
        }

        /// <summary>
        /// Unregister the given task manager
        /// </summary>
        /// <param name="lsMgr"></param>
        public void Unregister(LocksmithManager lsMgr)
        {
            string msg;
            lock (taskSupervisorSyncObject)
            {
                msg = "TaskSupervisor - Unregister - Task: " + lsMgr;
                LocksmithLog.ServiceLogger.Debug(msg);

                if (this.taskManagers.ContainsKey(lsMgr))
                {
                    // Removing the port listener also clears the stop flag. This is what releases
                    // the waits in Wait and StartPortListner, and lets RestartPortListner see the
                    // listener as stopped.
                    if (lsMgr == LocksmithManager.PORT_LISTENER)
                    {
                        this.taskManagers.Remove(lsMgr);
                        stoppingPortListenerFlag = false;
                    }
                    else
                    {
                        this.taskManagers.Remove(lsMgr);
                    }

                    msg = "TaskSupervisor - Unregistered - Task: " + lsMgr;
                    LocksmithLog.ServiceLogger.Debug(msg);
                }
            }
            // Written whether or not the key was registered.
            LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr - Successfully unregistered task: " + lsMgr);
        }
        #endregion startup shutdown methods


        /// <summary>
        /// forward the delete call to the scheduled task manager
        /// </summary>
        /// <param name="guid"></param>
        public void DeleteScheduledTask(Guid guid)
        {
            lock (taskSupervisorSyncObject)
            {
                LocksmithLog.ServiceLogger.Debug("TaskSupervisor - Deleting task " + guid + ", for Task Manager " );

                // Does nothing if the scheduled-task manager is not registered.
                if (this.taskManagers.ContainsKey(LocksmithManager.SCHEDULED_TASKS))
                {
                    this.taskManagers[LocksmithManager.SCHEDULED_TASKS].DeleteTask(guid);
                }
            }
        }

        /// <summary>
        /// forward the get tasks to the scheduled task manager
        /// </summary>
        /// <param name="filterVO"></param>
        /// <returns></returns>
        public IList<TaskInfoVO> GetRunningTasks(QueryFilterTaskVO filterVO)
        {
            IList<TaskInfoVO> tasks = new List<TaskInfoVO>();
            LocksmithLog.ServiceLogger.Debug("TaskSupervisor - GetRunningTasks");

            lock (taskSupervisorSyncObject)
            {
                // If the scheduled-task manager is not registered, the result stays an empty list.
                if (this.taskManagers.ContainsKey(LocksmithManager.SCHEDULED_TASKS))
                {
                    tasks = this.taskManagers[LocksmithManager.SCHEDULED_TASKS].GetRunningTasks();
                }


                // An empty TaskName returns every task. Otherwise string.Contains does an ordinal,
                // case-sensitive substring match, so "Scan" matches "Nightly Scan" but not "scan
                // job".
                if (filterVO.TaskName.Equals(string.Empty))
                {
                    return tasks;
                }
                else
                {
                    return tasks.Where(t => t.Name.Contains(filterVO.TaskName)).ToList<TaskInfoVO>();
                }
            }
        }

        public void ShutdownTask(LocksmithManager managerEnum, Guid guid)
        {
            LocksmithLog.ServiceLogger.Debug("TaskSupervisor - Stopping task " + guid + ", for Task Manager " + managerEnum);
            lock (taskSupervisorSyncObject)
            {
                if (this.taskManagers.ContainsKey(managerEnum))
                {
                    // For the port listener the guid is ignored and the whole listener is told to
                    // stop. Other managers get the guid.
                    if (managerEnum == LocksmithManager.PORT_LISTENER)
                    {
                        // this stoppage signal is specific to the port listner task type  
                        this.ShutdownPortListner();
                    }
                    else
                    {
                        this.taskManagers[managerEnum].ShutdownTask(guid);
                    }
                }
            }
        }

        public ScheduleTaskManager ScheduleTaskManager
        {
            get
            {
                // Stays null until Init has run.
                return this.scheduleTaskMgr;
            }
        }

    }
}

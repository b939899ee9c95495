/*
 * Runs stored scheduled tasks and tracks their workers. A one-shot timer repeatedly calls
 * DispatchEvents. Once the server configuration and database are healthy, it fetches tasks whose
 * run time has come and calls ProcessTask on each; otherwise it retries the database, performs the
 * one-time startup and writes throttled status logs. Workers report back through Register,
 * UpdateTaskWorkRemainingStatus and Unregister, which keep three static dictionaries (parent to
 * workers, running workers, parent aggregate state) in step under scheduleTaskSyncObject and write
 * progress, status and next-run data into the ScheduledTask records. A parent with no children
 * left pending in the database is dropped from memory and its record is moved to Pending for its
 * next cycle or to Completed. Init runs first; DoWork then arms the timer and at shutdown signals,
 * waits for and finally aborts the running workers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BusinessObjects;
using Common;
using DataObjects;
using log4net;
using LocksmithBusinessLogic;
using Properties = LocksmithBusinessLogic.Properties;


namespace TaskManager
{
  /// <summary>
  /// All state is static, so every instance sees the same dictionaries, flags and timer, including
  /// the short-lived instances created inside its own methods.
  /// </summary>
  public class ScheduleTaskManager :TaskManagerBase
  {
    #region Constructor

    public ScheduleTaskManager()
    {
    }


    #endregion

    #region DataObjectManager API

    /// <summary>
    /// Runs InitDBTaskInfo only while no critical database error is flagged. A connection failure
    /// sets HasCriticalDBError, which sends later DispatchEvents ticks down the retry path. A full
    /// database, a certificate failure or any other exception is logged and written to the event
    /// log, but leaves the flag as it is.
    /// </summary>
    public void Init()
    {
      try
      {
        if (BizLogicMgr.Instance.HasCriticalDBError == false)
        {
          InitDBTaskInfo();
        }
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        string errMsg = string.Format(Properties.Resources.DatabaseConnectiveError);
        LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.Init: " + errMsg);
        EventLog.WriteEntry("JetAdvantage Security Manager", errMsg, EventLogEntryType.Error);
        BizLogicMgr.Instance.HasCriticalDBError = true;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        string errMsg = string.Format(Properties.Resources.DatabaseErrorFull);
        LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.Init: " + errMsg);
        EventLog.WriteEntry("JetAdvantage Security Manager", errMsg, EventLogEntryType.Error);
      }
      catch (LocksmithCore.ExceptionCertificateProcessing e)
      {
        string errMsg = string.Format(Properties.Resources.TaskCertificateProcessingError);
        LocksmithLog.ServiceLogger.Warn("ScheduleTaskManager.init: " + e.Message);
        EventLog.WriteEntry("JetAdvantage Security Manager", errMsg, EventLogEntryType.Error);
      }
      catch (Exception ex)
      {
        string errMsg = string.Format(Properties.Resources.TaskError, Properties.Resources.InternalError);
        LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.Init: Unexpected Error: " + ex.ToString());
        EventLog.WriteEntry("JetAdvantage Security Manager",  errMsg + " ScheduleTaskManager: " + ex.ToString(), EventLogEntryType.Error);
      }
    }

    /// <summary>
    /// Timer callback. Taking dispatchEventsSynObject with TryEnter lets only one callback do work
    /// at a time; a callback that finds the lock taken returns at once. The callback that holds the
    /// lock re-arms the timer 5000 ms ahead in its finally block on every exit path, including the
    /// early returns below. The healthy branch processes due tasks; the other branch retries the
    /// database, completes startup and logs throttled status.
    /// </summary>
    private static void DispatchEvents(object obj)
    {
      bool taken = false;
      bool lastConnectionOk = false;
      // Stopping the one-shot timer before taking the lock keeps it disarmed while a dispatch
      // runs; the SetNextEventTime call in the finally block is what re-arms it.
      m_timer.Change(-1, -1);
      if (Monitor.TryEnter(dispatchEventsSynObject))
      {
        try
        {
          #region do work
          // Work is done only when startup has initialised the server configuration through
          // BizLogicMgr.Init and no database error is outstanding.
          if (BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized && BizLogicMgr.Instance.HasCriticalDBError == false)
          {
            if (didFirstTimeAllSetupLogging == false)
            {
              LocksmithLog.ServiceLogger.Debug("ScheduleTaskMgr.DispatchEvent - Processing waiting tasks - DB, Licensing, etc. setup correctly");
              didFirstTimeAllSetupLogging = true;
            }
            DBSession session = null;
            IList tasksWaiting = new List<ScheduledTask>();
            try
            {
              session = new DBSession();
              // DateTime.Now is the cut-off passed to the query, and the returned tasks are
              // processed in the order the session returns them.
              tasksWaiting = session.GetListOfScheduledTasksWaitingToBeProcessed(DateTime.Now);
            }
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
              // This timestamp is shared with LogServerConfigStatus and LogDBConfigStatus, so the
              // three together write at most one debug line per 30 minutes. The event log entry
              // needs lastConnectionOk, which is true only while the timestamp still holds its
              // MaxValue starting value; the field is only ever set to DateTime.Now afterwards, so
              // that entry is written once.
              if (ShouldLogError(lastTimeLoggingDBOrServerConfigError, out lastConnectionOk))
              {
                LocksmithLog.ServiceLogger.Debug("ScheduleTaskMgr.DispatchEvent - DB Connection Error - skipping");
                if (lastConnectionOk)
                {
                  string errMsg = string.Format(Properties.Resources.DatabaseConnectiveError);
                  EventLog.WriteEntry("JetAdvantage Security Manager", errMsg, EventLogEntryType.Error);
                }
                lastTimeLoggingDBOrServerConfigError = DateTime.Now;
              }
              // The flag sends later ticks to RetryDBConnection instead of querying again. The
              // return still runs the outer finally, so the timer is re-armed.
              BizLogicMgr.Instance.HasCriticalDBError = true;
              return;
            }
            catch (Exception e)
            {
              // Any other failure skips only this tick. The database flag is left alone, so the
              // next tick queries again.
              string errMsg = "ScheduleTaskManager.DispatchEvents - Skipping - Unexpected Error getting DB Tasks: " + e.ToString();
              LocksmithLog.DataLogger.Error(errMsg);
              return;
            }
            finally
            {
              // The session is closed whether the query succeeded or failed, before any task is
              // processed.
              if (session != null)
                session.CloseSession();
            }


            var scheduledTaskManager = new ScheduleTaskManager();
            // ProcessTask runs on this timer thread while dispatchEventsSynObject is held, so the
            // time spent in the tasks delays the next tick.
            foreach (ScheduledTask task in tasksWaiting)
            {
              LocksmithLog.DataLogger.Debug("ScheduleTaskMgr - processing task " + task.Name);
              task.ProcessTask();
            }
          }
          else
          {
            // Retrying first means a successful database test lets startup run in this same tick.
            if (BizLogicMgr.Instance.HasCriticalDBError)
            {
              RetryDBConnection();
            }

            try
            {
              // Taken while dispatchEventsSynObject is already held. This is the same order
              // SetNextEventTime uses from the finally block, and no shown code takes the two
              // locks the other way round.
              Monitor.Enter(scheduleTaskSyncObject, ref taken);
              // Startup runs at most once. StartupDone becomes true only when BizLogicMgr.Init
              // leaves the server configuration initialised; if it does not, the next healthy tick
              // tries again.
              if (StartupDone == false && BizLogicMgr.Instance.HasCriticalDBError == false)
              {
                LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.DispatchEvents Initializing");
                // lastConnectionOk is filled by BizLogicMgr.Init and passed on to
                // InitRemainingTasks.
                BizLogicMgr.Instance.Init(out lastConnectionOk);
                if (BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized)
                {
                  LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.DispatchEvents Starting up remaining Tasks");
                  TaskSupervisor.Instance.InitRemainingTasks(lastConnectionOk);
                  StartupDone = true;
                }
                LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.DispatchEvents Starting up remaining Tasks - Successfull");
              }
              else if (StartupDone && BizLogicMgr.Instance.HasCriticalDBError == false && LicenseMgr.LicenseConnectionOk == false)
              {
                // Reached after startup when the database is fine but the main branch was not
                // taken and LicenseMgr reports the licence connection down. LicenseTaskManager
                // decides whether its health check time needs resetting.
                LicenseTaskManager.ResetHealthCheckTimeIfNeeded();
              }
            }
            finally
            {
              if (taken)
              {
                Monitor.Exit(scheduleTaskSyncObject);
              }
            }

            // Each logger writes only for its own failing condition, and both share the 30-minute
            // window.
            ScheduleTaskManager.LogServerConfigStatus();
            ScheduleTaskManager.LogDBConfigStatus();
          }
          #endregion
        }
        finally
        {  
          // 5000 lies inside SetNextEventTime's accepted 100 to 10000 ms range, so it is used as
          // given.
          SetNextEventTime(5000);
          Monitor.Exit(dispatchEventsSynObject);
        }
      }
    }

    /// <summary>
    /// Throttled debug line while the server configuration is not initialised. Unlike the database
    /// logger it writes no event log entry.
    /// </summary>
    private static void LogServerConfigStatus()
    {
      bool lastConnectionOk = false;
      if (((BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized == false)) &&
           (ShouldLogError(lastTimeLoggingDBOrServerConfigError, out lastConnectionOk) == true))
      {
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskMgr.DispatchEvent - Error ServerConfig NOT Successfully Initialized - skipping");

        lastTimeLoggingDBOrServerConfigError = DateTime.Now;
      }
    }

    /// <summary>
    /// Throttled report of a flagged database error: a debug line at most once per 30 minutes, plus
    /// an event log entry only on the first log for the shared timestamp. RetryDBConnection also
    /// routes every failed attempt here, so repeated failures on 5-second ticks stay within the
    /// throttle.
    /// </summary>
    private static void LogDBConfigStatus()
    {
      bool lastConnectionOk = false;
      if ((BizLogicMgr.Instance.HasCriticalDBError) &&
          (ShouldLogError(lastTimeLoggingDBOrServerConfigError, out lastConnectionOk) == true))
      {
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskMgr.DispatchEvent - Error Database NOT Successfully Initialized - skipping");

        lastTimeLoggingDBOrServerConfigError = DateTime.Now;
        if (lastConnectionOk)
        {
          string errMsg = string.Format(Properties.Resources.DatabaseConnectiveError);
          EventLog.WriteEntry("JetAdvantage Security Manager", errMsg, EventLogEntryType.Error);
        }
      }
    }

    /// <summary>
    /// Same pattern as LogDBConfigStatus, but with its own lastTimeLoggingLicenseError, so licence
    /// messages are throttled separately from database and configuration messages. The event log
    /// entry comes before the debug line and only on the first log.
    /// </summary>
    private static void LogLicensingStatus()
    {
      bool lastConnectionOk = false;
      if ((LicenseMgr.LicenseConnectionOk == false) &&
          (ShouldLogError(lastTimeLoggingLicenseError, out lastConnectionOk) == true))
      {
        if (lastConnectionOk)
        {
          string errMsg = string.Format(Properties.Resources.LicenseServerNotInitialized);
          EventLog.WriteEntry("JetAdvantage Security Manager", errMsg, EventLogEntryType.Error);
        }

        LocksmithLog.ServiceLogger.Debug("ScheduleTaskMgr.DispatchEvent - License Server NOT Successfully Initialized - skipping");

        lastTimeLoggingLicenseError = DateTime.Now;
      }
    }


    /// <summary>
    /// Throttle window in minutes that ShouldLogError applies to every timestamp field.
    /// </summary>
    static int MINUTES_BETWEEN_LOGGING_DB_OR_LICENSE_ERRORS = 30;
    /// <summary>
    /// Clears HasCriticalDBError only when TestDBConnection returns without throwing. Any exception
    /// leaves the flag set and is handed to the throttled LogDBConfigStatus. The info line about
    /// testing uses its own timestamp and appears at most once per 30 minutes, while the debug line
    /// below it is written on every attempt.
    /// </summary>
    public static void RetryDBConnection()
    {
      try
      {
        bool lastConnectionOk = false;

        if (ShouldLogError(lastTimeLoggingDBConnectionInfo, out lastConnectionOk))
        {
          LocksmithLog.ServiceLogger.Info("ScheduleTaskManager.RetryDBConnection Testing DB connection to the configured database");
          lastTimeLoggingDBConnectionInfo = DateTime.Now;
        }
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.RetryDBConnection Testing DB connection");
        BizLogicMgrHelper helper = new BizLogicMgrHelper();
        helper.TestDBConnection();
        BizLogicMgr.Instance.HasCriticalDBError = false;
        LocksmithLog.ServiceLogger.Info("ScheduleTaskManager.RetryDBConnection Testing DB connection successfull to the configured database");
      }
      catch (Exception)
      {
        LogDBConfigStatus();
      }
    }


    /// <summary>
    /// Guards the three tracking dictionaries, dbInitFlag, startupDone, m_nextTime through
    /// NextTime, and timer re-arming. Monitor locks are re-entrant, so helpers that take it again
    /// while their caller already holds it do not block themselves.
    /// </summary>
    static object scheduleTaskSyncObject = new object();
    /// <summary>
    /// Held for a whole DispatchEvents run so that timer callbacks never do their work
    /// concurrently.
    /// </summary>
    static object dispatchEventsSynObject = new object();

    // Should we log error?  We should not log it more than given number of minutes
    //    lastTimeLogged - last time we had logged
    //    firstTime - true if has not yet been logged
    public static bool ShouldLogError(DateTime lastTimeLogged, out bool firstTime)
    {
      // Example with the 30-minute window: a timestamp 29 minutes old makes TimeSpan.Compare
      // return -1, so nothing is logged; at 30 minutes or more it returns 0 or 1 and shouldLog is
      // true. DateTime.MaxValue is the never-logged marker and gives true with firstTime set. This
      // method only reads the timestamp; callers store DateTime.Now themselves after logging.
      bool shouldLog = false;
      firstTime = false;
      if (lastTimeLogged.Equals(DateTime.MaxValue) == false)
      {
        DateTime now = DateTime.Now;
        TimeSpan diff = now - lastTimeLogged;
        TimeSpan minutes = new TimeSpan(0, MINUTES_BETWEEN_LOGGING_DB_OR_LICENSE_ERRORS, 0);
        if (TimeSpan.Compare(diff, minutes) >= 0)
        {
          shouldLog = true;
        }
      }
      else
      {
        shouldLog = true;
        firstTime = true;
      }
      return shouldLog;
    }

    /// <summary>
    /// Re-arms the one-shot timer (period -1) under scheduleTaskSyncObject. Intervals from 100 to
    /// 10000 ms are used as given; anything else, such as 0, a negative value or 20000, becomes
    /// 5000 ms. Each call replaces any pending due time, so SetNextEventTime(100) after a UI save
    /// brings the next dispatch within about 0.1 s even if a 5-second wait was pending.
    /// </summary>
    public static void SetNextEventTime(int interval)
    {
      bool lockTaken1 = false;

      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref lockTaken1);
        // Disarming first leaves the following Change as the only pending due time.
        m_timer.Change(-1, -1);
        if ((interval >= 100) && (interval <= 10000))
        {
          m_timer.Change(interval, -1);
        }
        else
        {
          TimeSpan timeout;
          timeout = new TimeSpan(0, 0, 5);
          // Five seconds is 5000 ms; the UInt32 cast selects the unsigned Change overload.
          m_timer.Change((UInt32)timeout.TotalMilliseconds, -1);
        }
      }
      catch (Exception e)
      {
        LocksmithLog.DataLogger.Error("ScheduleTaskManager - in SetNextEventTime  unexpected error: " + e.ToString());
        TimeSpan timeout;
        timeout = new TimeSpan(0, 0, 0, 0, interval);
        // If arming failed, the interval is applied again exactly as passed in, without the range
        // check.
        m_timer.Change(interval, -1);
      }
      finally
      {
        if (lockTaken1) Monitor.Exit(scheduleTaskSyncObject);
      }
    }
    
    /// <summary>
    /// Starts at DateTime.MaxValue and is set back to it by ShutdownAllRunningTask; NextEventTime
    /// returns it.
    /// </summary>
    protected static DateTime m_nextTime = DateTime.MaxValue;
    /// <summary>
    /// Limits the "all set up" debug line to the first healthy dispatch.
    /// </summary>
    static bool didFirstTimeAllSetupLogging = false;
    /// <summary>
    /// Created with infinite due time and period, so DispatchEvents never fires until
    /// SetNextEventTime arms it. Every arming is one-shot, and the callback state argument is null.
    /// </summary>
    static Timer m_timer = new Timer(DispatchEvents, null, Timeout.Infinite, Timeout.Infinite);


    /// <summary>
    /// MaxValue means never logged: ShouldLogError treats it as the first time, and callers replace
    /// it with DateTime.Now. The database and server-configuration loggers share this field, so a
    /// message from either holds off the other for 30 minutes.
    /// </summary>
    static DateTime lastTimeLoggingDBOrServerConfigError = DateTime.MaxValue;
    static DateTime lastTimeLoggingLicenseError = DateTime.MaxValue;
    static DateTime lastTimeLoggingDBConnectionInfo = DateTime.MaxValue;

    /// <summary>
    /// Locked accessor pair for m_nextTime. NextEventTime and ShutdownAllRunningTask read and write
    /// the field directly instead.
    /// </summary>
    private static DateTime NextTime
    {
      get
      {
        bool lockTaken = false;
        DateTime returnVal;
        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref lockTaken);
          returnVal = m_nextTime;
        }
        finally
        {
          if (lockTaken) Monitor.Exit(scheduleTaskSyncObject);
        }
        return returnVal;
      }
      set
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref lockTaken);
          m_nextTime = value;
        }
        finally
        {
          if (lockTaken) Monitor.Exit(scheduleTaskSyncObject);
        }
      }
    }

    /// <summary>
    /// Stores msg as the task's ErrorMessage. An empty GUID marks a task that was never saved, and
    /// it is skipped. The record is loaded with BaseDataObjects.Get directly, so unlike the
    /// UpdateTaskStatusToScheduledTaskMgr overloads it is written even when the task is not Active.
    /// A missing task or any other non-database error is only logged.
    /// </summary>
    public void LogMsgToScheduledTaskMgr(string msg, Guid taskID)
    {
      try
      {
        if (taskID.Equals(Guid.Empty))
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager --LogMsgToScheduledTaskMgr- Skip logging - not persisted task - Maybe a testing task? ");
          return;
        } 

        var task = (ScheduledTask) BaseDataObjects.Get(taskID, typeof(ScheduledTask));
        task.ErrorMessage = msg;
        var scheduledTaskManager = new ScheduleTaskManager();
        task.Save();
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main , see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("ScheduleTaskManager - Error logging Msg To ScheduledTask: " + e.ToString());
      }
    }

    /// <summary>
    /// Loads the task, lets InitializeDevicesRemaining fill its remaining-devices data from the
    /// given string-to-GUID map, then saves. An empty task ID is skipped, and errors follow the
    /// same rules as LogMsgToScheduledTaskMgr.
    /// </summary>
    public void InitializeDevicesRemainingOnTaskAndSave(IDictionary<string,Guid> devicesCompletedIn, Guid taskID)
    {
      try
      {
        if (taskID.Equals(Guid.Empty))
        {
          LocksmithLog.ServiceLogger.Warn("ScheduleTaskManager --InitializeDevicesCompletedOnTask- invalid task ID - Maybe a testing task? ");
          return;
        }

        var task = (ScheduledTask)BaseDataObjects.Get(taskID, typeof(ScheduledTask));
        task.InitializeDevicesRemaining(devicesCompletedIn);
        task.Save();
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main , see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("InitializeCompletedDevicesOnTask - Error: " + e.ToString());
      }
    }

    /// <summary>
    /// Empties the task's remaining-devices data and saves, with the same skip and error rules as
    /// the method above.
    /// </summary>
    public void ClearDevicesRemainingOnTaskAndSave(Guid taskID)
    {
      try
      {
        if (taskID.Equals(Guid.Empty))
        {
          LocksmithLog.ServiceLogger.Warn("ScheduleTaskManager --ClearDevicesCompletedOnTaskAndSave- invalid task ID - Maybe a testing task? ");
          return;
        }

        var task = (ScheduledTask)BaseDataObjects.Get(taskID, typeof(ScheduledTask));
        task.ClearDevicesRemaining();
        task.Save();
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main , see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("InitializeCompletedDevicesOnTask - Error: " + e.ToString());
      }
    }

    /// <summary>
    /// Removes each key of processedDevices from the task's remaining devices and then saves once;
    /// the dictionary values are not read. An empty dictionary still saves the unchanged task.
    /// </summary>
    public void RemoveDevicesRemainingOnTaskAndSave(IDictionary<string, string> processedDevices, Guid taskID)
    {
      try
      {
        if (taskID.Equals(Guid.Empty))
        {
          LocksmithLog.ServiceLogger.Warn("ScheduleTaskManager --RemoveDevicesCompletedOnTaskAndSave- invalid task ID - Maybe a testing task? ");
          return;
        }

        var task = (ScheduledTask)BaseDataObjects.Get(taskID, typeof(ScheduledTask));

        foreach(var device in processedDevices)
        {
          task.RemoveDeviceFromDevicesRemaining(device.Key);
        }
        task.Save();
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main , see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("RemoveDevicesCompletedOnTaskAndSave - Error: " + e.ToString());
      }
    }



    /// <summary>
    /// Each UpdateTaskStatusToScheduledTaskMgr overload loads the record through GetTaskFromDB.
    /// That returns null for an empty GUID or for a task that is no longer Active, and then nothing
    /// is written. This overload sets only Status. ExceptionNotFound and other non-database errors
    /// are logged with the task ID and swallowed.
    /// </summary>
    public void UpdateTaskStatusToScheduledTaskMgr(TaskStatus status, Guid taskID)
    {
      try
      {
        var task = GetTaskFromDB(taskID);
        if (task != null)
        {
          task.Status = status;
          task.Save();
        }
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionNotFound ex)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr ScheduledTask Not found Error: ") + taskID.ToString() + " " + ex.ToString());
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr ScheduledTask Unexpected Error: ") + taskID.ToString() + " " + e.ToString());
      }
    }

    /// <summary>
    /// Sets ErrorMessage and Status in a single save.
    /// </summary>
    public void UpdateTaskStatusToScheduledTaskMgr(TaskStatus status, string msg, Guid taskID)
    {
      try
      {
        
        var task = GetTaskFromDB(taskID);
        if (task != null)
        {
          task.ErrorMessage = msg;
          task.Status = status;
          task.Save();
        }
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionNotFound ex)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr ScheduledTask Not found Error: ") + taskID.ToString() + " " + ex.ToString());
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr ScheduledTask Unexpected Error: ") + taskID.ToString() + " " + e.ToString());
      }
    }

    /// <summary>
    /// Sets ErrorMessage, Status and TaskProcessingStep together in one save, so this call never
    /// stores them in separate writes.
    /// </summary>
    public void UpdateTaskStatusToScheduledTaskMgr(TaskStatus status, string msg, Guid taskID, TaskProcessingStep step)
    {
      try
      { 
        var task = GetTaskFromDB(taskID);
        if (task != null)
        {
          task.ErrorMessage = msg;
          task.Status = status;
          task.TaskProcessingStep = step;
          task.Save();
        }
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionNotFound ex)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr ScheduledTask Not found Error: ") + taskID.ToString() + " " + ex.ToString());
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr ScheduledTask Unexpected Error: ") + taskID.ToString() + " " + e.ToString());
      }
    }

    /// <summary>
    /// Sets only TaskProcessingStep, leaving the stored status and message unchanged.
    /// </summary>
    public void UpdateTaskStatusToScheduledTaskMgr(Guid taskID, TaskProcessingStep step)
    {
      try
      {
        var task = GetTaskFromDB(taskID);
        if (task != null)
        {
          task.TaskProcessingStep = step;
          task.Save();
        }
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionNotFound ex)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr ScheduledTask Not found Error: ") + taskID.ToString() + " " + ex.ToString());
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr ScheduledTask Unexpected Error: ") + taskID.ToString() + " " + e.ToString());
      }
    }
    
    /// <summary>
    /// Sets ErrorMessage and TaskProcessingStep without touching Status.
    /// </summary>
    public void UpdateTaskStatusToScheduledTaskMgr(string msg, Guid taskID, TaskProcessingStep step)
    {
      try
      {
        var task = GetTaskFromDB(taskID);
        if (task != null)
        {
          task.ErrorMessage = msg;
          task.TaskProcessingStep = step;
          task.Save();
        }
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionNotFound ex)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr2 ScheduledTask Not found Error: ") + taskID.ToString() + " " + ex.ToString());
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr2 ScheduledTask Unexpected Error: ") + taskID.ToString() + " " + e.ToString());
      }
    }

    /// <summary>
    /// Sets only ErrorMessage.
    /// </summary>
    public void UpdateTaskStatusToScheduledTaskMgr(string msg, Guid taskID)
    {
      try
      {
        var task = GetTaskFromDB(taskID);
        if (task != null)
        {
          task.ErrorMessage = msg;
          task.Save();
        }
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionNotFound ex)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr3 ScheduledTask Not found Error: ") + taskID.ToString() + " " + ex.ToString());
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr3 ScheduledTask Unexpected Error: ") + taskID.ToString() + " " + e.ToString());
      }
    }

    #endregion


    #region private implementation details

    /// <summary>
    /// Maps a parent task ID to that parent's workers, keyed by worker GUID. Entries are created by
    /// AddParentTask or by the first registered worker of the parent. They are removed only in
    /// CheckParentStateAndRemoveIfAppropriate, once no children are pending in the database.
    /// </summary>
    static IDictionary<Guid, Dictionary<Guid, WorkerTaskState>> parentToChildTasks = new Dictionary<Guid, Dictionary<Guid, WorkerTaskState>>();
    /// <summary>
    /// Maps worker GUID to worker state for tracked running workers, both parented and parentless.
    /// GetRunningTasks, RunningTasksCount and shutdown read it.
    /// </summary>
    static IDictionary<Guid, WorkerTaskState> runningTasks = new Dictionary<Guid, WorkerTaskState>();
    /// <summary>
    /// Maps parent ID to the in-memory ParentTaskState holding remaining-device counters and the
    /// worst status reported by workers. DetermineStatusMsg turns it into the parent record's
    /// ErrorMessage.
    /// </summary>
    static IDictionary<Guid, ParentTaskState> parentDBTasks = new Dictionary<Guid, ParentTaskState>();

    /// <summary>
    /// dbInitFlag makes InitDBTaskInfo repair stored task states only once; startupDone records
    /// that DispatchEvents completed startup.
    /// </summary>
    static bool dbInitFlag = false;
    static bool startupDone = false;

    /// <summary>
    /// Prepares tracking for a parent before its workers arrive. An empty worker dictionary and the
    /// given ParentTaskState are added only when absent, so a state already created by a worker is
    /// kept and pState is not stored. An empty ID is skipped.
    /// </summary>
    public void AddParentTask(ParentTaskState pState)
    {
      try
      {
        LocksmithLog.ServiceLogger.Debug("Starting Parent job: " + pState.Job.ToString() + " " + pState + "  " + pState.Name);
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.AddParentTask job:" + pState.Job.ToString() + " " + pState.ID.ToString());
        if (pState.ID.Equals(Guid.Empty))
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager - AddParentTask - skipping- empty GUID - Maybe a testing task? ");
          return;
        }

        bool lockTaken1 = false;
        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref lockTaken1);

          Dictionary<Guid, WorkerTaskState> childs;
          if (!parentToChildTasks.TryGetValue(pState.ID, out childs))
          {
            childs = new Dictionary<Guid, WorkerTaskState>();
            parentToChildTasks.Add(pState.ID, childs);
          }

          ParentTaskState pStateTemp;
          if (!parentDBTasks.TryGetValue(pState.ID, out pStateTemp))
          {
            parentDBTasks.Add(pState.ID, pState);
          }
        }
        finally
        {
          if (lockTaken1) Monitor.Exit(scheduleTaskSyncObject);
        }

        // The message written outside the lock comes from the pState argument, not from any state
        // that was already stored.
        UpdateTaskStatusToScheduledTaskMgr(pState, pState.ID);
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("ScheduleTaskManager - Register - Unexpected Error: " + e.ToString());
      }
    }

    /// <summary>
    /// Returns true when the worker may run. Returns false when its record is missing, no longer
    /// Active, or an unexpected error occurs. Four job kinds are ignored, parentless jobs go only
    /// into runningTasks, and a Parent-type task with no parent ID is only logged. Every other
    /// worker is tied to its parent in memory, and its own record is marked Running, stamped and
    /// has RunningTasksCount raised; the save happens after the lock is released.
    /// </summary>
    public bool Register(WorkerTaskState workerTaskState)
    {
      ScheduledTask scheduledTaskFromDB = null;
      bool save = false;


      try
      {
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager - Registereing task: "
                                        + workerTaskState.TaskInfo.Name + " type:"
                                        + workerTaskState.TaskInfo.TaskType.ToString() + " "
                                        + workerTaskState.TaskInfo.Thread.ManagedThreadId + " " + workerTaskState.TaskInfo.Guid.ToString());
        // These job kinds are neither tracked nor saved. The same check opens Unregister and
        // UpdateTaskWorkRemainingStatus, so those paths skip them the same way.
        if (JobDoesNotRegisteredOrSaved(workerTaskState))
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.Register - skipping- empty GUID - Maybe a testing or Hdap task? ");
          return true;
        }

        if (JobDoesNotHaveAParent(workerTaskState))
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.Register - only added to running task list - empty GUID - Maybe a system task? ");
          bool taken1 = false;
          try
          {
            Monitor.Enter(scheduleTaskSyncObject, ref taken1);
            // A repeated registration of the same GUID keeps the first entry.
            if(runningTasks.ContainsKey(workerTaskState.TaskInfo.Guid) == false)
            {
              runningTasks.Add(workerTaskState.TaskInfo.Guid, workerTaskState);
            }
          }
          finally
          {
            if (taken1) Monitor.Exit(scheduleTaskSyncObject);
          }
          return true;
        }

        Guid id = workerTaskState.ParentID;

        // Register does not track top-level parent tasks; parent state comes from AddParentTask or
        // from the first registered worker.
        if (id.Equals(Guid.Empty) && workerTaskState.TaskInfo.TaskType == TaskType.Parent)
        {
          LocksmithLog.ServiceLogger.Debug("Starting Parent Task: " + workerTaskState.TaskInfo.Name);
          return true;
        }

        try
        {
          // Loads the worker's own record. Not-found returns false to the caller.
          scheduledTaskFromDB = (ScheduledTask) BaseDataObjects.Get(
                                                      workerTaskState.TaskInfo.Guid, typeof(ScheduledTask));
        }
        catch (LocksmithCore.ExceptionDatabaseConnection)
        {
          /// DB connection or DB full errors should be routed to main routine - 
          /// database error handling will be rethrows and handled in main routine, see
          /// discussion there for more info
          throw;
        }
        catch (LocksmithCore.ExceptionDatabaseFull)
        {
          /// DB connection or DB full errors should be routed to main routine - 
          /// database error handling will be rethrows and handled in main routine, see
          /// discussion there for more info
          throw;
        }
        catch (LocksmithCore.ExceptionNotFound e)
        {
          string errMsg = "ScheduleTaskManager.Register - Error task not found during registration- " + workerTaskState.TaskInfo.Guid.ToString() + " " + e.ToString();
          LocksmithLog.ServiceLogger.Error(errMsg);
          return false;
        }
     
        bool taken = false;
        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref taken);
          // Only Active records are registered. A record in any other state, for example Deleted,
          // returns false and nothing is tracked.
          if (scheduledTaskFromDB.State == State.Active)
          {
            RegisterInstanceOnly(workerTaskState);
            scheduledTaskFromDB.Status = TaskStatus.Running;
            scheduledTaskFromDB.LastRunDate = DateTime.Now;
            scheduledTaskFromDB.StatusMessage = string.Format(Properties.Resources.TaskStarted, DateTime.Now.ToString("M/d/yy hh:mm tt"));
            
            // A negative count is reset to 1; otherwise it is incremented, so 2 becomes 3 and -1
            // becomes 1.
            if (scheduledTaskFromDB.RunningTasksCount < 0)
            {
              scheduledTaskFromDB.RunningTasksCount = 1;
            } 
            else
            {
              ++scheduledTaskFromDB.RunningTasksCount;
            }

            // The save is deferred until after the lock, so the database write does not hold
            // scheduleTaskSyncObject. A record with an empty ID is not saved.
            if (scheduledTaskFromDB.ID.Equals(Guid.Empty) == false)
            {
              save = true;
            }
          }
          else
          {
            LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.Register - Warning Registering a deleted task: "
                                            + workerTaskState.TaskInfo.Name + " "
                                            + workerTaskState.TaskInfo.Guid.ToString());
            return false;
          }
        }
        finally
        {
          if (taken) Monitor.Exit(scheduleTaskSyncObject);
        }

      
        if (save)
        {
          scheduledTaskFromDB.Save();
        }

        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager - Successfully Registered task: "
                                        + workerTaskState.TaskInfo.Name + " type:"
                                        + workerTaskState.TaskInfo.TaskType.ToString() + " "
                                        + workerTaskState.TaskInfo.Thread.ManagedThreadId + " " + workerTaskState.TaskInfo.Guid.ToString());
        // The count is read without the lock and is used only for this debug line.
        LocksmithLog.ServiceLogger.Debug("--Number of running tasks after Register: " + runningTasks.Count);
        return true;
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        string errMsg = "ScheduleTaskManager - Register - Unexpected Error: " + e.ToString();
        LocksmithLog.ServiceLogger.Error(errMsg);
        return false;
      }
    }

    /// <summary>
    /// Reads m_nextTime directly, without taking scheduleTaskSyncObject.
    /// </summary>
    public DateTime NextEventTime()
    {
      return m_nextTime;
    }

    /// <summary>
    /// Progress report from a running worker. Its device counts are subtracted from its parent's
    /// ParentTaskState without removing it from any dictionary (wasUnregister is false), and the
    /// resulting remaining-devices message is written to the parent record. Ignored job kinds,
    /// parentless jobs and top-level parents are skipped. If the parent is tracked but this worker
    /// is not, UpdateTaskTracking returns a fresh ParentTaskState and no counters change.
    /// </summary>
    public void UpdateTaskWorkRemainingStatus(WorkerTaskState workerTaskState)
    {
      try
      {
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateTaskStatus task: "
                                        + workerTaskState.TaskInfo.Name + " type:"
                                        + workerTaskState.TaskInfo.TaskType.ToString() + " "
                                        + workerTaskState.TaskInfo.Thread.ManagedThreadId + " " + workerTaskState.TaskInfo.Guid.ToString());
        if (JobDoesNotRegisteredOrSaved(workerTaskState) || JobDoesNotHaveAParent(workerTaskState) || 
            (workerTaskState.ParentID.Equals(Guid.Empty) && workerTaskState.TaskInfo.TaskType == TaskType.Parent))
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateTaskStatus not supported for this task: "
                                + workerTaskState.TaskInfo.Name + " job:"
                                + workerTaskState.TaskInfo.TaskBase.TaskJob.ToString() + " parentID: "
                                + workerTaskState.ParentID.ToString());
          return;
        }

        string msg = "ScheduledTaskMgr.Unregister - Task: " + workerTaskState.TaskInfo.Guid.ToString() + " name:" + workerTaskState.TaskInfo.Name.ToString() + " type:" + workerTaskState.TaskInfo.TaskType.ToString();

        LocksmithLog.ServiceLogger.Debug(msg);
        ParentTaskState pState;
        UpdateTaskTracking(workerTaskState, true, false, TaskStatus.None, false, out pState);
        UpdateTaskStatusToScheduledTaskMgr(pState, pState.ID);

        LocksmithLog.ServiceLogger.Debug("--Number of running remaining tasks after UpdateTaskStatus: " + pState.DebugString());
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("ScheduledTaskMgr.UpdateTaskStatus - Unexpected Error: " + e.ToString());
      }
    }

    /// <summary>
    /// Counterpart of Register. Ignored job kinds return at once. A parentless job is dropped from
    /// runningTasks and its record is soft-deleted with finalTaskStatus. A top-level parent is
    /// skipped. Any other worker goes through UnregisterInstanceOnly, which may finish its parent.
    /// </summary>
    public void Unregister(WorkerTaskState workerTaskState, string msg, bool propagateStatusMsgToParent, TaskStatus finalTaskStatus)
    {
      try
      {
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager - UnRegistereing task: "
                                        + workerTaskState.TaskInfo.Name + " type:"
                                        + workerTaskState.TaskInfo.TaskType.ToString() + " "
                                        + workerTaskState.TaskInfo.Thread.ManagedThreadId + " " + workerTaskState.TaskInfo.Guid.ToString());

        if (JobDoesNotRegisteredOrSaved(workerTaskState))
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.Unregister - skipping- empty GUID - Maybe a testing or Hdap task? ");
          return;
        }

        if (JobDoesNotHaveAParent(workerTaskState))
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.Unregister - worker task without a parent - remove from running task list - empty GUID - Maybe a system task? ");
          bool taken1 = false;
          try
          {
            Monitor.Enter(scheduleTaskSyncObject, ref taken1);
            if (runningTasks.ContainsKey(workerTaskState.TaskInfo.Guid) == true)
            {
              runningTasks.Remove(workerTaskState.TaskInfo.Guid);
            }
          }
          finally
          {
            if (taken1) Monitor.Exit(scheduleTaskSyncObject);
          }
          // Runs outside the lock. A record already Deleted is left untouched, and TaskStatus.None
          // keeps the stored status.
          DeleteTaskInDB(workerTaskState.TaskInfo.Guid, finalTaskStatus);
          return;
        }

        Guid id = workerTaskState.ParentID;

        if (id.Equals(Guid.Empty) && workerTaskState.TaskInfo.TaskType == TaskType.Parent)
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.Unregister - skipping- parent task ");
          return;
        }

        string debug = "ScheduledTaskMgr.Unregister - Task: " + workerTaskState.TaskInfo.Guid.ToString() + " name:" + workerTaskState.TaskInfo.Name.ToString() + " type:" + workerTaskState.TaskInfo.TaskType.ToString();

        LocksmithLog.ServiceLogger.Debug(debug);

        bool taken = false;

        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref taken);
          UnregisterInstanceOnly(workerTaskState, msg, propagateStatusMsgToParent, finalTaskStatus);
        }
        finally
        {
          if (taken) Monitor.Exit(scheduleTaskSyncObject);
        }
       
        LocksmithLog.ServiceLogger.Debug("--Number of running tasks after Unregister: " + runningTasks.Count);
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("ScheduledTaskMgr.Unregister - Unexpected Error: " + e.ToString());
      }

      LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr.Unregister Success - Task: " + workerTaskState.TaskInfo.Guid.ToString() + " name:" + workerTaskState.TaskInfo.Name.ToString() + " type:" + workerTaskState.TaskInfo.TaskType.ToString());
    }

    /// <summary>
    /// Stops a task and its children without deleting them. Children are read from the database by
    /// parent ID, any still queued in ThreadPoolMgr are flagged to shut down, running workers are
    /// signalled, and the affected parent is then checked for completion. An empty GUID is ignored,
    /// and non-database errors are logged.
    /// </summary>
    public override void ShutdownTask(Guid guid)
    {
      DataSet childTasks = new DataSet();
      QueryFilterTask filter = new QueryFilterTask();
      Guid impactedParentID;
      List<Guid> childIDs = new List<Guid>();

      LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.ShutdownTask for id: " + guid.ToString());
      if (guid.Equals(Guid.Empty))
      {
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.ShutdownTask empty GUID - skipping ");
        return;
      }

      try
      {
        filter.TaskParentID = guid;
        childTasks = BizLogicMgr.Instance.GetDataSet(filter, TaskQueryType.Children);
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager -  ShutdownTask # children to shutdown: " + childTasks.Tables[0].Rows.Count.ToString());

        for (int i = 0; i < childTasks.Tables[0].Rows.Count; i++)
        {
          DataRow row = childTasks.Tables[0].Rows[i];
          // The null check looks at the first column, while the value is read from the column
          // named ID.
          if (row.ItemArray[0] != DBNull.Value)
          {
            Guid childID = (Guid)row["ID"];
            childIDs.Add(childID);
          }
        }

        // Only tasks currently in ThreadPoolMgr.TasksInQuery are affected here; running workers
        // are signalled by the call below.
        foreach (Guid childID in childIDs)
        {
          RemoveAnyQueuedTaskForID(childID);
        }

        // impactedParentID is the task itself when it is a tracked parent, the worker's parent
        // when it is a running worker, and Guid.Empty otherwise. With Guid.Empty the parent check
        // only logs a warning and returns false.
        ShutdownAndRemoveTaskAndChildren(guid, out impactedParentID);
        CheckParentStateAndRemoveIfAppropriate(impactedParentID, false, string.Empty, false, TaskStatus.None);
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("ScheduleTaskManager -  ShutdownTask childern unexpected error - skipping " + e.ToString());
      }

      LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.ShutdownTask:  " + guid.ToString());
    }

    /// <summary>
    /// Service shutdown. The timer is disarmed and every running worker is signalled through
    /// ShutdownAndRemoveTaskAndChildren. Unless the database is flagged as failing, RunningTasks is
    /// then polled once per second for up to five seconds. Workers still listed afterwards, or at
    /// once when the database is flagged, have their threads aborted. The finally block unregisters
    /// this manager from TaskSupervisor even if signalling throws.
    /// </summary>
    public void ShutdownAllRunningTask()
    {
      LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr.ShutdownAllRunningTask");
      var taskIDs = new List<Guid>();
      var tasksToAbort = new List<TaskInfo>();
      bool shutdownCompleted = false;

      // Disarming stops further DispatchEvents ticks from the timer; only another SetNextEventTime
      // call would arm it again.
      m_timer.Change(-1, -1);
      m_nextTime = DateTime.MaxValue;

      Guid impactedParentID;
      int seconds;
      try
      {
        bool taken1 = false;
        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref taken1);
          // IDs are copied first, so the signalling loop does not enumerate runningTasks itself.
          foreach (WorkerTaskState wts in RunningTasks.Values)
          {
            taskIDs.Add(wts.TaskInfo.Guid);
          }
          foreach (Guid taskID in taskIDs)
          {
            ShutdownAndRemoveTaskAndChildren(taskID, out impactedParentID);
          }
        }
        finally
        {
          if (taken1) Monitor.Exit(scheduleTaskSyncObject);
        }

        seconds = 0;
        if (BizLogicMgr.Instance.HasCriticalDBError == false)
        {
          // At most five 1-second sleeps, so this wait adds up to about 5 seconds; Count is
          // checked after each sleep and the loop stops early at zero.
          for (; seconds < 5; seconds++)
          {
            Thread.Sleep(1000);
            // Reaches zero only as workers are removed through UpdateDictOfRunningTasks or the
            // parentless path of Unregister.
            if (RunningTasks.Count == 0)
            {
              LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr - ShutdownAllRunningTask completed in " + seconds + " seconds");
              shutdownCompleted = true;
              break;
            }
          }
        }

        if (seconds >= 50 && BizLogicMgr.Instance.HasCriticalDBError == false)
        {
          LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr - ShutdownAllRunningTask - Waited 50 seconds for shutdown, giving up.");
        }

        if (shutdownCompleted == false)
        {
          LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr - ShutdownAllRunningTask - Killing any waiting processing that did not shutdown gracefully");
          bool taken2 = false;
          try
          {
            Monitor.Enter(scheduleTaskSyncObject, ref taken2);
            // Enumerates under the lock; the aborts happen after the lock is released.
            foreach (KeyValuePair<Guid, WorkerTaskState> entry in RunningTasks)
            {
              tasksToAbort.Add(entry.Value.TaskInfo);
            }
          }
          finally
          {
            if (taken2) Monitor.Exit(scheduleTaskSyncObject);
          }

          foreach (TaskInfo taskInfo in tasksToAbort)
          {
            LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr - ShutdownAllRunningTask - Aborting task: " + taskInfo.Name + " " + taskInfo.TaskBase.ID.ToString());
            // Thread.Abort raises ThreadAbortException on the worker's thread.
            taskInfo.Thread.Abort();
          }
        }
      }
      finally
      {
        TaskSupervisor.Instance.Unregister(LocksmithManager.ScheduleTaskManager);
      }
    }

    /// <summary>
    /// Applies only the UI-editable fields from the value object to the stored task, saves, and
    /// arms the timer for 100 ms so the next dispatch sees the change quickly. A missing record, or
    /// a lookup that fails with a non-database error, throws ArgumentException.
    /// </summary>
    public void SaveTaskFromUI(ScheduledTaskVO scheduledTaskVO)
    {
      ScheduledTask task;
      if (!TryGetScheduledTaskFromDB(scheduledTaskVO.ID, out task))
      {
        string errMsg = "ScheduleTaskMgr - SaveTaskFromUI Error - TaskID: " + scheduledTaskVO.ID.ToString() + " type: " + scheduledTaskVO.TaskType;
        LocksmithLog.ServiceLogger.Error(errMsg);
        throw new ArgumentException(errMsg);
      }

      task.CopyOnlyUIChangesFromVO(scheduledTaskVO);
      task.Save();
      SetNextEventTime(100);
      LocksmithLog.ServiceLogger.Debug("Saving " + task.Name + " " + task.ID.ToString());
    }

    /// <summary>
    /// Same not-found rule as SaveTaskFromUI. Only Name changes, and the timer is not re-armed.
    /// </summary>
    public void RenameTask(string name, Guid taskID)
    {
      ScheduledTask task;
      if (!TryGetScheduledTaskFromDB(taskID, out task))
      {
        string errMsg = "ScheduleTaskMgr - RenameTask - TaskID: " + name + " : " + taskID.ToString();
        LocksmithLog.ServiceLogger.Error(errMsg);
        throw new ArgumentException(errMsg);
      }

      LocksmithLog.ServiceLogger.Debug("RenameTask from: " + task.Name + " to " + name);
      task.Name = name;
      task.Save();
    }

    /// <summary>
    /// Refuses a rerun while the task is Processing, Running or ErrorPendingNextRun by throwing
    /// ExceptionInvalidOperation. Any other status copies the UI fields, sets TaskProcessingStep to
    /// Step2, saves and arms the timer for 100 ms.
    /// </summary>
    public void RerunTaskFromUI(ScheduledTaskVO scheduledTaskVO)
    {
      ScheduledTask task;
      if (!TryGetScheduledTaskFromDB(scheduledTaskVO.ID, out task))
      {
        string errMsg = "ScheduleTaskMgr - RerunTaskFromUI - Not Found Error - TaskID: " + scheduledTaskVO.ID.ToString() + " type: " + scheduledTaskVO.TaskType;
        LocksmithLog.ServiceLogger.Error(errMsg);
        throw new ArgumentException(errMsg);
      }

      switch (task.Status)
      {
        case TaskStatus.Processing:
        case TaskStatus.Running:
        case TaskStatus.ErrorPendingNextRun:
          string statusMsg = "Task is cannot be re-run. status - " + task.Status.ToString();
          LocksmithLog.ServiceLogger.Error(statusMsg);
          throw new LocksmithCore.ExceptionInvalidOperation(statusMsg);
        default:
          task.CopyOnlyUIChangesFromVO(scheduledTaskVO);
          task.TaskProcessingStep = TaskProcessingStep.Step2;
          task.Save();
          SetNextEventTime(100);
          return;
      }
    }

    /// <summary>
    /// Builds value objects from runningTasks under the lock, so callers get a list that is
    /// independent of the live dictionary.
    /// </summary>
    public override List<TaskInfoVO> GetRunningTasks()
    {
      var taskInfos = new List<TaskInfoVO>();
      bool taken = false;
      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref taken);
        foreach (WorkerTaskState wts in RunningTasks.Values)
        {
          taskInfos.Add(VOHelper.CreateTaskInfoVO(wts.TaskInfo));
        }
      }
      finally
      {
        if (taken) Monitor.Exit(scheduleTaskSyncObject);
      }
      return taskInfos;
    }

    /// <summary>
    /// Like ShutdownTask, but first soft-deletes the task and each child record. This sets State to
    /// Deleted and stamps WhenDeleted, and the status is kept because TaskStatus.None is passed. It
    /// then flags queued children, signals running workers and checks the parent. GetTaskFromDB and
    /// Register later treat these records as not Active.
    /// </summary>
    public override void DeleteTask(Guid guid)
    {
      DataSet childTasks = new DataSet();
      QueryFilterTask filter = new QueryFilterTask();
      Guid impactedParentID;
      List<Guid> childIDs = new List<Guid>();

      LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.DeleteTask for id: " + guid.ToString());
      if (guid.Equals(Guid.Empty))
      {
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.DeleteTask empty GUID - skipping ");
        return;
      }

      try
      {
        DeleteTaskInDB(guid, TaskStatus.None);
        filter.TaskParentID = guid;
        childTasks = BizLogicMgr.Instance.GetDataSet(filter, TaskQueryType.Children);
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager -  DeleteTask # children to delete: " + childTasks.Tables[0].Rows.Count.ToString());

        for (int i = 0; i < childTasks.Tables[0].Rows.Count; i++)
        {
          DataRow row = childTasks.Tables[0].Rows[i];
          if (row.ItemArray[0] != DBNull.Value)
          {
            Guid childID = (Guid)row["ID"];
            // Each child is soft-deleted before it is flagged, so a child that reaches
            // GetTaskFromDB or Register afterwards is found not Active.
            DeleteTaskInDB(childID, TaskStatus.None);
            childIDs.Add(childID);
          }
        }

        foreach (Guid childID in childIDs)
        {
          RemoveAnyQueuedTaskForID(childID);
        }

        ShutdownAndRemoveTaskAndChildren(guid, out impactedParentID);
        CheckParentStateAndRemoveIfAppropriate(impactedParentID, false, string.Empty, false, TaskStatus.None);
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("ScheduleTaskManager -  DeleteTask childern unexpected error - skipping " + e.ToString());
      }
    }

    /// <summary>
    /// Marks this manager Running, arms the first dispatch 10 s out, then only sleeps in 5-second
    /// steps until Shutdown is set; all scheduling work happens on timer threads. Noticing Shutdown
    /// can take up to about 5 s before ShutdownAllRunningTask runs.
    /// </summary>
    public override void DoWork()
    {
      Status = TaskStatus.Running;
      LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr - DoWork - Started.");
      SetNextEventTime(10000);

      while (!Shutdown)
      {
        Thread.Sleep(5000);
      }

      if (Shutdown)
      {
        LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr - Shutdown - stopping");
        ShutdownAllRunningTask();
        LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr - Shutdown - Stopped.");
      }
    }

    #region private helper methods -- synchronize via scheduleTaskSyncObject!!

    /// <summary>
    /// Register, Unregister and UpdateTaskWorkRemainingStatus do no tracking or record updates for
    /// tasks of these four job kinds.
    /// </summary>
    private bool JobDoesNotRegisteredOrSaved(WorkerTaskState workerTaskState)
    {
      return (workerTaskState.TaskInfo.TaskBase.TaskJob == TaskJob.WorkCertificateRenewalAll ||
              workerTaskState.TaskInfo.TaskBase.TaskJob == TaskJob.ReportAssessment ||
              workerTaskState.TaskInfo.TaskBase.TaskJob == TaskJob.ReportGroup ||
              workerTaskState.TaskInfo.TaskBase.TaskJob == TaskJob.MonitorDB);
    }

    /// <summary>
    /// True for the four "All" job kinds whatever their ParentID, and for any Worker-type task
    /// whose ParentID is empty. Such tasks are tracked only in runningTasks.
    /// </summary>
    private bool JobDoesNotHaveAParent(WorkerTaskState workerTaskState)
    {
      return (workerTaskState.TaskInfo.TaskBase.TaskJob == TaskJob.AssessmentAll ||
                    workerTaskState.TaskInfo.TaskBase.TaskJob == TaskJob.DiscoveryAll ||
                      workerTaskState.TaskInfo.TaskBase.TaskJob == TaskJob.RemediationAll ||
                    workerTaskState.TaskInfo.TaskBase.TaskJob == TaskJob.ServerScheduledOutputAll) ||
          (workerTaskState.ParentID.Equals(Guid.Empty) && workerTaskState.TaskInfo.TaskType == TaskType.Worker);
    }

    #endregion

    // public values

    public int RunningTasksCount
    {
      // Count read under scheduleTaskSyncObject.
      get
      {
        bool lockTaken1 = false;

        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref lockTaken1);

          return runningTasks.Count;
        }
        finally
        {
          if (lockTaken1) Monitor.Exit(scheduleTaskSyncObject);
        }
      }
    }

    /// <summary>
    /// The lock covers only reading the reference; the returned live dictionary is not protected
    /// afterwards. Code that enumerates one of these dictionaries takes scheduleTaskSyncObject
    /// itself, as GetRunningTasks and ShutdownAllRunningTask do.
    /// </summary>
    public IDictionary<Guid, Dictionary<Guid, WorkerTaskState>> ParentToChildTasks
    {
      get
      {
        bool lockTaken1 = false;
        try
        {
         Monitor.Enter(scheduleTaskSyncObject, ref lockTaken1);
          return parentToChildTasks;
        }
        finally
        {
          if (lockTaken1) Monitor.Exit(scheduleTaskSyncObject);
        }
      }
    }

    /// <summary>
    /// InitDBTaskInfo reads and sets this while already holding the same lock, which Monitor allows
    /// because it is re-entrant.
    /// </summary>
    public bool DBInitFlag
    {
      get
      {
        bool lockTaken = false;

        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref lockTaken);

          return dbInitFlag;
        }
        finally
        {
          if (lockTaken) Monitor.Exit(scheduleTaskSyncObject);
        }
      }
      set
      {
        bool lockTaken1 = false;

        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref lockTaken1);

          dbInitFlag = value;
        }
        finally
        {
          if (lockTaken1) Monitor.Exit(scheduleTaskSyncObject);
        }
      }
    }

    /// <summary>
    /// Static so that the static DispatchEvents can read and set it.
    /// </summary>
    public static bool StartupDone
    {
      get
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref lockTaken);

          return startupDone;
        }
        finally
        {
          if (lockTaken) Monitor.Exit(scheduleTaskSyncObject);
        }
      }
      set
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref lockTaken);

          startupDone = value;
        }
        finally
        {
          if (lockTaken) Monitor.Exit(scheduleTaskSyncObject);
        }
      }
    }

    public IDictionary<Guid, ParentTaskState> ParentDBTasks
    {
      get
      {
        bool lockTaken = false;

        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref lockTaken);

          return parentDBTasks;
        }
        finally
        {
          if (lockTaken) Monitor.Exit(scheduleTaskSyncObject);
        }
      }
    }

    /// <summary>
    /// Same rule as ParentToChildTasks: hold scheduleTaskSyncObject while enumerating the returned
    /// dictionary.
    /// </summary>
    public IDictionary<Guid, WorkerTaskState> RunningTasks
    {
      get
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(scheduleTaskSyncObject, ref lockTaken);

          return runningTasks;
        }
        finally
        {
          if (lockTaken) Monitor.Exit(scheduleTaskSyncObject);
        }
      }

    }

    /// <summary>
    /// Chooses one remaining-devices message by priority. Nothing remaining gives an empty string.
    /// Assessment and remediation both above zero give the combined message. Next come assessment
    /// only and remediation only, and discovery is reported only when both other counts are zero.
    /// Example: 3 assessment, 0 remediation and 7 discovery devices selects the assessment-only
    /// message with 3.
    /// </summary>
    private string DetermineStatusMsg(ParentTaskState pState)
    {
      string deviceStatusMsg = string.Empty;

      if (pState.HasNoRemainingDevices())
      {
        deviceStatusMsg = string.Empty;
      }
      else
      {
        if (pState.NumAssessmentDevicesRemaining > 0)
        {
          if (pState.NumRemediationDevicesRemaining > 0)
          {
            deviceStatusMsg = string.Format(Properties.Resources.ParentTaskRemainDevicesAssessmentAndRemediations,
                                            pState.NumAssessmentDevicesRemaining, pState.NumRemediationDevicesRemaining);
          }
          else
          {
            deviceStatusMsg = string.Format(Properties.Resources.ParentTaskRemainDevicesAssessmentOnly,
                                            pState.NumAssessmentDevicesRemaining);
          }
        }
        else if (pState.NumRemediationDevicesRemaining > 0)
        {
          deviceStatusMsg = string.Format(Properties.Resources.ParentTaskRemainDevicesRemediationOnly,
                                          pState.NumRemediationDevicesRemaining);
        }
        else if (pState.NumDicoveryDevicesRemaining > 0)
        {
          deviceStatusMsg = string.Format(Properties.Resources.ParentTaskRemainDevicesDiscovery,
                                              pState.NumDicoveryDevicesRemaining);
        }
        else
        {
          deviceStatusMsg = string.Empty;
        }
      }

      LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.DetermineStatusMsg: " + deviceStatusMsg);
      return deviceStatusMsg;
    }

    /// <summary>
    /// Writes the parent's remaining-devices message into the parent record's ErrorMessage, with
    /// the same null and error rules as the public overloads.
    /// </summary>
    private void UpdateTaskStatusToScheduledTaskMgr(ParentTaskState pStatus, Guid taskID)
    {
      try
      {
        var task = GetTaskFromDB(taskID);
        if (task != null)
        {
          task.ErrorMessage = DetermineStatusMsg(pStatus);
          task.Save();
        }
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionNotFound ex)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr4 ScheduledTask Not found Error: ") + taskID.ToString() + " " + ex.ToString());
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr4 ScheduledTask Unexpected Error: ") + taskID.ToString() + " " + e.ToString());
      }
    }

    /// <summary>
    /// Removes a parented worker from tracking and subtracts its counters from the parent,
    /// optionally pushing finalTaskStatus into the parent's worst status. If it was the parent's
    /// last tracked worker, or the parent has no devices remaining, the parent is checked for
    /// completion. If that check reports no save, the parent record only receives the updated
    /// remaining-devices message.
    /// </summary>
    private void UnregisterInstanceOnly(WorkerTaskState wts_toUnReg, string msg, bool propagateStatusMsgToParent, TaskStatus finalTaskStatus)
    {
      ParentTaskState pState;

      bool syncRoot1 = false;
      bool deleted = false;
      bool isActive = true;

      LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UnregisterInstanceOnly task: "
                                      + wts_toUnReg.TaskInfo.Name + " parentID: "
                                      + wts_toUnReg.ParentID.ToString()
                                      + " final status: " + finalTaskStatus.ToString());

      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref syncRoot1);

        // Unregister has already returned for every task with an empty ParentID, so this branch is
        // not reached from there.
        if (wts_toUnReg.ParentID.Equals(Guid.Empty))
        {
          LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.RegisterInstanceOnly - trying to unRegister with parent ID: "
                                           + wts_toUnReg.TaskInfo.Name);
          return;
        }
        isActive = UpdateTaskTracking(wts_toUnReg, true, propagateStatusMsgToParent, finalTaskStatus, true, out pState);
      }
      finally
      {
        if (syncRoot1) Monitor.Exit(scheduleTaskSyncObject);
      }

      // Checked after the lock is released, because CheckParentStateAndRemoveIfAppropriate queries
      // the database before taking the lock.
      if (isActive == false || pState.HasNoRemainingDevices())
      {
        deleted = CheckParentStateAndRemoveIfAppropriate
                                (pState.ID, true, msg, propagateStatusMsgToParent, finalTaskStatus);
      }

      if (deleted == false)
      {
        UpdateTaskStatusToScheduledTaskMgr(pState, pState.ID);
      }
      else
      {
        LocksmithLog.ServiceLogger.Debug("Parent Task Finished: " + pState.Name); 
      }
    }

    /// <summary>
    /// Returns false only for an empty ParentID. When the parent already has a worker dictionary,
    /// the worker is added to it and to runningTasks. When it has none, a new dictionary holding
    /// this worker is created along with the parent state, and runningTasks is left as it is.
    /// </summary>
    private bool RegisterInstanceOnly(WorkerTaskState wts_toReg)
    {
      ParentTaskState pState;
      bool taken = false;

      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref taken);

        if (wts_toReg.ParentID.Equals(Guid.Empty))
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.RegisterInstanceOnly - trying to register with empty parent ID: "
                                          + wts_toReg.TaskInfo.Name);
          return false;
        }

        UpdateTaskTracking(wts_toReg, false, false, TaskStatus.None, false, out pState);
      }
      finally
      {
        if (taken) Monitor.Exit(scheduleTaskSyncObject);
      }

      return true;
    }

    /// <summary>
    /// Returns null, without throwing, for an empty GUID or a record whose State is not Active;
    /// this turns a deleted or unsaved task into a no-op in every status overload. Other
    /// exceptions, including not-found, are logged here and rethrown for the caller to handle.
    /// </summary>
    private ScheduledTask GetTaskFromDB(Guid taskID)
    {
      try
      {
        if (taskID.Equals(Guid.Empty))
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.GetTaskFromDB- Skip logging - not persisted task - Maybe a testing task or Instant on task? ");
          return null;
        }

        var task = (ScheduledTask)BaseDataObjects.Get(taskID, typeof(ScheduledTask));

        if(task.State != State.Active)
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.GetTaskFromDB- Skip - task was deleted? ");
          return null;
        }
        return task;
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.GetTaskFromDB ScheduledTask Unexpected Error:- " + e.ToString());
        throw;
      }
    }

    /// <summary>
    /// Decides whether a parent has finished. The count of its children not yet done is read from
    /// the database before the lock. Under the lock, the in-memory parent state optionally takes
    /// finalTaskStatus, and with zero pending children it is removed from both parent dictionaries
    /// and its counters are cleared. The parent record is then advanced, stamped, has its
    /// RunningTasksCount adjusted, may send an email, and is saved. Returns true when it saved, and
    /// also on the early return described below.
    /// </summary>
    private bool CheckParentStateAndRemoveIfAppropriate(Guid impactedParentID, bool forceDBCheck, string msg, 
                                                        bool propagateStatusMsgAndStateToParent, TaskStatus finalTaskStatus)
    {

      ScheduledTask scheduledTaskFromDB = null;
      ParentTaskState pState = null;
      bool deleted = false;
      bool needToSave = false;
      string statusMsgToUse = string.Empty;

      LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.CheckParentStateAndRemoveIfAppropriate:  " + impactedParentID.ToString());

      if (impactedParentID.Equals(Guid.Empty))
      {
        LocksmithLog.ServiceLogger.Warn("ScheduleTaskManager.CheckParentStateAndRemoveIfAppropriate: Parent task id is empty - skipping");
        return false;
      }

      // The database query runs before scheduleTaskSyncObject is taken. An unexpected query error
      // yields an empty list, which counts as 0 pending children.
      int numChildrenOfParentNotDone = GetListOfChildernTasksNotDone(impactedParentID).Count;

      bool taken = false;
      AutomatedOutputEmail email;
      TaskStatus status;

      /// Step: 1. Check the state of the parent and if appropriate delete it from the
      ///          the master list.
      ///       2. Check the DB for any children waiting to run - if none are found 
      ///          then send email if appropriate
      ///       3. Update the ScheduledTask parent task from the in-memory parent task
      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref taken);
        scheduledTaskFromDB = GetTaskFromDB(impactedParentID);
        if (parentDBTasks.TryGetValue(impactedParentID, out pState))
        {
          if (propagateStatusMsgAndStateToParent)
          {
            statusMsgToUse = msg;
            pState.UpdateTaskStatus(finalTaskStatus);
            LocksmithLog.ServiceLogger.Debug("--  Updating parent task status to: " + pState.WorstTaskStatus.ToString());
          }
          // Zero pending children is the only condition for dropping the parent from memory; while
          // children are pending, the state and its counters stay.
          if (numChildrenOfParentNotDone == 0)
          {
            LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.CheckParentStateAndRemoveIfAppropriate removing parent info");
            deleted = true;
            parentDBTasks.Remove(impactedParentID);
            parentToChildTasks.Remove(impactedParentID);
            pState.ClearCounters();
          }
          else
          {
            LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.CheckParentStateAndRemoveIfAppropriate parent not done, don't remove");
          }
        }
        else
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.CheckParentStateAndRemoveIfAppropriate parent not found");
        }

        if (numChildrenOfParentNotDone == 0)
        {
          scheduledTaskFromDB = GetTaskFromDB(impactedParentID);
          // A parent record already Completed with SendEmail set returns true here, with no
          // further updates or save. The finally block still releases the lock.
          if (scheduledTaskFromDB != null && scheduledTaskFromDB.SendEmail && scheduledTaskFromDB.Status == TaskStatus.Completed)
            return true;
        }
      }
      finally
      {
        if (taken) Monitor.Exit(scheduleTaskSyncObject);
      }

      if (deleted)
      {
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.CheckParentStateAndRemoveIfAppropriate  Updating parent task - all childern are done processing");
        try
        {
          if (scheduledTaskFromDB != null)
          {
            if (propagateStatusMsgAndStateToParent)
            {
              // The record takes the worst status collected from the workers only when status is
              // being propagated.
              scheduledTaskFromDB.Status = pState.WorstTaskStatus;
            }

            // For this job kind the caller's message is used even without propagation. Other kinds
            // get an empty message unless status is propagated.
            if (scheduledTaskFromDB.TaskJob == TaskJob.ServerScheduledOutput)
            {
              statusMsgToUse = msg;
            }

            // An Active record goes to Pending with a new NextRunDate when it should run again, or
            // to Completed when allowed. In both cases ErrorMessage becomes statusMsgToUse and the
            // step is reset to Step2.
            UpdateTaskStatusAndRepeatCycleAfterShutdown(ref scheduledTaskFromDB, statusMsgToUse);
            scheduledTaskFromDB.LastRunDate = DateTime.Now;

            // Same reset-or-increment rule as in Register: -2 becomes 1, 4 becomes 5.
            if (scheduledTaskFromDB.RunningTasksCount < 0)
            {
              scheduledTaskFromDB.RunningTasksCount = 1;
            }
            else
            {
              ++scheduledTaskFromDB.RunningTasksCount;
            }
            needToSave = true;

            // Only Discovery parents send the email here. Send may change the status through its
            // ref argument; on a false return that status and an error text are stored on the
            // record. Email exceptions are logged and do not prevent the save.
            if (scheduledTaskFromDB.TaskJob == TaskJob.Discovery && scheduledTaskFromDB.SendEmail)
            {
              try
              {
                email = AutomatedOutputEmail.Create(scheduledTaskFromDB.ID);
                status = scheduledTaskFromDB.Status;
                if (!email.Send(ref status, false))
                {
                  scheduledTaskFromDB.Status = status;
                  scheduledTaskFromDB.ErrorMessage = "stringInvalidAutomatedEmailId";
                }
              }
              catch (Exception semailError)
              {
                LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.CheckParentStateAndRemoveIfAppropriate ScheduledTask Send Email Error: " +
                                                 semailError.ToString());
              }

            }
          }
        }
        catch (LocksmithCore.ExceptionDatabaseConnection)
        {
          /// DB connection or DB full errors should be routed to main routine - 
          /// database error handling will be rethrows and handled in main routine, see
          /// discussion there for more info
          throw;
        }
        catch (LocksmithCore.ExceptionDatabaseFull)
        {
          /// DB connection or DB full errors should be routed to main routine - 
          /// database error handling will be rethrows and handled in main routine, see
          /// discussion there for more info
          throw;
        }
        catch (LocksmithCore.ExceptionNotFound ex)
        {
          LocksmithLog.ServiceLogger.Error(("ScheduleTaskManager.CheckParentStateAndRemoveIfAppropriate ScheduledTask Not found Error: ") + impactedParentID.ToString() + " " + ex.ToString());
          // A missing record turns the save off.
          needToSave = false;
        }
      }

      if (scheduledTaskFromDB != null)
      {
        if (needToSave)
        {
          scheduledTaskFromDB.Save();
        }
      }

      return needToSave;
    }

    /// <summary>
    /// Opens a session just for this query and closes it in finally. Any non-database error returns
    /// an empty list, which the completion check reads as no children pending.
    /// </summary>
    private IList GetListOfChildernTasksNotDone(Guid parentID)
    {
      DBSession session = null;
      IList returnVal = new List<ScheduledTask>();
      try
      {
        session = new DBSession();
        returnVal = session.GetListOfChildernTasksNotDone(parentID);
        
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskMgr.GetListOfChildernTasksNotDone - # tasks: " + returnVal.Count);
        return returnVal;
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        string errMsg = "ScheduleTaskMgr.GetListOfChildernTasksNotDone - Skipping - Unexpected Error getting children Tasks: " + e.ToString();
        LocksmithLog.DataLogger.Error(errMsg);
        return returnVal;
      }
      finally
      {
        if (session != null)
          session.CloseSession();
      }
    }

    /// <summary>
    /// Soft delete: sets State to Deleted, stamps WhenDeleted, overrides Status unless finalStatus
    /// is None, recomputes next-run data through SetNextRunTimeAndUpdateStatus, and saves. A record
    /// already Deleted is left unchanged, so calling again does nothing. Not-found is logged; other
    /// exceptions propagate.
    /// </summary>
    private void DeleteTaskInDB(Guid guid, TaskStatus finalStatus = TaskStatus.None)
    {
      bool update;
      ScheduledTask scheduledTask = null;
      try
      {
        scheduledTask = (ScheduledTask)BaseDataObjects.Get(guid, typeof(ScheduledTask));
        if (scheduledTask.State != State.Deleted)
        {
          scheduledTask.State = State.Deleted;
          if (TaskStatus.None != finalStatus)
          {
            scheduledTask.Status = finalStatus;
          }
          scheduledTask.WhenDeleted = DateTime.Now;
          scheduledTask.SetNextRunTimeAndUpdateStatus(out update);
          scheduledTask.Save();
          LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr.DeleteTaskInDB - Successfully deleted task: " + scheduledTask.Name + " job: " + scheduledTask.TaskJob);
        }
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrows and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionNotFound ex)
      {
        string errMsg = "ScheduledTaskMgr - DeleteTask - Error Task not found: " + guid.ToString() + " " + ex.ToString();
        LocksmithLog.ServiceLogger.Error(errMsg);
      }
    }

    /// <summary>
    /// Core bookkeeping shared by the register, progress and unregister paths, run under
    /// scheduleTaskSyncObject. substractCounters chooses between subtracting a worker's counts from
    /// its parent and adding the worker; wasUnregister also removes the worker from the
    /// dictionaries. Returns false only when an unregistered worker was the last one in its
    /// parent's dictionary. pState is assigned on every return path.
    /// </summary>
    private bool UpdateTaskTracking(WorkerTaskState wts_toReg, bool substractCounters, bool propagateStatusMsgToParent, 
                                                      TaskStatus finalTaskStatus, bool wasUnregister, out ParentTaskState pState)
    {

      bool isTaskActive = true;
      LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateTaskTracking  " + wts_toReg.DebugString()
                                       + " substractCounters: " + substractCounters.ToString());
      bool taken = false;
      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref taken);
        Dictionary<Guid, WorkerTaskState> workerTasks;
        // The parent has no worker dictionary yet.
        if (!parentToChildTasks.TryGetValue(wts_toReg.ParentID, out workerTasks))
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateTaskTracking  - parent not found ");
          // Subtracting for an untracked parent: a ParentTaskState is created from the worker if
          // none exists, otherwise the existing one is reduced. No worker dictionary is created.
          if (substractCounters)
          {
            pState = UpdateParentsToRunningTasksRelationshipAndCounters(wts_toReg, substractCounters, propagateStatusMsgToParent, finalTaskStatus);

            if (wasUnregister)
            {
              LocksmithLog.ServiceLogger.Debug("*** ScheduleTaskManager.UpdateTaskTracking  - parent not found, calling UpdateDictOfRunningTasks with TRUE ");
              UpdateDictOfRunningTasks(wts_toReg, true);
            }
            return isTaskActive;
          }
          // Adding: the parent gets a new worker dictionary holding only this worker.
          workerTasks = new Dictionary<Guid, WorkerTaskState>();
          workerTasks.Add(wts_toReg.TaskInfo.Guid, wts_toReg);
          parentToChildTasks.Add(wts_toReg.ParentID, workerTasks);
          pState = UpdateParentsToRunningTasksRelationshipAndCounters(wts_toReg, substractCounters, false, TaskStatus.None);
          if (wasUnregister)
          {
            UpdateDictOfRunningTasks(wts_toReg, true);
          }
          return isTaskActive;
        }
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateTaskTracking  - parent found ");
        WorkerTaskState existingWTS;
        if (substractCounters)
        {
          if (workerTasks.TryGetValue(wts_toReg.TaskInfo.Guid, out existingWTS))
          {
            LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateTaskTracking  - worker found ");

            // The count includes this worker, so 1 means it is the last. With workers A and B,
            // unregistering A leaves isTaskActive true; unregistering B afterwards returns false.
            if (workerTasks.Count <= 1)
            {
              if (wasUnregister)
              {
                isTaskActive = false;
              }
            }

            if(wasUnregister)
            {
              workerTasks.Remove(wts_toReg.TaskInfo.Guid);
              UpdateDictOfRunningTasks(wts_toReg, substractCounters);
            }
            pState = UpdateParentsToRunningTasksRelationshipAndCounters(wts_toReg, substractCounters, propagateStatusMsgToParent, finalTaskStatus);
            return isTaskActive;
          }
          // The worker is not tracked under this parent, so no counters change and a new empty
          // ParentTaskState is returned.
          pState = new ParentTaskState();
          return isTaskActive;
        }
        else if (!workerTasks.TryGetValue(wts_toReg.TaskInfo.Guid, out existingWTS))
        {
          // A new worker of a tracked parent goes into both the parent's dictionary and
          // runningTasks.
          workerTasks.Add(wts_toReg.TaskInfo.Guid, wts_toReg);
          pState = UpdateParentsToRunningTasksRelationshipAndCounters(wts_toReg, substractCounters, false, TaskStatus.None);
          UpdateDictOfRunningTasks(wts_toReg, substractCounters);
          return isTaskActive;
        }
        var existingWTSCopy = new WorkerTaskState(existingWTS);
        // An already tracked worker is updated in place from the new state, so every holder of
        // that object sees the change; runningTasks keeps its existing entry.
        existingWTS.UpdateFrom(wts_toReg);
        pState = UpdateParentsToRunningTasksRelationshipAndCounters(wts_toReg, substractCounters, false, TaskStatus.None);
        UpdateDictOfRunningTasks(wts_toReg, substractCounters);
        return isTaskActive;
      }
      finally
      {
        if (taken) Monitor.Exit(scheduleTaskSyncObject);
      }
    }

    /// <summary>
    /// Calls ProcessShutdown on every worker of the given parent, or on the single running worker
    /// with that ID; the dictionaries are not changed here. impactedParentID tells the caller which
    /// parent to check afterwards. Errors are logged and rethrown.
    /// </summary>
    private void ShutdownAndRemoveTaskAndChildren(Guid taskId, out Guid impactedParentID)
    {
      Dictionary<Guid, WorkerTaskState> workerTaskStates;
      WorkerTaskState workerTaskState;

      var tasksToRemove = new List<WorkerTaskState>();
      impactedParentID = Guid.Empty;

      // We must lock the dictionary to prevent it in being changed
      //  -- and then attempt to remove changes
      bool taken1 = false;

      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref taken1);

        try
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateDictOfRunningTasks:  " + taskId.ToString());
          // Parent IDs are checked before worker IDs, so an ID found in both dictionaries is
          // handled as a parent.
          if (parentToChildTasks.TryGetValue(taskId, out workerTaskStates))
          {
            foreach (var wt in workerTaskStates)
            {
              tasksToRemove.Add(wt.Value);
            }
            impactedParentID = taskId;
          }
          else if (runningTasks.TryGetValue(taskId, out workerTaskState))
          {
            tasksToRemove.Add(workerTaskState);
            impactedParentID = workerTaskState.ParentID;
          }


          foreach (var wt in tasksToRemove)
          {
            wt.TaskInfo.TaskBase.ProcessShutdown();
          }
        }
        catch (Exception e)
        {
          LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.UpdateDictOfRunningTasks - unexpected error: " + e.ToString());
          throw;
        }
      }
      finally
      {
        if (taken1) Monitor.Exit(scheduleTaskSyncObject);
      }

    }

    /// <summary>
    /// Only flags a task found in ThreadPoolMgr.TasksInQuery. An ID that is not there is ignored,
    /// and nothing is removed from that buffer here.
    /// </summary>
    private void RemoveAnyQueuedTaskForID(Guid taskId)
    {
      TaskBase task;
      if(ThreadPoolMgr.TasksInQuery.TryGetValue(taskId, out task))
      {
        /// This task just "popped" of the DB query buffer [TasksInQuery] and is about to "go" 
        /// into the Query or Schedule Manager - mark it for delete so it will
        /// be deleted in the query manager before calling RegisterAndCreateParentAndQueryWorker
        LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.RemoveAnyQueuedTaskForParent - mark the task for shutdown:  " + task.Name);
        task.SetShutdown(true);

      }
    }

    /// <summary>
    /// Returns the parent's ParentTaskState, creating it from the worker with finalTaskStatus when
    /// absent. A newly created state is returned without subtraction even when substractCounters is
    /// true. On an existing state, subtracting applies the worker's counts and, when propagating,
    /// folds finalTaskStatus into the parent's status. Any exception yields a new empty
    /// ParentTaskState instead of propagating.
    /// </summary>
    private ParentTaskState UpdateParentsToRunningTasksRelationshipAndCounters(WorkerTaskState wts_toReg, bool substractCounters, 
                                                                               bool propagateStatusMsgToParent, TaskStatus finalTaskStatus)
    {
      ParentTaskState pTaskPersistence;

      // We must lock the dictionary to prevent it in being changed
      //  -- and then attempt to update changes
      bool taken1 = false;

      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref taken1);

        try
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateParentsToRunningTasksRelationshipAndCounters  with: " + wts_toReg.DebugString()
                                          + " substractCounters: " + substractCounters.ToString()
                                          + " final task status: " + finalTaskStatus.ToString()
                                          + " propagateStatusMsgToParent: " + propagateStatusMsgToParent);
          if (!parentDBTasks.TryGetValue(wts_toReg.ParentID, out pTaskPersistence))
          {
            pTaskPersistence = new ParentTaskState(wts_toReg, finalTaskStatus);
            // Keyed by the new state's own ID, which is built from the worker.
            parentDBTasks.Add(pTaskPersistence.ID, pTaskPersistence);
            LocksmithLog.ServiceLogger.Debug(" Adding Parent's task via worker:  " + pTaskPersistence.DebugString());
            return pTaskPersistence;
          }
          else if (substractCounters)
          {
            pTaskPersistence.SubstractCounters(wts_toReg);
            if (propagateStatusMsgToParent)
            {
              pTaskPersistence.UpdateTaskStatus(finalTaskStatus);
            }
          }

          LocksmithLog.ServiceLogger.Debug(" Parent's Updated Counters:  " + pTaskPersistence.DebugString());
          return pTaskPersistence;
        }
        catch (Exception e)
        {
          LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.UpdateParentsToRunningTasksRelationshipAndCounters - unexpected error: " + e.ToString());
          return new ParentTaskState();
        }
      }
      finally
      {
        if (taken1) Monitor.Exit(scheduleTaskSyncObject);
      }


    }


    /// <summary>
    /// Repairs stored tasks once per process, under scheduleTaskSyncObject. Active tasks with
    /// status None are soft-deleted. Running or Processing tasks become Pending and due now, except
    /// a ServerDBCleanup parent, which keeps its state. Tasks in either error-pending status are
    /// advanced to their next cycle or Completed.
    /// </summary>
    private void InitDBTaskInfo()
    {
      IList activeTasks;
      bool taken1 = false;

      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref taken1);

        if (DBInitFlag == false)
        {
          activeTasks = GetAllActiveScheduledTasks();

          foreach (ScheduledTask task in activeTasks)
          {
            if (task.State == State.Active && task.Status == TaskStatus.None)
            {
              task.State = State.Deleted;
              task.WhenDeleted = DateTime.Now;
              task.Save();
            }

            else if (task.State == State.Active &&
                    (task.Status == TaskStatus.Running || task.Status == TaskStatus.Processing))
            {
              if (task.TaskJob == TaskJob.ServerDBCleanup && task.TaskType == TaskType.Parent)
              {
                continue;
              }

              task.Status = TaskStatus.Pending;
              task.NextRunDate = DateTime.Now;
              task.Save();
            }
            else if (task.State == State.Active &&
                (task.Status == TaskStatus.ErrorPendingNextCheck || task.Status == TaskStatus.ErrorPendingNextRun))
            {
              ScheduledTask task1 = task;
              UpdateTaskStatusAndRepeatCycleAfterShutdown(ref task1, String.Empty);
              task1.Save();
            }
          }
        }
      }
      finally
      {
        // The flag is set and the timer armed for 10 s even when the repair threw, so later calls
        // skip the repair. The exception still reaches Init's handlers after the lock is released.
        DBInitFlag = true;
        SetNextEventTime(10000);
        LocksmithLog.ServiceLogger.Debug("ScheduledTaskMgr - InitDBTaskInfo done");
        if (taken1) Monitor.Exit(scheduleTaskSyncObject);
      }
    }

    /// <summary>
    /// Returns every record whose State is Active. An unexpected error gives an empty list, so the
    /// repair loop does nothing.
    /// </summary>
    private IList GetAllActiveScheduledTasks()
    {

      DBSession session = null;
      try
      {
        session = new DBSession();
        return session.GetList(typeof(ScheduledTask), "State", State.Active);
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.GetAllActiveScheduledTasks unexpected DB error: " + e.ToString());
        return new List<object>();
      }
      finally
      {
        if (session != null)
          session.CloseSession();
      }
    }

    /// <summary>
    /// A null result or any non-database error returns false, which the UI methods turn into
    /// ArgumentException. Records in any State are returned.
    /// </summary>
    private bool TryGetScheduledTaskFromDB(Guid id, out ScheduledTask task)
    {

      DBSession session = null;
      ScheduledTask t = null;
      task = null;
      try
      {
        session = new DBSession();
        t = (ScheduledTask)BaseDataObjects.Get(id, typeof(ScheduledTask));
        if(t == null)
        {
          return false;
        }
        task = t;
        return true;
      }
      catch (LocksmithCore.ExceptionDatabaseConnection)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (LocksmithCore.ExceptionDatabaseFull)
      {
        /// DB connection or DB full errors should be routed to main routine - 
        /// database error handling will be rethrow and handled in main routine, see
        /// discussion there for more info
        throw;
      }
      catch (Exception e)
      {
        LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.TryGetScheduledTaskFromDB unexpected DB error: " + e.ToString());
        return false;
      }
      finally
      {
        if (session != null)
          session.CloseSession();
      }
    }

    /// <summary>
    /// Only Active records change. SetNextRunTimeAndUpdateStatus supplies the next run date, which
    /// is stored, and whether another run is due. If due, the record becomes Pending with msg and
    /// step Step2. If not due but CanSetStatusToCompleted allows it, the record becomes Completed
    /// the same way. Otherwise status and message stay as they were and no further run is set up.
    /// </summary>
    private void UpdateTaskStatusAndRepeatCycleAfterShutdown(ref ScheduledTask scheduledTaskBase, string msg)
    {
      bool shouldRunAgain;

      bool taken1 = false;
      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref taken1);

        if (scheduledTaskBase.State == State.Active)
        {
          scheduledTaskBase.NextRunDate = scheduledTaskBase.SetNextRunTimeAndUpdateStatus(out shouldRunAgain);
          if (shouldRunAgain)
          {
            LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager - UpdateTaskStatusAndRepeatCycleAfterShutdown: " + scheduledTaskBase.TaskJob + " name: " +
                                              scheduledTaskBase.Name + " to Pending run next at: " +
                                              scheduledTaskBase.NextRunDate.ToString("M/d/yy hh:mm tt"));
            scheduledTaskBase.Status = TaskStatus.Pending;
            scheduledTaskBase.ErrorMessage = msg;
            scheduledTaskBase.TaskProcessingStep = TaskProcessingStep.Step2;
                                }
          else if (scheduledTaskBase.CanSetStatusToCompleted())
          {
            scheduledTaskBase.Status = TaskStatus.Completed;
            scheduledTaskBase.ErrorMessage = msg;
            scheduledTaskBase.TaskProcessingStep = TaskProcessingStep.Step2;
            LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager - UpdateTaskStatusAndRepeatCycleAfterShutdown: " + scheduledTaskBase.TaskJob + " name: " +
                                              scheduledTaskBase.Name + " to Completed");
                                }
          else
          {
            LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager - UpdateTaskStatusAndRepeatCycleAfterShutdown for task: " + scheduledTaskBase.Name +
                                             " cannot set to completed - must be in an error state - will not run again");
          }
        }
      }
      finally
      {
        if (taken1) Monitor.Exit(scheduleTaskSyncObject);
      }
    }


    /// <summary>
    /// With substractCounters true, removes the worker from runningTasks and calls ProcessShutdown
    /// on the stored instance; a missing entry only logs the whole list. Otherwise adds the worker
    /// when its GUID is absent and keeps any existing entry. Errors are logged and rethrown.
    /// </summary>
    private void UpdateDictOfRunningTasks(WorkerTaskState wts_toReg, bool substractCounters)
    {
      WorkerTaskState existingWTS;

      // We must lock the dictionary to prevent it in being changed
      //  -- and then attempt to update changes
      bool taken1 = false;
      try
      {
        Monitor.Enter(scheduleTaskSyncObject, ref taken1);

        try
        {
          LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateDictOfRunningTasks  " + wts_toReg.DebugString()
                                          + " substractCounters: " + substractCounters.ToString());
          if (substractCounters)
          {
            if (runningTasks.TryGetValue(wts_toReg.TaskInfo.Guid, out existingWTS))
            {
              LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateDictOfRunningTasks  removing from running tasks: " + wts_toReg.DebugString());
              runningTasks.Remove(wts_toReg.TaskInfo.Guid);
              existingWTS.TaskInfo.TaskBase.ProcessShutdown();
            }
            else
            {
              LocksmithLog.ServiceLogger.Debug("ScheduleTaskManager.UpdateDictOfRunningTasks  NOT FOUND - in running tasks - skipping: " + wts_toReg.DebugString());
              LocksmithLog.ServiceLogger.Debug("   Running Tasks list: ");
              foreach (KeyValuePair<Guid,WorkerTaskState> entry in runningTasks)
              {
                LocksmithLog.ServiceLogger.Debug(entry.Key.ToString() + "    : " + entry.Value.TaskInfo.Name + " taskID: " + entry.Value.TaskInfo.Guid.ToString() + " parentId: " + entry.Value.ParentID.ToString());
              }
            }
          }
          else if (!runningTasks.TryGetValue(wts_toReg.TaskInfo.Guid, out existingWTS))
          {
            runningTasks.Add(wts_toReg.TaskInfo.Guid, wts_toReg);
          }
        }
        catch (Exception e)
        {
          LocksmithLog.ServiceLogger.Error("ScheduleTaskManager.UpdateDictOfRunningTasks - unexpected error: " + e.ToString());
          throw;
        }
      }
      finally
      {
        if (taken1) Monitor.Exit(scheduleTaskSyncObject);
      }
    }
    #endregion
  }
}

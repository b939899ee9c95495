/*
 * Exposes scheduled-task operations as WCF service operations that read, create, delete and stop
 * tasks through the BizLogicMgr singleton. Each operation runs the same sequence: a debug log
 * entry, a Task_Edit permission check for the current Windows identity, validation of its
 * argument, a call into BizLogicMgr, and translation of failures into the FaultException types
 * declared in its FaultContract attributes. A database-connection failure in any operation also
 * sets BizLogicMgr.Instance.HasCriticalDBError, the one shared flag these operations write.
 * CreateTask also rejects one-shot tasks scheduled in the past and calls
 * TaskManager.ScheduleTaskManager.SetNextEventTime after the task is stored.
 */
using System;
using System.ServiceModel;
using System.Data;
using System.Diagnostics;
using System.ServiceModel.Description;
using System.Security.Principal;
using System.ServiceProcess;
using System.Runtime.ConstrainedExecution;
using LocksmithBusinessLogic;
using Common;
using log4net; // The log4net namespace (in the log4net.dll assembly) needs to be included to use the log4net classes
using System.Diagnostics.CodeAnalysis;
using Telerik.Reporting;
using Telerik.Reporting.Drawing;
using Telerik.Reporting.Processing;
using BusinessObjects;
using DataObjects;
using LocksmithCore;

namespace LocksmithBusinessLogic
{
    public partial class Locksmith
    {
        #region Scheduled Task Management  

        /// <summary>
        /// Returns a DataSet of pending tasks matching the caller's filter. The query type passed
        /// to BizLogicMgr is fixed at TaskQueryType.PendingTask, whatever the filter contains.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public DataSet GetTaskDataSet(QueryFilterTaskVO filterVO)
        {
            // All checks and calls sit inside one try, so every exception, including those thrown
            // on purpose below, goes through the catch clauses and reaches the client only as a
            // fault.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetTaskDataSet");
                // The permission check uses the identity returned by WindowsIdentity.GetCurrent
                // for the executing thread. Its Name appears only in the log and the exception
                // message.
                WindowsIdentity wid = WindowsIdentity.GetCurrent();
                // Task_Edit with the flags (true, false) is also what GetTask asks for. CreateTask
                // uses (true, true), and DeleteTask and StopTask use (false, true).
                Permission p = new Permission(PermissionType.Task_Edit, true, false);
                // Authorization runs before argument validation, so an unauthorized caller passing
                // null gets FaultPermissionDenied, not FaultInvalidArgument.
                if (!BizLogicMgr.Instance.Authorized(p, wid))
                {
                    string errMsg = "Permission Error - GetTaskDataSet - for user:  " + wid.Name;
                    LocksmithLog.ServiceLogger.Error(errMsg);
                    throw new ExceptionPermissionDenied(errMsg);
                }
                // A null filter becomes an ArgumentException, which the ArgumentException catch
                // below turns into FaultInvalidArgument.
                if (filterVO == null)
                {
                    string s = "Invalid argument - null - GetTaskDataSet";
                    LocksmithLog.ServiceLogger.Error(s);
                    throw new ArgumentException(s);
                }
                else
                {
                    // The incoming VO is converted to a QueryFilterTask before the query.
                    // GetDataSet receives the converted filter, not the VO itself.
                    QueryFilterTask dataFilterVO = new QueryFilterTask(filterVO);
                    DataSet returnDataset = BizLogicMgr.Instance.GetDataSet(dataFilterVO, TaskQueryType.PendingTask);
                    return returnDataset;
                }
            }
            catch (ExceptionDatabaseConnection le)
            {
                // Can't get to database and need to disable tasks
                // and essentially need to remove device from server immediately
                BizLogicMgr.Instance.HasCriticalDBError = true;
                // The FaultReason carries the original exception text to the client. The typed
                // fault detail is created empty, so the client tells failures apart only by fault
                // type.
                FaultReason reason = new FaultReason(le.Message);
                FaultDatabaseConnection ee = new FaultDatabaseConnection();
                // Expected failures like this one are logged at Debug level. The final catch logs
                // at Error level and also writes to the Windows event log.
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + le.ToString() + " fault: " + ee.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(ee, reason);
            }
            catch (ExceptionDatabaseFull le)
            {
                // A full database is mapped the same way but does not set HasCriticalDBError; only
                // connection failures raise that flag.
                FaultReason reason = new FaultReason(le.Message);
                FaultDatabaseFull ee = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + le.ToString() + " fault: " + ee.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(ee, reason);
            }
            catch (ArgumentException ae)
            {
                // This catch also receives any ArgumentException, or subclass such as
                // ArgumentNullException, raised inside the BizLogicMgr call. Those also reach the
                // client as FaultInvalidArgument.
                FaultReason reason = new FaultReason(ae.Message);
                FaultInvalidArgument e = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ae.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(e, reason);
            }
            catch (ExceptionPermissionDenied pe)
            {
                // Catch clauses are tried in order, and the general Exception clause comes last.
                // It therefore receives only what none of the typed clauses matched.
                FaultReason reason = new FaultReason(pe.Message);
                FaultPermissionDenied e = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + pe.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(e, reason);
            }
            catch (Exception e)
            {
                // Any exception not mapped to a fault is logged, written to the event log and
                // returned to this caller as an untyped fault.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("Contoso JetAdvantage Security Manager", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Fetches one task by id through BizLogicMgr.GetTaskVO. Unlike GetTaskDataSet, this
        /// operation declares FaultNotFound, which it uses when the lookup raises
        /// ExceptionNotFound.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public ScheduledTaskVO GetTask(Guid id)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetTask");
                WindowsIdentity wid = WindowsIdentity.GetCurrent();
                Permission p = new Permission(PermissionType.Task_Edit, true, false);
                if (!BizLogicMgr.Instance.Authorized(p, wid))
                {
                    string errMsg = "Permission Error - GetTask- for user:  " + wid.Name;
                    LocksmithLog.ServiceLogger.Error(errMsg);
                    throw new ExceptionPermissionDenied(errMsg);
                }
                // Guid.Empty is the only id rejected here. Any other value, even one that matches
                // no task, is passed on and left for GetTaskVO to handle.
                if (id.Equals(Guid.Empty))
                {
                    string s = "Invalid argument - GetTask";
                    LocksmithLog.ServiceLogger.Error(s);
                    throw new ArgumentException(s);
                }
                else
                {
                    return BizLogicMgr.Instance.GetTaskVO(id, false);
                }
            }
            catch (ExceptionDatabaseConnection le)
            {
                // Can't get to database and need to disable tasks
                // and essentially need to remove device from server immediately
                BizLogicMgr.Instance.HasCriticalDBError = true;
                // Same mapping as in GetTaskDataSet: the critical flag is set first, then the
                // connection failure is rethrown as FaultDatabaseConnection.
                FaultReason reason = new FaultReason(le.Message);
                FaultDatabaseConnection ee = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + le.ToString() + " fault: " + ee.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(ee, reason);
            }
            catch (ExceptionDatabaseFull le)
            {
                FaultReason reason = new FaultReason(le.Message);
                FaultDatabaseFull ee = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + le.ToString() + " fault: " + ee.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(ee, reason);
            }
            catch (ArgumentException ae)
            {
                FaultReason reason = new FaultReason(ae.Message);
                FaultInvalidArgument e = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ae.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(e, reason);
            }
            catch (ExceptionNotFound ne)
            {
                // A missing task reaches the client as FaultNotFound carrying the lookup's
                // message.
                FaultReason reason = new FaultReason(ne.Message);
                FaultNotFound e = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ne.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultNotFound>(e, reason);
            }
            catch (ExceptionPermissionDenied pe)
            {
                FaultReason reason = new FaultReason(pe.Message);
                FaultPermissionDenied e = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + pe.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(e, reason);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                // As in the other operations, an unmapped exception reaches the caller as an
                // untyped fault.
                EventLog.WriteEntry("Contoso JetAdvantage Security Manager", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }
        }

        
        /// <summary>
        /// Validates a new task, applies the past-time rule and the restartTasksASAP override,
        /// stores the task through BizLogicMgr.CreateTask, and then calls SetNextEventTime. It
        /// returns the VO produced by BizLogicMgr, not the one passed in.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultTaskTimeInPast))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public ScheduledTaskVO CreateTask(ScheduledTaskVO taskVO)
        {
            // The initial empty VO is never returned, because every path either replaces it or
            // throws.
            ScheduledTaskVO returnVO = new ScheduledTaskVO();
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - CreateTask");
                WindowsIdentity wid = WindowsIdentity.GetCurrent();
                // Creating a task needs Task_Edit with both flags set. The read operations pass
                // (true, false).
                Permission p = new Permission(PermissionType.Task_Edit, true, true);
                if (!BizLogicMgr.Instance.Authorized(p, wid))
                {
                    string errMsg = "Permission Error - CreateTask - for user:  " + wid.Name;
                    LocksmithLog.ServiceLogger.Error(errMsg);
                    throw new ExceptionPermissionDenied(errMsg);
                }
                // Null is checked before TaskJob is read, so the job-type test below never
                // dereferences a null VO.
                if (taskVO == null)
                {
                    string s = "Invalid argument - null - CreateTask";
                    LocksmithLog.ServiceLogger.Error(s);
                    throw new ArgumentException(s);
                }
                // Smart-event pull and push tasks skip the name, device-filter and policy checks
                // entirely. The empty branch exists only so the else applies to every other job
                // type.
                if (taskVO.TaskJob == TaskJob.TASK_SMARTEVENT_PULL || taskVO.TaskJob == TaskJob.TASK_SMARTEVENT_PUSH)
                {
                }
                else
                {
                    // Short-circuit OR tests QueryFilterDeviceVO for null before its PolicyRefVO
                    // is read, and PolicyRefVO before its PolicyDBRef. For example, a task named
                    // "Nightly" whose device filter has a null PolicyRefVO fails on the fourth
                    // condition and never reads PolicyDBRef.
                    if (string.IsNullOrEmpty(taskVO.Name)
                        || (taskVO.QueryFilterDeviceVO == null)
                        || (taskVO.ScheduleVO == null)
                        || (taskVO.QueryFilterDeviceVO.PolicyRefVO == null)
                        || (taskVO.QueryFilterDeviceVO.PolicyRefVO.PolicyDBRef.Equals(Guid.Empty)))
                    {
                        string s = "Invalid argument for CreateTask";
                        LocksmithLog.ServiceLogger.Error(s);
                        throw new ArgumentException(s);
                    }
                }
                // This check applies to all job types, so smart-event tasks also need a schedule.
                // For other jobs it cannot fail, because the block above already rejected a null
                // ScheduleVO.
                if (taskVO.ScheduleVO == null)
                {
                    string s = "Invalid argument for CreateTask";
                    LocksmithLog.ServiceLogger.Error(s);
                    throw new ArgumentException(s);
                }

                // The cutoff is ten minutes before the local clock, so a start time up to ten
                // minutes in the past is still accepted. Example: at 12:00 the cutoff is 11:50, so
                // a one-shot start of 11:55 passes and 11:45 raises ExceptionTaskTimeInPast.
                TimeSpan quiteTime = new TimeSpan(0, 10, 0); //10 minutes quite time for past time  
                DateTime now = DateTime.Now.Subtract(quiteTime);
                // Only tasks with RepeatCycle.None are checked. Repeating tasks may have any start
                // time.
                if (taskVO.ScheduleVO.RepeatCycle == RepeatCycle.None)
                {
                    // DateTime.Compare compares ticks only and ignores DateTime.Kind, so a
                    // StartTime given in UTC is compared as if it were local time.
                    if (DateTime.Compare(taskVO.ScheduleVO.StartTime, now) < 0)
                    {
                        string s = "Task (0 repeat) Time in the past Error";
                        LocksmithLog.ServiceLogger.Error(s);
                        throw new ExceptionTaskTimeInPast(s);
                    }
                }
				
                // When DataConstants.restartTasksASAP is set, the caller's ScheduleVO is changed
                // in place to RepeatCycle.ASAP. This runs after the past-time check, so a one-shot
                // task must pass that check before it is switched.
                if(DataConstants.restartTasksASAP)
                    taskVO.ScheduleVO.RepeatCycle = RepeatCycle.ASAP;
								
				// Smart-event jobs pass false as the first flag to BizLogicMgr.CreateTask, and all
				// other jobs pass true. The other two flags are the same for both.
				if(taskVO.TaskJob == TaskJob.TASK_SMARTEVENT_PULL || taskVO.TaskJob == TaskJob.TASK_SMARTEVENT_PUSH)
                {
                    returnVO = BizLogicMgr.Instance.CreateTask(taskVO, false, true, false);
                }
				else
				{
					returnVO = BizLogicMgr.Instance.CreateTask(taskVO, true, true, false);                
				}
				
                // The scheduler call is reached only after CreateTask returns without throwing. A
                // failed create skips it, and an exception from this call itself is mapped by the
                // catches below.
                TaskManager.ScheduleTaskManager.SetNextEventTime(100);
                return returnVO;
            }
            catch (ExceptionDatabaseConnection le)
            {
                // Can't get to database and need to disable tasks
                // and essentially need to remove device from server immediately
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(le.Message);
                FaultDatabaseConnection ee = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + le.ToString() + " fault: " + ee.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(ee, reason);
            }
            catch (ExceptionDatabaseFull le)
            {
                FaultReason reason = new FaultReason(le.Message);
                FaultDatabaseFull ee = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + le.ToString() + " fault: " + ee.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(ee, reason);
            }
            catch (ExceptionDuplicateName de)
            {
                // ExceptionDuplicateName raised by any call in the try is reported as
                // FaultDuplicateName. This operation is the only one here that declares it.
                FaultReason reason = new FaultReason(de.Message);
                FaultDuplicateName e = new FaultDuplicateName();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + de.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultDuplicateName>(e, reason);
            }
            catch (ArgumentException ae)
            {
                FaultReason reason = new FaultReason(ae.Message);
                FaultInvalidArgument e = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ae.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(e, reason);
            }
            catch (ExceptionPermissionDenied pe)
            {
                FaultReason reason = new FaultReason(pe.Message);
                FaultPermissionDenied e = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + pe.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(e, reason);
            }
            catch (ExceptionTaskTimeInPast pe)
            {
                // ExceptionTaskTimeInPast from the past-time check above reaches the client as
                // FaultTaskTimeInPast with the same message.
                FaultReason reason = new FaultReason(pe.Message);
                FaultTaskTimeInPast e = new FaultTaskTimeInPast();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + pe.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultTaskTimeInPast>(e, reason);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                // Any exception not matched above ends here, including failures from
                // SetNextEventTime. Such an exception is reported as an untyped fault.
                EventLog.WriteEntry("Contoso JetAdvantage Security Manager", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }
        }  

        /// <summary>
        /// Deletes a task by id through BizLogicMgr.DeleteTask. Unlike StopTask, it treats a
        /// missing task as success: ExceptionNotFound is logged and swallowed, and FaultNotFound is
        /// not among its declared faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public void DeleteTask(Guid id)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteTask");
                WindowsIdentity wid = WindowsIdentity.GetCurrent();
                // Delete and stop both ask for Task_Edit with the flags (false, true).
                Permission p = new Permission(PermissionType.Task_Edit, false, true);
                if (!BizLogicMgr.Instance.Authorized(p, wid))
                {
                    string errMsg = "Permission Error - DeleteTask - for user:  " + wid.Name;
                    LocksmithLog.ServiceLogger.Error(errMsg);
                    throw new ExceptionPermissionDenied(errMsg);
                }
                // As in GetTask, only Guid.Empty is rejected locally.
                if (id.Equals(Guid.Empty))
                {
                    string s = "Invalid argument for DeleteTask";
                    LocksmithLog.ServiceLogger.Error(s);
                    throw new ArgumentException(s);

                }
                else
                {
                    // The "done" debug entry is written only if DeleteTask returns normally.
                    BizLogicMgr.Instance.DeleteTask(id);
                    LocksmithLog.ServiceLogger.Debug("WCF - DeleteTask done");
                }
            }
            catch (ExceptionDatabaseConnection le)
            {
                // Can't get to database and need to disable tasks
                // and essentially need to remove device from server immediately
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(le.Message);
                FaultDatabaseConnection ee = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + le.ToString() + " fault: " + ee.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(ee, reason);
            }
            catch (ExceptionDatabaseFull le)
            {
                FaultReason reason = new FaultReason(le.Message);
                FaultDatabaseFull ee = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + le.ToString() + " fault: " + ee.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(ee, reason);
            }
            catch (ArgumentException ae)
            {
                FaultReason reason = new FaultReason(ae.Message);
                FaultInvalidArgument e = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ae.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(e, reason);
            }
            catch (ExceptionNotFound)
            {
                // After logging, the method returns normally, so the caller cannot tell a deleted
                // task from one that did not exist.
                string s = "WCF ExceptionNotFound - DeleteTask: (not returned to UI)" + id.ToString();
                LocksmithLog.ServiceLogger.Error(s);
            }
            catch (ExceptionPermissionDenied pe)
            {
                FaultReason reason = new FaultReason(pe.Message);
                FaultPermissionDenied e = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + pe.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(e, reason);
            }
            catch (Exception e)
            {
                // An unmapped failure here also reaches the caller as an untyped fault.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("Contoso JetAdvantage Security Manager", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Stops a task by id through BizLogicMgr.ShutdownTask, with the same permission and
        /// Guid.Empty checks as DeleteTask. Unlike DeleteTask, it reports ExceptionNotFound to the
        /// client as FaultNotFound.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public void StopTask(Guid id)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - StopTask");
                WindowsIdentity wid = WindowsIdentity.GetCurrent();
                Permission p = new Permission(PermissionType.Task_Edit, false, true);
                if (!BizLogicMgr.Instance.Authorized(p, wid))
                {
                    string errMsg = "Permission Error - StopTask - for user:  " + wid.Name;
                    LocksmithLog.ServiceLogger.Error(errMsg);
                    throw new ExceptionPermissionDenied(errMsg);
                }
                if (id.Equals(Guid.Empty))
                {
                    string s = "Invalid argument for StopTask";
                    LocksmithLog.ServiceLogger.Error(s);
                    throw new ArgumentException(s);

                }
                else
                {
                    // The "done" entry below is logged only if ShutdownTask returns without
                    // throwing.
                    BizLogicMgr.Instance.ShutdownTask(id);
                    LocksmithLog.ServiceLogger.Debug("WCF - StopTask done");
                }
            }
            catch (ExceptionDatabaseConnection le)
            {
                // Can't get to database and need to disable tasks
                // and essentially need to remove device from server immediately
                BizLogicMgr.Instance.HasCriticalDBError = true;
                // A connection failure while stopping also sets HasCriticalDBError before the
                // fault is thrown.
                FaultReason reason = new FaultReason(le.Message);
                FaultDatabaseConnection ee = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + le.ToString() + " fault: " + ee.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(ee, reason);
            }
            catch (ExceptionDatabaseFull le)
            {
                FaultReason reason = new FaultReason(le.Message);
                FaultDatabaseFull ee = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + le.ToString() + " fault: " + ee.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(ee, reason);
            }
            catch (ArgumentException ae)
            {
                FaultReason reason = new FaultReason(ae.Message);
                FaultInvalidArgument e = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ae.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(e, reason);
            }
            catch (ExceptionNotFound ne)
            {
                // A missing task is reported here, unlike in DeleteTask, where the same exception
                // is only logged.
                FaultReason reason = new FaultReason(ne.Message);
                FaultNotFound e = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ne.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultNotFound>(e, reason);
            }
            catch (ExceptionPermissionDenied pe)
            {
                FaultReason reason = new FaultReason(pe.Message);
                FaultPermissionDenied e = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + pe.ToString() + " fault: " + e.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(e, reason);
            }
            catch (Exception e)
            {
                // An unmapped failure reaches the caller as an untyped fault.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("Contoso JetAdvantage Security Manager", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }
        }
        #endregion
    }
}

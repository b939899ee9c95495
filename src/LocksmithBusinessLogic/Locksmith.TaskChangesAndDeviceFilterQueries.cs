/*
 * Exposes WCF service operations that save, rename and rerun scheduled tasks and run device filter
 * queries, each wrapping a call into the BizLogicMgr singleton. Every operation follows the same
 * path: log entry, look up the caller's WindowsIdentity, check one Permission through
 * BizLogicMgr.Instance.Authorized, validate arguments, then delegate. Any failure raised inside
 * the try block, including the permission and argument exceptions thrown locally, is caught and
 * rethrown as a typed FaultException matching one of the method's FaultContract attributes. A
 * database connection failure also sets the shared HasCriticalDBError flag on the singleton before
 * the fault is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Telerik.Reporting;
using System.Diagnostics.Eventing.Reader;

using Common;
using BusinessObjects;
using DataObjects;
using LocksmithCore;


namespace LocksmithBusinessLogic
{
    /// <summary>
    /// Implementation of the web service.  This class takes care of
    /// doing Authorization checks before
    /// calling the BizLogicMgr.  
    /// </summary>
    public partial class Locksmith
    {

        #region ITask.cs IMPLEMENTATIONS

        /// <summary>
        /// Saves the task stored in the ScheduledTaskVO
        /// Performs the Authorization check
        /// Calls the BizLogicMgr.SaveTaskFromUI.
        /// </summary>
        /// <exception cref="ExceptionPermissionDenied">If not Authorized</exception>
        /// <exception cref="ExceptionDatabaseConnection">If database problems</exception>
        /// <param name="scheduledTaskVO">Task to save</param>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultTaskTimeInPast))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public void SaveTask(ScheduledTaskVO scheduledTaskVO)
        {
            // Everything, including the authorization and argument checks, runs inside this try so
            // that locally thrown exceptions go through the same catch-to-fault mapping as
            // failures from BizLogicMgr.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SaveTask");

                // Authorization Check - who is the user?
                WindowsIdentity identity = WindowsIdentity.GetCurrent();

                // Task operations (save, rename, rerun) all check PermissionType.ScheduleView with
                // the flags false, true; the device queries below use DeviceView with true, false
                // instead, so keep the pairs matched if a permission changes.
                Permission permission = new Permission(PermissionType.ScheduleView, false, true);
                // Authorization runs before argument validation, so an unauthorized caller sending
                // a null task gets FaultPermissionDenied, not FaultInvalidArgument.
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    string errorMsg = "Permission Error - SaveTask - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    // Thrown inside the try, this is caught by the ExceptionPermissionDenied
                    // handler below and reaches the client as FaultPermissionDenied carrying this
                    // message.
                    throw new ExceptionPermissionDenied(errorMsg);
                }

                // if the parameter is invalid throw argument exception.
                if (scheduledTaskVO == null || scheduledTaskVO.ScheduleVO == null)
                {
                    // ScheduleVO must be non-null because its RepeatCycle and StartTime are read
                    // in the time check that follows; without this check that read would throw
                    // NullReferenceException and fall into the generic handler.
                    string errorMsg = "Invalid argument for SaveTask";
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ArgumentException(errorMsg);
                }

                 
                // Tolerance window for one-time tasks: with the local clock at 12:00,
                // tenminutesPrev is 11:50, so a Once task starting at 11:55 or exactly 11:50 is
                // accepted, while one at 11:45 is rejected. StartTime is compared by raw ticks
                // against DateTime.Now, so it is treated as local time.
                TimeSpan sp = new TimeSpan(00, 10, 00);
                DateTime tenminutesPrev = DateTime.Now.Subtract(sp);
                // DE2280 server clock may be off by a little bit, ignore task time in the past if it is within 10 mins 
                if ((scheduledTaskVO.ScheduleVO.RepeatCycle == RepeatCycle.Once) &&
                    (DateTime.Compare(scheduledTaskVO.ScheduleVO.StartTime, tenminutesPrev) < 0))
                {
                    // Only RepeatCycle.Once tasks are checked; a repeating task whose StartTime
                    // lies in the past passes straight through to the save.
                    string errorMsg = "Task (0 repeat) Time in the past Error";
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ExceptionTaskTimeInPast(errorMsg);
                }                

                // Exceptions from the save, such as duplicate name, not found or database errors,
                // propagate to the catch blocks below and are mapped to the fault types declared
                // on this method.
                BizLogicMgr.Instance.SaveTaskFromUI(scheduledTaskVO);
                LocksmithLog.ServiceLogger.Debug("WCF - SaveTask - done");
            }
            catch (ExceptionDatabaseConnection ex1)
            {
                // DE3586
                BizLogicMgr.Instance.HasCriticalDBError = true;

                // The HasCriticalDBError flag is set on the shared singleton before the fault is
                // built, so the failure stays recorded for the rest of the service even though
                // this call only returns a fault to its own client.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseConnection faultDatabaseConnection = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseConnection.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(faultDatabaseConnection, faultReason);
            }
            catch (ExceptionDatabaseFull ex1)
            {
                // Each typed handler copies the exception message into the FaultReason and sends
                // an empty fault detail object, so the client learns the kind from the detail type
                // and the text from the reason.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseFull faultDatabaseFull = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseFull.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(faultDatabaseFull, faultReason);
            }
            catch (ExceptionDuplicateName ex1)
            {
                // A fault type raised here must also be listed in a FaultContract attribute on the
                // method for clients to receive it as a typed fault.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDuplicateName faultDuplicateName = new FaultDuplicateName();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDuplicateName.GetType().ToString());
                throw new FaultException<FaultDuplicateName>(faultDuplicateName, faultReason);
            }
            catch (ExceptionTaskTimeInPast ex1)
            {
                // Reached only through the Once-task time check above, unless the save itself also
                // raises ExceptionTaskTimeInPast.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultTaskTimeInPast faultTaskTimeInPast = new FaultTaskTimeInPast();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultTaskTimeInPast.GetType().ToString());
                throw new FaultException<FaultTaskTimeInPast>(faultTaskTimeInPast, faultReason);
            }
            catch (ArgumentException ex1)
            {
                // Catches ArgumentException and its derived types (such as ArgumentNullException)
                // from BizLogicMgr as well as the local null check.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultInvalidArgument faultInvalidArgument = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultInvalidArgument.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(faultInvalidArgument, faultReason);
            }
            catch (ExceptionNotFound ex1)
            {
                // ExceptionNotFound comes only from the delegated save, since nothing above it in
                // this method throws it.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultNotFound faultNotFound = new FaultNotFound();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultNotFound.GetType().ToString());
                throw new FaultException<FaultNotFound>(faultNotFound, faultReason);
            }
            catch (ExceptionPermissionDenied ex1)
            {
                // Handles the locally thrown permission exception from the authorization check at
                // the top of the method.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultPermissionDenied faultPermissionDenied = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultPermissionDenied.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(faultPermissionDenied, faultReason);
            }
            // DE2130
            catch (Exception ex)
            {   LocksmithLog.ServiceLogger.Error(ex.ToString());
                // Last-resort handler: it must stay after the typed catches, since C# requires a
                // base type to follow its derived types. It logs the full exception, writes an
                // Error entry to the Windows event log, and sends an untyped fault holding only
                // the message.
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }


        
        /// <summary>
        /// Renames the task that is uniquely defined by its taskID
        /// Performs the Authorization check
        /// Calls the BizLogicMgr.RenameTask.
        /// </summary>
        /// <exception cref="ExceptionPermissionDenied">If not Authorized</exception>
        /// <exception cref="ExceptionDatabaseConnection">If database problems</exception>
        /// <param name="name">New name</param>
        /// <param name="taskID">TaskID to rename</param>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public void RenameTask(string name, Guid taskID)
        {

            // Same structure as SaveTask: every failure inside this try, including the local
            // checks, is converted into a declared fault below.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - RenameTask");

                // Authorization Check - who is the user?
                WindowsIdentity identity = WindowsIdentity.GetCurrent();

                // Renaming uses the same ScheduleView check with the same flags as saving a task.
                Permission permission = new Permission(PermissionType.ScheduleView, false, true);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    string errorMsg = "Permission Error - RenameTask - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ExceptionPermissionDenied(errorMsg);
                }

                // Check the parameters - throw argument exception if bogus
                if (name == null || name.Equals(String.Empty) || taskID.Equals(Guid.Empty))
                {
                    // Rejects a null or empty name and the all-zero Guid; a name made only of
                    // whitespace is not rejected here and is passed on unchanged.
                    string errorMsg = "Invalid argument for RenameTask";
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ArgumentException(errorMsg);
                }



                // Whether the new name clashes with an existing task is left to RenameTask; if it
                // raises ExceptionDuplicateName, the client receives FaultDuplicateName.
                BizLogicMgr.Instance.RenameTask(name, taskID);

                LocksmithLog.ServiceLogger.Debug("WCF - RenameTask - done");

            }
            catch (ExceptionDatabaseConnection ex1)
            {
                // DE3586
                BizLogicMgr.Instance.HasCriticalDBError = true;

                // Same database connection handling as in SaveTask: the singleton's
                // HasCriticalDBError flag is set before the fault is raised.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseConnection faultDatabaseConnection = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseConnection.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(faultDatabaseConnection, faultReason);
            }
            catch (ExceptionDatabaseFull ex1)
            {
                // The exception message becomes the FaultReason text seen by the client.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseFull faultDatabaseFull = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseFull.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(faultDatabaseFull, faultReason);
            }
            catch (ExceptionDuplicateName ex1)
            {
                // Reached only through exceptions raised inside BizLogicMgr.RenameTask.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDuplicateName faultDuplicateName = new FaultDuplicateName();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDuplicateName.GetType().ToString());
                throw new FaultException<FaultDuplicateName>(faultDuplicateName, faultReason);
            }
            catch (ArgumentException ex1)
            {
                // Covers the local name/Guid check and any ArgumentException-derived exception
                // from the rename.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultInvalidArgument faultInvalidArgument = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultInvalidArgument.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(faultInvalidArgument, faultReason);
            }
            catch (ExceptionNotFound ex1)
            {
                // ExceptionNotFound comes from the rename when taskID does not match a stored
                // task.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultNotFound faultNotFound = new FaultNotFound();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultNotFound.GetType().ToString());
                throw new FaultException<FaultNotFound>(faultNotFound, faultReason);
            }
            catch (ExceptionPermissionDenied ex1)
            {
                // Maps the permission failure from the check at the top of the method.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultPermissionDenied faultPermissionDenied = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultPermissionDenied.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(faultPermissionDenied, faultReason);
            }
            // DE2130
            catch (Exception ex)
            {
                // Any exception not matched above is logged in full, written to the event log and
                // sent as an untyped fault.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Request a Re-run of a task
        /// </summary>
        /// <param name="scheduledTaskVO"></param>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultTaskCannotRerun))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public void RerunTask(ScheduledTaskVO scheduledTaskVO, bool runNow)
        {
            // Same catch-to-fault structure as the other task operations; the VO is modified in
            // place before being handed to RerunTaskFromUI.
            try
            {
                // Log and error text in this method use the tag RerunTaskNow for both values of
                // runNow, so search the logs for that name.
                LocksmithLog.ServiceLogger.Debug("WCF - RerunTaskNow - run now flag: " + runNow);

                // Authorization Check - who is the user?
                WindowsIdentity identity = WindowsIdentity.GetCurrent();

                // Rerun uses the same ScheduleView permission check as save and rename.
                Permission permission = new Permission(PermissionType.ScheduleView, false, true);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    string errorMsg = "Permission Error - RerunTaskNow - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ExceptionPermissionDenied(errorMsg);
                }

                // Check the parameters - throw argument exception if bogus
                if (scheduledTaskVO == null || scheduledTaskVO.State != State.Completed)
                {
                    // Only a task whose State is Completed may be rerun; any other State, or a
                    // null VO, is reported as an invalid argument rather than as
                    // FaultTaskCannotRerun.
                    string errorMsg = "Invalid argument for RerunTaskNow";
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ArgumentException(errorMsg);
                }
                if (scheduledTaskVO.Status == TaskStatus.NeverRun || scheduledTaskVO.Status == TaskStatus.TaskRunning)
                {
                    // A Completed task that has never run or is currently running is refused with
                    // ExceptionTaskCannotBeRerun, which the client receives as
                    // FaultTaskCannotRerun.
                    string errorMsg = "Invalid Status for RerunTaskNow: " + scheduledTaskVO.Status;
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ExceptionTaskCannotBeRerun(errorMsg);
                }

                // runNow chooses between SetToRunNow and keeping the task's own schedule;
                // ScheduleVO is checked for null only on the schedule path, because only that path
                // reads it here.
                if (runNow)
                {
                    scheduledTaskVO.SetToRunNow();
                }
                else
                {
                    if (scheduledTaskVO.ScheduleVO == null)
                    {
                        // The schedule path reads ScheduleVO.RepeatCycle and StartTime below, so a
                        // missing schedule is rejected as an invalid argument.
                        string errorMsg = "Invalid argument for RerunTaskNow";
                        LocksmithLog.ServiceLogger.Error(errorMsg);
                        throw new ArgumentException(errorMsg);
                    }

                    // DE2741
                    TimeSpan sp = new TimeSpan(00, 10, 00);
                    // With the clock at 12:00, tenminutesPrev is 11:50. A repeating task is always
                    // set to Static. A Once task at 12:30 is set to Static. A Once task at 11:40,
                    // or at exactly 11:50, keeps its current Status, which lets a rerun of a
                    // one-time task whose time has passed go ahead.
                    DateTime tenminutesPrev = DateTime.Now.Subtract(sp);
                    if ((scheduledTaskVO.ScheduleVO.RepeatCycle != RepeatCycle.Once) || (DateTime.Compare(scheduledTaskVO.ScheduleVO.StartTime, tenminutesPrev) > 0)) //allow to run rerun of once task in the past
                    {   //change to AT but is static
                        // Status is changed on the caller's VO itself before it is passed on, so
                        // RerunTaskFromUI receives the adjusted status.
                        scheduledTaskVO.Status = TaskStatus.Static;
                    }
                }
                // Exceptions raised by the rerun request propagate to the handlers below.
                BizLogicMgr.Instance.RerunTaskFromUI(scheduledTaskVO);
                LocksmithLog.ServiceLogger.Debug("WCF - RerunTaskNow - done");
            }
            catch (ExceptionDatabaseConnection ex1)
            {
                // DE3586
                BizLogicMgr.Instance.HasCriticalDBError = true;

                // Database connection failures set the shared HasCriticalDBError flag, as in the
                // other operations.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseConnection faultDatabaseConnection = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseConnection.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(faultDatabaseConnection, faultReason);
            }
            catch (ExceptionDatabaseFull ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseFull faultDatabaseFull = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseFull.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(faultDatabaseFull, faultReason);
            }
            catch (ExceptionTaskCannotBeRerun ex1)
            {
                // The exception type is ExceptionTaskCannotBeRerun but the fault sent is
                // FaultTaskCannotRerun, the type listed in this method's FaultContract attributes.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultTaskCannotRerun faultTaskCannotRerun = new FaultTaskCannotRerun();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultTaskCannotRerun.GetType().ToString());
                throw new FaultException<FaultTaskCannotRerun>(faultTaskCannotRerun, faultReason);
            }

            catch (ArgumentException ex1)
            {
                // Covers the State and null-schedule checks above as well as
                // ArgumentException-derived exceptions from the rerun.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultInvalidArgument faultInvalidArgument = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultInvalidArgument.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(faultInvalidArgument, faultReason);
            }
            catch (ExceptionNotFound ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultNotFound faultNotFound = new FaultNotFound();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultNotFound.GetType().ToString());
                throw new FaultException<FaultNotFound>(faultNotFound, faultReason);
            }
            catch (ExceptionPermissionDenied ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultPermissionDenied faultPermissionDenied = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultPermissionDenied.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(faultPermissionDenied, faultReason);
            }
            // DE2130
            catch (Exception ex)
            {
                // Unmatched exceptions are logged, written to the event log and sent as an untyped
                // fault with only the message.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        #endregion ITask.cs IMPLEMENTATIONS

        #region IQueryFilter.cs IMPLEMENTATIONS

        #region DEVICE QUERIES


        /// <summary>
        /// This overloaded function is responsible for returning the actual device task results.
        /// This function is only used by internal/generic client.
        /// </summary>
        /// <exception cref="ExceptionPermissionDenied">If not Authorized</exception>
        /// <exception cref="ArgumentException">If filterVO is null</exception>
        /// <param name="filterVO">Filter identifying the query type</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public DataSet GetDeviceFilterDataSet(QueryFilterDeviceVO filterVO)
        {
            // Returns query results for a device filter; the same authorize, validate, delegate
            // and fault-mapping sequence applies as in the task operations.
            try
            {
                // Log and error text here use the tag GetDeviceGroupDataSet, so search the logs
                // for that name when tracing this method.
                LocksmithLog.ServiceLogger.Debug("WCF - GetDeviceGroupDataSet");

                // Authorization Check - who is the user?
                WindowsIdentity identity = WindowsIdentity.GetCurrent();

                // Device queries check DeviceView with the flags true, false, unlike the
                // ScheduleView check used by the task operations.
                Permission permission = new Permission(PermissionType.DeviceView, true, false);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    string errorMsg = "Permission Error - GetDeviceGroupDataSet - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ExceptionPermissionDenied(errorMsg);
                }


                // Check the parameters - throw argument exception if bogus
                if (filterVO == null)
                {
                    // Only a null filter is rejected here; the filter's contents are not validated
                    // before being wrapped.
                    string errorMsg = "Invalid argument - null - GetDeviceGroupDataSet";
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ArgumentException(errorMsg);
                }

                // The VO is wrapped in a new QueryFilterDevice for each call and passed to
                // GetDataSet with false as its second argument; the resulting DataSet is returned
                // to the client as is.
                return BizLogicMgr.Instance.GetDataSet(new QueryFilterDevice(filterVO), false);
            }
            catch (ExceptionDatabaseConnection ex1)
            {
                // DE3586
                BizLogicMgr.Instance.HasCriticalDBError = true;

                // Sets the shared HasCriticalDBError flag before faulting. This method has no
                // ExceptionNotFound handler, so such an exception would reach the generic handler.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseConnection faultDatabaseConnection = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseConnection.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(faultDatabaseConnection, faultReason);
            }
            catch (ExceptionDatabaseFull ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseFull faultDatabaseFull = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseFull.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(faultDatabaseFull, faultReason);
            }
            catch (ArgumentException ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultInvalidArgument faultInvalidArgument = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultInvalidArgument.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(faultInvalidArgument, faultReason);
            }
            catch (ExceptionPermissionDenied ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultPermissionDenied faultPermissionDenied = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultPermissionDenied.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(faultPermissionDenied, faultReason);
            }
            // DE2130
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                // Unhandled exceptions are written to the event log and returned as an untyped
                // fault holding only the message.
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }


        /// <summary>
        /// This overloaded function is responsible for returning the task results counts
        /// This function is only used by internal/generic client.
        /// </summary>
        /// <exception cref="ExceptionPermissionDenied">If not Authorized</exception>
        /// <exception cref="ArgumentException">If filterVO is null</exception>
        /// <param name="filterVO">Filter identifying the query type</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public int GetDeviceFilterDataSetCount(QueryFilterDeviceVO filterVO)
        {
            // Counterpart of GetDeviceFilterDataSet that returns only the number of results for
            // the same filter, with the same permission and argument rules.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetDeviceFilterDataSetCount");

                // Authorization Check - who is the user?
                WindowsIdentity identity = WindowsIdentity.GetCurrent();

                // Uses the same DeviceView permission and flags as the data set query, so a caller
                // allowed one is allowed the other.
                Permission permission = new Permission(PermissionType.DeviceView, true, false);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    string errorMsg = "Permission Error - GetDeviceFilterDataSetCount - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ExceptionPermissionDenied(errorMsg);
                }


                // Check the parameters - throw argument exception if bogus
                if (filterVO == null)
                {
                    // A null filter is rejected before any QueryFilterDevice is built from it.
                    string errorMsg = "Invalid argument - null - GetDeviceFilterDataSetCount";
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ArgumentException(errorMsg);
                }

                // The count comes from GetDataSetCount on a freshly built QueryFilterDevice
                // wrapper, separate from the one GetDeviceFilterDataSet creates.
                return BizLogicMgr.Instance.GetDataSetCount(new QueryFilterDevice(filterVO));
            }
            catch (ExceptionDatabaseConnection ex1)
            {
                // DE3586
                BizLogicMgr.Instance.HasCriticalDBError = true;

                // Same database connection handling as the other operations: the flag is set, then
                // a FaultDatabaseConnection is raised.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseConnection faultDatabaseConnection = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseConnection.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(faultDatabaseConnection, faultReason);
            }
            catch (ExceptionDatabaseFull ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseFull faultDatabaseFull = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseFull.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(faultDatabaseFull, faultReason);
            }
            catch (ArgumentException ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultInvalidArgument faultInvalidArgument = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultInvalidArgument.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(faultInvalidArgument, faultReason);
            }
            catch (ExceptionPermissionDenied ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultPermissionDenied faultPermissionDenied = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultPermissionDenied.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(faultPermissionDenied, faultReason);
            }
            // DE2130
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                // Unhandled exceptions are logged to the service log and the event log before an
                // untyped fault is sent.
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }



        /// <summary>
        /// Returns a list the Device Filters a user is authorized to see.  This function
        /// checks the permissions and only returns device filters for device views that are Authorized.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public IList<QueryFilterDeviceVO> GetListDeviceFilters()
        {
            // Takes no argument, so there is no argument check and no FaultInvalidArgument
            // contract; the only check is the DeviceView permission.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetListDeviceGroups");

                // Authorization Check - who is the user?
                WindowsIdentity identity = WindowsIdentity.GetCurrent();

                // The same DeviceView permission as the two device queries gates the whole list;
                // per-filter selection is left to GetListDeviceFilter.
                Permission permission = new Permission(PermissionType.DeviceView, true, false);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    string errorMsg = "Permission Error - GetListDeviceGroups - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(errorMsg);
                    throw new ExceptionPermissionDenied(errorMsg);
                }

                // The list from GetListDeviceFilter is returned without further filtering in this
                // method.
                return BizLogicMgr.Instance.GetListDeviceFilter();
            }
            catch (ExceptionDatabaseConnection ex1)
            {
                // DE3586
                BizLogicMgr.Instance.HasCriticalDBError = true;

                // Database connection failures set the shared flag here too. ExceptionNotFound is
                // not handled separately and would reach the generic handler.
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseConnection faultDatabaseConnection = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseConnection.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(faultDatabaseConnection, faultReason);
            }
            catch (ExceptionDatabaseFull ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultDatabaseFull faultDatabaseFull = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultDatabaseFull.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(faultDatabaseFull, faultReason);
            }
            catch (ExceptionPermissionDenied ex1)
            {
                FaultReason faultReason = new FaultReason(ex1.Message);
                FaultPermissionDenied faultPermissionDenied = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex1.ToString() + " fault: " + faultPermissionDenied.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(faultPermissionDenied, faultReason);
            }
            // DE2130
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                // Any other exception is written to the event log and sent to the client as an
                // untyped fault carrying the message.
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        #endregion

        #endregion IQueryFilter.cs IMPLEMENTATIONS
    }

}

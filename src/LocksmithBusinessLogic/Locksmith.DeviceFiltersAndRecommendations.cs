/*
 * Exposes device-filter and recommendation operations as WCF service calls, each of which checks
 * the caller's Windows identity against a permission, validates its argument, and hands the work
 * to the shared BizLogicMgr singleton. Three operations create, delete and save device filters
 * under a modify permission; four read-only operations return device-change data, recommendation
 * lists, assessment summaries and recommendation data sets under a view permission. Each method
 * wraps its work in one try block whose catch handlers turn the service's own exceptions into
 * typed FaultException<T> replies that match its FaultContract attributes. A database connection
 * failure also sets BizLogicMgr.Instance.HasCriticalDBError, which is state shared with the rest
 * of the service.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.Security.Principal;
using BusinessObjects;
using DataObjects;
using Common;
using LocksmithCore;

namespace LocksmithBusinessLogic
{
    public partial class Locksmith
    {
        /// <summary>
        /// Creates a device filter with the given name and returns the value object the business
        /// layer builds for it. The FaultContract list must match the typed faults thrown in the
        /// catch blocks; a FaultException&lt;T&gt; whose T is not listed here is not part of the
        /// published contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public QueryFilterDeviceVO CreateDeviceFilter(String name)
        {
            // The permission and argument checks throw inside this try on purpose, so that their
            // own catch handlers below turn them into typed faults rather than letting raw
            // exceptions reach the WCF channel.
            try
            {
                // The log text and the error messages in this method use the word DeviceGroup, not
                // DeviceFilter, so log searches need that wording.
                LocksmithLog.ServiceLogger.Debug("WCF - CreateDeviceGroup");

                // The identity is the Windows identity of the thread running the call, read once
                // and reused for the permission check and the error message.
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                // Modify operations in this file pass the flag pair (false, true) with
                // MODIFY_ANALYTICS_GROUP, while the read operations pass (true, false) with
                // VIEW_ANALYTICS.
                Permission permission = new Permission(PermissionType.MODIFY_ANALYTICS_GROUP, false, true);
                // Authorization runs before argument validation, so an unauthorized caller sending
                // an empty name gets FaultPermissionDenied rather than FaultInvalidArgument.
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    String msg = "Permission Error - CreateDeviceGroup - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                // Null and the empty string are rejected, but a name of only spaces passes and
                // goes on to the business layer.
                if (name == null || name.Equals(String.Empty))
                {
                    String msg = "Invalid argument for CreateDeviceGroup";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // A duplicate name is reported by the business layer as ExceptionDuplicateName,
                // which the handler below maps to FaultDuplicateName.
                return BizLogicMgr.Instance.CreateDeviceFilter(name);
            }
            catch (ExceptionDatabaseConnection e)
            {
                // we can't talk to the db. There's no point in managing devices, so mark our db as in a bad state
                // since we can't talk to the db anyway, there's no point in logging the error to it.
                // we can only log to the file (as opposed to both db + file)
                BizLogicMgr.Instance.HasCriticalDBError = true;
                // The fault reason carries the exception message, so the client sees the same
                // text, while the fault object itself carries no data beyond its type.
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                // Only the connection handler sets the critical flag; the other handlers convert
                // and rethrow without changing shared state.
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                // Throwing FaultException<FaultDatabaseConnection> lets a WCF client catch this
                // case by its detail type instead of parsing the reason text.
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                // A full database is reported as a distinct fault and, unlike a lost connection,
                // does not set HasCriticalDBError.
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionDuplicateName e)
            {
                // Reached when the business layer refuses the name because another filter already
                // uses it.
                FaultReason reason = new FaultReason(e.Message);
                FaultDuplicateName fault = new FaultDuplicateName();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDuplicateName>(fault, reason);
            }
            catch (ArgumentException e)
            {
                // This handler catches ArgumentException and every type derived from it, such as
                // ArgumentNullException, whether thrown by the check above or by the business
                // layer.
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                // Reached from the authorization check in this method or from any deeper
                // permission check that throws the same exception type.
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception e)
            {
                // The catch-all comes last because the C# compiler requires more specific catch
                // clauses to come before the general one.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                // Unexpected failures go both to the service log with the full stack trace and to
                // the Windows event log with only the message, under a fixed event source name.
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
                // An untyped FaultException is used here because no FaultContract covers
                // unexpected errors; the client receives only the message text.
                throw new FaultException(new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Deletes the device filter with the given id and returns nothing; a missing filter comes
        /// back as FaultNotFound instead of a silent no-op.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public void DeleteDeviceFilter(Guid id)
        {
            // Same order as the create call: log, authorize, validate, delegate, with every
            // failure mapped to a fault in the handlers below.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteDeviceGroup");
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                // Deleting a filter needs the same permission and flag pair as creating or saving
                // one.
                Permission permission = new Permission(PermissionType.MODIFY_ANALYTICS_GROUP, false, true);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    String msg = "Permission Error - DeleteDeviceGroup - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                // Guid.Empty is treated as an invalid id and never reaches the business layer.
                if (id.Equals(Guid.Empty))
                {
                    String msg = "Invalid argument for DeleteDeviceGroup";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // When no filter matches the id, the business layer throws ExceptionNotFound,
                // which is mapped to FaultNotFound below.
                BizLogicMgr.Instance.DeleteDeviceFilter(id);
                // This line is logged only when the delete returns without throwing, so its
                // absence in the log marks a failed call.
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteDeviceGroup - done");
            }
            catch (ExceptionDatabaseConnection e)
            {
                // we can't talk to the db. There's no point in managing devices, so mark our db as in a bad state
                // since we can't talk to the db anyway, there's no point in logging the error to it.
                // we can only log to the file (as opposed to both db + file)
                BizLogicMgr.Instance.HasCriticalDBError = true;
                // Apart from setting the critical flag above, the connection handler converts to a
                // fault in the same way as the create call.
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException e)
            {
                // This handler also catches ArgumentException subclasses raised inside the
                // business layer, not just the Guid.Empty check.
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound e)
            {
                // Delete, unlike create, lists FaultNotFound in its contract, since the id may not
                // match any stored filter.
                FaultReason reason = new FaultReason(e.Message);
                FaultNotFound fault = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }
        }
                
        /// <summary>
        /// Saves changes to an existing device filter and returns the value object produced by the
        /// business layer. Both a name already used by another filter and an unknown filter can be
        /// reported.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public QueryFilterDeviceVO SaveDeviceFilter(QueryFilterDeviceVO filterVO)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SaveDeviceGroup");
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                // Saving uses the same modify permission as creating and deleting filters.
                Permission permission = new Permission(PermissionType.MODIFY_ANALYTICS_GROUP, false, true);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    String msg = "Permission Error - SaveDeviceGroup - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                // Only a null value object is rejected here; checking its contents is left to the
                // business layer.
                if (filterVO == null)
                {
                    String msg = "Invalid argument for SaveDeviceGroup";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // The returned object is whatever BizLogicMgr.SaveDeviceFilter gives back, so the
                // caller should use it rather than the one it sent.
                return BizLogicMgr.Instance.SaveDeviceFilter(filterVO);
            }
            catch (ExceptionDatabaseConnection e)
            {
                // we can't talk to the db. There's no point in managing devices, so mark our db as in a bad state
                // since we can't talk to the db anyway, there's no point in logging the error to it.
                // we can only log to the file (as opposed to both db + file)
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionDuplicateName e)
            {
                // The duplicate-name, argument, not-found and permission handlers in this method
                // rethrow without writing the debug log line that the other methods write.
                FaultReason reason = new FaultReason(e.Message);
                FaultDuplicateName fault = new FaultDuplicateName();
                throw new FaultException<FaultDuplicateName>(fault, reason);
            }
            catch (ArgumentException e)
            {
                // As elsewhere, ArgumentException subclasses thrown by the business layer also end
                // up as FaultInvalidArgument.
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultNotFound fault = new FaultNotFound();
                throw new FaultException<FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception e)
            {
                // Unknown exceptions are logged and sent to the event log, then returned to the
                // client as an untyped fault with only the message.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }

        }
        
        /// <summary>
        /// Returns a DataSet of device change records chosen by the given filter value object. It
        /// is read-only and needs the view permission, not the modify permission.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public DataSet GetDeviceChangeDataSet(QueryFilterDeviceChangeVO filterVO)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetDeviceChangeDataSet");
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                // Read operations in this file use VIEW_ANALYTICS with the flag pair (true,
                // false).
                Permission permission = new Permission(PermissionType.VIEW_ANALYTICS, true, false);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    String msg = "Permission Error - GetDeviceChangeDataSet - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                // A null filter is rejected before the wrapper object is built, so the
                // QueryFilterDeviceChange constructor never receives null from this method.
                if (filterVO == null)
                {
                    String msg = "Invalid argument for GetDeviceChangeDataSet)";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // The value object is wrapped in a QueryFilterDeviceChange and passed to the
                // one-argument GetDataSet overload, unlike the recommendation call, which uses the
                // three-argument overload.
                return BizLogicMgr.Instance.GetDataSet(new QueryFilterDeviceChange(filterVO));
            }
            catch (ExceptionDatabaseConnection e)
            {
                // we can't talk to the db. There's no point in managing devices, so mark our db as in a bad state
                // since we can't talk to the db anyway, there's no point in logging the error to it.
                // we can only log to the file (as opposed to both db + file)
                BizLogicMgr.Instance.HasCriticalDBError = true;
                // A lost connection during a read also marks the database as in a critical state
                // for the whole service.
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException e)
            {
                // Reached for the null filter above or for an ArgumentException raised while
                // building or running the query.
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }

        }

        /// <summary>
        /// Returns recommendations as a list of value objects rather than a DataSet, using the same
        /// filter type as the assessment summary and recommendation data set calls.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public IList<RecommendationVO> GetRecommendationList(QueryFilterRecommendationVO filterVO)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetRecommendationList");
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                // Listing recommendations needs only the view permission.
                Permission permission = new Permission(PermissionType.VIEW_ANALYTICS, true, false);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    String msg = "Permission Error - GetRecommendationList - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                // Validation here covers only null; the contents of the filter are not checked in
                // this layer.
                if (filterVO == null)
                {
                    String msg = "Invalid argument for GetRecommendationList)";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // The value object is wrapped in a QueryFilterRecommendation before it reaches
                // BizLogicMgr.GetRecommendationVOList.
                return BizLogicMgr.Instance.GetRecommendationVOList(new QueryFilterRecommendation(filterVO));
            }
            catch (ExceptionDatabaseConnection e)
            {
                // we can't talk to the db. There's no point in managing devices, so mark our db as in a bad state
                // since we can't talk to the db anyway, there's no point in logging the error to it.
                // we can only log to the file (as opposed to both db + file)
                BizLogicMgr.Instance.HasCriticalDBError = true;
                // The same connection handling as the other methods applies: set the critical
                // flag, then return a typed fault.
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }

        }

        /// <summary>
        /// Returns a summary DataSet for the given recommendation filter under the view permission.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public DataSet GetAssessmentSummary(QueryFilterRecommendationVO filterVO)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetAssessmentSummary");
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                Permission permission = new Permission(PermissionType.VIEW_ANALYTICS, true, false);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    String msg = "Permission Error - GetAssessmentSummary - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                // A null filter fails here before any query object is built.
                if (filterVO == null)
                {
                    String msg = "Invalid argument for GetAssessmentSummary)";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // Unlike the other recommendation calls, this one wraps the value object in a
                // plain QueryFilter, not a QueryFilterRecommendation, before passing it to
                // GetAssessmentSummary.
                return BizLogicMgr.Instance.GetAssessmentSummary(new QueryFilter(filterVO));
            }
            catch (ExceptionDatabaseConnection e)
            {
                // we can't talk to the db. There's no point in managing devices, so mark our db as in a bad state
                // since we can't talk to the db anyway, there's no point in logging the error to it.
                // we can only log to the file (as opposed to both db + file)
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }

        }

        /// <summary>
        /// Returns recommendation data as a DataSet, either one compact overall form or a form
        /// grouped by device, chosen by returnCompactDataSet.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public DataSet GetRecommendationDataSet(QueryFilterRecommendationVO filterVO, bool returnCompactDataSet)
        {
            // Declared before the try with ALL as its starting value, but both branches below
            // replace it before it is used, so ALL never reaches the query.
            RecommendationQueryType recomQueryType = RecommendationQueryType.ALL;
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetRecommendationDataSet");
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                Permission permission = new Permission(PermissionType.VIEW_ANALYTICS, true, false);
                if (!BizLogicMgr.Instance.Authorized(permission, identity))
                {
                    String msg = "Permission Error - GetRecommendationDataSet - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                if (filterVO == null)
                {
                    String msg = "Invalid argument for GetRecommendationDataSet)";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // The flag picks the query shape: true gives the compact form, false gives one
                // grouped by device.
                if (returnCompactDataSet)
                {
                    // For example, returnCompactDataSet = true sends OVERALL to GetDataSet.
                    recomQueryType = RecommendationQueryType.OVERALL;
                }
                else
                {
                    // For example, returnCompactDataSet = false sends GROUPBY_DEVICE to
                    // GetDataSet.
                    recomQueryType = RecommendationQueryType.GROUPBY_DEVICE;
                }
                // Uses the three-argument GetDataSet overload with a QueryFilterRecommendation
                // wrapper, the chosen query type and a fixed true for the last argument.
                return BizLogicMgr.Instance.GetDataSet(new QueryFilterRecommendation(filterVO), recomQueryType, true);
            }
            catch (ExceptionDatabaseConnection e)
            {
                // we can't talk to the db. There's no point in managing devices, so mark our db as in a bad state
                // since we can't talk to the db anyway, there's no point in logging the error to it.
                // we can only log to the file (as opposed to both db + file)
                BizLogicMgr.Instance.HasCriticalDBError = true;
                // Connection failures during the recommendation query also set the service-wide
                // critical database flag before the fault is thrown.
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception e)
            {
                // The last handler in the file works like the others: the full exception goes to
                // the service log, the message goes to the event log, and the client gets an
                // untyped fault.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                System.Diagnostics.EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
                throw new FaultException(new FaultReason(e.Message));
            }
        }  

    }
}

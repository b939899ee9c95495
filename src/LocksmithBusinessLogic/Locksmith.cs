/*
 * Exposes report, certificate authority and user role operations as WCF service operations that
 * share one pattern: log the call, check the current Windows identity against a Permission through
 * BizLogicMgr.Instance, reject a bad argument where there is one, then forward to the matching
 * BizLogicMgr.Instance method and return its result. Exceptions from any of those steps are turned
 * in catch blocks into typed FaultException<T> values that match the operation's FaultContract
 * attributes, so a client can tell permission, argument, duplicate-name, not-found and database
 * problems apart. A database connection failure also sets the shared HasCriticalDBError flag on
 * BizLogicMgr.Instance before its fault is thrown. An exception with no branch of its own is
 * logged at error level, written to the Windows event log and returned as an untyped
 * FaultException carrying only its message.
 */
namespace LocksmithBusinessLogic
{
    using System;
    using System.Collections.Generic;
    using Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics;
    using BusinessObjects;
    using DataObjects;
    using LocksmithCore;
    using System.ServiceModel;
    using System.Security.Principal;

    [ExcludeFromCodeCoverage]
    [ServiceContract]
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public partial class Locksmith
    {
        #region CIC Reporting

        /// <summary>
        /// GetScoreReport
        /// </summary>
        /// <param name="filterVO"></param>
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public ScoreReportVO GetScoreReport(QueryFilterRecommendationVO filterVO)
        {
            // The whole body is one try block, so the permission exception and argument exception
            // thrown here and any exception from BizLogicMgr all pass through the same fault
            // mapping below.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetScoreReport");

                // WindowsIdentity.GetCurrent returns the identity the current thread runs under;
                // that is the remote caller only when the operation runs impersonated, otherwise
                // it is the account of the service process.
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                // Reports is checked with the flag pair (true, false); every Get operation in this
                // class passes that pair, DeleteUserRole and SaveUserRole pass (false, true), and
                // CreateUserRole passes (true, true).
                Permission perim = new Permission(PermissionType.Reports, true, false);
                if (!BizLogicMgr.Instance.Authorized(perim, user))
                {
                    // The denial text includes the identity name; it is logged here and also
                    // becomes the FaultReason the client reads, through the
                    // ExceptionPermissionDenied branch.
                    string msg = "Permission Error - GetScoreReport - for user:  " + user.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // The null check runs after authorization, so an unauthorized caller who sends
                // null gets FaultPermissionDenied, never FaultInvalidArgument.
                if (filterVO == null)
                {
                    string msg = "Invalid argument for GetScoreReport)";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // The VO is wrapped in a QueryFilterRecommendation before the business layer sees
                // it; any ArgumentException raised by that constructor or by the report call is
                // mapped to FaultInvalidArgument, the same as the null check above.
                return BizLogicMgr.Instance.GetScoreReport(new QueryFilterRecommendation(filterVO));
            }
            catch (ExceptionDatabaseConnection ex)
            {
                // Only the connection branch sets HasCriticalDBError on the shared BizLogicMgr
                // instance, and it does so before the fault is built; the database-full branch
                // leaves the flag untouched.
                BizLogicMgr.Instance.HasCriticalDBError = true;

                // The client-visible reason is the exception message, while the detail object is
                // made with its parameterless constructor and nothing set on it here, so its type
                // is what tells the client which case occurred.
                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                // Mapped faults are logged at Debug level with the full exception text, whereas
                // the catch-all branch logs at Error.
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                // Throwing FaultException<FaultDatabaseConnection> matches a FaultContract
                // declared on this operation, which lets WCF send it as a typed fault the client
                // can catch by detail type.
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex)
            {
                // Same shape as the connection branch, minus the HasCriticalDBError update.
                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                // Catches the null-filter check above as well as any ArgumentException, including
                // subclasses such as ArgumentNullException, raised further down.
                FaultReason reason = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionPermissionDenied ex)
            {
                // A permission denial is rethrown as FaultPermissionDenied with the message built
                // above, which includes the user name.
                FaultReason reason = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {               
                // Anything not mapped above is logged, written to the Windows event log under
                // "Fleet Guard Service", and then returned to this caller as an untyped fault.
                LocksmithLog.ServiceLogger.Error(ex.ToString());

                // The event log entry is written before the fault, so the failure is recorded
                // outside log4net as well. It holds only the exception message; the full text goes
                // to the service log on the line above.
                EventLog.WriteEntry("Fleet Guard Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                // This method has no ExceptionNotFound or ExceptionDuplicateName branch, so either
                // one coming from the report call ends up here as an untyped fault.
                throw new FaultException(new FaultReason(ex.Message));
            }
        }
        #endregion //CIC Reporting

        #region Certificate Authorities
        /// <summary>
        /// Retrieves a list of certificate authorities.
        /// </summary>
        /// <returns>A list of certificate authority info.</returns>
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        public List<CertInfoVO> GetCerts()
        {
            // GetCerts takes no argument, so after the permission check it forwards straight to
            // the business layer; its catch list has no ArgumentException branch.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetCerts");

                WindowsIdentity user = WindowsIdentity.GetCurrent();
                // Authorities is checked with the same (true, false) pair as the other Get
                // operations.
                Permission perim = new Permission(PermissionType.Authorities, true, false);
                if (!BizLogicMgr.Instance.Authorized(perim, user))
                {
                    string msg = "Permission Error - GetCerts- for user:  " + user.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                // The list is returned exactly as BizLogicMgr produces it; this method does not
                // filter or reorder it.
                return BizLogicMgr.Instance.GetCerts();
            }
            catch (ExceptionDatabaseConnection ex)
            {
                // As in every operation here, a connection failure marks the shared instance
                // before the fault goes out.
                BizLogicMgr.Instance.HasCriticalDBError = true;

                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                // With no ArgumentException or ExceptionNotFound branch in this method, either one
                // coming from GetCerts is handled here: logged at Error, written to the event log
                // and returned untyped.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Guard Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }
        #endregion //Certificate Authorities

        #region UserRole
        /// <summary>
        /// GetListUserRoles
        /// </summary>
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        public IList<RoleVO> GetListUserRoles()
        {
            // Same shape as GetCerts: nothing to validate, a Roles permission check, and a direct
            // forward whose IList is returned unchanged.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetListUserRoles");

                WindowsIdentity user = WindowsIdentity.GetCurrent();
                // GetUserRole checks Roles with this same (true, false) pair; the role-changing
                // operations below pass other pairs.
                Permission perim = new Permission(PermissionType.Roles, true, false);
                if (!BizLogicMgr.Instance.Authorized(perim, user))
                {
                    string msg = "Permission Error - GetListUserRoles - for user:  " + user.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // An empty list from the business layer is returned as is; this method raises no
                // fault for it.
                return BizLogicMgr.Instance.GetListUserRoles();
            }
            catch (ExceptionDatabaseConnection ex)
            {
                BizLogicMgr.Instance.HasCriticalDBError = true;

                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                // An ArgumentException or ExceptionNotFound from GetListUserRoles has no branch
                // here and is reported through this catch-all.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Guard Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Delete a user role.
        /// </summary>
        /// <param name="id"></param>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public void DeleteUserRole(Guid id)
        {
            // The method ends in one of three ways: a normal return after the delete, a normal
            // return when the role was not found, or a fault.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteUserRole");

                WindowsIdentity user = WindowsIdentity.GetCurrent();
                // Deleting checks Roles with the (false, true) pair, the same one SaveUserRole
                // uses.
                Permission perim = new Permission(PermissionType.Roles, false, true);
                if (!BizLogicMgr.Instance.Authorized(perim, user))
                {
                    string msg = "Permission Error - DeleteUserRole - for user:  " + user.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // Guid.Empty is default(Guid), the value an unset id carries, so it is rejected
                // before reaching the business layer; like the other argument checks it only runs
                // for authorized callers.
                if (id.Equals(Guid.Empty))
                {
                    string msg = "Invalid argument for DeleteUserRole";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                BizLogicMgr.Instance.DeleteUserRole(id);
                // This Debug line is written only when the delete returns; a not-found role skips
                // it and logs the Error line in the ExceptionNotFound branch instead.
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteUserRole - done");
            }
            catch (ExceptionDatabaseConnection ex)
            {
                BizLogicMgr.Instance.HasCriticalDBError = true;

                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound)
            {
                // The case is logged at Error even though the method then returns normally, so the
                // log holds a record the client never receives.
                string msg = "WCF ExceptionNotFound - DeleteUserRole: (not returned to UI)" + id.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                //Note - this is not returned to the UI, because we dont want to disclose to the client that the role did not exist to begin with.
                //The call to delete a role that does not exist shoud be considerd sucessfull. (If it does not exist, then there is nothing to delete :-))
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                // Exceptions without a branch of their own, ExceptionDuplicateName among them, are
                // reported through this catch-all.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Guard Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Save a user role
        /// </summary>
        /// <param name="roleVO"></param>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultDuplicateName))]
        public RoleVO SaveUserRole(RoleVO roleVO)
        {
            // Unlike DeleteUserRole, this method reports ExceptionNotFound to the client as
            // FaultNotFound, and it also maps ExceptionDuplicateName.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SaveUserRole");

                WindowsIdentity user = WindowsIdentity.GetCurrent();
                // Saving uses the (false, true) pair, so it is authorized the same way as
                // deleting.
                Permission perim = new Permission(PermissionType.Roles, false, true);
                if (!BizLogicMgr.Instance.Authorized(perim, user))
                {
                    string msg = "Permission Error - SaveUserRole - for user:  " + user.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // Only null is rejected here; the role's fields are not examined before the VO is
                // handed to BizLogicMgr.
                if (roleVO == null)
                {
                    string msg = "Invalid argument for SaveUserRole";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // The result is whatever RoleVO BizLogicMgr.SaveUserRole returns, not necessarily
                // the roleVO passed in.
                return BizLogicMgr.Instance.SaveUserRole(roleVO);
            }
            catch (ExceptionDatabaseConnection ex)
            {
                BizLogicMgr.Instance.HasCriticalDBError = true;

                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionDuplicateName ex)
            {
                // This branch sits ahead of the ArgumentException branch; catch clauses are tried
                // in order and the first matching type wins.
                FaultReason reason = new FaultReason(ex.Message);
                FaultDuplicateName fault = new FaultDuplicateName();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDuplicateName>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound ex)
            {
                // Here a missing role is reported as FaultNotFound, in contrast to DeleteUserRole,
                // which swallows the same exception.
                FaultReason reason = new FaultReason(ex.Message);
                FaultNotFound fault = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Guard Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// CreateUserRole
        /// </summary>
        /// <param name="name"></param>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public RoleVO CreateUserRole(string name)
        {
            // Creation takes only a name; everything else in the returned RoleVO comes from the
            // business layer.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - CreateUserRole");

                WindowsIdentity user = WindowsIdentity.GetCurrent();
                // CreateUserRole is the only operation in this class that passes true for both
                // flags.
                Permission perim = new Permission(PermissionType.Roles, true, true);
                if (!BizLogicMgr.Instance.Authorized(perim, user))
                {
                    string msg = "Permission Error - CreateUserRole - for user:  " + user.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // Rejects null and the empty string only; a name of spaces, for example "   ",
                // passes and is sent to CreateUserRole without trimming.
                if (name == null || name.Equals(string.Empty))
                {
                    string msg = "Invalid argument for CreateUserRole";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // The RoleVO returned here is built by BizLogicMgr from the name alone.
                return BizLogicMgr.Instance.CreateUserRole(name);
            }
            catch (ExceptionDatabaseConnection ex)
            {
                BizLogicMgr.Instance.HasCriticalDBError = true;

                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionDuplicateName ex)
            {
                // A name that already exists comes back as FaultDuplicateName, one of the fault
                // types declared on this operation.
                FaultReason reason = new FaultReason(ex.Message);
                FaultDuplicateName fault = new FaultDuplicateName();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDuplicateName>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                // CreateUserRole has no ExceptionNotFound branch, so that exception would be
                // reported here as an untyped fault.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Guard Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// GetUserRole
        /// </summary>
        /// <param name="id"></param>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]        
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public RoleVO GetUserRole(Guid id)
        {
            // Same checks as DeleteUserRole, permission first and then Guid.Empty, but a role that
            // does not exist is reported to the client instead of being ignored.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetUserRole");

                WindowsIdentity user = WindowsIdentity.GetCurrent();
                // Reading a single role checks PermissionType.Roles with the read flag pair, the
                // same one GetListUserRoles uses.
                Permission perim = new Permission(PermissionType.Roles, true, false);
                if (!BizLogicMgr.Instance.Authorized(perim, user))
                {
                    string msg = "Permission Error - GetUserRole - for user:  " + user.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // For example, an authorized caller passing Guid.Empty gets FaultInvalidArgument
                // with the reason "Invalid argument - GetUserRole", and BizLogicMgr is never
                // called.
                if (id.Equals(Guid.Empty))
                {
                    string msg = "Invalid argument - GetUserRole";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // The RoleVO is returned exactly as BizLogicMgr produces it.
                return BizLogicMgr.Instance.GetUserRole(id);
            }
            catch (ExceptionDatabaseConnection ex)
            {
                BizLogicMgr.Instance.HasCriticalDBError = true;

                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound ex)
            {
                // A missing id is reported as FaultNotFound carrying the business layer's message
                // as its reason.
                FaultReason reason = new FaultReason(ex.Message);
                FaultNotFound fault = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason reason = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex + " fault: " + fault.GetType());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                // Exceptions such as ExceptionDuplicateName that have no branch here are logged in
                // full, written to the event log and returned with only their message.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Guard Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        #endregion
    }
}

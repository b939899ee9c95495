/*
 * Exposes six WCF operations that read a group, list its members, list its devices, and create,
 * update and delete groups, each acting as a gate in front of BizLogicMgr.Instance. Every
 * operation follows the same order: log the call, resolve the caller's Windows identity through
 * GetCallerIdentity, check a GroupContent Permission with BizLogicMgr.Instance.Authorized,
 * validate its arguments, and only then delegate. Failures travel as exceptions: the service's own
 * exception types and ArgumentException are each turned into a matching typed FaultException whose
 * reason carries the exception message, and anything else is logged and returned as an untyped
 * fault. DeleteGroup differs in that it absorbs a not-found error. State shared across calls lives
 * in the BizLogicMgr singleton and the logger, while caller identity comes from the per-call WCF
 * security context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using System.ServiceModel;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithCore;

namespace LocksmithBusinessLogic
{
    public partial class Locksmith
    {
        /// <summary>
        /// Returns the group VO for groupID after read-level authorization. Guid.Empty is rejected,
        /// but only after the permission check, so an unauthorized caller passing Guid.Empty
        /// receives FaultPermissionDenied rather than FaultInvalidArgument. Each typed fault thrown
        /// from a catch below has a matching FaultContract attribute here, which declares that
        /// fault type to clients; adding a new typed fault needs both the catch and the attribute.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(FaultDatabaseConnection))]
        [FaultContractAttribute(typeof(FaultDatabaseFull))]
        [FaultContractAttribute(typeof(FaultPermissionDenied))]
        [FaultContractAttribute(typeof(FaultInvalidArgument))]
        public LSGroupVO GetGroup(Guid groupID)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetGroup: " + groupID.ToString());
                // Throws ExceptionPermissionDenied when the call carries no Windows identity.
                // Because this runs inside the try, that surfaces to the client as
                // FaultPermissionDenied before any authorization or argument check happens.
                WindowsIdentity windowsIdentity = GetCallerIdentity();

                // The read operations in this file pass false as the third argument, and the
                // writes (DeleteGroup, AddGroup, SaveGroup) pass true. That argument is the only
                // difference between their permission requirements here.
                Permission p = new Permission(PermissionType.GroupContent, true, false);
                
                // The denial message includes the caller's account name, and the catch below
                // copies it into the fault reason, so it reaches both the service log and the
                // client.
                if (!BizLogicMgr.Instance.Authorized(p, windowsIdentity))
                {
                    string msg = "Permission Error - GetGroup  - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                if (groupID.Equals(Guid.Empty))
                {
                   string msg = "Invalid argument - GetGroup ";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }
                // No existence check happens here; an unknown but non-empty ID is handled entirely
                // by BizLogicMgr.GetGroup, and its result is returned unchanged.
                return BizLogicMgr.Instance.GetGroup(groupID);
            }
            catch (ExceptionDatabaseConnection e)
            {
                // The fault detail object is created with no arguments and nothing set on it, so
                // the client learns the cause only from the fault type and the reason text copied
                // from the exception message. The full exception text, including its stack trace,
                // goes only to the debug log.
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
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (ArgumentException e)
            {
                // This catch also takes any exception derived from ArgumentException, such as an
                // ArgumentNullException thrown inside BizLogicMgr. Those reach the client as
                // FaultInvalidArgument rather than as an untyped fault.
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
				// The event source name is fixed here and in every other handler; writing under it
				// fails if that source is not registered on the host, which would throw out of
				// this catch before the fault is thrown.
				EventLog.WriteEntry("Northwind JetAdvantage Security Manager", "Unhandled exception: " + ex.Message,EventLogEntryType.Error);
                // Any exception not mapped to a typed fault is returned to this caller as an
                // untyped fault; a new expected error type needs its own catch above this one.
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Returns the member IDs of groupID under the same read permission and the same check
        /// order as GetGroup: identity, authorization, then rejection of Guid.Empty. The list comes
        /// straight from BizLogicMgr.GetGroupMembers with no filtering here.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(FaultDatabaseConnection))]
        [FaultContractAttribute(typeof(FaultPermissionDenied))]
        [FaultContractAttribute(typeof(FaultInvalidArgument))]
        [FaultContractAttribute(typeof(FaultDatabaseFull))]
        public IList<Guid> GetGroupMembers(Guid groupID)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetGroupMembers: " + groupID.ToString());
                WindowsIdentity windowsIdentity = GetCallerIdentity();

                Permission p = new Permission(PermissionType.GroupContent, true, false);

                if (!BizLogicMgr.Instance.Authorized(p, windowsIdentity))
                {
                    string msg = "Permission Error - GetGroupMembers  - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                // Example: an authorized caller passing Guid.Empty gets an ArgumentException here.
                // The ArgumentException catch below turns it into FaultInvalidArgument with the
                // reason "Invalid argument - GetGroupMembers ".
                if (groupID.Equals(Guid.Empty))
                {
                    string msg = "Invalid argument - GetGroupMembers ";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }
                return BizLogicMgr.Instance.GetGroupMembers(groupID);          
            }
            catch (ExceptionDatabaseConnection e)
            {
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
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
				EventLog.WriteEntry("Northwind JetAdvantage Security Manager", "Unhandled exception: " + ex.Message,EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }
        
        /// <summary>
        /// Returns a DataSet of devices for the group named by filterVO.GroupID, under the
        /// read-level GroupContent permission. Only the filter's presence and its GroupID are
        /// checked here; the whole filter object is passed on unchanged, and its other fields are
        /// left for BizLogicMgr to interpret. The log and permission messages in this method use
        /// the text GetGroupChildren, which is the text to search for in the logs.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(FaultDatabaseConnection))]
        [FaultContractAttribute(typeof(FaultDatabaseFull))]
        [FaultContractAttribute(typeof(FaultPermissionDenied))]
        [FaultContractAttribute(typeof(FaultInvalidArgument))]
        public DataSet GetDevicesForGroup(QueryFilterDeviceVO filterVO)
        {
            // Every catch below ends in a throw, so the return at the end is reached only when the
            // try finishes. The value returned is then whatever BizLogicMgr.GetDevicesForGroup
            // produced.
            DataSet resultsSet = null;
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetGroupChildren");
                WindowsIdentity windowsIdentity = GetCallerIdentity();
                Permission p = new Permission(PermissionType.GroupContent, true, false);
                
                if (!BizLogicMgr.Instance.Authorized(p, windowsIdentity))
                {
                    string msg = "Permission Error - GetGroupChildren - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // The null test must come first, because short-circuit || skips reading GroupID
                // when filterVO is null. With the order swapped, a null filter would raise
                // NullReferenceException, which falls to the general catch and reaches the client
                // as an untyped fault instead of FaultInvalidArgument.
                if (filterVO == null || (filterVO.GroupID.Equals(Guid.Empty)))
                {
                    string msg = "Invalid argument - null, or empty groupID - GetDevicesForGroup";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                resultsSet = BizLogicMgr.Instance.GetDevicesForGroup(filterVO);
            }
            catch (ExceptionDatabaseConnection e)
            {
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
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
				EventLog.WriteEntry("Northwind JetAdvantage Security Manager", "Unhandled exception: " + ex.Message,EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }


            return resultsSet;
        }


        /// <summary>
        /// Deletes the group with the given ID after write-level authorization. Unlike the read
        /// operations, it can also report FaultInvalidOperation, and it treats a group that is not
        /// found as success. The second argument to BizLogicMgr.DeleteGroup is fixed at true for
        /// every call made through this operation.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(FaultDatabaseConnection))]
        [FaultContractAttribute(typeof(FaultPermissionDenied))]
        [FaultContractAttribute(typeof(FaultInvalidArgument))]
        [FaultContractAttribute(typeof(FaultInvalidOperation))]
        [FaultContractAttribute(typeof(FaultDatabaseFull))]
        public void DeleteGroup(Guid id)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteGroup");
                WindowsIdentity windowsIdentity = GetCallerIdentity();
                Permission p = new Permission(PermissionType.GroupContent, true, true);
                
                if (!BizLogicMgr.Instance.Authorized(p, windowsIdentity))
                {
                    string msg = "Permission Error - DeleteGroup - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                if (id.Equals(Guid.Empty))
                {
                    string msg = "Invalid argument - DeleteGroup";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }

                // If this throws ExceptionNotFound, the "done" debug line below is skipped, but
                // the method still returns normally through the catch that absorbs that exception.
                BizLogicMgr.Instance.DeleteGroup(id, true);
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteGroup - done");
            }
            catch (ExceptionDatabaseConnection e)
            {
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
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound)
            {
                // Catch order matters: C# rejects a catch whose type derives from one caught
                // earlier. A new exception type must therefore be placed above any base type it
                // derives from, and the general Exception catch must stay last.
                string errorMsg = "WCF ExceptionNotFound - DeleteGroup (not returned to UI): " + id.ToString();
                LocksmithLog.ServiceLogger.Error(errorMsg);
                //Not returning this error to UI
                //  just remove the group from UI and move on.
            }
            catch (ExceptionInvalidOperation e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidOperation fault = new FaultInvalidOperation();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
				EventLog.WriteEntry("Northwind JetAdvantage Security Manager", "Unhandled exception: " + ex.Message,EventLogEntryType.Error);

                throw new FaultException(new FaultReason(ex.Message));
            }
        }


        /// <summary>
        /// Creates a group named name under parentGroupID from filterVO and returns it as a VO
        /// built by VOHelper.CreateLSGroupVO. It requires write-level authorization and can report
        /// duplicate-name and invalid-operation faults in addition to the common ones. The
        /// remaining BizLogicMgr.AddGroup arguments are fixed at true, true, false and null for
        /// every call made through this operation.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(FaultDatabaseConnection))]
        [FaultContractAttribute(typeof(FaultPermissionDenied))]
        [FaultContractAttribute(typeof(FaultInvalidArgument))]
        [FaultContractAttribute(typeof(FaultInvalidOperation))]
        [FaultContractAttribute(typeof(FaultDuplicateName))]
        [FaultContractAttribute(typeof(FaultDatabaseFull))]
        public LSGroupVO AddGroup(string name, Guid parentGroupID, QueryFilterDeviceVO filterVO)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - AddGroup");
                WindowsIdentity windowsIdentity = GetCallerIdentity();
                Permission p = new Permission(PermissionType.GroupContent, true, true);
                
                if (!BizLogicMgr.Instance.Authorized(p, windowsIdentity))
                {
                    string msg = "Permission Error - AddGroup - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                
                // Only null and the exact empty string are rejected as names, so a name of three
                // spaces passes this check and goes on to BizLogicMgr.AddGroup. The conditions are
                // tested left to right, so name.Equals runs only after name is known not to be
                // null.
                if (parentGroupID.Equals(Guid.Empty) || (name == null) || name.Equals(string.Empty) || filterVO == null)
                {
                    string msg = "Invalid argument - AddGroup";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }
                // The object returned by BizLogicMgr.AddGroup is converted through VOHelper before
                // it is returned. SaveGroup, by contrast, hands back BizLogicMgr's result
                // directly.
                return VOHelper.CreateLSGroupVO(BizLogicMgr.Instance.AddGroup(name, parentGroupID, filterVO, true, true, false, null));
            }
            catch (ExceptionDatabaseConnection e)
            {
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
                FaultReason reason = new FaultReason(e.Message);
                FaultDuplicateName fault = new FaultDuplicateName();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDuplicateName>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionInvalidOperation e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidOperation fault = new FaultInvalidOperation();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
				EventLog.WriteEntry("Northwind JetAdvantage Security Manager", "Unhandled exception: " + ex.Message,EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }

        }

        /// <summary>
        /// Updates an existing group from groupVO and returns the VO that BizLogicMgr.SaveGroup
        /// produces, under write-level authorization. The VO must carry a non-empty ID and a
        /// non-empty name; the rest of it is passed through unchanged. Its set of declared faults
        /// matches AddGroup's.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(FaultDatabaseConnection))]
        [FaultContractAttribute(typeof(FaultPermissionDenied))]
        [FaultContractAttribute(typeof(FaultInvalidArgument))]
        [FaultContractAttribute(typeof(FaultInvalidOperation))]
        [FaultContractAttribute(typeof(FaultDuplicateName))]
        [FaultContractAttribute(typeof(FaultDatabaseFull))]
        public LSGroupVO SaveGroup(LSGroupVO groupVO)
        {
            // This local is declared without a value. C# definite assignment accepts the return
            // below only because every catch ends in a throw; a catch that swallowed its exception
            // would stop the code from compiling until this local is initialised.
            LSGroupVO retGroupVO;
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SaveGroup");
                WindowsIdentity windowsIdentity = GetCallerIdentity();
                Permission p = new Permission(PermissionType.GroupContent, true, true);
                
                if (!BizLogicMgr.Instance.Authorized(p, windowsIdentity))
                {
                    string msg = "Permission Error - SaveGroup - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }
                // The null test on groupVO comes first, so the member reads after it are skipped
                // for a null argument. ID and Name are then checked in the same short-circuit
                // order as in AddGroup, and whitespace-only names pass here as well.
                if ((groupVO == null) || groupVO.ID.Equals(Guid.Empty) || (groupVO.Name == null) || groupVO.Name.Equals(string.Empty))
                {
                    string msg = "Invalid argument - SaveGroup - null or empty ID OR null or empty name";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ArgumentException(msg);
                }
                retGroupVO = BizLogicMgr.Instance.SaveGroup(groupVO, true);

            }
            catch (ExceptionDatabaseConnection e)
            {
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
                FaultReason reason = new FaultReason(e.Message);
                FaultDuplicateName fault = new FaultDuplicateName();
                throw new FaultException<FaultDuplicateName>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionInvalidOperation e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidOperation fault = new FaultInvalidOperation();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
				    EventLog.WriteEntry("Northwind JetAdvantage Security Manager", "Unhandled exception: " + ex.Message,EventLogEntryType.Error);

                throw new FaultException(new FaultReason(ex.Message));
            }
            return retGroupVO;
        }

        /// <summary>
        /// Returns the Windows identity of the current WCF caller, read from
        /// ServiceSecurityContext.Current, which belongs to the incoming call and so is only
        /// meaningful while an operation is running. When either the context or its WindowsIdentity
        /// is null, it throws ExceptionPermissionDenied. Every operation above calls it inside its
        /// try, so this case maps to FaultPermissionDenied.
        /// </summary>
        private static WindowsIdentity GetCallerIdentity()
        {
            ServiceSecurityContext context = ServiceSecurityContext.Current;
            // The context is tested first, so its WindowsIdentity is read only when a context
            // exists.
            if (context == null || context.WindowsIdentity == null)
            {
                string msg = "Permission Error - no caller Windows identity";
                LocksmithLog.ServiceLogger.Error(msg);
                throw new ExceptionPermissionDenied(msg);
            }
            return context.WindowsIdentity;
        }
    }
}

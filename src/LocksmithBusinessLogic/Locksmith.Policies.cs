/*
 * Exposes four WCF operations on policies: delete, fetch, save and query. Each runs the same
 * sequence inside one try block. It reads the caller's Windows identity from the current
 * ServiceSecurityContext, asks the BizLogicMgr singleton whether a Permission built for that
 * operation is granted, checks its argument, and hands the work to BizLogicMgr. The three
 * single-policy operations also build an "address:user" tag from the remote endpoint and pass it
 * with the user name. Domain exceptions from the try block are translated into typed
 * FaultException<T> faults matching the declared FaultContracts, and anything else is logged and
 * turned into a plain FaultException.
 */
using BusinessObjects;
using Common;
using static Common.LocksmithLog;
using DataObjects;
using LocksmithCore;
using System;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Security.Principal;

namespace LocksmithBusinessLogic
{
    public partial class Locksmith
    {
        /// <summary>
        /// Passes the id to BizLogicMgr.MarkPolicyForDeletion with the caller's user name and
        /// address tag. Nothing is returned, so success is silent to the client, and so is an id
        /// the business layer cannot find, because that case is only logged below.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultObjectLocked))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public void DeletePolicy(Guid id)
        {
            try
            {
                Common.LocksmithLog.ServiceLogger.Debug("WCF - DeletePolicy");
                // The caller's identity is used for the authorization check and, through the name
                // read again below, for the user passed to the business layer.
                WindowsIdentity windowsIdentity = ServiceSecurityContext.Current.WindowsIdentity;

                // The two flags differ per operation: (true, true) here, (true, false) for the two
                // read operations and (false, true) for SavePolicy. Their meaning is defined by
                // Permission.
                Permission permission = new Permission(Common.PermissionType.READWRITEDELETE, true, true);
                // Authorization runs before the argument check, so an unauthorized caller sending
                // Guid.Empty gets a permission-denied fault, not an invalid-argument one. The
                // ExceptionPermissionDenied thrown here is converted to FaultPermissionDenied by
                // its catch below.
                if (!BizLogicMgr.Instance.Authorized(permission, windowsIdentity))
                {
                    String error = "Permission Error - DeletePolicy - for user:  " + windowsIdentity.Name;
                    ServiceLogger.Error(error);
                    throw new LocksmithCore.ExceptionPermissionDenied(error);
                }

                // Guid.Empty is the only id rejected here; any other value goes to the business
                // layer. The ArgumentException thrown is converted to FaultInvalidArgument by the
                // catch below.
                if (id.Equals(Guid.Empty))
                {
                    String error = "Invalid argument or ID for DeletePolicy";
                    ServiceLogger.Error(error);
                    throw new ArgumentException(error);
                }

                // The caller's network address comes from the RemoteEndpointMessageProperty the
                // WCF transport attaches to incoming messages. If the property is absent, the call
                // stops here with a FaultObjectLocked-typed fault carrying this message, and the
                // FaultException catch below rethrows it unchanged.
                bool keyExists = OperationContext.Current.IncomingMessageProperties.ContainsKey(RemoteEndpointMessageProperty.Name);

                if (!keyExists)
                {
                    string mesg = "WCF RemoteEndpointMessageProperty.Name did not exist ";
                    // The message goes to the Windows event log under the service name as source,
                    // as well as to the service log.
                    EventLog.WriteEntry(Common.LocksmithConstants.MetaDataConstants.SERVICE_NAME, mesg, EventLogEntryType.Error);
                    FaultReason faultReason = new FaultReason(mesg);
                    FaultObjectLocked fault = new FaultObjectLocked();
                    Common.LocksmithLog.ServiceLogger.Error(mesg);
                    throw new FaultException<FaultObjectLocked>(fault, faultReason);
                }
                // The as-cast yields null instead of throwing if the stored value is not a
                // RemoteEndpointMessageProperty; the next line turns that into an empty address.
                var endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                string address = endpointProperty != null ? endpointProperty.Address : string.Empty;
                // This reads the same security context as windowsIdentity above, so it names the
                // same caller.
                string userName = ServiceSecurityContext.Current.WindowsIdentity.Name;
                string userNameIPAddress = address + ":" + userName;

                // Any Locksmith exception raised by the business call propagates to the catch
                // blocks below, which are where faults are built for it.
                BizLogicMgr.Instance.MarkPolicyForDeletion(id, userName, userNameIPAddress);

                ServiceLogger.Debug("WCF - DeletePolicy - done");
            }
            catch (LocksmithCore.ExceptionDatabaseConnection dbConEx)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(dbConEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                // Each handler follows the same pattern. The exception's Message becomes the
                // FaultReason the client sees, and an empty detail object selects the typed fault
                // declared in FaultContract. The full exception text, with stack trace, goes only
                // to the debug log.
                ServiceLogger.Debug("WCF Exception: " + dbConEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionDatabaseFull dbExFull)
            {
                // Handled separately from connection errors, so a client receives
                // FaultDatabaseFull rather than FaultDatabaseConnection.
                FaultReason faultReason = new FaultReason(dbExFull.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                ServiceLogger.Debug("WCF Exception: " + dbExFull.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionObjectLocked elock)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(elock.Message);
                FaultObjectLocked fault = new FaultObjectLocked();
                ServiceLogger.Debug("WCF Exception: " + elock.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultObjectLocked>(fault, faultReason);
            }
            catch (System.ArgumentException argEx)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(argEx.Message);
                // ArgumentNullException and ArgumentOutOfRangeException derive from
                // ArgumentException, so they also land here and reach the client as
                // FaultInvalidArgument.
                FaultInvalidArgument fault = new FaultInvalidArgument();
                ServiceLogger.Debug("WCF Exception: "
                    + argEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionNotFound)
            {
                // Deleting an id the business layer cannot find ends the call normally, so the
                // client sees success and only this error-level log line records it.
                String reason = "WCF ExceptionNotFound - DeletePolicy: (not returned to UI) "
                    + id.ToString();
                Common.LocksmithLog.ServiceLogger.Error(reason);
                // Not much point in throwing this back to the client.
            }
            catch (LocksmithCore.ExceptionPermissionDenied permDen)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(permDen.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                ServiceLogger.Debug("WCF Exception: " + permDen.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionInvalidOperation invOp)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(invOp.Message);
                FaultInvalidOperation fault = new FaultInvalidOperation();
                ServiceLogger.Debug("WCF Exception: "
                    + invOp.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, faultReason);
            }
            catch (FaultException)
            {
                // FaultException and its generic subclasses, such as the endpoint fault thrown in
                // the try block, are rethrown as they are. Without this, the final catch would
                // rewrap them as an untyped fault and lose the detail type.
                throw;
            }
            catch (Exception ex)
            {
                // The full exception goes to the service log and only its message to the Windows
                // event log. The client receives an untyped FaultException with that message,
                // which matches none of the declared FaultContracts.
                ServiceLogger.Error(ex.ToString());
                System.Diagnostics.EventLog.WriteEntry(Common.LocksmithConstants.MetaDataConstants.SERVICE_NAME, "Unhandled exception: " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Returns the policy with the given id as the PolicyVO built by BizLogicMgr.GetPolicyUI,
        /// forwarding lockPolicy unchanged with the caller's name and address tag. Unlike
        /// DeletePolicy, an id the business layer cannot find reaches the client as FaultNotFound.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultObjectLocked))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public PolicyVO GetPolicy(Guid id, bool lockPolicy)
        {
            try
            {
                ServiceLogger.Debug("WCF - GetPolicy");
                WindowsIdentity windowsIdentity = ServiceSecurityContext.Current.WindowsIdentity;

                // Same permission type as DeletePolicy but with the flags (true, false), the pair
                // GetPolicyDataSet also uses.
                Permission permission = new Permission(Common.PermissionType.READWRITEDELETE, true, false);
                if (!BizLogicMgr.Instance.Authorized(permission, windowsIdentity))
                {
                    String error = "Permission Error - GetPolicy - for user:  " + windowsIdentity.Name;
                    ServiceLogger.Error(error);
                    throw new LocksmithCore.ExceptionPermissionDenied(error);
                }
                // Only Guid.Empty is rejected; the id is appended to the message, which becomes
                // the FaultInvalidArgument reason below.
                if (id.Equals(Guid.Empty))
                {
                    var argError = "Error: GetPolicy invalid argument - ID: " + id.ToString();
                    ServiceLogger.Error(argError);
                    throw new ArgumentException(argError);
                }
                // Same endpoint lookup as in DeletePolicy: a missing property ends the call with a
                // FaultObjectLocked-typed fault that the FaultException catch passes through.
                bool keyExist = OperationContext.Current.IncomingMessageProperties.ContainsKey(RemoteEndpointMessageProperty.Name);
                if (!keyExist)
                {
                    string msg = "WCF RemoteEndpointMessageProperty.Name did not exist ";
                    EventLog.WriteEntry(Common.LocksmithConstants.MetaDataConstants.SERVICE_NAME, msg, EventLogEntryType.Error);
                    FaultReason faultReason = new FaultReason(msg);
                    FaultObjectLocked fault = new FaultObjectLocked();
                    ServiceLogger.Error(msg);
                    throw new FaultException<FaultObjectLocked>(fault, faultReason);
                }
                var endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                string address = endpointProperty != null ? endpointProperty.Address : string.Empty;
                string userName = ServiceSecurityContext.Current.WindowsIdentity.Name;
                // Built as address:user, as in DeletePolicy; an endpoint value that is not a
                // RemoteEndpointMessageProperty leaves the address part empty.
                string userNameIPAddress = address + ":" + userName;

                // GetPolicyUI reports these two values through out parameters, but this operation
                // returns only the PolicyVO, so both are dropped.
                Common.State state;
                Common.PolicyState policyState;

                // The second argument is fixed to true, while lockPolicy comes from the caller. An
                // ExceptionObjectLocked from this call becomes FaultObjectLocked below.
                return BizLogicMgr.Instance.GetPolicyUI(id, true, lockPolicy,
                    userName, userNameIPAddress, out state, out policyState);
                                                 
            }
            catch (LocksmithCore.ExceptionDatabaseConnection dbConEx)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(dbConEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                ServiceLogger.Debug("WCF Exception: " + dbConEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionDatabaseFull dbExFull)
            {
                FaultReason faultReason = new FaultReason(dbExFull.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                ServiceLogger.Debug("WCF Exception: " + dbExFull.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionObjectLocked elock)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(elock.Message);
                FaultObjectLocked fault = new FaultObjectLocked();
                ServiceLogger.Debug("WCF Exception: " + elock.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultObjectLocked>(fault, faultReason);
            }
            catch (System.ArgumentException argEx)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(argEx.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                ServiceLogger.Debug("WCF Exception: "
                    + argEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionNotFound notFnd)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(notFnd.Message);
                // Unlike DeletePolicy, a missing policy is reported to the client here, as
                // FaultNotFound carrying the exception's message.
                FaultNotFound fault = new FaultNotFound();
                ServiceLogger.Debug("WCF Exception: " + notFnd.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultNotFound>(fault, faultReason);
            }
            catch (FaultException)
            {
                // Keeps the endpoint fault raised in the try block typed, instead of letting the
                // final catch rewrap it as a plain FaultException.
                throw;
            }
            catch (LocksmithCore.ExceptionPermissionDenied permDen)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(permDen.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                ServiceLogger.Debug("WCF Exception: " + permDen.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, faultReason);
            }
            catch (Exception ex)
            {
                ServiceLogger.Error(ex.ToString());
                System.Diagnostics.EventLog.WriteEntry(Common.LocksmithConstants.MetaDataConstants.SERVICE_NAME, "Unhandled exception: " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
                // Untyped fault: the client gets only the message, while the full exception stays
                // in the service log.
                throw new FaultException(new FaultReason(ex.Message));
            }

        }

        /// <summary>
        /// Saves the given policy through BizLogicMgr.SavePolicy and returns the PolicyMetaDataVO
        /// it produces, passing five fixed boolean options with the caller's name and address tag.
        /// It declares more faults than the other operations, adding duplicate-name and validation
        /// failures.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultObjectLocked))]
        [FaultContract(typeof(FaultValidation))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public PolicyMetaDataVO SavePolicy(PolicyVO policyVO)
        {
            try
            {
                ServiceLogger.Debug("WCF - SavePolicy");
                WindowsIdentity windowsIdentity = ServiceSecurityContext.Current.WindowsIdentity;

                // For saving, the flags are (false, true), a pair no other operation here uses.
                Permission permission = new Permission(Common.PermissionType.READWRITEDELETE, false, true);
                if (!BizLogicMgr.Instance.Authorized(permission, windowsIdentity))
                {
                    String error = "Permission Error - SavePolicy - for user:  " + windowsIdentity.Name;
                    ServiceLogger.Error(error);
                    throw new LocksmithCore.ExceptionPermissionDenied(error);
                }

                // The read-only check comes before the null and id checks and guards against a
                // null policyVO itself. A read-only policy ends the call with a null result
                // instead of a fault, after an error-level log entry.
                if (policyVO != null && policyVO.PolicyMetaDataVO.IsReadOnly)
                {
                    String error = "Read Only Error - SavePolicy - for policy:  " + policyVO.PolicyMetaDataVO.Name;
                    ServiceLogger.Error(error);
                    return null;    // CCE-236 decided not to specifically throw this, just returning nulls
                }

                // A null policyVO, or one whose metadata id is Guid.Empty, is rejected as an
                // invalid argument. Other ids go to the business layer unchanged.
                if (policyVO == null || policyVO.PolicyMetaDataVO.ID.Equals(Guid.Empty))
                {
                    String error = "Invalid argument or ID for a policy - SavePolicy";
                    ServiceLogger.Error(error);
                    throw new ArgumentException(error);
                }
                // The endpoint lookup and the address:user tag are built the same way as in the
                // other single-policy operations.
                bool keyExists = OperationContext.Current.IncomingMessageProperties.ContainsKey(RemoteEndpointMessageProperty.Name);
                if (!keyExists)
                {
                    string mesg = "WCF RemoteEndpointMessageProperty.Name did not exist ";
                    EventLog.WriteEntry(Common.LocksmithConstants.MetaDataConstants.SERVICE_NAME, mesg, EventLogEntryType.Error);
                    FaultReason faultReason = new FaultReason(mesg);
                    FaultObjectLocked fault = new FaultObjectLocked();
                    ServiceLogger.Error(mesg);
                    throw new FaultException<FaultObjectLocked>(fault, faultReason);
                }
                var endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                string address = endpointProperty != null ? endpointProperty.Address : string.Empty;
                string userName = ServiceSecurityContext.Current.WindowsIdentity.Name;
                string userNameIPAddress = address + ":" + userName;

                // The business layer's result is returned directly. Duplicate-name and validation
                // exceptions raised here become FaultDuplicateName and FaultValidation in the
                // catches below.
                return BizLogicMgr.Instance.SavePolicy(policyVO, userName, userNameIPAddress, true, false, true, true, true);
            }
            catch (LocksmithCore.ExceptionDatabaseConnection dbConEx)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(dbConEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                ServiceLogger.Debug("WCF Exception: " + dbConEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionDatabaseFull dbExFull)
            {
                FaultReason faultReason = new FaultReason(dbExFull.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                ServiceLogger.Debug("WCF Exception: " + dbExFull.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionDuplicateName dupName)
            {
                // ExceptionDuplicateName is mapped only by SavePolicy; the other operations have
                // no handler for it.
                FaultReason faultReason = new FaultReason(dupName.Message);
                FaultDuplicateName fault = new FaultDuplicateName();
                ServiceLogger.Debug("WCF Exception: " + dupName.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDuplicateName>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionObjectLocked elock)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(elock.Message);
                FaultObjectLocked fault = new FaultObjectLocked();
                ServiceLogger.Debug("WCF Exception: " + elock.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultObjectLocked>(fault, faultReason);
            }
            catch (System.ArgumentException argEx)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(argEx.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                ServiceLogger.Debug("WCF Exception: "
                    + argEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionNotFound notFnd)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(notFnd.Message);
                FaultNotFound fault = new FaultNotFound();
                ServiceLogger.Debug("WCF Exception: " + notFnd.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultNotFound>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionValidation vexcep)
            {
                // The validation exception's message becomes the fault reason, so the client
                // receives the business layer's explanation text.
                FaultReason faultReason = new FaultReason(vexcep.Message);
                FaultValidation fault = new FaultValidation();
                ServiceLogger.Debug("WCF Exception: " + vexcep.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultValidation>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionPermissionDenied permEx)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(permEx.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                ServiceLogger.Debug("WCF Exception: "
                    + permEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, faultReason);
            }
            catch (FaultException)
            {
                // Rethrows the endpoint fault raised in the try block as it is, so it reaches the
                // client with its typed detail.
                throw;
            }
            catch (Exception ex)
            {
                ServiceLogger.Error(ex.ToString());
                System.Diagnostics.EventLog.WriteEntry(Common.LocksmithConstants.MetaDataConstants.SERVICE_NAME, "Unhandled exception: " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }


        }

        /// <summary>
        /// Runs a policy query described by filterVO and returns the rows as a DataSet. There is no
        /// endpoint lookup or address tag here, only the identity-based authorization check.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public DataSet GetPolicyDataSet(QueryFilterPolicyVO filterVO)
        {
            try
            {
                ServiceLogger.Debug("WCF - GetPolicyDataSet");
                WindowsIdentity windowsIdentity = ServiceSecurityContext.Current.WindowsIdentity;

                Permission permission = new Permission(Common.PermissionType.READWRITEDELETE, true, false);
                if (!BizLogicMgr.Instance.Authorized(permission, windowsIdentity))
                {
                    String error = "Permission Error - GetPolicyDataSet - for user:  " + windowsIdentity.Name;
                    ServiceLogger.Error(error);
                    throw new LocksmithCore.ExceptionPermissionDenied(error);
                }

                // Only a null filter is rejected; what an empty or partly filled filter returns
                // depends on QueryFilterPolicy and GetDataSet.
                if (filterVO == null)
                {
                    String error = "Invalid argument - null - GetDataSetPolicy";
                    ServiceLogger.Error(error);
                    throw new ArgumentException(error);
                }

                // The VO received over the wire is wrapped in a QueryFilterPolicy before it
                // reaches the business layer.
                QueryFilterPolicy filter = new QueryFilterPolicy(filterVO);

                // The query type is fixed to PolicyQueryType.IN_DEVICE, so callers cannot choose
                // another one through this operation.
                DataSet dataSet = BizLogicMgr.Instance.GetDataSet(filter, Common.PolicyQueryType.IN_DEVICE);

                return dataSet;
            }
            catch (LocksmithCore.ExceptionDatabaseConnection dbConEx)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(dbConEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                ServiceLogger.Debug("WCF Exception: " + dbConEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionDatabaseFull dbExFull)
            {
                FaultReason faultReason = new FaultReason(dbExFull.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                ServiceLogger.Debug("WCF Exception: " + dbExFull.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, faultReason);
            }
            catch (System.ArgumentException argEx)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(argEx.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                ServiceLogger.Debug("WCF Exception: " + argEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, faultReason);
            }
            catch (LocksmithCore.ExceptionPermissionDenied permDen)
            {
                // Create a fault.             
                FaultReason faultReason = new FaultReason(permDen.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                ServiceLogger.Debug("WCF Exception: " + permDen.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, faultReason);
            }
            catch (Exception ex)
            {
                // This operation has no FaultException pass-through and no handlers for
                // ExceptionNotFound or ExceptionObjectLocked. Any of these reaching here leave as
                // an untyped FaultException carrying only the message.
                ServiceLogger.Error(ex.ToString());
                System.Diagnostics.EventLog.WriteEntry(Common.LocksmithConstants.MetaDataConstants.SERVICE_NAME, "Unhandled exception: " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }
    }
}

/*
 * Serves remote service operations that save policy metadata, release a policy lock, and read or
 * delete devices, each acting as a thin gate in front of BizLogicMgr.Instance. Every operation
 * runs in the same order: a debug log entry, an authorization check of the caller's Windows
 * identity against a Permission, validation of the arguments, and then a single call into the
 * business layer. The policy operations also build a client name from the remote endpoint address
 * and the identity name, and pass it on together with that identity name. Business and validation
 * exceptions are turned into typed FaultException<T> faults in catch blocks. Anything unmatched is
 * written to the service log and the Windows event log and then re-raised as an untyped
 * FaultException. This part of the class keeps no state of its own and reads the current operation
 * and security context on each call.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Diagnostics;
using DataObjects;
using Common;
using LocksmithCore;

namespace LocksmithBusinessLogic
{
    public partial class Locksmith
    {
        #region Policy
        /// <summary>
        /// Saves the given policy metadata and returns whatever VO BizLogicMgr.SavePolicyMetaData
        /// produces. Before that, it checks the caller's rights, rejects read-only and null input,
        /// and requires the remote endpoint property. The caller's identity name and client name go
        /// along so the business layer knows who made the change.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BusinessObjects.FaultDatabaseConnection))]
        [FaultContract(typeof(BusinessObjects.FaultDuplicateName))]
        [FaultContract(typeof(BusinessObjects.FaultObjectLocked))]
        [FaultContract(typeof(BusinessObjects.FaultInvalidArgument))]
        [FaultContract(typeof(BusinessObjects.FaultNotFound))]
        [FaultContract(typeof(BusinessObjects.FaultPermissionDenied))]
        [FaultContract(typeof(BusinessObjects.FaultDatabaseFull))]
        public BusinessObjects.PolicyMetaDataVO SavePolicyMetaData(BusinessObjects.PolicyMetaDataVO policyMetaDataVO)
        {
            // Even the method's own validation failures are thrown inside this try, so they pass
            // through the same catch mapping: ExceptionPermissionDenied becomes
            // FaultPermissionDenied, ArgumentException and ExceptionInvalidOperation both become
            // FaultInvalidArgument.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SavePolicyMetaData");
                // Kerberos authentication 
                WindowsIdentity identity = ServiceSecurityContext.Current.WindowsIdentity;
                // ReleasePolicyLock builds this same DiscoverySettings permission with the same
                // arguments, so any caller allowed to save policy metadata can also release a
                // policy lock.
                Permission savePolicyPermission = new Permission(PermissionType.DiscoverySettings, false, true);
                // Authorization runs before any look at the argument, so an unauthorized caller
                // gets FaultPermissionDenied even for a null or read-only policy.
                if (!BizLogicMgr.Instance.Authorized(savePolicyPermission, identity))
                {
                    // The failing user's name goes into the message, which is logged at Error
                    // level here and logged again at Debug level by the ExceptionPermissionDenied
                    // catch.
                    string msg = "Permission Error - SavePolicyMetaData - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // The read-only test comes before the null test, and its own null guard lets a
                // null argument fall through to the next check instead of throwing a
                // NullReferenceException.
                if (policyMetaDataVO != null && policyMetaDataVO.IsReadOnly)
                {
                    string msg = "Read Only Error - SavePolicy - for policy:  " + policyMetaDataVO.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    // ExceptionInvalidOperation is mapped to FaultInvalidArgument further down, so
                    // a client gets the same fault type for a read-only policy as for a bad
                    // argument and can only tell them apart by the reason text.
                    throw new ExceptionInvalidOperation(msg);
                }

                // A null argument ends here with an ArgumentException, which the catch turns into
                // FaultInvalidArgument carrying this message.
                if (policyMetaDataVO == null || policyMetaDataVO.Equals(Guid.Empty))
                {
                    string msg = "Invalid argument or ID for a policy - SavePolicyMetaData";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new System.ArgumentException(msg);
                }

                // The presence check comes before the indexer below, so a missing endpoint
                // property produces one specific, logged fault and not a failure inside the
                // property lookup.
                bool containsProperty = OperationContext.Current.IncomingMessageProperties.ContainsKey(RemoteEndpointMessageProperty.Name);
                if (!containsProperty)
                {
                    string textError = "WCF RemoteEndpointMessageProperty.Name did not exist ";
                    // The error is also written to the Windows event log under a fixed source
                    // name. That source must be registered on the machine for the write to
                    // succeed.
                    EventLog.WriteEntry("HP JetAdvantage Security Manager", textError, EventLogEntryType.Error);
                    FaultReason reason = new FaultReason(textError);
                    // A FaultObjectLocked detail is used for the missing endpoint property, so
                    // clients receive this case as a locked-object fault.
                    BusinessObjects.FaultObjectLocked fault = new BusinessObjects.FaultObjectLocked();
                    LocksmithLog.ServiceLogger.Error(textError);
                    // This is already a FaultException, so it is caught by the FaultException
                    // clause below and re-raised unchanged, not rewrapped by the general handler.
                    throw new FaultException<BusinessObjects.FaultObjectLocked>(fault, reason);
                }

                // The 'as' cast yields null when the stored property has another type, and the
                // next line then falls back to an empty address.
                RemoteEndpointMessageProperty endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                // An empty address still produces a client name. For a name N, the next lines give
                // ":N" instead of "A:N".
                string ip = endpointProperty != null ? endpointProperty.Address : string.Empty;
                // This reads the same security context as identity above, so it matches
                // identity.Name.
                string identityName = ServiceSecurityContext.Current.WindowsIdentity.Name;
                // Joins address and identity name with a colon. For an address A and a name N the
                // result is "A:N". This string goes to the business layer as the client name
                // alongside the plain identity name.
                string identityClientName = ip + ":" + identityName;

                // Everything seems to be OK.  Proceed with the action
                return BizLogicMgr.Instance.SavePolicyMetaData(policyMetaDataVO, identityName, identityClientName);
            }
            catch (ExceptionDatabaseConnection e)
            {
                // Each typed catch copies the exception message into the FaultReason, so the
                // client sees the business layer's message text together with the typed detail.
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultDatabaseConnection fault = new BusinessObjects.FaultDatabaseConnection();
                // Typed faults are logged only at Debug level, including the full exception text
                // and the fault type name. Only the final general catch writes at Error level and
                // to the event log.
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultDatabaseFull fault = new BusinessObjects.FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionDuplicateName e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultDuplicateName fault = new BusinessObjects.FaultDuplicateName();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDuplicateName>(fault, reason);
            }
            catch (ExceptionObjectLocked e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultObjectLocked fault = new BusinessObjects.FaultObjectLocked();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultObjectLocked>(fault, reason);
            }
            catch (System.ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultInvalidArgument fault = new BusinessObjects.FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultNotFound fault = new BusinessObjects.FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultPermissionDenied fault = new BusinessObjects.FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultPermissionDenied>(fault, reason);
            }
            catch (ExceptionInvalidOperation e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultInvalidArgument fault = new BusinessObjects.FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultInvalidArgument>(fault, reason);
            }
            catch (FaultException)
            {
                // A FaultException raised in the try, such as the FaultObjectLocked for a missing
                // endpoint property, is passed on as is. Without this clause the System.Exception
                // catch would turn it into an untyped fault and drop its detail. C# requires this
                // clause to sit before the System.Exception catch.
                throw;
            }
            catch (System.Exception e)
            {
                // Any exception with no specific clause is logged in full at Error level and
                // summarized in the event log before being returned.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, EventLogEntryType.Error);

                // The client receives only the message as an untyped fault, with no detail type it
                // could catch by contract.
                throw new FaultException(new FaultReason(e.Message));
            }
        }


        /// <summary>
        /// Releases the lock on the policy with the given id by forwarding to
        /// BizLogicMgr.ReleasePolicyLock, with the caller's identity name and client name. It
        /// returns nothing. Its success is the absence of a fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BusinessObjects.FaultDatabaseConnection))]
        [FaultContract(typeof(BusinessObjects.FaultDatabaseFull))]
        [FaultContract(typeof(BusinessObjects.FaultInvalidArgument))]
        [FaultContract(typeof(BusinessObjects.FaultNotFound))]
        [FaultContract(typeof(BusinessObjects.FaultObjectLocked))]
        [FaultContract(typeof(BusinessObjects.FaultPermissionDenied))]
        public void ReleasePolicyLock(Guid id)
        {
            // Validation failures thrown in this block are converted by the catches below, just as
            // in SavePolicyMetaData.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - ReleasePolicyLock");
                // Kerberos authentication 
                WindowsIdentity identity = ServiceSecurityContext.Current.WindowsIdentity;
                // This is the same DiscoverySettings permission that SavePolicyMetaData requires.
                Permission policyPermission = new Permission(PermissionType.DiscoverySettings, false, true);
                if (!BizLogicMgr.Instance.Authorized(policyPermission, identity))
                {
                    string msg = "Permission Error - ReleasePolicyLock - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // Guid.Empty is the only id rejected locally. Whether any other id exists is left
                // to the business layer, whose ExceptionNotFound becomes FaultNotFound.
                if (id.Equals(Guid.Empty))
                {
                    string msg = "Invalid argument or ID for a policy - ReleasePolicyLock";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new System.ArgumentException(msg);
                }

                // As in SavePolicyMetaData, a missing remote endpoint property is reported to the
                // client as a FaultObjectLocked fault.
                bool containsProperty = OperationContext.Current.IncomingMessageProperties.ContainsKey(RemoteEndpointMessageProperty.Name);
                if (!containsProperty)
                {
                    string textError = "WCF RemoteEndpointMessageProperty.Name did not exist ";
                    EventLog.WriteEntry("HP JetAdvantage Security Manager", textError, EventLogEntryType.Error);
                    FaultReason reason = new FaultReason(textError);
                    BusinessObjects.FaultObjectLocked fault = new BusinessObjects.FaultObjectLocked();
                    LocksmithLog.ServiceLogger.Error(textError);
                    throw new FaultException<BusinessObjects.FaultObjectLocked>(fault, reason);
                }

                // A property of another type gives null here, and the client name then starts with
                // an empty address.
                RemoteEndpointMessageProperty endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                string ip = endpointProperty != null ? endpointProperty.Address : string.Empty;
                string identityName = ServiceSecurityContext.Current.WindowsIdentity.Name;
                // With address A and identity name N, this client name is "A:N". The business
                // layer receives it alongside N.
                string identityClientName = ip + ":" + identityName;

                // Everything seems to be OK.  Proceed with the action
                BizLogicMgr.Instance.ReleasePolicyLock(id, identityName, identityClientName);
                // This entry is written only after the release call returns, so its absence in the
                // log shows the call threw.
                LocksmithLog.ServiceLogger.Debug("WCF - ReleasePolicyLock - done");
            }

            catch (ExceptionDatabaseConnection e)
            {
                // The FaultReason keeps the business layer's message for the client.
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultDatabaseConnection fault = new BusinessObjects.FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultDatabaseFull fault = new BusinessObjects.FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDatabaseFull>(fault, reason);
            }
            catch (System.ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultInvalidArgument fault = new BusinessObjects.FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultNotFound fault = new BusinessObjects.FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultPermissionDenied fault = new BusinessObjects.FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultPermissionDenied>(fault, reason);
            }
            catch (FaultException)
            {
                // The FaultObjectLocked built for a missing endpoint property reaches the client
                // through this rethrow with its detail intact.
                throw;
            }
            catch (System.Exception e)
            {
                // Unmatched exceptions are logged in full and noted in the event log before the
                // client gets an untyped fault.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, EventLogEntryType.Error);

                throw new FaultException(new FaultReason(e.Message));
            }
        }
        #endregion


        #region Devices

        /// <summary>
        /// Returns the device VO for the given id from BizLogicMgr.GetDeviceVO. It needs neither
        /// the remote endpoint property nor a client name, because it changes nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BusinessObjects.FaultDatabaseConnection))]
        [FaultContract(typeof(BusinessObjects.FaultDatabaseFull))]
        [FaultContract(typeof(BusinessObjects.FaultInvalidArgument))]
        [FaultContract(typeof(BusinessObjects.FaultNotFound))]
        [FaultContract(typeof(BusinessObjects.FaultPermissionDenied))]
        public BusinessObjects.DeviceVO GetDevice(Guid id)
        {
            // ArgumentException and ExceptionPermissionDenied thrown in this block are mapped by
            // the catches below to FaultInvalidArgument and FaultPermissionDenied.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetDevice");
                // Force read only check
                WindowsIdentity identity = ServiceSecurityContext.Current.WindowsIdentity;
                // This Devices permission passes true as its second argument, while both delete
                // operations pass false. That value is all that separates the read check from the
                // delete check here.
                Permission policyPermission = new Permission(PermissionType.Devices, true, true);
                if (!BizLogicMgr.Instance.Authorized(policyPermission, identity))
                {
                    string msg = "Permission Error - GetDevice - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }

                // Only Guid.Empty is rejected here. An unknown id reaches GetDeviceVO and comes
                // back as FaultNotFound through the ExceptionNotFound catch.
                if (id.Equals(Guid.Empty))
                {
                    string msg = "Invalid argument - GetDevice";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new System.ArgumentException(msg);
                }

                // The VO is returned as produced, with no further checks. Unlike the delete
                // operations, a missing device is reported to the client.
                return BizLogicMgr.Instance.GetDeviceVO(id);
            }
            catch (ExceptionDatabaseConnection e)
            {
                // The client sees the database-connection message through this reason, with
                // FaultDatabaseConnection as the detail type.
                FaultReason reason = new FaultReason(e.Message);


                BusinessObjects.FaultDatabaseConnection fault = new BusinessObjects.FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultDatabaseFull fault = new BusinessObjects.FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDatabaseFull>(fault, reason);
            }
            catch (System.ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultInvalidArgument fault = new BusinessObjects.FaultInvalidArgument();
                // An empty id arrives here with the message "Invalid argument - GetDevice".
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound e)
            {
                // Unlike DeleteDevice and DeleteDevices, a missing device here becomes a
                // FaultNotFound sent to the client.
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultNotFound fault = new BusinessObjects.FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultPermissionDenied fault = new BusinessObjects.FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultPermissionDenied>(fault, reason);
            }
            catch (System.Exception e)
            {
                // This method has no FaultException clause. A FaultException raised inside the try
                // would also land in this block and be re-raised as an untyped fault.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, EventLogEntryType.Error);

                throw new FaultException(new FaultReason(e.Message));
            }
        }


        /// <summary>
        /// Deletes one device by wrapping its id in a list and going through the same
        /// BizLogicMgr.DeleteDevices call that DeleteDevices uses. A device that cannot be found is
        /// logged and treated as success.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BusinessObjects.FaultDatabaseConnection))]
        [FaultContract(typeof(BusinessObjects.FaultInvalidArgument))]
        [FaultContract(typeof(BusinessObjects.FaultObjectLocked))]
        [FaultContract(typeof(BusinessObjects.FaultPermissionDenied))]
        public void DeleteDevice(Guid id)
        {
            // Permission and argument failures thrown here are converted by the catches below.
            // ExceptionNotFound is the one case that is not converted.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteDevice");
                // Kerberos authentication 
                WindowsIdentity identity = ServiceSecurityContext.Current.WindowsIdentity;
                // This is the same Devices permission that DeleteDevices checks, so rights for a
                // single delete and a bulk delete cannot differ.
                Permission policyPermission = new Permission(PermissionType.Devices, false, true);
                if (!BizLogicMgr.Instance.Authorized(policyPermission, identity))
                {
                    string msg = "Permission Error - DeleteDevice - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }


                // Guid.Empty is rejected here, before the list is built, so it never reaches the
                // business layer.
                if (id.Equals(Guid.Empty))
                {
                    string msg = "Invalid argument - DeleteDevice";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new System.ArgumentException(msg);
                }

                // A list with capacity 1 holds the single id. For example, an id X becomes the
                // list [X], and the call behaves exactly like DeleteDevices([X]).
                List<Guid> guidList = new List<Guid>(1);
                guidList.Add(id);
                BizLogicMgr.Instance.DeleteDevices(guidList);
                // Written only when DeleteDevices returns without throwing. The not-found path
                // below skips it.
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteDevice - done");
                
            }
            catch (ExceptionDatabaseConnection e)
            {
                // A database connection failure during the delete reaches the client as
                // FaultDatabaseConnection with the original message.
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultDatabaseConnection fault = new BusinessObjects.FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultDatabaseFull fault = new BusinessObjects.FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDatabaseFull>(fault, reason);
            }
            catch (System.ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultInvalidArgument fault = new BusinessObjects.FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound)
            {
                // ExceptionNotFound is logged with the requested id and swallowed, so the method
                // returns normally and the client sees a successful delete.
                string msg = "WCF ExceptionNotFound - DeleteDevice (not returned to UI): " + id.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
            }
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultPermissionDenied fault = new BusinessObjects.FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultPermissionDenied>(fault, reason);
            }
            catch (System.Exception e)
            {
                // Other exceptions are logged at Error level and noted in the event log.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, EventLogEntryType.Error);
                
                // Any exception that has no specific catch is returned as an untyped fault.
                throw new FaultException(new FaultReason(e.Message));
            }
        }

        /// <summary>
        /// Deletes all devices in the list with one BizLogicMgr.DeleteDevices call. Like
        /// DeleteDevice, it logs and swallows a not-found result, so callers get no fault for ids
        /// that do not exist.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BusinessObjects.FaultDatabaseConnection))]
        [FaultContract(typeof(BusinessObjects.FaultDatabaseFull))]
        [FaultContract(typeof(BusinessObjects.FaultInvalidArgument))]
        [FaultContract(typeof(BusinessObjects.FaultObjectLocked))]
        [FaultContract(typeof(BusinessObjects.FaultPermissionDenied))]
        public void DeleteDevices(List<Guid> guidList)
        {
            // Checks thrown in this block go through the same catch mapping as DeleteDevice.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteDevices");
                // Kerberos authentication 
                WindowsIdentity identity = ServiceSecurityContext.Current.WindowsIdentity;
                // This Devices permission matches the one in DeleteDevice.
                Permission policyPermission = new Permission(PermissionType.Devices, false, true);
                if (!BizLogicMgr.Instance.Authorized(policyPermission, identity))
                {
                    string msg = "Permission Error - DeleteDevices - for user:  " + identity.Name;
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new ExceptionPermissionDenied(msg);
                }


                // A list Count is never negative, so only a null list is rejected here. An empty
                // list, or one holding Guid.Empty or duplicates, is passed to the business layer
                // unchanged.
                if (guidList == null || guidList.Count < 0)
                { 
                    string msg = "Invalid argument - DeleteDevices";
                    LocksmithLog.ServiceLogger.Error(msg);
                    throw new System.ArgumentException(msg);
                }

                // All ids go in a single call, so how a partial failure is handled is decided by
                // BizLogicMgr, not by this method.
                BizLogicMgr.Instance.DeleteDevices(guidList);
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteDevices - done");

            }
            catch (ExceptionDatabaseConnection e)
            {
                // Database errors from the bulk delete are reported as FaultDatabaseConnection
                // with the business layer's message.
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultDatabaseConnection fault = new BusinessObjects.FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultDatabaseFull fault = new BusinessObjects.FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultDatabaseFull>(fault, reason);
            }
            catch (System.ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultInvalidArgument fault = new BusinessObjects.FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound)
            {
                // The logged message names no ids, so the log does not show which devices were
                // missing.
                string msg = "WCF ExceptionNotFound - DeleteDevices (device not found): ";
                LocksmithLog.ServiceLogger.Error(msg);
            }
            catch (ExceptionPermissionDenied e)
            {
                // A permission failure reaches the client as FaultPermissionDenied with the
                // message that includes the user name.
                FaultReason reason = new FaultReason(e.Message);

                BusinessObjects.FaultPermissionDenied fault = new BusinessObjects.FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<BusinessObjects.FaultPermissionDenied>(fault, reason);
            }
            catch (System.Exception e)
            {
                // Unmatched exceptions are logged in full and summarized in the event log before
                // the untyped fault below.
                LocksmithLog.ServiceLogger.Error(e.ToString());
                EventLog.WriteEntry("HP JetAdvantage Security Manager", "Unhandled exception: " + e.Message, EventLogEntryType.Error);

                // Any other exception is returned as an untyped fault after it is written to the
                // service log and the event log.
                throw new FaultException(new FaultReason(e.Message));
            }
        }

        #endregion

    }
}

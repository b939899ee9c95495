/*
 * Exposes WCF operations on the partial Locksmith class for device recommendations, device
 * credentials and SSL certificate validation, plus policy creation. Every operation follows the
 * same path: it logs the call, checks the caller's permission through the shared
 * BizLogicMgr.Instance singleton, validates its arguments, and hands the work to a matching
 * BizLogicMgr method. Business-layer exceptions are caught and turned into FaultException<T> with
 * a typed fault detail, using the exception message as the reason. Authorization always runs
 * before argument validation. Exceptions with no mapping go to the service log and the Windows
 * event log and come back as an untyped FaultException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Common;
using BusinessObjects;
using PolicyManager;
using LocksmithCore;
using System.ServiceModel.Description;
using DataObjects;
using System.Diagnostics.CodeAnalysis;


namespace LocksmithBusinessLogic
{
    public partial class Locksmith
    {



        #region Device Recommendations
        /// <summary>
        /// Clears all recommendations for a set of devices.
        /// </summary>
        [FaultContract(typeof(FaultDatabaseConnection))]
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        public void ClearDeviceRecommendations(List<Guid> guidList)
        {
            // Every failure inside this block is either turned into a typed fault declared on the
            // operation or, through the final catch, returned as an untyped fault.
            try
            {
                // The count is logged before the argument check, so the null test here keeps a
                // null list from throwing NullReferenceException. That exception would reach the
                // general catch as an untyped fault instead of FaultInvalidArgument. A null list
                // logs as 0.
                LocksmithLog.ServiceLogger.Debug("WCF - ClearDeviceRecommendations #: " + (guidList == null ? 0 : guidList.Count));

                // WindowsIdentity.GetCurrent returns the identity of the executing thread, so this
                // check matches the client only when the operation runs under impersonation.
                // CreatePolicy below reads the caller from ServiceSecurityContext instead.
                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                // This operation uses its own permission type with the first flag false, while
                // every other operation here checks POLICY_MODIFY with both flags true.
                Permission modifyDevices = new Permission(PermissionType.CLEAR_DEVICE_RECOMMENDATIONS, false, true);

                // Because authorization comes first, a caller without the permission who sends a
                // null list gets FaultPermissionDenied, not FaultInvalidArgument.
                if (!BizLogicMgr.Instance.Authorized(modifyDevices, windowsIdentity))
                {
                    string strErr = "Permission Error - ClearDeviceRecommendations - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(strErr);
                    throw new ExceptionPermissionDenied(strErr);
                }

                if (guidList == null || guidList.Count < 0)
                {
                    string strErr = "Invalid argument for ClearDeviceRecommendations";
                    LocksmithLog.ServiceLogger.Error(strErr);
                    // Caught by the ArgumentException block below and returned as
                    // FaultInvalidArgument, with this text as the reason.
                    throw new ArgumentException(strErr);
                }

                // The list is passed on unchanged; an empty list passes the checks above and
                // reaches the business layer.
                BizLogicMgr.Instance.ClearAllDeviceRecommendations(guidList);

                LocksmithLog.ServiceLogger.Debug("WCF - ClearDeviceRecommendations - done");
            }
            catch (ExceptionDatabaseConnection ex)
            {
                // Of the handlers shown, only this one sets HasCriticalDBError on the shared
                // BizLogicMgr instance before replying, so the flag is visible to anything else
                // that reads that singleton.
                BizLogicMgr.Instance.HasCriticalDBError = true;
                // The client sees only the exception message as the fault reason; the full
                // exception text, including the stack trace, goes to the debug log.
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                // This block also receives exceptions derived from ArgumentException, such as
                // ArgumentNullException thrown inside the business call, and returns them as
                // FaultInvalidArgument.
                var reason = new FaultReason(ex.Message);
                var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound ex)
            {
                // ExceptionNotFound from the business layer becomes FaultNotFound, using the same
                // message-as-reason pattern as the other handlers.
                var reason = new FaultReason(ex.Message);
                var fault = new FaultNotFound();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                // The event log entry carries only the message, while the service log line above
                // it holds the full exception text.
                EventLog.WriteEntry("Printer Fleet Guard", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                // Any exception not mapped to a fault above is returned as an untyped fault after
                // logging it and writing to the Windows event log, so new failure types from the
                // business layer need their own catch block to reach the client as a typed fault.
                throw new FaultException(new FaultReason(ex.Message));
            }
        }
        #endregion

        #region Device Credentials
        /// <summary>
        /// Switches SSL certificate validation enforcement on or off for every device the filter
        /// selects. It is guarded by the POLICY_MODIFY permission that the credential operations
        /// also use. Only the filter is checked for null; the boolean goes to the business layer as
        /// given.
        /// </summary>
        [FaultContract(typeof(FaultDatabaseConnection))]
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public void SetDeviceEnforceSslCertValidation(QueryFilterDeviceVO filterVO, bool enforceSslCertifcateValidation)
        {

            // The catch blocks below use the same exception-to-fault mapping as
            // ClearDeviceRecommendations, minus the ExceptionNotFound case. An ExceptionNotFound
            // raised here therefore reaches the general catch as an untyped fault.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SetCredentials");

                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                Permission modifyDevices = new Permission(PermissionType.POLICY_MODIFY, true, true);

                if (!BizLogicMgr.Instance.Authorized(modifyDevices, windowsIdentity))
                {
                    string strErr = "Permission Error - SetCredentials - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(strErr);
                    throw new ExceptionPermissionDenied(strErr);
                }

                // A null filter is rejected only after authorization, so only permitted callers
                // can get FaultInvalidArgument.
                if (filterVO == null)
                {
                    string strErr = "Invalid argument for SetDeviceEnforceSslCertValidation)";
                    LocksmithLog.ServiceLogger.Error(strErr);
                    throw new ArgumentException(strErr);
                }

                // The wire-level filter VO is wrapped in a QueryFilterDevice before the call, so
                // the business layer receives the wrapped filter, not the VO.
                BizLogicMgr.Instance.SetDeviceEnforceSslCertValidation(new QueryFilterDevice(filterVO), enforceSslCertifcateValidation);


            }
            catch (ExceptionDatabaseConnection ex)
            {
                // Unlike the connection handler in ClearDeviceRecommendations, this one does not
                // set HasCriticalDBError; it only maps the exception to FaultDatabaseConnection.
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }

            catch (ExceptionDatabaseFull ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }

            catch (ExceptionPermissionDenied ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }

            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Printer Fleet Guard", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                // As in the other operations, any exception not mapped above is returned as an
                // untyped fault.
                throw new FaultException(new FaultReason(ex.Message));
            }
        }


        /// <summary>
        /// Applies a credentials request to every device the filter selects. Both arguments must be
        /// non-null. The filter is wrapped in QueryFilterDevice while the request VO is passed down
        /// unchanged.
        /// </summary>
        [FaultContract(typeof(FaultDatabaseConnection))]
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        public void SetCredentials(QueryFilterDeviceVO filterVO, CredentialsSetRequestVO credentialsSetRequestVO)
        {

            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SetCredentials");

                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                // The same POLICY_MODIFY permission guards writing credentials as guards policy
                // creation.
                Permission modifyDevices = new Permission(PermissionType.POLICY_MODIFY, true, true);

                if (!BizLogicMgr.Instance.Authorized(modifyDevices, windowsIdentity))
                {
                    string strErr = "Permission Error - SetCredentials - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(strErr);
                    throw new ExceptionPermissionDenied(strErr);
                }

                // A null in either argument produces the same message, so the resulting
                // FaultInvalidArgument does not say which argument was missing.
                if (filterVO == null || credentialsSetRequestVO == null)
                {
                    string strErr = "Invalid argument for SetCredentials)";
                    LocksmithLog.ServiceLogger.Error(strErr);
                    throw new ArgumentException(strErr);
                }

                // Any exception from this call is translated by the catch blocks below. An
                // ExceptionNotFound has no block of its own here, so it is returned as an untyped
                // fault.
                BizLogicMgr.Instance.SetCredentials(new QueryFilterDevice(filterVO), credentialsSetRequestVO);


            }
            catch (ExceptionDatabaseConnection ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }

            catch (ExceptionDatabaseFull ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }

            catch (ExceptionPermissionDenied ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }

            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Printer Fleet Guard", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }


        /// <summary>
        /// Reads the stored credentials request for one id into the out parameter. Although it only
        /// reads, it requires POLICY_MODIFY. The id is never checked: Guid is a value type, so any
        /// value, Guid.Empty included, is passed to the business layer.
        /// </summary>
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public void GetCredentialsState(Guid id, out CredentialsSetRequestVO credentialsRequestVO)
        {
            // The out parameter starts as null and is filled only by the business call below; a
            // fault leaves nothing to return to the client.
            credentialsRequestVO = null;
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetCredentialsState");

                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                Permission modifyDevices = new Permission(PermissionType.POLICY_MODIFY, true, true);

                if (!BizLogicMgr.Instance.Authorized(modifyDevices, windowsIdentity))
                {
                    string strErr = "Permission Error - GetCredentialsState - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(strErr);
                    throw new ExceptionPermissionDenied(strErr);
                }

                // The business layer writes straight into this method's out parameter, so whatever
                // it assigns, including null, is what goes back to the client.
                BizLogicMgr.Instance.GetCredentialsState(id, out credentialsRequestVO);


            }
            catch (ExceptionDatabaseConnection ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }

            catch (ExceptionDatabaseFull ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                // This operation never throws ArgumentException itself, so this block only maps
                // ArgumentException types raised inside the business call.
                var reason = new FaultReason(ex.Message);
                var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }

            catch (ExceptionPermissionDenied ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }

            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Printer Fleet Guard", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Stores a credentials request under the given id. Only the request is null-checked; the
        /// id, like in GetCredentialsState, is passed through as received.
        /// </summary>
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public void SetGlobalCredentials(Guid id, CredentialsSetRequestVO credentialsSetRequestVO)
        {

            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SetGlobalCredentials");

                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                Permission modifyDevices = new Permission(PermissionType.POLICY_MODIFY, true, true);

                if (!BizLogicMgr.Instance.Authorized(modifyDevices, windowsIdentity))
                {
                    string strErr = "Permission Error - SetGlobalCredentials - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(strErr);
                    throw new ExceptionPermissionDenied(strErr);
                }

                // Checked after the permission test; a null request from a permitted caller
                // becomes FaultInvalidArgument.
                if (credentialsSetRequestVO == null)
                {
                    string strErr = "Invalid argument for SetGlobalCredentials)";
                    LocksmithLog.ServiceLogger.Error(strErr);
                    throw new ArgumentException(strErr);
                }

                // Unlike SetCredentials, no device filter is involved here; the request is keyed
                // only by the id.
                BizLogicMgr.Instance.SetGlobalCredentials(id, credentialsSetRequestVO);


            }
            catch (ExceptionDatabaseConnection ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }

            catch (ExceptionDatabaseFull ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }

            catch (ExceptionPermissionDenied ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }

            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                // Same fallback as in the other operations: the message goes to the event log, and
                // the client gets an untyped fault.
                EventLog.WriteEntry("Printer Fleet Guard", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }


        #endregion

        #region Policy CRUD

        /// <summary>
        ///  Creates a policy
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        public PolicyVO CreatePolicy(String name, String policySetID)
        {
            // Creates a named policy in the given policy set and returns it as a PolicyVO. It also
            // records who made it: the caller's Windows user name and a device name built from the
            // client's remote address. Unlike the operations above, it takes the caller from the
            // WCF security context and passes typed faults raised inside its own body through
            // unchanged.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - CreatePolicy");
                // This is the identity WCF authenticated for the incoming message, and it is
                // reused below as the recorded user name.
                WindowsIdentity windowsIdentity = ServiceSecurityContext.Current.WindowsIdentity;
                Permission modifyPolicies = new Permission(PermissionType.POLICY_MODIFY, true, true);

                if (!BizLogicMgr.Instance.Authorized(modifyPolicies, windowsIdentity))
                {
                    string strErr = "Permission Error - CreatePolicy - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(strErr);
                    throw new ExceptionPermissionDenied(strErr);
                }

                // The name must be non-null and non-empty, but policySetID only has to be
                // non-null, so an empty policy set id passes. For example, a name of "" throws
                // here and reaches the client as FaultInvalidArgument, while a name of one space
                // is accepted.
                if (name == null || name.Equals(string.Empty) || policySetID == null)
                {
                    string strErr = "Invalid argument for CreatePolicy";
                    LocksmithLog.ServiceLogger.Error(strErr);
                    throw new ArgumentException(strErr);
                }

                // The remote endpoint entry is looked up by key before it is read, so a message
                // without it is refused explicitly rather than failing later.
                bool RemoteEndpointMessagePropertyExists = OperationContext.Current.IncomingMessageProperties.ContainsKey(RemoteEndpointMessageProperty.Name);

                if (!RemoteEndpointMessagePropertyExists)
                {
                    String strErr = "WCF RemoteEndpointMessageProperty.Name did not exist ";
                    // The refusal is written to the event log and to the service log, then
                    // returned to the client as a FaultObjectLocked typed fault.
                    EventLog.WriteEntry("Printer Fleet Guard", strErr, EventLogEntryType.Error);
                    var reason = new FaultReason(strErr);
                    var fault = new FaultObjectLocked();

                    LocksmithLog.ServiceLogger.Error(strErr);
                    // None of the exception-type catch blocks below match this fault, so the catch
                    // (FaultException) block rethrows it unchanged instead of the general catch
                    // wrapping it as an untyped fault.
                    throw new FaultException<FaultObjectLocked>(fault, reason);
                }

                // The as cast yields null if the stored entry is not a
                // RemoteEndpointMessageProperty, and in that case the address falls back to an
                // empty string.
                var endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                var ip = endpointProperty != null ? endpointProperty.Address : string.Empty;
                // The recorded user comes from the message security context, the same identity
                // the permission check above used.
                var userName = ServiceSecurityContext.Current.WindowsIdentity.Name;
                var deviceName = ip + ":" + userName;

                // The third argument is passed as false. The business object returned is wrapped
                // in a PolicyVO for the client, so callers never receive the business type itself.
                return new PolicyVO(BizLogicMgr.Instance.CreatePolicy(name, policySetID, false, userName, deviceName));
            }
            catch (ExceptionDatabaseConnection ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseConnection();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDatabaseFull();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }

            catch (ExceptionDuplicateName ex)
            {
                // A name clash reported by the business layer becomes FaultDuplicateName, which is
                // declared on this operation only.
                var reason = new FaultReason(ex.Message);
                var fault = new FaultDuplicateName();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultDuplicateName>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultInvalidArgument();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionPermissionDenied ex)
            {
                var reason = new FaultReason(ex.Message);
                var fault = new FaultPermissionDenied();

                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());

                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (FaultException)
            {
                // A bare throw keeps the fault, its detail type and its reason intact.
                // FaultException<T> derives from FaultException, so this block catches typed
                // faults, and it must stay above catch (Exception) for them to reach the client
                // unchanged.
                throw;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Printer Fleet Guard", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                // The untyped fault carries only the message as its reason; the stack trace stays
                // in the service log written above.
                throw new FaultException(new FaultReason(ex.Message));
            }
        }
        #endregion


    } // class Locksmith
} // namespace LocksmithBusinessLogic

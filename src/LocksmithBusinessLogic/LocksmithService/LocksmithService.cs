/*
 * Exposes WCF operations that delete tasks, read and add licenses, assign licenses to devices,
 * deallocate licenses for a group and update instant-on settings, each built the same way. Every
 * operation resolves the caller from the AccessToken message header through GetRequestedUser and
 * checks that user against a UseSystemMgmtComp permission via BizLogicMgr.Instance. Only after
 * that does it hand the work to BizLogicMgr, a new LicenseManager or a new
 * InstantOnSettingsManager. Exceptions are turned into typed SOAP faults (invalid argument,
 * permission denied, not found) where the operation has a handler for them, and anything else
 * becomes a generic fault. The class keeps no state between calls.
 */
namespace LocksmithBusinessLogic.LocksmithService
{
    using BusinessObjects;
    using Common;
    using DataObjects;
    using LocksmithBusinessLogic.LicenseMgmt;
    using LocksmithBusinessLogic.SystemMgmt;
    using LocksmithCore;

    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// With this setting WCF adds exception detail to faults for exceptions that escape an
    /// operation; the typed faults below carry their own reason text either way.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults=true)]
    public class LocksmithService : ILocksmithService
    {
        #region LocksmithService Contract

        /**
        * DeleteTasks
        * @param taskIds: ids of the tasks to delete.
        * @return none
        * @exception ArgumentException
        * @exception ExceptionPermissionDenied when user doesn't have proper permission
        * @exception Exception all unexpected exceptions
        */
        public void DeleteTasks(List<Guid> taskIds)
        {
            // The try begins before GetRequestedUser, so a missing or blank token is caught below
            // and returned as FaultPermissionDenied rather than an unmapped error.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteTasks");
                string requestedUser = GetRequestedUser();
                Permission requestedUserPermission = new Permission(PermissionType.UseSystemMgmtComp, false, true);
                // Authorization runs before the null check, so an unauthorized caller who sends a
                // null list gets a permission fault, not an argument fault.
                if (false == BizLogicMgr.Instance.Authorized(requestedUserPermission, requestedUser))
                {
                    string strLogMessage = "Permission Error - DeleteTasks - for user:  " + Util.FilterUserInputForLogging(requestedUser);
                    LocksmithLog.ServiceLogger.Error(strLogMessage);
                    throw new ExceptionPermissionDenied(strLogMessage);
                }

                // Only a null list is rejected; an empty list just logs the start and "done"
                // messages and deletes nothing.
                if (taskIds == null)
                {
                    string strLogMessage = "Invalid argument for DeleteTasks";
                    LocksmithLog.ServiceLogger.Error(strLogMessage);
                    throw new ArgumentException(strLogMessage);
                }

                foreach (Guid id in taskIds)
                {
                    // Each id is deleted on its own, and a failure is only logged at Debug level
                    // before the loop continues. For ids A, B and C where B fails, A and C are
                    // deleted and the call still returns normally, with no report of which ids
                    // failed.
                    try
                    {
                        BizLogicMgr.Instance.DeleteTask(id);
                    }
                    catch (Exception e)
                    {
                        LocksmithLog.ServiceLogger.DebugFormat("WCF - DeleteTasks. Failed to delete task id = {0}, Error: {1}", id, e.Message);
                    }
                }
                LocksmithLog.ServiceLogger.Debug("WCF - DeleteTasks done.");
            }
            catch (System.ArgumentException e)
            {
                // Reached by the null-list ArgumentException; the message becomes the fault reason
                // and FaultInvalidArgument is the typed detail.
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            // customize permission denied here
            catch (ExceptionPermissionDenied e)
            {
                // Both failure points land here: GetRequestedUser's "Unauthorized access." and the
                // Authorized check, whose message includes the filtered user name.
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception e)
            {
                // Any exception not matched above is logged at Error level and sent back as a
                // fault whose detail is the exception object itself, with the reason "Unknown".
                LocksmithLog.ServiceLogger.Error(e.ToString());
                throw new FaultException<Exception>(e, "Unknown");
            }
        }

        /*
        * GetLicenseDetails
        * @param none.
        * @return the license details
        * @exception ExceptionPermissionDenied when user doesn't have proper permission
        * @exception Exception all unexpected exceptions
        */
        public LicenseDetails GetLicenseDetails()
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetLicenseDetails");
                string requestedUser = GetRequestedUser();
                Permission requestedUserPermission = new Permission(PermissionType.UseSystemMgmtComp, false, true);
                if (false == BizLogicMgr.Instance.Authorized(requestedUserPermission, requestedUser))
                {
                    string strLogMessage = "Permission Error - GetLicenseDetails - for user:  " + Util.FilterUserInputForLogging(requestedUser);
                    LocksmithLog.ServiceLogger.Error(strLogMessage);
                    throw new ExceptionPermissionDenied(strLogMessage);
                }
                // A new LicenseManager is created on each call. This operation has no
                // ArgumentException handler, so such an error reaches the generic "Unknown" fault.
                LicenseManager libLicenseManager = new LicenseManager();
                return libLicenseManager.GetLicenseDetails();
            }
            // customize permission denied here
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
                throw new FaultException<Exception>(e, "Unknown");
            }
        }

        /*
         * AddLicense
         * @param licenseFileData : License File in Base64 binary format.
         * @return true if the license changed.
         * @exception ArgumentException 
         * @exception ExceptionPermissionDenied when user doesn't have proper permission
         * @exception Exception all unexpected exceptions
         */
        public bool AddLicense(LicenseFileData licenseFileData)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - AddLicense");
                string requestedUser = GetRequestedUser();
                Permission requestedUserPermission = new Permission(PermissionType.UseSystemMgmtComp, false, true);
                if (false == BizLogicMgr.Instance.Authorized(requestedUserPermission, requestedUser))
                {
                    string strLogMessage = "Permission Error - AddLicense - for user:  " + Util.FilterUserInputForLogging(requestedUser);
                    LocksmithLog.ServiceLogger.Error(strLogMessage);
                    throw new ExceptionPermissionDenied(strLogMessage);
                }
                LicenseManager libLicenseManager = new LicenseManager();
                // licenseFileData is passed through without checks here; an ArgumentException
                // raised while it is processed is mapped to FaultInvalidArgument below.
                bool licenseChanged = libLicenseManager.AddLicense(licenseFileData);
                LocksmithLog.ServiceLogger.Debug("WCF - AddLicense done.");
                return licenseChanged;
            }
            catch (System.ArgumentException e)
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
                throw new FaultException<Exception>(e, "Unknown");
            }
        }
        
        /*
         * AssignLicenses
         * @param deviceIds: device to assign to using an available unallocated license
         * @return the results of the assignment.
         * @exception ArgumentException 
         * @exception ExceptionPermissionDenied when user doesn't have proper permission
         * @exception Exception all unexpected exceptions
         */
        public AssignLicenseResultsVO AssignLicenses(List<Guid> deviceIds)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - AssignLicenses");
                string requestedUser = GetRequestedUser();
                Permission requestedUserPermission = new Permission(PermissionType.UseSystemMgmtComp, false, true);
                if (false == BizLogicMgr.Instance.Authorized(requestedUserPermission, requestedUser))
                {
                    string strLogMessage = "Permission Error - AssignLicenses - for user:  " + Util.FilterUserInputForLogging(requestedUser);
                    LocksmithLog.ServiceLogger.Error(strLogMessage);
                    throw new ExceptionPermissionDenied(strLogMessage);
                }
                LicenseManager libLicenseManager = new LicenseManager();
                // deviceIds is forwarded as received, including null or an empty list, and the
                // result object is returned unchanged.
                AssignLicenseResultsVO vo = libLicenseManager.AssignLicenses(deviceIds);
                LocksmithLog.ServiceLogger.Debug("WCF - AssignLicenses done.");
                return vo;
            }
            catch (System.ArgumentException e)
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
                throw new FaultException<Exception>(e, "Unknown");
            }
        }

        /*
         * DeallocateLicensesFromUnsupportedDevices
         * @param groupId: check devices from this group to see if they exceed the number of licenses available
         * @return true if the license changed.
         * @exception ExceptionNotFound 
         * @exception ExceptionPermissionDenied when user doesn't have proper permission
         * @exception Exception all unexpected exceptions
         */
        public bool    DeallocateLicensesFromUnsupportedDevices(Guid groupId)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - DeallocateLicensesFromUnsupportedDevices");
                string requestedUser = GetRequestedUser();
                Permission requestedUserPermission = new Permission(PermissionType.UseSystemMgmtComp, false, true);
                if (false == BizLogicMgr.Instance.Authorized(requestedUserPermission, requestedUser))
                {
                    string strLogMessage = "Permission Error - DeallocateLicensesFromUnsupportedDevices - for user:  " + Util.FilterUserInputForLogging(requestedUser);
                    LocksmithLog.ServiceLogger.Error(strLogMessage);
                    throw new ExceptionPermissionDenied(strLogMessage);
                }
                LicenseManager libLicenseManager = new LicenseManager();
                // groupId is forwarded unchecked. ExceptionNotFound maps to FaultNotFound, and
                // with no ArgumentException handler here, argument errors fall to the generic
                // fault.
                bool licenseChanged = libLicenseManager.DeallocateLicensesFromUnsupportedDevices(groupId);
                LocksmithLog.ServiceLogger.Debug("WCF - DeallocateLicensesFromUnsupportedDevices done.");
                return licenseChanged;
            }
            catch (ExceptionNotFound e)
            {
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
                throw new FaultException<Exception>(e, "Unknown");
            }
        }

        /*
         * UpdateInstantOnSettings
         * @param id: id of the settings to update
         * @param instantOnSettings: instantOnSettings
         * @return none
         * @exception ArgumentException
         * @exception ExceptionNotFound
         * @exception ExceptionPermissionDenied when user doesn't have proper permission
         * @exception Exception all unexpected exceptions
         */
        public void    UpdateInstantOnSettings(Guid id, InstantOnSettings instantOnSettings)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - UpdateInstantOnSettings");
                string requestedUser = GetRequestedUser();
                // The client id is read before the permission check and throws
                // ExceptionPermissionDenied when its header is missing or blank. A request without
                // a ClientId header therefore fails with a permission fault even for an authorized
                // user.
                string clientId = GetClientId();
                Permission requestedUserPermission = new Permission(PermissionType.UseSystemMgmtComp, false, true);
                if (false == BizLogicMgr.Instance.Authorized(requestedUserPermission, requestedUser))
                {
                    string strLogMessage = "Permission Error - UpdateInstantOnSettings - for user:  " + Util.FilterUserInputForLogging(requestedUser);
                    LocksmithLog.ServiceLogger.Error(strLogMessage);
                    throw new ExceptionPermissionDenied(strLogMessage);
                }
                InstantOnSettingsManager libInstantOnManager = new InstantOnSettingsManager();
                // Both the authenticated user and the client id are passed along with the
                // settings, so the manager receives who made the change and from which client.
                libInstantOnManager.UpdateInstantOnSettings(id, instantOnSettings, requestedUser, clientId);

            }
            catch (System.ArgumentException e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            // customize permission denied here
            catch (ExceptionPermissionDenied e)
            {
                FaultReason reason = new FaultReason(e.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (ExceptionNotFound e)
            {
                // C# rejects a catch clause that follows one for a base type, so ExceptionNotFound
                // derives from neither ArgumentException nor ExceptionPermissionDenied.
                FaultReason reason = new FaultReason(e.Message);
                FaultNotFound fault = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + e.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultNotFound>(fault, reason);
            }      
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error(e.ToString());
                throw new FaultException<Exception>(e, "Unknown");
            }
        }

        #region LocksmithService Helper

        /// <summary>
        /// Needs OperationContext.Current, so it only works on a thread that is servicing a WCF
        /// request. It decrypts the AccessToken header value with DataProtection.Decrypt, using the
        /// DataKeys pass phrase and salt, and treats the result as the user name. If the header is
        /// absent or decrypts to nothing, it logs and throws ExceptionPermissionDenied.
        /// </summary>
        private string GetRequestedUser()
        {
            MessageHeaders headers = OperationContext.Current.RequestContext.RequestMessage.Headers;
            string requestedUser;
            // FindHeader takes a header name and namespace (empty here) and returns the header's
            // index, or -1 when it is absent; the index is looked up again for GetHeader.
            if (-1 < headers.FindHeader("AccessToken", string.Empty))
            {
                requestedUser = DataProtection.Decrypt(headers.GetHeader<string>(headers.FindHeader("AccessToken", string.Empty)), DataKeys.StaticPassPhrase, DataKeys.StaticSaltValue);
                // A decrypted value that is null, empty or whitespace is handled like a missing
                // header and falls through to the throw.
                if (false == string.IsNullOrWhiteSpace(requestedUser)) { return requestedUser; }
            }
            string strLogMessage = "Unauthorized access.";
            LocksmithLog.ServiceLogger.Error(strLogMessage);
            throw new ExceptionPermissionDenied(strLogMessage);
        }

        /// <summary>
        /// Uses the same header lookup as GetRequestedUser, but the ClientId value is returned as
        /// sent, without decryption. A missing or blank value throws ExceptionPermissionDenied.
        /// </summary>
        private string GetClientId()
        {
            MessageHeaders headers = OperationContext.Current.RequestContext.RequestMessage.Headers;
            string clientId;
            if (-1 < headers.FindHeader("ClientId", string.Empty))
            { 
                clientId = headers.GetHeader<string>(headers.FindHeader("ClientId", string.Empty));
                if (false == string.IsNullOrWhiteSpace(clientId)) { return clientId; }
            }
            string strLogMessage = "Unauthorized access.";
            LocksmithLog.ServiceLogger.Error(strLogMessage);
            throw new ExceptionPermissionDenied(strLogMessage);
        }
        #endregion  // LocksmithService Helper

        #endregion  // LocksmithService Contract
    }
}

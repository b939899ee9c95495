namespace LocksmithBusinessLogic.PolicyMgmt
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using System.Xml.XPath;

    using BusinessObjects;
    using Common;
    using Common.AuditLogging;
    using DataObjects;
    using EapXmlRepository;
    using LocksmithCore;
    using Microsoft.Practices.Unity.Utility;
    using PolicyFramework;

    /// <summary>
    /// Implements all the methods that are defined in IPolicyManager interface.
    /// </summary>
    public class PolicyManager : IPolicyManager
    {
        /// <summary>
        /// Represents DataTable Index.
        /// </summary>
        private int firstIndex;

        #region IPolicyManager Members

        /// <summary>
        /// Retrieves the list of policies.
        /// </summary>
        /// <returns> The list of policies.</returns>
        public IList<PolicyVO> GetPolicies()
        {
            IList<PolicyVO> policies = new List<PolicyVO>();
            try
            {
                // Only the first table of the data set is read. The index field is never assigned
                // in this class, so it stays 0.
                DataSet dataSet = BizLogicMgr.Instance.GetDataSet(new QueryFilterPolicy(), PolicyQueryType.AllPolicies);
                if (dataSet.Tables[this.firstIndex].Rows.Count > 0)
                {
                    foreach (DataRow policyVO in dataSet.Tables[this.firstIndex].Rows)
                    {
                        PolicyVO policyTemp = new PolicyVO();
                        policyTemp.PolicyMetaDataVO = new PolicyMetaDataVO();
                        policyTemp.PolicyMetaDataVO.ID = new Guid(policyVO["ID"].ToString());
                        policyTemp.PolicyMetaDataVO.PolicyState =
                            (PolicyState)Enum.Parse(typeof(PolicyState), policyVO["PolicyState"].ToString());
                        policyTemp.PolicyMetaDataVO.Name = policyVO["PolicyName"].ToString();
                        policyTemp.PolicyMetaDataVO.LastUpdated = DateTime.Parse(policyVO["LastUpdated"].ToString());
                        // A lapsed lock hides the owner name, but DateLocked below is still copied
                        // unchanged.
                        policyTemp.PolicyMetaDataVO.LockedBy = this.IsLocked(DateTime.Parse(policyVO["DateLocked"].ToString())) == false
                                                                   ? string.Empty
                                                                   : policyVO["LockedBy"].ToString();
                        policyTemp.PolicyMetaDataVO.DateLocked = DateTime.Parse(policyVO["DateLocked"].ToString());
                        // Callers receive the template name, not the raw set id.
                        policyTemp.PolicyMetaDataVO.PolicySetId = this.GetPolicyTemplateFromSetId(policyVO["PolicySetId"].ToString());
                        policies.Add(policyTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to retrieve policy list. Error - {0}", ex.Message);
                // Any row that fails to parse drops the whole list. Callers get an empty list,
                // never a partial one.
                policies = new List<PolicyVO>();
            }

            return policies;
        }

        /// <summary>
        /// Retrieves the details of a policy.
        /// </summary>
        /// <param name="policyId">The policy id.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>The details of a policy.</returns>
        public PolicyDetails GetPolicy(Guid policyId, string userName, string clientId)
        {
            LocksmithLog.ServiceLogger.Debug("GetPolicy");

            //// Validate inputs
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");
            if (policyId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty policy id.");
            }

            PolicyDetails policyDetails = null;
            try
            {
                State state;
                PolicyState policyState;
                // The flags passed to BizLogicMgr.GetPolicy are the same in GetPolicy,
                // UpdatePolicy, RenamePolicy and ExportPolicy.
                PolicyVO policy = BizLogicMgr.Instance.GetPolicy(policyId, false, false, true, userName, clientId, out state, out policyState);

                if (policy != null)
                {
                    policyDetails = new PolicyDetails
                    {
                        Id = policy.PolicyMetaDataVO.ID,
                        Name = policy.PolicyMetaDataVO.Name,
                        PolicyState = policy.PolicyMetaDataVO.PolicyState,
                        LastUpdated = policy.PolicyMetaDataVO.LastUpdated,
                        LastUsed = policy.PolicyMetaDataVO.LastUsed,
                        LockedBy = this.IsLocked(policy.PolicyMetaDataVO.DateLocked) == false
                                                                   ? string.Empty : policy.PolicyMetaDataVO.LockedBy,
                        LockedId = this.IsLocked(policy.PolicyMetaDataVO.DateLocked) == false
                                                               ? string.Empty : policy.PolicyMetaDataVO.LockedID,
                        DateLocked = policy.PolicyMetaDataVO.DateLocked,

                        PolicyType = this.GetPolicyTemplateFromSetId(policy.PolicyMetaDataVO.PolicySetId),
                        PolicyConfigItems = new XmlDocument(), // Represents the policy wrapper XML
                        LatestVersion = "3.1"
                    };

                    //// PolicyVO.PolicyXML will contain wrapper XML with policy configuration

                    //// Migrates the policy if its version is not the latest and retrieves the latest policy configuration.
                    policy.PolicyXML = this.PolicyMigration(policy);
                    // An empty or whitespace XML leaves PolicyConfigItems as an empty document
                    // rather than failing in LoadXml.
                    if (!string.IsNullOrWhiteSpace(policy.PolicyXML))
                    {
                        policyDetails.PolicyConfigItems.LoadXml(policy.PolicyXML);
                    }
                }
            }
            catch (LocksmithCore.ExceptionNotFound)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Policy id {0} not found.", policyId);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat(
                    "Failed to retrieve the details of policy id {0}. Error - {1}",
                    policyId,
                    ex.Message);
                throw;
            }

            return policyDetails;
        }

        /// <summary>
        /// Gets wheter the policy lock is in progress or not.
        /// </summary>
        /// <param name="dateLocked">The policy lock date.</param>
        /// <returns>returns true if locked else returns false.</returns>
        private bool IsLocked(DateTime dateLocked)
        {
            // This overload looks only at the date. The name and client checks live in the
            // three-argument IsLocked below.
            DateTime dateParameterA = dateLocked;

            //// manual release case for db standalone servers
            if (dateParameterA > DateTime.MaxValue.AddHours(-1))
            {
                return false;
            }

            DateTime dateParameterB = dateLocked;
            // A lock lapses two hours after it was taken. Locked at 10:00, it still holds at 11:59
            // and has lapsed by 12:01.
            dateParameterB = dateParameterB.AddHours(2);

            if (DateTime.Compare(dateParameterB, DateTime.Now) < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes a specified policy.
        /// </summary>
        /// <param name="policyId">The policy id.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        public void DeletePolicy(Guid policyId, string userName, string clientId)
        {
            LocksmithLog.ServiceLogger.Debug("DeletePolicy");

            //// Validate inputs
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");

            // An empty id is silently ignored. No exception is thrown and no audit entry is
            // written.
            if (policyId.Equals(Guid.Empty) == false)
            {
                try
                {
                    BizLogicMgr.Instance.MarkPolicyForDeletion(policyId, userName, clientId);

                    //// kepp the name before delete policy
                    var p = (PolicyDB)BaseDataObjects.Get(policyId, typeof(PolicyDB));

                    BizLogicMgr.AuditLog.Info("Policy " + p.PolicyVO.PolicyMetaDataVO.Name + " deleted", userName, Common.AuditLogging.LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
                }
                catch (LocksmithCore.ExceptionObjectLocked ex)
                {
                    LocksmithLog.ServiceLogger.WarnFormat("Failed to delete policy id {0}. Reason - {1}", policyId, ex.Message);
                    throw new UnauthorizedAccessException(ex.Message);
                }
                catch (Exception ex)
                {
                    LocksmithLog.ServiceLogger.ErrorFormat("Failed to delete policy id {0}. Error - {1}", policyId, ex.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates a policy with the given policy template type.
        /// </summary>
        /// <param name="policy">The policy which has to be created.</param>
        /// <param name="licenseType">The specified license type.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>The created policy.</returns>
        public PolicyVO CreatePolicy(PolicyVO policy, string userName, string clientId, LicenseType licenseType)
        {
            LocksmithLog.ServiceLogger.Debug("CreatePolicy");

            //// Validate inputs
            Guard.ArgumentNotNull(policy, "policy");
            Guard.ArgumentNotNull(policy.PolicyMetaDataVO, "policy.PolicyMetaDataVO");
            Guard.ArgumentNotNullOrEmpty(policy.PolicyMetaDataVO.Name, "policy.PolicyMetaDataVO.Name");
            // The guard above rejects only null or empty. This check also rejects names made only
            // of whitespace, such as "   ".
            if (string.IsNullOrWhiteSpace(policy.PolicyMetaDataVO.Name))
            {
                throw new ArgumentException("Policy name passed is not valid.");
            }

            Guard.ArgumentNotNullOrEmpty(policy.PolicyMetaDataVO.PolicySetId, "policy.PolicyMetaDataVO.PolicySetId");
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");

            PolicyVO policyCreated;
            try
            {
                string policySetId;
                // The caller passes a template name. On success the matching set id comes back
                // through policySetId, which depends on the license type.
                if (!this.ValidatePolicySetId(licenseType, policy.PolicyMetaDataVO.PolicySetId, out policySetId))
                {
                    throw new ArgumentException("Policy template passed is not valid.");
                }

                this.ValidatePolicyName(policy.PolicyMetaDataVO.Name);

                // The set id must replace the template name before the private CreatePolicy runs,
                // because the data layer stores set ids.
                policy.PolicyMetaDataVO.PolicySetId = policySetId;
                policyCreated = this.CreatePolicy(policy, userName, clientId);

                BizLogicMgr.AuditLog.Info("Policy " + policy.PolicyMetaDataVO.Name + " created", userName, Common.AuditLogging.LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
                // The record is created without data first. It is then filled with the template's
                // display XML and version and saved again.
                PolicyDocument document = this.GetDisplayData(policyCreated.PolicyMetaDataVO.PolicySetId);
                policyCreated.PolicyXML = document.GetXML();
                policyCreated.PolicyMetaDataVO.Version = document.Version;
                // SavePolicy saves with unlock set to true, so the new policy does not stay
                // locked.
                this.SavePolicy(policyCreated, userName, clientId);

                TemplateManager templateManager = new TemplateManager();

                //// Returns the policy template name for the policy set id
                policyCreated.PolicyMetaDataVO.PolicySetId = templateManager.GetPolicyTemplateFromSetId(policyCreated.PolicyMetaDataVO.PolicySetId);

                return policyCreated;
            }
            catch (ExceptionDuplicateName)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("SavePolicy - Duplicate Policy name: " + policy.PolicyMetaDataVO.Name);
                throw;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to create policy {0}", policy.PolicyMetaDataVO.Name, ex);
                throw;
            }
        }

        /// <summary>
        /// Locks a policy using the given policy id.
        /// </summary>
        /// <param name="policyId">The policy id.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>A flag indicating whether policy got locked or not.</returns>
        public bool LockPolicy(Guid policyId, string userName, string clientId)
        {
            LocksmithLog.ServiceLogger.Debug("LockPolicy");

            //// Validate inputs
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");
            if (policyId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty policy id.");
            }

            try
            {
                PolicyDB policyd = this.GetPolicyDB(policyId);

                // Lock returns false when another user holds the lock. That is turned into
                // UnauthorizedAccessException so callers get one error type for lock conflicts.
                bool isLocked = policyd.Lock(false, userName, clientId);

                if (!isLocked)
                {
                    throw new UnauthorizedAccessException("Cannot lock policy. Already locked by some other user.");
                }

                BizLogicMgr.AuditLog.Info("Policy " + policyd.Name + " locked", userName, Common.AuditLogging.LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
                return isLocked;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to lock policy, Id={0}.  Error: {1}", policyId, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Unlocks a locked policy.
        /// </summary>
        /// <param name="policyId">The policy id.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>A flag indicating whether the policy is unlocked or not.</returns>
        public bool UnlockPolicy(Guid policyId, string userName, string clientId)
        {
            LocksmithLog.ServiceLogger.Debug("UnlockPolicy");

            //// Validate inputs
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");
            bool isSingularLock = false;

            if (policyId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty policy id.");
            }

            try
            {
                PolicyDB policyDB = this.GetPolicyDB(policyId);

                //// the policy is not locked, do nothing
                if (!string.IsNullOrEmpty(policyDB.LockedID))
                {
                    //// the lock is released, do nothing
                    if (!policyDB.IsLocked(2))
                    {
                        return true;
                    }

                    //// the policy is locked and the lock isn't released, check the owner
                    if (policyDB.LockedBy.Equals(userName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        isSingularLock = true;
                    }
                    else if (!policyDB.LockedID.Equals(clientId, StringComparison.InvariantCultureIgnoreCase))
                    {
                        throw new UnauthorizedAccessException("Cannot unlock policy. It is locked by some other user.");
                    }

                    policyDB.ReleaseLock(userName, clientId, isSingularLock);
                    BizLogicMgr.AuditLog.Info("Policy " + policyDB.Name + " unlocked", userName, Common.AuditLogging.LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
                }

                return true;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to unlock policy, Id={0}.  Error: {1}", policyId, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Retrieves the lock information.
        /// </summary>
        /// <param name="policyId">The policy id.</param>
        /// <returns>The lock information.</returns>
        public LockInfo GetPolicyLockInfo(Guid policyId)
        {
            LocksmithLog.ServiceLogger.Debug("GetPolicyLockInfo");

            if (policyId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty policy id.");
            }

            try
            {
                PolicyDB policyDB = this.GetPolicyDB(policyId);
                LockInfo lockInfo = policyDB.GetLockInfo();

                // A lapsed or empty lock is returned as a fresh LockInfo, so callers never see a
                // stale owner.
                if (!IsLocked(lockInfo.who, lockInfo.id, lockInfo.when))
                {
                    return new LockInfo();
                }

                return lockInfo;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to retrieve policy lock info, Id={0}.  Error: {1}", policyId, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Retrieves the policy metadata.
        /// </summary>
        /// <param name="policyMetadataType">The policy metadata type.</param>
        /// <returns>The policy metadata.</returns>
        public XmlDocument GetPolicyMetadata(PolicyMetadataType policyMetadataType)
        {
            LocksmithLog.ServiceLogger.Debug("GetPolicyMetadata");
            XmlDocument policyMetadataDocument = null;
            try
            {
                XDocument policyMetadataXDocument = new XDocument();
                policyMetadataDocument = new XmlDocument();

                // A type not listed in the switch leaves an empty XmlDocument, which
                // RemoveXmlComments then processes.
                switch (policyMetadataType)
                {
                    case PolicyMetadataType.ChoiceValues:
                        policyMetadataDocument.LoadXml(global::PolicyManager.PolicyMetadata.ChoiceValues);
                        break;
                    case PolicyMetadataType.ChoiceValuesCountry:
                        policyMetadataDocument.LoadXml(global::PolicyManager.PolicyMetadata.ChoiceValuesCountry);
                        break;
                    case PolicyMetadataType.ConstraintData:
                        policyMetadataDocument.LoadXml(global::PolicyManager.PolicyMetadata.ConstraintData);
                        break;
                    case PolicyMetadataType.DisplayData:
                        policyMetadataDocument.LoadXml(global::PolicyManager.PolicyMetadata.DisplayData);
                        break;
                    case PolicyMetadataType.PolicyTypesBlank:
                        policyMetadataDocument.LoadXml(global::PolicyManager.PolicyMetadata.PolicyTypesBlank);
                        break;
                    case PolicyMetadataType.DeviceFunctionPermission:
                        policyMetadataDocument.LoadXml(
                            global::PolicyManager.PolicyMetadata.DeviceFunctionPermission);
                        break;
                    case PolicyMetadataType.EwsPermission:
                        policyMetadataDocument.LoadXml(global::PolicyManager.PolicyMetadata.EwsPermission);
                        break;
                    case PolicyMetadataType.IPSecServices:
                        policyMetadataDocument.LoadXml(
                            global::PolicyManager.PolicyMetadata.IPSecServices);
                        break;
                }

                // Comments are stripped so that callers receive only the metadata nodes.
                policyMetadataDocument = this.RemoveXmlComments(policyMetadataDocument);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to retrieve policy metadata for {0}.  Error: {1}",  policyMetadataType, ex.Message);
            }

            return policyMetadataDocument;
        }

        /// <summary>
        /// Updates the given policy.
        /// </summary>
        /// <param name="id">The policy id.</param>
        /// <param name="policyDetails">The policy details.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        public void UpdatePolicy(Guid id, PolicyDetails policyDetails, string userName, string clientId)
        {
            //// Validate inputs
            Guard.ArgumentNotNull(policyDetails, "policyDetails");
            Guard.ArgumentNotNullOrEmpty(policyDetails.Name, "policyDetails.Name");
            if (string.IsNullOrWhiteSpace(policyDetails.Name))
            {
                throw new ArgumentException("Policy name passed is not valid.");
            }

            Guard.ArgumentNotNullOrEmpty(userName, "username");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");
            if (id.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty policy id.");
            }

            try
            {
                // Only a Valid or Invalid state may be saved from an edit.
                if (policyDetails.PolicyState == PolicyState.InProgress ||
                    policyDetails.PolicyState == PolicyState.NotConfigured)
                {
                    throw new ArgumentException("Policy state should be valid or invalid.");
                }

                State policyLockState;
                PolicyState policyState;
                PolicyVO policyVOfromDb = BizLogicMgr.Instance.GetPolicy(id, false, false, true, userName, clientId, out policyLockState, out policyState);

                string policyVersion;
                string policySetId;
                // The incoming XML is validated against the blank set schema and must carry
                // PolicyType and PolicyVersion attributes. Otherwise ArgumentException is thrown.
                this.GetVersionAndPolicySetId(policyDetails.PolicyConfigItems.InnerXml, out policyVersion, out policySetId);
                // An edit cannot change a policy's template.
                if (policyVOfromDb.PolicyMetaDataVO.PolicySetId != policySetId)
                {
                    throw new ArgumentException("PolicySetId is not matched with existing policy.");
                }

                // Only "3.1" documents are accepted. Older documents must go through migration on
                // read first.
                if (policyVersion != "3.1")
                {
                    throw new ArgumentException("Policy version is not matched with existing policy version.");
                }

                policyVOfromDb.PolicyMetaDataVO.Name = policyDetails.Name;
                policyVOfromDb.PolicyMetaDataVO.Version = "3.1";
                policyVOfromDb.PolicyXML = policyDetails.PolicyConfigItems.InnerXml;
                policyVOfromDb.PolicyMetaDataVO.PolicyState = policyDetails.PolicyState;

                this.SavePolicy(policyVOfromDb, userName, clientId);
                BizLogicMgr.AuditLog.Info("Policy " + policyVOfromDb.PolicyMetaDataVO.Name + " edited", userName, Common.AuditLogging.LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
            }
            catch (ExceptionNotFound)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdatePolicy - Policy id {0} not found.", id);
                throw;
            }
            catch (ExceptionDuplicateName)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdatePolicy - Duplicate Policy name: " + policyDetails.Name);
                throw;
            }
            catch (ExceptionObjectLocked)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdatePolicy - cannot save a policy {0} which is not getting locked ", policyDetails.Name);
                throw new UnauthorizedAccessException("Policy is not getting locked.");
            }
            catch (ExceptionValidation)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdatePolicy - Policy id {0} is locked. ", id);
                throw new ArgumentException(string.Format("Policy id {0} is locked. ", id));
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdatePolicy - Failed to update policy, Id={0}.  Error: {1}", id, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Validate The Policy Name using Reg Exp
        /// </summary>
        /// <param name="Name">The policy name.</param>
        private void ValidatePolicyName(string Name)
        {
            // Any name containing <, >, { or } is rejected. For example, "Sales{1}" is refused and
            // "Sales-1" is accepted.
            var regEx = new System.Text.RegularExpressions.Regex("^.*[<>{}].*$");
            if (regEx.Match(Name).Success)
            {
                    throw new ArgumentException("special characters in policy name.");
            }
        }

        /// <summary>
        /// Renames the given policy.
        /// </summary>
        /// <param name="id">The policy id.</param>
        /// <param name="policyName">Name of the policy.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        public void RenamePolicy(Guid id, string policyName, string userName, string clientId)
        {
            //// Validate inputs
            Guard.ArgumentNotNullOrEmpty(policyName, "policyName");
            Guard.ArgumentNotNullOrEmpty(userName, "username");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");
            if (id.Equals(Guid.Empty))
            {
                // The name is checked before any database access, so a rejected name never touches
                // the stored policy.
                throw new ArgumentException("Empty policy id.");
            }

            this.ValidatePolicyName(policyName);

            try
            {
                State policyLockState;
                PolicyState policyState;
                PolicyVO policyVOfromDb = BizLogicMgr.Instance.GetPolicy(id, false, false, true, userName, clientId, out policyLockState, out policyState);
                // A null result is reported as a mismatch rather than as not found.
                if (policyVOfromDb == null)
                {
                    throw new ArgumentException("PolicyId is not matched with existing policy.");
                }

                policyVOfromDb.PolicyMetaDataVO.Name = policyName;

                this.SavePolicy(policyVOfromDb, userName, clientId);

                //// When we save (above), we are going to release the lock.  This is if the policy was originally locked
                //// when it was read and tells us that we should release it here, too.
                this.UnlockPolicy(id, userName, clientId);
                BizLogicMgr.AuditLog.Info("Policy " + policyVOfromDb.PolicyMetaDataVO.Name + " renamed", userName, Common.AuditLogging.LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
            }
            catch (ExceptionNotFound)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdatePolicy - Policy id {0} not found.", id);
                throw;
            }
            catch (ExceptionDuplicateName)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdatePolicy - Duplicate Policy name: " + policyName);
                throw;
            }
            catch (ExceptionObjectLocked)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdatePolicy - cannot save a policy {0} which is not getting locked ", policyName);
                throw new UnauthorizedAccessException("Policy is not getting locked.");
            }
            catch (ExceptionValidation)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdatePolicy - Policy id {0} is locked. ", id);
                throw new ArgumentException(string.Format("Policy id {0} is locked. ", id));
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("UpdatePolicy - Failed to update policy, Id={0}.  Error: {1}", id, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Exports a policy encrypted with the given passphrase.
        /// </summary>
        /// <param name="policyId">Guid of the policy id.</param>
        /// <param name="passPhrase">The passphrase for the policy.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>The policy XML document.</returns>
        public XmlDocument ExportPolicy(Guid policyId, string passPhrase, string userName, string clientId)
        {
            LocksmithLog.ServiceLogger.Debug("ExportPolicy");

            //// Validate inputs
            Guard.ArgumentNotNull(passPhrase, "passPhrase");
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");
            if (policyId.Equals(Guid.Empty))
            {
                throw new ArgumentException("Empty policy id.");
            }

            try
            {
                State policyLockState;
                PolicyState policyState;
                PolicyVO policyVo = BizLogicMgr.Instance.GetPolicy(policyId, false, false, true, userName, clientId, out policyLockState, out policyState);

                // The state comes from the out parameter, not from the metadata of the returned
                // policy. Only Valid policies can be exported.
                if (policyState != PolicyState.Valid)
                {
                    throw new ArgumentException("Policy is not valid hence cannot be exported.");
                }
                                                               
                Policy policy = new Policy(policyVo);
                // The policy:Policy element is encrypted in place with the passphrase, and the
                // same document object is returned.
                DataProtection.EncryptXml(policy.PolicyDoc, "policy:Policy", passPhrase, string.Empty);

                return policy.PolicyDoc;
            }
            catch (ExceptionNotFound)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Policy id {0} not found.", policyId);
                throw;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to export policy, Id={0}.  Error: {1}", policyId, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Imports a policy from the given file. If the policy already exists, conflict resolution would be done.
        /// </summary>
        /// <param name="policyImport">The policy import.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>
        /// A flag indicating whether the policy is imported or not.
        /// </returns>
        public PolicyImportResult ImportPolicy(PolicyImport policyImport, string userName, string clientId)
        {
            LocksmithLog.ServiceLogger.Debug("ImportPolicy");

            //// Validate inputs
            Guard.ArgumentNotNull(policyImport, "policyImport");
            // An empty passphrase is allowed here. Only null is rejected.
            Guard.ArgumentNotNull(policyImport.PassPhrase, "policyImport.PassPhrase");
            Guard.ArgumentNotNullOrEmpty(policyImport.Name, "policyImport.Name");
            Guard.ArgumentNotNullOrEmpty(policyImport.Data, "policyImport.Data");
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");

            //// The initial import result is a fail.
            PolicyImportResult policyImportResult = new PolicyImportResult
                                                        {
                                                            Status =
                                                                Common.Status
                                                                .Fail,
                                                            Reason =
                                                                PolicyImportFailureReason
                                                                .InvalidPolicy
                                                        };

            try
            {
                //// Any extra elements and/or attribute would be silently ignored unless it is not a valid schema. if it is not per wrapper schema, then to be rejected.
                if (!this.IsValidEncryptedPolicy(policyImport.Data))
                {
                    return policyImportResult;
                }
                            
                //// Create a regex to compare with
                var regEx = new System.Text.RegularExpressions.Regex("^.*[<>{}\"'\\\\/].*$");
                if (regEx.Match(policyImport.Name).Success == true)
                {
                    LocksmithLog.ServiceLogger.Debug("Failed to import the policy. Imported policy has file name with special characters.");
                    policyImportResult.Reason = PolicyImportFailureReason.FileNameSpecialChars;
                    return policyImportResult;
                }

                //// Try to load the XML and decrypt it
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(policyImport.Data);
                DataProtection.DecryptionStatus decryptStatus = DataProtection.DecryptXml(doc, policyImport.PassPhrase, string.Empty);
                // A general decryption failure keeps the default InvalidPolicy reason, while a
                // passphrase mismatch gets its own reason below.
                if (decryptStatus == DataProtection.DecryptionStatus.Failed)
                {
                    LocksmithLog.ServiceLogger.Debug("Failed to decrypt the policy.");

                    //// return initial policyImportResult result
                    return policyImportResult;
                }

                if (decryptStatus == DataProtection.DecryptionStatus.PassPhraseMismatch)
                {
                    LocksmithLog.ServiceLogger.Debug("Failed to decrypt the policy.  Passphrase mismatched.");
                    policyImportResult.Reason = PolicyImportFailureReason.InvalidPassphrase;
                    return policyImportResult;
                }
                
                //// validates the imported policy
                EapXmlDocument xmlDocument = new EapXmlDocument();
                // The decrypted XML is validated against the blank set schema, so any template's
                // policy is accepted at this stage.
                xmlDocument.LoadAndValidateStrings(doc.InnerXml, new string[] { global::PolicyManager.PolicyMgr.GetPolicySchema("PolicySetBlank"), global::PolicyManager.PolicyMgr.GetCommonSchema() });

                XPathBuilder builder = new XPathBuilder(xmlDocument.DefaultPrefix);
                string qualifiedXPath = builder.QualifiedXPath(true, new string[] { "Policy" });
                XmlNode rootNode = doc.DocumentElement.SelectSingleNode(qualifiedXPath, xmlDocument.NsMgr);
                if (rootNode == null)
                {
                    LocksmithLog.ServiceLogger.Debug("Invalid policy.");
                    return policyImportResult;
                }

                XPathNavigator rootNodeNavigator = rootNode.CreateNavigator();
                bool attributeExists = rootNodeNavigator.MoveToAttribute("PolicyType", xmlDocument.NsMgr.LookupNamespace(builder.DefaultNsPrefix));

                if (!attributeExists)
                {
                    LocksmithLog.ServiceLogger.Debug("Invalid policy.");
                    return policyImportResult;
                }

                string templateName = rootNodeNavigator.Value;
                // The PolicyType value must be a known template name. Otherwise the import is
                // rejected.
                if (!TemplateManager.PolicyTemplates.ContainsKey(templateName))
                {
                    LocksmithLog.ServiceLogger.Debug("Invalid policy.");
                    return policyImportResult;
                }

                // MoveToParent returns the navigator from the PolicyType attribute to the root
                // element before the next attribute is read.
                rootNodeNavigator.MoveToParent();
                attributeExists = rootNodeNavigator.MoveToAttribute("PolicyVersion", xmlDocument.NsMgr.LookupNamespace(builder.DefaultNsPrefix));
                if (!attributeExists)
                {
                    LocksmithLog.ServiceLogger.Debug("Invalid policy.");
                    return policyImportResult;
                }

                string policyVersion = rootNodeNavigator.Value;

                PolicyVO policyVO = new PolicyVO { PolicyMetaDataVO = new PolicyMetaDataVO { Name = policyImport.Name, PolicySetId = templateName } };
                // The record is created first to get an id. The decrypted XML is then stored with
                // the file's own version, so older versions are migrated on the next read.
                policyVO = this.CreatePolicy(policyVO, userName, clientId);

                policyVO.PolicyMetaDataVO.Version = policyVersion;
                // The Imported state marks policies that have not been edited since import.
                policyVO.PolicyMetaDataVO.PolicyState = PolicyState.Imported;
                policyVO.PolicyXML = doc.InnerXml;

                this.SavePolicy(policyVO, userName, clientId);

                //// To release the lock on the policy which got applied lock while saving.
                BizLogicMgr.Instance.ReleasePolicyLock(policyVO.PolicyMetaDataVO.ID, userName, clientId);

                BizLogicMgr.AuditLog.Info("Policy " + policyVO.PolicyMetaDataVO.Name + " imported", userName, Common.AuditLogging.LogUtils.GetIPAddress(false), AuditLoggingOutcome.Success);
                policyImportResult.Status = Common.Status.Success;
                policyImportResult.Reason = PolicyImportFailureReason.Unknown;
            }
            catch (ExceptionDuplicateName)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("ImportPolicy - Policy {0} already exist.", policyImport.Name);
                throw;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to import policy.  Error: {0}", ex.Message);
                // The LowerPolicyVersion reason depends on the exception message containing
                // "PolicyVersion". Any other error keeps InvalidPolicy.
                if (ex.Message.Contains("PolicyVersion"))
                {
                    policyImportResult.Reason = PolicyImportFailureReason.LowerPolicyVersion;
                }
            }

            return policyImportResult;
        }

        /// <summary>
        /// Gets the policy XML using the given policy template.
        /// </summary>
        /// <param name="policySetId">The policy set id.</param>
        /// <returns>The policy XML.</returns>
        public string GetPolicyXML(string policySetId)
        {
            return this.GetDisplayData(policySetId).GetXML();
        }
        #endregion

        #region Policy Migration
        /// <summary>
        /// Performs the policy migration.
        /// </summary>
        /// <param name="policyVO">The policy VO.</param>
        /// <returns>The policy XML.</returns>
        private string PolicyMigration(PolicyVO policyVO)
        {
            // Only the exact string "3.1" skips migration. Any other value, including null or
            // "3.1.0", runs every migration step below.
            if ("3.1".Equals(policyVO.PolicyMetaDataVO.Version))
            {
                return policyVO.PolicyXML;
            }

            string policyXML;
            try
            {
                //// Updates the policy type attribute with the policy set id.
                this.UpdatePolicySetId(policyVO);

                //// For policy 3.1+
                PolicyFramework.Policy policy = new PolicyFramework.Policy(policyVO);
                EapXmlDocument displayDataDocument = new EapXmlDocument();
                string policySetId = policy.PolicyVO.PolicyMetaDataVO.PolicySetId;

                //// To Validate the policy schema
                displayDataDocument.LoadAndValidateStrings(
                    global::PolicyManager.PolicyMgr.GetDisplayData(policySetId),
                    new string[]
                        {
                            global::PolicyManager.PolicyMgr.GetDisplaySchema(policySetId),
                            global::PolicyManager.PolicyMgr.GetPolicySchema(policySetId),
                            global::PolicyManager.PolicyMgr.GetCommonSchema()
                        });

                //// To add all PCV
                PolicyReferenceManager referenceMgr = new PolicyReferenceManager(displayDataDocument, policySetId);
                // Each migrated item is set once for every type in PolicyMigrator.PcvTypes, so
                // every kind of value is carried across.
                List<ItemId> pcvMigrations = PolicyMigrator.GetPcvMigrations(policy.Version);
                foreach (ItemId pcvs in pcvMigrations)
                {
                    foreach (PolicyControlValueType pcvType in PolicyMigrator.PcvTypes)
                    {
                        PolicyControlValue val = referenceMgr.GetControlValue(pcvs, pcvType, policy);
                        this.SetValue(policy, referenceMgr, val);
                    }
                }

                //// To convert valid to valid
                List<KeyValuePair<ItemId, ItemId>> idMigrations = PolicyMigrator.GetValidToValidMigrations(policy.Version);
                foreach (KeyValuePair<ItemId, ItemId> idMigration in idMigrations)
                {
                    // The old item value is read as a boolean and written to the new id as a
                    // BooleanValue. Key is the destination id and Value is the source id.
                    PolicyControlValue sourceVal = referenceMgr.GetControlValue(idMigration.Value, PolicyControlValueType.ItemValue, policy);
                    PolicyControlValue destVal = referenceMgr.GetControlValue(idMigration.Key, PolicyControlValueType.BooleanValue, policy);

                    bool state = sourceVal.Value.ValueAsBool();
                    destVal.SetValue(state);

                    this.SetValue(policy, referenceMgr, destVal);
                }

                //// To include container Includes
                List<KeyValuePair<ItemId, ItemId>> changeMigrations = PolicyMigrator.GetContainerIncludes(policy.Version);
                foreach (KeyValuePair<ItemId, ItemId> changeMigration in changeMigrations)
                {
                    PolicyControlValue sourceVal = referenceMgr.GetControlValue(changeMigration.Value, PolicyControlValueType.IncludesValue, policy);
                    // Re-keying the source value to the destination id moves the includes flag
                    // under the new container id.
                    sourceVal.ControlValueIdentity = changeMigration.Key;

                    this.SetValue(policy, referenceMgr, sourceVal);
                }

                //// To convert containes to container
                List<KeyValuePair<ItemId, ItemId>> idConversions = PolicyMigrator.GetContainerMigrations(policy.Version);
                foreach (KeyValuePair<ItemId, ItemId> idConversion in idConversions)
                {
                    foreach (PolicyControlValueType pcvType in PolicyMigrator.PcvTypes)
                    {
                        var source = referenceMgr.GetControlValue(idConversion.Value, pcvType, policy);
                        // Every value type of the old container is copied under the new id, one
                        // type at a time.
                        source.ControlValueIdentity = idConversion.Key;
                        this.SetValue(policy, referenceMgr, source);
                    }
                }

                //// To Un include excluded values
                List<ItemId> excludes = PolicyMigrator.GetUnincludes(policy.Version);
                foreach (ItemId i in excludes)
                {
                    // Only policy labels are uninclude targets. Other resource types in the list
                    // are skipped.
                    if (i.Resource == ResourceType.PolicyLabel)
                    {
                        PolicyControlValue value = referenceMgr.GetControlValue(i, PolicyControlValueType.IncludesValue, policy);
                        value.SetValue(false);
                        this.SetValue(policy, referenceMgr, value);
                    }
                }

                //// Finds the newly added policy container labels from the currently used policy configuration.
                //// Includes the policy container where available in the currently used xml.
                //// Ignore all other resources.
                List<string> currentPolicyItemsColl = this.LoadCurrentPolicyLabels(policySetId, policy.PolicyXml);
                List<string> missingItemColl = this.FindMissingPolicyLabel(policySetId, currentPolicyItemsColl);

                foreach (string missingItem in missingItemColl)
                {
                    ItemId includeId = new ItemId(missingItem, ResourceType.PolicyLabel);
                    // Missing labels are added with whatever includes value the reference manager
                    // supplies. The step does not force them to true.
                    PolicyControlValue containerValue = referenceMgr.GetControlValue(includeId, PolicyControlValueType.IncludesValue, policy);
                    this.SetValue(policy, referenceMgr, containerValue);
                }

                if (PolicyMigrator.IsSymantecUpgradeRequired(policy))
                {
                    LocksmithLog.ServiceLogger.Debug("Upgrading PLSymantecRACertificateSubjectName for Symantec Id Certificate");

                    string policyLabelName = "PLSymantecRACertificateSubjectName";
                    ItemId includeId = new ItemId(policyLabelName, ResourceType.PolicyLabel);
                    
                    //// set value as true
                    LocksmithLog.ServiceLogger.Debug("Including PLSymantecRACertificateSubjectName for Symantec Id Certificate");
                    PolicyControlValue containerValue = referenceMgr.GetControlValue(includeId, PolicyControlValueType.IncludesValue, policy);
                    // This label is forced to included before its label value is written, so the
                    // written value is part of the policy.
                    containerValue.SetValue(true);
                    this.SetValue(policy, referenceMgr, containerValue);                    

                    //// Add Label value for PLSymantecRACertificateSubjectName
                    LocksmithLog.ServiceLogger.Debug("Adding LabelValue for PLSymantecRACertificateSubjectName for Symantec Id Certificate");
                    PolicyMigrator policyMigrator = new PolicyMigrator();
                    XPathBuilder xPath = new XPathBuilder(policy.PolicyDoc.DefaultPrefix);
                    policyMigrator.ApplyElementValue(policy.PolicyDoc, xPath, policyLabelName, DataConstants.raCertificateSubjectName);
                }

                policyXML = policy.PolicyXml;
            }    
            catch (Exception)
            {
                policyXML = policyVO.PolicyXML;
            }

            return policyXML;
        }

        /// <summary>
        /// Finds the newly added missing policy from the for the used policy set.
        /// </summary>
        /// <param name="policySetId">The policy set id.</param>
        /// <param name="currentPolicyItemsColl">The collection of policy items.</param>
        /// <returns>The collection of policy items.</returns>
        private List<string> FindMissingPolicyLabel(string policySetId, List<string> currentPolicyItemsColl)
        {
            List<string> missingPolicyItems = new List<string>();
            string policyTypes = global::PolicyManager.PolicyMgr.GetPolicyTypesData(policySetId);
            EapXDocument xmlDocPolicyType = EapXml.LoadEapXDocument(policyTypes, new[] { global::PolicyManager.PolicyMgr.GetPolicySchema(policySetId), global::PolicyManager.PolicyMgr.GetCommonSchema() });
            if (xmlDocPolicyType != null)
            {
                var xPBuilder = new XPathBuilder(xmlDocPolicyType.DefaultNsPrefix);
                var xPath = xPBuilder.QualifiedXPath(true, new[] { "Policy", "PolicyLabelTypes", "PolicyLabelType", "Name" });

                var policyTypesColTemp = xmlDocPolicyType.XPathSelectElements(xPath, xmlDocPolicyType.NsMgr);
                foreach (var policyType in policyTypesColTemp)
                {
                    // The result holds every label type the template defines that the current
                    // policy lacks. If the template fails to load, the result is empty.
                    if (!currentPolicyItemsColl.Contains(policyType.Value))
                    {
                        missingPolicyItems.Add(policyType.Value);
                    }
                }
            }

            return missingPolicyItems;
        }

        /// <summary>
        /// Loads the currently used policy container labels from the policy xml.
        /// </summary>
        /// <param name="policySetId">The policy set id.</param>
        /// <param name="policyXml">The policy XML.</param>
        /// <returns>The list of policy items in the used policy xml.</returns>
        private List<string> LoadCurrentPolicyLabels(string policySetId, string policyXml)
        {
            List<string> currentPolicyItemsColl = new List<string>();
            EapXDocument policyXmlDocument = EapXml.LoadEapXDocument(policyXml, new[] { global::PolicyManager.PolicyMgr.GetPolicySchema(policySetId), global::PolicyManager.PolicyMgr.GetCommonSchema() });
            if (policyXmlDocument != null)
            {
                var xPBuilder = new XPathBuilder(policyXmlDocument.DefaultNsPrefix);
                var xPath = xPBuilder.QualifiedXPath(true, new[] { "Policy", "PolicyLabels", "PolicyLabel", "Name" });

                var policyLabels = policyXmlDocument.XPathSelectElements(xPath, policyXmlDocument.NsMgr);
                // If the policy fails to load, the result is empty. Every template label then
                // counts as missing.
                currentPolicyItemsColl.AddRange(from resNameDef in policyLabels select resNameDef.Value);
            }

            return currentPolicyItemsColl;
        }

        /// <summary>
        /// Updates the policy template id in the policy xml.
        /// </summary>
        /// <param name="policy">The policy document.</param>
        private void UpdatePolicySetId(PolicyVO policy)
        {
            EapXmlDocument doc = new EapXmlDocument();
            // Without a set id the schemas cannot be chosen, so this fails before anything is
            // loaded.
            if (string.IsNullOrEmpty(policy.PolicyMetaDataVO.PolicySetId))
            {
                throw LocksmithPolicyException.CreateAndProcessPolicyException("InvalidPolicySetId");
            }

            doc.LoadAndValidateStrings(policy.PolicyXML, new string[] { global::PolicyManager.PolicyMgr.GetPolicySchema(policy.PolicyMetaDataVO.PolicySetId), global::PolicyManager.PolicyMgr.GetCommonSchema() });
            if (doc.DocumentElement != null)
            {
                XPathNavigator rootNav = doc.DocumentElement.CreateNavigator();
                string ns = doc.NsMgr.LookupNamespace(doc.DefaultPrefix);
                // The PolicyType attribute is rewritten only when the default namespace resolves
                // and the attribute exists. Otherwise the XML is kept as validated, and it is
                // still written back in serialized form.
                if (!string.IsNullOrEmpty(ns) && rootNav.MoveToAttribute("PolicyType", ns))
                {
                    rootNav.SetValue(policy.PolicyMetaDataVO.PolicySetId);
                }
            }

            policy.PolicyXML = doc.OuterXml;
        }

        /// <summary>
        /// Saves the given policy.
        /// </summary>
        /// <param name="policyCreated">The policy created.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>The policy.</returns>
        private PolicyVO SavePolicy(PolicyVO policyCreated, string userName, string clientId)
        {
            // With unlock set, every save through this helper releases the policy lock. With
            // retrieve false, only the metadata returned by the data layer is copied back.
            bool unlock = true;
            bool retrieve = false;
            bool updateIfDuplicateExists = true;
            bool preserveState = true;
            bool skipValidation = true;

            policyCreated.PolicyMetaDataVO = BizLogicMgr.Instance.SavePolicy(policyCreated, userName, clientId, unlock, retrieve, updateIfDuplicateExists, preserveState, skipValidation);
            return policyCreated;
        }

        /// <summary>
        /// Gets the policy template using the given policy set id.
        /// </summary>
        /// <param name="policySetId">The policy set id.</param>
        /// <returns>The policy template.</returns> 
        private PolicyDocument GetDisplayData(string policySetId)
        {
            // A blank policy carrying only the set id yields that template's default document.
            PolicyVO policyVO = new PolicyVO { PolicyMetaDataVO = new PolicyMetaDataVO() };
            policyVO.PolicyMetaDataVO.PolicySetId = policySetId;
            PolicyDocument doc = new PolicyDocument(policyVO);

            return doc;
        }

        /// <summary>
        /// Gets the policy using the given policy id.
        /// </summary>
        /// <param name="policyId">The policy id.</param>
        /// <returns>The policy DB.</returns>
        private PolicyDB GetPolicyDB(Guid policyId)
        {
            DBSession policySession = new DBSession();
            // Only policies in the Active state are found. A policy marked for deletion reports
            // not found.
            var poli = policySession.Get(
                typeof(PolicyDB),
                "ID",
                policyId,
                "State",
                State.Active) as PolicyDB;

            if (poli == null)
            {
                throw new ExceptionNotFound(string.Format("Policy id {0} not found.", policyId));
            }

            return poli;
        }

        /// <summary>
        /// Validates the schema of the policy XML.
        /// </summary>
        /// <param name="policyConfigItems">The policy configuration XML document.</param>
        /// <param name="policySetId">The policy set id.</param>
        private void IsValidPolicyXML(XmlDocument policyConfigItems, string policySetId)
        {
            string policyXml = this.GetDisplayData(policySetId).GetXML();
            // The prefixes are rewritten to plain name parts so schema inference works on local
            // names. Both documents are rewritten the same way so they stay comparable.
            TextReader tr = new StringReader(
                policyXml.Replace("policy:", "policy-").
                    Replace("lscommon:", "lscommon-"));
            XmlReader xmlNodeReader = XmlReader.Create(tr);
            XmlSchemaSet schema = new XmlSchemaSet();
            XmlSchemaInference schemaInference = new XmlSchemaInference();
            // The schema is inferred from the template's default XML, not loaded from the
            // published schemas.
            schema = schemaInference.InferSchema(xmlNodeReader);
            
            TextReader tn = new StringReader(
                policyConfigItems.InnerXml.Replace("policy:", "policy-").
                    Replace("lscommon:", "lscommon-"));
            XDocument xDocument = XDocument.Load(tn);
            try
            {
                xDocument.Validate(schema, null);
            }
            catch (XmlSchemaValidationException)
            {
                throw new ArgumentException("Invalid Policy XML schema.");
            }
        }

        /// <summary>
        /// Validates the policy set id.
        /// </summary>
        /// <param name="licenseType">Type of the license.</param>
        /// <param name="templateName">Name of the template.</param>
        /// <param name="policySetId">The policy set id.</param>
        /// <returns> A flag indicating whether policy set id is valid or not.</returns>
        private bool ValidatePolicySetId(LicenseType licenseType, string templateName, out string policySetId)
        {
            TemplateManager templateManager = new TemplateManager();

            // templateName may come in as a template name. The matching set id is returned through
            // the out parameter only when validation succeeds.
            return templateManager.ValidatePolicyTemplate(templateName, licenseType, out policySetId);
        }

        /// <summary>
        /// Creates the policy without the display data.
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <param name="userName">The name of the user.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>The policy.</returns>
        private PolicyVO CreatePolicy(PolicyVO policy, string userName, string clientId)
        {
            LocksmithLog.ServiceLogger.Debug("CreatePolicyWithoutData");

            //// Validate inputs
            Guard.ArgumentNotNull(policy, "policy");
            Guard.ArgumentNotNull(policy.PolicyMetaDataVO, "policy.PolicyMetaDataVO");
            Guard.ArgumentNotNullOrEmpty(policy.PolicyMetaDataVO.Name, "policy.PolicyMetaDataVO.Name");
            Guard.ArgumentNotNullOrEmpty(policy.PolicyMetaDataVO.PolicySetId, "policy.PolicyMetaDataVO.PolicySetId");
            Guard.ArgumentNotNullOrEmpty(userName, "userName");
            Guard.ArgumentNotNullOrEmpty(clientId, "clientId");

            // The false flag passed here is the same one the import path uses through this method.
            return BizLogicMgr.Instance.CreatePolicy(policy.PolicyMetaDataVO.Name, policy.PolicyMetaDataVO.PolicySetId, false, userName, clientId);
        }

        /// <summary>
        /// Gets the policy template using the given policy set id.
        /// </summary>
        /// <param name="policySetId">The policy set id.</param>
        /// <returns>The policy template.</returns>
        private string GetPolicyTemplateFromSetId(string policySetId)
        {
            TemplateManager templateManager = new TemplateManager();

            return templateManager.GetPolicyTemplateFromSetId(policySetId);
        }

        /// <summary>
        /// Gets the version and policy set id from the policy xml.
        /// </summary>
        /// <param name="policyXml">The policy xml.</param>
        /// <param name="version">The policy version.</param>
        /// <param name="PolicySetId">The policy set id.</param>
        private void GetVersionAndPolicySetId(string policyXml, out string version, out string PolicySetId)
        {
            EapXmlDocument doc = new EapXmlDocument();
            doc.LoadAndValidateStrings(policyXml, new[] { global::PolicyManager.PolicyMgr.GetPolicySchema("PolicySetBlank"), global::PolicyManager.PolicyMgr.GetCommonSchema() });

            XPathBuilder builder = new XPathBuilder(doc.DefaultPrefix);
            string qualifiedXPath = builder.QualifiedXPath(true, new string[] { "Policy" });
            // Any structural failure throws a bare ArgumentException, which UpdatePolicy passes on
            // to its caller.
            XmlNode rootNode = doc.DocumentElement.SelectSingleNode(qualifiedXPath, doc.NsMgr);
            if (rootNode == null)
            {
                throw new ArgumentException();
            }

            XPathNavigator rootNodeNavigator = rootNode.CreateNavigator();
            bool attributeExists = rootNodeNavigator.MoveToAttribute("PolicyType", doc.NsMgr.LookupNamespace(builder.DefaultNsPrefix));

            if (!attributeExists)
            {
                throw new ArgumentException();
            }

            PolicySetId = rootNodeNavigator.Value;
            // The navigator returns to the root element before reading PolicyVersion.
            rootNodeNavigator.MoveToParent();
            attributeExists = rootNodeNavigator.MoveToAttribute("PolicyVersion", doc.NsMgr.LookupNamespace(builder.DefaultNsPrefix));
            if (!attributeExists)
            {
                throw new ArgumentException();
            }

            version = rootNodeNavigator.Value;
        }

        /// <summary>
        /// Gets whether the given encrypted policy is valid or not.
        /// </summary>
        /// <param name="policyData">The policy data.</param>
        /// <returns>A flag indicating whether the policy is valid or not.</returns>
        private bool IsValidEncryptedPolicy(string policyData)
        {
            bool isValidPolicy = false;
            try
            {
                EapXmlDocument xmlDocument = new EapXmlDocument();
                xmlDocument.LoadAndValidateStrings(policyData, new[] { global::PolicyManager.PolicyMgr.GetEncryptedPolicySchema() });

                // Any load or schema error counts as invalid and is only logged. It never escapes.
                isValidPolicy = true;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Invalid policy.  Error: {0}", ex.Message);
            }

            return isValidPolicy;
        }
        #endregion

        /// <summary>
        /// Retrieves whether the given policy is already locked or not.
        /// </summary>
        /// <param name="lockedBy">The locked by.</param>
        /// <param name="lockedId">The id of the lock.</param>
        /// <param name="lockedDate">The locked date.</param>
        /// <returns>A flag indicating whether the policy is already locked or not.</returns>
        private bool IsLocked(string lockedBy, string lockedId, DateTime lockedDate)
        {
            // A lock counts only when it has an owner name, a client id and a date that is not
            // within the last hour below DateTime.MaxValue, as in the one-argument overload.
            if (string.IsNullOrEmpty(lockedBy) || string.IsNullOrEmpty(lockedId) || lockedDate > DateTime.MaxValue.AddHours(-1))
            {
                return false;
            }

            // This uses the same two-hour window as the one-argument overload. Locked at 08:30,
            // the lock is reported until 10:30.
            DateTime dateParameterB = DateTime.Now.AddHours(-2);

            if (DateTime.Compare(lockedDate, dateParameterB) < 0)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Sets the value of the policy control value.
        /// </summary>
        /// <param name="policy">The target policy document.</param>
        /// <param name="policyReferenceMgr">The policy reference manager.</param>
        /// <param name="val">The policy value control.</param>
        public  void SetValue(Policy policy, PolicyReferenceManager policyReferenceMgr, PolicyControlValue val)
        {
            // Value types not listed here are ignored.
            switch (val.ControlValueType)
            {
                case PolicyControlValueType.BooleanValue:
                case PolicyControlValueType.IncludesValue:
                    this.SetInclude(policy, policyReferenceMgr, val);
                    break;
                case PolicyControlValueType.ItemValue:
                    this.SetItemValue(policy, policyReferenceMgr, val);
                    break;
                case PolicyControlValueType.DisplayControllingProperty:
                case PolicyControlValueType.ValueControllingProperty:
                case PolicyControlValueType.ValidationControllingProperty:
                    this.SetControllingProperty(policy, policyReferenceMgr, val);
                    break;
            }        
        }

        /// <summary>
        /// Sets the controlling property.
        /// </summary>
        /// <param name="policy">The target policy document.</param>
        /// <param name="policyReferenceMgr">The policy reference manager.</param>
        /// <param name="requestedChange">The requested change.</param>
        protected  void SetControllingProperty(Policy policy, PolicyReferenceManager policyReferenceMgr, PolicyControlValue requestedChange)
        {
            // Controlling properties of a label are stored directly. For any other resource, the
            // value is copied as a string to every display child that exists.
            if (requestedChange.ControlValueIdentity.Resource == ResourceType.PolicyLabel)
            {
                //// set the temp policyLabel control value for caching
                policy.SetPolicyValue(requestedChange);
            }
            else
            {
                List<ItemId> childIds = policyReferenceMgr.GetDisplayChildReferences(requestedChange.ControlValueIdentity);
                foreach (ItemId childId in childIds)
                {
                    PolicyControlValue child = policyReferenceMgr.GetControlValue(childId, requestedChange.ControlValueType, policy);
                    if (child != null)
                    {
                        child.SetValue(requestedChange.Value.ValueAsString());
                        policy.SetPolicyValue(child);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the item value.
        /// </summary>
        /// <param name="policy">The target policy document.</param>
        /// <param name="policyReferenceMgr">The policy reference manager.</param>
        /// <param name="requestedChange">The requested change.</param>
        private void SetItemValue(Policy policy, PolicyReferenceManager policyReferenceMgr, PolicyControlValue requestedChange)
        {
            bool oldValue = false, newValue = false;
            bool oldValueFound = false, newValueFound = false;

            // The old and new values are looked up among the same choices to learn whether each
            // one enables dependent items.
            LabelValue oldChoiceValue = policy.GetControlValue(requestedChange.ControlValueIdentity, PolicyControlValueType.ItemValue).Value;
            LabelValue newChoiceValue = requestedChange.Value;
            ReadOnlyCollection<ChoiceValue> choices = this.PossibleChoices(policy, policyReferenceMgr, requestedChange.ControlValueIdentity, PolicyControlValueType.ItemValue);
            foreach (ChoiceValue choice in choices)
            {
                if (choice.ChoiceLabelValue.LabelsMatch(oldChoiceValue))
                {
                    oldValue = choice.IsEnabledChoice;
                    oldValueFound = true;
                }

                if (choice.ChoiceLabelValue.LabelsMatch(newChoiceValue))
                {
                    newValue = choice.IsEnabledChoice;
                    newValueFound = true;
                }

                // The loop stops early once both values have been matched.
                if (newValueFound && oldValueFound)
                {
                    break;
                }
            }

            //// Saving policy value.
            policy.SetPolicyValue(requestedChange);

            // A cascade runs only when both values are known choices and their enabled state
            // differs. For example, going from an enabling choice to a disabling one turns the
            // children off.
            if (oldValue != newValue)
            {
                if (oldValueFound && newValueFound)
                {
                    //// If an appropriate choice has been found AND that choice represents a meaningful change
                    //// from the current settings
                    if (newValueFound)
                    {
                        //// Value is already found (above) and new value provides a meaning full change.
                        this.CascadeValidValues(policy, policyReferenceMgr, requestedChange.ControlValueIdentity, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Cascades the valid values.
        /// </summary>
        /// <param name="policy">The target policy document.</param>
        /// <param name="policyReferenceMgr">The policy reference manager.</param>
        /// <param name="validChangeId">The valid change id.</param>
        /// <param name="newValue">if set to <c>true</c> [new value].</param>
        private void CascadeValidValues(Policy policy, PolicyReferenceManager policyReferenceMgr, ItemId validChangeId, bool newValue)
        {
            //// If a newly enabled value is changed, then the current value, if not wrapped into
            //// an enablement class, should be deemed valid
            //// If a newly disabled value is selected, then all up stream nodes which enable it
            //// should take an appropriate value

            ////foreach child "control" value define in display data
            ////    if the control value matches new value
            ////      unset any references it has because it can't be invalid
            ////    else // not matching new value
            ////       set the references based on the new setting.
            ////Set the controlling choice value

            List<ItemId> children = policyReferenceMgr.GetDisplayChildReferences(validChangeId);

            foreach (ItemId id in children)    
            {
                PolicyControlValue subValue;

                ItemId parentId = policyReferenceMgr.GetParentId(id);
                subValue = policyReferenceMgr.GetControlValue(id, PolicyControlValueType.BooleanValue, policy);

                //// if the ids match, then the design is faulty
                bool idsMatch = parentId.IdentityMatches(validChangeId);
                // The value goes straight to the children when disabling, when the child's parent
                // is the item that changed, or when the parent has no policy identity.
                if ((true == idsMatch) || (false == newValue) || (false == policyReferenceMgr.HasPolicyIdentity(parentId)))
                {
                    //// either the values are consistent (effectively disabled) or no constraint is relevant to the policy
                    subValue.SetValue(newValue);
                }
                else
                {
                   bool foundMatch = false;
                   bool enabledChoice = false;
                   // Otherwise the child takes the enabled state of its own parent's current
                   // choice. If no choice matches, an error is logged and the child keeps its
                   // value, but it is still saved below.
                   LabelValue parentValue = policyReferenceMgr.GetControlValue(parentId, PolicyControlValueType.ItemValue, policy).Value;
                   ReadOnlyCollection<ChoiceValue> possibleChoices = policy.PossibleChoices(parentId, PolicyControlValueType.ItemValue);
                   foreach (ChoiceValue choice in possibleChoices)
                   {
                       if (choice.ChoiceLabelValue.LabelsMatch(parentValue))
                       {
                           enabledChoice = choice.IsEnabledChoice;
                           foundMatch = true;
                           break;
                       }
                   }

                   if (foundMatch)
                   {
                       subValue.SetValue(enabledChoice);
                   }
                   else
                   {
                       LocksmithLog.ServiceLogger.Error("Possible choice not found");
                   }
                }

                policy.SetPolicyValue(subValue);
            }
        }

        /// <summary>
        /// Possibles choices.
        /// </summary>
        /// <param name="policy">The target policy document.</param>
        /// <param name="policyReferenceMgr">The policy reference manager.</param>
        /// <param name="id">The id.</param>
        /// <param name="choiceType">Type of the choice.</param>
        /// <returns>The collection of choices.</returns>
        private ReadOnlyCollection<ChoiceValue> PossibleChoices(Policy policy, PolicyReferenceManager policyReferenceMgr, ItemId id, PolicyControlValueType choiceType)
        {
            ReadOnlyCollection<ChoiceValue> retVal;
            ItemId policyId = policyReferenceMgr.GetPolicyIdentity(id);
            retVal = policy.PossibleChoices(policyId, choiceType);

            return retVal;
        }

        /// <summary>
        /// Cascades the include values.
        /// </summary>
        /// <param name="includeChangeIdentity">The include change identity.</param>
        /// <param name="newValue">if set to <c>true</c> [new value].</param>
        /// <param name="policy">The target policy document.</param>
        /// <param name="policyReferenceMgr">The policy reference manager.</param>
        private void CascadeIncludeValues(ItemId includeChangeIdentity, bool newValue, Policy policy, PolicyReferenceManager policyReferenceMgr)
        {
            List<PolicyControlValue> values = new List<PolicyControlValue>();

            List<ItemId> children = policyReferenceMgr.GetDisplayChildReferences(includeChangeIdentity);
            foreach (ItemId id in children)
            {
                // Children without an includes value are skipped. The rest take the container's
                // value and are finalized at once.
                PolicyControlValue subValue = policyReferenceMgr.GetControlValue(id, PolicyControlValueType.IncludesValue, policy);
                if (subValue != null)
                {
                    subValue.SetValue(newValue);

                    policy.FinalizePolicyValue(subValue);
                }
            }
        }

        /// <summary>
        /// Sets the include.
        /// </summary>
        /// <param name="policy">The target policy document.</param>
        /// <param name="policyReferenceMgr">The policy reference manager.</param>
        /// <param name="requestedChange">The requested change.</param>
        private void SetInclude(Policy policy, PolicyReferenceManager policyReferenceMgr, PolicyControlValue requestedChange) 
        {
            if (requestedChange.ControlValueIdentity.Resource == ResourceType.PolicyLabel)
            {
                // SetPolicyValue returns every setting it changed, and each one is finalized.
                List<PolicyControlValue> changedSettings = policy.SetPolicyValue(requestedChange);

                foreach (PolicyControlValue changedValue in changedSettings)
                {
                    policy.FinalizePolicyValue(changedValue);
                }
            }
            else
            {
                //// If groups (containers) are being modified, make sure none of its children remain merely included
                //// any time the boss gets included, all its children get set to the same value
                this.CascadeIncludeValues(requestedChange.ControlValueIdentity, requestedChange.Value.ValueAsBool(), policy, policyReferenceMgr);
            }
        }

        /// <summary>
        /// Removes the XML comments.
        /// </summary>
        /// <param name="policyMetadataDocument">The policy metadata document.</param>
        /// <returns>
        /// The policy metadata document.
        /// </returns>
        private XmlDocument RemoveXmlComments(XmlDocument policyMetadataDocument)
        {
           XDocument policyMetadataXDocument = new XDocument();
            policyMetadataXDocument = policyMetadataDocument.ToXDocument();
            // Only XComment nodes are removed. Elements, attributes and text are kept.
            policyMetadataXDocument.DescendantNodes().OfType<XComment>().Remove();
            policyMetadataDocument = policyMetadataXDocument.ToXmlDocument();

            return policyMetadataDocument;
        }
    }
}

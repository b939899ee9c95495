/*
 * Contract for managing policies: listing, reading, creating, renaming, updating, deleting,
 * locking, exporting and importing. Most operations take userName and clientId.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml;
using BusinessObjects;
using DataObjects;


namespace LocksmithBusinessLogic.PolicyMgmt
{
    public interface IPolicyManager
    {
        IList<PolicyVO> GetPolicies();
        PolicyDetails GetPolicy(Guid policyId, String userName, String clientId);
        /// <summary>
        /// Creation also takes a LicenseType alongside the policy and caller identity.
        /// </summary>
        PolicyVO CreatePolicy(PolicyVO policyVO, String userName, String clientId, Common.LicenseType licenseType);
        void DeletePolicy(Guid policyId, String userName, String clientId);
        bool LockPolicy(Guid policyId, String userName, String clientId);
        bool UnlockPolicy(Guid policyId, String userName, String clientId);
        /// <summary>
        /// Reports lock state for a policy from its id alone, without user or client identity.
        /// </summary>
        LockInfo GetPolicyLockInfo(Guid policyId );
        XmlDocument GetPolicyMetadata(PolicyMetadataType policyMetadataType);
        void UpdatePolicy(Guid id, PolicyDetails policyDetails, String userName, String clientId);
        void RenamePolicy(Guid id, string policyName, String userName, String clientId);
        /// <summary>
        /// Export takes a passPhrase and returns the policy as an XmlDocument.
        /// </summary>
        XmlDocument ExportPolicy(Guid policyId, string passPhrase, String userName, String clientId);
        PolicyImportResult ImportPolicy(PolicyImport policyImport, String userName, String clientId);
    }
}

/*
 * Declares the WCF service contract for deleting tasks, reading and adding licenses, assigning and
 * deallocating licenses, and updating instant-on settings. Each operation lists the typed faults
 * it may return to clients through FaultContract attributes. Every operation declares
 * FaultContract(typeof(Exception)) as well as its specific faults.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BusinessObjects;
using LocksmithBusinessLogic.LicenseMgmt;
using LocksmithBusinessLogic.PolicyMgmt;
using LocksmithBusinessLogic.ReportMgmt;
using LocksmithBusinessLogic.SystemMgmt;
using LocksmithBusinessLogic.TaskMgmt;
using Microsoft.Practices.Unity;
using PolicyImport = LocksmithBusinessLogic.PolicyMgmt.PolicyImport;
using PolicyImportResult = LocksmithBusinessLogic.PolicyMgmt.PolicyImportResult;

namespace LocksmithBusinessLogic.LocksmithService
{
    /// <summary>
    /// ServiceContract and OperationContract expose only the marked methods to WCF clients, and
    /// undeclared fault types are not part of the contract.
    /// </summary>
    [ServiceContract]
    public interface ILocksmithService
    {
        #region Task Services

        // ********** TASKS ********** // 

        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(Exception))]
        void DeleteTasks(List<Guid> taskIds);
        #endregion


        #region GetLicenseDetails
        /// <summary>
        /// Read-only operation, so only permission-denied and general exception faults are
        /// declared.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(Exception))]
        LicenseDetails GetLicenseDetails();
        #endregion

        #region AddLicense
        /// <summary>
        /// Adds FaultInvalidArgument, since the caller supplies the license file data.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(Exception))]
        bool AddLicense( LicenseFileData licenseFileData );
        #endregion

        #region UpdateInstantOnSettings
        /// <summary>
        /// The only operation here declaring all four fault types. Unlike
        /// IInstantOnSettings.UpdateInstantOnSettings, it takes no user or client id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(Exception))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        void UpdateInstantOnSettings(Guid id, InstantOnSettings instantOnSettings);
        #endregion

        #region AssignLicenses
        /// <summary>
        /// Returns an AssignLicenseResultsVO for the whole list instead of throwing on the first
        /// device.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(Exception))]
        AssignLicenseResultsVO AssignLicenses(List<Guid> deviceIds);
        #endregion

        #region DeallocateLicensesFromUnsupportedDevices
        /// <summary>
        /// Declares FaultNotFound rather than FaultInvalidArgument, tied to the groupId it
        /// receives.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(Exception))]
        bool DeallocateLicensesFromUnsupportedDevices(Guid groupId);
        #endregion
    }
}

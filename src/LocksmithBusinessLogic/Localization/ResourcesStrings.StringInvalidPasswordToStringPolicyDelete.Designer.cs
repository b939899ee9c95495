namespace LocksmithBusinessLogic.Localization {
    using System;
    
    
    internal partial class ResourcesStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Password.
        /// </summary>
        internal static string stringInvalidPasswordTitle {
            get {
                return ResourceManager.GetString("stringInvalidPasswordTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid policy data..
        /// </summary>
        internal static string stringInvalidPolicy {
            get {
                return ResourceManager.GetString("stringInvalidPolicy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The policy is invalid or inconsistent with the MFP. 
        ///The policy cannot be saved..
        /// </summary>
        internal static string stringInvalidPolicySave {
            get {
                return ResourceManager.GetString("stringInvalidPolicySave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Policy.
        /// </summary>
        internal static string stringInvalidPolicyTitle {
            get {
                return ResourceManager.GetString("stringInvalidPolicyTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to import. Verify that the exported policy version on the device is the same as the version of the policy being imported..
        /// </summary>
        internal static string stringInvalidPolicyVersionForImport {
            get {
                return ResourceManager.GetString("stringInvalidPolicyVersionForImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a valid number in the range.
        /// </summary>
        internal static string stringInvalidRangeMsg {
            get {
                return ResourceManager.GetString("stringInvalidRangeMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid special character.
        /// </summary>
        internal static string stringInvalidRangeTitle {
            get {
                return ResourceManager.GetString("stringInvalidRangeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Role Name.
        /// </summary>
        internal static string stringInvalidRoleName {
            get {
                return ResourceManager.GetString("stringInvalidRoleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Schedule.
        /// </summary>
        internal static string stringInvalidSchedule {
            get {
                return ResourceManager.GetString("stringInvalidSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File must be a .txt file.
        /// </summary>
        internal static string stringInvalidTextFile {
            get {
                return ResourceManager.GetString("stringInvalidTextFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File must be a Policy file (.xml).
        /// </summary>
        internal static string stringInvalidXmlFile {
            get {
                return ResourceManager.GetString("stringInvalidXmlFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XML file format is invalid.
        /// </summary>
        internal static string stringInvalidXMLFileFormat {
            get {
                return ResourceManager.GetString("stringInvalidXMLFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fourth octet of an IPv4 address must be in the range of 0-255.
        /// </summary>
        internal static string stringIPOutOfRange {
            get {
                return ResourceManager.GetString("stringIPOutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IPv4 Address Required.
        /// </summary>
        internal static string stringIPv4Only {
            get {
                return ResourceManager.GetString("stringIPv4Only", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Authorized.
        /// </summary>
        internal static string stringIsAuthorizedColumn {
            get {
                return ResourceManager.GetString("stringIsAuthorizedColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Licensed.
        /// </summary>
        internal static string stringIsLicensedColumn {
            get {
                return ResourceManager.GetString("stringIsLicensedColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Supported.
        /// </summary>
        internal static string stringIsSupportedColumn {
            get {
                return ResourceManager.GetString("stringIsSupportedColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job Status.
        /// </summary>
        internal static string stringjobStatus {
            get {
                return ResourceManager.GetString("stringjobStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow "Job Status - Manage All Jobs" access to users.
        /// </summary>
        internal static string stringjobStatus_ManageAllJobs {
            get {
                return ResourceManager.GetString("stringjobStatus_ManageAllJobs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow "Job Status - Promote Job" access to users.
        /// </summary>
        internal static string stringjobStatus_PromoteJob {
            get {
                return ResourceManager.GetString("stringjobStatus_PromoteJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow "Job Status - View All Jobs" access to users.
        /// </summary>
        internal static string stringjobStatus_ViewAllJobs {
            get {
                return ResourceManager.GetString("stringjobStatus_ViewAllJobs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow access to stored fax jobs.
        /// </summary>
        internal static string stringjobStorage_AccessStoredFaxJob {
            get {
                return ResourceManager.GetString("stringjobStorage_AccessStoredFaxJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow users to delete private Job Storage jobs.
        /// </summary>
        internal static string stringjobStorage_DeleteAnyPrivateJob {
            get {
                return ResourceManager.GetString("stringjobStorage_DeleteAnyPrivateJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow &quot;Job Storage - View All Jobs&quot; access to users.
        /// </summary>
        internal static string stringjobStorage_ViewAllJobs {
            get {
                return ResourceManager.GetString("stringjobStorage_ViewAllJobs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow jobs of the type &quot;Stored Print&quot;.
        /// </summary>
        internal static string stringjobStoragePrint {
            get {
                return ResourceManager.GetString("stringjobStoragePrint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow jobs of the type &quot;Stored Save&quot;.
        /// </summary>
        internal static string stringjobStorageSave {
            get {
                return ResourceManager.GetString("stringjobStorageSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Language.
        /// </summary>
        internal static string stringLanguage {
            get {
                return ResourceManager.GetString("stringLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last connected to License Server.
        /// </summary>
        internal static string stringLastConnectedToLicenseServer {
            get {
                return ResourceManager.GetString("stringLastConnectedToLicenseServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Modified On.
        /// </summary>
        internal static string stringLastModifiedOn {
            get {
                return ResourceManager.GetString("stringLastModifiedOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last policy used.
        /// </summary>
        internal static string stringLastPolicyUsed {
            get {
                return ResourceManager.GetString("stringLastPolicyUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LDAP.
        /// </summary>
        internal static string stringLdap {
            get {
                return ResourceManager.GetString("stringLdap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License.
        /// </summary>
        internal static string stringLicense {
            get {
                return ResourceManager.GetString("stringLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Connection Status.
        /// </summary>
        internal static string stringLicenseConnectionStatus {
            get {
                return ResourceManager.GetString("stringLicenseConnectionStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License could not be removed.
        /// </summary>
        internal static string stringLicenseCouldNotbeRemoved {
            get {
                return ResourceManager.GetString("stringLicenseCouldNotbeRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensed.
        /// </summary>
        internal static string stringLicensed {
            get {
                return ResourceManager.GetString("stringLicensed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensed Devices.
        /// </summary>
        internal static string stringLicensedDevices {
            get {
                return ResourceManager.GetString("stringLicensedDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensed with an error.
        /// </summary>
        internal static string stringLicensedWithError {
            get {
                return ResourceManager.GetString("stringLicensedWithError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Error.
        /// </summary>
        internal static string stringLicenseError {
            get {
                return ResourceManager.GetString("stringLicenseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Details.
        /// </summary>
        internal static string stringLicenseErrorDetails {
            get {
                return ResourceManager.GetString("stringLicenseErrorDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have selected to install a temporary license in compliance with the time limits of the product terms. Note that this premises locksmith software contains license management and enforcement functionality. .
        /// </summary>
        internal static string stringLicenseFooter {
            get {
                return ResourceManager.GetString("stringLicenseFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Remaining.
        /// </summary>
        internal static string stringLicenseRemaining {
            get {
                return ResourceManager.GetString("stringLicenseRemaining", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License removed successfully.
        /// </summary>
        internal static string stringLicenseRemovedSuccessfully {
            get {
                return ResourceManager.GetString("stringLicenseRemovedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Required for Assessment.
        /// </summary>
        internal static string stringLicenseRequiredforAssessment {
            get {
                return ResourceManager.GetString("stringLicenseRequiredforAssessment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licenses.
        /// </summary>
        internal static string stringLicenses {
            get {
                return ResourceManager.GetString("stringLicenses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License(s) Added.
        /// </summary>
        internal static string stringLicensesAdded {
            get {
                return ResourceManager.GetString("stringLicensesAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licenses Assigned.
        /// </summary>
        internal static string stringLicensesAssigned {
            get {
                return ResourceManager.GetString("stringLicensesAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {Could not open file.
        /// </summary>
        internal static string stringLicenseServerFileFailure {
            get {
                return ResourceManager.GetString("stringLicenseServerFileFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Server Port Error.
        /// </summary>
        internal static string stringLicenseServerPortError {
            get {
                return ResourceManager.GetString("stringLicenseServerPortError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server Status.
        /// </summary>
        internal static string stringLicenseServerStatus {
            get {
                return ResourceManager.GetString("stringLicenseServerStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Successfully synced with the License Server.
        /// </summary>
        internal static string stringLicenseServerSyncSuccess {
            get {
                return ResourceManager.GetString("stringLicenseServerSyncSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to connect to License Server to synchronize License data..
        /// </summary>
        internal static string stringLicenseServerTestFailure {
            get {
                return ResourceManager.GetString("stringLicenseServerTestFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Server Error.
        /// </summary>
        internal static string stringLicenseServerTestFailureTitle {
            get {
                return ResourceManager.GetString("stringLicenseServerTestFailureTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection success..
        /// </summary>
        internal static string stringLicenseServerTestSuccess {
            get {
                return ResourceManager.GetString("stringLicenseServerTestSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Success.
        /// </summary>
        internal static string stringLicenseServerTestSuccessTitle {
            get {
                return ResourceManager.GetString("stringLicenseServerTestSuccessTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perpetual Licenses.
        /// </summary>
        internal static string stringLicensesPerpetual {
            get {
                return ResourceManager.GetString("stringLicensesPerpetual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Server Error.
        /// </summary>
        internal static string stringLicensesServerError {
            get {
                return ResourceManager.GetString("stringLicensesServerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are attempting to run a job on {0} devices. However, there are only {1} licenses available. Either remove {2} devices from the list of {0} to run the job on, or obtain additional licenses. (Under Menu/License Tab).
        /// </summary>
        internal static string stringLicensesServerNotEnoughError {
            get {
                return ResourceManager.GetString("stringLicensesServerNotEnoughError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licenses Status.
        /// </summary>
        internal static string stringLicensesStatus {
            get {
                return ResourceManager.GetString("stringLicensesStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Summary.
        /// </summary>
        internal static string stringLicenseSummary {
            get {
                return ResourceManager.GetString("stringLicenseSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading.
        /// </summary>
        internal static string stringLoading {
            get {
                return ResourceManager.GetString("stringLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locked By.
        /// </summary>
        internal static string stringLockedBy {
            get {
                return ResourceManager.GetString("stringLockedBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///    The Premises Locksmith Service is not running on the system. Please start the service and retry..
        /// </summary>
        internal static string stringLocksmithServerDown {
            get {
                return ResourceManager.GetString("stringLocksmithServerDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login Authorization Failed.
        /// </summary>
        internal static string stringLoginAuthorizationFailedMsg {
            get {
                return ResourceManager.GetString("stringLoginAuthorizationFailedMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authentication Authorization Failed.
        /// </summary>
        internal static string stringLoginAuthorizationFailedTitle {
            get {
                return ResourceManager.GetString("stringLoginAuthorizationFailedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid hostname.
        /// </summary>
        internal static string stringLoginBadHostname {
            get {
                return ResourceManager.GetString("stringLoginBadHostname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password cannot be empty.
        /// </summary>
        internal static string stringLoginBadPassword {
            get {
                return ResourceManager.GetString("stringLoginBadPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Username cannot be empty.
        /// </summary>
        internal static string stringLoginBadUsername {
            get {
                return ResourceManager.GetString("stringLoginBadUsername", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to connect to the server.
        /// </summary>
        internal static string stringLoginConnectFailedMsg {
            get {
                return ResourceManager.GetString("stringLoginConnectFailedMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Failure.
        /// </summary>
        internal static string stringLoginConnectFailedTitle {
            get {
                return ResourceManager.GetString("stringLoginConnectFailedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log out.
        /// </summary>
        internal static string stringLogout {
            get {
                return ResourceManager.GetString("stringLogout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have been successfully logged out..
        /// </summary>
        internal static string stringLogoutSuccess {
            get {
                return ResourceManager.GetString("stringLogoutSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A low number is preferred.
        /// </summary>
        internal static string stringLowNumberIsPreferred {
            get {
                return ResourceManager.GetString("stringLowNumberIsPreferred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low overall risk of being compromised.
        /// </summary>
        internal static string stringLowOverAllRisk {
            get {
                return ResourceManager.GetString("stringLowOverAllRisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low Risk.
        /// </summary>
        internal static string stringLowRisk {
            get {
                return ResourceManager.GetString("stringLowRisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low Risk Failure.
        /// </summary>
        internal static string stringLowRiskFailure {
            get {
                return ResourceManager.GetString("stringLowRiskFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MAC Address.
        /// </summary>
        internal static string stringMACAddress {
            get {
                return ResourceManager.GetString("stringMACAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Groups - Add Devices by IP Range.
        /// </summary>
        internal static string stringManageAutoGroupAdd {
            get {
                return ResourceManager.GetString("stringManageAutoGroupAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add group.
        /// </summary>
        internal static string StringManageGroupAdd {
            get {
                return ResourceManager.GetString("StringManageGroupAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        internal static string stringManageGroupClose {
            get {
                return ResourceManager.GetString("stringManageGroupClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete group.
        /// </summary>
        internal static string StringManageGroupDelete {
            get {
                return ResourceManager.GetString("StringManageGroupDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move group.
        /// </summary>
        internal static string StringManageGroupMove {
            get {
                return ResourceManager.GetString("StringManageGroupMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename group.
        /// </summary>
        internal static string StringManageGroupRename {
            get {
                return ResourceManager.GetString("StringManageGroupRename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Groups.
        /// </summary>
        internal static string stringManageGroups {
            get {
                return ResourceManager.GetString("stringManageGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Group.
        /// </summary>
        internal static string StringManageGroupSelected {
            get {
                return ResourceManager.GetString("StringManageGroupSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group names can only contain letters, numbers, spaces, and underscores.
        /// </summary>
        internal static string stringMangeGroupHelpText {
            get {
                return ResourceManager.GetString("stringMangeGroupHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual discovery.
        /// </summary>
        internal static string stringManualDiscovery {
            get {
                return ResourceManager.GetString("stringManualDiscovery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        internal static string stringMastheadUser {
            get {
                return ResourceManager.GetString("stringMastheadUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are currently logged into multiple browser sessions. Policy view or editing can only be performed in one browser session at a time. Close any other instance of this application to enable policy management in this session..
        /// </summary>
        internal static string stringMaxPolicySessionsWarning {
            get {
                return ResourceManager.GetString("stringMaxPolicySessionsWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy Sessions Full.
        /// </summary>
        internal static string stringMaxPolicySessionWarningTitle {
            get {
                return ResourceManager.GetString("stringMaxPolicySessionWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are currently logged into too many search sessions. To continue searching for devices, close any other instance of this application..
        /// </summary>
        internal static string stringMaxSearchesWarning {
            get {
                return ResourceManager.GetString("stringMaxSearchesWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searches Full.
        /// </summary>
        internal static string stringMaxSearchesWarningTitle {
            get {
                return ResourceManager.GetString("stringMaxSearchesWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium Risk.
        /// </summary>
        internal static string stringMediumRisk {
            get {
                return ResourceManager.GetString("stringMediumRisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium Risk Failure.
        /// </summary>
        internal static string stringMediumRiskFailure {
            get {
                return ResourceManager.GetString("stringMediumRiskFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Menu.
        /// </summary>
        internal static string stringMenu {
            get {
                return ResourceManager.GetString("stringMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Migrate Policy to see Preview..
        /// </summary>
        internal static string stringMigratePolicyToSeePreview {
            get {
                return ResourceManager.GetString("stringMigratePolicyToSeePreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must be a minimum of %1 characters..
        /// </summary>
        internal static string stringMinPasswordLengthError {
            get {
                return ResourceManager.GetString("stringMinPasswordLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mins.
        /// </summary>
        internal static string stringMins {
            get {
                return ResourceManager.GetString("stringMins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Display Text.
        /// </summary>
        internal static string stringModelDisplayText {
            get {
                return ResourceManager.GetString("stringModelDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model Name.
        /// </summary>
        internal static string stringModelName {
            get {
                return ResourceManager.GetString("stringModelName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow users to modify their private encrypted address books.
        /// </summary>
        internal static string stringmodifyPrivateAddressBooks {
            get {
                return ResourceManager.GetString("stringmodifyPrivateAddressBooks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow users to modify the public encrypted address book.
        /// </summary>
        internal static string stringmodifyPublicAddressBook {
            get {
                return ResourceManager.GetString("stringmodifyPublicAddressBook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected group is already in the location.
        /// </summary>
        internal static string stringMoveGroupAlertMesg {
            get {
                return ResourceManager.GetString("stringMoveGroupAlertMesg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation error.
        /// </summary>
        internal static string stringMsgPolicyCreationFailure {
            get {
                return ResourceManager.GetString("stringMsgPolicyCreationFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to remove the license? Removing the license removes any advertised functionality of this premises locksmith software for the device, so no further Assessments or Remediations will be possible..
        /// </summary>
        internal static string stringMsgRemoveLicenseConfirmMessage {
            get {
                return ResourceManager.GetString("stringMsgRemoveLicenseConfirmMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove License.
        /// </summary>
        internal static string stringMsgRemoveLicenseConfirmTitle {
            get {
                return ResourceManager.GetString("stringMsgRemoveLicenseConfirmTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can&apos;t create multiple email addresses..
        /// </summary>
        internal static string stringMultipleEmailMsg {
            get {
                return ResourceManager.GetString("stringMultipleEmailMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple groups selected.
        /// </summary>
        internal static string stringMultipleGroups {
            get {
                return ResourceManager.GetString("stringMultipleGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mutual Authentication.
        /// </summary>
        internal static string stringMutualAuthentication {
            get {
                return ResourceManager.GetString("stringMutualAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No network connection.
        /// </summary>
        internal static string stringNetworkConnectionError {
            get {
                return ResourceManager.GetString("stringNetworkConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware.
        /// </summary>
        internal static string stringNetworkFirmware {
            get {
                return ResourceManager.GetString("stringNetworkFirmware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Namespace.
        /// </summary>
        internal static string stringNetworkFwNs {
            get {
                return ResourceManager.GetString("stringNetworkFwNs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Version.
        /// </summary>
        internal static string stringNetworkFWVersionColumn {
            get {
                return ResourceManager.GetString("stringNetworkFWVersionColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model.
        /// </summary>
        internal static string stringNetworkModelColumn {
            get {
                return ResourceManager.GetString("stringNetworkModelColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Namespace.
        /// </summary>
        internal static string stringNetworkNs {
            get {
                return ResourceManager.GetString("stringNetworkNs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User/Group.
        /// </summary>
        internal static string stringNetworkUserOrGroup {
            get {
                return ResourceManager.GetString("stringNetworkUserOrGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        internal static string stringNew {
            get {
                return ResourceManager.GetString("stringNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Group.
        /// </summary>
        internal static string stringNewGroup {
            get {
                return ResourceManager.GetString("stringNewGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Policy.
        /// </summary>
        internal static string stringNewPolicy {
            get {
                return ResourceManager.GetString("stringNewPolicy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Task.
        /// </summary>
        internal static string stringNewTask {
            get {
                return ResourceManager.GetString("stringNewTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New task creation failed with error {0}.
        /// </summary>
        internal static string stringNewTaskCreationFailure {
            get {
                return ResourceManager.GetString("stringNewTaskCreationFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Newly Applied Settings.
        /// </summary>
        internal static string stringNewValueReport {
            get {
                return ResourceManager.GetString("stringNewValueReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        internal static string stringNo {
            get {
                return ResourceManager.GetString("stringNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No address list.
        /// </summary>
        internal static string stringNoAddressList {
            get {
                return ResourceManager.GetString("stringNoAddressList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Assessed.
        /// </summary>
        internal static string stringNoAssessment {
            get {
                return ResourceManager.GetString("stringNoAssessment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Authentication.
        /// </summary>
        internal static string stringNoAuthentication {
            get {
                return ResourceManager.GetString("stringNoAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Changes Needed.
        /// </summary>
        internal static string stringNoChanges {
            get {
                return ResourceManager.GetString("stringNoChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Connection.
        /// </summary>
        internal static string stringNoConnection {
            get {
                return ResourceManager.GetString("stringNoConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No custom rules available.
        /// </summary>
        internal static string stringNoCUstomRulesAvailable {
            get {
                return ResourceManager.GetString("stringNoCUstomRulesAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Remediations Available.
        /// </summary>
        internal static string stringNoDataAvailable {
            get {
                return ResourceManager.GetString("stringNoDataAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices.
        /// </summary>
        internal static string stringNoDevices {
            get {
                return ResourceManager.GetString("stringNoDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No devices available.
        /// </summary>
        internal static string stringNoDevicesAvailable {
            get {
                return ResourceManager.GetString("stringNoDevicesAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before an assessment is run, a device must be selected and a policy must be available..
        /// </summary>
        internal static string stringNoDevicesForAssessmentError {
            get {
                return ResourceManager.GetString("stringNoDevicesForAssessmentError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No devices found.
        /// </summary>
        internal static string stringNoDevicesFoundForGroup {
            get {
                return ResourceManager.GetString("stringNoDevicesFoundForGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No file chosen.
        /// </summary>
        internal static string stringNoFileChosen {
            get {
                return ResourceManager.GetString("stringNoFileChosen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no Report Filters matching you search.
        /// </summary>
        internal static string stringNoFilterMatches {
            get {
                return ResourceManager.GetString("stringNoFilterMatches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Report Filters set up.
        /// </summary>
        internal static string stringNoFiltersAvailable {
            get {
                return ResourceManager.GetString("stringNoFiltersAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Report Filters set.
        /// </summary>
        internal static string stringNoFiltersSet {
            get {
                return ResourceManager.GetString("stringNoFiltersSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid group name.
        /// </summary>
        internal static string stringNoGroupName {
            get {
                return ResourceManager.GetString("stringNoGroupName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid group selection.
        /// </summary>
        internal static string stringNoGroupSelect {
            get {
                return ResourceManager.GetString("stringNoGroupSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no IPSec templates available for this devce..
        /// </summary>
        internal static string stringNoIpSecTemplatesAvailable {
            get {
                return ResourceManager.GetString("stringNoIpSecTemplatesAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Licenses Added.
        /// </summary>
        internal static string stringNoLicensesAdded {
            get {
                return ResourceManager.GetString("stringNoLicensesAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before an assessment is run, licenses for devices must be available..
        /// </summary>
        internal static string stringNoLicensesForAssessmentError {
            get {
                return ResourceManager.GetString("stringNoLicensesForAssessmentError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string stringNone {
            get {
                return ResourceManager.GetString("stringNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string stringNoneValue {
            get {
                return ResourceManager.GetString("stringNoneValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to # of Recommendations.
        /// </summary>
        internal static string stringNoOfReco {
            get {
                return ResourceManager.GetString("stringNoOfReco", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No policies.
        /// </summary>
        internal static string stringNoPoliciesAvailable {
            get {
                return ResourceManager.GetString("stringNoPoliciesAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No policies created.
        /// </summary>
        internal static string stringNoPoliciesCreated {
            get {
                return ResourceManager.GetString("stringNoPoliciesCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before an assessment is run, a policy must be available..
        /// </summary>
        internal static string stringNoPoliciesError {
            get {
                return ResourceManager.GetString("stringNoPoliciesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        internal static string stringNoPolicyExport {
            get {
                return ResourceManager.GetString("stringNoPolicyExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error! No policy items selected..
        /// </summary>
        internal static string stringNoPolicyItemsSelected {
            get {
                return ResourceManager.GetString("stringNoPolicyItemsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Recommendations.
        /// </summary>
        internal static string stringNoRecommendations {
            get {
                return ResourceManager.GetString("stringNoRecommendations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no results per applied filter..
        /// </summary>
        internal static string stringNoResultsfortheAppliedFilter {
            get {
                return ResourceManager.GetString("stringNoResultsfortheAppliedFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No rows to show.
        /// </summary>
        internal static string stringNoRowsToShow {
            get {
                return ResourceManager.GetString("stringNoRowsToShow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No scheduled time set.
        /// </summary>
        internal static string stringNoSchedulesAvailable {
            get {
                return ResourceManager.GetString("stringNoSchedulesAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Tasks.
        /// </summary>
        internal static string stringNoTasksAvailable {
            get {
                return ResourceManager.GetString("stringNoTasksAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are currently no tasks in the database. Please use the Create New Task option under Menu, then Tasks: New.
        /// </summary>
        internal static string stringNoTasksToDisplay {
            get {
                return ResourceManager.GetString("stringNoTasksToDisplay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Assessed.
        /// </summary>
        internal static string stringNotAssessed {
            get {
                return ResourceManager.GetString("stringNotAssessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Assessed.
        /// </summary>
        internal static string stringNotAssessedStatus {
            get {
                return ResourceManager.GetString("stringNotAssessedStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assess Status shows if a device has been assessed yet..
        /// </summary>
        internal static string stringNotAssessedStatusByDevices {
            get {
                return ResourceManager.GetString("stringNotAssessedStatusByDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices in this Authenticated section have been assessed and are secure.
        /// </summary>
        internal static string stringNotAssessedStatusReportInfoLine1 {
            get {
                return ResourceManager.GetString("stringNotAssessedStatusReportInfoLine1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices with a status of Not Assessed cannot be assessed and will be marked Not Authorized..
        /// </summary>
        internal static string stringNotAssessedStatusReportInfoLine2 {
            get {
                return ResourceManager.GetString("stringNotAssessedStatusReportInfoLine2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Authorized.
        /// </summary>
        internal static string stringNotAuthorized {
            get {
                return ResourceManager.GetString("stringNotAuthorized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Auto Discovered.
        /// </summary>
        internal static string stringNotAutoDiscovered {
            get {
                return ResourceManager.GetString("stringNotAutoDiscovered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot determine.
        /// </summary>
        internal static string stringNotConfigured {
            get {
                return ResourceManager.GetString("stringNotConfigured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP addresses within these ranges were not scanned.
        /// </summary>
        internal static string stringNotIncludedSearchLabel {
            get {
                return ResourceManager.GetString("stringNotIncludedSearchLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Not Included IP Range.
        /// </summary>
        internal static string stringNotIncludedSearchType {
            get {
                return ResourceManager.GetString("stringNotIncludedSearchType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Run.
        /// </summary>
        internal static string stringNotRun {
            get {
                return ResourceManager.GetString("stringNotRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Verified.
        /// </summary>
        internal static string stringNotVerified {
            get {
                return ResourceManager.GetString("stringNotVerified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No valid policy available. Cannot set schedule..
        /// </summary>
        internal static string stringNoValidPolicies {
            get {
                return ResourceManager.GetString("stringNoValidPolicies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before a remediation is run, a valid policy must be available..
        /// </summary>
        internal static string stringNoValidPoliciesError {
            get {
                return ResourceManager.GetString("stringNoValidPoliciesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No valid policy is available..
        /// </summary>
        internal static string stringNoValidPolicy {
            get {
                return ResourceManager.GetString("stringNoValidPolicy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Value.
        /// </summary>
        internal static string stringNoValue {
            get {
                return ResourceManager.GetString("stringNoValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A high number is preferred.
        /// </summary>
        internal static string stringNumberIsPreferred {
            get {
                return ResourceManager.GetString("stringNumberIsPreferred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to # of Recommendations.
        /// </summary>
        internal static string stringNumRecommendations {
            get {
                return ResourceManager.GetString("stringNumRecommendations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to of.
        /// </summary>
        internal static string stringOf {
            get {
                return ResourceManager.GetString("stringOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string stringOk {
            get {
                return ResourceManager.GetString("stringOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Originally Applied Settings.
        /// </summary>
        internal static string stringOldValueReport {
            get {
                return ResourceManager.GetString("stringOldValueReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On.
        /// </summary>
        internal static string stringOnConnector {
            get {
                return ResourceManager.GetString("stringOnConnector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open from device memory.
        /// </summary>
        internal static string stringopenFromDeviceMemory {
            get {
                return ResourceManager.GetString("stringopenFromDeviceMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read Only (Some device policy service options are not available).
        /// </summary>
        internal static string stringOpenReadOnly {
            get {
                return ResourceManager.GetString("stringOpenReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to or.
        /// </summary>
        internal static string stringOr {
            get {
                return ResourceManager.GetString("stringOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to out of.
        /// </summary>
        internal static string stringOutOf {
            get {
                return ResourceManager.GetString("stringOutOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overall Risk.
        /// </summary>
        internal static string stringOverallRisk {
            get {
                return ResourceManager.GetString("stringOverallRisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overall Score.
        /// </summary>
        internal static string stringOverallScore {
            get {
                return ResourceManager.GetString("stringOverallScore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page.
        /// </summary>
        internal static string stringPage {
            get {
                return ResourceManager.GetString("stringPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pass.
        /// </summary>
        internal static string stringPass {
            get {
                return ResourceManager.GetString("stringPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passed.
        /// </summary>
        internal static string stringPassed {
            get {
                return ResourceManager.GetString("stringPassed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must be a minimum of 8 characters..
        /// </summary>
        internal static string stringPassphraseMinLength {
            get {
                return ResourceManager.GetString("stringPassphraseMinLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password cannot be empty..
        /// </summary>
        internal static string stringPasswordBlankError {
            get {
                return ResourceManager.GetString("stringPasswordBlankError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device password cannot be determined..
        /// </summary>
        internal static string stringPasswordCannotDetermine {
            get {
                return ResourceManager.GetString("stringPasswordCannotDetermine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Potential Admin Password Change.
        /// </summary>
        internal static string stringPasswordChangedReport {
            get {
                return ResourceManager.GetString("stringPasswordChangedReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password is hashed. Hash value unavailable..
        /// </summary>
        internal static string stringPasswordHashEmpty {
            get {
                return ResourceManager.GetString("stringPasswordHashEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hiding Password Values.
        /// </summary>
        internal static string stringPasswordHidingStars {
            get {
                return ResourceManager.GetString("stringPasswordHidingStars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  characters long..
        /// </summary>
        internal static string stringPasswordLengthErrorCharactersPart4 {
            get {
                return ResourceManager.GetString("stringPasswordLengthErrorCharactersPart4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  digits..
        /// </summary>
        internal static string stringPasswordLengthErrorDigitsPart4 {
            get {
                return ResourceManager.GetString("stringPasswordLengthErrorDigitsPart4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must be between .
        /// </summary>
        internal static string stringPasswordLengthErrorPart1 {
            get {
                return ResourceManager.GetString("stringPasswordLengthErrorPart1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  to .
        /// </summary>
        internal static string stringPasswordLengthErrorPart2 {
            get {
                return ResourceManager.GetString("stringPasswordLengthErrorPart2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min/Max Password Length: .
        /// </summary>
        internal static string stringPasswordLengthErrorPart3 {
            get {
                return ResourceManager.GetString("stringPasswordLengthErrorPart3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passwords do not match..
        /// </summary>
        internal static string stringPasswordMismatchError {
            get {
                return ResourceManager.GetString("stringPasswordMismatchError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Set.
        /// </summary>
        internal static string stringPasswordNotSet {
            get {
                return ResourceManager.GetString("stringPasswordNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password set..
        /// </summary>
        internal static string stringPasswordPresenceOnly {
            get {
                return ResourceManager.GetString("stringPasswordPresenceOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Potential Admin Password Values.
        /// </summary>
        internal static string stringPasswordValueReport {
            get {
                return ResourceManager.GetString("stringPasswordValueReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply Credentials.
        /// </summary>
        internal static string stringPaste {
            get {
                return ResourceManager.GetString("stringPaste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste Credentials.
        /// </summary>
        internal static string stringPasteCredentials {
            get {
                return ResourceManager.GetString("stringPasteCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply Credentials.
        /// </summary>
        internal static string stringPasteCredentialsTitle {
            get {
                return ResourceManager.GetString("stringPasteCredentialsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to apply the credentials from the copied devices to this/these device(s)?.
        /// </summary>
        internal static string stringPasteToDevicesCredentialsMessage {
            get {
                return ResourceManager.GetString("stringPasteToDevicesCredentialsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply Credentials.
        /// </summary>
        internal static string stringPasteToGroupCredentialsMessage {
            get {
                return ResourceManager.GetString("stringPasteToGroupCredentialsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot schedule a task for a past date and time..
        /// </summary>
        internal static string stringPastScheduledDate {
            get {
                return ResourceManager.GetString("stringPastScheduledDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot schedule a task for a past date and times..
        /// </summary>
        internal static string stringPastScheduledTime {
            get {
                return ResourceManager.GetString("stringPastScheduledTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must be in the range of 1-65535..
        /// </summary>
        internal static string stringPJLPasswordRange {
            get {
                return ResourceManager.GetString("stringPJLPasswordRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy.
        /// </summary>
        internal static string stringPolicy {
            get {
                return ResourceManager.GetString("stringPolicy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload limit (.
        /// </summary>
        internal static string stringPolicyBinaryFileUploadLimitExceeded {
            get {
                return ResourceManager.GetString("stringPolicyBinaryFileUploadLimitExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy choices have changed.
        /// </summary>
        internal static string stringPolicyChoicesChanged {
            get {
                return ResourceManager.GetString("stringPolicyChoicesChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy Validation Error.
        /// </summary>
        internal static string stringPolicyCreateErrorTitle {
            get {
                return ResourceManager.GetString("stringPolicyCreateErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read Only Policy. Policy may not be deleted..
        /// </summary>
        internal static string stringPolicyDeleteReadOnlyMsg {
            get {
                return ResourceManager.GetString("stringPolicyDeleteReadOnlyMsg", resourceCulture);
            }
        }
    }
}

namespace LocksmithBusinessLogic.Localization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class ResourcesStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourcesStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LocksmithBusinessLogic.Localization.ResourcesStrings", typeof(ResourcesStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AclDuplicateServerAddressReasonDisplayText {
            get {
                return ResourceManager.GetString("AclDuplicateServerAddressReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string addDEVICESTOGROUP_FAILURE {
            get {
                return ResourceManager.GetString("addDEVICESTOGROUP_FAILURE", resourceCulture);
            }
        }
        
        internal static string addDEVICESTOGROUP_SUCCESS {
            get {
                return ResourceManager.GetString("addDEVICESTOGROUP_SUCCESS", resourceCulture);
            }
        }
        
        internal static string addressTemplateCreatedDisplayText {
            get {
                return ResourceManager.GetString("addressTemplateCreatedDisplayText", resourceCulture);
            }
        }
        
        internal static string addressTemplateDeletedSuccessfullyDisplayText {
            get {
                return ResourceManager.GetString("addressTemplateDeletedSuccessfullyDisplayText", resourceCulture);
            }
        }
        
        internal static string addressTemplateNameBlankDisplayText {
            get {
                return ResourceManager.GetString("addressTemplateNameBlankDisplayText", resourceCulture);
            }
        }
        
        internal static string addressTemplateNameContainsSpecialCharDisplayText {
            get {
                return ResourceManager.GetString("addressTemplateNameContainsSpecialCharDisplayText", resourceCulture);
            }
        }
        
        internal static string AddSerialNumberDuplicateString {
            get {
                return ResourceManager.GetString("AddSerialNumberDuplicateString", resourceCulture);
            }
        }
        
        internal static string AddSerialNumberInvalidString {
            get {
                return ResourceManager.GetString("AddSerialNumberInvalidString", resourceCulture);
            }
        }
        
        internal static string AdministratorUserRole {
            get {
                return ResourceManager.GetString("AdministratorUserRole", resourceCulture);
            }
        }
        
        internal static string AES_128DisplayText {
            get {
                return ResourceManager.GetString("AES_128DisplayText", resourceCulture);
            }
        }
        
        internal static string AES_192DisplayText {
            get {
                return ResourceManager.GetString("AES_192DisplayText", resourceCulture);
            }
        }
        
        internal static string AES_256DisplayText {
            get {
                return ResourceManager.GetString("AES_256DisplayText", resourceCulture);
            }
        }
        
        internal static string all_ipv4DisplayText {
            get {
                return ResourceManager.GetString("all_ipv4DisplayText", resourceCulture);
            }
        }
        
        internal static string all_ipv6DisplayText {
            get {
                return ResourceManager.GetString("all_ipv6DisplayText", resourceCulture);
            }
        }
        
        internal static string all_servicesDisplayText {
            get {
                return ResourceManager.GetString("all_servicesDisplayText", resourceCulture);
            }
        }
        
        internal static string AllDevices {
            get {
                return ResourceManager.GetString("AllDevices", resourceCulture);
            }
        }
        
        internal static string allDisplayText {
            get {
                return ResourceManager.GetString("allDisplayText", resourceCulture);
            }
        }
        
        internal static string AllErrorsFilterText {
            get {
                return ResourceManager.GetString("AllErrorsFilterText", resourceCulture);
            }
        }
        
        internal static string AllGroups {
            get {
                return ResourceManager.GetString("AllGroups", resourceCulture);
            }
        }
        
        internal static string allowDisplayText {
            get {
                return ResourceManager.GetString("allowDisplayText", resourceCulture);
            }
        }
        
        internal static string allowUIDisplayText {
            get {
                return ResourceManager.GetString("allowUIDisplayText", resourceCulture);
            }
        }
        
        internal static string ApplicationSettingsDisplayText {
            get {
                return ResourceManager.GetString("ApplicationSettingsDisplayText", resourceCulture);
            }
        }
        
        internal static string ApplicationSettngsDisplayText {
            get {
                return ResourceManager.GetString("ApplicationSettngsDisplayText", resourceCulture);
            }
        }
        
        internal static string AppSettingsChangeString {
            get {
                return ResourceManager.GetString("AppSettingsChangeString", resourceCulture);
            }
        }
        
        internal static string AppSettingsInternalServerErrorString {
            get {
                return ResourceManager.GetString("AppSettingsInternalServerErrorString", resourceCulture);
            }
        }
        
        internal static string asciiDisplayText {
            get {
                return ResourceManager.GetString("asciiDisplayText", resourceCulture);
            }
        }
        
        internal static string AssessAndRemediateFilterText {
            get {
                return ResourceManager.GetString("AssessAndRemediateFilterText", resourceCulture);
            }
        }
        
        internal static string AssessedFilterText {
            get {
                return ResourceManager.GetString("AssessedFilterText", resourceCulture);
            }
        }
        
        internal static string AssessmentDateHeaderText {
            get {
                return ResourceManager.GetString("AssessmentDateHeaderText", resourceCulture);
            }
        }
        
        internal static string AssessmentStatusHeaderText {
            get {
                return ResourceManager.GetString("AssessmentStatusHeaderText", resourceCulture);
            }
        }
        
        internal static string AssessOnlyFilterText {
            get {
                return ResourceManager.GetString("AssessOnlyFilterText", resourceCulture);
            }
        }
        
        internal static string AssignRolesCountMismtachReasonDisplayText {
            get {
                return ResourceManager.GetString("AssignRolesCountMismtachReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string AssignRolesUserMismatchReasonDisplayText {
            get {
                return ResourceManager.GetString("AssignRolesUserMismatchReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string AurgmentErrorTaskDetail {
            get {
                return ResourceManager.GetString("AurgmentErrorTaskDetail", resourceCulture);
            }
        }
        
        internal static string authenticationProtocol {
            get {
                return ResourceManager.GetString("authenticationProtocol", resourceCulture);
            }
        }
        
        internal static string authPassphrase {
            get {
                return ResourceManager.GetString("authPassphrase", resourceCulture);
            }
        }
        
        internal static string AutoGroupSuccessfullyAddedPlaceHolder {
            get {
                return ResourceManager.GetString("AutoGroupSuccessfullyAddedPlaceHolder", resourceCulture);
            }
        }
        
        internal static string AutoGroupSuccessfullyModifiedPlaceHolder {
            get {
                return ResourceManager.GetString("AutoGroupSuccessfullyModifiedPlaceHolder", resourceCulture);
            }
        }
        
        internal static string AutomatedMailARReportHeader {
            get {
                return ResourceManager.GetString("AutomatedMailARReportHeader", resourceCulture);
            }
        }
        
        internal static string AutomatedMailARResults {
            get {
                return ResourceManager.GetString("AutomatedMailARResults", resourceCulture);
            }
        }
        
        internal static string AutomatedMailConnectionRefused {
            get {
                return ResourceManager.GetString("AutomatedMailConnectionRefused", resourceCulture);
            }
        }
        
        internal static string AutomatedMailCredentialsFailed {
            get {
                return ResourceManager.GetString("AutomatedMailCredentialsFailed", resourceCulture);
            }
        }
        
        internal static string AutomatedMailDeviceGroup {
            get {
                return ResourceManager.GetString("AutomatedMailDeviceGroup", resourceCulture);
            }
        }
        
        internal static string AutomatedMailDeviceNotSupported {
            get {
                return ResourceManager.GetString("AutomatedMailDeviceNotSupported", resourceCulture);
            }
        }
        
        internal static string AutomatedMailDevicesNotAuthorized {
            get {
                return ResourceManager.GetString("AutomatedMailDevicesNotAuthorized", resourceCulture);
            }
        }
        
        internal static string AutomatedMailGeneralError {
            get {
                return ResourceManager.GetString("AutomatedMailGeneralError", resourceCulture);
            }
        }
        
        internal static string AutomatedMailGood {
            get {
                return ResourceManager.GetString("AutomatedMailGood", resourceCulture);
            }
        }
        
        internal static string AutomatedMailHighRiskIssues {
            get {
                return ResourceManager.GetString("AutomatedMailHighRiskIssues", resourceCulture);
            }
        }
        
        internal static string AutomatedMailHostResolutionError {
            get {
                return ResourceManager.GetString("AutomatedMailHostResolutionError", resourceCulture);
            }
        }
        
        internal static string AutomatedMailSELBELIAWebpage {
            get {
                return ResourceManager.GetString("AutomatedMailSELBELIAWebpage", resourceCulture);
            }
        }
        
        internal static string AutomatedMailJasmService {
            get {
                return ResourceManager.GetString("AutomatedMailJasmService", resourceCulture);
            }
        }
        
        internal static string AutomatedMailLicenseRequired {
            get {
                return ResourceManager.GetString("AutomatedMailLicenseRequired", resourceCulture);
            }
        }
        
        internal static string AutomatedMailLowRiskIssues {
            get {
                return ResourceManager.GetString("AutomatedMailLowRiskIssues", resourceCulture);
            }
        }
        
        internal static string AutomatedMailMediumRiskIssues {
            get {
                return ResourceManager.GetString("AutomatedMailMediumRiskIssues", resourceCulture);
            }
        }
        
        internal static string AutomatedMailNetworkConnectionError {
            get {
                return ResourceManager.GetString("AutomatedMailNetworkConnectionError", resourceCulture);
            }
        }
        
        internal static string AutomatedMailNoInfo {
            get {
                return ResourceManager.GetString("AutomatedMailNoInfo", resourceCulture);
            }
        }
        
        internal static string AutomatedMailPolicyName {
            get {
                return ResourceManager.GetString("AutomatedMailPolicyName", resourceCulture);
            }
        }
        
        internal static string AutomatedMailPrivacy {
            get {
                return ResourceManager.GetString("AutomatedMailPrivacy", resourceCulture);
            }
        }
        
        internal static string AutomatedMailPrivacyNotice {
            get {
                return ResourceManager.GetString("AutomatedMailPrivacyNotice", resourceCulture);
            }
        }
        
        internal static string AutomatedMailReportHeader {
            get {
                return ResourceManager.GetString("AutomatedMailReportHeader", resourceCulture);
            }
        }
        
        internal static string AutomatedMailReportResultHeader {
            get {
                return ResourceManager.GetString("AutomatedMailReportResultHeader", resourceCulture);
            }
        }
        
        internal static string AutomatedMailSubject {
            get {
                return ResourceManager.GetString("AutomatedMailSubject", resourceCulture);
            }
        }
        
        internal static string AutomatedMailSuccessfulRemediationHeader {
            get {
                return ResourceManager.GetString("AutomatedMailSuccessfulRemediationHeader", resourceCulture);
            }
        }
        
        internal static string AutomatedMailTaskDetails {
            get {
                return ResourceManager.GetString("AutomatedMailTaskDetails", resourceCulture);
            }
        }
        
        internal static string AutomatedMailTaskName {
            get {
                return ResourceManager.GetString("AutomatedMailTaskName", resourceCulture);
            }
        }
        
        internal static string AutomatedMailThanksNote {
            get {
                return ResourceManager.GetString("AutomatedMailThanksNote", resourceCulture);
            }
        }
        
        internal static string AutomatedMailTotalDevices {
            get {
                return ResourceManager.GetString("AutomatedMailTotalDevices", resourceCulture);
            }
        }
        
        internal static string AutomatedMailTotalScore {
            get {
                return ResourceManager.GetString("AutomatedMailTotalScore", resourceCulture);
            }
        }
        
        internal static string AutomatedMailUnassessedDevicesHeader {
            get {
                return ResourceManager.GetString("AutomatedMailUnassessedDevicesHeader", resourceCulture);
            }
        }
        
        internal static string AutomatedOutput {
            get {
                return ResourceManager.GetString("AutomatedOutput", resourceCulture);
            }
        }
        
        internal static string Automatic {
            get {
                return ResourceManager.GetString("Automatic", resourceCulture);
            }
        }
        
        internal static string AutomaticDiscoveryType {
            get {
                return ResourceManager.GetString("AutomaticDiscoveryType", resourceCulture);
            }
        }
        
        internal static string AutomaticRemediationDisplayText {
            get {
                return ResourceManager.GetString("AutomaticRemediationDisplayText", resourceCulture);
            }
        }
        
        internal static string BasePolicyPolicyTypeDisplayText {
            get {
                return ResourceManager.GetString("BasePolicyPolicyTypeDisplayText", resourceCulture);
            }
        }
        
        internal static string BetaDeviceFirmwareNotPresentInIndexFileReasonDisplayText {
            get {
                return ResourceManager.GetString("BetaDeviceFirmwareNotPresentInIndexFileReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string BlankPolicyPolicyTypeDisplayText {
            get {
                return ResourceManager.GetString("BlankPolicyPolicyTypeDisplayText", resourceCulture);
            }
        }
        
        internal static string BrowserRefreshMessagePlaceHolder {
            get {
                return ResourceManager.GetString("BrowserRefreshMessagePlaceHolder", resourceCulture);
            }
        }
        
        internal static string btnAddDeviceCancel {
            get {
                return ResourceManager.GetString("btnAddDeviceCancel", resourceCulture);
            }
        }
        
        internal static string btnAddDeviceClose {
            get {
                return ResourceManager.GetString("btnAddDeviceClose", resourceCulture);
            }
        }
        
        internal static string btnAddDeviceDiscover {
            get {
                return ResourceManager.GetString("btnAddDeviceDiscover", resourceCulture);
            }
        }
        
        internal static string BtnApplicationSettingsDisplayText {
            get {
                return ResourceManager.GetString("BtnApplicationSettingsDisplayText", resourceCulture);
            }
        }
        
        internal static string btnColumnOrganizer {
            get {
                return ResourceManager.GetString("btnColumnOrganizer", resourceCulture);
            }
        }
        
        internal static string btnColumnOrganizerSelect {
            get {
                return ResourceManager.GetString("btnColumnOrganizerSelect", resourceCulture);
            }
        }
        
        internal static string btnDelete {
            get {
                return ResourceManager.GetString("btnDelete", resourceCulture);
            }
        }
        
        internal static string btnDescriptionAddDeviceFile {
            get {
                return ResourceManager.GetString("btnDescriptionAddDeviceFile", resourceCulture);
            }
        }
        
        internal static string btnDescriptionAddDeviceForDiscovery {
            get {
                return ResourceManager.GetString("btnDescriptionAddDeviceForDiscovery", resourceCulture);
            }
        }
        
        internal static string btnEdit {
            get {
                return ResourceManager.GetString("btnEdit", resourceCulture);
            }
        }
        
        internal static string btnFilter {
            get {
                return ResourceManager.GetString("btnFilter", resourceCulture);
            }
        }
        
        internal static string BtnGeneralSettingsSave {
            get {
                return ResourceManager.GetString("BtnGeneralSettingsSave", resourceCulture);
            }
        }
        
        internal static string btnRefresh {
            get {
                return ResourceManager.GetString("btnRefresh", resourceCulture);
            }
        }
        
        internal static string btnRename {
            get {
                return ResourceManager.GetString("btnRename", resourceCulture);
            }
        }
        
        internal static string btnReset {
            get {
                return ResourceManager.GetString("btnReset", resourceCulture);
            }
        }
        
        internal static string btnSave {
            get {
                return ResourceManager.GetString("btnSave", resourceCulture);
            }
        }
        
        internal static string btnSendTestEmail {
            get {
                return ResourceManager.GetString("btnSendTestEmail", resourceCulture);
            }
        }
        
        internal static string btnShowReport {
            get {
                return ResourceManager.GetString("btnShowReport", resourceCulture);
            }
        }
        
        internal static string btnStart {
            get {
                return ResourceManager.GetString("btnStart", resourceCulture);
            }
        }
        
        internal static string CACertNotInstalledReasonDisplayText {
            get {
                return ResourceManager.GetString("CACertNotInstalledReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CaManagerRequestIdReasonDisplayText {
            get {
                return ResourceManager.GetString("CaManagerRequestIdReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CancelDisplayText {
            get {
                return ResourceManager.GetString("CancelDisplayText", resourceCulture);
            }
        }
        
        internal static string CategoryAuthentication {
            get {
                return ResourceManager.GetString("CategoryAuthentication", resourceCulture);
            }
        }
        
        internal static string CategoryDevice {
            get {
                return ResourceManager.GetString("CategoryDevice", resourceCulture);
            }
        }
        
        internal static string CategoryDocument {
            get {
                return ResourceManager.GetString("CategoryDocument", resourceCulture);
            }
        }
        
        internal static string CategoryHeaderText {
            get {
                return ResourceManager.GetString("CategoryHeaderText", resourceCulture);
            }
        }
        
        internal static string CategoryNetwork {
            get {
                return ResourceManager.GetString("CategoryNetwork", resourceCulture);
            }
        }
        
        internal static string CategoryUnknown {
            get {
                return ResourceManager.GetString("CategoryUnknown", resourceCulture);
            }
        }
        
        internal static string CertBadRequestSubjectReasonDisplayText {
            get {
                return ResourceManager.GetString("CertBadRequestSubjectReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertCtlNotSignatureValidReasonDisplayText {
            get {
                return ResourceManager.GetString("CertCtlNotSignatureValidReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertCtlNotTimeValidReasonDisplayText {
            get {
                return ResourceManager.GetString("CertCtlNotTimeValidReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertCtlNotValidForUsageReasonDisplayText {
            get {
                return ResourceManager.GetString("CertCtlNotValidForUsageReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertCyclicReasonDisplayText {
            get {
                return ResourceManager.GetString("CertCyclicReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertEnrollDeniedReasonDisplayText {
            get {
                return ResourceManager.GetString("CertEnrollDeniedReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertExpiredReasonDisplayText {
            get {
                return ResourceManager.GetString("CertExpiredReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertHasExcludedNameConstraintReasonDisplayText {
            get {
                return ResourceManager.GetString("CertHasExcludedNameConstraintReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertHashAlgorithmNameReasonDisplayText {
            get {
                return ResourceManager.GetString("CertHashAlgorithmNameReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertHasNotDefinedNameConstraintReasonDisplayText {
            get {
                return ResourceManager.GetString("CertHasNotDefinedNameConstraintReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertHasNotPermittedNameConstraintReasonDisplayText {
            get {
                return ResourceManager.GetString("CertHasNotPermittedNameConstraintReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertHasNotSupportedNameConstraintReasonDisplayText {
            get {
                return ResourceManager.GetString("CertHasNotSupportedNameConstraintReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertificateAuthorityNameReasonDisplayText {
            get {
                return ResourceManager.GetString("CertificateAuthorityNameReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertificateEnrollFailedCsrReasonDisplayText {
            get {
                return ResourceManager.GetString("CertificateEnrollFailedCsrReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertificateNotAvailableReasonDisplayText {
            get {
                return ResourceManager.GetString("CertificateNotAvailableReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertificateRequestTimedOutReasonDisplayText {
            get {
                return ResourceManager.GetString("CertificateRequestTimedOutReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string certificatesDisplayText {
            get {
                return ResourceManager.GetString("certificatesDisplayText", resourceCulture);
            }
        }
        
        internal static string CertInstallDeniedReasonDisplayText {
            get {
                return ResourceManager.GetString("CertInstallDeniedReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertInstalledReasonDisplayText {
            get {
                return ResourceManager.GetString("CertInstalledReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertInvalidBasicConstraintsReasonDisplayText {
            get {
                return ResourceManager.GetString("CertInvalidBasicConstraintsReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertInvalidDeviceCsrReasonDisplayText {
            get {
                return ResourceManager.GetString("CertInvalidDeviceCsrReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertInvalidExtensionReasonDisplayText {
            get {
                return ResourceManager.GetString("CertInvalidExtensionReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertInvalidNameConstraintsReasonDisplayText {
            get {
                return ResourceManager.GetString("CertInvalidNameConstraintsReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertInvalidPolicyConstraintsReasonDisplayText {
            get {
                return ResourceManager.GetString("CertInvalidPolicyConstraintsReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertKeyLengthReasonDisplayText {
            get {
                return ResourceManager.GetString("CertKeyLengthReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertNoHostNameReasonDisplayText {
            get {
                return ResourceManager.GetString("CertNoHostNameReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertNoIssuanceChainPolicyReasonDisplayText {
            get {
                return ResourceManager.GetString("CertNoIssuanceChainPolicyReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertNotSignatureValidReasonDisplayText {
            get {
                return ResourceManager.GetString("CertNotSignatureValidReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertNotTimeNestedReasonDisplayText {
            get {
                return ResourceManager.GetString("CertNotTimeNestedReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertNotTimeValidReasonDisplayText {
            get {
                return ResourceManager.GetString("CertNotTimeValidReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertNotValidForUsageReasonDisplayText {
            get {
                return ResourceManager.GetString("CertNotValidForUsageReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertOfflineRevocationReasonDisplayText {
            get {
                return ResourceManager.GetString("CertOfflineRevocationReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertPartialChainReasonDisplayText {
            get {
                return ResourceManager.GetString("CertPartialChainReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertPendingReasonDisplayText {
            get {
                return ResourceManager.GetString("CertPendingReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertPendingRequestIdReasonDisplayText {
            get {
                return ResourceManager.GetString("CertPendingRequestIdReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertRequestDeniedReasonDisplayText {
            get {
                return ResourceManager.GetString("CertRequestDeniedReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertRequestDidNotCompleteReasonDisplayText {
            get {
                return ResourceManager.GetString("CertRequestDidNotCompleteReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertRevocationStatusUnknownReasonDisplayText {
            get {
                return ResourceManager.GetString("CertRevocationStatusUnknownReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertRevokedReasonDisplayText {
            get {
                return ResourceManager.GetString("CertRevokedReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertServerUnavailableReasonDisplayText {
            get {
                return ResourceManager.GetString("CertServerUnavailableReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertSubmissionFailureReasonDisplayText {
            get {
                return ResourceManager.GetString("CertSubmissionFailureReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertTemplateDeniedReasonDisplayText {
            get {
                return ResourceManager.GetString("CertTemplateDeniedReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertUnknownReasonDisplayText {
            get {
                return ResourceManager.GetString("CertUnknownReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CertUntrustedRootReasonDisplayText {
            get {
                return ResourceManager.GetString("CertUntrustedRootReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string checkBoxResolveIpAddressesText {
            get {
                return ResourceManager.GetString("checkBoxResolveIpAddressesText", resourceCulture);
            }
        }
        
        internal static string checkboxUseDefaultCredentialsText {
            get {
                return ResourceManager.GetString("checkboxUseDefaultCredentialsText", resourceCulture);
            }
        }
        
        internal static string ChoiceDisabledDisplayText {
            get {
                return ResourceManager.GetString("ChoiceDisabledDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceEnabledDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEnabledDisplayText", resourceCulture);
            }
        }
        
        internal static string CipherNotConfiguredFipsEnabledReasonDisplayText {
            get {
                return ResourceManager.GetString("CipherNotConfiguredFipsEnabledReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CityNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("CityNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string ColumnOrganizerDisplayText {
            get {
                return ResourceManager.GetString("ColumnOrganizerDisplayText", resourceCulture);
            }
        }
        
        internal static string ColumnOrganizerResetToDefault {
            get {
                return ResourceManager.GetString("ColumnOrganizerResetToDefault", resourceCulture);
            }
        }
        
        internal static string CommunicationErrorTaskDetail {
            get {
                return ResourceManager.GetString("CommunicationErrorTaskDetail", resourceCulture);
            }
        }
        
        internal static string CompletedFilterText {
            get {
                return ResourceManager.GetString("CompletedFilterText", resourceCulture);
            }
        }
        
        internal static string ConfigureCredDesc1 {
            get {
                return ResourceManager.GetString("ConfigureCredDesc1", resourceCulture);
            }
        }
        
        internal static string ConfigureCredDesc2 {
            get {
                return ResourceManager.GetString("ConfigureCredDesc2", resourceCulture);
            }
        }
        
        internal static string ConfigureCredentials {
            get {
                return ResourceManager.GetString("ConfigureCredentials", resourceCulture);
            }
        }
        
        internal static string confirmActionDeleteRule {
            get {
                return ResourceManager.GetString("confirmActionDeleteRule", resourceCulture);
            }
        }
        
        internal static string confirmDeleteAddressTemplate {
            get {
                return ResourceManager.GetString("confirmDeleteAddressTemplate", resourceCulture);
            }
        }
        
        internal static string confirmDeleteIPSecTemplate {
            get {
                return ResourceManager.GetString("confirmDeleteIPSecTemplate", resourceCulture);
            }
        }
        
        internal static string confirmDeleteService {
            get {
                return ResourceManager.GetString("confirmDeleteService", resourceCulture);
            }
        }
        
        internal static string confirmDeleteServiceTemplate {
            get {
                return ResourceManager.GetString("confirmDeleteServiceTemplate", resourceCulture);
            }
        }
        
        internal static string confirmPassphrase {
            get {
                return ResourceManager.GetString("confirmPassphrase", resourceCulture);
            }
        }
        
        internal static string confirmPrivacyPassphrase {
            get {
                return ResourceManager.GetString("confirmPrivacyPassphrase", resourceCulture);
            }
        }
        
        internal static string confirmReadCommunityName {
            get {
                return ResourceManager.GetString("confirmReadCommunityName", resourceCulture);
            }
        }
        
        internal static string confirmReadWriteCommunityName {
            get {
                return ResourceManager.GetString("confirmReadWriteCommunityName", resourceCulture);
            }
        }
        
        internal static string ConnectionRefusedFilterText {
            get {
                return ResourceManager.GetString("ConnectionRefusedFilterText", resourceCulture);
            }
        }
        
        internal static string ConnectivityHeaderText {
            get {
                return ResourceManager.GetString("ConnectivityHeaderText", resourceCulture);
            }
        }
        
        internal static string Contains {
            get {
                return ResourceManager.GetString("Contains", resourceCulture);
            }
        }
        
        internal static string ConversionErrorReasonDisplayText {
            get {
                return ResourceManager.GetString("ConversionErrorReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string COPY_CREDENTIALS_CONFIRM_PASTE_TITLE {
            get {
                return ResourceManager.GetString("COPY_CREDENTIALS_CONFIRM_PASTE_TITLE", resourceCulture);
            }
        }
        
        internal static string COPY_CREDENTIALS_CONFIRM_PASTE_WARNING_MSG {
            get {
                return ResourceManager.GetString("COPY_CREDENTIALS_CONFIRM_PASTE_WARNING_MSG", resourceCulture);
            }
        }
        
        internal static string CountHeaderText {
            get {
                return ResourceManager.GetString("CountHeaderText", resourceCulture);
            }
        }
        
        internal static string CountryNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("CountryNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string Credentials {
            get {
                return ResourceManager.GetString("Credentials", resourceCulture);
            }
        }
        
        internal static string CredentialsCannotDetermineReasonDisplayText {
            get {
                return ResourceManager.GetString("CredentialsCannotDetermineReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CredentialSettingsHeaderText {
            get {
                return ResourceManager.GetString("CredentialSettingsHeaderText", resourceCulture);
            }
        }
        
        internal static string CredentialsFailedFilterText {
            get {
                return ResourceManager.GetString("CredentialsFailedFilterText", resourceCulture);
            }
        }
        
        internal static string CredentialsHeaderText {
            get {
                return ResourceManager.GetString("CredentialsHeaderText", resourceCulture);
            }
        }
        
        internal static string CredentialsMismatchDowngradeToMd5ReasonDisplayText {
            get {
                return ResourceManager.GetString("CredentialsMismatchDowngradeToMd5ReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CredentialsMismatchReasonDisplayText {
            get {
                return ResourceManager.GetString("CredentialsMismatchReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string CredentialsNotSetDowngradeToMd5ReasonDisplayText {
            get {
                return ResourceManager.GetString("CredentialsNotSetDowngradeToMd5ReasonDisplayText", resourceCulture);
            }
        }
    }
}

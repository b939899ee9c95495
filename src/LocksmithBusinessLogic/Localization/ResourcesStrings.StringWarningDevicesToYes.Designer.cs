namespace LocksmithBusinessLogic.Localization {
    internal partial class ResourcesStrings {

        internal static string stringWarningDevicesAlreadyLicensed {
            get {
                return ResourceManager.GetString("stringWarningDevicesAlreadyLicensed", resourceCulture);
            }
        }

        internal static string stringWarningNoLicensesAssigned {
            get {
                return ResourceManager.GetString("stringWarningNoLicensesAssigned", resourceCulture);
            }
        }

        internal static string stringWarningNotEnoughLicenses {
            get {
                return ResourceManager.GetString("stringWarningNotEnoughLicenses", resourceCulture);
            }
        }

        internal static string stringWarningRemovingFromGroup {
            get {
                return ResourceManager.GetString("stringWarningRemovingFromGroup", resourceCulture);
            }
        }

        internal static string stringWarnings {
            get {
                return ResourceManager.GetString("stringWarnings", resourceCulture);
            }
        }

        internal static string stringWarningSearchLabel {
            get {
                return ResourceManager.GetString("stringWarningSearchLabel", resourceCulture);
            }
        }

        internal static string stringWarningSearchType {
            get {
                return ResourceManager.GetString("stringWarningSearchType", resourceCulture);
            }
        }

        internal static string stringWarningSerialNumberDuplicate {
            get {
                return ResourceManager.GetString("stringWarningSerialNumberDuplicate", resourceCulture);
            }
        }

        internal static string stringWarningTitle {
            get {
                return ResourceManager.GetString("stringWarningTitle", resourceCulture);
            }
        }

        internal static string stringWasHdapDiscoveredColumn {
            get {
                return ResourceManager.GetString("stringWasHdapDiscoveredColumn", resourceCulture);
            }
        }

        internal static string stringWindows {
            get {
                return ResourceManager.GetString("stringWindows", resourceCulture);
            }
        }

        internal static string stringWorstCase {
            get {
                return ResourceManager.GetString("stringWorstCase", resourceCulture);
            }
        }

        internal static string stringYes {
            get {
                return ResourceManager.GetString("stringYes", resourceCulture);
            }
        }
        
        internal static string SubjectNameHeaderText {
            get {
                return ResourceManager.GetString("SubjectNameHeaderText", resourceCulture);
            }
        }
        
        internal static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        internal static string SuccessConnectivityDisplayText {
            get {
                return ResourceManager.GetString("SuccessConnectivityDisplayText", resourceCulture);
            }
        }
        
        internal static string SuccessConnectivityReportText {
            get {
                return ResourceManager.GetString("SuccessConnectivityReportText", resourceCulture);
            }
        }
        
        internal static string SuccessCredentialDisplayText {
            get {
                return ResourceManager.GetString("SuccessCredentialDisplayText", resourceCulture);
            }
        }
        
        internal static string SuccessDeviceStatusText {
            get {
                return ResourceManager.GetString("SuccessDeviceStatusText", resourceCulture);
            }
        }
        
        internal static string SuccessLicenseConnectionDisplayText {
            get {
                return ResourceManager.GetString("SuccessLicenseConnectionDisplayText", resourceCulture);
            }
        }
        
        internal static string SuccessLicenseServerConnectionStatusDisplayText {
            get {
                return ResourceManager.GetString("SuccessLicenseServerConnectionStatusDisplayText", resourceCulture);
            }
        }
        
        internal static string SuccessSupportDisplayText {
            get {
                return ResourceManager.GetString("SuccessSupportDisplayText", resourceCulture);
            }
        }
        
        internal static string SuccessSupportedStatusDisplayText {
            get {
                return ResourceManager.GetString("SuccessSupportedStatusDisplayText", resourceCulture);
            }
        }
        
        internal static string SupportedFilterText {
            get {
                return ResourceManager.GetString("SupportedFilterText", resourceCulture);
            }
        }
        
        internal static string SupportedHeaderText {
            get {
                return ResourceManager.GetString("SupportedHeaderText", resourceCulture);
            }
        }
        
        internal static string SymantecCertEnrollFailCsrReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecCertEnrollFailCsrReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecCertificateRequestTimedOutReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecCertificateRequestTimedOutReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecCityNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecCityNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecCountryNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecCountryNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecOrgNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecOrgNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecOrgUnitNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecOrgUnitNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecParametersNullReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecParametersNullReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecPolicyNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecPolicyNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecPolicyRequestTimedOutReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecPolicyRequestTimedOutReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecSanNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecSanNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecSanNotSupportedCsrReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecSanNotSupportedCsrReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecStateNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecStateNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecWebServiceConnectionFailureReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecWebServiceConnectionFailureReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SymantecWebServiceConnectionInitFailureReasonDisplayText {
            get {
                return ResourceManager.GetString("SymantecWebServiceConnectionInitFailureReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SysNameHeaderText {
            get {
                return ResourceManager.GetString("SysNameHeaderText", resourceCulture);
            }
        }
        
        internal static string SystemDefinedGroupPlaceholder {
            get {
                return ResourceManager.GetString("SystemDefinedGroupPlaceholder", resourceCulture);
            }
        }
        
        internal static string SystemNameHeaderText {
            get {
                return ResourceManager.GetString("SystemNameHeaderText", resourceCulture);
            }
        }
        
        internal static string TASK_JOB_ASSESSMENT {
            get {
                return ResourceManager.GetString("TASK_JOB_ASSESSMENT", resourceCulture);
            }
        }
        
        internal static string TASK_JOB_ASSESSMENT_REMEDIATION {
            get {
                return ResourceManager.GetString("TASK_JOB_ASSESSMENT_REMEDIATION", resourceCulture);
            }
        }
        
        internal static string TaskAurgmentError {
            get {
                return ResourceManager.GetString("TaskAurgmentError", resourceCulture);
            }
        }
        
        internal static string TaskCertificateProcessingError {
            get {
                return ResourceManager.GetString("TaskCertificateProcessingError", resourceCulture);
            }
        }
        
        internal static string TaskCommunicationError {
            get {
                return ResourceManager.GetString("TaskCommunicationError", resourceCulture);
            }
        }
        
        internal static string TaskEAPProcessingError {
            get {
                return ResourceManager.GetString("TaskEAPProcessingError", resourceCulture);
            }
        }
        
        internal static string TaskError {
            get {
                return ResourceManager.GetString("TaskError", resourceCulture);
            }
        }
        
        internal static string TaskErrorTaskDetail {
            get {
                return ResourceManager.GetString("TaskErrorTaskDetail", resourceCulture);
            }
        }
        
        internal static string TaskFinishedTalkingWithPrinters {
            get {
                return ResourceManager.GetString("TaskFinishedTalkingWithPrinters", resourceCulture);
            }
        }
        
        internal static string TaskGeneralError {
            get {
                return ResourceManager.GetString("TaskGeneralError", resourceCulture);
            }
        }
        
        internal static string TaskInvalidFilterNoDevices {
            get {
                return ResourceManager.GetString("TaskInvalidFilterNoDevices", resourceCulture);
            }
        }
        
        internal static string TaskInvalidPolicy {
            get {
                return ResourceManager.GetString("TaskInvalidPolicy", resourceCulture);
            }
        }
        
        internal static string TaskInvalidRecommendation {
            get {
                return ResourceManager.GetString("TaskInvalidRecommendation", resourceCulture);
            }
        }
        
        internal static string TaskLicenseError {
            get {
                return ResourceManager.GetString("TaskLicenseError", resourceCulture);
            }
        }
        
        internal static string TaskMissingIdentityInfo {
            get {
                return ResourceManager.GetString("TaskMissingIdentityInfo", resourceCulture);
            }
        }
        
        internal static string taskName {
            get {
                return ResourceManager.GetString("taskName", resourceCulture);
            }
        }
        
        internal static string TaskNameAutomatic {
            get {
                return ResourceManager.GetString("TaskNameAutomatic", resourceCulture);
            }
        }
        
        internal static string TaskNameContainsSpecialCharactersPlaceHolder {
            get {
                return ResourceManager.GetString("TaskNameContainsSpecialCharactersPlaceHolder", resourceCulture);
            }
        }
        
        internal static string TaskNameImmediate {
            get {
                return ResourceManager.GetString("TaskNameImmediate", resourceCulture);
            }
        }
        
        internal static string TaskNameRange {
            get {
                return ResourceManager.GetString("TaskNameRange", resourceCulture);
            }
        }
        
        internal static string TaskNoValidDevices {
            get {
                return ResourceManager.GetString("TaskNoValidDevices", resourceCulture);
            }
        }
        
        internal static string TaskNoValidRecommendations {
            get {
                return ResourceManager.GetString("TaskNoValidRecommendations", resourceCulture);
            }
        }
        
        internal static string TasksHeaderText {
            get {
                return ResourceManager.GetString("TasksHeaderText", resourceCulture);
            }
        }
        
        internal static string TasksSideNavDisplayText {
            get {
                return ResourceManager.GetString("TasksSideNavDisplayText", resourceCulture);
            }
        }
        
        internal static string ThumbprintHeaderText {
            get {
                return ResourceManager.GetString("ThumbprintHeaderText", resourceCulture);
            }
        }
        
        internal static string TimeFormatDisplayText {
            get {
                return ResourceManager.GetString("TimeFormatDisplayText", resourceCulture);
            }
        }
        
        internal static string TimeInPastTaskDisplayText {
            get {
                return ResourceManager.GetString("TimeInPastTaskDisplayText", resourceCulture);
            }
        }
        
        internal static string TLSProtocolsDisabledReasonDisplayText {
            get {
                return ResourceManager.GetString("TLSProtocolsDisabledReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string TotalTaskDisplayText {
            get {
                return ResourceManager.GetString("TotalTaskDisplayText", resourceCulture);
            }
        }
        
        internal static string transportDisplayText {
            get {
                return ResourceManager.GetString("transportDisplayText", resourceCulture);
            }
        }
        
        internal static string triple_DESDisplayText {
            get {
                return ResourceManager.GetString("triple_DESDisplayText", resourceCulture);
            }
        }
        
        internal static string TrueDisplayText {
            get {
                return ResourceManager.GetString("TrueDisplayText", resourceCulture);
            }
        }
        
        internal static string tunnelDisplayText {
            get {
                return ResourceManager.GetString("tunnelDisplayText", resourceCulture);
            }
        }
        
        internal static string TypeHeaderText {
            get {
                return ResourceManager.GetString("TypeHeaderText", resourceCulture);
            }
        }
        
        internal static string UnAuthorizedUserPlaceHolder {
            get {
                return ResourceManager.GetString("UnAuthorizedUserPlaceHolder", resourceCulture);
            }
        }
        
        internal static string UnderDSSManagementReasonDisplayText {
            get {
                return ResourceManager.GetString("UnderDSSManagementReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string UnexpectedTypeOrValueReasonDisplayText {
            get {
                return ResourceManager.GetString("UnexpectedTypeOrValueReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string UnknownConstraints {
            get {
                return ResourceManager.GetString("UnknownConstraints", resourceCulture);
            }
        }
        
        internal static string UnknownDisplay {
            get {
                return ResourceManager.GetString("UnknownDisplay", resourceCulture);
            }
        }
        
        internal static string UnknownErrorConnectivityDisplayText {
            get {
                return ResourceManager.GetString("UnknownErrorConnectivityDisplayText", resourceCulture);
            }
        }
        
        internal static string UnknownMap {
            get {
                return ResourceManager.GetString("UnknownMap", resourceCulture);
            }
        }
        
        internal static string UnknownPolicySet {
            get {
                return ResourceManager.GetString("UnknownPolicySet", resourceCulture);
            }
        }
        
        internal static string UnknownPolicyType {
            get {
                return ResourceManager.GetString("UnknownPolicyType", resourceCulture);
            }
        }
        
        internal static string UnknownStatusDisplayText {
            get {
                return ResourceManager.GetString("UnknownStatusDisplayText", resourceCulture);
            }
        }
        
        internal static string UnknownSupportDisplayText {
            get {
                return ResourceManager.GetString("UnknownSupportDisplayText", resourceCulture);
            }
        }
        
        internal static string UnknownSupportedStatusDisplayText {
            get {
                return ResourceManager.GetString("UnknownSupportedStatusDisplayText", resourceCulture);
            }
        }
        
        internal static string UnLicensedHeaderText {
            get {
                return ResourceManager.GetString("UnLicensedHeaderText", resourceCulture);
            }
        }
        
        internal static string unselectServiceAsLimitExceededAlready {
            get {
                return ResourceManager.GetString("unselectServiceAsLimitExceededAlready", resourceCulture);
            }
        }
        
        internal static string UnsupportedCertTemplateReasonDisplayText {
            get {
                return ResourceManager.GetString("UnsupportedCertTemplateReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string UnSupportedFilterText {
            get {
                return ResourceManager.GetString("UnSupportedFilterText", resourceCulture);
            }
        }
        
        internal static string UnSupportedHeaderText {
            get {
                return ResourceManager.GetString("UnSupportedHeaderText", resourceCulture);
            }
        }
        
        internal static string UnsupportedItemReasonDisplayText {
            get {
                return ResourceManager.GetString("UnsupportedItemReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string UseDefaultCredentialsOtherFieldsNotEmpty {
            get {
                return ResourceManager.GetString("UseDefaultCredentialsOtherFieldsNotEmpty", resourceCulture);
            }
        }
        
        internal static string useIpv4AddressDisplayText {
            get {
                return ResourceManager.GetString("useIpv4AddressDisplayText", resourceCulture);
            }
        }
        
        internal static string userName {
            get {
                return ResourceManager.GetString("userName", resourceCulture);
            }
        }
        
        internal static string UsernameEmptyPlaceHolder {
            get {
                return ResourceManager.GetString("UsernameEmptyPlaceHolder", resourceCulture);
            }
        }
        
        internal static string UsernameFormatDisplayText {
            get {
                return ResourceManager.GetString("UsernameFormatDisplayText", resourceCulture);
            }
        }
        
        internal static string ValidFilterText {
            get {
                return ResourceManager.GetString("ValidFilterText", resourceCulture);
            }
        }
        
        internal static string ValidityNotEnforcedStatusDisplayText {
            get {
                return ResourceManager.GetString("ValidityNotEnforcedStatusDisplayText", resourceCulture);
            }
        }
        
        internal static string ValidityStatusHeaderText {
            get {
                return ResourceManager.GetString("ValidityStatusHeaderText", resourceCulture);
            }
        }
        
        internal static string ValidStatusDisplayText {
            get {
                return ResourceManager.GetString("ValidStatusDisplayText", resourceCulture);
            }
        }
        
        internal static string valueEnteredNotWithinValidRangeForLocalAddressRangeDisplayText {
            get {
                return ResourceManager.GetString("valueEnteredNotWithinValidRangeForLocalAddressRangeDisplayText", resourceCulture);
            }
        }
        
        internal static string valueEnteredNotWithinValidRangeForRemoteAddressDisplayText {
            get {
                return ResourceManager.GetString("valueEnteredNotWithinValidRangeForRemoteAddressDisplayText", resourceCulture);
            }
        }
        
        internal static string valueEnteredNotWithinValidRangeForRemoteAddressRangeDisplayText {
            get {
                return ResourceManager.GetString("valueEnteredNotWithinValidRangeForRemoteAddressRangeDisplayText", resourceCulture);
            }
        }
        
        internal static string ValueIsGreaterthanLockoutTimeReasonDisplayText {
            get {
                return ResourceManager.GetString("ValueIsGreaterthanLockoutTimeReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string ValueMismatchBetaFirmwareUpgradeNeededReasonDisplayText {
            get {
                return ResourceManager.GetString("ValueMismatchBetaFirmwareUpgradeNeededReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string ValueMismatchFirmwareUpgradeNeededReasonDisplayText {
            get {
                return ResourceManager.GetString("ValueMismatchFirmwareUpgradeNeededReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string ValueMismatchReasonDisplayText {
            get {
                return ResourceManager.GetString("ValueMismatchReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string VerifyFilterText {
            get {
                return ResourceManager.GetString("VerifyFilterText", resourceCulture);
            }
        }
        
        internal static string ViewCerificateIssuedByDisplayText {
            get {
                return ResourceManager.GetString("ViewCerificateIssuedByDisplayText", resourceCulture);
            }
        }
        
        internal static string ViewCerificateIssuedToDisplayText {
            get {
                return ResourceManager.GetString("ViewCerificateIssuedToDisplayText", resourceCulture);
            }
        }
        
        internal static string ViewCertificateDetailsDisplayText {
            get {
                return ResourceManager.GetString("ViewCertificateDetailsDisplayText", resourceCulture);
            }
        }
        
        internal static string ViewCertificateFieldDisplayText {
            get {
                return ResourceManager.GetString("ViewCertificateFieldDisplayText", resourceCulture);
            }
        }
        
        internal static string ViewCertificateTitleDisplayText {
            get {
                return ResourceManager.GetString("ViewCertificateTitleDisplayText", resourceCulture);
            }
        }
        
        internal static string ViewCertificateValidFromDisplayText {
            get {
                return ResourceManager.GetString("ViewCertificateValidFromDisplayText", resourceCulture);
            }
        }
        
        internal static string ViewCertificateValidToDisplayText {
            get {
                return ResourceManager.GetString("ViewCertificateValidToDisplayText", resourceCulture);
            }
        }
        
        internal static string ViewCertificateValueDisplayText {
            get {
                return ResourceManager.GetString("ViewCertificateValueDisplayText", resourceCulture);
            }
        }
        
        internal static string WaitingTaskDetail {
            get {
                return ResourceManager.GetString("WaitingTaskDetail", resourceCulture);
            }
        }
        
        internal static string WarningConnectivityDisplayText {
            get {
                return ResourceManager.GetString("WarningConnectivityDisplayText", resourceCulture);
            }
        }
        
        internal static string WebServiceConnectionFailureReasonDisplayText {
            get {
                return ResourceManager.GetString("WebServiceConnectionFailureReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string WebServiceConnectionInitFailureReasonDisplayText {
            get {
                return ResourceManager.GetString("WebServiceConnectionInitFailureReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string WeeklyFilterText {
            get {
                return ResourceManager.GetString("WeeklyFilterText", resourceCulture);
            }
        }
        
        internal static string WrongDeviceSnmpV3CredentialsinHPSMReasonDisplayText {
            get {
                return ResourceManager.GetString("WrongDeviceSnmpV3CredentialsinHPSMReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string YesFilterText {
            get {
                return ResourceManager.GetString("YesFilterText", resourceCulture);
            }
        }
    }
}

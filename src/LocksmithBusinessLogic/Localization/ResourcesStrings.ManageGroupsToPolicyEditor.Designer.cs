namespace LocksmithBusinessLogic.Localization {
    internal partial class ResourcesStrings {

        internal static string ManageGroupsSideNavDisplayText {
            get {
                return ResourceManager.GetString("ManageGroupsSideNavDisplayText", resourceCulture);
            }
       }
        internal static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        internal static string ManualDiscoveryType {
            get {
                return ResourceManager.GetString("ManualDiscoveryType", resourceCulture);
            }
        }
        internal static string MatchCase {
            get {
                return ResourceManager.GetString("MatchCase", resourceCulture);
            }
       }
        internal static string maximumNumberOfServicesCreatedDisplayText {
            get {
                return ResourceManager.GetString("maximumNumberOfServicesCreatedDisplayText", resourceCulture);
            }
        }
        internal static string maximumNumberOfServiceTemplatesCreatedDisplayText {
            get {
                return ResourceManager.GetString("maximumNumberOfServiceTemplatesCreatedDisplayText", resourceCulture);
            }
        }
        internal static string MD5DisplayText {
            get {
                return ResourceManager.GetString("MD5DisplayText", resourceCulture);
            }
       }
        internal static string MediumRiskFilterText {
            get {
                return ResourceManager.GetString("MediumRiskFilterText", resourceCulture);
            }
        }
        internal static string mediumSecurityDisplayText {
            get {
                return ResourceManager.GetString("mediumSecurityDisplayText", resourceCulture);
            }
        }
        internal static string MediumSeverityDisplayText {
            get {
                return ResourceManager.GetString("MediumSeverityDisplayText", resourceCulture);
            }
        }
        internal static string MismatchedResultReasonDisplayText {
            get {
                return ResourceManager.GetString("MismatchedResultReasonDisplayText", resourceCulture);
            }
        }
        internal static string MissingPolicyData {
            get {
                return ResourceManager.GetString("MissingPolicyData", resourceCulture);
            }
        }
        internal static string ModelNameHeaderText {
            get {
                return ResourceManager.GetString("ModelNameHeaderText", resourceCulture);
            }
        }
        internal static string MonthlyFilterText {
            get {
                return ResourceManager.GetString("MonthlyFilterText", resourceCulture);
            }
        }
        internal static string MoveGroupMoveDisplayText {
            get {
                return ResourceManager.GetString("MoveGroupMoveDisplayText", resourceCulture);
            }
       }
        internal static string MovetoGroupTitleDisplayText {
            get {
                return ResourceManager.GetString("MovetoGroupTitleDisplayText", resourceCulture);
            }
       }
        internal static string MSG_AllDevices {
            get {
                return ResourceManager.GetString("MSG_AllDevices", resourceCulture);
            }
        }
        internal static string MSG_ALLDEVICESASSIGNED {
            get {
                return ResourceManager.GetString("MSG_ALLDEVICESASSIGNED", resourceCulture);
            }
        }
        internal static string MSG_APP_SETTINGS_DISABLE_REMEDIATION {
            get {
                return ResourceManager.GetString("MSG_APP_SETTINGS_DISABLE_REMEDIATION", resourceCulture);
            }
        }
        internal static string MSG_APPSETTINGS_INTERNAL_SERVER_ERROR {
            get {
                return ResourceManager.GetString("MSG_APPSETTINGS_INTERNAL_SERVER_ERROR", resourceCulture);
            }
       }
        internal static string MSG_ASSESSMENT_TASK_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_ASSESSMENT_TASK_SUCCESS", resourceCulture);
            }
        }
        internal static string MSG_ASSESSMENTREMEDIATION_TASK_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_ASSESSMENTREMEDIATION_TASK_SUCCESS", resourceCulture);
            }
        }
        internal static string MSG_CONFIGURECREDENTIALS_FAILURE {
            get {
                return ResourceManager.GetString("MSG_CONFIGURECREDENTIALS_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_CONFIGURECREDENTIALS_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_CONFIGURECREDENTIALS_SUCCESS", resourceCulture);
            }
        }
        internal static string MSG_CONFIRMATION {
            get {
                return ResourceManager.GetString("MSG_CONFIRMATION", resourceCulture);
            }
        }
        internal static string MSG_CONTINUE {
            get {
                return ResourceManager.GetString("MSG_CONTINUE", resourceCulture);
            }
        }
        internal static string MSG_COPY_CREDENTIALS_PAST_CANCELLED {
            get {
                return ResourceManager.GetString("MSG_COPY_CREDENTIALS_PAST_CANCELLED", resourceCulture);
            }
       }
        internal static string MSG_COPYCREDENTIALS_FAILURE {
            get {
                return ResourceManager.GetString("MSG_COPYCREDENTIALS_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_COPYCREDENTIALS_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_COPYCREDENTIALS_SUCCESS", resourceCulture);
            }
        }
        internal static string MSG_DELETE_POLICY_FAILURE_LOCKEDBY_OTHER_USER {
            get {
                return ResourceManager.GetString("MSG_DELETE_POLICY_FAILURE_LOCKEDBY_OTHER_USER", resourceCulture);
            }
        }
        internal static string MSG_DELETETASKS_CANCELLED {
            get {
                return ResourceManager.GetString("MSG_DELETETASKS_CANCELLED", resourceCulture);
            }
        }
        internal static string MSG_DELETETASKS_FAILURE {
            get {
                return ResourceManager.GetString("MSG_DELETETASKS_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_DELETETASKS_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_DELETETASKS_SUCCESS", resourceCulture);
            }
        }
        internal static string MSG_DEMO_LICENSE_USAGE {
            get {
                return ResourceManager.GetString("MSG_DEMO_LICENSE_USAGE", resourceCulture);
            }
        }
        internal static string MSG_DEVICE_MULTIPLE_GROUP {
            get {
                return ResourceManager.GetString("MSG_DEVICE_MULTIPLE_GROUP", resourceCulture);
            }
       }
        internal static string MSG_DEVICESALREADYLICENSED {
            get {
                return ResourceManager.GetString("MSG_DEVICESALREADYLICENSED", resourceCulture);
            }
        }
        internal static string MSG_EDITTASK_FAILURE {
            get {
                return ResourceManager.GetString("MSG_EDITTASK_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_EDITTASK_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_EDITTASK_SUCCESS", resourceCulture);
            }
        }
        internal static string MSG_ERRORCONNECTINGLICENSESERVER_FAILURE {
            get {
                return ResourceManager.GetString("MSG_ERRORCONNECTINGLICENSESERVER_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_GENERALSETTINGS_WITHOUTSAVE {
            get {
                return ResourceManager.GetString("MSG_GENERALSETTINGS_WITHOUTSAVE", resourceCulture);
            }
        }
        internal static string MSG_LICENSESASSIGNED_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_LICENSESASSIGNED_SUCCESS", resourceCulture);
            }
       }
        internal static string MSG_MARKDEVICEOLD_FAILURE {
            get {
                return ResourceManager.GetString("MSG_MARKDEVICEOLD_FAILURE", resourceCulture);
            }
       }
        internal static string MSG_MultipleGroups {
            get {
                return ResourceManager.GetString("MSG_MultipleGroups", resourceCulture);
            }
        }
        internal static string MSG_NOLICENSEASSEGNED {
            get {
                return ResourceManager.GetString("MSG_NOLICENSEASSEGNED", resourceCulture);
            }
        }
        internal static string MSG_NOLICENSEAVAILABLE_FAILURE {
            get {
                return ResourceManager.GetString("MSG_NOLICENSEAVAILABLE_FAILURE", resourceCulture);
            }
       }
        internal static string MSG_RENAMEPOLICY_ERROR {
            get {
                return ResourceManager.GetString("MSG_RENAMEPOLICY_ERROR", resourceCulture);
            }
        }
        internal static string MSG_RENAMEPOLICY_FAILURE {
            get {
                return ResourceManager.GetString("MSG_RENAMEPOLICY_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_RENAMEPOLICY_FAILURE_LOCKEDBY_OTHER_USER {
            get {
                return ResourceManager.GetString("MSG_RENAMEPOLICY_FAILURE_LOCKEDBY_OTHER_USER", resourceCulture);
            }
       }
        internal static string MSG_RENAMEPOLICY_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_RENAMEPOLICY_SUCCESS", resourceCulture);
            }
        }
        internal static string MSG_RENAMETASKS_ERROR {
            get {
                return ResourceManager.GetString("MSG_RENAMETASKS_ERROR", resourceCulture);
            }
        }
        internal static string MSG_RENAMETASKS_FAILURE {
            get {
                return ResourceManager.GetString("MSG_RENAMETASKS_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_RENAMETASKS_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_RENAMETASKS_SUCCESS", resourceCulture);
            }
        }
        internal static string MSG_RERUNTASKS_FAILURE {
            get {
                return ResourceManager.GetString("MSG_RERUNTASKS_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_RERUNTASKS_JOBALREADYRUNNING {
            get {
                return ResourceManager.GetString("MSG_RERUNTASKS_JOBALREADYRUNNING", resourceCulture);
            }
        }
        internal static string MSG_RERUNTASKS_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_RERUNTASKS_SUCCESS", resourceCulture);
            }
        }
        internal static string MSG_RESET_CREDENTIALS_CANCELLED {
            get {
                return ResourceManager.GetString("MSG_RESET_CREDENTIALS_CANCELLED", resourceCulture);
            }
       }
        internal static string MSG_RESET_TO_NOT_ASSESSED_CANCELLED {
            get {
                return ResourceManager.GetString("MSG_RESET_TO_NOT_ASSESSED_CANCELLED", resourceCulture);
            }
       }
        internal static string MSG_RESET_TO_NOT_ASSESSED_FAILURE {
            get {
                return ResourceManager.GetString("MSG_RESET_TO_NOT_ASSESSED_FAILURE", resourceCulture);
            }
       }
        internal static string MSG_RESET_TO_NOT_ASSESSED_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_RESET_TO_NOT_ASSESSED_SUCCESS", resourceCulture);
            }
       }
        internal static string MSG_RESETCREDENTIALS_FAILURE {
            get {
                return ResourceManager.GetString("MSG_RESETCREDENTIALS_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_RESETCREDENTIALS_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_RESETCREDENTIALS_SUCCESS", resourceCulture);
            }
        }
        internal static string MSG_SCHEDULE_FAILURE {
            get {
                return ResourceManager.GetString("MSG_SCHEDULE_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_SCHEDULE_FAILURE_WITH_SAMENAME {
            get {
                return ResourceManager.GetString("MSG_SCHEDULE_FAILURE_WITH_SAMENAME", resourceCulture);
            }
       }
        internal static string MSG_SMTP_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("MSG_SMTP_NOT_CONFIGURED", resourceCulture);
            }
        }
        internal static string MSG_SSLTLS_DONOT_ENFORCE {
            get {
                return ResourceManager.GetString("MSG_SSLTLS_DONOT_ENFORCE", resourceCulture);
            }
        }
        internal static string MSG_SSLTLS_DONOT_ENFORCE_FAILURE {
            get {
                return ResourceManager.GetString("MSG_SSLTLS_DONOT_ENFORCE_FAILURE", resourceCulture);
            }
       }
        internal static string MSG_SSLTLS_ENFORCE_FAILURE {
            get {
                return ResourceManager.GetString("MSG_SSLTLS_ENFORCE_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_SSLTLS_ENFORCEMENT {
            get {
                return ResourceManager.GetString("MSG_SSLTLS_ENFORCEMENT", resourceCulture);
            }
        }
        internal static string MSG_TASK_DEVICE_GROUP_SELECTED {
            get {
                return ResourceManager.GetString("MSG_TASK_DEVICE_GROUP_SELECTED", resourceCulture);
            }
        }
        internal static string MSG_TASK_ONLY_DEVICE_SELECTED {
            get {
                return ResourceManager.GetString("MSG_TASK_ONLY_DEVICE_SELECTED", resourceCulture);
            }
        }
        internal static string MSG_TASK_ONLY_DEVICE_SELECTED_TITLE {
            get {
                return ResourceManager.GetString("MSG_TASK_ONLY_DEVICE_SELECTED_TITLE", resourceCulture);
            }
       }
        internal static string MSG_VERIFYDEVICE_TITLE {
            get {
                return ResourceManager.GetString("MSG_VERIFYDEVICE_TITLE", resourceCulture);
            }
        }
        internal static string MSG_VERIFYDEVICES_FAILURE {
            get {
                return ResourceManager.GetString("MSG_VERIFYDEVICES_FAILURE", resourceCulture);
            }
        }
        internal static string MSG_VERIFYDEVICES_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_VERIFYDEVICES_SUCCESS", resourceCulture);
            }
        }
        internal static string MultipleGroups {
            get {
                return ResourceManager.GetString("MultipleGroups", resourceCulture);
            }
        }
        internal static string MultipleGroupsFilterText {
            get {
                return ResourceManager.GetString("MultipleGroupsFilterText", resourceCulture);
            }
       }
        internal static string NameContainsSpecialCharectersPlaceholder {
            get {
                return ResourceManager.GetString("NameContainsSpecialCharectersPlaceholder", resourceCulture);
            }
        }
        internal static string NameHeaderText {
            get {
                return ResourceManager.GetString("NameHeaderText", resourceCulture);
            }
       }
        internal static string NetworkConnectionErrorFilterText {
            get {
                return ResourceManager.GetString("NetworkConnectionErrorFilterText", resourceCulture);
            }
        }
        internal static string NetworkConnectionRefusedReasonDisplayText {
            get {
                return ResourceManager.GetString("NetworkConnectionRefusedReasonDisplayText", resourceCulture);
            }
        }
        internal static string NetworkFirmwareVersionHeaderText {
            get {
                return ResourceManager.GetString("NetworkFirmwareVersionHeaderText", resourceCulture);
            }
       }
        internal static string NetworkModelHeaderText {
            get {
                return ResourceManager.GetString("NetworkModelHeaderText", resourceCulture);
            }
        }
        internal static string NetworkTimeoutReasonDisplayText {
            get {
                return ResourceManager.GetString("NetworkTimeoutReasonDisplayText", resourceCulture);
            }
        }
        internal static string NEW_TASK_TITLE {
            get {
                return ResourceManager.GetString("NEW_TASK_TITLE", resourceCulture);
            }
        }
        internal static string NewDeviceHeaderText {
            get {
                return ResourceManager.GetString("NewDeviceHeaderText", resourceCulture);
            }
        }
        internal static string NewDevicesFilterText {
            get {
                return ResourceManager.GetString("NewDevicesFilterText", resourceCulture);
            }
        }
        internal static string NewDisplayText {
            get {
                return ResourceManager.GetString("NewDisplayText", resourceCulture);
            }
        }
        internal static string NewFilterText {
            get {
                return ResourceManager.GetString("NewFilterText", resourceCulture);
            }
        }
        internal static string NewPolicySideNavDisplayText {
            get {
                return ResourceManager.GetString("NewPolicySideNavDisplayText", resourceCulture);
            }
        }
        internal static string NewSerialNumberAddedString {
            get {
                return ResourceManager.GetString("NewSerialNumberAddedString", resourceCulture);
            }
       }
        internal static string NewString {
            get {
                return ResourceManager.GetString("NewString", resourceCulture);
            }
        }
        internal static string NewTaskSideNavDisplayText {
            get {
                return ResourceManager.GetString("NewTaskSideNavDisplayText", resourceCulture);
            }
        }
        internal static string NextRunHeaderText {
            get {
                return ResourceManager.GetString("NextRunHeaderText", resourceCulture);
            }
        }
        internal static string noDeviceNoTask {
            get {
                return ResourceManager.GetString("noDeviceNoTask", resourceCulture);
            }
        }
        internal static string NoDeviceSpecifiedTaskDetail {
            get {
                return ResourceManager.GetString("NoDeviceSpecifiedTaskDetail", resourceCulture);
            }
        }
        internal static string NoFilterText {
            get {
                return ResourceManager.GetString("NoFilterText", resourceCulture);
            }
        }
        internal static string NoInformationConnectivityDisplayText {
            get {
                return ResourceManager.GetString("NoInformationConnectivityDisplayText", resourceCulture);
            }
        }
        internal static string NoInformationConnectivityReportText {
            get {
                return ResourceManager.GetString("NoInformationConnectivityReportText", resourceCulture);
            }
        }
        internal static string NoInformationDeviceStatusText {
            get {
                return ResourceManager.GetString("NoInformationDeviceStatusText", resourceCulture);
            }
       }
        internal static string NoInformationFilterText {
            get {
                return ResourceManager.GetString("NoInformationFilterText", resourceCulture);
            }
        }
        internal static string NoLicensedDeviceSpecifiedTaskDetail {
            get {
                return ResourceManager.GetString("NoLicensedDeviceSpecifiedTaskDetail", resourceCulture);
            }
        }
        internal static string NoneConnectivityDisplayText {
            get {
                return ResourceManager.GetString("NoneConnectivityDisplayText", resourceCulture);
            }
        }
        internal static string NoneCredentialDisplayText {
            get {
                return ResourceManager.GetString("NoneCredentialDisplayText", resourceCulture);
            }
        }
        internal static string noneDisplayText {
            get {
                return ResourceManager.GetString("noneDisplayText", resourceCulture);
            }
        }
        internal static string NoneLicenseConnectionDisplayText {
            get {
                return ResourceManager.GetString("NoneLicenseConnectionDisplayText", resourceCulture);
            }
       }
        internal static string NoneLicenseServerConnectionStatusDisplayText {
            get {
                return ResourceManager.GetString("NoneLicenseServerConnectionStatusDisplayText", resourceCulture);
            }
       }
        internal static string NoneReasonDisplayText {
            get {
                return ResourceManager.GetString("NoneReasonDisplayText", resourceCulture);
            }
        }
        internal static string NoneRemediationDisplayText {
            get {
                return ResourceManager.GetString("NoneRemediationDisplayText", resourceCulture);
            }
        }
        internal static string NoneStatusDisplayText {
            get {
                return ResourceManager.GetString("NoneStatusDisplayText", resourceCulture);
            }
        }
        internal static string NoneSupportDisplayText {
            get {
                return ResourceManager.GetString("NoneSupportDisplayText", resourceCulture);
            }
        }
        internal static string NoneUnsupportedBehaviorDisplayText {
            get {
                return ResourceManager.GetString("NoneUnsupportedBehaviorDisplayText", resourceCulture);
            }
       }
        internal static string NonFipsCACertReasonDisplayText {
            get {
                return ResourceManager.GetString("NonFipsCACertReasonDisplayText", resourceCulture);
            }
        }
        internal static string NonFipsEncryptStrengthReasonDisplayText {
            get {
                return ResourceManager.GetString("NonFipsEncryptStrengthReasonDisplayText", resourceCulture);
            }
       }
        internal static string NonFipsIDCertReasonDisplayText {
            get {
                return ResourceManager.GetString("NonFipsIDCertReasonDisplayText", resourceCulture);
            }
        }
        internal static string NoOfRECODisplayString {
            get {
                return ResourceManager.GetString("NoOfRECODisplayString", resourceCulture);
            }
        }
        internal static string noServicesSelectedForCustomServiceTemplateDisplayText {
            get {
                return ResourceManager.GetString("noServicesSelectedForCustomServiceTemplateDisplayText", resourceCulture);
            }
       }
        internal static string NotAssessedFilterText {
            get {
                return ResourceManager.GetString("NotAssessedFilterText", resourceCulture);
            }
        }
        internal static string NotAssessedReasonHeaderText {
            get {
                return ResourceManager.GetString("NotAssessedReasonHeaderText", resourceCulture);
            }
        }
        internal static string NotAssessedSeverityDisplayText {
            get {
                return ResourceManager.GetString("NotAssessedSeverityDisplayText", resourceCulture);
            }
        }
        internal static string NotEnoughLicenses {
            get {
                return ResourceManager.GetString("NotEnoughLicenses", resourceCulture);
            }
        }
        internal static string NotEnoughLicensesLicenseConnectionDisplayText {
            get {
                return ResourceManager.GetString("NotEnoughLicensesLicenseConnectionDisplayText", resourceCulture);
            }
       }
        internal static string NotEnoughLicensesLicenseServerConnectionStatusDisplayText {
            get {
                return ResourceManager.GetString("NotEnoughLicensesLicenseServerConnectionStatusDisplayText", resourceCulture);
            }
       }
        internal static string NotFoundPolicyDisplayText {
            get {
                return ResourceManager.GetString("NotFoundPolicyDisplayText", resourceCulture);
            }
       }
        internal static string NotImplementedReasonDisplayText {
            get {
                return ResourceManager.GetString("NotImplementedReasonDisplayText", resourceCulture);
            }
        }
        internal static string NotReachableConnectivityDisplayText {
            get {
                return ResourceManager.GetString("NotReachableConnectivityDisplayText", resourceCulture);
            }
        }
        internal static string NotTriedCredentialDisplayText {
            get {
                return ResourceManager.GetString("NotTriedCredentialDisplayText", resourceCulture);
            }
        }
        internal static string NotTriedCredentialReadOnlyDisplayText {
            get {
                return ResourceManager.GetString("NotTriedCredentialReadOnlyDisplayText", resourceCulture);
            }
       }
        internal static string notValidRemoteIpDisplayText {
            get {
                return ResourceManager.GetString("notValidRemoteIpDisplayText", resourceCulture);
            }
        }
        internal static string NotValidStatusDisplayText {
            get {
                return ResourceManager.GetString("NotValidStatusDisplayText", resourceCulture);
            }
        }
        internal static string NotVerifiedFilterText {
            get {
                return ResourceManager.GetString("NotVerifiedFilterText", resourceCulture);
            }
        }
        internal static string NoValidDevicesToProcessTaskDetail {
            get {
                return ResourceManager.GetString("NoValidDevicesToProcessTaskDetail", resourceCulture);
            }
       }
        internal static string NoValidPolicy {
            get {
                return ResourceManager.GetString("NoValidPolicy", resourceCulture);
            }
        }
        internal static string NoValidPolicyString {
            get {
                return ResourceManager.GetString("NoValidPolicyString", resourceCulture);
            }
        }
        internal static string NoValidRecommendationsTaskDetail {
            get {
                return ResourceManager.GetString("NoValidRecommendationsTaskDetail", resourceCulture);
            }
       }
        internal static string OK_BTN_TEXT {
            get {
                return ResourceManager.GetString("OK_BTN_TEXT", resourceCulture);
            }
        }
        internal static string OnceFilterText {
            get {
                return ResourceManager.GetString("OnceFilterText", resourceCulture);
            }
        }
        internal static string OpenTrustCertEnrollFailCsrReasonDisplayText {
            get {
                return ResourceManager.GetString("OpenTrustCertEnrollFailCsrReasonDisplayText", resourceCulture);
            }
        }
        internal static string OpenTrustParametersNullReasonDisplayText {
            get {
                return ResourceManager.GetString("OpenTrustParametersNullReasonDisplayText", resourceCulture);
            }
       }
        internal static string OpenTrustWebServiceConnectionFailureReasonDisplayText {
            get {
                return ResourceManager.GetString("OpenTrustWebServiceConnectionFailureReasonDisplayText", resourceCulture);
            }
       }
        internal static string OpenTrustWebServiceConnectionInitFailureReasonDisplayText {
            get {
                return ResourceManager.GetString("OpenTrustWebServiceConnectionInitFailureReasonDisplayText", resourceCulture);
            }
       }
        internal static string OperationErrorReasonDisplayText {
            get {
                return ResourceManager.GetString("OperationErrorReasonDisplayText", resourceCulture);
            }
        }
        internal static string OperationNotSupportedReasonDisplayText {
            get {
                return ResourceManager.GetString("OperationNotSupportedReasonDisplayText", resourceCulture);
            }
       }
        internal static string operationUnsuccessfulAsDeviceDeleted {
            get {
                return ResourceManager.GetString("operationUnsuccessfulAsDeviceDeleted", resourceCulture);
            }
       }
        internal static string operationUnsuccessfulAsGroupDeleted {
            get {
                return ResourceManager.GetString("operationUnsuccessfulAsGroupDeleted", resourceCulture);
            }
       }
        internal static string operationUnsuccessfulAsPolicyAlreadyDeleted {
            get {
                return ResourceManager.GetString("operationUnsuccessfulAsPolicyAlreadyDeleted", resourceCulture);
            }
       }
        internal static string operationUnsuccessfulAsTaskAlreadyDeleted {
            get {
                return ResourceManager.GetString("operationUnsuccessfulAsTaskAlreadyDeleted", resourceCulture);
            }
       }
        internal static string OrganizationNameNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("OrganizationNameNotFoundReasonDisplayText", resourceCulture);
            }
       }
        internal static string OrganizationUnitNameNotFoundReasonDisplayText {
            get {
                return ResourceManager.GetString("OrganizationUnitNameNotFoundReasonDisplayText", resourceCulture);
            }
       }
        internal static string otherCredentials {
            get {
                return ResourceManager.GetString("otherCredentials", resourceCulture);
            }
        }
        internal static string Others {
            get {
                return ResourceManager.GetString("Others", resourceCulture);
            }
        }
        internal static string ParametersNullReasonDisplayText {
            get {
                return ResourceManager.GetString("ParametersNullReasonDisplayText", resourceCulture);
            }
        }
        internal static string ParentTaskRemainDevicesAssessmentAndRemediations {
            get {
                return ResourceManager.GetString("ParentTaskRemainDevicesAssessmentAndRemediations", resourceCulture);
            }
       }
        internal static string ParentTaskRemainDevicesAssessmentOnly {
            get {
                return ResourceManager.GetString("ParentTaskRemainDevicesAssessmentOnly", resourceCulture);
            }
        }
        internal static string ParentTaskRemainDevicesDiscovery {
            get {
                return ResourceManager.GetString("ParentTaskRemainDevicesDiscovery", resourceCulture);
            }
        }
        internal static string ParentTaskRemainDevicesRemediationOnly {
            get {
                return ResourceManager.GetString("ParentTaskRemainDevicesRemediationOnly", resourceCulture);
            }
       }
        internal static string PassedFilterText {
            get {
                return ResourceManager.GetString("PassedFilterText", resourceCulture);
            }
        }
        internal static string PassSeverityDisplayText {
            get {
                return ResourceManager.GetString("PassSeverityDisplayText", resourceCulture);
            }
        }
        internal static string PasswordCannotDetermineReasonDisplayText {
            get {
                return ResourceManager.GetString("PasswordCannotDetermineReasonDisplayText", resourceCulture);
            }
       }
        internal static string PasswordEmptyPlaceHolder {
            get {
                return ResourceManager.GetString("PasswordEmptyPlaceHolder", resourceCulture);
            }
        }
        internal static string PasswordinPolicyisnotCompliantwithPasswordPolicyonthedeviceReasonDisplayText {
            get {
                return ResourceManager.GetString("PasswordinPolicyisnotCompliantwithPasswordPolicyonthedeviceReasonDisplayText" +
                        "", resourceCulture);
            }
       }
        internal static string PasswordisAlreadySetOntheDeviceReasonDisplayText {
            get {
                return ResourceManager.GetString("PasswordisAlreadySetOntheDeviceReasonDisplayText", resourceCulture);
            }
       }
        internal static string PasswordMismatchReasonDisplayText {
            get {
                return ResourceManager.GetString("PasswordMismatchReasonDisplayText", resourceCulture);
            }
        }
        internal static string PasswordNotSetReasonDisplayText {
            get {
                return ResourceManager.GetString("PasswordNotSetReasonDisplayText", resourceCulture);
            }
        }
        internal static string PermissionMismatchReasonDisplayText {
            get {
                return ResourceManager.GetString("PermissionMismatchReasonDisplayText", resourceCulture);
            }
       }
        internal static string PjlAuthorizationFailedReasonDisplayText {
            get {
                return ResourceManager.GetString("PjlAuthorizationFailedReasonDisplayText", resourceCulture);
            }
       }
        internal static string PjlDeviceAccessCommandsDisabledReasonDisplayText {
            get {
                return ResourceManager.GetString("PjlDeviceAccessCommandsDisabledReasonDisplayText", resourceCulture);
            }
       }
        internal static string PlaceholderEnterPort {
            get {
                return ResourceManager.GetString("PlaceholderEnterPort", resourceCulture);
            }
        }
        internal static string PlaceholderEnterServer {
            get {
                return ResourceManager.GetString("PlaceholderEnterServer", resourceCulture);
            }
        }
        internal static string PlaceholderFromEmailAddress {
            get {
                return ResourceManager.GetString("PlaceholderFromEmailAddress", resourceCulture);
            }
        }
        internal static string PlaceHolderSearchInPolicies {
            get {
                return ResourceManager.GetString("PlaceHolderSearchInPolicies", resourceCulture);
            }
       }
        internal static string PlaceHolderSearchInPolicy {
            get {
                return ResourceManager.GetString("PlaceHolderSearchInPolicy", resourceCulture);
            }
        }
        internal static string PlaceHolderSearchInPolicyPreview {
            get {
                return ResourceManager.GetString("PlaceHolderSearchInPolicyPreview", resourceCulture);
            }
       }
        internal static string PlaceHolderSearchInTasks {
            get {
                return ResourceManager.GetString("PlaceHolderSearchInTasks", resourceCulture);
            }
        }
        internal static string PlaceholderSMTPdomain {
            get {
                return ResourceManager.GetString("PlaceholderSMTPdomain", resourceCulture);
            }
        }
        internal static string PlaceholderSMTPUsername {
            get {
                return ResourceManager.GetString("PlaceholderSMTPUsername", resourceCulture);
            }
       }
        internal static string PoliciesSideNavDisplayText {
            get {
                return ResourceManager.GetString("PoliciesSideNavDisplayText", resourceCulture);
            }
        }
        internal static string policyConfirmDeleteTitleString {
            get {
                return ResourceManager.GetString("policyConfirmDeleteTitleString", resourceCulture);
            }
       }
        internal static string policyConfirmDeleteWarningMsgString {
            get {
                return ResourceManager.GetString("policyConfirmDeleteWarningMsgString", resourceCulture);
            }
       }
        internal static string policyDeletionCancelledString {
            get {
                return ResourceManager.GetString("policyDeletionCancelledString", resourceCulture);
            }
       }
        internal static string PolicyEditorDisplayText {
            get {
                return ResourceManager.GetString("PolicyEditorDisplayText", resourceCulture);
            }
        }
    }
}

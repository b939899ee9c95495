namespace LocksmithBusinessLogic.Localization {
    internal partial class ResourcesStrings {
        
        internal static string PolicyHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicyHeaderText", resourceCulture);
            }
        }
        
        internal static string PolicyItemHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicyItemHeaderText", resourceCulture);
            }
        }
        
        internal static string PolicyItemsAssessedGridHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicyItemsAssessedGridHeaderText", resourceCulture);
            }
        }
        
        internal static string PolicyItemsAssessedLine1HeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicyItemsAssessedLine1HeaderText", resourceCulture);
            }
        }
        
        internal static string PolicyItemsAssessedLine2HeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicyItemsAssessedLine2HeaderText", resourceCulture);
            }
        }
        
        internal static string PolicyNotFoundReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicyNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string PolicyRequestTimedOutReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicyRequestTimedOutReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string PolicySetBlankPolicyTypeDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicySetBlankPolicyTypeDisplayText", resourceCulture);
            }
        }
        
        internal static string PolicySetHPBestPolicyTypeDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicySetHPBestPolicyTypeDisplayText", resourceCulture);
            }
        }
        
        internal static string PolicySetHPDemoPolicyTypeDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicySetHPDemoPolicyTypeDisplayText", resourceCulture);
            }
        }
        
        internal static string PolicySetHPPartnersPolicyTypeDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicySetHPPartnersPolicyTypeDisplayText", resourceCulture);
            }
        }
        
        internal static string PolicySetInstantOnAllowRemediationMsg {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicySetInstantOnAllowRemediationMsg", resourceCulture);
            }
        }
        
        internal static string PolicyValueHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PolicyValueHeaderText", resourceCulture);
            }
        }
        
        internal static string PossibleRemediationsTaskDetail {
            get {
                return ResourcesStrings.ResourceManager.GetString("PossibleRemediationsTaskDetail", resourceCulture);
            }
        }
        
        internal static string preSharedKeyDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("preSharedKeyDisplayText", resourceCulture);
            }
        }
        
        internal static string PreventunintentionalremediationDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PreventunintentionalremediationDisplayText", resourceCulture);
            }
        }
        
        internal static string PreviousSeverityDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PreviousSeverityDisplayText", resourceCulture);
            }
        }
        
        internal static string privacyPassphrase {
            get {
                return ResourcesStrings.ResourceManager.GetString("privacyPassphrase", resourceCulture);
            }
        }
        
        internal static string privacyProtocol {
            get {
                return ResourcesStrings.ResourceManager.GetString("privacyProtocol", resourceCulture);
            }
        }
        
        internal static string PSKDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("PSKDisplayText", resourceCulture);
            }
        }
        
        internal static string radioButton12HrTimeFormatText {
            get {
                return ResourcesStrings.ResourceManager.GetString("radioButton12HrTimeFormatText", resourceCulture);
            }
        }
        
        internal static string radioButton24HrTimeFormatText {
            get {
                return ResourcesStrings.ResourceManager.GetString("radioButton24HrTimeFormatText", resourceCulture);
            }
        }
        
        internal static string radioButtonAllowRemediationText {
            get {
                return ResourcesStrings.ResourceManager.GetString("radioButtonAllowRemediationText", resourceCulture);
            }
        }
        
        internal static string radioButtonDisableRemediationText {
            get {
                return ResourcesStrings.ResourceManager.GetString("radioButtonDisableRemediationText", resourceCulture);
            }
        }
        
        internal static string RangeDiscoveryEndIPRangeEmpty {
            get {
                return ResourcesStrings.ResourceManager.GetString("RangeDiscoveryEndIPRangeEmpty", resourceCulture);
            }
        }
        
        internal static string RangeDiscoveryIPRangeInvalid {
            get {
                return ResourcesStrings.ResourceManager.GetString("RangeDiscoveryIPRangeInvalid", resourceCulture);
            }
        }
        
        internal static string RangeDiscoveryStartIPRangeEmpty {
            get {
                return ResourcesStrings.ResourceManager.GetString("RangeDiscoveryStartIPRangeEmpty", resourceCulture);
            }
        }
        
        internal static string RecommendationsHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("RecommendationsHeaderText", resourceCulture);
            }
        }
        
        internal static string recvPortEmptyOrInvalidInputDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("recvPortEmptyOrInvalidInputDisplayText", resourceCulture);
            }
        }
        
        internal static string recvPortInvalidRangeEnteredDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("recvPortInvalidRangeEnteredDisplayText", resourceCulture);
            }
        }
        
        internal static string recvSpecificPortEmptyOrInvalidInputDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("recvSpecificPortEmptyOrInvalidInputDisplayText", resourceCulture);
            }
        }
        
        internal static string RemainingAssessmentsTaskDetail {
            get {
                return ResourcesStrings.ResourceManager.GetString("RemainingAssessmentsTaskDetail", resourceCulture);
            }
        }
        
        internal static string RemainingRemediationsTaskDetail {
            get {
                return ResourcesStrings.ResourceManager.GetString("RemainingRemediationsTaskDetail", resourceCulture);
            }
        }
        
        internal static string RemainingVerificationsTaskDetail {
            get {
                return ResourcesStrings.ResourceManager.GetString("RemainingVerificationsTaskDetail", resourceCulture);
            }
        }
        
        internal static string RemediationHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("RemediationHeaderText", resourceCulture);
            }
        }
        
        internal static string RemediationNotLicensedDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("RemediationNotLicensedDisplayText", resourceCulture);
            }
        }
        
        internal static string RemediationoptionDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("RemediationoptionDisplayText", resourceCulture);
            }
        }
        
        internal static string remoteAddressInvalidIPAddressEnteredInRangeDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("remoteAddressInvalidIPAddressEnteredInRangeDisplayText", resourceCulture);
            }
        }
        
        internal static string remoteDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("remoteDisplayText", resourceCulture);
            }
        }
        
        internal static string remoteInvalidIPAddressRangeDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("remoteInvalidIPAddressRangeDisplayText", resourceCulture);
            }
        }
        
        internal static string remoteInvalidNetworkRangeDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("remoteInvalidNetworkRangeDisplayText", resourceCulture);
            }
        }
        
        internal static string remoteInvalidNetworkTypeDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("remoteInvalidNetworkTypeDisplayText", resourceCulture);
            }
        }
        
        internal static string removedDEVICESFROMGROUP_FAILURE {
            get {
                return ResourcesStrings.ResourceManager.GetString("removedDEVICESFROMGROUP_FAILURE", resourceCulture);
            }
        }
        
        internal static string removedDEVICESFROMGROUP_SUCCESS {
            get {
                return ResourcesStrings.ResourceManager.GetString("removedDEVICESFROMGROUP_SUCCESS", resourceCulture);
            }
        }
        
        internal static string RemoveDeviceConfirmationDisplayText1 {
            get {
                return ResourcesStrings.ResourceManager.GetString("RemoveDeviceConfirmationDisplayText1", resourceCulture);
            }
        }
        
        internal static string RemoveDeviceConfirmationDisplayText2 {
            get {
                return ResourcesStrings.ResourceManager.GetString("RemoveDeviceConfirmationDisplayText2", resourceCulture);
            }
        }
        
        internal static string removeDevicesFromNonHierarchy_SUCCESS {
            get {
                return ResourcesStrings.ResourceManager.GetString("removeDevicesFromNonHierarchy_SUCCESS", resourceCulture);
            }
        }
        
        internal static string RemoveLicenseInternalServerErrorString {
            get {
                return ResourcesStrings.ResourceManager.GetString("RemoveLicenseInternalServerErrorString", resourceCulture);
            }
        }
        
        internal static string RenameGroupTitleDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("RenameGroupTitleDisplayText", resourceCulture);
            }
        }
        
        internal static string RenameTaskHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("RenameTaskHeaderText", resourceCulture);
            }
        }
        
        internal static string ReportFromDateEmpty {
            get {
                return ResourcesStrings.ResourceManager.GetString("ReportFromDateEmpty", resourceCulture);
            }
        }
        
        internal static string ReportFromDateNull {
            get {
                return ResourcesStrings.ResourceManager.GetString("ReportFromDateNull", resourceCulture);
            }
        }
        
        internal static string ReportOnlyRemediationDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("ReportOnlyRemediationDisplayText", resourceCulture);
            }
        }
        
        internal static string reportsAssessedConsolidateDescriptionDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("reportsAssessedConsolidateDescriptionDisplayText", resourceCulture);
            }
        }
        
        internal static string ReportsFromDateGreaterThanTo {
            get {
                return ResourcesStrings.ResourceManager.GetString("ReportsFromDateGreaterThanTo", resourceCulture);
            }
        }
        
        internal static string ReportsInvalidReportType {
            get {
                return ResourcesStrings.ResourceManager.GetString("ReportsInvalidReportType", resourceCulture);
            }
        }
        
        internal static string reportsRecommendationsConsolidateDescriptionDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("reportsRecommendationsConsolidateDescriptionDisplayText", resourceCulture);
            }
        }
        
        internal static string reportsRemediationConsolidateDescriptionDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("reportsRemediationConsolidateDescriptionDisplayText", resourceCulture);
            }
        }
        
        internal static string ReportToDateEmpty {
            get {
                return ResourcesStrings.ResourceManager.GetString("ReportToDateEmpty", resourceCulture);
            }
        }
        
        internal static string ReportToDateNull {
            get {
                return ResourcesStrings.ResourceManager.GetString("ReportToDateNull", resourceCulture);
            }
        }
        
        internal static string ReportTypeDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("ReportTypeDisplayText", resourceCulture);
            }
        }
        
        internal static string ReportTypeHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("ReportTypeHeaderText", resourceCulture);
            }
        }
        
        internal static string RESET_CREDENTIALS_CONFIRM_TITLE {
            get {
                return ResourcesStrings.ResourceManager.GetString("RESET_CREDENTIALS_CONFIRM_TITLE", resourceCulture);
            }
        }
        
        internal static string RESET_CREDENTIALS_CONFIRM_WARNING_MSG {
            get {
                return ResourcesStrings.ResourceManager.GetString("RESET_CREDENTIALS_CONFIRM_WARNING_MSG", resourceCulture);
            }
        }
        
        internal static string RESET_TO_NOT_ASSESSED_CONFIRM_TITLE {
            get {
                return ResourcesStrings.ResourceManager.GetString("RESET_TO_NOT_ASSESSED_CONFIRM_TITLE", resourceCulture);
            }
        }
        
        internal static string RESET_TO_NOT_ASSESSED_CONFIRM_WARNING_MSG {
            get {
                return ResourcesStrings.ResourceManager.GetString("RESET_TO_NOT_ASSESSED_CONFIRM_WARNING_MSG", resourceCulture);
            }
        }
        
        internal static string ResolveIpToHostNameRequired {
            get {
                return ResourcesStrings.ResourceManager.GetString("ResolveIpToHostNameRequired", resourceCulture);
            }
        }
        
        internal static string RestrictRemoveDevicesFromAutoGroup_SUCCESS {
            get {
                return ResourcesStrings.ResourceManager.GetString("RestrictRemoveDevicesFromAutoGroup_SUCCESS", resourceCulture);
            }
        }
        
        internal static string RiskHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("RiskHeaderText", resourceCulture);
            }
        }
        
        internal static string RiskMedium {
            get {
                return ResourcesStrings.ResourceManager.GetString("RiskMedium", resourceCulture);
            }
        }
        
        internal static string RoleContainMismatchReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("RoleContainMismatchReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string RoleHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("RoleHeaderText", resourceCulture);
            }
        }
        
        internal static string RoleMismatchReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("RoleMismatchReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string sameIpForLocalAndRemoteDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("sameIpForLocalAndRemoteDisplayText", resourceCulture);
            }
        }
        
        internal static string SanNotFoundReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SanNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SanNotSupportedCsrReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SanNotSupportedCsrReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string ScheduledByHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("ScheduledByHeaderText", resourceCulture);
            }
        }
        
        internal static string ScheduledFilterText {
            get {
                return ResourcesStrings.ResourceManager.GetString("ScheduledFilterText", resourceCulture);
            }
        }
        
        internal static string selectAtLeastOneAuthenticationMethodPhase1DisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectAtLeastOneAuthenticationMethodPhase1DisplayText", resourceCulture);
            }
        }
        
        internal static string selectAtLeastOneAuthenticationMethodPhase2ForAhDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectAtLeastOneAuthenticationMethodPhase2ForAhDisplayText", resourceCulture);
            }
        }
        
        internal static string selectAtLeastOneDhGroupPhase1DisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectAtLeastOneDhGroupPhase1DisplayText", resourceCulture);
            }
        }
        
        internal static string selectAtleastOneDhGroupPhase2DisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectAtleastOneDhGroupPhase2DisplayText", resourceCulture);
            }
        }
        
        internal static string selectAtLeastOneEncryptionMethodPhase1DisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectAtLeastOneEncryptionMethodPhase1DisplayText", resourceCulture);
            }
        }
        
        internal static string selectAtleastOneEncryptionOrAuthenticationMethodForPhase2 {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectAtleastOneEncryptionOrAuthenticationMethodForPhase2", resourceCulture);
            }
        }
        
        internal static string selectAtleastOneEncryptionOrAuthenticationMethodForPhase2DisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectAtleastOneEncryptionOrAuthenticationMethodForPhase2DisplayText", resourceCulture);
            }
        }
        
        internal static string SelectCerificateMessageDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SelectCerificateMessageDisplayText", resourceCulture);
            }
        }
        
        internal static string SelectCerificateViewBtnText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SelectCerificateViewBtnText", resourceCulture);
            }
        }
        
        internal static string SelectCertificateTitleDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SelectCertificateTitleDisplayText", resourceCulture);
            }
        }
        
        internal static string selectedAddressTemplateCannotBeDeleted {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectedAddressTemplateCannotBeDeleted", resourceCulture);
            }
        }
        
        internal static string SelectedGroupDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SelectedGroupDisplayText", resourceCulture);
            }
        }
        
        internal static string SelectedGroups {
            get {
                return ResourcesStrings.ResourceManager.GetString("SelectedGroups", resourceCulture);
            }
        }
        
        internal static string selectedIPSecTemplateCannotBeDeleted {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectedIPSecTemplateCannotBeDeleted", resourceCulture);
            }
        }
        
        internal static string selectedServiceCannotBeDeleted {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectedServiceCannotBeDeleted", resourceCulture);
            }
        }
        
        internal static string selectedServiceTemplateCannotBeDeleted {
            get {
                return ResourcesStrings.ResourceManager.GetString("selectedServiceTemplateCannotBeDeleted", resourceCulture);
            }
        }
        
        internal static string SelectGroup {
            get {
                return ResourcesStrings.ResourceManager.GetString("SelectGroup", resourceCulture);
            }
        }
        
        internal static string SelectGroups {
            get {
                return ResourcesStrings.ResourceManager.GetString("SelectGroups", resourceCulture);
            }
        }
        
        internal static string SelectParentGroup {
            get {
                return ResourcesStrings.ResourceManager.GetString("SelectParentGroup", resourceCulture);
            }
        }
        
        internal static string SELECTPOLICY {
            get {
                return ResourcesStrings.ResourceManager.GetString("SELECTPOLICY", resourceCulture);
            }
        }
        
        internal static string SelectQuickSettingsListItem {
            get {
                return ResourcesStrings.ResourceManager.GetString("SelectQuickSettingsListItem", resourceCulture);
            }
        }
        
        internal static string sendPortEmptyOrInvalidInputDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("sendPortEmptyOrInvalidInputDisplayText", resourceCulture);
            }
        }
        
        internal static string sendPortInvalidrangeEnteredDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("sendPortInvalidrangeEnteredDisplayText", resourceCulture);
            }
        }
        
        internal static string sendSpecificPortEmptyOrInvalidInputDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("sendSpecificPortEmptyOrInvalidInputDisplayText", resourceCulture);
            }
        }
        
        internal static string sendToFolder_ConfigureDefaultJobSettings {
            get {
                return ResourcesStrings.ResourceManager.GetString("sendToFolder_ConfigureDefaultJobSettings", resourceCulture);
            }
        }
        
        internal static string SerialNumberHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SerialNumberHeaderText", resourceCulture);
            }
        }
        
        internal static string ServerBusyReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("ServerBusyReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string serviceCreatedDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("serviceCreatedDisplayText", resourceCulture);
            }
        }
        
        internal static string serviceNameContainsSpecialCharactersDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("serviceNameContainsSpecialCharactersDisplayText", resourceCulture);
            }
        }
        
        internal static string serviceTemplateDeletedSuccessfullyDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("serviceTemplateDeletedSuccessfullyDisplayText", resourceCulture);
            }
        }
        
        internal static string serviceTemplateNameContainsSpecialCharactersDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("serviceTemplateNameContainsSpecialCharactersDisplayText", resourceCulture);
            }
        }
        
        internal static string setAdminEWS {
            get {
                return ResourcesStrings.ResourceManager.GetString("setAdminEWS", resourceCulture);
            }
        }
        
        internal static string setAdminPassword {
            get {
                return ResourcesStrings.ResourceManager.GetString("setAdminPassword", resourceCulture);
            }
        }
        
        internal static string setBooladerPassword {
            get {
                return ResourcesStrings.ResourceManager.GetString("setBooladerPassword", resourceCulture);
            }
        }
        
        internal static string setFileSystemPassword {
            get {
                return ResourcesStrings.ResourceManager.GetString("setFileSystemPassword", resourceCulture);
            }
        }
        
        internal static string setPJLPassword {
            get {
                return ResourcesStrings.ResourceManager.GetString("setPJLPassword", resourceCulture);
            }
        }
        
        internal static string setReadWriteCommunityName {
            get {
                return ResourcesStrings.ResourceManager.GetString("setReadWriteCommunityName", resourceCulture);
            }
        }
        
        internal static string setv1ReadCommunityName {
            get {
                return ResourcesStrings.ResourceManager.GetString("setv1ReadCommunityName", resourceCulture);
            }
        }
        
        internal static string setV3Credential {
            get {
                return ResourcesStrings.ResourceManager.GetString("setV3Credential", resourceCulture);
            }
        }
        
        internal static string SetVerifyFailedReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SetVerifyFailedReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SeverityHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SeverityHeaderText", resourceCulture);
            }
        }
        
        internal static string SHA1DisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SHA1DisplayText", resourceCulture);
            }
        }
        
        internal static string SHA256DisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SHA256DisplayText", resourceCulture);
            }
        }
        
        internal static string SHA384DIsplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SHA384DIsplayText", resourceCulture);
            }
        }
        
        internal static string SHA512DisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SHA512DisplayText", resourceCulture);
            }
        }
        
        internal static string SignInHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SignInHeaderText", resourceCulture);
            }
        }
        
        internal static string SnmpAuthorizationFailedReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SnmpAuthorizationFailedReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string snmpCredential {
            get {
                return ResourcesStrings.ResourceManager.GetString("snmpCredential", resourceCulture);
            }
        }
        
        internal static string SnmpReadOnlyModeReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SnmpReadOnlyModeReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SnmpV1V2DisabledReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SnmpV1V2DisabledReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SnmpV3EnabledFailureForNonCompliantPasswordReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SnmpV3EnabledFailureForNonCompliantPasswordReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string SnmpV3NonFipsAlgorithmReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("SnmpV3NonFipsAlgorithmReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string Snmpv3PassphraseshoulddifferfromSnmpV3UsernameReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("Snmpv3PassphraseshoulddifferfromSnmpV3UsernameReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string specialCharactersEnteredForPSkDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("specialCharactersEnteredForPSkDisplayText", resourceCulture);
            }
        }
        
        internal static string StartDateDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("StartDateDisplayText", resourceCulture);
            }
        }
        
        internal static string StartTimeInPast {
            get {
                return ResourcesStrings.ResourceManager.GetString("StartTimeInPast", resourceCulture);
            }
        }
        
        internal static string StateNotFoundReasonDisplayText {
            get {
                return ResourcesStrings.ResourceManager.GetString("StateNotFoundReasonDisplayText", resourceCulture);
            }
        }
        
        internal static string StatsWith {
            get {
                return ResourcesStrings.ResourceManager.GetString("StatsWith", resourceCulture);
            }
        }
        
        internal static string Status {
            get {
                return ResourcesStrings.ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        internal static string StatusBadRequest {
            get {
                return ResourcesStrings.ResourceManager.GetString("StatusBadRequest", resourceCulture);
            }
        }
        
        internal static string StatusConflict {
            get {
                return ResourcesStrings.ResourceManager.GetString("StatusConflict", resourceCulture);
            }
        }
        
        internal static string StatusForbidden {
            get {
                return ResourcesStrings.ResourceManager.GetString("StatusForbidden", resourceCulture);
            }
        }
        
        internal static string StatusGenericError {
            get {
                return ResourcesStrings.ResourceManager.GetString("StatusGenericError", resourceCulture);
            }
        }
        
        internal static string StatusHeaderText {
            get {
                return ResourcesStrings.ResourceManager.GetString("StatusHeaderText", resourceCulture);
            }
        }
        
        internal static string StatusNotFound {
            get {
                return ResourcesStrings.ResourceManager.GetString("StatusNotFound", resourceCulture);
            }
        }
        
        internal static string StatusRequestOK {
            get {
                return ResourcesStrings.ResourceManager.GetString("StatusRequestOK", resourceCulture);
            }
        }
        
        internal static string StatusRequestSuccess {
            get {
                return ResourcesStrings.ResourceManager.GetString("StatusRequestSuccess", resourceCulture);
            }
        }
        
        internal static string StatusUnauthorized {
            get {
                return ResourcesStrings.ResourceManager.GetString("StatusUnauthorized", resourceCulture);
            }
        }
        
        internal static string stringA {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringA", resourceCulture);
            }
        }
        
        internal static string stringAbout {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAbout", resourceCulture);
            }
        }
        
        internal static string stringAccessDenied {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAccessDenied", resourceCulture);
            }
        }
        
        internal static string stringActivePolicy {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringActivePolicy", resourceCulture);
            }
        }
        
        internal static string stringActivePolicyDelete {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringActivePolicyDelete", resourceCulture);
            }
        }
        
        internal static string stringActivePolicyDeleteMsg {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringActivePolicyDeleteMsg", resourceCulture);
            }
        }
        
        internal static string stringActivePolicyIndicator {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringActivePolicyIndicator", resourceCulture);
            }
        }
        
        internal static string stringAdd {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAdd", resourceCulture);
            }
        }
        
        internal static string stringAddCustomRole {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAddCustomRole", resourceCulture);
            }
        }
        
        internal static string stringAddDeviceProgressBar {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAddDeviceProgressBar", resourceCulture);
            }
        }
        
        internal static string stringAddDeviceProgressTime {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAddDeviceProgressTime", resourceCulture);
            }
        }
        
        internal static string stringAddingDevices {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAddingDevices", resourceCulture);
            }
        }
        
        internal static string stringAddItem {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAddItem", resourceCulture);
            }
        }
        
        internal static string stringAddLicenses {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAddLicenses", resourceCulture);
            }
        }
        
        internal static string stringAddressList {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAddressList", resourceCulture);
            }
        }
        
        internal static string stringAddRoleTitle {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAddRoleTitle", resourceCulture);
            }
        }
        
        internal static string stringAddtoGroup {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAddtoGroup", resourceCulture);
            }
        }
        
        internal static string stringAddUserGroup {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringAddUserGroup", resourceCulture);
            }
        }
        
        internal static string stringadmin {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin", resourceCulture);
            }
        }
        
        internal static string stringadmin_ConfigurationStatusMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_ConfigurationStatusMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_CopyPrintSettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_CopyPrintSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_CopySettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_CopySettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_DateTimeMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_DateTimeMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_DigitalSendEmailSettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_DigitalSendEmailSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_DigitalSendSettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_DigitalSendSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_DisplaySettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_DisplaySettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_EnergySettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_EnergySettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_FaxArchiveAndForwardingMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_FaxArchiveAndForwardingMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_FaxReceiveSettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_FaxReceiveSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_FaxReportsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_FaxReportsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_FaxSendSettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_FaxSendSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_FaxSettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_FaxSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_GeneralSettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_GeneralSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_ManageStoredJobs {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_ManageStoredJobs", resourceCulture);
            }
        }
        
        internal static string stringadmin_ManageSuppliesMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_ManageSuppliesMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_ManageTraysMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_ManageTraysMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_NetworkProtocolsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_NetworkProtocolsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_NetworkSettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_NetworkSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_OtherPagesMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_OtherPagesMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_PrintFromUSBMassStorageSettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_PrintFromUSBMassStorageSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_PrintOptionsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_PrintOptionsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_PrintQualityMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_PrintQualityMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_PrintSettingsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_PrintSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringadmin_ReportsMenu {
            get {
                return ResourcesStrings.ResourceManager.GetString("stringadmin_ReportsMenu", resourceCulture);
            }
        }
    }
}

namespace LocksmithBusinessLogic.Localization {
    internal partial class ResourcesStrings {

        internal static string stringadmin_ResetsMenu {
            get {
                return ResourceManager.GetString("stringadmin_ResetsMenu", resourceCulture);
            }
        }

        internal static string stringadmin_ResetSuppliesMenu {
            get {
                return ResourceManager.GetString("stringadmin_ResetSuppliesMenu", resourceCulture);
            }
        }

        internal static string stringadmin_RestoreFactorySettingsMenu {
            get {
                return ResourceManager.GetString("stringadmin_RestoreFactorySettingsMenu", resourceCulture);
            }
        }

        internal static string stringadmin_RetrieveFaxDiagnosticData {
            get {
                return ResourceManager.GetString("stringadmin_RetrieveFaxDiagnosticData", resourceCulture);
            }
        }

        internal static string stringadmin_SaveToUSBMassStorageSettingsMenu {
            get {
                return ResourceManager.GetString("stringadmin_SaveToUSBMassStorageSettingsMenu", resourceCulture);
            }
        }

        internal static string stringadmin_SendToFolderSettingsMenu {
            get {
                return ResourceManager.GetString("stringadmin_SendToFolderSettingsMenu", resourceCulture);
            }
        }

        internal static string stringadmin_SuppliesStatusMenu {
            get {
                return ResourceManager.GetString("stringadmin_SuppliesStatusMenu", resourceCulture);
            }
        }

        internal static string stringadmin_TroubleshootingMenu {
            get {
                return ResourceManager.GetString("stringadmin_TroubleshootingMenu", resourceCulture);
            }
        }

        internal static string stringadmin_UsageMenu {
            get {
                return ResourceManager.GetString("stringadmin_UsageMenu", resourceCulture);
            }
        }

        internal static string stringAdminPasswordHash {
            get {
                return ResourceManager.GetString("stringAdminPasswordHash", resourceCulture);
            }
        }

        internal static string stringAdvancedSettings {
            get {
                return ResourceManager.GetString("stringAdvancedSettings", resourceCulture);
            }
        }

        internal static string stringAlert {
            get {
                return ResourceManager.GetString("stringAlert", resourceCulture);
            }
        }

        internal static string stringAll {
            get {
                return ResourceManager.GetString("stringAll", resourceCulture);
            }
        }

        internal static string stringAllDevices {
            get {
                return ResourceManager.GetString("stringAllDevices", resourceCulture);
            }
        }

        internal static string stringAllDevicesGroup {
            get {
                return ResourceManager.GetString("stringAllDevicesGroup", resourceCulture);
            }
        }

        internal static string stringAllGroups {
            get {
                return ResourceManager.GetString("stringAllGroups", resourceCulture);
            }
        }

        internal static string stringAllSearchLabel {
            get {
                return ResourceManager.GetString("stringAllSearchLabel", resourceCulture);
            }
        }

        internal static string stringAllSearchType {
            get {
                return ResourceManager.GetString("stringAllSearchType", resourceCulture);
            }
        }

        internal static string stringApplyingQuickSettings {
            get {
                return ResourceManager.GetString("stringApplyingQuickSettings", resourceCulture);
            }
        }

        internal static string stringAssessAndRemediate {
            get {
                return ResourceManager.GetString("stringAssessAndRemediate", resourceCulture);
            }
        }

        internal static string stringAssessAndRemediateWithPeriods {
            get {
                return ResourceManager.GetString("stringAssessAndRemediateWithPeriods", resourceCulture);
            }
        }

        internal static string stringAssessed {
            get {
                return ResourceManager.GetString("stringAssessed", resourceCulture);
            }
        }

        internal static string stringAssessedDevices {
            get {
                return ResourceManager.GetString("stringAssessedDevices", resourceCulture);
            }
        }

        internal static string stringAssessedDevicesDescription {
            get {
                return ResourceManager.GetString("stringAssessedDevicesDescription", resourceCulture);
            }
        }

        internal static string stringAssessedStatus {
            get {
                return ResourceManager.GetString("stringAssessedStatus", resourceCulture);
            }
        }

        internal static string stringAssessedStatusByPolicyItems {
            get {
                return ResourceManager.GetString("stringAssessedStatusByPolicyItems", resourceCulture);
            }
        }

        internal static string stringAssessedStatusFeatureCategory {
            get {
                return ResourceManager.GetString("stringAssessedStatusFeatureCategory", resourceCulture);
            }
        }

        internal static string stringAssessmentDate {
            get {
                return ResourceManager.GetString("stringAssessmentDate", resourceCulture);
            }
        }

        internal static string stringAssessmentServer {
            get {
                return ResourceManager.GetString("stringAssessmentServer", resourceCulture);
            }
        }

        internal static string stringAssessmentStatus {
            get {
                return ResourceManager.GetString("stringAssessmentStatus", resourceCulture);
            }
        }

        internal static string stringAssessmentStatusByDevices {
            get {
                return ResourceManager.GetString("stringAssessmentStatusByDevices", resourceCulture);
            }
        }

        internal static string stringAssessmentStatusReportInfoLine1 {
            get {
                return ResourceManager.GetString("stringAssessmentStatusReportInfoLine1", resourceCulture);
            }
        }

        internal static string stringAssessmentStatusReportInfoLine2 {
            get {
                return ResourceManager.GetString("stringAssessmentStatusReportInfoLine2", resourceCulture);
            }
        }

        internal static string stringAssessmentSummary {
            get {
                return ResourceManager.GetString("stringAssessmentSummary", resourceCulture);
            }
        }

        internal static string stringAssessOnly {
            get {
                return ResourceManager.GetString("stringAssessOnly", resourceCulture);
            }
        }

        internal static string stringAssessOnlyWithPeriods {
            get {
                return ResourceManager.GetString("stringAssessOnlyWithPeriods", resourceCulture);
            }
        }

        internal static string stringAssignLicenseError {
            get {
                return ResourceManager.GetString("stringAssignLicenseError", resourceCulture);
            }
        }

        internal static string stringAssignLicenses {
            get {
                return ResourceManager.GetString("stringAssignLicenses", resourceCulture);
            }
        }

        internal static string stringAtMost {
            get {
                return ResourceManager.GetString("stringAtMost", resourceCulture);
            }
        }

        internal static string stringAuthentication {
            get {
                return ResourceManager.GetString("stringAuthentication", resourceCulture);
            }
        }

        internal static string stringAuthorized {
            get {
                return ResourceManager.GetString("stringAuthorized", resourceCulture);
            }
        }

        internal static string stringAutoDiscovered {
            get {
                return ResourceManager.GetString("stringAutoDiscovered", resourceCulture);
            }
        }

        internal static string stringAutoDiscovery {
            get {
                return ResourceManager.GetString("stringAutoDiscovery", resourceCulture);
            }
        }

        internal static string stringAutomaticNotification {
            get {
                return ResourceManager.GetString("stringAutomaticNotification", resourceCulture);
            }
        }

        internal static string stringAvailable {
            get {
                return ResourceManager.GetString("stringAvailable", resourceCulture);
            }
        }

        internal static string stringBadAddress {
            get {
                return ResourceManager.GetString("stringBadAddress", resourceCulture);
            }
        }

        internal static string stringBadPolicyNameExport {
            get {
                return ResourceManager.GetString("stringBadPolicyNameExport", resourceCulture);
            }
        }

        internal static string stringBootloaderPwdRange {
            get {
                return ResourceManager.GetString("stringBootloaderPwdRange", resourceCulture);
            }
        }

        internal static string stringBoth {
            get {
                return ResourceManager.GetString("stringBoth", resourceCulture);
            }
        }

        internal static string stringCancel {
            get {
                return ResourceManager.GetString("stringCancel", resourceCulture);
            }
        }

        internal static string stringCannotRemediate {
            get {
                return ResourceManager.GetString("stringCannotRemediate", resourceCulture);
            }
        }

        internal static string stringCategory {
            get {
                return ResourceManager.GetString("stringCategory", resourceCulture);
            }
        }

        internal static string stringCertificateSelected {
            get {
                return ResourceManager.GetString("stringCertificateSelected", resourceCulture);
            }
        }

        internal static string stringCertificateValidity {
            get {
                return ResourceManager.GetString("stringCertificateValidity", resourceCulture);
            }
        }

        internal static string stringCertPickerAddButtonText {
            get {
                return ResourceManager.GetString("stringCertPickerAddButtonText", resourceCulture);
            }
        }

        internal static string stringCertRequired {
            get {
                return ResourceManager.GetString("stringCertRequired", resourceCulture);
            }
        }

        internal static string stringCertStatus {
            get {
                return ResourceManager.GetString("stringCertStatus", resourceCulture);
            }
        }

        internal static string stringCertStatusIcon {
            get {
                return ResourceManager.GetString("stringCertStatusIcon", resourceCulture);
            }
        }

        internal static string stringCharacters {
            get {
                return ResourceManager.GetString("stringCharacters", resourceCulture);
            }
        }

        internal static string stringClearFilters {
            get {
                return ResourceManager.GetString("stringClearFilters", resourceCulture);
            }
        }

        internal static string stringClearTableButton {
            get {
                return ResourceManager.GetString("stringClearTableButton", resourceCulture);
            }
        }

        internal static string stringClearWhiteListUserConfirm {
            get {
                return ResourceManager.GetString("stringClearWhiteListUserConfirm", resourceCulture);
            }
        }

        internal static string stringClientVersion {
            get {
                return ResourceManager.GetString("stringClientVersion", resourceCulture);
            }
        }

        internal static string stringClose {
            get {
                return ResourceManager.GetString("stringClose", resourceCulture);
            }
        }

        internal static string stringColonSeparator {
            get {
                return ResourceManager.GetString("stringColonSeparator", resourceCulture);
            }
        }

        internal static string stringColumnOrganizer {
            get {
                return ResourceManager.GetString("stringColumnOrganizer", resourceCulture);
            }
        }

        internal static string stringCommunityNameTestInvalidInput {
            get {
                return ResourceManager.GetString("stringCommunityNameTestInvalidInput", resourceCulture);
            }
        }

        internal static string stringCommunityNameTestInvalidInputTitle {
            get {
                return ResourceManager.GetString("stringCommunityNameTestInvalidInputTitle", resourceCulture);
            }
        }

        internal static string stringConfigFileTooLarge {
            get {
                return ResourceManager.GetString("stringConfigFileTooLarge", resourceCulture);
            }
        }

        internal static string stringConfigFileUploadFailed {
            get {
                return ResourceManager.GetString("stringConfigFileUploadFailed", resourceCulture);
            }
        }

        internal static string stringConfigFileUploadSuccess {
            get {
                return ResourceManager.GetString("stringConfigFileUploadSuccess", resourceCulture);
            }
        }

        internal static string stringConfigSettings {
            get {
                return ResourceManager.GetString("stringConfigSettings", resourceCulture);
            }
        }

        internal static string stringConfigure {
            get {
                return ResourceManager.GetString("stringConfigure", resourceCulture);
            }
        }

        internal static string stringconfigureDigitalSendServiceSetup {
            get {
                return ResourceManager.GetString("stringconfigureDigitalSendServiceSetup", resourceCulture);
            }
        }

        internal static string stringConfirm {
            get {
                return ResourceManager.GetString("stringConfirm", resourceCulture);
            }
        }

        internal static string stringConfirmDeleteDevice {
            get {
                return ResourceManager.GetString("stringConfirmDeleteDevice", resourceCulture);
            }
        }

        internal static string stringConfirmDeleteDeviceTitle {
            get {
                return ResourceManager.GetString("stringConfirmDeleteDeviceTitle", resourceCulture);
            }
        }

        internal static string stringConfirmGetCommunityName {
            get {
                return ResourceManager.GetString("stringConfirmGetCommunityName", resourceCulture);
            }
        }

        internal static string stringConfirmPassphrase {
            get {
                return ResourceManager.GetString("stringConfirmPassphrase", resourceCulture);
            }
        }

        internal static string stringConfirmPassword {
            get {
                return ResourceManager.GetString("stringConfirmPassword", resourceCulture);
            }
        }

        internal static string stringConfirmPolicyDelete {
            get {
                return ResourceManager.GetString("stringConfirmPolicyDelete", resourceCulture);
            }
        }

        internal static string stringConfirmPolicyDeleteMsg {
            get {
                return ResourceManager.GetString("stringConfirmPolicyDeleteMsg", resourceCulture);
            }
        }

        internal static string stringConfirmPreFix {
            get {
                return ResourceManager.GetString("stringConfirmPreFix", resourceCulture);
            }
        }

        internal static string stringConfirmSetCommunityName {
            get {
                return ResourceManager.GetString("stringConfirmSetCommunityName", resourceCulture);
            }
        }

        internal static string stringConfirmTaskDelete {
            get {
                return ResourceManager.GetString("stringConfirmTaskDelete", resourceCulture);
            }
        }

        internal static string stringConfirmTaskDeleteMsg {
            get {
                return ResourceManager.GetString("stringConfirmTaskDeleteMsg", resourceCulture);
            }
        }

        internal static string stringConnectErrorDeviceFirmwareUpgrade {
            get {
                return ResourceManager.GetString("stringConnectErrorDeviceFirmwareUpgrade", resourceCulture);
            }
        }

        internal static string stringConnectErrorDeviceOffline {
            get {
                return ResourceManager.GetString("stringConnectErrorDeviceOffline", resourceCulture);
            }
        }

        internal static string stringConnectErrorModelNotSupported {
            get {
                return ResourceManager.GetString("stringConnectErrorModelNotSupported", resourceCulture);
            }
        }

        internal static string stringConnectErrorNetworkingFirmwareUpgrade {
            get {
                return ResourceManager.GetString("stringConnectErrorNetworkingFirmwareUpgrade", resourceCulture);
            }
        }

        internal static string stringConnection {
            get {
                return ResourceManager.GetString("stringConnection", resourceCulture);
            }
        }

        internal static string stringConnectionIssueReport {
            get {
                return ResourceManager.GetString("stringConnectionIssueReport", resourceCulture);
            }
        }

        internal static string stringConnectionRefused {
            get {
                return ResourceManager.GetString("stringConnectionRefused", resourceCulture);
            }
        }

        internal static string stringcontacts {
            get {
                return ResourceManager.GetString("stringcontacts", resourceCulture);
            }
        }

        internal static string stringContains {
            get {
                return ResourceManager.GetString("stringContains", resourceCulture);
            }
        }

        internal static string StringContainsSpecialCharectersText {
            get {
                return ResourceManager.GetString("StringContainsSpecialCharectersText", resourceCulture);
            }
        }

        internal static string stringContinue {
            get {
                return ResourceManager.GetString("stringContinue", resourceCulture);
            }
        }

        internal static string stringControlPanelColumn {
            get {
                return ResourceManager.GetString("stringControlPanelColumn", resourceCulture);
            }
        }
        
        internal static string stringConversionError {
            get {
                return ResourceManager.GetString("stringConversionError", resourceCulture);
            }
        }
        
        internal static string stringCopy {
            get {
                return ResourceManager.GetString("stringCopy", resourceCulture);
            }
        }
        
        internal static string stringcopy_Color {
            get {
                return ResourceManager.GetString("stringcopy_Color", resourceCulture);
            }
        }
        
        internal static string stringCopyCredentials {
            get {
                return ResourceManager.GetString("stringCopyCredentials", resourceCulture);
            }
        }
        
        internal static string stringCopyRoleTitle {
            get {
                return ResourceManager.GetString("stringCopyRoleTitle", resourceCulture);
            }
        }
        
        internal static string stringCredentialsChangedReport {
            get {
                return ResourceManager.GetString("stringCredentialsChangedReport", resourceCulture);
            }
        }
        
        internal static string stringCredentialsFailed {
            get {
                return ResourceManager.GetString("stringCredentialsFailed", resourceCulture);
            }
        }
        
        internal static string stringCredentialsNotTried {
            get {
                return ResourceManager.GetString("stringCredentialsNotTried", resourceCulture);
            }
        }
        
        internal static string stringCredentialStatusDetails {
            get {
                return ResourceManager.GetString("stringCredentialStatusDetails", resourceCulture);
            }
        }
        
        internal static string stringCurrentFiltersHeading {
            get {
                return ResourceManager.GetString("stringCurrentFiltersHeading", resourceCulture);
            }
        }
        
        internal static string stringCustomCredentials {
            get {
                return ResourceManager.GetString("stringCustomCredentials", resourceCulture);
            }
        }
        
        internal static string stringCustomDateDisplayText {
            get {
                return ResourceManager.GetString("stringCustomDateDisplayText", resourceCulture);
            }
        }
        
        internal static string stringCustomGroups {
            get {
                return ResourceManager.GetString("stringCustomGroups", resourceCulture);
            }
        }
        
        internal static string stringDashBoard {
            get {
                return ResourceManager.GetString("stringDashBoard", resourceCulture);
            }
        }
        
        internal static string stringDashConnector {
            get {
                return ResourceManager.GetString("stringDashConnector", resourceCulture);
            }
        }
        
        internal static string stringDatabaseAccessError {
            get {
                return ResourceManager.GetString("stringDatabaseAccessError", resourceCulture);
            }
        }
        
        internal static string stringDatabaseError {
            get {
                return ResourceManager.GetString("stringDatabaseError", resourceCulture);
            }
        }
        
        internal static string stringDateErrorDisplayText {
            get {
                return ResourceManager.GetString("stringDateErrorDisplayText", resourceCulture);
            }
        }
        
        internal static string stringDateLastSaved {
            get {
                return ResourceManager.GetString("stringDateLastSaved", resourceCulture);
            }
        }
        
        internal static string stringDateRun {
            get {
                return ResourceManager.GetString("stringDateRun", resourceCulture);
            }
        }
        
        internal static string stringDaysRemaining {
            get {
                return ResourceManager.GetString("stringDaysRemaining", resourceCulture);
            }
        }
        
        internal static string stringDefault {
            get {
                return ResourceManager.GetString("stringDefault", resourceCulture);
            }
        }
        
        internal static string stringDefaultCredentials {
            get {
                return ResourceManager.GetString("stringDefaultCredentials", resourceCulture);
            }
        }
        
        internal static string stringDelete {
            get {
                return ResourceManager.GetString("stringDelete", resourceCulture);
            }
        }
        
        internal static string stringDeletePolicySuccess {
            get {
                return ResourceManager.GetString("stringDeletePolicySuccess", resourceCulture);
            }
        }
        
        internal static string stringDeleteRoleText {
            get {
                return ResourceManager.GetString("stringDeleteRoleText", resourceCulture);
            }
        }
        
        internal static string stringDeleteRoleTitle {
            get {
                return ResourceManager.GetString("stringDeleteRoleTitle", resourceCulture);
            }
        }
        
        internal static string stringDeleteSharedItemInstanceQuestion {
            get {
                return ResourceManager.GetString("stringDeleteSharedItemInstanceQuestion", resourceCulture);
            }
        }
        
        internal static string stringDeleteSharedItemMessage {
            get {
                return ResourceManager.GetString("stringDeleteSharedItemMessage", resourceCulture);
            }
        }
        
        internal static string stringDeleteSharedItemTitle {
            get {
                return ResourceManager.GetString("stringDeleteSharedItemTitle", resourceCulture);
            }
        }
        
        internal static string stringDeleteSuccess {
            get {
                return ResourceManager.GetString("stringDeleteSuccess", resourceCulture);
            }
        }
        
        internal static string stringDeleteUserText {
            get {
                return ResourceManager.GetString("stringDeleteUserText", resourceCulture);
            }
        }
        
        internal static string stringDeleteUserTitle {
            get {
                return ResourceManager.GetString("stringDeleteUserTitle", resourceCulture);
            }
        }
        
        internal static string stringDeletingDevices {
            get {
                return ResourceManager.GetString("stringDeletingDevices", resourceCulture);
            }
        }
        
        internal static string stringDescriptionDiscoverType {
            get {
                return ResourceManager.GetString("stringDescriptionDiscoverType", resourceCulture);
            }
        }
        
        internal static string stringDescriptionEndIP {
            get {
                return ResourceManager.GetString("stringDescriptionEndIP", resourceCulture);
            }
        }
        
        internal static string stringDescriptionForRelatedItemsDisplayText {
            get {
                return ResourceManager.GetString("stringDescriptionForRelatedItemsDisplayText", resourceCulture);
            }
        }
        
        internal static string stringDescriptionForRelatedItemsHelpText {
            get {
                return ResourceManager.GetString("stringDescriptionForRelatedItemsHelpText", resourceCulture);
            }
        }
        
        internal static string stringDescriptionGroupToAdd {
            get {
                return ResourceManager.GetString("stringDescriptionGroupToAdd", resourceCulture);
            }
        }
        
        internal static string stringDescriptionIPorHostName {
            get {
                return ResourceManager.GetString("stringDescriptionIPorHostName", resourceCulture);
            }
        }
        
        internal static string stringDescriptionStartIP {
            get {
                return ResourceManager.GetString("stringDescriptionStartIP", resourceCulture);
            }
        }
        
        internal static string stringDetailedReports {
            get {
                return ResourceManager.GetString("stringDetailedReports", resourceCulture);
            }
        }
        
        internal static string stringDetailsReportAssessedHeader {
            get {
                return ResourceManager.GetString("stringDetailsReportAssessedHeader", resourceCulture);
            }
        }
        
        internal static string stringDetailsReportRecommendationsHeader {
            get {
                return ResourceManager.GetString("stringDetailsReportRecommendationsHeader", resourceCulture);
            }
        }
        
        internal static string stringDetailsReportRemediatedHeader {
            get {
                return ResourceManager.GetString("stringDetailsReportRemediatedHeader", resourceCulture);
            }
        }
        
        internal static string stringDevice {
            get {
                return ResourceManager.GetString("stringDevice", resourceCulture);
            }
        }

        internal static string stringDeviceAdmin {
            get {
                return ResourceManager.GetString("stringDeviceAdmin", resourceCulture);
            }
        }

        internal static string stringDeviceAssessmentSummary {
            get {
                return ResourceManager.GetString("stringDeviceAssessmentSummary", resourceCulture);
            }
        }

        internal static string stringDeviceCredentials {
            get {
                return ResourceManager.GetString("stringDeviceCredentials", resourceCulture);
            }
        }

        internal static string stringDeviceDeletedMessage {
            get {
                return ResourceManager.GetString("stringDeviceDeletedMessage", resourceCulture);
            }
        }

        internal static string stringDeviceFirmwareVersion {
            get {
                return ResourceManager.GetString("stringDeviceFirmwareVersion", resourceCulture);
            }
        }

        internal static string stringDeviceFwNs {
            get {
                return ResourceManager.GetString("stringDeviceFwNs", resourceCulture);
            }
        }

        internal static string stringDeviceFWVersionColumn {
            get {
                return ResourceManager.GetString("stringDeviceFWVersionColumn", resourceCulture);
            }
        }

        internal static string stringDeviceGuestPermission {
            get {
                return ResourceManager.GetString("stringDeviceGuestPermission", resourceCulture);
            }
        }

        internal static string stringDeviceImportError {
            get {
                return ResourceManager.GetString("stringDeviceImportError", resourceCulture);
            }
        }

        internal static string stringDeviceImportError1 {
            get {
                return ResourceManager.GetString("stringDeviceImportError1", resourceCulture);
            }
        }

        internal static string stringDeviceImportError2 {
            get {
                return ResourceManager.GetString("stringDeviceImportError2", resourceCulture);
            }
        }

        internal static string stringDeviceImportError3 {
            get {
                return ResourceManager.GetString("stringDeviceImportError3", resourceCulture);
            }
        }

        internal static string stringDeviceImportError4 {
            get {
                return ResourceManager.GetString("stringDeviceImportError4", resourceCulture);
            }
        }

        internal static string stringDeviceInChildGroup {
            get {
                return ResourceManager.GetString("stringDeviceInChildGroup", resourceCulture);
            }
        }

        internal static string stringDeviceIPAddress {
            get {
                return ResourceManager.GetString("stringDeviceIPAddress", resourceCulture);
            }
        }

        internal static string stringdeviceMaintenance {
            get {
                return ResourceManager.GetString("stringdeviceMaintenance", resourceCulture);
            }
        }

        internal static string stringdeviceMaintenance_ManageSettings {
            get {
                return ResourceManager.GetString("stringdeviceMaintenance_ManageSettings", resourceCulture);
            }
        }

        internal static string stringDeviceName {
            get {
                return ResourceManager.GetString("stringDeviceName", resourceCulture);
            }
        }

        internal static string stringDeviceNotAuthorized {
            get {
                return ResourceManager.GetString("stringDeviceNotAuthorized", resourceCulture);
            }
        }

        internal static string stringDeviceNotSupported {
            get {
                return ResourceManager.GetString("stringDeviceNotSupported", resourceCulture);
            }
        }

        internal static string stringDeviceNs {
            get {
                return ResourceManager.GetString("stringDeviceNs", resourceCulture);
            }
        }

        internal static string stringDeviceOperationErrorTitle {
            get {
                return ResourceManager.GetString("stringDeviceOperationErrorTitle", resourceCulture);
            }
        }

        internal static string stringDevicePresentGroupCountPart1 {
            get {
                return ResourceManager.GetString("stringDevicePresentGroupCountPart1", resourceCulture);
            }
        }

        internal static string stringDevicePresentGroupCountPart2 {
            get {
                return ResourceManager.GetString("stringDevicePresentGroupCountPart2", resourceCulture);
            }
        }

        internal static string stringDeviceProperties {
            get {
                return ResourceManager.GetString("stringDeviceProperties", resourceCulture);
            }
        }

        internal static string stringDevicePropertiesDisplayText {
            get {
                return ResourceManager.GetString("stringDevicePropertiesDisplayText", resourceCulture);
            }
        }

        internal static string stringDeviceRemoved {
            get {
                return ResourceManager.GetString("stringDeviceRemoved", resourceCulture);
            }
        }

        internal static string stringDevices {
            get {
                return ResourceManager.GetString("stringDevices", resourceCulture);
            }
        }

        internal static string stringDevicesAdded {
            get {
                return ResourceManager.GetString("stringDevicesAdded", resourceCulture);
            }
        }

        internal static string stringDevicesAddedOnAnnouncement {
            get {
                return ResourceManager.GetString("stringDevicesAddedOnAnnouncement", resourceCulture);
            }
        }

        internal static string stringDevicesAssessedSummary {
            get {
                return ResourceManager.GetString("stringDevicesAssessedSummary", resourceCulture);
            }
        }

        internal static string stringDevicesBoundary {
            get {
                return ResourceManager.GetString("stringDevicesBoundary", resourceCulture);
            }
        }

        internal static string stringDevicesDisplayText {
            get {
                return ResourceManager.GetString("stringDevicesDisplayText", resourceCulture);
            }
        }

        internal static string stringDeviceSettings {
            get {
                return ResourceManager.GetString("stringDeviceSettings", resourceCulture);
            }
        }

        internal static string stringDevicesNotAssessedSummary {
            get {
                return ResourceManager.GetString("stringDevicesNotAssessedSummary", resourceCulture);
            }
        }

        internal static string stringDevicesRecommendationsSummary {
            get {
                return ResourceManager.GetString("stringDevicesRecommendationsSummary", resourceCulture);
            }
        }

        internal static string stringDevicesRemediatedSummary {
            get {
                return ResourceManager.GetString("stringDevicesRemediatedSummary", resourceCulture);
            }
        }

        internal static string stringDevicesRemoved {
            get {
                return ResourceManager.GetString("stringDevicesRemoved", resourceCulture);
            }
        }

        internal static string stringDeviceStatus {
            get {
                return ResourceManager.GetString("stringDeviceStatus", resourceCulture);
            }
        }

        internal static string stringDeviceStatusIcon {
            get {
                return ResourceManager.GetString("stringDeviceStatusIcon", resourceCulture);
            }
        }

        internal static string stringDevicesToAdd {
            get {
                return ResourceManager.GetString("stringDevicesToAdd", resourceCulture);
            }
        }

        internal static string stringDeviceSupport {
            get {
                return ResourceManager.GetString("stringDeviceSupport", resourceCulture);
            }
        }

        internal static string stringDevicesView {
            get {
                return ResourceManager.GetString("stringDevicesView", resourceCulture);
            }
        }

        internal static string stringDeviceTreeAssignLicense {
            get {
                return ResourceManager.GetString("stringDeviceTreeAssignLicense", resourceCulture);
            }
        }

        internal static string stringDeviceTreeDelete {
            get {
                return ResourceManager.GetString("stringDeviceTreeDelete", resourceCulture);
            }
        }

        internal static string stringDeviceTreeExportDevices {
            get {
                return ResourceManager.GetString("stringDeviceTreeExportDevices", resourceCulture);
            }
        }

        internal static string stringDeviceTreeImportDevices {
            get {
                return ResourceManager.GetString("stringDeviceTreeImportDevices", resourceCulture);
            }
        }

        internal static string stringDeviceTreeNew {
            get {
                return ResourceManager.GetString("stringDeviceTreeNew", resourceCulture);
            }
        }

        internal static string stringDeviceTreeRefresh {
            get {
                return ResourceManager.GetString("stringDeviceTreeRefresh", resourceCulture);
            }
        }

        internal static string stringDeviceTreeRename {
            get {
                return ResourceManager.GetString("stringDeviceTreeRename", resourceCulture);
            }
        }

        internal static string stringDeviceTreeResetToUnassessed {
            get {
                return ResourceManager.GetString("stringDeviceTreeResetToUnassessed", resourceCulture);
            }
        }

        internal static string stringDeviceTreeScheduleAssessment {
            get {
                return ResourceManager.GetString("stringDeviceTreeScheduleAssessment", resourceCulture);
            }
        }

        internal static string stringDeviceTreeSetCredentials {
            get {
                return ResourceManager.GetString("stringDeviceTreeSetCredentials", resourceCulture);
            }
        }

        internal static string stringDeviceTreeVerify {
            get {
                return ResourceManager.GetString("stringDeviceTreeVerify", resourceCulture);
            }
        }

        internal static string stringDeviceUserPermission {
            get {
                return ResourceManager.GetString("stringDeviceUserPermission", resourceCulture);
            }
        }

        internal static string stringDigits {
            get {
                return ResourceManager.GetString("stringDigits", resourceCulture);
            }
        }

        internal static string stringDirtyPolicySave {
            get {
                return ResourceManager.GetString("stringDirtyPolicySave", resourceCulture);
            }
        }

        internal static string stringDirtyPolicyTitle {
            get {
                return ResourceManager.GetString("stringDirtyPolicyTitle", resourceCulture);
            }
        }

        internal static string stringDisableFilters {
            get {
                return ResourceManager.GetString("stringDisableFilters", resourceCulture);
            }
        }

        internal static string stringDiscoverDeviceTitle {
            get {
                return ResourceManager.GetString("stringDiscoverDeviceTitle", resourceCulture);
            }
        }

        internal static string stringDiscovery {
            get {
                return ResourceManager.GetString("stringDiscovery", resourceCulture);
            }
        }

        internal static string stringDiscoveryDate {
            get {
                return ResourceManager.GetString("stringDiscoveryDate", resourceCulture);
            }
        }

        internal static string stringDiscoveryFileInvalidFormat {
            get {
                return ResourceManager.GetString("stringDiscoveryFileInvalidFormat", resourceCulture);
            }
        }

        internal static string stringDiscoverySaveFailureBecauseOfBadCharacter {
            get {
                return ResourceManager.GetString("stringDiscoverySaveFailureBecauseOfBadCharacter", resourceCulture);
            }
        }

        internal static string stringdocumentCapture {
            get {
                return ResourceManager.GetString("stringdocumentCapture", resourceCulture);
            }
        }

        internal static string stringDoNotEnforceSSL_TLSValidation {
            get {
                return ResourceManager.GetString("stringDoNotEnforceSSL/TLSValidation", resourceCulture);
            }
        }

        internal static string stringDoNotEnforceSSLTLSValidation {
            get {
                return ResourceManager.GetString("stringDoNotEnforceSSLTLSValidation", resourceCulture);
            }
        }

        internal static string stringDoNotRemove {
            get {
                return ResourceManager.GetString("stringDoNotRemove", resourceCulture);
            }
        }
    }
}

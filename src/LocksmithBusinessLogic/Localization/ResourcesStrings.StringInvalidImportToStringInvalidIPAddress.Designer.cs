namespace LocksmithBusinessLogic.Localization {
    internal partial class ResourcesStrings {
        
        internal static string stringInvalidImportPolicy {
            get {
                return ResourceManager.GetString("stringInvalidImportPolicy", resourceCulture);
            }
        }
        
        internal static string stringInvalidIPRange {
            get {
                return ResourceManager.GetString("stringInvalidIPRange", resourceCulture);
            }
        }
        
        internal static string stringInvalidLicFormat {
            get {
                return ResourceManager.GetString("stringInvalidLicFormat", resourceCulture);
            }
        }
        
        internal static string stringInvalidLocksmithServer {
            get {
                return ResourceManager.GetString("stringInvalidLocksmithServer", resourceCulture);
            }
        }
        
        internal static string stringInvalidPasswordMessage {
            get {
                return ResourceManager.GetString("stringInvalidPasswordMessage", resourceCulture);
            }
        }
        
        internal static string stringInvalidFileSize {
            get {
                return ResourceManager.GetString("stringInvalidFileSize", resourceCulture);
            }
        }
        
        internal static string stringInvalidDeviceHostNameRejectedText {
            get {
                return ResourceManager.GetString("stringInvalidDeviceHostNameRejectedText", resourceCulture);
            }
        }
        
        internal static string stringInvalidDeviceSerialNumberText {
            get {
                return ResourceManager.GetString("stringInvalidDeviceSerialNumberText", resourceCulture);
            }
        }
        
        internal static string stringInvalidDeviceEntriesCount {
            get {
                return ResourceManager.GetString("stringInvalidDeviceEntriesCount", resourceCulture);
            }
        }
        
        internal static string stringInvalidDeviceEntriesCountEntry {
            get {
                return ResourceManager.GetString("stringInvalidDeviceEntriesCountEntry", resourceCulture);
            }
        }
        
        internal static string stringInvalidDeviceDescription01 {
            get {
                return ResourceManager.GetString("stringInvalidDeviceDescription01", resourceCulture);
            }
        }
        
        internal static string stringInvalidDeviceDescription02 {
            get {
                return ResourceManager.GetString("stringInvalidDeviceDescription02", resourceCulture);
            }
        }
        
        internal static string stringInvalidArgumentSystemMessage {
            get {
                return ResourceManager.GetString("stringInvalidArgumentSystemMessage", resourceCulture);
            }
        }
        
        internal static string stringInvalidAutomatedEmailId {
            get {
                return ResourceManager.GetString("stringInvalidAutomatedEmailId", resourceCulture);
            }
        }
        
        internal static string stringInvalidAutomatedEmailIdTaskDetail {
            get {
                return ResourceManager.GetString("stringInvalidAutomatedEmailIdTaskDetail", resourceCulture);
            }
        }
        
        internal static string stringInvalidCredentials {
            get {
                return ResourceManager.GetString("stringInvalidCredentials", resourceCulture);
            }
        }
        
        internal static string stringInvalidDateTime {
            get {
                return ResourceManager.GetString("stringInvalidDateTime", resourceCulture);
            }
        }
        
        internal static string stringInvalidImportPolicyErrorMessage {
            get {
                return ResourceManager.GetString("stringInvalidImportPolicyErrorMessage", resourceCulture);
            }
        }
        
        internal static string stringInvalidInstantOnPolicy {
            get {
                return ResourceManager.GetString("stringInvalidInstantOnPolicy", resourceCulture);
            }
        }
        
        internal static string stringInvalidIPAddressMessage {
            get {
                return ResourceManager.GetString("stringInvalidIPAddressMessage", resourceCulture);
            }
        }
        
        internal static string stringDownloadasPDFHeader {
            get {
                return ResourceManager.GetString("stringDownloadasPDFHeader", resourceCulture);
            }
        }
        
        internal static string stringDuplicateIPorHostnameNotAllowed {
            get {
                return ResourceManager.GetString("stringDuplicateIPorHostnameNotAllowed", resourceCulture);
            }
        }
        
        internal static string stringDuplicateSharedItemName {
            get {
                return ResourceManager.GetString("stringDuplicateSharedItemName", resourceCulture);
            }
        }
        
        internal static string stringDuplicateTaskName {
            get {
                return ResourceManager.GetString("stringDuplicateTaskName", resourceCulture);
            }
        }
        
        internal static string stringEdit {
            get {
                return ResourceManager.GetString("stringEdit", resourceCulture);
            }
        }
        
        internal static string stringEditorTitle {
            get {
                return ResourceManager.GetString("stringEditorTitle", resourceCulture);
            }
        }
        
        internal static string stringEditUserGroup {
            get {
                return ResourceManager.GetString("stringEditUserGroup", resourceCulture);
            }
        }
        
        internal static string stringEmailReportAddressesDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportAddressesDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportCSVDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportCSVDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportDeleteConfirmDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportDeleteConfirmDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportDeleteFailedDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportDeleteFailedDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportDeleteSuccessDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportDeleteSuccessDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportExportNowDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportExportNowDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportExportNowFailedDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportExportNowFailedDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportExportNowGuestSuccessDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportExportNowGuestSuccessDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportExportNowSuccessDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportExportNowSuccessDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportExportTo {
            get {
                return ResourceManager.GetString("stringEmailReportExportTo", resourceCulture);
            }
        }
        
        internal static string stringEmailReportFileLocationDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportFileLocationDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportFileLocationInfo {
            get {
                return ResourceManager.GetString("stringEmailReportFileLocationInfo", resourceCulture);
            }
        }
        
        internal static string stringEmailReportFileName {
            get {
                return ResourceManager.GetString("stringEmailReportFileName", resourceCulture);
            }
        }
        
        internal static string stringEmailReportFileNameOverwriteDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportFileNameOverwriteDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportFileNameUTDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportFileNameUTDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportFormatDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportFormatDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportPDFDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportPDFDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportSaveFailedDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportSaveFailedDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportSaveSuccessDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportSaveSuccessDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportScheduleExportDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportScheduleExportDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportScheduleExportNoteDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportScheduleExportNoteDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportTypeCSVNoteDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportTypeCSVNoteDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportTypeOnlyPDFNoteDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportTypeOnlyPDFNoteDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailReportTypePDFNoteDisplayText {
            get {
                return ResourceManager.GetString("stringEmailReportTypePDFNoteDisplayText", resourceCulture);
            }
        }
        
        internal static string stringEmailResults {
            get {
                return ResourceManager.GetString("stringEmailResults", resourceCulture);
            }
        }
        
        internal static string stringEmailSettings {
            get {
                return ResourceManager.GetString("stringEmailSettings", resourceCulture);
            }
        }
        
        internal static string stringEmailSubject {
            get {
                return ResourceManager.GetString("stringEmailSubject", resourceCulture);
            }
        }
        
        internal static string stringEmptyTextFile {
            get {
                return ResourceManager.GetString("stringEmptyTextFile", resourceCulture);
            }
        }
        
        internal static string stringEnableFilters {
            get {
                return ResourceManager.GetString("stringEnableFilters", resourceCulture);
            }
        }
        
        internal static string stringEnableSSL {
            get {
                return ResourceManager.GetString("stringEnableSSL", resourceCulture);
            }
        }
        
        internal static string stringEnforced {
            get {
                return ResourceManager.GetString("stringEnforced", resourceCulture);
            }
        }
        
        internal static string stringEnforceSSL_TLSValidation {
            get {
                return ResourceManager.GetString("stringEnforceSSL/TLSValidation", resourceCulture);
            }
        }
        
        internal static string stringEnforceSSLTLSValidation {
            get {
                return ResourceManager.GetString("stringEnforceSSLTLSValidation", resourceCulture);
            }
        }
        
        internal static string stringEnterAddress {
            get {
                return ResourceManager.GetString("stringEnterAddress", resourceCulture);
            }
        }
        
        internal static string stringEnterEmailSubject {
            get {
                return ResourceManager.GetString("stringEnterEmailSubject", resourceCulture);
            }
        }
        
        internal static string stringEnterFilter {
            get {
                return ResourceManager.GetString("stringEnterFilter", resourceCulture);
            }
        }
        
        internal static string stringEnterGetCommunityName {
            get {
                return ResourceManager.GetString("stringEnterGetCommunityName", resourceCulture);
            }
        }
        
        internal static string stringEnterKey {
            get {
                return ResourceManager.GetString("stringEnterKey", resourceCulture);
            }
        }
        
        internal static string stringEnterLicenseAddress {
            get {
                return ResourceManager.GetString("stringEnterLicenseAddress", resourceCulture);
            }
        }
        
        internal static string stringEnterLoginPassword {
            get {
                return ResourceManager.GetString("stringEnterLoginPassword", resourceCulture);
            }
        }
        
        internal static string stringEnterPassword {
            get {
                return ResourceManager.GetString("stringEnterPassword", resourceCulture);
            }
        }
        
        internal static string stringEnterSearchString {
            get {
                return ResourceManager.GetString("stringEnterSearchString", resourceCulture);
            }
        }
        
        internal static string stringEnterSerialNumber {
            get {
                return ResourceManager.GetString("stringEnterSerialNumber", resourceCulture);
            }
        }
        
        internal static string stringEnterSetCommunityName {
            get {
                return ResourceManager.GetString("stringEnterSetCommunityName", resourceCulture);
            }
        }
        
        internal static string stringEnterUserName {
            get {
                return ResourceManager.GetString("stringEnterUserName", resourceCulture);
            }
        }
        
        internal static string stringError {
            get {
                return ResourceManager.GetString("stringError", resourceCulture);
            }
        }
        
        internal static string stringErrorDB {
            get {
                return ResourceManager.GetString("stringErrorDB", resourceCulture);
            }
        }
        
        internal static string stringErrorDBConnectivity {
            get {
                return ResourceManager.GetString("stringErrorDBConnectivity", resourceCulture);
            }
        }
        
        internal static string stringErrorDBFull {
            get {
                return ResourceManager.GetString("stringErrorDBFull", resourceCulture);
            }
        }
        
        internal static string stringErrorInvalidAutomationOutputSettings {
            get {
                return ResourceManager.GetString("stringErrorInvalidAutomationOutputSettings", resourceCulture);
            }
        }
        
        internal static string stringErrorInvalidGlobalCredSettings {
            get {
                return ResourceManager.GetString("stringErrorInvalidGlobalCredSettings", resourceCulture);
            }
        }
        
        internal static string stringErrorNoLicensesAvailable {
            get {
                return ResourceManager.GetString("stringErrorNoLicensesAvailable", resourceCulture);
            }
        }
        
        internal static string stringErrorNoLicensesInstalled {
            get {
                return ResourceManager.GetString("stringErrorNoLicensesInstalled", resourceCulture);
            }
        }
        
        internal static string stringErrorNoLicensesInstalledStatusBar {
            get {
                return ResourceManager.GetString("stringErrorNoLicensesInstalledStatusBar", resourceCulture);
            }
        }
        
        internal static string stringErrors {
            get {
                return ResourceManager.GetString("stringErrors", resourceCulture);
            }
        }
        
        internal static string stringErrorSeachType {
            get {
                return ResourceManager.GetString("stringErrorSeachType", resourceCulture);
            }
        }
        
        internal static string stringErrorSearchLabel {
            get {
                return ResourceManager.GetString("stringErrorSearchLabel", resourceCulture);
            }
        }
        
        internal static string stringErrorTitle {
            get {
                return ResourceManager.GetString("stringErrorTitle", resourceCulture);
            }
        }
        
        internal static string stringERRORUnexpectedState {
            get {
                return ResourceManager.GetString("stringERRORUnexpectedState", resourceCulture);
            }
        }
        
        internal static string stringErrorUnsupportedDeviceFile {
            get {
                return ResourceManager.GetString("stringErrorUnsupportedDeviceFile", resourceCulture);
            }
        }
        
        internal static string stringEwsColumn {
            get {
                return ResourceManager.GetString("stringEwsColumn", resourceCulture);
            }
        }
        
        internal static string stringEWSWeb {
            get {
                return ResourceManager.GetString("stringEWSWeb", resourceCulture);
            }
        }
        
        internal static string stringExcludeAllItemsMenuItem {
            get {
                return ResourceManager.GetString("stringExcludeAllItemsMenuItem", resourceCulture);
            }
        }
        
        internal static string stringExpirationDate {
            get {
                return ResourceManager.GetString("stringExpirationDate", resourceCulture);
            }
        }
        
        internal static string stringExport {
            get {
                return ResourceManager.GetString("stringExport", resourceCulture);
            }
        }
        
        internal static string stringExportasPDFHeader {
            get {
                return ResourceManager.GetString("stringExportasPDFHeader", resourceCulture);
            }
        }
        
        internal static string stringExportDevice {
            get {
                return ResourceManager.GetString("stringExportDevice", resourceCulture);
            }
        }
        
        internal static string stringExportPolicyPassphraseHeader {
            get {
                return ResourceManager.GetString("stringExportPolicyPassphraseHeader", resourceCulture);
            }
        }
        
        internal static string stringExportReportDuplicateErrorDisplayText {
            get {
                return ResourceManager.GetString("stringExportReportDuplicateErrorDisplayText", resourceCulture);
            }
        }
        
        internal static string stringExportReportFilter {
            get {
                return ResourceManager.GetString("stringExportReportFilter", resourceCulture);
            }
        }
        
        internal static string stringExportReportsTitle {
            get {
                return ResourceManager.GetString("stringExportReportsTitle", resourceCulture);
            }
        }
        
        internal static string stringFalse {
            get {
                return ResourceManager.GetString("stringFalse", resourceCulture);
            }
        }
        
        internal static string stringfax {
            get {
                return ResourceManager.GetString("stringfax", resourceCulture);
            }
        }
        
        internal static string stringfax_ConfigurePrintingSchedule {
            get {
                return ResourceManager.GetString("stringfax_ConfigurePrintingSchedule", resourceCulture);
            }
        }
        
        internal static string stringfax_ConfigureReceiveBlockedFaxNumber {
            get {
                return ResourceManager.GetString("stringfax_ConfigureReceiveBlockedFaxNumber", resourceCulture);
            }
        }
        
        internal static string stringfax_ConfigureReceiveDefaultJobOptions {
            get {
                return ResourceManager.GetString("stringfax_ConfigureReceiveDefaultJobOptions", resourceCulture);
            }
        }
        
        internal static string stringfax_ConfigureReceiveSetup {
            get {
                return ResourceManager.GetString("stringfax_ConfigureReceiveSetup", resourceCulture);
            }
        }
        
        internal static string stringfax_ConfigureSendDefaultJobOptions {
            get {
                return ResourceManager.GetString("stringfax_ConfigureSendDefaultJobOptions", resourceCulture);
            }
        }
        
        internal static string stringfax_ConfigureSendSetupWizard {
            get {
                return ResourceManager.GetString("stringfax_ConfigureSendSetupWizard", resourceCulture);
            }
        }
        
        internal static string stringfax_EditSpeedDial {
            get {
                return ResourceManager.GetString("stringfax_EditSpeedDial", resourceCulture);
            }
        }
        
        internal static string stringfax_GeneralFaxSendSettingsMenu {
            get {
                return ResourceManager.GetString("stringfax_GeneralFaxSendSettingsMenu", resourceCulture);
            }
        }
        
        internal static string stringFeatureCategory {
            get {
                return ResourceManager.GetString("stringFeatureCategory", resourceCulture);
            }
        }
        
        internal static string stringFeatureCategoryReportInfoLine1 {
            get {
                return ResourceManager.GetString("stringFeatureCategoryReportInfoLine1", resourceCulture);
            }
        }
        
        internal static string stringFeatureCategoryReportInfoLine2 {
            get {
                return ResourceManager.GetString("stringFeatureCategoryReportInfoLine2", resourceCulture);
            }
        }
        
        internal static string stringFeatureCategoryReportInfoLine3 {
            get {
                return ResourceManager.GetString("stringFeatureCategoryReportInfoLine3", resourceCulture);
            }
        }
        
        internal static string stringFeatureCategoryReportInfoLine4 {
            get {
                return ResourceManager.GetString("stringFeatureCategoryReportInfoLine4", resourceCulture);
            }
        }
        
        internal static string stringFeatureCategoryReportInfoLine5 {
            get {
                return ResourceManager.GetString("stringFeatureCategoryReportInfoLine5", resourceCulture);
            }
        }
        
        internal static string stringFieldBlankError {
            get {
                return ResourceManager.GetString("stringFieldBlankError", resourceCulture);
            }
        }
        
        internal static string stringFileAdded {
            get {
                return ResourceManager.GetString("stringFileAdded", resourceCulture);
            }
        }
        
        internal static string stringFileisEmpty {
            get {
                return ResourceManager.GetString("stringFileisEmpty", resourceCulture);
            }
        }
        
        internal static string stringFilter {
            get {
                return ResourceManager.GetString("stringFilter", resourceCulture);
            }
        }
        
        internal static string stringFilterByDate {
            get {
                return ResourceManager.GetString("stringFilterByDate", resourceCulture);
            }
        }
        
        internal static string stringFilterCriteriafor {
            get {
                return ResourceManager.GetString("stringFilterCriteriafor", resourceCulture);
            }
        }
        
        internal static string stringFilterCriteriaText {
            get {
                return ResourceManager.GetString("stringFilterCriteriaText", resourceCulture);
            }
        }
        
        internal static string stringFiltersDisabled {
            get {
                return ResourceManager.GetString("stringFiltersDisabled", resourceCulture);
            }
        }
        
        internal static string stringFirmware {
            get {
                return ResourceManager.GetString("stringFirmware", resourceCulture);
            }
        }
        
        internal static string stringFleetStatus {
            get {
                return ResourceManager.GetString("stringFleetStatus", resourceCulture);
            }
        }
        
        internal static string stringFriendlyName {
            get {
                return ResourceManager.GetString("stringFriendlyName", resourceCulture);
            }
        }
        
        internal static string stringFromEmailAddress {
            get {
                return ResourceManager.GetString("stringFromEmailAddress", resourceCulture);
            }
        }
        
        internal static string stringGeneralError {
            get {
                return ResourceManager.GetString("stringGeneralError", resourceCulture);
            }
        }
        
        internal static string stringGlobal {
            get {
                return ResourceManager.GetString("stringGlobal", resourceCulture);
            }
        }
        
        internal static string stringGlobalCredentials {
            get {
                return ResourceManager.GetString("stringGlobalCredentials", resourceCulture);
            }
        }
        
        internal static string stringGlobalHelpAgent {
            get {
                return ResourceManager.GetString("stringGlobalHelpAgent", resourceCulture);
            }
        }
        
        internal static string stringGlobalHelpAgentUpdate {
            get {
                return ResourceManager.GetString("stringGlobalHelpAgentUpdate", resourceCulture);
            }
        }
        
        internal static string stringGlobalHelpGeneral {
            get {
                return ResourceManager.GetString("stringGlobalHelpGeneral", resourceCulture);
            }
        }
        
        internal static string stringGlobalHelpPasswords {
            get {
                return ResourceManager.GetString("stringGlobalHelpPasswords", resourceCulture);
            }
        }
        
        internal static string stringGlobalHelpTitleAgent {
            get {
                return ResourceManager.GetString("stringGlobalHelpTitleAgent", resourceCulture);
            }
        }
        
        internal static string stringGlobalHelpTitleAgentUpdate {
            get {
                return ResourceManager.GetString("stringGlobalHelpTitleAgentUpdate", resourceCulture);
            }
        }
        
        internal static string stringGlobalHelpTitleGeneral {
            get {
                return ResourceManager.GetString("stringGlobalHelpTitleGeneral", resourceCulture);
            }
        }
        
        internal static string stringGlobalHelpTitlePasswords {
            get {
                return ResourceManager.GetString("stringGlobalHelpTitlePasswords", resourceCulture);
            }
        }
        
        internal static string stringGlobalPolicy {
            get {
                return ResourceManager.GetString("stringGlobalPolicy", resourceCulture);
            }
        }
        
        internal static string stringGood {
            get {
                return ResourceManager.GetString("stringGood", resourceCulture);
            }
        }
        
        internal static string stringGroup {
            get {
                return ResourceManager.GetString("stringGroup", resourceCulture);
            }
        }
        
        internal static string stringGroupDeleteConfirmMessage {
            get {
                return ResourceManager.GetString("stringGroupDeleteConfirmMessage", resourceCulture);
            }
        }
        
        internal static string stringGroupDeleteConfirmTitle {
            get {
                return ResourceManager.GetString("stringGroupDeleteConfirmTitle", resourceCulture);
            }
        }
        
        internal static string stringGroupDeletedTitle {
            get {
                return ResourceManager.GetString("stringGroupDeletedTitle", resourceCulture);
            }
        }
        
        internal static string stringGroupName {
            get {
                return ResourceManager.GetString("stringGroupName", resourceCulture);
            }
        }
        
        internal static string stringGroupNameCharExceedAlert {
            get {
                return ResourceManager.GetString("stringGroupNameCharExceedAlert", resourceCulture);
            }
        }
        
        internal static string stringGroupOperationErrorTitle {
            get {
                return ResourceManager.GetString("stringGroupOperationErrorTitle", resourceCulture);
            }
        }
        
        internal static string stringGroups {
            get {
                return ResourceManager.GetString("stringGroups", resourceCulture);
            }
        }
        
        internal static string stringGroupToAdd {
            get {
                return ResourceManager.GetString("stringGroupToAdd", resourceCulture);
            }
        }
        
        internal static string stringGroupType {
            get {
                return ResourceManager.GetString("stringGroupType", resourceCulture);
            }
        }
        
        internal static string stringHasCredentialsSetColumn {
            get {
                return ResourceManager.GetString("stringHasCredentialsSetColumn", resourceCulture);
            }
        }
        
        internal static string stringHasValidCredentialsColumn {
            get {
                return ResourceManager.GetString("stringHasValidCredentialsColumn", resourceCulture);
            }
        }
        
        internal static string stringHelp {
            get {
                return ResourceManager.GetString("stringHelp", resourceCulture);
            }
        }
        
        internal static string stringHighRisk {
            get {
                return ResourceManager.GetString("stringHighRisk", resourceCulture);
            }
        }
        
        internal static string stringHighRiskFailure {
            get {
                return ResourceManager.GetString("stringHighRiskFailure", resourceCulture);
            }
        }
        
        internal static string stringhomeScreenCustomization {
            get {
                return ResourceManager.GetString("stringhomeScreenCustomization", resourceCulture);
            }
        }
        
        internal static string stringHostname {
            get {
                return ResourceManager.GetString("stringHostname", resourceCulture);
            }
        }
        
        internal static string stringHostnameResolutionError {
            get {
                return ResourceManager.GetString("stringHostnameResolutionError", resourceCulture);
            }
        }
        
        internal static string stringHP_ConfigureDeviceUSB_v1 {
            get {
                return ResourceManager.GetString("stringHP_ConfigureDeviceUSB_v1", resourceCulture);
            }
        }
        
        internal static string stringHP_copySimplexOutput_v1 {
            get {
                return ResourceManager.GetString("stringHP_copySimplexOutput_v1", resourceCulture);
            }
        }
        
        internal static string stringHP_faxEditBillingCode_v1 {
            get {
                return ResourceManager.GetString("stringHP_faxEditBillingCode_v1", resourceCulture);
            }
        }
        
        internal static string stringHP_saveToSharePoint_v1 {
            get {
                return ResourceManager.GetString("stringHP_saveToSharePoint_v1", resourceCulture);
            }
        }
        
        internal static string stringHP_saveToSharePointEditPath_v1 {
            get {
                return ResourceManager.GetString("stringHP_saveToSharePointEditPath_v1", resourceCulture);
            }
        }
        
        internal static string stringHP_sendToEmailEditBccField_v1 {
            get {
                return ResourceManager.GetString("stringHP_sendToEmailEditBccField_v1", resourceCulture);
            }
        }
        
        internal static string stringHP_sendToEmailEditCcField_v1 {
            get {
                return ResourceManager.GetString("stringHP_sendToEmailEditCcField_v1", resourceCulture);
            }
        }
        
        internal static string stringHP_sendToEmailEditFromField_v1 {
            get {
                return ResourceManager.GetString("stringHP_sendToEmailEditFromField_v1", resourceCulture);
            }
        }
        
        internal static string stringHP_sendToEmailEditMessageBody_v1 {
            get {
                return ResourceManager.GetString("stringHP_sendToEmailEditMessageBody_v1", resourceCulture);
            }
        }
        
        internal static string stringHP_sendToEmailEditSubjectField_v1 {
            get {
                return ResourceManager.GetString("stringHP_sendToEmailEditSubjectField_v1", resourceCulture);
            }
        }
        
        internal static string stringHP_sendToEmailEditToField_v1 {
            get {
                return ResourceManager.GetString("stringHP_sendToEmailEditToField_v1", resourceCulture);
            }
        }
        
        internal static string StringHPJetAdvantageSecuritymanager {
            get {
                return ResourceManager.GetString("StringHPJetAdvantageSecuritymanager", resourceCulture);
            }
        }
        
        internal static string stringhpSIPs {
            get {
                return ResourceManager.GetString("stringhpSIPs", resourceCulture);
            }
        }
        
        internal static string stringHPSIReport {
            get {
                return ResourceManager.GetString("stringHPSIReport", resourceCulture);
            }
        }
        
        internal static string stringHPSMReport {
            get {
                return ResourceManager.GetString("stringHPSMReport", resourceCulture);
            }
        }
        
        internal static string stringImportDeviceFilter {
            get {
                return ResourceManager.GetString("stringImportDeviceFilter", resourceCulture);
            }
        }
        
        internal static string stringImportDevicesMessage {
            get {
                return ResourceManager.GetString("stringImportDevicesMessage", resourceCulture);
            }
        }
        
        internal static string stringImportDevicesResolvedMessage {
            get {
                return ResourceManager.GetString("stringImportDevicesResolvedMessage", resourceCulture);
            }
        }
        
        internal static string stringImportFileNotFound {
            get {
                return ResourceManager.GetString("stringImportFileNotFound", resourceCulture);
            }
        }
        
        internal static string stringImportingFromFile {
            get {
                return ResourceManager.GetString("stringImportingFromFile", resourceCulture);
            }
        }
        
        internal static string stringImportLicenseFileFilter {
            get {
                return ResourceManager.GetString("stringImportLicenseFileFilter", resourceCulture);
            }
        }
        
        internal static string stringImportPolicies {
            get {
                return ResourceManager.GetString("stringImportPolicies", resourceCulture);
            }
        }
        
        internal static string stringImportPolicyBadPassphrase {
            get {
                return ResourceManager.GetString("stringImportPolicyBadPassphrase", resourceCulture);
            }
        }
        
        internal static string stringImportPolicyError {
            get {
                return ResourceManager.GetString("stringImportPolicyError", resourceCulture);
            }
        }
        
        internal static string stringImportPolicyErrorDescription {
            get {
                return ResourceManager.GetString("stringImportPolicyErrorDescription", resourceCulture);
            }
        }
        
        internal static string stringImportPolicyErrorNoLicense {
            get {
                return ResourceManager.GetString("stringImportPolicyErrorNoLicense", resourceCulture);
            }
        }
        
        internal static string stringImportPolicyFilter {
            get {
                return ResourceManager.GetString("stringImportPolicyFilter", resourceCulture);
            }
        }
        
        internal static string stringImportPolicyPassphraseHeader {
            get {
                return ResourceManager.GetString("stringImportPolicyPassphraseHeader", resourceCulture);
            }
        }
        
        internal static string stringImportSerialNumbersMessage {
            get {
                return ResourceManager.GetString("stringImportSerialNumbersMessage", resourceCulture);
            }
        }
        
        internal static string stringImportTextInvalidAddressLength {
            get {
                return ResourceManager.GetString("stringImportTextInvalidAddressLength", resourceCulture);
            }
        }
        
        internal static string stringImportTextInvalidLineNumber {
            get {
                return ResourceManager.GetString("stringImportTextInvalidLineNumber", resourceCulture);
            }
        }
        
        internal static string stringImportTextInvalidSymbol {
            get {
                return ResourceManager.GetString("stringImportTextInvalidSymbol", resourceCulture);
            }
        }
        
        internal static string stringIncludeAllItemsMenuItem {
            get {
                return ResourceManager.GetString("stringIncludeAllItemsMenuItem", resourceCulture);
            }
        }
        
        internal static string stringIncludedSearchLabel {
            get {
                return ResourceManager.GetString("stringIncludedSearchLabel", resourceCulture);
            }
        }
        
        internal static string stringIncludedSearchType {
            get {
                return ResourceManager.GetString("stringIncludedSearchType", resourceCulture);
            }
        }
        
        internal static string stringinfo {
            get {
                return ResourceManager.GetString("stringinfo", resourceCulture);
            }
        }
        
        internal static string stringInProgressMessage {
            get {
                return ResourceManager.GetString("stringInProgressMessage", resourceCulture);
            }
        }
        
        internal static string stringInstantOnFirewallWarning {
            get {
                return ResourceManager.GetString("stringInstantOnFirewallWarning", resourceCulture);
            }
        }
        
        internal static string stringInUse {
            get {
                return ResourceManager.GetString("stringInUse", resourceCulture);
            }
        }
        
        internal static string stringInValid {
            get {
                return ResourceManager.GetString("stringInValid", resourceCulture);
            }
        }
        
        internal static string stringInvalidGroup {
            get {
                return ResourceManager.GetString("stringInvalidGroup", resourceCulture);
            }
        }
        
        internal static string stringInvalidGroupError {
            get {
                return ResourceManager.GetString("stringInvalidGroupError", resourceCulture);
            }
        }
        
        internal static string stringInvalidGroupTitle {
            get {
                return ResourceManager.GetString("stringInvalidGroupTitle", resourceCulture);
            }
        }
        
        internal static string stringInvalidImportTitle {
            get {
                return ResourceManager.GetString("stringInvalidImportTitle", resourceCulture);
            }
        }
        
        internal static string stringInvalidImportXml {
            get {
                return ResourceManager.GetString("stringInvalidImportXml", resourceCulture);
            }
        }
        
        internal static string stringInvalidInstantOnPolicyTitle {
            get {
                return ResourceManager.GetString("stringInvalidInstantOnPolicyTitle", resourceCulture);
            }
        }
        
        internal static string stringInvalidIPAddressTitle {
            get {
                return ResourceManager.GetString("stringInvalidIPAddressTitle", resourceCulture);
            }
        }
    }
}

namespace LocksmithBusinessLogic.Localization {
    using System;
    
    
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	internal partial class ResourcesStrings {
        
		/// <summary>
		///   Looks up a localized string similar to Users can configure the setup and policy settings for the Send to Email feature.
		/// </summary>
		internal static string stringsendToEmail_ConfigureSetup {
			get {
				return ResourceManager.GetString("stringsendToEmail_ConfigureSetup", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Use this value in the &apos;From&apos; field to specify the email address to use when sending a scan job to the selected email address.
		/// </summary>
		internal static string stringsendToEmail_EditFromField {
			get {
				return ResourceManager.GetString("stringsendToEmail_EditFromField", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Use this value in the &apos;Subject&apos; field to specify the requestor of the scan job in validated scanning situations.
		/// </summary>
		internal static string stringsendToEmail_EditSubjectField {
			get {
				return ResourceManager.GetString("stringsendToEmail_EditSubjectField", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Use this value in the &apos;To&apos; field to list available email destinations for a scan job.
		/// </summary>
		internal static string stringsendToEmail_EditToField {
			get {
				return ResourceManager.GetString("stringsendToEmail_EditToField", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Send to Folder.
		/// </summary>
		internal static string stringsendToFolder {
			get {
				return ResourceManager.GetString("stringsendToFolder", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Use this value in the &apos;Address&apos; field to specify a UNC path where the scanned image will be stored.
		/// </summary>
		internal static string stringsendToFolder_EditPath {
			get {
				return ResourceManager.GetString("stringsendToFolder_EditPath", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Send to Usb Mass Storage.
		/// </summary>
		internal static string stringsendToUSBMassStorage {
			get {
				return ResourceManager.GetString("stringsendToUSBMassStorage", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Users can configure the job settings for Send to Usb Mass Storage.
		/// </summary>
		internal static string stringsendToUSBMassStorage_ConfigureJobSettings {
			get {
				return ResourceManager.GetString("stringsendToUSBMassStorage_ConfigureJobSettings", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Serial Number.
		/// </summary>
		internal static string stringSerialNumber {
			get {
				return ResourceManager.GetString("stringSerialNumber", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Serial Number Filter.
		/// </summary>
		internal static string stringSerialNumberFilter {
			get {
				return ResourceManager.GetString("stringSerialNumberFilter", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Server timed out..
		/// </summary>
		internal static string stringServerTimedOut {
			get {
				return ResourceManager.GetString("stringServerTimedOut", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Server Timeout.
		/// </summary>
		internal static string stringServerTimedOutTitle {
			get {
				return ResourceManager.GetString("stringServerTimedOutTitle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Server Version.
		/// </summary>
		internal static string stringServerVersion {
			get {
				return ResourceManager.GetString("stringServerVersion", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set.
		/// </summary>
		internal static string stringSet {
			get {
				return ResourceManager.GetString("stringSet", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set as Instant-On Credentials.
		/// </summary>
		internal static string stringSetasInstantOnPolicy {
			get {
				return ResourceManager.GetString("stringSetasInstantOnPolicy", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set Credentials.
		/// </summary>
		internal static string stringSetCredentials {
			get {
				return ResourceManager.GetString("stringSetCredentials", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Create device credentials.
		/// </summary>
		internal static string stringSetDeviceCrendentials {
			get {
				return ResourceManager.GetString("stringSetDeviceCrendentials", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set device passwords.
		/// </summary>
		internal static string stringSetDevicePasswords {
			get {
				return ResourceManager.GetString("stringSetDevicePasswords", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Selected device credentials set as Instant-On failure: {0}. Instant-On cannot be set with credentials the include one of the following characters: &lt;space&gt; ; - _ &gt; &lt;.
		/// </summary>
		internal static string stringSetInstantOnPolicyFailure {
			get {
				return ResourceManager.GetString("stringSetInstantOnPolicyFailure", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Selected device credential set as Instant-On successfully{0}.
		/// </summary>
		internal static string stringSetInstantOnPolicySuccess {
			get {
				return ResourceManager.GetString("stringSetInstantOnPolicySuccess", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to One or more entries in the form [Email] are not filled in, filled incorrectly, or do not match.  Please fill in or correct the following required fields or click Skip:.
		/// </summary>
		internal static string stringSetPasswordsFormError {
			get {
				return ResourceManager.GetString("stringSetPasswordsFormError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to [Email] Form Entry Error.
		/// </summary>
		internal static string stringSetPasswordsFormErrorTitle {
			get {
				return ResourceManager.GetString("stringSetPasswordsFormErrorTitle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The selected Device does not allow password protection on the administrator disposition tray.  You may only assign one notification email address to be sent when media is added to the administrator disposition tray, if it is empty.
		/// </summary>
		internal static string stringSetPasswordsFormGroupWarning {
			get {
				return ResourceManager.GetString("stringSetPasswordsFormGroupWarning", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The selected Device(s) do not allow the users&apos; control panel settings to be password protected.  Selections made within this form will not be applied to the devices you have selected.
		/// </summary>
		internal static string stringSetPasswordsFormNoPasswordWarning {
			get {
				return ResourceManager.GetString("stringSetPasswordsFormNoPasswordWarning", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set SSL/TLS Enforcement.
		/// </summary>
		internal static string stringSetSSL_TLSEnforcement {
			get {
				return ResourceManager.GetString("stringSetSSL/TLSEnforcement", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set SSL/TLS Enforcement.
		/// </summary>
		internal static string stringSetSSLTLSEnforcement {
			get {
				return ResourceManager.GetString("stringSetSSLTLSEnforcement", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Severity.
		/// </summary>
		internal static string stringSeverity {
			get {
				return ResourceManager.GetString("stringSeverity", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to All.
		/// </summary>
		internal static string stringSeverityAllMenuItem {
			get {
				return ResourceManager.GetString("stringSeverityAllMenuItem", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unacceptable Severity:.
		/// </summary>
		internal static string stringSeverityLabel {
			get {
				return ResourceManager.GetString("stringSeverityLabel", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Controls how the compliance rule applies to the unacceptable severity.
		/// </summary>
		internal static string stringSeverityTooltip {
			get {
				return ResourceManager.GetString("stringSeverityTooltip", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Password instances must be unique.  Another instance is selected that has this same restriction.  Please change the values to be different from each other, on all selected policy instances.
		/// </summary>
		internal static string stringSharedItemContainerBannerText {
			get {
				return ResourceManager.GetString("stringSharedItemContainerBannerText", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Password instances must be unique.
		/// </summary>
		internal static string stringSharedItemInstances {
			get {
				return ResourceManager.GetString("stringSharedItemInstances", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to {0} already exists. Click ok to overwrite? Click cancel to return to the editor..
		/// </summary>
		internal static string stringSharedItemNameExists {
			get {
				return ResourceManager.GetString("stringSharedItemNameExists", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Show Group Hierarchy.
		/// </summary>
		internal static string stringShowGroupHierarchy {
			get {
				return ResourceManager.GetString("stringShowGroupHierarchy", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to This group has sub-groups and the checkbox is checked. You can choose to remediate this group or all sub-groups and their devices. Would you like to see the sub-group names and their devices before you decide?.
		/// </summary>
		internal static string stringShowGroupHierarchyMesg {
			get {
				return ResourceManager.GetString("stringShowGroupHierarchyMesg", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to (none).
		/// </summary>
		internal static string stringShowingNone {
			get {
				return ResourceManager.GetString("stringShowingNone", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Sign In Method.
		/// </summary>
		internal static string stringSignInMethod {
			get {
				return ResourceManager.GetString("stringSignInMethod", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Email Server Domain.
		/// </summary>
		internal static string stringSMTPdomain {
			get {
				return ResourceManager.GetString("stringSMTPdomain", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SMTP password.
		/// </summary>
		internal static string stringSMTPpassword {
			get {
				return ResourceManager.GetString("stringSMTPpassword", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SMTP recipients.
		/// </summary>
		internal static string stringSMTPrecipients {
			get {
				return ResourceManager.GetString("stringSMTPrecipients", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SMTP Server.
		/// </summary>
		internal static string stringSmtpServer {
			get {
				return ResourceManager.GetString("stringSmtpServer", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SNMP.
		/// </summary>
		internal static string stringSNMP {
			get {
				return ResourceManager.GetString("stringSNMP", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set the device&apos;s SNMP v1/v2 Ready Only Credential.
		/// </summary>
		internal static string stringSNMPV1V2Read {
			get {
				return ResourceManager.GetString("stringSNMPV1V2Read", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set the device&apos;s SNMP v1/v2 Read-Write Credential.
		/// </summary>
		internal static string stringSNMPV1V2ReadWrite {
			get {
				return ResourceManager.GetString("stringSNMPV1V2ReadWrite", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set the device&apos;s SNMP v3 Credential.
		/// </summary>
		internal static string stringSNMPV3 {
			get {
				return ResourceManager.GetString("stringSNMPV3", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Software Version.
		/// </summary>
		internal static string stringSoftwareVersion {
			get {
				return ResourceManager.GetString("stringSoftwareVersion", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Start.
		/// </summary>
		internal static string stringStart {
			get {
				return ResourceManager.GetString("stringStart", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Start Date.
		/// </summary>
		internal static string stringStartDate {
			get {
				return ResourceManager.GetString("stringStartDate", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Start Time.
		/// </summary>
		internal static string stringStartTime {
			get {
				return ResourceManager.GetString("stringStartTime", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Sub-Groups with no Devices.
		/// </summary>
		internal static string stringSubGroupswithnoDevices {
			get {
				return ResourceManager.GetString("stringSubGroupswithnoDevices", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Success.
		/// </summary>
		internal static string stringSuccessTitle {
			get {
				return ResourceManager.GetString("stringSuccessTitle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Supply Status.
		/// </summary>
		internal static string stringsupplyStatus {
			get {
				return ResourceManager.GetString("stringsupplyStatus", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to System Configuration Error.
		/// </summary>
		internal static string stringSystemConfigErrorTitle {
			get {
				return ResourceManager.GetString("stringSystemConfigErrorTitle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to System&apos;s Name.
		/// </summary>
		internal static string stringSystemName {
			get {
				return ResourceManager.GetString("stringSystemName", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Task Details.
		/// </summary>
		internal static string stringTaskDetails {
			get {
				return ResourceManager.GetString("stringTaskDetails", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Task Failed.
		/// </summary>
		internal static string stringTaskFailed {
			get {
				return ResourceManager.GetString("stringTaskFailed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Job Title.
		/// </summary>
		internal static string stringTaskJob {
			get {
				return ResourceManager.GetString("stringTaskJob", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Last Run.
		/// </summary>
		internal static string stringTaskLastRun {
			get {
				return ResourceManager.GetString("stringTaskLastRun", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Task Name.
		/// </summary>
		internal static string stringTaskName {
			get {
				return ResourceManager.GetString("stringTaskName", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Next Run.
		/// </summary>
		internal static string stringTaskNextRun {
			get {
				return ResourceManager.GetString("stringTaskNextRun", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Task Operation Error.
		/// </summary>
		internal static string stringTaskOperationErrorTitle {
			get {
				return ResourceManager.GetString("stringTaskOperationErrorTitle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The task or email report {0} already exists for the same server. Click ok to overwrite? Click cancel to return to task creation/modification..
		/// </summary>
		internal static string stringTaskOrEmailReportDuplicateErrorDisplayText {
			get {
				return ResourceManager.GetString("stringTaskOrEmailReportDuplicateErrorDisplayText", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Repeat.
		/// </summary>
		internal static string stringTaskRepeatCycle {
			get {
				return ResourceManager.GetString("stringTaskRepeatCycle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Daily.
		/// </summary>
		internal static string stringTaskRepeatDaily {
			get {
				return ResourceManager.GetString("stringTaskRepeatDaily", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Repeat cycle cannot be 0.
		/// </summary>
		internal static string stringTaskRepeatError {
			get {
				return ResourceManager.GetString("stringTaskRepeatError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Every 8 Hours.
		/// </summary>
		internal static string stringTaskRepeatEveryEight {
			get {
				return ResourceManager.GetString("stringTaskRepeatEveryEight", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Every 4 Hours.
		/// </summary>
		internal static string stringTaskRepeatEveryFour {
			get {
				return ResourceManager.GetString("stringTaskRepeatEveryFour", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Hourly.
		/// </summary>
		internal static string stringTaskRepeatHourly {
			get {
				return ResourceManager.GetString("stringTaskRepeatHourly", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Monthly.
		/// </summary>
		internal static string stringTaskRepeatMonthly {
			get {
				return ResourceManager.GetString("stringTaskRepeatMonthly", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Weekly.
		/// </summary>
		internal static string stringTaskRepeatWeekly {
			get {
				return ResourceManager.GetString("stringTaskRepeatWeekly", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to No Repeat.
		/// </summary>
		internal static string stringTaskRepeatZero {
			get {
				return ResourceManager.GetString("stringTaskRepeatZero", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tasks.
		/// </summary>
		internal static string stringTasks {
			get {
				return ResourceManager.GetString("stringTasks", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Status.
		/// </summary>
		internal static string stringTaskStatus {
			get {
				return ResourceManager.GetString("stringTaskStatus", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Completed.
		/// </summary>
		internal static string stringTaskStatusCompleted {
			get {
				return ResourceManager.GetString("stringTaskStatusCompleted", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error.
		/// </summary>
		internal static string stringTaskStatusError {
			get {
				return ResourceManager.GetString("stringTaskStatusError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Not Running.
		/// </summary>
		internal static string stringTaskStatusNotRunning {
			get {
				return ResourceManager.GetString("stringTaskStatusNotRunning", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Running.
		/// </summary>
		internal static string stringTaskStatusRunning {
			get {
				return ResourceManager.GetString("stringTaskStatusRunning", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Scheduled.
		/// </summary>
		internal static string stringTaskStatusScheduled {
			get {
				return ResourceManager.GetString("stringTaskStatusScheduled", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Shutting Down.
		/// </summary>
		internal static string stringTaskStatusShuttingDown {
			get {
				return ResourceManager.GetString("stringTaskStatusShuttingDown", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Started.
		/// </summary>
		internal static string stringTaskStatusStarted {
			get {
				return ResourceManager.GetString("stringTaskStatusStarted", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Task Summary.
		/// </summary>
		internal static string stringTaskSummary {
			get {
				return ResourceManager.GetString("stringTaskSummary", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Type.
		/// </summary>
		internal static string stringTaskType {
			get {
				return ResourceManager.GetString("stringTaskType", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Task Verify.
		/// </summary>
		internal static string stringTaskVerify {
			get {
				return ResourceManager.GetString("stringTaskVerify", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The.
		/// </summary>
		internal static string stringThe {
			get {
				return ResourceManager.GetString("stringThe", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to File Size Limit Exceeded.
		/// </summary>
		internal static string stringTitleFileSizeLimitExceeded {
			get {
				return ResourceManager.GetString("stringTitleFileSizeLimitExceeded", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Invalid Automation Output Setting.
		/// </summary>
		internal static string stringTitleInvalidAutomationOutputSettings {
			get {
				return ResourceManager.GetString("stringTitleInvalidAutomationOutputSettings", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Invalid Global Admin Settings.
		/// </summary>
		internal static string stringTitleInvalidGlobalCredSettings {
			get {
				return ResourceManager.GetString("stringTitleInvalidGlobalCredSettings", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to License Assigned.
		/// </summary>
		internal static string stringTitleLicensesAssigned {
			get {
				return ResourceManager.GetString("stringTitleLicensesAssigned", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Total.
		/// </summary>
		internal static string stringTotal {
			get {
				return ResourceManager.GetString("stringTotal", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Total Devices:.
		/// </summary>
		internal static string stringTotalDevices {
			get {
				return ResourceManager.GetString("stringTotalDevices", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to {0} of {1} selected.
		/// </summary>
		internal static string stringTotalDevicesSelected {
			get {
				return ResourceManager.GetString("stringTotalDevicesSelected", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Total Groups.
		/// </summary>
		internal static string stringTotalGroups {
			get {
				return ResourceManager.GetString("stringTotalGroups", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to {0} of {1} selected.
		/// </summary>
		internal static string stringTotalPoliciesSelected {
			get {
				return ResourceManager.GetString("stringTotalPoliciesSelected", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Total Device Assigned Policies:.
		/// </summary>
		internal static string stringTotalPolicyItems {
			get {
				return ResourceManager.GetString("stringTotalPolicyItems", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to  Compliance Policies:.
		/// </summary>
		internal static string stringTotalPolicyItemsPart2 {
			get {
				return ResourceManager.GetString("stringTotalPolicyItemsPart2", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Total Risk Score.
		/// </summary>
		internal static string stringTotalRisk {
			get {
				return ResourceManager.GetString("stringTotalRisk", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Bin Status.
		/// </summary>
		internal static string stringtrayStatus {
			get {
				return ResourceManager.GetString("stringtrayStatus", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Modify Bins.
		/// </summary>
		internal static string stringtrayStatus_ModifyTrays {
			get {
				return ResourceManager.GetString("stringtrayStatus_ModifyTrays", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to True.
		/// </summary>
		internal static string stringTrue {
			get {
				return ResourceManager.GetString("stringTrue", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Type.
		/// </summary>
		internal static string stringType {
			get {
				return ResourceManager.GetString("stringType", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unable to resolve hostname.
		/// </summary>
		internal static string stringUnableToResolveHostname {
			get {
				return ResourceManager.GetString("stringUnableToResolveHostname", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unassessed.
		/// </summary>
		internal static string stringUnassessed {
			get {
				return ResourceManager.GetString("stringUnassessed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Access Denied..
		/// </summary>
		internal static string stringUnauthorized {
			get {
				return ResourceManager.GetString("stringUnauthorized", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unknown.
		/// </summary>
		internal static string stringUnknown {
			get {
				return ResourceManager.GetString("stringUnknown", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unknown Error.
		/// </summary>
		internal static string stringUnknownError {
			get {
				return ResourceManager.GetString("stringUnknownError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unknown System Error.
		/// </summary>
		internal static string stringUnknownSystemError {
			get {
				return ResourceManager.GetString("stringUnknownSystemError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to X.
		/// </summary>
		internal static string stringUnlicensed {
			get {
				return ResourceManager.GetString("stringUnlicensed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unlicensed devices are not included in group risk status..
		/// </summary>
		internal static string stringUnlicensedDevices {
			get {
				return ResourceManager.GetString("stringUnlicensedDevices", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unlicensed With Error.
		/// </summary>
		internal static string stringUnlicensedWithError {
			get {
				return ResourceManager.GetString("stringUnlicensedWithError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unlocked.
		/// </summary>
		internal static string stringUnlock {
			get {
				return ResourceManager.GetString("stringUnlock", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unlocking a policy enables you to enforce a setting that overrides any conflicting setting on a lower-level.
		///
		///Do you want to unlock the selected policy?.
		/// </summary>
		internal static string stringUnlockPolicyConfirmMessage {
			get {
				return ResourceManager.GetString("stringUnlockPolicyConfirmMessage", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unlock Policy.
		/// </summary>
		internal static string stringUnlockPolicyConfirmTitle {
			get {
				return ResourceManager.GetString("stringUnlockPolicyConfirmTitle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to We&apos;re sorry, but we weren&apos;t able to unlock the selected policy. Please try again..
		/// </summary>
		internal static string stringUnlockPolicyFailure {
			get {
				return ResourceManager.GetString("stringUnlockPolicyFailure", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Success! You have unlocked the selected policy successfully..
		/// </summary>
		internal static string stringUnlockPolicySuccess {
			get {
				return ResourceManager.GetString("stringUnlockPolicySuccess", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There was an unrecoverable error. Cannot complete your request..
		/// </summary>
		internal static string stringUnrecoverableError {
			get {
				return ResourceManager.GetString("stringUnrecoverableError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unrecoverable Error.
		/// </summary>
		internal static string stringUnrecoverableErrorTitle {
			get {
				return ResourceManager.GetString("stringUnrecoverableErrorTitle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unselect All.
		/// </summary>
		internal static string StringUnselectAll {
			get {
				return ResourceManager.GetString("StringUnselectAll", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unsupported.
		/// </summary>
		internal static string stringUnsupported {
			get {
				return ResourceManager.GetString("stringUnsupported", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to All.
		/// </summary>
		internal static string stringUnsupportedBehaviorAllMenuItem {
			get {
				return ResourceManager.GetString("stringUnsupportedBehaviorAllMenuItem", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unsupported Behavior:.
		/// </summary>
		internal static string stringUnsupportedBehaviorLabel {
			get {
				return ResourceManager.GetString("stringUnsupportedBehaviorLabel", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Controls how the compliance rule applies to the unsupported behaviors.
		/// </summary>
		internal static string stringUnsupportedBehaviorTooltip {
			get {
				return ResourceManager.GetString("stringUnsupportedBehaviorTooltip", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Update Browser Settings.
		/// </summary>
		internal static string stringUpdateBrowserSettings {
			get {
				return ResourceManager.GetString("stringUpdateBrowserSettings", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to For HPCM-Client to run properly &apos;Run only .NET scripts&apos; must be selected in your web browser&apos;s (&lt;&lt;web&gt;&gt;) Internet Options menu..
		/// </summary>
		internal static string stringUpdateBrowserSettingsMesgPart1 {
			get {
				return ResourceManager.GetString("stringUpdateBrowserSettingsMesgPart1", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to &quot;Run only .NET scripts&quot; is found in Advanced tab under Security section..
		/// </summary>
		internal static string stringUpdateBrowserSettingsMesgPart2 {
			get {
				return ResourceManager.GetString("stringUpdateBrowserSettingsMesgPart2", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to (Changing these internet options will affect all browsers using these settings, not just Firefox).
		/// </summary>
		internal static string stringUpdateBrowserSettingsMesgPart3 {
			get {
				return ResourceManager.GetString("stringUpdateBrowserSettingsMesgPart3", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Refer to Firefox documentation for other web requirements..
		/// </summary>
		internal static string stringUpdateBrowserSettingsMesgPart4 {
			get {
				return ResourceManager.GetString("stringUpdateBrowserSettingsMesgPart4", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Used.
		/// </summary>
		internal static string stringUsed {
			get {
				return ResourceManager.GetString("stringUsed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control access to device configuration settings.
		/// </summary>
		internal static string stringuseEwsAccessControlSetup {
			get {
				return ResourceManager.GetString("stringuseEwsAccessControlSetup", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Address Book.
		/// </summary>
		internal static string stringuseEwsAddressBook {
			get {
				return ResourceManager.GetString("stringuseEwsAddressBook", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Configure the Adjustable paper types.
		/// </summary>
		internal static string stringuseEwsAdjustPaperTypes {
			get {
				return ResourceManager.GetString("stringuseEwsAdjustPaperTypes", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control the alert system.
		/// </summary>
		internal static string stringuseEwsAlerts {
			get {
				return ResourceManager.GetString("stringuseEwsAlerts", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Automatically Send to an email address.
		/// </summary>
		internal static string stringuseEwsAutoSend {
			get {
				return ResourceManager.GetString("stringuseEwsAutoSend", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Back up &amp; Restore.
		/// </summary>
		internal static string stringuseEwsBackupAndRestore {
			get {
				return ResourceManager.GetString("stringuseEwsBackupAndRestore", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control calibration and cleaning subsettings.
		/// </summary>
		internal static string stringuseEwsCalibrationCleaning {
			get {
				return ResourceManager.GetString("stringuseEwsCalibrationCleaning", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Certificates.
		/// </summary>
		internal static string stringuseEwsCertificatesTabs {
			get {
				return ResourceManager.GetString("stringuseEwsCertificatesTabs", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Configure default &apos;Copy&apos; action settings.
		/// </summary>
		internal static string stringuseEwsCopy {
			get {
				return ResourceManager.GetString("stringuseEwsCopy", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Device Status.
		/// </summary>
		internal static string stringuseEwsDeviceStatus {
			get {
				return ResourceManager.GetString("stringuseEwsDeviceStatus", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control the Digital Send Setup Wizard.
		/// </summary>
		internal static string stringuseEwsDigitalSendSetupWizard {
			get {
				return ResourceManager.GetString("stringuseEwsDigitalSendSetupWizard", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control which webpages can be customized and how.
		/// </summary>
		internal static string stringuseEwsDisplayCustomizationPages {
			get {
				return ResourceManager.GetString("stringuseEwsDisplayCustomizationPages", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Digital Sending Software Settings.
		/// </summary>
		internal static string stringuseEwsDssSettings {
			get {
				return ResourceManager.GetString("stringuseEwsDssSettings", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control which domains are visible in email sending.
		/// </summary>
		internal static string stringuseEwsEmailDomainsRestriction {
			get {
				return ResourceManager.GetString("stringuseEwsEmailDomainsRestriction", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to View students who used the fax feature and which numbers they faxed.
		/// </summary>
		internal static string stringuseEwsFaxActivityLog {
			get {
				return ResourceManager.GetString("stringuseEwsFaxActivityLog", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Fax Archive and Forwarding.
		/// </summary>
		internal static string stringuseEwsFaxArchiveAndForwarding {
			get {
				return ResourceManager.GetString("stringuseEwsFaxArchiveAndForwarding", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Configure default &apos;Fax&apos; action settings.
		/// </summary>
		internal static string stringuseEwsFaxPages {
			get {
				return ResourceManager.GetString("stringuseEwsFaxPages", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Fax Send Setup.
		/// </summary>
		internal static string stringuseEwsFaxSendSetup {
			get {
				return ResourceManager.GetString("stringuseEwsFaxSendSetup", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control firmware settings.
		/// </summary>
		internal static string stringuseEwsFirmwareUpgrade {
			get {
				return ResourceManager.GetString("stringuseEwsFirmwareUpgrade", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Send to Folder Settings.
		/// </summary>
		internal static string stringuseEwsFolder {
			get {
				return ResourceManager.GetString("stringuseEwsFolder", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to General Print Settings.
		/// </summary>
		internal static string stringuseEwsGeneralPrintSettings {
			get {
				return ResourceManager.GetString("stringuseEwsGeneralPrintSettings", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Create Password for Device Security Access.
		/// </summary>
		internal static string stringuseEwsGeneralSecurity {
			get {
				return ResourceManager.GetString("stringuseEwsGeneralSecurity", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to HP Web Services.
		/// </summary>
		internal static string stringuseEwsHpWebServicesPages {
			get {
				return ResourceManager.GetString("stringuseEwsHpWebServicesPages", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to View status and other information.
		/// </summary>
		internal static string stringuseEwsInformation {
			get {
				return ResourceManager.GetString("stringuseEwsInformation", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Job Log.
		/// </summary>
		internal static string stringuseEwsJobLogReport {
			get {
				return ResourceManager.GetString("stringuseEwsJobLogReport", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Job Storage Settings.
		/// </summary>
		internal static string stringuseEwsManageStoredJobs {
			get {
				return ResourceManager.GetString("stringuseEwsManageStoredJobs", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control the device panel menu tree.
		/// </summary>
		internal static string stringuseEwsMenuTree {
			get {
				return ResourceManager.GetString("stringuseEwsMenuTree", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Networking.
		/// </summary>
		internal static string stringuseEwsNetworking {
			get {
				return ResourceManager.GetString("stringuseEwsNetworking", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Online Solutions.
		/// </summary>
		internal static string stringuseEwsOnlineSolutions {
			get {
				return ResourceManager.GetString("stringuseEwsOnlineSolutions", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to OpenFromUSB Feature Settings.
		/// </summary>
		internal static string stringuseEwsOpenFromUsb {
			get {
				return ResourceManager.GetString("stringuseEwsOpenFromUsb", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to OXP Settings.
		/// </summary>
		internal static string stringuseEwsOxp {
			get {
				return ResourceManager.GetString("stringuseEwsOxp", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Print.
		/// </summary>
		internal static string stringuseEwsPrint {
			get {
				return ResourceManager.GetString("stringuseEwsPrint", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Reporting.
		/// </summary>
		internal static string stringuseEwsPrintInternalPages {
			get {
				return ResourceManager.GetString("stringuseEwsPrintInternalPages", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Digital Sending Software Job Log.
		/// </summary>
		internal static string stringuseEwsPrintPages {
			get {
				return ResourceManager.GetString("stringuseEwsPrintPages", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to General Print Settings.
		/// </summary>
		internal static string stringuseEwsProtectStoredData {
			get {
				return ResourceManager.GetString("stringuseEwsProtectStoredData", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to QuickSets.
		/// </summary>
		internal static string stringuseEwsQuickSets {
			get {
				return ResourceManager.GetString("stringuseEwsQuickSets", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control user account and group quotas from a quota server.
		/// </summary>
		internal static string stringuseEwsQuotaServer {
			get {
				return ResourceManager.GetString("stringuseEwsQuotaServer", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set the Real Time Clock.
		/// </summary>
		internal static string stringuseEwsRealTimeClock {
			get {
				return ResourceManager.GetString("stringuseEwsRealTimeClock", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Receive Fax Setup.
		/// </summary>
		internal static string stringuseEwsReceiveFaxSetup {
			get {
				return ResourceManager.GetString("stringuseEwsReceiveFaxSetup", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Remote App Management.
		/// </summary>
		internal static string stringuseEwsRemoteAppManagementTabs {
			get {
				return ResourceManager.GetString("stringuseEwsRemoteAppManagementTabs", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Reports and Tests.
		/// </summary>
		internal static string stringuseEwsReportsAndTests {
			get {
				return ResourceManager.GetString("stringuseEwsReportsAndTests", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ResetFactoryDefaults.
		/// </summary>
		internal static string stringuseEwsResetFactoryDefaults {
			get {
				return ResourceManager.GetString("stringuseEwsResetFactoryDefaults", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Restrict Color.
		/// </summary>
		internal static string stringuseEwsRestrictColor {
			get {
				return ResourceManager.GetString("stringuseEwsRestrictColor", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Retrieve Diagnostic Data.
		/// </summary>
		internal static string stringuseEwsRetrieveDiagnosticData {
			get {
				return ResourceManager.GetString("stringuseEwsRetrieveDiagnosticData", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to General Security.
		/// </summary>
		internal static string stringuseEwsSecurity {
			get {
				return ResourceManager.GetString("stringuseEwsSecurity", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Send.
		/// </summary>
		internal static string stringuseEwsSend {
			get {
				return ResourceManager.GetString("stringuseEwsSend", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Configure default &apos;Send&apos; action settings.
		/// </summary>
		internal static string stringuseEwsSendPages {
			get {
				return ResourceManager.GetString("stringuseEwsSendPages", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Settings.
		/// </summary>
		internal static string stringuseEwsSettings {
			get {
				return ResourceManager.GetString("stringuseEwsSettings", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Send to SharePoint Settings.
		/// </summary>
		internal static string stringuseEwsSharePointFolder {
			get {
				return ResourceManager.GetString("stringuseEwsSharePointFolder", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Sleep Schedule.
		/// </summary>
		internal static string stringuseEwsSleepSchedule {
			get {
				return ResourceManager.GetString("stringuseEwsSleepSchedule", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control the installation of solutions.
		/// </summary>
		internal static string stringuseEwsSolutionInstaller {
			get {
				return ResourceManager.GetString("stringuseEwsSolutionInstaller", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Speed Dials.
		/// </summary>
		internal static string stringuseEwsSpeedDials {
			get {
				return ResourceManager.GetString("stringuseEwsSpeedDials", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Configure the information and status pages.
		/// </summary>
		internal static string stringuseEwsStatusInformationPages {
			get {
				return ResourceManager.GetString("stringuseEwsStatusInformationPages", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Supplies Status.
		/// </summary>
		internal static string stringuseEwsSupplies {
			get {
				return ResourceManager.GetString("stringuseEwsSupplies", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Bin status.
		/// </summary>
		internal static string stringuseEwsTraySettings {
			get {
				return ResourceManager.GetString("stringuseEwsTraySettings", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Troubleshooting Tools.
		/// </summary>
		internal static string stringuseEwsTroubleshooting {
			get {
				return ResourceManager.GetString("stringuseEwsTroubleshooting", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to USB.
		/// </summary>
		internal static string stringuseEwsUsb {
			get {
				return ResourceManager.GetString("stringuseEwsUsb", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Web Services Security.
		/// </summary>
		internal static string stringuseEwsWebServicesSecurity {
			get {
				return ResourceManager.GetString("stringuseEwsWebServicesSecurity", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to User.
		/// </summary>
		internal static string stringUser {
			get {
				return ResourceManager.GetString("stringUser", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to User Configured Credentials.
		/// </summary>
		internal static string stringUserConfiguredCredentials {
			get {
				return ResourceManager.GetString("stringUserConfiguredCredentials", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Group names can have letters and numbers. 80 character limit..
		/// </summary>
		internal static string stringUserGroupNameCharError {
			get {
				return ResourceManager.GetString("stringUserGroupNameCharError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Group name already exists. Enter another one..
		/// </summary>
		internal static string stringUserGroupNameDuplicateError {
			get {
				return ResourceManager.GetString("stringUserGroupNameDuplicateError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Users Groups.
		/// </summary>
		internal static string stringUsersGroups {
			get {
				return ResourceManager.GetString("stringUsersGroups", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Valid.
		/// </summary>
		internal static string stringValid {
			get {
				return ResourceManager.GetString("stringValid", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Validate.
		/// </summary>
		internal static string stringValidate {
			get {
				return ResourceManager.GetString("stringValidate", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Validating.
		/// </summary>
		internal static string stringValidating {
			get {
				return ResourceManager.GetString("stringValidating", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Validation Error.
		/// </summary>
		internal static string stringValidationErrorTitle {
			get {
				return ResourceManager.GetString("stringValidationErrorTitle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Validation Information.
		/// </summary>
		internal static string stringValidationInfoTitle {
			get {
				return ResourceManager.GetString("stringValidationInfoTitle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Validity.
		/// </summary>
		internal static string stringValidity {
			get {
				return ResourceManager.GetString("stringValidity", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Validity Status.
		/// </summary>
		internal static string stringValidityStatus {
			get {
				return ResourceManager.GetString("stringValidityStatus", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Search by valid and non-valid fields.
		/// </summary>
		internal static string stringValidSearchLabel {
			get {
				return ResourceManager.GetString("stringValidSearchLabel", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Valid.
		/// </summary>
		internal static string stringValidSearchType {
			get {
				return ResourceManager.GetString("stringValidSearchType", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to &lt;b&gt;{0}&lt;/b&gt; had a change in the following policy statuses since the last HP-CM reporting database update time {1:g}.
		///&lt;ul&gt;
		///&lt;li&gt;Hardware {2} to {3}&lt;/li&gt;
		///&lt;li&gt;Software {4} to {5}&lt;/li&gt;.
		/// </summary>
		internal static string stringValueChangedReport {
			get {
				return ResourceManager.GetString("stringValueChangedReport", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Device settings verification has started. Check the status in the task sidebar..
		/// </summary>
		internal static string stringVerificationStarted {
			get {
				return ResourceManager.GetString("stringVerificationStarted", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Remediate.
		/// </summary>
		internal static string stringVerify {
			get {
				return ResourceManager.GetString("stringVerify", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Verify Group.
		/// </summary>
		internal static string stringVerifyGroup {
			get {
				return ResourceManager.GetString("stringVerifyGroup", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Verify Device(s).
		/// </summary>
		internal static string stringVerifySelectedDevices {
			get {
				return ResourceManager.GetString("stringVerifySelectedDevices", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Since these compliance settings were created, your system was upgraded to support the following compliance settings:.
		/// </summary>
		internal static string stringVersionSubTitle {
			get {
				return ResourceManager.GetString("stringVersionSubTitle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to View.
		/// </summary>
		internal static string stringView {
			get {
				return ResourceManager.GetString("stringView", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Waiting.
		/// </summary>
		internal static string stringWaiting {
			get {
				return ResourceManager.GetString("stringWaiting", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to You have devices in this policy that are not controlled by HP Connection Manager. Do you want to assign them to a different Group?.
		/// </summary>
		internal static string stringWarningAllDevicesAssigned {
			get {
				return ResourceManager.GetString("stringWarningAllDevicesAssigned", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to An attempt was made to add a device that is already connected to another group.  Click ok to connect it to the new group? (This will disconnect the device from its current group.) Click cancel to return to the editor..
		/// </summary>
		internal static string stringWarningDeviceDuplicate {
			get {
				return ResourceManager.GetString("stringWarningDeviceDuplicate", resourceCulture);
			}
		}
	}
}

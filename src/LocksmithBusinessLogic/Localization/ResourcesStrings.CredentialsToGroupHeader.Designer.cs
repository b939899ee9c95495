namespace LocksmithBusinessLogic.Localization {
    using System;
    
    
    internal partial class ResourcesStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials not yet configured.
        /// </summary>
        internal static string CredentialsNotSetReasonDisplayText {
            get {
                return ResourceManager.GetString("CredentialsNotSetReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string CredentialsRequiredPlaceHolder {
            get {
                return ResourceManager.GetString("CredentialsRequiredPlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credential status.
        /// </summary>
        internal static string CredentialStatusHeaderText {
            get {
                return ResourceManager.GetString("CredentialStatusHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to get CSR value.
        /// </summary>
        internal static string CsrEmptyReasonDisplayText {
            get {
                return ResourceManager.GetString("CsrEmptyReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        internal static string customDisplayText {
            get {
                return ResourceManager.GetString("customDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom service template created.
        /// </summary>
        internal static string customServiceTemplateCreatedDisplayText {
            get {
                return ResourceManager.GetString("customServiceTemplateCreatedDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DAILY.
        /// </summary>
        internal static string DailyFilterText {
            get {
                return ResourceManager.GetString("DailyFilterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unavailable.
        /// </summary>
        internal static string DatabaseConnectionFaultDatabaseDisplayText {
            get {
                return ResourceManager.GetString("DatabaseConnectionFaultDatabaseDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device database not configured.
        /// </summary>
        internal static string DatabaseFullDatabaseDisplayText {
            get {
                return ResourceManager.GetString("DatabaseFullDatabaseDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Published On.
        /// </summary>
        internal static string DateCreatedHeaderText {
            get {
                return ResourceManager.GetString("DateCreatedHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default address template cannot be selected for removal.
        /// </summary>
        internal static string defaultAddressTemplateCannotBESelectedDisplayText {
            get {
                return ResourceManager.GetString("defaultAddressTemplateCannotBESelectedDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot delete, group &apos;{0}&apos; has Devices or Groups assigned.
        /// </summary>
        internal static string DeleteConfirmationDisplayText {
            get {
                return ResourceManager.GetString("DeleteConfirmationDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Group.
        /// </summary>
        internal static string DeleteConfirmationTitleDisplayText {
            get {
                return ResourceManager.GetString("DeleteConfirmationTitleDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have selected {0} device(s) for deletion.  Are you certain you want to delete the selected device(s) from the device inventory?.
        /// </summary>
        internal static string DeleteDeviceConfirmationDisplayText1 {
            get {
                return ResourceManager.GetString("DeleteDeviceConfirmationDisplayText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have selected the group {0}.  Are you certain you want to delete ALL devices in this group from the device inventory?.
        /// </summary>
        internal static string DeleteDeviceConfirmationDisplayText2 {
            get {
                return ResourceManager.GetString("DeleteDeviceConfirmationDisplayText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NO DEVICES WERE DELETED.
        /// </summary>
        internal static string deleteDEVICESFROMGROUP_FAILURE {
            get {
                return ResourceManager.GetString("deleteDEVICESFROMGROUP_FAILURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; Device(s) Successfully Deleted..
        /// </summary>
        internal static string deleteDEVICESFROMGROUP_SUCCESS {
            get {
                return ResourceManager.GetString("deleteDEVICESFROMGROUP_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string DeleteDisplayText {
            get {
                return ResourceManager.GetString("DeleteDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DELETE SUCCESSFUL!.
        /// </summary>
        internal static string DeleteGroupSuccessFooterText {
            get {
                return ResourceManager.GetString("DeleteGroupSuccessFooterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have selected {0} task(s) for deletion.  Are you certain you want to delete the selected task(s)?.
        /// </summary>
        internal static string DeleteTaskConfirmationDisplayText1 {
            get {
                return ResourceManager.GetString("DeleteTaskConfirmationDisplayText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Associated devices will lose configuration data if not assigned to another task..
        /// </summary>
        internal static string DeleteTaskConfirmationDisplayText2 {
            get {
                return ResourceManager.GetString("DeleteTaskConfirmationDisplayText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string DescriptionHeaderText {
            get {
                return ResourceManager.GetString("DescriptionHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passed.
        /// </summary>
        internal static string DescriptionPassed {
            get {
                return ResourceManager.GetString("DescriptionPassed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Encryption Supported.
        /// </summary>
        internal static string DESDisplayText {
            get {
                return ResourceManager.GetString("DESDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        internal static string DetailsHeaderText {
            get {
                return ResourceManager.GetString("DetailsHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote Agent : Notification successfully sent to client({0})..
        /// </summary>
        internal static string DeviceAnnouncementPopUpString {
            get {
                return ResourceManager.GetString("DeviceAnnouncementPopUpString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device column organizer.
        /// </summary>
        internal static string DeviceColumnOrganizerDisplayText {
            get {
                return ResourceManager.GetString("DeviceColumnOrganizerDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device communication port error.
        /// </summary>
        internal static string DeviceCommunicationErrorReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceCommunicationErrorReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current device configuration does not supports this item.
        /// </summary>
        internal static string DeviceCurrentConfigDoesNotSupportItemReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceCurrentConfigDoesNotSupportItemReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current device configuration does not supports given value.
        /// </summary>
        internal static string DeviceCurrentConfigDoesNotSupportValueReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceCurrentConfigDoesNotSupportValueReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected to device, authenticated, device did not return identity information..
        /// </summary>
        internal static string DeviceDidNotReturnIdentityInformationTaskDetail {
            get {
                return ResourceManager.GetString("DeviceDidNotReturnIdentityInformationTaskDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        internal static string deviceDisplayText {
            get {
                return ResourceManager.GetString("deviceDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device does not support the application of configuration remediation for this feature/item.
        /// </summary>
        internal static string DeviceDoesNotSupportRemediationOnItemReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceDoesNotSupportRemediationOnItemReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device does not support/allow the given value.
        /// </summary>
        internal static string DeviceDoesNotSupportValueReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceDoesNotSupportValueReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Error.
        /// </summary>
        internal static string DeviceErrorReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceErrorReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Replies With No MD5 Key.
        /// </summary>
        internal static string DeviceFips140PolicyMd5NoMatchReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceFips140PolicyMd5NoMatchReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MD5 Key Not Set In Policy.
        /// </summary>
        internal static string DeviceFips140PolicyMd5NotSetReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceFips140PolicyMd5NotSetReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Has Different MD5 Key.
        /// </summary>
        internal static string DeviceFips140PolicyMd5ReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceFips140PolicyMd5ReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Index file not reachable from the device.
        /// </summary>
        internal static string DeviceFirmwareIndexFileNotReachableReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceFirmwareIndexFileNotReachableReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware version not present in Index file.
        /// </summary>
        internal static string DeviceFirmwareNotPresentInIndexFileReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceFirmwareNotPresentInIndexFileReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        internal static string DeviceHeaderText {
            get {
                return ResourceManager.GetString("DeviceHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP Address.
        /// </summary>
        internal static string DeviceIPAddressHeaderText {
            get {
                return ResourceManager.GetString("DeviceIPAddressHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MD5 Key Not Set On Device.
        /// </summary>
        internal static string DeviceMd5PolcyShaReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceMd5PolcyShaReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device replies with no SHA1 Key.
        /// </summary>
        internal static string DeviceMd5PolicyShaNoMatchReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceMd5PolicyShaNoMatchReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SHA1 Key Not Set in Policy.
        /// </summary>
        internal static string DeviceMd5PolicyShaNotSetReasonDisplayText {
            get {
                return ResourceManager.GetString("DeviceMd5PolicyShaNotSetReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model Number.
        /// </summary>
        internal static string DeviceModelHeaderText {
            get {
                return ResourceManager.GetString("DeviceModelHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOT_AUTHORIZED.
        /// </summary>
        internal static string DeviceNotAuthorizedFilterText {
            get {
                return ResourceManager.GetString("DeviceNotAuthorizedFilterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOT_SUPPORTED.
        /// </summary>
        internal static string DeviceNotSupportedFilterText {
            get {
                return ResourceManager.GetString("DeviceNotSupportedFilterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PROPERTY.
        /// </summary>
        internal static string DeviceProperty {
            get {
                return ResourceManager.GetString("DeviceProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices.
        /// </summary>
        internal static string devicesDisplayText {
            get {
                return ResourceManager.GetString("devicesDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Management.
        /// </summary>
        internal static string DevicesSideNavDisplayText {
            get {
                return ResourceManager.GetString("DevicesSideNavDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Status.
        /// </summary>
        internal static string DeviceStatusHeaderText {
            get {
                return ResourceManager.GetString("DeviceStatusHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        internal static string disabledDisplayText {
            get {
                return ResourceManager.GetString("disabledDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discover device operation failed, request failed with message({0}).
        /// </summary>
        internal static string discoverDeviceFailureMsgString {
            get {
                return ResourceManager.GetString("discoverDeviceFailureMsgString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discover Devices.
        /// </summary>
        internal static string DiscoverDevicesSideNavDisplayText {
            get {
                return ResourceManager.GetString("DiscoverDevicesSideNavDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device discovery successfully submitted, please expend the completed task to view the device discovery results..
        /// </summary>
        internal static string discoverDeviceSuccessMsgString {
            get {
                return ResourceManager.GetString("discoverDeviceSuccessMsgString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        internal static string DiscoveryDateHeaderText {
            get {
                return ResourceManager.GetString("DiscoveryDateHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LAST_24_HOURS.
        /// </summary>
        internal static string DiscoveryFilterText {
            get {
                return ResourceManager.GetString("DiscoveryFilterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to drop.
        /// </summary>
        internal static string dropDisplayText {
            get {
                return ResourceManager.GetString("dropDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop.
        /// </summary>
        internal static string dropUIDisplayText {
            get {
                return ResourceManager.GetString("dropUIDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authorization failed.
        /// </summary>
        internal static string DsmpAuthorizationFailedReasonDisplayText {
            get {
                return ResourceManager.GetString("DsmpAuthorizationFailedReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device not reachable.
        /// </summary>
        internal static string DsmpNetworkTimeoutReasonDisplayText {
            get {
                return ResourceManager.GetString("DsmpNetworkTimeoutReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IPsec client template with name &apos;{0}&apos; already exists, please use a different name for creating the client template.
        /// </summary>
        internal static string duplicateIpSecTemplateNameEnteredDisplayText {
            get {
                return ResourceManager.GetString("duplicateIpSecTemplateNameEnteredDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group name already in use. Please provide another group name.
        /// </summary>
        internal static string DuplicateNameGroupDisplayText {
            get {
                return ResourceManager.GetString("DuplicateNameGroupDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy name already in use. Please provide another policy name.
        /// </summary>
        internal static string DuplicateNamePolicyDisplayText {
            get {
                return ResourceManager.GetString("DuplicateNamePolicyDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Task name already in use. Please enter a different name.
        /// </summary>
        internal static string DuplicateNameTaskDisplayText {
            get {
                return ResourceManager.GetString("DuplicateNameTaskDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service with name &apos;{0}&apos; already exists, please use a different name for creating the service.
        /// </summary>
        internal static string duplicateServiceNameDisplayText {
            get {
                return ResourceManager.GetString("duplicateServiceNameDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service template with name &apos;{0}&apos; already exists, please use a different name for creating the service template.
        /// </summary>
        internal static string duplicateServiceTemplateNameDisplayText {
            get {
                return ResourceManager.GetString("duplicateServiceTemplateNameDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate.
        /// </summary>
        internal static string DuplicateSkippedString {
            get {
                return ResourceManager.GetString("DuplicateSkippedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Task name already in use. Please enter a different name.
        /// </summary>
        internal static string duplicateTaskNameEntryUI {
            get {
                return ResourceManager.GetString("duplicateTaskNameEntryUI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NAME ALREADY EXISTS. Please enter a different name.
        /// </summary>
        internal static string duplicateTaskNameError {
            get {
                return ResourceManager.GetString("duplicateTaskNameError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template name already in use. Please provide another template name.
        /// </summary>
        internal static string duplicateTemplateNameDisplayText {
            get {
                return ResourceManager.GetString("duplicateTemplateNameDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected to device, authenticated, performed EAP authentication..
        /// </summary>
        internal static string EAPProcessingTaskDetail {
            get {
                return ResourceManager.GetString("EAPProcessingTaskDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Task Edit.
        /// </summary>
        internal static string EDIT_TASK_TITLE {
            get {
                return ResourceManager.GetString("EDIT_TASK_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always in English.
        /// </summary>
        internal static string EmailAlwaysInEnglishDisplayText {
            get {
                return ResourceManager.GetString("EmailAlwaysInEnglishDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Empty&gt;.
        /// </summary>
        internal static string empty_PSKDisplayText {
            get {
                return ResourceManager.GetString("empty_PSKDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must select an ICMP Message Type.
        /// </summary>
        internal static string emptyIcmpMessageTypeDisplayText {
            get {
                return ResourceManager.GetString("emptyIcmpMessageTypeDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must add a Remote IP Address.
        /// </summary>
        internal static string emptyRemoteIpDisplayText {
            get {
                return ResourceManager.GetString("emptyRemoteIpDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service name cannot be empty. Please provide a name for the service.
        /// </summary>
        internal static string emptyServiceNameDisplayText {
            get {
                return ResourceManager.GetString("emptyServiceNameDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service template name cannot be empty. Please provide a name for the service template.
        /// </summary>
        internal static string emptyServiceTemplateNameDisplayText {
            get {
                return ResourceManager.GetString("emptyServiceTemplateNameDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must add a Local Tunnel Address.
        /// </summary>
        internal static string emptyValueForLocalTunnelPeerAddressDisplayText {
            get {
                return ResourceManager.GetString("emptyValueForLocalTunnelPeerAddressDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must add a Remote Tunnel Address.
        /// </summary>
        internal static string emptyValueForRemoteTunnelPeerAddressDisplayText {
            get {
                return ResourceManager.GetString("emptyValueForRemoteTunnelPeerAddressDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        internal static string enabledDisplayText {
            get {
                return ResourceManager.GetString("enabledDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To Enable Instant On, Remediation must be enabled.
        /// </summary>
        internal static string EnableInstantOnRequired {
            get {
                return ResourceManager.GetString("EnableInstantOnRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you select ‘Dynamically assign remote IP Addresses’, then you must enable Remediation..
        /// </summary>
        internal static string EnableRemediationRequired {
            get {
                return ResourceManager.GetString("EnableRemediationRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption Strength Not Configured.
        /// </summary>
        internal static string EncryptionStrengthNotConfiguredFipsEnabledReasonDisplayText {
            get {
                return ResourceManager.GetString("EncryptionStrengthNotConfiguredFipsEnabledReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Date.
        /// </summary>
        internal static string EndDateDisplayText {
            get {
                return ResourceManager.GetString("EndDateDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ENDS_WITH.
        /// </summary>
        internal static string EndsWith {
            get {
                return ResourceManager.GetString("EndsWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incorrect passphrase.  Please enter a valid passphrase..
        /// </summary>
        internal static string enterCorrectPassphrase {
            get {
                return ResourceManager.GetString("enterCorrectPassphrase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter new group name.
        /// </summary>
        internal static string EnterGroupNamePlaceHolder {
            get {
                return ResourceManager.GetString("EnterGroupNamePlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a new policy name.
        /// </summary>
        internal static string enterNewPolicyName {
            get {
                return ResourceManager.GetString("enterNewPolicyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter passphrase.
        /// </summary>
        internal static string enterPassphrase {
            get {
                return ResourceManager.GetString("enterPassphrase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter privacy passphrase.
        /// </summary>
        internal static string enterPrivacyPassphrase {
            get {
                return ResourceManager.GetString("enterPrivacyPassphrase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter new Read community name.
        /// </summary>
        internal static string enterReadCommunityName {
            get {
                return ResourceManager.GetString("enterReadCommunityName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter new Read/Write community name.
        /// </summary>
        internal static string enterReadWriteCommunityName {
            get {
                return ResourceManager.GetString("enterReadWriteCommunityName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter New Username.
        /// </summary>
        internal static string enterUsername {
            get {
                return ResourceManager.GetString("enterUsername", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EQ.
        /// </summary>
        internal static string EQ {
            get {
                return ResourceManager.GetString("EQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HPSM webpage is Disabled, HPSM webpage requires review on IIS..
        /// </summary>
        internal static string ErrorCheckHPSMWebsiteState {
            get {
                return ResourceManager.GetString("ErrorCheckHPSMWebsiteState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IIS is not Running. 
        /// </summary>
        internal static string ErrorCheckIIS {
            get {
                return ResourceManager.GetString("ErrorCheckIIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unknown error occurred..
        /// </summary>
        internal static string ErrorConnectivityDisplayText {
            get {
                return ResourceManager.GetString("ErrorConnectivityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unknown error occurred..
        /// </summary>
        internal static string ErrorConnectivityReportText {
            get {
                return ResourceManager.GetString("ErrorConnectivityReportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials failed for the administrator account..
        /// </summary>
        internal static string ErrorCredentialsFailedAdminConnectivityDisplayText {
            get {
                return ResourceManager.GetString("ErrorCredentialsFailedAdminConnectivityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials failed for the administrator account..
        /// </summary>
        internal static string ErrorCredentialsFailedAdminConnectivityReportText {
            get {
                return ResourceManager.GetString("ErrorCredentialsFailedAdminConnectivityReportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials Failed.
        /// </summary>
        internal static string ErrorCredentialsFailedDeviceStatusText {
            get {
                return ResourceManager.GetString("ErrorCredentialsFailedDeviceStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials failed for the SNMP read/write community..
        /// </summary>
        internal static string ErrorCredentialsFailedSNMPConnectivityDisplayText {
            get {
                return ResourceManager.GetString("ErrorCredentialsFailedSNMPConnectivityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials failed for the SNMP read/write community..
        /// </summary>
        internal static string ErrorCredentialsFailedSNMPConnectivityReportText {
            get {
                return ResourceManager.GetString("ErrorCredentialsFailedSNMPConnectivityReportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please check status later.
        /// </summary>
        internal static string ErrorDeviceStatusText {
            get {
                return ResourceManager.GetString("ErrorDeviceStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device EWS connection failed..
        /// </summary>
        internal static string ErrorEWSConnectivityDisplayText {
            get {
                return ResourceManager.GetString("ErrorEWSConnectivityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device EWS connection failed..
        /// </summary>
        internal static string ErrorEWSConnectivityReportText {
            get {
                return ResourceManager.GetString("ErrorEWSConnectivityReportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device EWS Disabled.
        /// </summary>
        internal static string ErrorEWSDeviceStatusText {
            get {
                return ResourceManager.GetString("ErrorEWSDeviceStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host failed to resolve..
        /// </summary>
        internal static string ErrorHostResolutionConnectivityDisplayText {
            get {
                return ResourceManager.GetString("ErrorHostResolutionConnectivityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host failed to resolve..
        /// </summary>
        internal static string ErrorHostResolutionConnectivityReportText {
            get {
                return ResourceManager.GetString("ErrorHostResolutionConnectivityReportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host resolution failed.
        /// </summary>
        internal static string ErrorHostResolutionDeviceStatusText {
            get {
                return ResourceManager.GetString("ErrorHostResolutionDeviceStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identity certificate is not valid.
        /// </summary>
        internal static string ErrorIdentityCertNotValidConnectivityDisplayText {
            get {
                return ResourceManager.GetString("ErrorIdentityCertNotValidConnectivityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identity certificate is not valid.
        /// </summary>
        internal static string ErrorIdentityCertNotValidConnectivityReportText {
            get {
                return ResourceManager.GetString("ErrorIdentityCertNotValidConnectivityReportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificate Not Valid.
        /// </summary>
        internal static string ErrorIdentityCertNotValidDeviceStatusText {
            get {
                return ResourceManager.GetString("ErrorIdentityCertNotValidDeviceStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more device licenses failed..
        /// </summary>
        internal static string ErrorLicenseConnectionDisplayText {
            get {
                return ResourceManager.GetString("ErrorLicenseConnectionDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All device licenses are being used.
        /// </summary>
        internal static string ErrorLicenseRequiredConnectivityDisplayText {
            get {
                return ResourceManager.GetString("ErrorLicenseRequiredConnectivityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All device licenses are being used.
        /// </summary>
        internal static string ErrorLicenseRequiredConnectivityReportText {
            get {
                return ResourceManager.GetString("ErrorLicenseRequiredConnectivityReportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licenses unavailable.
        /// </summary>
        internal static string ErrorLicenseRequiredDeviceStatusText {
            get {
                return ResourceManager.GetString("ErrorLicenseRequiredDeviceStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unavailable.
        /// </summary>
        internal static string ErrorLicenseServerConnectionStatusDisplayText {
            get {
                return ResourceManager.GetString("ErrorLicenseServerConnectionStatusDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to connect to the device..
        /// </summary>
        internal static string ErrorNetworkConnectionConnectivityDisplayText {
            get {
                return ResourceManager.GetString("ErrorNetworkConnectionConnectivityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to connect to the device..
        /// </summary>
        internal static string ErrorNetworkConnectionConnectivityReportText {
            get {
                return ResourceManager.GetString("ErrorNetworkConnectionConnectivityReportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network connection failed.
        /// </summary>
        internal static string ErrorNetworkConnectionDeviceStatusText {
            get {
                return ResourceManager.GetString("ErrorNetworkConnectionDeviceStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port must contain only numbers.
        /// </summary>
        internal static string ErrorNonNumericPort {
            get {
                return ResourceManager.GetString("ErrorNonNumericPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not authorized for the administrator account..
        /// </summary>
        internal static string ErrorNotAuthorizedConnectivityDisplayText {
            get {
                return ResourceManager.GetString("ErrorNotAuthorizedConnectivityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not authorized for the administrator account..
        /// </summary>
        internal static string ErrorNotAuthorizedConnectivityReportText {
            get {
                return ResourceManager.GetString("ErrorNotAuthorizedConnectivityReportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not authorized.
        /// </summary>
        internal static string ErrorNotAuthorizedDeviceStatusText {
            get {
                return ResourceManager.GetString("ErrorNotAuthorizedDeviceStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.  Not enough device licenses..
        /// </summary>
        internal static string ErrorNotEnoughLicensesTaskDetail {
            get {
                return ResourceManager.GetString("ErrorNotEnoughLicensesTaskDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device feature not supported..
        /// </summary>
        internal static string ErrorNotSupportedConnectivityDisplayText {
            get {
                return ResourceManager.GetString("ErrorNotSupportedConnectivityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device feature not supported..
        /// </summary>
        internal static string ErrorNotSupportedConnectivityReportText {
            get {
                return ResourceManager.GetString("ErrorNotSupportedConnectivityReportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not supported.
        /// </summary>
        internal static string ErrorNotSupportedDeviceStatusText {
            get {
                return ResourceManager.GetString("ErrorNotSupportedDeviceStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string ErrorReasonDisplayText {
            get {
                return ResourceManager.GetString("ErrorReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed with errors..
        /// </summary>
        internal static string ErrorTaskDetail {
            get {
                return ResourceManager.GetString("ErrorTaskDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while adding new Group.
        /// </summary>
        internal static string ErrorwhileAddingGroupPlaceHolder {
            get {
                return ResourceManager.GetString("ErrorwhileAddingGroupPlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while deleting Group.
        /// </summary>
        internal static string ErrorwhileDeletingGroupPlaceHolder {
            get {
                return ResourceManager.GetString("ErrorwhileDeletingGroupPlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while moving group.
        /// </summary>
        internal static string ErrorwhileMovingGroupPlaceHolder {
            get {
                return ResourceManager.GetString("ErrorwhileMovingGroupPlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while renaming Group.
        /// </summary>
        internal static string ErrorwhileRenamingGroupPlaceHolder {
            get {
                return ResourceManager.GetString("ErrorwhileRenamingGroupPlaceHolder", resourceCulture);
            }
        }
        
        internal static string exceededMaxAttemptsForCreatingAddressTemplateDisplayText {
            get {
                return ResourceManager.GetString("exceededMaxAttemptsForCreatingAddressTemplateDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude All Items.
        /// </summary>
        internal static string ExcludeAllItemsQuickSettingsListItem {
            get {
                return ResourceManager.GetString("ExcludeAllItemsQuickSettingsListItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Policy.
        /// </summary>
        internal static string ExportPolicyBtnText {
            get {
                return ResourceManager.GetString("ExportPolicyBtnText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A Passphrase is required to export the policy to an EPS file. The passphrase can be any key. This passphrase will be required when the EPS file is imported..
        /// </summary>
        internal static string ExportPolicyPassphraseMessageDisplayText {
            get {
                return ResourceManager.GetString("ExportPolicyPassphraseMessageDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Policy.
        /// </summary>
        internal static string ExportPolicyTitleDisplayText {
            get {
                return ResourceManager.GetString("ExportPolicyTitleDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Reports.
        /// </summary>
        internal static string ExportReportsSideNavDisplayText {
            get {
                return ResourceManager.GetString("ExportReportsSideNavDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials Failed.
        /// </summary>
        internal static string FailedCredentialDisplayText {
            get {
                return ResourceManager.GetString("FailedCredentialDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FAILED.
        /// </summary>
        internal static string FailedFilterText {
            get {
                return ResourceManager.GetString("FailedFilterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        internal static string FailedSupportDisplayText {
            get {
                return ResourceManager.GetString("FailedSupportDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature(s) not supported.
        /// </summary>
        internal static string FailedSupportedStatusDisplayText {
            get {
                return ResourceManager.GetString("FailedSupportedStatusDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to obtain certificate request from device.
        /// </summary>
        internal static string FailedToObtainCertReqFromDeviceReasonDisplayText {
            get {
                return ResourceManager.GetString("FailedToObtainCertReqFromDeviceReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FailURF.
        /// </summary>
        internal static string FailUnsupportedBehaviorDisplayText {
            get {
                return ResourceManager.GetString("FailUnsupportedBehaviorDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to False.
        /// </summary>
        internal static string FalseDisplayText {
            get {
                return ResourceManager.GetString("FalseDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incorrect password for File System Access field.
        /// </summary>
        internal static string FileSystemAccessAuthorizationFailedReasonDisplayText {
            get {
                return ResourceManager.GetString("FileSystemAccessAuthorizationFailedReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File System Access (Device Administrators) password change failed.
        /// </summary>
        internal static string FileSystemAccessPasswordChangeFailedReasonDisplayText {
            get {
                return ResourceManager.GetString("FileSystemAccessPasswordChangeFailedReasonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter by Date.
        /// </summary>
        internal static string FilterbyDateDisplayText {
            get {
                return ResourceManager.GetString("FilterbyDateDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished interacting with device(s)..
        /// </summary>
        internal static string FinishedInteractingWithDevicesTaskDetail {
            get {
                return ResourceManager.GetString("FinishedInteractingWithDevicesTaskDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Version.
        /// </summary>
        internal static string FirmwareVersionHeaderText {
            get {
                return ResourceManager.GetString("FirmwareVersionHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        internal static string FormatHeaderText {
            get {
                return ResourceManager.GetString("FormatHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frequency.
        /// </summary>
        internal static string FrequencyHeaderText {
            get {
                return ResourceManager.GetString("FrequencyHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frequency &amp; run time.
        /// </summary>
        internal static string FrequencyRunHeaderText {
            get {
                return ResourceManager.GetString("FrequencyRunHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Friendly Name.
        /// </summary>
        internal static string FriendlyNameHeaderText {
            get {
                return ResourceManager.GetString("FriendlyNameHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        internal static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Errors.
        /// </summary>
        internal static string GeneralErrorFilterText {
            get {
                return ResourceManager.GetString("GeneralErrorFilterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authentication Server Certificate settings failed to save.
        /// </summary>
        internal static string GeneralSettingsCertificateFailedString {
            get {
                return ResourceManager.GetString("GeneralSettingsCertificateFailedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General settings failed to save.
        /// </summary>
        internal static string GeneralSettingsFailedString {
            get {
                return ResourceManager.GetString("GeneralSettingsFailedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to generalsettings_Savebtn.
        /// </summary>
        internal static string generalsettingsSavebtn {
            get {
                return ResourceManager.GetString("generalsettingsSavebtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trusted Server State Saved.
        /// </summary>
        internal static string GeneralSettingsSavedString {
            get {
                return ResourceManager.GetString("GeneralSettingsSavedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials.
        /// </summary>
        internal static string GlobalCredentials {
            get {
                return ResourceManager.GetString("GlobalCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to - You can specify credentials if the device has unique credentials (e.g. unique SNMP read/write community string, passphrase, etc.).
        ///- Enter value in the corresponding fields to set credentials.
        ///- NOTE: For more information about the supported credential types and the format of the ‘File System Access’ field refer to the product guide..
        /// </summary>
        internal static string GlobalCredInfo {
            get {
                return ResourceManager.GetString("GlobalCredInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GOOD.
        /// </summary>
        internal static string GoodFilterText {
            get {
                return ResourceManager.GetString("GoodFilterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diffie-Hellman Group 14.
        /// </summary>
        internal static string group14DisplayText {
            get {
                return ResourceManager.GetString("group14DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diffie-Hellman Group 15.
        /// </summary>
        internal static string group15DisplayText {
            get {
                return ResourceManager.GetString("group15DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diffie-Hellman Group 16.
        /// </summary>
        internal static string group16DisplayText {
            get {
                return ResourceManager.GetString("group16DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diffie-Hellman Group 17.
        /// </summary>
        internal static string group17DisplayText {
            get {
                return ResourceManager.GetString("group17DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diffie-Hellman Group 18.
        /// </summary>
        internal static string group18DisplayText {
            get {
                return ResourceManager.GetString("group18DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diffie-Hellman Group 1.
        /// </summary>
        internal static string group1DisplayText {
            get {
                return ResourceManager.GetString("group1DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diffie-Hellman Group 2.
        /// </summary>
        internal static string group2DisplayText {
            get {
                return ResourceManager.GetString("group2DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diffie-Hellman Group 5.
        /// </summary>
        internal static string group5DisplayText {
            get {
                return ResourceManager.GetString("group5DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Devices.
        /// </summary>
        internal static string GroupAllDevices {
            get {
                return ResourceManager.GetString("GroupAllDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group &apos;{0}&apos; already exists. Please provide another group name..
        /// </summary>
        internal static string GroupAlreadyExistsPlaceholder {
            get {
                return ResourceManager.GetString("GroupAlreadyExistsPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Group.
        /// </summary>
        internal static string GroupConfirmDeleteTitlePlaceHolder {
            get {
                return ResourceManager.GetString("GroupConfirmDeleteTitlePlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to As a result of this action, the selected group and all its associated Groups and Devices will be removed from the Group Pane and Device Inventory..
        /// </summary>
        internal static string GroupConfirmDeleteWarningMsgPlaceHolder {
            get {
                return ResourceManager.GetString("GroupConfirmDeleteWarningMsgPlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not add/edit group to Group Tree.
        /// </summary>
        internal static string GroupCouldNotAddEditPlaceHolder {
            get {
                return ResourceManager.GetString("GroupCouldNotAddEditPlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to proceed? Cannot undo this operation..
        /// </summary>
        internal static string GroupDeleteCannotUndoMsgPlaceHolder {
            get {
                return ResourceManager.GetString("GroupDeleteCannotUndoMsgPlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete operation cancelled.
        /// </summary>
        internal static string GroupDeleteOperationCancelPlaceHolder {
            get {
                return ResourceManager.GetString("GroupDeleteOperationCancelPlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        internal static string groupDisplayText {
            get {
                return ResourceManager.GetString("groupDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        internal static string GroupFilterText {
            get {
                return ResourceManager.GetString("GroupFilterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        internal static string GroupHeaderText {
            get {
                return ResourceManager.GetString("GroupHeaderText", resourceCulture);
            }
        }
    }
}

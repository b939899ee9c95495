namespace LocksmithBusinessLogic.Localization {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class PolicyStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to Option to remediate the user against printer password options..
        /// </summary>
        internal static string PLTftpConfigFileHelpText {
            get {
                return ResourceManager.GetString("PLTftpConfigFileHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non Disable Tftp Config File.
        /// </summary>
        internal static string PLTftpConfigFileNickname {
            get {
                return ResourceManager.GetString("PLTftpConfigFileNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quiet Time Duration (Minutes).
        /// </summary>
        internal static string PLThrottleDurationDisplayText {
            get {
                return ResourceManager.GetString("PLThrottleDurationDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the amount of time (in minutes) to not print in pull print jobs after a user signs in.
        /// </summary>
        internal static string PLThrottleDurationHelpText {
            get {
                return ResourceManager.GetString("PLThrottleDurationHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Throttle.
        /// </summary>
        internal static string PLThrottleDurationNickName {
            get {
                return ResourceManager.GetString("PLThrottleDurationNickName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display TPM Status on Device.
        /// </summary>
        internal static string PLTpmStatusDisplayText {
            get {
                return ResourceManager.GetString("PLTpmStatusDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option to display TPM status on device.
        /// </summary>
        internal static string PLTpmStatusHelpText {
            get {
                return ResourceManager.GetString("PLTpmStatusHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TrayStatus.
        /// </summary>
        internal static string PLTrayStatusSigninDisplayText {
            get {
                return ResourceManager.GetString("PLTrayStatusSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///         Specify whether TrayStatus is allowed.
        ///      .
        /// </summary>
        internal static string PLTrayStatusSigninHelpText {
            get {
                return ResourceManager.GetString("PLTrayStatusSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Troubleshooting.
        /// </summary>
        internal static string PLTroubleShootingSigninDisplayText {
            get {
                return ResourceManager.GetString("PLTroubleShootingSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///         Specify whether troubleshooting information display is allowed.
        ///      .
        /// </summary>
        internal static string PLTroubleShootingSigninHelpText {
            get {
                return ResourceManager.GetString("PLTroubleShootingSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TroubleShooting.
        /// </summary>
        internal static string PLTroubleShootingSigninNickname {
            get {
                return ResourceManager.GetString("PLTroubleShootingSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Trusted Sites.
        /// </summary>
        internal static string PLTrustedSitesDisplayText {
            get {
                return ResourceManager.GetString("PLTrustedSitesDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Unified Password.
        /// </summary>
        internal static string PLUnifiedPasswordDisplayText {
            get {
                return ResourceManager.GetString("PLUnifiedPasswordDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option to enable/disable Unified Password.
        /// </summary>
        internal static string PLUnifiedPasswordHelpText {
            get {
                return ResourceManager.GetString("PLUnifiedPasswordHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Unified Password.
        /// </summary>
        internal static string PLUnifiedPasswordNickname {
            get {
                return ResourceManager.GetString("PLUnifiedPasswordNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IPv4 Multicast.
        /// </summary>
        internal static string PLV4MulticastDisplayText {
            get {
                return ResourceManager.GetString("PLV4MulticastDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option to enable / disable IPv4 Multicast on the device.
        /// </summary>
        internal static string PLV4MulticastHelpText {
            get {
                return ResourceManager.GetString("PLV4MulticastHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IPv4 Multicast.
        /// </summary>
        internal static string PLV4MulticastNickname {
            get {
                return ResourceManager.GetString("PLV4MulticastNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate SMTP Server Certificate.
        /// </summary>
        internal static string PLValidateSmtpServerCertificateDisplayText {
            get {
                return ResourceManager.GetString("PLValidateSmtpServerCertificateDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate SMTP Server Certificate.
        /// </summary>
        internal static string PLValidateSmtpServerCertificateHelpText {
            get {
                return ResourceManager.GetString("PLValidateSmtpServerCertificateHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate SMTP Server Certificate.
        /// </summary>
        internal static string PLValidateSmtpServerCertificateNickname {
            get {
                return ResourceManager.GetString("PLValidateSmtpServerCertificateNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verify Certificate at Pull Printing.
        /// </summary>
        internal static string PLVerifyCertificatePullPrintingDisplayText {
            get {
                return ResourceManager.GetString("PLVerifyCertificatePullPrintingDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificates are verified via OCSP to ensure their validity prior to initiation by the printer during Pull Printing operations..
        /// </summary>
        internal static string PLVerifyCertificatePullPrintingHelpText {
            get {
                return ResourceManager.GetString("PLVerifyCertificatePullPrintingHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verify Certificate at Pull Printing.
        /// </summary>
        internal static string PLVerifyCertificatePullPrintingNickname {
            get {
                return ResourceManager.GetString("PLVerifyCertificatePullPrintingNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Walk-Up Access Sign-In.
        /// </summary>
        internal static string PLWalkUpSigninDisplayText {
            get {
                return ResourceManager.GetString("PLWalkUpSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///         Specify whether walk-up sign-in is allowed.
        ///      .
        /// </summary>
        internal static string PLWalkUpSigninHelpText {
            get {
                return ResourceManager.GetString("PLWalkUpSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Walk-Up Access Signin.
        /// </summary>
        internal static string PLWalkUpSigninNickname {
            get {
                return ResourceManager.GetString("PLWalkUpSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disallow Trusted Hold on Untrusted Sites.
        /// </summary>
        internal static string PLWebScanDisplayText {
            get {
                return ResourceManager.GetString("PLWebScanDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option to disable trusted hold when connecting to untrusted sites: &lt;br&gt;&lt;b&gt;Disable&lt;/b&gt; - Google Safebrowsing will not be used to verify destination of web pages sent to hold.&lt;br&gt;&lt;b&gt;Enable&lt;/b&gt; - Google Safebrowsing will always be used to verify destination of all web pages sent to hold.&lt;br&gt;&lt;b&gt;Unassigned&lt;/b&gt; - Google Safebrowsing will allow user to manually enable and disable option..
        /// </summary>
        internal static string PLWebScanHelpText {
            get {
                return ResourceManager.GetString("PLWebScanHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proximity Card Reader.
        /// </summary>
        internal static string PLWhitelistingPresenceDisplayText {
            get {
                return ResourceManager.GetString("PLWhitelistingPresenceDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turns proximity card reader support on or off.
        /// </summary>
        internal static string PLWhitelistingPresenceHelpText {
            get {
                return ResourceManager.GetString("PLWhitelistingPresenceHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proximity Card Reader.
        /// </summary>
        internal static string PLWhitelistingPresenceNickname {
            get {
                return ResourceManager.GetString("PLWhitelistingPresenceNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 5 GHz.
        /// </summary>
        internal static string PLWifiDirectBandDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectBandDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the network band for wireless direct.
        /// </summary>
        internal static string PLWifiDirectBandHelpText {
            get {
                return ResourceManager.GetString("PLWifiDirectBandHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 6.
        /// </summary>
        internal static string PLWifiDirectChannelDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectChannelDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the network channel for wireless direct.
        /// </summary>
        internal static string PLWifiDirectChannelHelpText {
            get {
                return ResourceManager.GetString("PLWifiDirectChannelHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supported Connection Methods.
        /// </summary>
        internal static string PLWifiDirectConnectionMethodsDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectConnectionMethodsDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the supported connection methods for wireless direct.
        ///Flags:
        ///2 - Wi-Fi Protected Setup (Pin)
        ///4 - Wi-Fi Protected Setup (Push button)
        ///8 - Static Password.
        /// </summary>
        internal static string PLWifiDirectConnectionMethodsHelpText {
            get {
                return ResourceManager.GetString("PLWifiDirectConnectionMethodsHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        internal static string PLWifiDirectEnabledDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectEnabledDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure if wireless direct is enabled.
        /// </summary>
        internal static string PLWifiDirectEnabledHelpText {
            get {
                return ResourceManager.GetString("PLWifiDirectEnabledHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        internal static string PLWifiDirectNameBroadCastFlagDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectNameBroadCastFlagDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the wireless direct name to broadcast.
        /// </summary>
        internal static string PLWifiDirectNameBroadCastFlagHelpText1 {
            get {
                return ResourceManager.GetString("PLWifiDirectNameBroadCastFlagHelpText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wireless Direct Name Report Flag.
        /// </summary>
        internal static string PLWifiDirectNameReportFlagDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectNameReportFlagDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure / view the wireless direct name report at device status sheet.
        /// </summary>
        internal static string PLWifiDirectNameReportFlagHelpText {
            get {
                return ResourceManager.GetString("PLWifiDirectNameReportFlagHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passcode.
        /// </summary>
        internal static string PLWifiDirectPasscodeDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectPasscodeDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the passcode using wireless direct connection method as static password.
        /// </summary>
        internal static string PLWifiDirectPasscodeHelpText {
            get {
                return ResourceManager.GetString("PLWifiDirectPasscodeHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wireless Direct Passcode Report Flag.
        /// </summary>
        internal static string PLWifiDirectPasscodeReportFlagDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectPasscodeReportFlagDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure / vew wireless direct passcode report flag at device status sheet.
        /// </summary>
        internal static string PLWifiDirectPasscodeReportFlagHelpText {
            get {
                return ResourceManager.GetString("PLWifiDirectPasscodeReportFlagHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wireless Direct Passcode Suppress Reporting.
        /// </summary>
        internal static string PLWifiDirectPasscodeSuppressReportingDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectPasscodeSuppressReportingDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wireless Direct Passcode Suppress Reporting.
        /// </summary>
        internal static string PLWifiDirectPasscodeSuppressReportingNickname {
            get {
                return ResourceManager.GetString("PLWifiDirectPasscodeSuppressReportingNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secure Code.
        /// </summary>
        internal static string PLWifiDirectSecurecodeDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectSecurecodeDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the secure code using wireless direct connection method as static password.
        /// </summary>
        internal static string PLWifiDirectSecurecodeHelpText {
            get {
                return ResourceManager.GetString("PLWifiDirectSecurecodeHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wi-Fi Direct Name Suffix.
        /// </summary>
        internal static string PLWifiDirectSuffixDisplayText {
            get {
                return ResourceManager.GetString("PLWifiDirectSuffixDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the wireless direct name suffix.
        /// </summary>
        internal static string PLWifiDirectSuffixHelpText {
            get {
                return ResourceManager.GetString("PLWifiDirectSuffixHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic.
        /// </summary>
        internal static string PLWindowsDisplayText {
            get {
                return ResourceManager.GetString("PLWindowsDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option to specify whether the Windows auto-configuration should be turned on or off. When auto-configuration is disabled , other methods of configuration are available..
        /// </summary>
        internal static string PLWindowsHelpText {
            get {
                return ResourceManager.GetString("PLWindowsHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Microsoft Networking.
        /// </summary>
        internal static string PLWindowsNickname {
            get {
                return ResourceManager.GetString("PLWindowsNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        internal static string PLWinsRegistrationDisplayText {
            get {
                return ResourceManager.GetString("PLWinsRegistrationDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure if the device should be registered with a WINS server.
        /// </summary>
        internal static string PLWinsRegistrationHelpText {
            get {
                return ResourceManager.GetString("PLWinsRegistrationHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wins Registration.
        /// </summary>
        internal static string PLWinsRegistrationNickname {
            get {
                return ResourceManager.GetString("PLWinsRegistrationNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wireless Direct Print Enable.
        /// </summary>
        internal static string PLWirelessDirectPrintEnabledDisplayText {
            get {
                return ResourceManager.GetString("PLWirelessDirectPrintEnabledDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure whether printing should be enabled for wireless direct.
        /// </summary>
        internal static string PLWirelessDirectPrintEnabledHelpText {
            get {
                return ResourceManager.GetString("PLWirelessDirectPrintEnabledHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wireless Direct Print Enable.
        /// </summary>
        internal static string PLWirelessDirectPrintEnabledNickname {
            get {
                return ResourceManager.GetString("PLWirelessDirectPrintEnabledNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        internal static string PLWsDiscoveryDisplayText {
            get {
                return ResourceManager.GetString("PLWsDiscoveryDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure whether Web Services Dynamic Discovery should be enabled.
        /// </summary>
        internal static string PLWsDiscoveryHelpText {
            get {
                return ResourceManager.GetString("PLWsDiscoveryHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Services Discovery.
        /// </summary>
        internal static string PLWsDiscoveryNickname {
            get {
                return ResourceManager.GetString("PLWsDiscoveryNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        internal static string PLWsPrintDisplayText {
            get {
                return ResourceManager.GetString("PLWsPrintDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure whether Web Services Printing should be enabled.
        /// </summary>
        internal static string PLWsPrintHelpText {
            get {
                return ResourceManager.GetString("PLWsPrintHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Services Print.
        /// </summary>
        internal static string PLWsPrintNickname {
            get {
                return ResourceManager.GetString("PLWsPrintNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Policy.
        /// </summary>
        internal static string POLICY_CONFIRM_DELETE_TITLE {
            get {
                return ResourceManager.GetString("POLICY_CONFIRM_DELETE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This action will delete the selected policy. Are you sure you want to delete these items?.
        /// </summary>
        internal static string POLICY_CONFIRM_DELETE_WARNING_MSG {
            get {
                return ResourceManager.GetString("POLICY_CONFIRM_DELETE_WARNING_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remediation.
        /// </summary>
        internal static string RemediationDisplayText {
            get {
                return ResourceManager.GetString("RemediationDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure remediation behavior.
        /// </summary>
        internal static string RemediationHelpText {
            get {
                return ResourceManager.GetString("RemediationHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (select).
        /// </summary>
        internal static string SelectDisplayText {
            get {
                return ResourceManager.GetString("SelectDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secure Hold Severity Level.
        /// </summary>
        internal static string SeverityDisplayText {
            get {
                return ResourceManager.GetString("SeverityDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the necessary severity level before sending alert.
        /// </summary>
        internal static string SeverityHelpText {
            get {
                return ResourceManager.GetString("SeverityHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared Items.
        /// </summary>
        internal static string SharedItemsContainer {
            get {
                return ResourceManager.GetString("SharedItemsContainer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Secure Hold alert at selected severity levels.
        /// </summary>
        internal static string SmtpEalertDisplayText {
            get {
                return ResourceManager.GetString("SmtpEalertDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the Secure Hold Alert parameters.
        /// </summary>
        internal static string SmtpEalertHelpText {
            get {
                return ResourceManager.GetString("SmtpEalertHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SMTP E-alert Severities.
        /// </summary>
        internal static string SmtpEalertNickname {
            get {
                return ResourceManager.GetString("SmtpEalertNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security Notification Email Addresses.
        /// </summary>
        internal static string SmtpSendToEmailDisplayText {
            get {
                return ResourceManager.GetString("SmtpSendToEmailDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the SMTP E-mail Addresses where security notification events will be sent..
        /// </summary>
        internal static string SmtpSendToEmailHelpText {
            get {
                return ResourceManager.GetString("SmtpSendToEmailHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SMTP Email Address.
        /// </summary>
        internal static string SmtpSendToEmailNickname {
            get {
                return ResourceManager.GetString("SmtpSendToEmailNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply to selected policy item(s) only.
        /// </summary>
        internal static string stringApplyToSelectedPolicyItemsOnly {
            get {
                return ResourceManager.GetString("stringApplyToSelectedPolicyItemsOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string stringCancelButton {
            get {
                return ResourceManager.GetString("stringCancelButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse....
        /// </summary>
        internal static string stringCertPickerBrowseButtonText {
            get {
                return ResourceManager.GetString("stringCertPickerBrowseButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificate absent.
        /// </summary>
        internal static string stringCertPickerCertNotPresent {
            get {
                return ResourceManager.GetString("stringCertPickerCertNotPresent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificate present.
        /// </summary>
        internal static string stringCertPickerCertPresent {
            get {
                return ResourceManager.GetString("stringCertPickerCertPresent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string stringCertPickerDeleteButtonText {
            get {
                return ResourceManager.GetString("stringCertPickerDeleteButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to delete the stored certificate?.
        /// </summary>
        internal static string stringCertPickerDeleteCertQuestion {
            get {
                return ResourceManager.GetString("stringCertPickerDeleteCertQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete certificate.
        /// </summary>
        internal static string stringCertPickerDeleteCertTitle {
            get {
                return ResourceManager.GetString("stringCertPickerDeleteCertTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected certificate file is empty. Select a valid certificate file..
        /// </summary>
        internal static string stringCertPickerErrorEmptyFile {
            get {
                return ResourceManager.GetString("stringCertPickerErrorEmptyFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected certificate file was unable to be read. Verify the file is present and has correct read permissions.
        ///If the problem persists, create a new policy and apply a valid certificate there..
        /// </summary>
        internal static string stringCertPickerErrorLoadingCert {
            get {
                return ResourceManager.GetString("stringCertPickerErrorLoadingCert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot select certificate.
        /// </summary>
        internal static string stringCertPickerErrorLoadingCertTitle {
            get {
                return ResourceManager.GetString("stringCertPickerErrorLoadingCertTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificate Files(*.cer;*.der)|*.cer;*.der|All Files (*.*)|*.*.
        /// </summary>
        internal static string stringCertPickerOpenDialogFilter {
            get {
                return ResourceManager.GetString("stringCertPickerOpenDialogFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to overwrite the currently stored certificate?.
        /// </summary>
        internal static string stringCertPickerOverwriteQuestion {
            get {
                return ResourceManager.GetString("stringCertPickerOverwriteQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite certificate.
        /// </summary>
        internal static string stringCertPickerOverwriteTitle {
            get {
                return ResourceManager.GetString("stringCertPickerOverwriteTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View....
        /// </summary>
        internal static string stringCertPickerViewButtonText {
            get {
                return ResourceManager.GetString("stringCertPickerViewButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policies created in the policy editor may take a few minutes to show up in policy list..
        /// </summary>
        internal static string stringCreatePolicyPageNote {
            get {
                return ResourceManager.GetString("stringCreatePolicyPageNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Use.
        /// </summary>
        internal static string stringInUse {
            get {
                return ResourceManager.GetString("stringInUse", resourceCulture);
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
        ///   Looks up a localized string similar to Policies.
        /// </summary>
        internal static string stringPolicies {
            get {
                return ResourceManager.GetString("stringPolicies", resourceCulture);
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
        ///   Looks up a localized string similar to Are you sure you wish to delete this file?.
        /// </summary>
        internal static string stringPolicyBinaryFileDeleteQuestion {
            get {
                return ResourceManager.GetString("stringPolicyBinaryFileDeleteQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Policy Binary File.
        /// </summary>
        internal static string stringPolicyBinaryFileDeleteTitle {
            get {
                return ResourceManager.GetString("stringPolicyBinaryFileDeleteTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policies.
        /// </summary>
        internal static string stringPolicyContainerBannerText {
            get {
                return ResourceManager.GetString("stringPolicyContainerBannerText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy Name.
        /// </summary>
        internal static string stringPolicyName {
            get {
                return ResourceManager.GetString("stringPolicyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy Nickname.
        /// </summary>
        internal static string stringPolicyNickName {
            get {
                return ResourceManager.GetString("stringPolicyNickName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy Summary.
        /// </summary>
        internal static string stringPolicyPreviewHeader {
            get {
                return ResourceManager.GetString("stringPolicyPreviewHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Policy is locked by another user..
        /// </summary>
        internal static string stringPolicyPreviewLockedBy {
            get {
                return ResourceManager.GetString("stringPolicyPreviewLockedBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quick Settings.
        /// </summary>
        internal static string stringQuickSettingsTitle {
            get {
                return ResourceManager.GetString("stringQuickSettingsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        internal static string stringSaveButton {
            get {
                return ResourceManager.GetString("stringSaveButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        internal static string stringTemplateSelect {
            get {
                return ResourceManager.GetString("stringTemplateSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  items:.
        /// </summary>
        internal static string stringtoolTipForQuickSettingsAtCategoryLevelPrefix {
            get {
                return ResourceManager.GetString("stringtoolTipForQuickSettingsAtCategoryLevelPrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to is set to.
        /// </summary>
        internal static string stringtoolTipForQuickSettingsAtCategoryLevelSufix {
            get {
                return ResourceManager.GetString("stringtoolTipForQuickSettingsAtCategoryLevelSufix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Following policy items (value set to Disable or Enable will become unassigned):.
        /// </summary>
        internal static string stringToolTipForQuickSettingsAtPolicyLevel {
            get {
                return ResourceManager.GetString("stringToolTipForQuickSettingsAtPolicyLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subject Name of the Issuance Certificate of the Verification Server.
        /// </summary>
        internal static string SubjectNameDisplayText {
            get {
                return ResourceManager.GetString("SubjectNameDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable.
        /// </summary>
        internal static string SwitchDisableDisplayText {
            get {
                return ResourceManager.GetString("SwitchDisableDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable.
        /// </summary>
        internal static string SwitchEnableDisplayText {
            get {
                return ResourceManager.GetString("SwitchEnableDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fail.
        /// </summary>
        internal static string SwitchFailDisplayText {
            get {
                return ResourceManager.GetString("SwitchFailDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore.
        /// </summary>
        internal static string SwitchIgnoreDisplayText {
            get {
                return ResourceManager.GetString("SwitchIgnoreDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported.
        /// </summary>
        internal static string UnsupportedBehaviorDisplayText {
            get {
                return ResourceManager.GetString("UnsupportedBehaviorDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure unsupported behavior.
        /// </summary>
        internal static string UnsupportedBehaviorHelpText {
            get {
                return ResourceManager.GetString("UnsupportedBehaviorHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        internal static string YesDisplayText {
            get {
                return ResourceManager.GetString("YesDisplayText", resourceCulture);
            }
        }
    }
}

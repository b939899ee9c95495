namespace LocksmithBusinessLogic.Localization {
    internal partial class PolicyStrings {
        
        internal static string ChoiceRC4MD5DisplayText {
            get {
                return ResourceManager.GetString("ChoiceRC4MD5DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceRC4SHADisplayText {
            get {
                return ResourceManager.GetString("ChoiceRC4SHADisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceReadDisplayText {
            get {
                return ResourceManager.GetString("ChoiceReadDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceReadWriteDisplayText {
            get {
                return ResourceManager.GetString("ChoiceReadWriteDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceReDisplayText {
            get {
                return ResourceManager.GetString("ChoiceReDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceReplaceDisplayText {
            get {
                return ResourceManager.GetString("ChoiceReplaceDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceReportOnlyRemediationDisplayText {
            get {
                return ResourceManager.GetString("ChoiceReportOnlyRemediationDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceRhDisplayText {
            get {
                return ResourceManager.GetString("ChoiceRhDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceRoDisplayText {
            get {
                return ResourceManager.GetString("ChoiceRoDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceRsDisplayText {
            get {
                return ResourceManager.GetString("ChoiceRsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceRuDisplayText {
            get {
                return ResourceManager.GetString("ChoiceRuDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceRwDisplayText {
            get {
                return ResourceManager.GetString("ChoiceRwDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSaDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSaDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSafeComDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSafeComDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSbDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSbDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceScDisplayText {
            get {
                return ResourceManager.GetString("ChoiceScDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSdDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSdDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSecureFastEraseDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSecureFastEraseDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSecurejetDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSecurejetDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSecureSanitizeEraseDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSecureSanitizeEraseDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSevenDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSevenDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSgDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSgDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSha1AesDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSha1AesDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSha1DisplayText {
            get {
                return ResourceManager.GetString("ChoiceSha1DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSha256DisplayText {
            get {
                return ResourceManager.GetString("ChoiceSha256DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSha384DisplayText {
            get {
                return ResourceManager.GetString("ChoiceSha384DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSha512DisplayText {
            get {
                return ResourceManager.GetString("ChoiceSha512DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceShDisplayText {
            get {
                return ResourceManager.GetString("ChoiceShDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSiDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSiDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSimpleDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSimpleDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSimpleSslDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSimpleSslDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSixDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSixDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSixteenMBDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSixteenMBDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSixtyFourMBDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSixtyFourMBDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSjDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSjDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSkDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSkDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSlDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSlDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSmartCardDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSmartCardDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSnDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSnDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSoDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSoDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSomeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSomeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSsDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceStandaloneDisplayText {
            get {
                return ResourceManager.GetString("ChoiceStandaloneDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceStDisplayText {
            get {
                return ResourceManager.GetString("ChoiceStDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSuDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSuDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSvDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSvDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSxDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSxDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSyDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSyDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSymantecDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSymantecDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceSzDisplayText {
            get {
                return ResourceManager.GetString("ChoiceSzDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTcDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTcDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTcpDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTcpDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTdDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTdDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTenDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTenDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTfDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTfDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTgDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTgDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceThDisplayText {
            get {
                return ResourceManager.GetString("ChoiceThDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceThirteenDisplayText {
            get {
                return ResourceManager.GetString("ChoiceThirteenDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceThirtyTwoMBDisplayText {
            get {
                return ResourceManager.GetString("ChoiceThirtyTwoMBDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceThreeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceThreeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTjDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTjDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTkDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTkDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTlDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTlDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTnDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTnDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceToDisplayText {
            get {
                return ResourceManager.GetString("ChoiceToDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTpDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTpDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTpmEnabledDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTpmEnabledDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTpmInstalledDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTpmInstalledDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTpmSupportedDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTpmSupportedDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTripleDesDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTripleDesDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTrueDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTrueDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTtDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTtDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTvDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTvDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTwDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTwDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTwelveDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTwelveDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTwoDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTwoDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTwoMBDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTwoMBDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceTzDisplayText {
            get {
                return ResourceManager.GetString("ChoiceTzDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUaDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUaDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUdpDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUdpDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUgDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUgDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUnlockDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUnlockDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUnsecureDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUnsecureDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUnsecureEraseDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUnsecureEraseDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUsDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUserDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUserDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUserPinDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUserPinDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUyDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUyDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceUzDisplayText {
            get {
                return ResourceManager.GetString("ChoiceUzDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceVaDisplayText {
            get {
                return ResourceManager.GetString("ChoiceVaDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceVcDisplayText {
            get {
                return ResourceManager.GetString("ChoiceVcDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceVdDisplayText {
            get {
                return ResourceManager.GetString("ChoiceVdDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceVeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceVeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceVgDisplayText {
            get {
                return ResourceManager.GetString("ChoiceVgDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceViDisplayText {
            get {
                return ResourceManager.GetString("ChoiceViDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceVnDisplayText {
            get {
                return ResourceManager.GetString("ChoiceVnDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceVuDisplayText {
            get {
                return ResourceManager.GetString("ChoiceVuDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceWebDisplayText {
            get {
                return ResourceManager.GetString("ChoiceWebDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceWeekDisplayText {
            get {
                return ResourceManager.GetString("ChoiceWeekDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceWfDisplayText {
            get {
                return ResourceManager.GetString("ChoiceWfDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceWifiDirectAdvancedDisplayText {
            get {
                return ResourceManager.GetString("ChoiceWifiDirectAdvancedDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceWifiDirectAutoDisplayText {
            get {
                return ResourceManager.GetString("ChoiceWifiDirectAutoDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceWifiDirectManualDisplayText {
            get {
                return ResourceManager.GetString("ChoiceWifiDirectManualDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceWindowsDisplayText {
            get {
                return ResourceManager.GetString("ChoiceWindowsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceWindowsSslDisplayText {
            get {
                return ResourceManager.GetString("ChoiceWindowsSslDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceWkDisplayText {
            get {
                return ResourceManager.GetString("ChoiceWkDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceWsDisplayText {
            get {
                return ResourceManager.GetString("ChoiceWsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceYdDisplayText {
            get {
                return ResourceManager.GetString("ChoiceYdDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceYeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceYeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceYtDisplayText {
            get {
                return ResourceManager.GetString("ChoiceYtDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceYuDisplayText {
            get {
                return ResourceManager.GetString("ChoiceYuDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceZaDisplayText {
            get {
                return ResourceManager.GetString("ChoiceZaDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceZeroDisplayText {
            get {
                return ResourceManager.GetString("ChoiceZeroDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceZmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceZmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceZrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceZrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceZwDisplayText {
            get {
                return ResourceManager.GetString("ChoiceZwDisplayText", resourceCulture);
            }
        }
        
        internal static string DVIdentityCertHpipscDisplayText {
            get {
                return ResourceManager.GetString("DVIdentityCertHpipscDisplayText", resourceCulture);
            }
        }
        
        internal static string GLLdapDisplayText {
            get {
                return ResourceManager.GetString("GLLdapDisplayText", resourceCulture);
            }
        }
        
        internal static string GLLdapHelpText {
            get {
                return ResourceManager.GetString("GLLdapHelpText", resourceCulture);
            }
        }
        
        internal static string GLLdapNickname {
            get {
                return ResourceManager.GetString("GLLdapNickname", resourceCulture);
            }
        }
        
        internal static string GLSmtpDisplayText {
            get {
                return ResourceManager.GetString("GLSmtpDisplayText", resourceCulture);
            }
        }
        
        internal static string GLSmtpHelpText {
            get {
                return ResourceManager.GetString("GLSmtpHelpText", resourceCulture);
            }
        }
        
        internal static string GLSmtpNickname {
            get {
                return ResourceManager.GetString("GLSmtpNickname", resourceCulture);
            }
        }
        
        internal static string HPSecurityManagerPolicyTypesDisplayText {
            get {
                return ResourceManager.GetString("HPSecurityManagerPolicyTypesDisplayText", resourceCulture);
            }
        }
        
        internal static string HPSecurityManagerPolicyTypesHelpText {
            get {
                return ResourceManager.GetString("HPSecurityManagerPolicyTypesHelpText", resourceCulture);
            }
        }
        
        internal static string IdentityCertificateDisplayText {
            get {
                return ResourceManager.GetString("IdentityCertificateDisplayText", resourceCulture);
            }
        }
        
        internal static string IL8021xDisplayText {
            get {
                return ResourceManager.GetString("IL8021xDisplayText", resourceCulture);
            }
        }
        
        internal static string IL8021xHelpText {
            get {
                return ResourceManager.GetString("IL8021xHelpText", resourceCulture);
            }
        }
        
        internal static string IL8021xNickname {
            get {
                return ResourceManager.GetString("IL8021xNickname", resourceCulture);
            }
        }
        
        internal static string IL8021xWirelessDisplayText {
            get {
                return ResourceManager.GetString("IL8021xWirelessDisplayText", resourceCulture);
            }
        }
        
        internal static string IL8021xWirelessHelpText {
            get {
                return ResourceManager.GetString("IL8021xWirelessHelpText", resourceCulture);
            }
        }
        
        internal static string IL8021xWirelessNickname {
            get {
                return ResourceManager.GetString("IL8021xWirelessNickname", resourceCulture);
            }
        }
        
        internal static string ILAclDisplayText {
            get {
                return ResourceManager.GetString("ILAclDisplayText", resourceCulture);
            }
        }
        
        internal static string ILAclHelpText {
            get {
                return ResourceManager.GetString("ILAclHelpText", resourceCulture);
            }
        }
        
        internal static string ILAclNickname {
            get {
                return ResourceManager.GetString("ILAclNickname", resourceCulture);
            }
        }
        
        internal static string ILAdbDisplayText {
            get {
                return ResourceManager.GetString("ILAdbDisplayText", resourceCulture);
            }
        }
        
        internal static string ILAdbHelpText {
            get {
                return ResourceManager.GetString("ILAdbHelpText", resourceCulture);
            }
        }
        
        internal static string ILAdbNickname {
            get {
                return ResourceManager.GetString("ILAdbNickname", resourceCulture);
            }
        }
        
        internal static string ILAssignRolesDisplayText {
            get {
                return ResourceManager.GetString("ILAssignRolesDisplayText", resourceCulture);
            }
        }
        
        internal static string ILAssignRolesHelpText {
            get {
                return ResourceManager.GetString("ILAssignRolesHelpText", resourceCulture);
            }
        }
        
        internal static string ILAssignRolesNickname {
            get {
                return ResourceManager.GetString("ILAssignRolesNickname", resourceCulture);
            }
        }
        
        internal static string ILBootloaderPasswordDisplayText {
            get {
                return ResourceManager.GetString("ILBootloaderPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string ILBootloaderPasswordHelpText {
            get {
                return ResourceManager.GetString("ILBootloaderPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string ILBootloaderPasswordNickname {
            get {
                return ResourceManager.GetString("ILBootloaderPasswordNickname", resourceCulture);
            }
        }
        
        internal static string ILCaCertificateDisplayText {
            get {
                return ResourceManager.GetString("ILCaCertificateDisplayText", resourceCulture);
            }
        }
        
        internal static string ILCaCertificateHelpText {
            get {
                return ResourceManager.GetString("ILCaCertificateHelpText", resourceCulture);
            }
        }
        
        internal static string ILCaCertificateNickname {
            get {
                return ResourceManager.GetString("ILCaCertificateNickname", resourceCulture);
            }
        }
        
        internal static string ILCancelPrintJobsEnabledDisplayText {
            get {
                return ResourceManager.GetString("ILCancelPrintJobsEnabledDisplayText", resourceCulture);
            }
        }
        
        internal static string ILCancelPrintJobsEnabledHelpText {
            get {
                return ResourceManager.GetString("ILCancelPrintJobsEnabledHelpText", resourceCulture);
            }
        }
        
        internal static string ILCheckForLatestFirmwareDisplayText {
            get {
                return ResourceManager.GetString("ILCheckForLatestFirmwareDisplayText", resourceCulture);
            }
        }
        
        internal static string ILCheckForLatestFirmwareHelpText {
            get {
                return ResourceManager.GetString("ILCheckForLatestFirmwareHelpText", resourceCulture);
            }
        }
        
        internal static string ILCheckForLatestFirmwareNickname {
            get {
                return ResourceManager.GetString("ILCheckForLatestFirmwareNickname", resourceCulture);
            }
        }
        
        internal static string ILCheckForLatestNetworkFirmwareDisplayText {
            get {
                return ResourceManager.GetString("ILCheckForLatestNetworkFirmwareDisplayText", resourceCulture);
            }
        }
        
        internal static string ILCheckForLatestNetworkFirmwareHelpText {
            get {
                return ResourceManager.GetString("ILCheckForLatestNetworkFirmwareHelpText", resourceCulture);
            }
        }
        
        internal static string ILCheckForLatestNetworkFirmwareNickname {
            get {
                return ResourceManager.GetString("ILCheckForLatestNetworkFirmwareNickname", resourceCulture);
            }
        }
        
        internal static string ILControlPanelTimeoutDisplayText {
            get {
                return ResourceManager.GetString("ILControlPanelTimeoutDisplayText", resourceCulture);
            }
        }
        
        internal static string ILControlPanelTimeoutHelpText {
            get {
                return ResourceManager.GetString("ILControlPanelTimeoutHelpText", resourceCulture);
            }
        }
        
        internal static string ILControlPanelTimeoutNickname {
            get {
                return ResourceManager.GetString("ILControlPanelTimeoutNickname", resourceCulture);
            }
        }
        
        internal static string ILCSRFPreventionDisplayText {
            get {
                return ResourceManager.GetString("ILCSRFPreventionDisplayText", resourceCulture);
            }
        }
        
        internal static string ILCSRFPreventionHelpText {
            get {
                return ResourceManager.GetString("ILCSRFPreventionHelpText", resourceCulture);
            }
        }
        
        internal static string ILDigitalSendDisplayText {
            get {
                return ResourceManager.GetString("ILDigitalSendDisplayText", resourceCulture);
            }
        }
        
        internal static string ILDigitalSendHelpText {
            get {
                return ResourceManager.GetString("ILDigitalSendHelpText", resourceCulture);
            }
        }
        
        internal static string ILDigitalSendNickname {
            get {
                return ResourceManager.GetString("ILDigitalSendNickname", resourceCulture);
            }
        }
        
        internal static string ILEnableWinsPortDisplayText {
            get {
                return ResourceManager.GetString("ILEnableWinsPortDisplayText", resourceCulture);
            }
        }
        
        internal static string ILEnableWinsPortHelpText {
            get {
                return ResourceManager.GetString("ILEnableWinsPortHelpText", resourceCulture);
            }
        }
        
        internal static string ILEnableWinsPortNickname {
            get {
                return ResourceManager.GetString("ILEnableWinsPortNickname", resourceCulture);
            }
        }
        
        internal static string ILFaxPinPresenceDisplayText {
            get {
                return ResourceManager.GetString("ILFaxPinPresenceDisplayText", resourceCulture);
            }
        }
        
        internal static string ILFaxPinPresenceHelpText {
            get {
                return ResourceManager.GetString("ILFaxPinPresenceHelpText", resourceCulture);
            }
        }
        
        internal static string ILFaxPinPresenceNickname {
            get {
                return ResourceManager.GetString("ILFaxPinPresenceNickname", resourceCulture);
            }
        }
        
        internal static string ILFileSystemExternalAccessDisplayText {
            get {
                return ResourceManager.GetString("ILFileSystemExternalAccessDisplayText", resourceCulture);
            }
        }
        
        internal static string ILFileSystemExternalAccessHelpText {
            get {
                return ResourceManager.GetString("ILFileSystemExternalAccessHelpText", resourceCulture);
            }
        }
        
        internal static string ILFileSystemExternalAccessNickname {
            get {
                return ResourceManager.GetString("ILFileSystemExternalAccessNickname", resourceCulture);
            }
        }
        
        internal static string ILFileSystemPasswordDisplayText {
            get {
                return ResourceManager.GetString("ILFileSystemPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string ILFileSystemPasswordHelpText {
            get {
                return ResourceManager.GetString("ILFileSystemPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string ILFileSystemPasswordNickname {
            get {
                return ResourceManager.GetString("ILFileSystemPasswordNickname", resourceCulture);
            }
        }
        
        internal static string ILGroup1PinDisplayText {
            get {
                return ResourceManager.GetString("ILGroup1PinDisplayText", resourceCulture);
            }
        }
        
        internal static string ILGroup1PinHelpText {
            get {
                return ResourceManager.GetString("ILGroup1PinHelpText", resourceCulture);
            }
        }
        
        internal static string ILGroup1PinNickname {
            get {
                return ResourceManager.GetString("ILGroup1PinNickname", resourceCulture);
            }
        }
        
        internal static string ILGroup1PinPresenceDisplayText {
            get {
                return ResourceManager.GetString("ILGroup1PinPresenceDisplayText", resourceCulture);
            }
        }
        
        internal static string ILGroup1PinPresenceHelpText {
            get {
                return ResourceManager.GetString("ILGroup1PinPresenceHelpText", resourceCulture);
            }
        }
        
        internal static string ILGroup1PinPresenceNickname {
            get {
                return ResourceManager.GetString("ILGroup1PinPresenceNickname", resourceCulture);
            }
        }
        
        internal static string ILGroup2PinDisplayText {
            get {
                return ResourceManager.GetString("ILGroup2PinDisplayText", resourceCulture);
            }
        }
        
        internal static string ILGroup2PinHelpText {
            get {
                return ResourceManager.GetString("ILGroup2PinHelpText", resourceCulture);
            }
        }
        
        internal static string ILGroup2PinNickname {
            get {
                return ResourceManager.GetString("ILGroup2PinNickname", resourceCulture);
            }
        }
        
        internal static string ILGroup2PinPresenceDisplayText {
            get {
                return ResourceManager.GetString("ILGroup2PinPresenceDisplayText", resourceCulture);
            }
        }
        
        internal static string ILGroup2PinPresenceHelpText {
            get {
                return ResourceManager.GetString("ILGroup2PinPresenceHelpText", resourceCulture);
            }
        }
        
        internal static string ILGroup2PinPresenceNickname {
            get {
                return ResourceManager.GetString("ILGroup2PinPresenceNickname", resourceCulture);
            }
        }
        
        internal static string ILGroupPin1DisplayText {
            get {
                return ResourceManager.GetString("ILGroupPin1DisplayText", resourceCulture);
            }
        }
        
        internal static string ILGroupPin1HelpText {
            get {
                return ResourceManager.GetString("ILGroupPin1HelpText", resourceCulture);
            }
        }
        
        internal static string ILGroupPin1Nickname {
            get {
                return ResourceManager.GetString("ILGroupPin1Nickname", resourceCulture);
            }
        }
        
        internal static string ILGroupPin2DisplayText {
            get {
                return ResourceManager.GetString("ILGroupPin2DisplayText", resourceCulture);
            }
        }
        
        internal static string ILGroupPin2HelpText {
            get {
                return ResourceManager.GetString("ILGroupPin2HelpText", resourceCulture);
            }
        }
        
        internal static string ILGroupPin2Nickname {
            get {
                return ResourceManager.GetString("ILGroupPin2Nickname", resourceCulture);
            }
        }
    }
}

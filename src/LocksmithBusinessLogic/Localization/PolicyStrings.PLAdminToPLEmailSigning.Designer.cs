namespace LocksmithBusinessLogic.Localization {
    internal partial class PolicyStrings {
        
        internal static string PLAdminAccountLockoutDisplayText {
            get {
                return ResourceManager.GetString("PLAdminAccountLockoutDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAdminAccountNickname {
            get {
                return ResourceManager.GetString("PLAdminAccountNickname", resourceCulture);
            }
        }
        
        internal static string PLAdministrationSigninDisplayText {
            get {
                return ResourceManager.GetString("PLAdministrationSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAdministrationSigninHelpText {
            get {
                return ResourceManager.GetString("PLAdministrationSigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLAdminLockoutDurationDisplayText {
            get {
                return ResourceManager.GetString("PLAdminLockoutDurationDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAdminLockoutDurationHelpText {
            get {
                return ResourceManager.GetString("PLAdminLockoutDurationHelpText", resourceCulture);
            }
        }
        
        internal static string PLAdminLockoutDurationNickname {
            get {
                return ResourceManager.GetString("PLAdminLockoutDurationNickname", resourceCulture);
            }
        }
        
        internal static string PLAdminMaximumAttemptsDisplayText {
            get {
                return ResourceManager.GetString("PLAdminMaximumAttemptsDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAdminMaximumAttemptsHelpText {
            get {
                return ResourceManager.GetString("PLAdminMaximumAttemptsHelpText", resourceCulture);
            }
        }
        
        internal static string PLAdminMaximumAttemptsNickname {
            get {
                return ResourceManager.GetString("PLAdminMaximumAttemptsNickname", resourceCulture);
            }
        }
        
        internal static string PLAdminMinPasswordLengthDisplayText {
            get {
                return ResourceManager.GetString("PLAdminMinPasswordLengthDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAdminMinPasswordLengthHelpText {
            get {
                return ResourceManager.GetString("PLAdminMinPasswordLengthHelpText", resourceCulture);
            }
        }
        
        internal static string PLAdminMinPasswordLengthNickname {
            get {
                return ResourceManager.GetString("PLAdminMinPasswordLengthNickname", resourceCulture);
            }
        }
        
        internal static string PLAdminPasswordComplexityDisplayText {
            get {
                return ResourceManager.GetString("PLAdminPasswordComplexityDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAdminPasswordComplexityHelpText {
            get {
                return ResourceManager.GetString("PLAdminPasswordComplexityHelpText", resourceCulture);
            }
        }
        
        internal static string PLAdminResetAttemptsDisplayText {
            get {
                return ResourceManager.GetString("PLAdminResetAttemptsDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAdminResetAttemptsHelpText {
            get {
                return ResourceManager.GetString("PLAdminResetAttemptsHelpText", resourceCulture);
            }
        }
        
        internal static string PLAdminResetAttemptsNickname {
            get {
                return ResourceManager.GetString("PLAdminResetAttemptsNickname", resourceCulture);
            }
        }
        
        internal static string PLAirPrintDisplayText {
            get {
                return ResourceManager.GetString("PLAirPrintDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAirPrintHelpText {
            get {
                return ResourceManager.GetString("PLAirPrintHelpText", resourceCulture);
            }
        }
        
        internal static string PLAirPrintNickname {
            get {
                return ResourceManager.GetString("PLAirPrintNickname", resourceCulture);
            }
        }
        
        internal static string PLAllowIntermediateCaDisplayText {
            get {
                return ResourceManager.GetString("PLAllowIntermediateCaDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAppletalkDisplayText {
            get {
                return ResourceManager.GetString("PLAppletalkDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAppletalkHelpText {
            get {
                return ResourceManager.GetString("PLAppletalkHelpText", resourceCulture);
            }
        }
        
        internal static string PLAppletalkNickname {
            get {
                return ResourceManager.GetString("PLAppletalkNickname", resourceCulture);
            }
        }
        
        internal static string PLAssignRolesDisplayText {
            get {
                return ResourceManager.GetString("PLAssignRolesDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAssignRolesHelpText {
            get {
                return ResourceManager.GetString("PLAssignRolesHelpText", resourceCulture);
            }
        }
        
        internal static string PLAssignRolesNickname {
            get {
                return ResourceManager.GetString("PLAssignRolesNickname", resourceCulture);
            }
        }
        
        internal static string PLBonjourDisplayText {
            get {
                return ResourceManager.GetString("PLBonjourDisplayText", resourceCulture);
            }
        }
        
        internal static string PLBonjourHelpText {
            get {
                return ResourceManager.GetString("PLBonjourHelpText", resourceCulture);
            }
        }
        
        internal static string PLBonjourNickname {
            get {
                return ResourceManager.GetString("PLBonjourNickname", resourceCulture);
            }
        }
        
        internal static string PLBootLoaderAlwaysRemediateDisplayText {
            get {
                return ResourceManager.GetString("PLBootLoaderAlwaysRemediateDisplayText", resourceCulture);
            }
        }
        
        internal static string PLBootLoaderAlwaysRemediateNickname {
            get {
                return ResourceManager.GetString("PLBootLoaderAlwaysRemediateNickname", resourceCulture);
            }
        }
        
        internal static string PLBootloaderPasswordDisplayText {
            get {
                return ResourceManager.GetString("PLBootloaderPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string PLBootloaderPasswordHelpText {
            get {
                return ResourceManager.GetString("PLBootloaderPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string PLBootloaderPasswordNickname {
            get {
                return ResourceManager.GetString("PLBootloaderPasswordNickname", resourceCulture);
            }
        }
        
        internal static string PLBootLoaderSuppressReportingDisplayText {
            get {
                return ResourceManager.GetString("PLBootLoaderSuppressReportingDisplayText", resourceCulture);
            }
        }
        
        internal static string PLBootLoaderSuppressReportingNickname {
            get {
                return ResourceManager.GetString("PLBootLoaderSuppressReportingNickname", resourceCulture);
            }
        }
        
        internal static string PLCaCertificateDisplayText {
            get {
                return ResourceManager.GetString("PLCaCertificateDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCaCertificateHelpText {
            get {
                return ResourceManager.GetString("PLCaCertificateHelpText", resourceCulture);
            }
        }
        
        internal static string PLCaCertificateIntermediateDisplayText {
            get {
                return ResourceManager.GetString("PLCaCertificateIntermediateDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCaCertificateNickname {
            get {
                return ResourceManager.GetString("PLCaCertificateNickname", resourceCulture);
            }
        }
        
        internal static string PLCaCertificateValidDisplayText {
            get {
                return ResourceManager.GetString("PLCaCertificateValidDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCancelButtonDisplayText {
            get {
                return ResourceManager.GetString("PLCancelButtonDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCancelButtonHelpText {
            get {
                return ResourceManager.GetString("PLCancelButtonHelpText", resourceCulture);
            }
        }
        
        internal static string PLCancelButtonNickname {
            get {
                return ResourceManager.GetString("PLCancelButtonNickname", resourceCulture);
            }
        }
        
        internal static string PLCancelPrintJobsEnabledDisplayText {
            get {
                return ResourceManager.GetString("PLCancelPrintJobsEnabledDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCancelPrintJobsEnabledHelpText {
            get {
                return ResourceManager.GetString("PLCancelPrintJobsEnabledHelpText", resourceCulture);
            }
        }
        
        internal static string PLCertificateAuthorityDisplayText {
            get {
                return ResourceManager.GetString("PLCertificateAuthorityDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCertificateAuthorityNameDisplayText {
            get {
                return ResourceManager.GetString("PLCertificateAuthorityNameDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCertificateAuthorityNameHelpText {
            get {
                return ResourceManager.GetString("PLCertificateAuthorityNameHelpText", resourceCulture);
            }
        }
        
        internal static string PLCertificateAuthorityNameNickname {
            get {
                return ResourceManager.GetString("PLCertificateAuthorityNameNickname", resourceCulture);
            }
        }
        
        internal static string PLCertificateAuthorityServerDisplayText {
            get {
                return ResourceManager.GetString("PLCertificateAuthorityServerDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCertificateAuthorityServerHelpText {
            get {
                return ResourceManager.GetString("PLCertificateAuthorityServerHelpText", resourceCulture);
            }
        }
        
        internal static string PLCertificateAuthorityServerNickname {
            get {
                return ResourceManager.GetString("PLCertificateAuthorityServerNickname", resourceCulture);
            }
        }
        
        internal static string PLCertificateCreatorDisplayText {
            get {
                return ResourceManager.GetString("PLCertificateCreatorDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCertificateCreatorHelpText {
            get {
                return ResourceManager.GetString("PLCertificateCreatorHelpText", resourceCulture);
            }
        }
        
        internal static string PLCertificateCreatorNickname {
            get {
                return ResourceManager.GetString("PLCertificateCreatorNickname", resourceCulture);
            }
        }
        
        internal static string PLCertificateMgmtServiceDisplayText {
            get {
                return ResourceManager.GetString("PLCertificateMgmtServiceDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCertificateMgmtServiceHelpText {
            get {
                return ResourceManager.GetString("PLCertificateMgmtServiceHelpText", resourceCulture);
            }
        }
        
        internal static string PLCertificateMgmtServiceNickname {
            get {
                return ResourceManager.GetString("PLCertificateMgmtServiceNickname", resourceCulture);
            }
        }
        
        internal static string PLCertificateProfileOidDisplayText {
            get {
                return ResourceManager.GetString("PLCertificateProfileOidDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCertificateProfileOidHelpText {
            get {
                return ResourceManager.GetString("PLCertificateProfileOidHelpText", resourceCulture);
            }
        }
        
        internal static string PLCertificateProfileOidNickname {
            get {
                return ResourceManager.GetString("PLCertificateProfileOidNickname", resourceCulture);
            }
        }
        
        internal static string PLCertificateRequestCreatorDisplayText {
            get {
                return ResourceManager.GetString("PLCertificateRequestCreatorDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCertificateRequestCreatorHelpText {
            get {
                return ResourceManager.GetString("PLCertificateRequestCreatorHelpText", resourceCulture);
            }
        }
        
        internal static string PLCertificateRequestCreatorNickname {
            get {
                return ResourceManager.GetString("PLCertificateRequestCreatorNickname", resourceCulture);
            }
        }
        
        internal static string PLCertReplaceFlagDisplayText {
            get {
                return ResourceManager.GetString("PLCertReplaceFlagDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCertReplaceFlagHelpText {
            get {
                return ResourceManager.GetString("PLCertReplaceFlagHelpText", resourceCulture);
            }
        }
        
        internal static string PLCertReplaceFlagNickname {
            get {
                return ResourceManager.GetString("PLCertReplaceFlagNickname", resourceCulture);
            }
        }
        
        internal static string PLCheckForLatestFirmwareDisplayText {
            get {
                return ResourceManager.GetString("PLCheckForLatestFirmwareDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCheckForLatestFirmwareHelpText {
            get {
                return ResourceManager.GetString("PLCheckForLatestFirmwareHelpText", resourceCulture);
            }
        }
        
        internal static string PLCheckForLatestFirmwareNickname {
            get {
                return ResourceManager.GetString("PLCheckForLatestFirmwareNickname", resourceCulture);
            }
        }
        
        internal static string PLCheckForLatestNetworkFirmwareDisplayText {
            get {
                return ResourceManager.GetString("PLCheckForLatestNetworkFirmwareDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCheckForLatestNetworkFirmwareHelpText {
            get {
                return ResourceManager.GetString("PLCheckForLatestNetworkFirmwareHelpText", resourceCulture);
            }
        }
        
        internal static string PLCheckForLatestNetworkFirmwareNickname {
            get {
                return ResourceManager.GetString("PLCheckForLatestNetworkFirmwareNickname", resourceCulture);
            }
        }
        
        internal static string PLCityDisplayText {
            get {
                return ResourceManager.GetString("PLCityDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCityHelpText {
            get {
                return ResourceManager.GetString("PLCityHelpText", resourceCulture);
            }
        }
        
        internal static string PLCityNickname {
            get {
                return ResourceManager.GetString("PLCityNickname", resourceCulture);
            }
        }
        
        internal static string PLColorCopySigninDisplayText {
            get {
                return ResourceManager.GetString("PLColorCopySigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLColorCopySigninHelpText {
            get {
                return ResourceManager.GetString("PLColorCopySigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLColorCopySigninNickname {
            get {
                return ResourceManager.GetString("PLColorCopySigninNickname", resourceCulture);
            }
        }
        
        internal static string PLCommandInvokeLoadExecuteDisplayText {
            get {
                return ResourceManager.GetString("PLCommandInvokeLoadExecuteDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCommandInvokeLoadExecuteHelpText {
            get {
                return ResourceManager.GetString("PLCommandInvokeLoadExecuteHelpText", resourceCulture);
            }
        }
        
        internal static string PLCommandInvokeLoadExecuteNickname {
            get {
                return ResourceManager.GetString("PLCommandInvokeLoadExecuteNickname", resourceCulture);
            }
        }
        
        internal static string PLCommonNameDisplayText {
            get {
                return ResourceManager.GetString("PLCommonNameDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCommonNameHelpText {
            get {
                return ResourceManager.GetString("PLCommonNameHelpText", resourceCulture);
            }
        }
        
        internal static string PLCommonNameNickname {
            get {
                return ResourceManager.GetString("PLCommonNameNickname", resourceCulture);
            }
        }
        
        internal static string PLContinueButtonDisplayText {
            get {
                return ResourceManager.GetString("PLContinueButtonDisplayText", resourceCulture);
            }
        }
        
        internal static string PLContinueButtonHelpText {
            get {
                return ResourceManager.GetString("PLContinueButtonHelpText", resourceCulture);
            }
        }
        
        internal static string PLContinueButtonNickname {
            get {
                return ResourceManager.GetString("PLContinueButtonNickname", resourceCulture);
            }
        }
        
        internal static string PLControlPanelJobStatusDisplayText {
            get {
                return ResourceManager.GetString("PLControlPanelJobStatusDisplayText", resourceCulture);
            }
        }
        
        internal static string PLControlPanelJobStatusHelpText {
            get {
                return ResourceManager.GetString("PLControlPanelJobStatusHelpText", resourceCulture);
            }
        }
        
        internal static string PLControlPanelJobStatusNickname {
            get {
                return ResourceManager.GetString("PLControlPanelJobStatusNickname", resourceCulture);
            }
        }
        
        internal static string PLControlPanelLockDisplayText {
            get {
                return ResourceManager.GetString("PLControlPanelLockDisplayText", resourceCulture);
            }
        }
        
        internal static string PLControlPanelLockHelpText {
            get {
                return ResourceManager.GetString("PLControlPanelLockHelpText", resourceCulture);
            }
        }
        
        internal static string PLControlPanelLockNickname {
            get {
                return ResourceManager.GetString("PLControlPanelLockNickname", resourceCulture);
            }
        }
        
        internal static string PLControlPanelTimeoutDisplayText {
            get {
                return ResourceManager.GetString("PLControlPanelTimeoutDisplayText", resourceCulture);
            }
        }
        
        internal static string PLControlPanelTimeoutHelpText {
            get {
                return ResourceManager.GetString("PLControlPanelTimeoutHelpText", resourceCulture);
            }
        }
        
        internal static string PLControlPanelTimeoutNickname {
            get {
                return ResourceManager.GetString("PLControlPanelTimeoutNickname", resourceCulture);
            }
        }
        
        internal static string PLCopySigninDisplayText {
            get {
                return ResourceManager.GetString("PLCopySigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCopySigninHelpText {
            get {
                return ResourceManager.GetString("PLCopySigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLCopySigninNickname {
            get {
                return ResourceManager.GetString("PLCopySigninNickname", resourceCulture);
            }
        }
        
        internal static string PLCountryDisplayText {
            get {
                return ResourceManager.GetString("PLCountryDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCountryHelpText {
            get {
                return ResourceManager.GetString("PLCountryHelpText", resourceCulture);
            }
        }
        
        internal static string PLCountryNickname {
            get {
                return ResourceManager.GetString("PLCountryNickname", resourceCulture);
            }
        }
        
        internal static string PLCrossOriginResourceSharingDisplayText {
            get {
                return ResourceManager.GetString("PLCrossOriginResourceSharingDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCrossOriginResourceSharingHelpText {
            get {
                return ResourceManager.GetString("PLCrossOriginResourceSharingHelpText", resourceCulture);
            }
        }
        
        internal static string PLCrossOriginResourceSharingNickname {
            get {
                return ResourceManager.GetString("PLCrossOriginResourceSharingNickname", resourceCulture);
            }
        }
        
        internal static string PLCSRFPreventionDisplayText {
            get {
                return ResourceManager.GetString("PLCSRFPreventionDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCSRFPreventionHelpText {
            get {
                return ResourceManager.GetString("PLCSRFPreventionHelpText", resourceCulture);
            }
        }
        
        internal static string PLCumulativeThrottleDurationDisplayText {
            get {
                return ResourceManager.GetString("PLCumulativeThrottleDurationDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCumulativeThrottleDurationHelpText {
            get {
                return ResourceManager.GetString("PLCumulativeThrottleDurationHelpText", resourceCulture);
            }
        }
        
        internal static string PLCumulativeThrottleDurationNickName {
            get {
                return ResourceManager.GetString("PLCumulativeThrottleDurationNickName", resourceCulture);
            }
        }
        
        internal static string PLCustomCiphersDisplayText {
            get {
                return ResourceManager.GetString("PLCustomCiphersDisplayText", resourceCulture);
            }
        }
        
        internal static string PLCustomCiphersHelpText {
            get {
                return ResourceManager.GetString("PLCustomCiphersHelpText", resourceCulture);
            }
        }
        
        internal static string PLCustomCiphersNickname {
            get {
                return ResourceManager.GetString("PLCustomCiphersNickname", resourceCulture);
            }
        }
        
        internal static string PLDefaultCommunityNameDisplayText {
            get {
                return ResourceManager.GetString("PLDefaultCommunityNameDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDefaultCommunityNameHelpText {
            get {
                return ResourceManager.GetString("PLDefaultCommunityNameHelpText", resourceCulture);
            }
        }
        
        internal static string PLDefaultCommunityNameNickname {
            get {
                return ResourceManager.GetString("PLDefaultCommunityNameNickname", resourceCulture);
            }
        }
        
        internal static string PLDeviceAnnouncementConfigServerDisplayText {
            get {
                return ResourceManager.GetString("PLDeviceAnnouncementConfigServerDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDeviceAnnouncementConfigServerHelpText {
            get {
                return ResourceManager.GetString("PLDeviceAnnouncementConfigServerHelpText", resourceCulture);
            }
        }
        
        internal static string PLDeviceAnnouncementConfigServerNickname {
            get {
                return ResourceManager.GetString("PLDeviceAnnouncementConfigServerNickname", resourceCulture);
            }
        }
        
        internal static string PLDeviceAnnouncementEnableDisplayText {
            get {
                return ResourceManager.GetString("PLDeviceAnnouncementEnableDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDeviceAnnouncementEnableHelpText {
            get {
                return ResourceManager.GetString("PLDeviceAnnouncementEnableHelpText", resourceCulture);
            }
        }
        
        internal static string PLDeviceAnnouncementEnableNickname {
            get {
                return ResourceManager.GetString("PLDeviceAnnouncementEnableNickname", resourceCulture);
            }
        }
        
        internal static string PLDeviceAnnouncementRequireMutualAuthDisplayText {
            get {
                return ResourceManager.GetString("PLDeviceAnnouncementRequireMutualAuthDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDeviceAnnouncementRequireMutualAuthHelpText {
            get {
                return ResourceManager.GetString("PLDeviceAnnouncementRequireMutualAuthHelpText", resourceCulture);
            }
        }
        
        internal static string PLDeviceAnnouncementRequireMutualAuthNickname {
            get {
                return ResourceManager.GetString("PLDeviceAnnouncementRequireMutualAuthNickname", resourceCulture);
            }
        }
        
        internal static string PLDeviceMaintenanceSigninDisplayText {
            get {
                return ResourceManager.GetString("PLDeviceMaintenanceSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDeviceMaintenanceSigninHelpText {
            get {
                return ResourceManager.GetString("PLDeviceMaintenanceSigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLDirectConnectPortsDisplayText {
            get {
                return ResourceManager.GetString("PLDirectConnectPortsDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDirectConnectPortsHelpText {
            get {
                return ResourceManager.GetString("PLDirectConnectPortsHelpText", resourceCulture);
            }
        }
        
        internal static string PLDirectConnectPortsNickname {
            get {
                return ResourceManager.GetString("PLDirectConnectPortsNickname", resourceCulture);
            }
        }
        
        internal static string PLDiskEncryptionStatusDisplayText {
            get {
                return ResourceManager.GetString("PLDiskEncryptionStatusDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDiskEncryptionStatusHelpText {
            get {
                return ResourceManager.GetString("PLDiskEncryptionStatusHelpText", resourceCulture);
            }
        }
        
        internal static string PLDiskEncryptionStatusNickname {
            get {
                return ResourceManager.GetString("PLDiskEncryptionStatusNickname", resourceCulture);
            }
        }
        
        internal static string PLDlcDisplayText {
            get {
                return ResourceManager.GetString("PLDlcDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDlcHelpText {
            get {
                return ResourceManager.GetString("PLDlcHelpText", resourceCulture);
            }
        }
        
        internal static string PLDlcNickname {
            get {
                return ResourceManager.GetString("PLDlcNickname", resourceCulture);
            }
        }
        
        internal static string PLDnsAnomalyProtectionDisplayText {
            get {
                return ResourceManager.GetString("PLDnsAnomalyProtectionDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDnsAnomalyProtectionHelpText {
            get {
                return ResourceManager.GetString("PLDnsAnomalyProtectionHelpText", resourceCulture);
            }
        }
        
        internal static string PLDnsAnomalyProtectionNickName {
            get {
                return ResourceManager.GetString("PLDnsAnomalyProtectionNickName", resourceCulture);
            }
        }
        
        internal static string PLDnsAPWhiteListDisplayText {
            get {
                return ResourceManager.GetString("PLDnsAPWhiteListDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDnsAPWhiteListHelpText {
            get {
                return ResourceManager.GetString("PLDnsAPWhiteListHelpText", resourceCulture);
            }
        }
        
        internal static string PLDnsAPWhiteListNickName {
            get {
                return ResourceManager.GetString("PLDnsAPWhiteListNickName", resourceCulture);
            }
        }
        
        internal static string PLDnsFailureThresholdDisplayText {
            get {
                return ResourceManager.GetString("PLDnsFailureThresholdDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDnsFailureThresholdHelpText {
            get {
                return ResourceManager.GetString("PLDnsFailureThresholdHelpText", resourceCulture);
            }
        }
        
        internal static string PLDnsFailureThresholdNickName {
            get {
                return ResourceManager.GetString("PLDnsFailureThresholdNickName", resourceCulture);
            }
        }
        
        internal static string PLDssAutoSettingsResetDisplayText {
            get {
                return ResourceManager.GetString("PLDssAutoSettingsResetDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDssAutoSettingsResetHelpText {
            get {
                return ResourceManager.GetString("PLDssAutoSettingsResetHelpText", resourceCulture);
            }
        }
        
        internal static string PLDssAutoSettingsResetNickname {
            get {
                return ResourceManager.GetString("PLDssAutoSettingsResetNickname", resourceCulture);
            }
        }
        
        internal static string PLDssResetTimeoutDisplayText {
            get {
                return ResourceManager.GetString("PLDssResetTimeoutDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDssResetTimeoutHelpText {
            get {
                return ResourceManager.GetString("PLDssResetTimeoutHelpText", resourceCulture);
            }
        }
        
        internal static string PLDssResetTimeoutNickname {
            get {
                return ResourceManager.GetString("PLDssResetTimeoutNickname", resourceCulture);
            }
        }
        
        internal static string PLDssSecondEmailSigninDisplayText {
            get {
                return ResourceManager.GetString("PLDssSecondEmailSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDssSecondEmailSigninHelpText {
            get {
                return ResourceManager.GetString("PLDssSecondEmailSigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLDssSecondEmailSigninNickname {
            get {
                return ResourceManager.GetString("PLDssSecondEmailSigninNickname", resourceCulture);
            }
        }
        
        internal static string PLDssWorkflowSigninDisplayText {
            get {
                return ResourceManager.GetString("PLDssWorkflowSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLDssWorkflowSigninHelpText {
            get {
                return ResourceManager.GetString("PLDssWorkflowSigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLDssWorkflowSigninNickname {
            get {
                return ResourceManager.GetString("PLDssWorkflowSigninNickname", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionAlgorithmDisplayText {
            get {
                return ResourceManager.GetString("PLEmailEncryptionAlgorithmDisplayText", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionAlgorithmHelpText {
            get {
                return ResourceManager.GetString("PLEmailEncryptionAlgorithmHelpText", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionAlgorithmNickname {
            get {
                return ResourceManager.GetString("PLEmailEncryptionAlgorithmNickname", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionAllowChangeDisplayText {
            get {
                return ResourceManager.GetString("PLEmailEncryptionAllowChangeDisplayText", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionAllowChangeHelpText {
            get {
                return ResourceManager.GetString("PLEmailEncryptionAllowChangeHelpText", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionAllowChangeNickname {
            get {
                return ResourceManager.GetString("PLEmailEncryptionAllowChangeNickname", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionDisplayText {
            get {
                return ResourceManager.GetString("PLEmailEncryptionDisplayText", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionHelpText {
            get {
                return ResourceManager.GetString("PLEmailEncryptionHelpText", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionNickname {
            get {
                return ResourceManager.GetString("PLEmailEncryptionNickname", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionPublicKeyAttributeDisplayText {
            get {
                return ResourceManager.GetString("PLEmailEncryptionPublicKeyAttributeDisplayText", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionPublicKeyAttributeHelpText {
            get {
                return ResourceManager.GetString("PLEmailEncryptionPublicKeyAttributeHelpText", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionPublicKeyAttributeNickname {
            get {
                return ResourceManager.GetString("PLEmailEncryptionPublicKeyAttributeNickname", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionPublicKeyVerifyDisplayText {
            get {
                return ResourceManager.GetString("PLEmailEncryptionPublicKeyVerifyDisplayText", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionPublicKeyVerifyHelpText {
            get {
                return ResourceManager.GetString("PLEmailEncryptionPublicKeyVerifyHelpText", resourceCulture);
            }
        }
        
        internal static string PLEmailEncryptionPublicKeyVerifyNickname {
            get {
                return ResourceManager.GetString("PLEmailEncryptionPublicKeyVerifyNickname", resourceCulture);
            }
        }
        
        internal static string PLEmailSigninDisplayText {
            get {
                return ResourceManager.GetString("PLEmailSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLEmailSigningAlgorithmDisplayText {
            get {
                return ResourceManager.GetString("PLEmailSigningAlgorithmDisplayText", resourceCulture);
            }
        }
        
        internal static string PLEmailSigningAlgorithmHelpText {
            get {
                return ResourceManager.GetString("PLEmailSigningAlgorithmHelpText", resourceCulture);
            }
        }
        
        internal static string PLEmailSigningAlgorithmNickname {
            get {
                return ResourceManager.GetString("PLEmailSigningAlgorithmNickname", resourceCulture);
            }
        }
        
        internal static string PLEmailSigningAllowChangeDisplayText {
            get {
                return ResourceManager.GetString("PLEmailSigningAllowChangeDisplayText", resourceCulture);
            }
        }
        
        internal static string PLEmailSigningAllowChangeHelpText {
            get {
                return ResourceManager.GetString("PLEmailSigningAllowChangeHelpText", resourceCulture);
            }
        }
        
        internal static string PLEmailSigningAllowChangeNickname {
            get {
                return ResourceManager.GetString("PLEmailSigningAllowChangeNickname", resourceCulture);
            }
        }
        
        internal static string PLEmailSigningDisplayText {
            get {
                return ResourceManager.GetString("PLEmailSigningDisplayText", resourceCulture);
            }
        }
        
        internal static string PLEmailSigningHelpText {
            get {
                return ResourceManager.GetString("PLEmailSigningHelpText", resourceCulture);
            }
        }
    }
}

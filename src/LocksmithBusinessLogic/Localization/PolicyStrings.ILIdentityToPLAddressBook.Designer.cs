namespace LocksmithBusinessLogic.Localization {
    internal partial class PolicyStrings {
        
        internal static string ILIdentityCertificateDisplayText {
            get {
                return ResourceManager.GetString("ILIdentityCertificateDisplayText", resourceCulture);
            }
        }
        
        internal static string ILIdentityCertificateHelpText {
            get {
                return ResourceManager.GetString("ILIdentityCertificateHelpText", resourceCulture);
            }
        }
        
        internal static string ILIdentityCertificateNickname {
            get {
                return ResourceManager.GetString("ILIdentityCertificateNickname", resourceCulture);
            }
        }
        
        internal static string ILInfoTabDisplayText {
            get {
                return ResourceManager.GetString("ILInfoTabDisplayText", resourceCulture);
            }
        }
        
        internal static string ILInfoTabHelpText {
            get {
                return ResourceManager.GetString("ILInfoTabHelpText", resourceCulture);
            }
        }
        
        internal static string ILInfoTabNickname {
            get {
                return ResourceManager.GetString("ILInfoTabNickname", resourceCulture);
            }
        }
        
        internal static string ILIntrusionDetectionPresenceDisplayText {
            get {
                return ResourceManager.GetString("ILIntrusionDetectionPresenceDisplayText", resourceCulture);
            }
        }
        
        internal static string ILIntrusionDetectionPresenceHelpText {
            get {
                return ResourceManager.GetString("ILIntrusionDetectionPresenceHelpText", resourceCulture);
            }
        }
        
        internal static string ILIntrusionDetectionPresenceNickname {
            get {
                return ResourceManager.GetString("ILIntrusionDetectionPresenceNickname", resourceCulture);
            }
        }
        
        internal static string ILIOTimeoutDisplayText {
            get {
                return ResourceManager.GetString("ILIOTimeoutDisplayText", resourceCulture);
            }
        }
        
        internal static string ILIOTimeoutHelpText {
            get {
                return ResourceManager.GetString("ILIOTimeoutHelpText", resourceCulture);
            }
        }
        
        internal static string ILIOTimeoutNickname {
            get {
                return ResourceManager.GetString("ILIOTimeoutNickname", resourceCulture);
            }
        }
        
        internal static string ILJobRetentionLimitDisplayText {
            get {
                return ResourceManager.GetString("ILJobRetentionLimitDisplayText", resourceCulture);
            }
        }
        
        internal static string ILJobRetentionLimitHelpText {
            get {
                return ResourceManager.GetString("ILJobRetentionLimitHelpText", resourceCulture);
            }
        }
        
        internal static string ILJobRetentionLimitNickname {
            get {
                return ResourceManager.GetString("ILJobRetentionLimitNickname", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalAdministrationDisplayText {
            get {
                return ResourceManager.GetString("ILJobRetrievalAdministrationDisplayText", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalAdministrationHelpText {
            get {
                return ResourceManager.GetString("ILJobRetrievalAdministrationHelpText", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalAdministrationNickname {
            get {
                return ResourceManager.GetString("ILJobRetrievalAdministrationNickname", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalDigitalServicesDisplayText {
            get {
                return ResourceManager.GetString("ILJobRetrievalDigitalServicesDisplayText", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalDigitalServicesHelpText {
            get {
                return ResourceManager.GetString("ILJobRetrievalDigitalServicesHelpText", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalDigitalServicesNickname {
            get {
                return ResourceManager.GetString("ILJobRetrievalDigitalServicesNickname", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalEwsDisplayText {
            get {
                return ResourceManager.GetString("ILJobRetrievalEwsDisplayText", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalEwsHelpText {
            get {
                return ResourceManager.GetString("ILJobRetrievalEwsHelpText", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalEwsNickname {
            get {
                return ResourceManager.GetString("ILJobRetrievalEwsNickname", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalPrintCopyDisplayText {
            get {
                return ResourceManager.GetString("ILJobRetrievalPrintCopyDisplayText", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalPrintCopyHelpText {
            get {
                return ResourceManager.GetString("ILJobRetrievalPrintCopyHelpText", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalPrintCopyNickname {
            get {
                return ResourceManager.GetString("ILJobRetrievalPrintCopyNickname", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalStorageDisplayText {
            get {
                return ResourceManager.GetString("ILJobRetrievalStorageDisplayText", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalStorageHelpText {
            get {
                return ResourceManager.GetString("ILJobRetrievalStorageHelpText", resourceCulture);
            }
        }
        
        internal static string ILJobRetrievalStorageNickname {
            get {
                return ResourceManager.GetString("ILJobRetrievalStorageNickname", resourceCulture);
            }
        }
        
        internal static string ILLdapAddressingDisplayText {
            get {
                return ResourceManager.GetString("ILLdapAddressingDisplayText", resourceCulture);
            }
        }
        
        internal static string ILLdapAddressingHelpText {
            get {
                return ResourceManager.GetString("ILLdapAddressingHelpText", resourceCulture);
            }
        }
        
        internal static string ILLdapAddressingNickname {
            get {
                return ResourceManager.GetString("ILLdapAddressingNickname", resourceCulture);
            }
        }
        
        internal static string ILLdapDisplayText {
            get {
                return ResourceManager.GetString("ILLdapDisplayText", resourceCulture);
            }
        }
        
        internal static string ILLdapHelpText {
            get {
                return ResourceManager.GetString("ILLdapHelpText", resourceCulture);
            }
        }
        
        internal static string ILLdapNickname {
            get {
                return ResourceManager.GetString("ILLdapNickname", resourceCulture);
            }
        }
        
        internal static string ILLockSpeedDialDisplayText {
            get {
                return ResourceManager.GetString("ILLockSpeedDialDisplayText", resourceCulture);
            }
        }
        
        internal static string ILLockSpeedDialHelpText {
            get {
                return ResourceManager.GetString("ILLockSpeedDialHelpText", resourceCulture);
            }
        }
        
        internal static string ILLockSpeedDialNickname {
            get {
                return ResourceManager.GetString("ILLockSpeedDialNickname", resourceCulture);
            }
        }
        
        internal static string ILPjlPasswordDisplayText {
            get {
                return ResourceManager.GetString("ILPjlPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string ILPjlPasswordHelpText {
            get {
                return ResourceManager.GetString("ILPjlPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string ILPjlPasswordNickname {
            get {
                return ResourceManager.GetString("ILPjlPasswordNickname", resourceCulture);
            }
        }
        
        internal static string ILRbacDisplayText {
            get {
                return ResourceManager.GetString("ILRbacDisplayText", resourceCulture);
            }
        }
        
        internal static string ILRbacHelpText {
            get {
                return ResourceManager.GetString("ILRbacHelpText", resourceCulture);
            }
        }
        
        internal static string ILRbacNickname {
            get {
                return ResourceManager.GetString("ILRbacNickname", resourceCulture);
            }
        }
        
        internal static string ILRemoteConfigurationPasswordDisplayText {
            get {
                return ResourceManager.GetString("ILRemoteConfigurationPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string ILRemoteConfigurationPasswordHelpText {
            get {
                return ResourceManager.GetString("ILRemoteConfigurationPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string ILRemoteConfigurationPasswordNickname {
            get {
                return ResourceManager.GetString("ILRemoteConfigurationPasswordNickname", resourceCulture);
            }
        }
        
        internal static string ILSecureBootPresenceDisplayText {
            get {
                return ResourceManager.GetString("ILSecureBootPresenceDisplayText", resourceCulture);
            }
        }
        
        internal static string ILSecureBootPresenceHelpText {
            get {
                return ResourceManager.GetString("ILSecureBootPresenceHelpText", resourceCulture);
            }
        }
        
        internal static string ILSecureBootPresenceNickname {
            get {
                return ResourceManager.GetString("ILSecureBootPresenceNickname", resourceCulture);
            }
        }
        
        internal static string ILSecureDiskPasswordDisplayText {
            get {
                return ResourceManager.GetString("ILSecureDiskPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string ILSecureDiskPasswordHelpText {
            get {
                return ResourceManager.GetString("ILSecureDiskPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string ILSecureDiskPasswordNickname {
            get {
                return ResourceManager.GetString("ILSecureDiskPasswordNickname", resourceCulture);
            }
        }
        
        internal static string ILSecureFileEraseModeDisplayText {
            get {
                return ResourceManager.GetString("ILSecureFileEraseModeDisplayText", resourceCulture);
            }
        }
        
        internal static string ILSecureFileEraseModeHelpText {
            get {
                return ResourceManager.GetString("ILSecureFileEraseModeHelpText", resourceCulture);
            }
        }
        
        internal static string ILSecureFileEraseModeNickname {
            get {
                return ResourceManager.GetString("ILSecureFileEraseModeNickname", resourceCulture);
            }
        }
        
        internal static string ILServiceAccessCodeDisplayText {
            get {
                return ResourceManager.GetString("ILServiceAccessCodeDisplayText", resourceCulture);
            }
        }
        
        internal static string ILServiceAccessCodeHelpText {
            get {
                return ResourceManager.GetString("ILServiceAccessCodeHelpText", resourceCulture);
            }
        }
        
        internal static string ILSmartUXEnabledDisplayText {
            get {
                return ResourceManager.GetString("ILSmartUXEnabledDisplayText", resourceCulture);
            }
        }
        
        internal static string ILSmartUXEnabledHelpText {
            get {
                return ResourceManager.GetString("ILSmartUXEnabledHelpText", resourceCulture);
            }
        }
        
        internal static string ILSmtpDisplayText {
            get {
                return ResourceManager.GetString("ILSmtpDisplayText", resourceCulture);
            }
        }
        
        internal static string ILSmtpHelpText {
            get {
                return ResourceManager.GetString("ILSmtpHelpText", resourceCulture);
            }
        }
        
        internal static string ILSmtpNickname {
            get {
                return ResourceManager.GetString("ILSmtpNickname", resourceCulture);
            }
        }
        
        internal static string ILSnmpV1GetCommunityNameDisplayText {
            get {
                return ResourceManager.GetString("ILSnmpV1GetCommunityNameDisplayText", resourceCulture);
            }
        }
        
        internal static string ILSnmpV1GetCommunityNameHelpText {
            get {
                return ResourceManager.GetString("ILSnmpV1GetCommunityNameHelpText", resourceCulture);
            }
        }
        
        internal static string ILSnmpV1GetCommunityNameNickname {
            get {
                return ResourceManager.GetString("ILSnmpV1GetCommunityNameNickname", resourceCulture);
            }
        }
        
        internal static string ILSnmpV1SetCommunityNameDisplayText {
            get {
                return ResourceManager.GetString("ILSnmpV1SetCommunityNameDisplayText", resourceCulture);
            }
        }
        
        internal static string ILSnmpV1SetCommunityNameHelpText {
            get {
                return ResourceManager.GetString("ILSnmpV1SetCommunityNameHelpText", resourceCulture);
            }
        }
        
        internal static string ILSnmpV1SetCommunityNameNickname {
            get {
                return ResourceManager.GetString("ILSnmpV1SetCommunityNameNickname", resourceCulture);
            }
        }
        
        internal static string ILStoredDataProtectionDisplayText {
            get {
                return ResourceManager.GetString("ILStoredDataProtectionDisplayText", resourceCulture);
            }
        }
        
        internal static string ILStoredDataProtectionHelpText {
            get {
                return ResourceManager.GetString("ILStoredDataProtectionHelpText", resourceCulture);
            }
        }
        
        internal static string ILStoredDataProtectionNickname {
            get {
                return ResourceManager.GetString("ILStoredDataProtectionNickname", resourceCulture);
            }
        }
        
        internal static string ILUnifiedPasswordDisplayText {
            get {
                return ResourceManager.GetString("ILUnifiedPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string ILUnifiedPasswordHelpText {
            get {
                return ResourceManager.GetString("ILUnifiedPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string ILUnifiedPasswordNickname {
            get {
                return ResourceManager.GetString("ILUnifiedPasswordNickname", resourceCulture);
            }
        }
        
        internal static string ILVerifyCertificatePullPrintingDisplayText {
            get {
                return ResourceManager.GetString("ILVerifyCertificatePullPrintingDisplayText", resourceCulture);
            }
        }
        
        internal static string ILVerifyCertificatePullPrintingHelpText {
            get {
                return ResourceManager.GetString("ILVerifyCertificatePullPrintingHelpText", resourceCulture);
            }
        }
        
        internal static string ILVerifyCertificatePullPrintingNickname {
            get {
                return ResourceManager.GetString("ILVerifyCertificatePullPrintingNickname", resourceCulture);
            }
        }
        
        internal static string ILWebEncryptionDisplayText {
            get {
                return ResourceManager.GetString("ILWebEncryptionDisplayText", resourceCulture);
            }
        }
        
        internal static string ILWebEncryptionHelpText {
            get {
                return ResourceManager.GetString("ILWebEncryptionHelpText", resourceCulture);
            }
        }
        
        internal static string ILWebEncryptionNickname {
            get {
                return ResourceManager.GetString("ILWebEncryptionNickname", resourceCulture);
            }
        }
        
        internal static string ILWebScanDisplayText {
            get {
                return ResourceManager.GetString("ILWebScanDisplayText", resourceCulture);
            }
        }
        
        internal static string ILWebScanHelpText {
            get {
                return ResourceManager.GetString("ILWebScanHelpText", resourceCulture);
            }
        }
        
        internal static string ILWebScanNickname {
            get {
                return ResourceManager.GetString("ILWebScanNickname", resourceCulture);
            }
        }
        
        internal static string ILWhitelistingPresenceDisplayText {
            get {
                return ResourceManager.GetString("ILWhitelistingPresenceDisplayText", resourceCulture);
            }
        }
        
        internal static string ILWhitelistingPresenceHelpText {
            get {
                return ResourceManager.GetString("ILWhitelistingPresenceHelpText", resourceCulture);
            }
        }
        
        internal static string ILWhitelistingPresenceNickname {
            get {
                return ResourceManager.GetString("ILWhitelistingPresenceNickname", resourceCulture);
            }
        }
        
        internal static string ILWifiDirectDisplayText {
            get {
                return ResourceManager.GetString("ILWifiDirectDisplayText", resourceCulture);
            }
        }
        
        internal static string ILWifiDirectHelpText {
            get {
                return ResourceManager.GetString("ILWifiDirectHelpText", resourceCulture);
            }
        }
        
        internal static string ILWifiDirectNickname {
            get {
                return ResourceManager.GetString("ILWifiDirectNickname", resourceCulture);
            }
        }
        
        internal static string ILWinsRegistrationDisplayText {
            get {
                return ResourceManager.GetString("ILWinsRegistrationDisplayText", resourceCulture);
            }
        }
        
        internal static string ILWinsRegistrationHelpText {
            get {
                return ResourceManager.GetString("ILWinsRegistrationHelpText", resourceCulture);
            }
        }
        
        internal static string ILWinsRegistrationNickname {
            get {
                return ResourceManager.GetString("ILWinsRegistrationNickname", resourceCulture);
            }
        }
        
        internal static string IndexHeaderText {
            get {
                return ResourceManager.GetString("IndexHeaderText", resourceCulture);
            }
        }
        
        internal static string LdapAddressingDisplayText {
            get {
                return ResourceManager.GetString("LdapAddressingDisplayText", resourceCulture);
            }
        }
        
        internal static string LdapAddressingHelpText {
            get {
                return ResourceManager.GetString("LdapAddressingHelpText", resourceCulture);
            }
        }
        
        internal static string LdapAddressingNickname {
            get {
                return ResourceManager.GetString("LdapAddressingNickname", resourceCulture);
            }
        }
        
        internal static string LdapAuthDisplayText {
            get {
                return ResourceManager.GetString("LdapAuthDisplayText", resourceCulture);
            }
        }
        
        internal static string LdapAuthenticationDisplayText {
            get {
                return ResourceManager.GetString("LdapAuthenticationDisplayText", resourceCulture);
            }
        }
        
        internal static string LdapAuthenticationHelpText {
            get {
                return ResourceManager.GetString("LdapAuthenticationHelpText", resourceCulture);
            }
        }
        
        internal static string LdapAuthenticationKerberosDisplayText {
            get {
                return ResourceManager.GetString("LdapAuthenticationKerberosDisplayText", resourceCulture);
            }
        }
        
        internal static string LdapAuthenticationKerberosHelpText {
            get {
                return ResourceManager.GetString("LdapAuthenticationKerberosHelpText", resourceCulture);
            }
        }
        
        internal static string LdapAuthenticationKerberosNickname {
            get {
                return ResourceManager.GetString("LdapAuthenticationKerberosNickname", resourceCulture);
            }
        }
        
        internal static string LdapAuthenticationNickname {
            get {
                return ResourceManager.GetString("LdapAuthenticationNickname", resourceCulture);
            }
        }
        
        internal static string NetMaskHeaderText {
            get {
                return ResourceManager.GetString("NetMaskHeaderText", resourceCulture);
            }
        }
        
        internal static string NoDisplayText {
            get {
                return ResourceManager.GetString("NoDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xAlwaysRemediateDisplayText {
            get {
                return ResourceManager.GetString("PL8021xAlwaysRemediateDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xAlwaysRemediateNickname {
            get {
                return ResourceManager.GetString("PL8021xAlwaysRemediateNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xAuthServerNameDisplayText {
            get {
                return ResourceManager.GetString("PL8021xAuthServerNameDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xAuthServerNameHelpText {
            get {
                return ResourceManager.GetString("PL8021xAuthServerNameHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xAuthServerNameNickname {
            get {
                return ResourceManager.GetString("PL8021xAuthServerNameNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xDomainnameDisplayText {
            get {
                return ResourceManager.GetString("PL8021xDomainnameDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xDomainnameHelpText {
            get {
                return ResourceManager.GetString("PL8021xDomainnameHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xDomainnameNickName {
            get {
                return ResourceManager.GetString("PL8021xDomainnameNickName", resourceCulture);
            }
        }
        
        internal static string PL8021xEncryptionStrengthDisplayText {
            get {
                return ResourceManager.GetString("PL8021xEncryptionStrengthDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xEncryptionStrengthHelpText {
            get {
                return ResourceManager.GetString("PL8021xEncryptionStrengthHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xEncryptionStrengthNickname {
            get {
                return ResourceManager.GetString("PL8021xEncryptionStrengthNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xExactMatchAuthServerDisplayText {
            get {
                return ResourceManager.GetString("PL8021xExactMatchAuthServerDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xExactMatchAuthServerHelpText {
            get {
                return ResourceManager.GetString("PL8021xExactMatchAuthServerHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xExactMatchAuthServerNickname {
            get {
                return ResourceManager.GetString("PL8021xExactMatchAuthServerNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xExactMatchWirelessAuthServerDisplayText {
            get {
                return ResourceManager.GetString("PL8021xExactMatchWirelessAuthServerDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xExactMatchWirelessAuthServerHelpText {
            get {
                return ResourceManager.GetString("PL8021xExactMatchWirelessAuthServerHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xExactMatchWirelessAuthServerNickname {
            get {
                return ResourceManager.GetString("PL8021xExactMatchWirelessAuthServerNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xOnAuthenticationFailureDisplayText {
            get {
                return ResourceManager.GetString("PL8021xOnAuthenticationFailureDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xOnAuthenticationFailureHelpText {
            get {
                return ResourceManager.GetString("PL8021xOnAuthenticationFailureHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xOnAuthenticationFailureNickname {
            get {
                return ResourceManager.GetString("PL8021xOnAuthenticationFailureNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xPasswordDisplayText {
            get {
                return ResourceManager.GetString("PL8021xPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xPasswordHelpText {
            get {
                return ResourceManager.GetString("PL8021xPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xPasswordNickname {
            get {
                return ResourceManager.GetString("PL8021xPasswordNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xPeapDisplayText {
            get {
                return ResourceManager.GetString("PL8021xPeapDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xPeapNickname {
            get {
                return ResourceManager.GetString("PL8021xPeapNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xReAuthOnApplyDisplayText {
            get {
                return ResourceManager.GetString("PL8021xReAuthOnApplyDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xReAuthOnApplyNickname {
            get {
                return ResourceManager.GetString("PL8021xReAuthOnApplyNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xSuppressReportingDisplayText {
            get {
                return ResourceManager.GetString("PL8021xSuppressReportingDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xSuppressReportingNickname {
            get {
                return ResourceManager.GetString("PL8021xSuppressReportingNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xTlsDisplayText {
            get {
                return ResourceManager.GetString("PL8021xTlsDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xTlsNickname {
            get {
                return ResourceManager.GetString("PL8021xTlsNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xUsernameCertDisplayText {
            get {
                return ResourceManager.GetString("PL8021xUsernameCertDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xUsernameCertHelpText {
            get {
                return ResourceManager.GetString("PL8021xUsernameCertHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xUsernameCertNickName {
            get {
                return ResourceManager.GetString("PL8021xUsernameCertNickName", resourceCulture);
            }
        }
        
        internal static string PL8021xUsernameDisplayText {
            get {
                return ResourceManager.GetString("PL8021xUsernameDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xUsernameHelpText {
            get {
                return ResourceManager.GetString("PL8021xUsernameHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xUsernameNickname {
            get {
                return ResourceManager.GetString("PL8021xUsernameNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessAlwaysRemediateDisplayText {
            get {
                return ResourceManager.GetString("PL8021xWirelessAlwaysRemediateDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessAlwaysRemediateNickname {
            get {
                return ResourceManager.GetString("PL8021xWirelessAlwaysRemediateNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessAuthServerNameDisplayText {
            get {
                return ResourceManager.GetString("PL8021xWirelessAuthServerNameDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessAuthServerNameHelpText {
            get {
                return ResourceManager.GetString("PL8021xWirelessAuthServerNameHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessAuthServerNameNickname {
            get {
                return ResourceManager.GetString("PL8021xWirelessAuthServerNameNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessDomainnameDisplayText {
            get {
                return ResourceManager.GetString("PL8021xWirelessDomainnameDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessDomainnameHelpText {
            get {
                return ResourceManager.GetString("PL8021xWirelessDomainnameHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessDomainnameNickName {
            get {
                return ResourceManager.GetString("PL8021xWirelessDomainnameNickName", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessEncryptionStrengthDisplayText {
            get {
                return ResourceManager.GetString("PL8021xWirelessEncryptionStrengthDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessEncryptionStrengthHelpText {
            get {
                return ResourceManager.GetString("PL8021xWirelessEncryptionStrengthHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessEncryptionStrengthNickname {
            get {
                return ResourceManager.GetString("PL8021xWirelessEncryptionStrengthNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessLeapDisplayText {
            get {
                return ResourceManager.GetString("PL8021xWirelessLeapDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessLeapNickname {
            get {
                return ResourceManager.GetString("PL8021xWirelessLeapNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessPasswordDisplayText {
            get {
                return ResourceManager.GetString("PL8021xWirelessPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessPasswordHelpText {
            get {
                return ResourceManager.GetString("PL8021xWirelessPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessPasswordNickname {
            get {
                return ResourceManager.GetString("PL8021xWirelessPasswordNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessPeapDisplayText {
            get {
                return ResourceManager.GetString("PL8021xWirelessPeapDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessPeapNickname {
            get {
                return ResourceManager.GetString("PL8021xWirelessPeapNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessSuppressReportingDisplayText {
            get {
                return ResourceManager.GetString("PL8021xWirelessSuppressReportingDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessSuppressReportingNickname {
            get {
                return ResourceManager.GetString("PL8021xWirelessSuppressReportingNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessTlsDisplayText {
            get {
                return ResourceManager.GetString("PL8021xWirelessTlsDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessTlsNickname {
            get {
                return ResourceManager.GetString("PL8021xWirelessTlsNickname", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessUsernameDisplayText {
            get {
                return ResourceManager.GetString("PL8021xWirelessUsernameDisplayText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessUsernameHelpText {
            get {
                return ResourceManager.GetString("PL8021xWirelessUsernameHelpText", resourceCulture);
            }
        }
        
        internal static string PL8021xWirelessUsernameNickname {
            get {
                return ResourceManager.GetString("PL8021xWirelessUsernameNickname", resourceCulture);
            }
        }
        
        internal static string PL9100DisplayText {
            get {
                return ResourceManager.GetString("PL9100DisplayText", resourceCulture);
            }
        }
        
        internal static string PL9100HelpText {
            get {
                return ResourceManager.GetString("PL9100HelpText", resourceCulture);
            }
        }
        
        internal static string PL9100Nickname {
            get {
                return ResourceManager.GetString("PL9100Nickname", resourceCulture);
            }
        }
        
        internal static string PLAclDisplayText {
            get {
                return ResourceManager.GetString("PLAclDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAclHelpText {
            get {
                return ResourceManager.GetString("PLAclHelpText", resourceCulture);
            }
        }
        
        internal static string PLAclHttpBypassDisplayText {
            get {
                return ResourceManager.GetString("PLAclHttpBypassDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAclHttpBypassHelpText {
            get {
                return ResourceManager.GetString("PLAclHttpBypassHelpText", resourceCulture);
            }
        }
        
        internal static string PLAclHttpBypassNickname {
            get {
                return ResourceManager.GetString("PLAclHttpBypassNickname", resourceCulture);
            }
        }
        
        internal static string PLAclIndexDisplayText {
            get {
                return ResourceManager.GetString("PLAclIndexDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAclIpAddressDisplayText {
            get {
                return ResourceManager.GetString("PLAclIpAddressDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAclIpAddressHelpText {
            get {
                return ResourceManager.GetString("PLAclIpAddressHelpText", resourceCulture);
            }
        }
        
        internal static string PLAclIpAddressNickname {
            get {
                return ResourceManager.GetString("PLAclIpAddressNickname", resourceCulture);
            }
        }
        
        internal static string PLAclMaskDisplayText {
            get {
                return ResourceManager.GetString("PLAclMaskDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAclMaskHelpText {
            get {
                return ResourceManager.GetString("PLAclMaskHelpText", resourceCulture);
            }
        }
        
        internal static string PLAclMaskNickname {
            get {
                return ResourceManager.GetString("PLAclMaskNickname", resourceCulture);
            }
        }
        
        internal static string PLAclNickname {
            get {
                return ResourceManager.GetString("PLAclNickname", resourceCulture);
            }
        }
        
        internal static string PLAdbDisplayText {
            get {
                return ResourceManager.GetString("PLAdbDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAdbHelpText {
            get {
                return ResourceManager.GetString("PLAdbHelpText", resourceCulture);
            }
        }
        
        internal static string PLAdbNickname {
            get {
                return ResourceManager.GetString("PLAdbNickname", resourceCulture);
            }
        }
        
        internal static string PLAddressBookSigninDisplayText {
            get {
                return ResourceManager.GetString("PLAddressBookSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLAddressBookSigninHelpText {
            get {
                return ResourceManager.GetString("PLAddressBookSigninHelpText", resourceCulture);
            }
        }
    }
}

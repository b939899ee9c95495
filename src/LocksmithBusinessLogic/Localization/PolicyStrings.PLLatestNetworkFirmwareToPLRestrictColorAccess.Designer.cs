namespace LocksmithBusinessLogic.Localization {
    internal partial class PolicyStrings {
        
        internal static string PLLatestNetworkFirmwareSourceOptionNickname {
            get {
                return ResourceManager.GetString("PLLatestNetworkFirmwareSourceOptionNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapAddressBookEnableDisplayText {
            get {
                return ResourceManager.GetString("PLLdapAddressBookEnableDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapAddressBookEnableHelpText {
            get {
                return ResourceManager.GetString("PLLdapAddressBookEnableHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapAddressBookEnableNickname {
            get {
                return ResourceManager.GetString("PLLdapAddressBookEnableNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapAuthenticationEnableDisplayText {
            get {
                return ResourceManager.GetString("PLLdapAuthenticationEnableDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapAuthenticationEnableHelpText {
            get {
                return ResourceManager.GetString("PLLdapAuthenticationEnableHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapAuthenticationEnableNickname {
            get {
                return ResourceManager.GetString("PLLdapAuthenticationEnableNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapBindPrefixDisplayText {
            get {
                return ResourceManager.GetString("PLLdapBindPrefixDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapBindPrefixHelpText {
            get {
                return ResourceManager.GetString("PLLdapBindPrefixHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapBindPrefixNickname {
            get {
                return ResourceManager.GetString("PLLdapBindPrefixNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapBindRootDisplayText {
            get {
                return ResourceManager.GetString("PLLdapBindRootDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapBindRootHelpText {
            get {
                return ResourceManager.GetString("PLLdapBindRootHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapBindRootNickname {
            get {
                return ResourceManager.GetString("PLLdapBindRootNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapEmailAttributeDisplayText {
            get {
                return ResourceManager.GetString("PLLdapEmailAttributeDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapEmailAttributeHelpText {
            get {
                return ResourceManager.GetString("PLLdapEmailAttributeHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapEmailAttributeNickname {
            get {
                return ResourceManager.GetString("PLLdapEmailAttributeNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapFriendlyNameAttributeDisplayText {
            get {
                return ResourceManager.GetString("PLLdapFriendlyNameAttributeDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapFriendlyNameAttributeHelpText {
            get {
                return ResourceManager.GetString("PLLdapFriendlyNameAttributeHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapPublicPasswordPresenceDisplayText {
            get {
                return ResourceManager.GetString("PLLdapPublicPasswordPresenceDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapPublicPasswordPresenceHelpText {
            get {
                return ResourceManager.GetString("PLLdapPublicPasswordPresenceHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapPublicPasswordPresenceNickname {
            get {
                return ResourceManager.GetString("PLLdapPublicPasswordPresenceNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapPublicUsernameDisplayText {
            get {
                return ResourceManager.GetString("PLLdapPublicUsernameDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapPublicUsernameHelpText {
            get {
                return ResourceManager.GetString("PLLdapPublicUsernameHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapPublicUsernameNickname {
            get {
                return ResourceManager.GetString("PLLdapPublicUsernameNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapSearchRootDisplayText {
            get {
                return ResourceManager.GetString("PLLdapSearchRootDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapSearchRootHelpText {
            get {
                return ResourceManager.GetString("PLLdapSearchRootHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapSearchRootNickname {
            get {
                return ResourceManager.GetString("PLLdapSearchRootNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapServerLoginDisplayText {
            get {
                return ResourceManager.GetString("PLLdapServerLoginDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapServerLoginHelpText {
            get {
                return ResourceManager.GetString("PLLdapServerLoginHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapServerLoginNickame {
            get {
                return ResourceManager.GetString("PLLdapServerLoginNickame", resourceCulture);
            }
        }
        
        internal static string PLLdapServerNameDisplayText {
            get {
                return ResourceManager.GetString("PLLdapServerNameDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapServerNameHelpText {
            get {
                return ResourceManager.GetString("PLLdapServerNameHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapServerNameNickname {
            get {
                return ResourceManager.GetString("PLLdapServerNameNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapServerPortDisplayText {
            get {
                return ResourceManager.GetString("PLLdapServerPortDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapServerPortHelpText {
            get {
                return ResourceManager.GetString("PLLdapServerPortHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapServerPortNickname {
            get {
                return ResourceManager.GetString("PLLdapServerPortNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapUserCredentialEnabledDisplayText {
            get {
                return ResourceManager.GetString("PLLdapUserCredentialEnabledDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapUserCredentialEnabledHelpText {
            get {
                return ResourceManager.GetString("PLLdapUserCredentialEnabledHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapUserCredentialEnabledNickname {
            get {
                return ResourceManager.GetString("PLLdapUserCredentialEnabledNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapUsernameAttributeDisplayText {
            get {
                return ResourceManager.GetString("PLLdapUsernameAttributeDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapUsernameAttributeHelpText {
            get {
                return ResourceManager.GetString("PLLdapUsernameAttributeHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapUsernameAttributeNickname {
            get {
                return ResourceManager.GetString("PLLdapUsernameAttributeNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapWindowsDomainNameDisplayText {
            get {
                return ResourceManager.GetString("PLLdapWindowsDomainNameDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapWindowsDomainNameHelpText {
            get {
                return ResourceManager.GetString("PLLdapWindowsDomainNameHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapWindowsDomainNameNickname {
            get {
                return ResourceManager.GetString("PLLdapWindowsDomainNameNickname", resourceCulture);
            }
        }
        
        internal static string PLLdapWindowsUsernameDisplayText {
            get {
                return ResourceManager.GetString("PLLdapWindowsUsernameDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLdapWindowsUsernameHelpText {
            get {
                return ResourceManager.GetString("PLLdapWindowsUsernameHelpText", resourceCulture);
            }
        }
        
        internal static string PLLdapWindowsUsernameNickname {
            get {
                return ResourceManager.GetString("PLLdapWindowsUsernameNickname", resourceCulture);
            }
        }
        
        internal static string PLLlmnrDisplayText {
            get {
                return ResourceManager.GetString("PLLlmnrDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLlmnrHelpText {
            get {
                return ResourceManager.GetString("PLLlmnrHelpText", resourceCulture);
            }
        }
        
        internal static string PLLlmnrNickname {
            get {
                return ResourceManager.GetString("PLLlmnrNickname", resourceCulture);
            }
        }
        
        internal static string PLLockSpeedDialDisplayText {
            get {
                return ResourceManager.GetString("PLLockSpeedDialDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLockSpeedDialHelpText {
            get {
                return ResourceManager.GetString("PLLockSpeedDialHelpText", resourceCulture);
            }
        }
        
        internal static string PLLockSpeedDialNickname {
            get {
                return ResourceManager.GetString("PLLockSpeedDialNickname", resourceCulture);
            }
        }
        
        internal static string PLLpdDisplayText {
            get {
                return ResourceManager.GetString("PLLpdDisplayText", resourceCulture);
            }
        }
        
        internal static string PLLpdHelpText {
            get {
                return ResourceManager.GetString("PLLpdHelpText", resourceCulture);
            }
        }
        
        internal static string PLLpdNickname {
            get {
                return ResourceManager.GetString("PLLpdNickname", resourceCulture);
            }
        }
        
        internal static string PLManageCertsCaDisplayText {
            get {
                return ResourceManager.GetString("PLManageCertsCaDisplayText", resourceCulture);
            }
        }
        
        internal static string PLManageCertsCaNickname {
            get {
                return ResourceManager.GetString("PLManageCertsCaNickname", resourceCulture);
            }
        }
        
        internal static string PLManageCertsIdentityDisplayText {
            get {
                return ResourceManager.GetString("PLManageCertsIdentityDisplayText", resourceCulture);
            }
        }
        
        internal static string PLManageCertsIdentityNickname {
            get {
                return ResourceManager.GetString("PLManageCertsIdentityNickname", resourceCulture);
            }
        }
        
        internal static string PLManualPasswordDisplayText {
            get {
                return ResourceManager.GetString("PLManualPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string PLManualPasswordHelpText {
            get {
                return ResourceManager.GetString("PLManualPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string PLMonitoringWindowDisplayText {
            get {
                return ResourceManager.GetString("PLMonitoringWindowDisplayText", resourceCulture);
            }
        }
        
        internal static string PLMonitoringWindowHelpText {
            get {
                return ResourceManager.GetString("PLMonitoringWindowHelpText", resourceCulture);
            }
        }
        
        internal static string PLMonitoringWindowNickName {
            get {
                return ResourceManager.GetString("PLMonitoringWindowNickName", resourceCulture);
            }
        }
        
        internal static string PLNetworkFirmwareIndexPathDisplayText {
            get {
                return ResourceManager.GetString("PLNetworkFirmwareIndexPathDisplayText", resourceCulture);
            }
        }
        
        internal static string PLNetworkFirmwareIndexPathHelpText {
            get {
                return ResourceManager.GetString("PLNetworkFirmwareIndexPathHelpText", resourceCulture);
            }
        }
        
        internal static string PLNetworkFirmwareIndexPathNickname {
            get {
                return ResourceManager.GetString("PLNetworkFirmwareIndexPathNickname", resourceCulture);
            }
        }
        
        internal static string PLNewFunctionSigninDisplayText {
            get {
                return ResourceManager.GetString("PLNewFunctionSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLNewFunctionSigninHelpText {
            get {
                return ResourceManager.GetString("PLNewFunctionSigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLNewFunctionSigninNickname {
            get {
                return ResourceManager.GetString("PLNewFunctionSigninNickname", resourceCulture);
            }
        }
        
        internal static string PLNfcEnabledDisplayText {
            get {
                return ResourceManager.GetString("PLNfcEnabledDisplayText", resourceCulture);
            }
        }
        
        internal static string PLNfcEnabledHelpText {
            get {
                return ResourceManager.GetString("PLNfcEnabledHelpText", resourceCulture);
            }
        }
        
        internal static string PLNfcEnabledNickname {
            get {
                return ResourceManager.GetString("PLNfcEnabledNickname", resourceCulture);
            }
        }
        
        internal static string PLNfcShowPassPhraseDisplayText {
            get {
                return ResourceManager.GetString("PLNfcShowPassPhraseDisplayText", resourceCulture);
            }
        }
        
        internal static string PLNfcShowPassPhraseHelpText {
            get {
                return ResourceManager.GetString("PLNfcShowPassPhraseHelpText", resourceCulture);
            }
        }
        
        internal static string PLNfcShowPassPhraseNickname {
            get {
                return ResourceManager.GetString("PLNfcShowPassPhraseNickname", resourceCulture);
            }
        }
        
        internal static string PLNfsFileSystemAccessDisplayText {
            get {
                return ResourceManager.GetString("PLNfsFileSystemAccessDisplayText", resourceCulture);
            }
        }
        
        internal static string PLNfsFileSystemAccessNickname {
            get {
                return ResourceManager.GetString("PLNfsFileSystemAccessNickname", resourceCulture);
            }
        }
        
        internal static string PLNumberOfTimesThrottledDisplayText {
            get {
                return ResourceManager.GetString("PLNumberOfTimesThrottledDisplayText", resourceCulture);
            }
        }
        
        internal static string PLNumberOfTimesThrottledHelpText {
            get {
                return ResourceManager.GetString("PLNumberOfTimesThrottledHelpText", resourceCulture);
            }
        }
        
        internal static string PLNumberOfTimesThrottledNickName {
            get {
                return ResourceManager.GetString("PLNumberOfTimesThrottledNickName", resourceCulture);
            }
        }
        
        internal static string PLOpenFromMemorySigninDisplayText {
            get {
                return ResourceManager.GetString("PLOpenFromMemorySigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLOpenFromMemorySigninHelpText {
            get {
                return ResourceManager.GetString("PLOpenFromMemorySigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLOpenFromUsbSigninDisplayText {
            get {
                return ResourceManager.GetString("PLOpenFromUsbSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLOpenFromUsbSigninHelpText {
            get {
                return ResourceManager.GetString("PLOpenFromUsbSigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustClientCertificateSubjectNameDisplayText {
            get {
                return ResourceManager.GetString("PLOpenTrustClientCertificateSubjectNameDisplayText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustClientCertificateSubjectNameHelpText {
            get {
                return ResourceManager.GetString("PLOpenTrustClientCertificateSubjectNameHelpText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustClientCertificateSubjectNameNickname {
            get {
                return ResourceManager.GetString("PLOpenTrustClientCertificateSubjectNameNickname", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustContactEmailDisplayText {
            get {
                return ResourceManager.GetString("PLOpenTrustContactEmailDisplayText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustContactEmailHelpText {
            get {
                return ResourceManager.GetString("PLOpenTrustContactEmailHelpText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustContactEmailNickname {
            get {
                return ResourceManager.GetString("PLOpenTrustContactEmailNickname", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustEndpointDisplayText {
            get {
                return ResourceManager.GetString("PLOpenTrustEndpointDisplayText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustEndpointHelpText {
            get {
                return ResourceManager.GetString("PLOpenTrustEndpointHelpText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustEndpointNickname {
            get {
                return ResourceManager.GetString("PLOpenTrustEndpointNickname", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustProfileNameDisplayText {
            get {
                return ResourceManager.GetString("PLOpenTrustProfileNameDisplayText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustProfileNameHelpText {
            get {
                return ResourceManager.GetString("PLOpenTrustProfileNameHelpText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustProfileNameNickname {
            get {
                return ResourceManager.GetString("PLOpenTrustProfileNameNickname", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustZoneDisplayText {
            get {
                return ResourceManager.GetString("PLOpenTrustZoneDisplayText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustZoneHelpText {
            get {
                return ResourceManager.GetString("PLOpenTrustZoneHelpText", resourceCulture);
            }
        }
        
        internal static string PLOpenTrustZoneNickname {
            get {
                return ResourceManager.GetString("PLOpenTrustZoneNickname", resourceCulture);
            }
        }
        
        internal static string PLOrganizationalUnitDisplayText {
            get {
                return ResourceManager.GetString("PLOrganizationalUnitDisplayText", resourceCulture);
            }
        }
        
        internal static string PLOrganizationalUnitHelpText {
            get {
                return ResourceManager.GetString("PLOrganizationalUnitHelpText", resourceCulture);
            }
        }
        
        internal static string PLOrganizationalUnitNickname {
            get {
                return ResourceManager.GetString("PLOrganizationalUnitNickname", resourceCulture);
            }
        }
        
        internal static string PLOrganizationDisplayText {
            get {
                return ResourceManager.GetString("PLOrganizationDisplayText", resourceCulture);
            }
        }
        
        internal static string PLOrganizationHelpText {
            get {
                return ResourceManager.GetString("PLOrganizationHelpText", resourceCulture);
            }
        }
        
        internal static string PLOrganizationNickname {
            get {
                return ResourceManager.GetString("PLOrganizationNickname", resourceCulture);
            }
        }
        
        internal static string PLOverriteRuleDisplayText {
            get {
                return ResourceManager.GetString("PLOverriteRuleDisplayText", resourceCulture);
            }
        }
        
        internal static string PLOverriteRuleHelpText {
            get {
                return ResourceManager.GetString("PLOverriteRuleHelpText", resourceCulture);
            }
        }
        
        internal static string PLOverriteRuleNickname {
            get {
                return ResourceManager.GetString("PLOverriteRuleNickname", resourceCulture);
            }
        }
        
        internal static string PLPhoneHomeDisplayText {
            get {
                return ResourceManager.GetString("PLPhoneHomeDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPhoneHomeHelpText {
            get {
                return ResourceManager.GetString("PLPhoneHomeHelpText", resourceCulture);
            }
        }
        
        internal static string PLPhoneHomeNickname {
            get {
                return ResourceManager.GetString("PLPhoneHomeNickname", resourceCulture);
            }
        }
        
        internal static string PLPjlDeviceAccessCommandsEnabledDisplayText {
            get {
                return ResourceManager.GetString("PLPjlDeviceAccessCommandsEnabledDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPjlDeviceAccessCommandsEnabledHelpText {
            get {
                return ResourceManager.GetString("PLPjlDeviceAccessCommandsEnabledHelpText", resourceCulture);
            }
        }
        
        internal static string PLPjlDeviceAccessCommandsEnabledNickname {
            get {
                return ResourceManager.GetString("PLPjlDeviceAccessCommandsEnabledNickname", resourceCulture);
            }
        }
        
        internal static string PLPjlFileSystemAccessDisplayText {
            get {
                return ResourceManager.GetString("PLPjlFileSystemAccessDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPjlFileSystemAccessNickname {
            get {
                return ResourceManager.GetString("PLPjlFileSystemAccessNickname", resourceCulture);
            }
        }
        
        internal static string PLPjlPasswordDisplayText {
            get {
                return ResourceManager.GetString("PLPjlPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPjlPasswordHelpText {
            get {
                return ResourceManager.GetString("PLPjlPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string PLPjlPasswordNickname {
            get {
                return ResourceManager.GetString("PLPjlPasswordNickname", resourceCulture);
            }
        }
        
        internal static string PLPmlFileSystemAccessDisplayText {
            get {
                return ResourceManager.GetString("PLPmlFileSystemAccessDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPmlFileSystemAccessNickname {
            get {
                return ResourceManager.GetString("PLPmlFileSystemAccessNickname", resourceCulture);
            }
        }
        
        internal static string PLPopDisplayText {
            get {
                return ResourceManager.GetString("PLPopDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPopHelpText {
            get {
                return ResourceManager.GetString("PLPopHelpText", resourceCulture);
            }
        }
        
        internal static string PLPopNickname {
            get {
                return ResourceManager.GetString("PLPopNickname", resourceCulture);
            }
        }
        
        internal static string PLPopPublicPasswordPresenceDisplayText {
            get {
                return ResourceManager.GetString("PLPopPublicPasswordPresenceDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPopPublicPasswordPresenceHelpText {
            get {
                return ResourceManager.GetString("PLPopPublicPasswordPresenceHelpText", resourceCulture);
            }
        }
        
        internal static string PLPopPublicPasswordPresenceNickname {
            get {
                return ResourceManager.GetString("PLPopPublicPasswordPresenceNickname", resourceCulture);
            }
        }
        
        internal static string PLPopPublicUsernameDisplayText {
            get {
                return ResourceManager.GetString("PLPopPublicUsernameDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPopPublicUsernameHelpText {
            get {
                return ResourceManager.GetString("PLPopPublicUsernameHelpText", resourceCulture);
            }
        }
        
        internal static string PLPopPublicUsernameNickname {
            get {
                return ResourceManager.GetString("PLPopPublicUsernameNickname", resourceCulture);
            }
        }
        
        internal static string PLPopServerDisplayText {
            get {
                return ResourceManager.GetString("PLPopServerDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPopServerHelpText {
            get {
                return ResourceManager.GetString("PLPopServerHelpText", resourceCulture);
            }
        }
        
        internal static string PLPopServerNickname {
            get {
                return ResourceManager.GetString("PLPopServerNickname", resourceCulture);
            }
        }
        
        internal static string PLPrintDriverPinRequiredDisplayText {
            get {
                return ResourceManager.GetString("PLPrintDriverPinRequiredDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPrintDriverPinRequiredHelpText {
            get {
                return ResourceManager.GetString("PLPrintDriverPinRequiredHelpText", resourceCulture);
            }
        }
        
        internal static string PLPrintDriverPinRequiredNickname {
            get {
                return ResourceManager.GetString("PLPrintDriverPinRequiredNickname", resourceCulture);
            }
        }
        
        internal static string PLPrintPinRequiredDisplayText {
            get {
                return ResourceManager.GetString("PLPrintPinRequiredDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPrintPinRequiredHelpText {
            get {
                return ResourceManager.GetString("PLPrintPinRequiredHelpText", resourceCulture);
            }
        }
        
        internal static string PLPrintPinRequiredNickname {
            get {
                return ResourceManager.GetString("PLPrintPinRequiredNickname", resourceCulture);
            }
        }
        
        internal static string PLPrintSigninDisplayText {
            get {
                return ResourceManager.GetString("PLPrintSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPrintSigninHelpText {
            get {
                return ResourceManager.GetString("PLPrintSigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLPsFileSystemAccessDisplayText {
            get {
                return ResourceManager.GetString("PLPsFileSystemAccessDisplayText", resourceCulture);
            }
        }
        
        internal static string PLPsFileSystemAccessNickname {
            get {
                return ResourceManager.GetString("PLPsFileSystemAccessNickname", resourceCulture);
            }
        }
        
        internal static string PLRbacDisplayText {
            get {
                return ResourceManager.GetString("PLRbacDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRbacHelpText {
            get {
                return ResourceManager.GetString("PLRbacHelpText", resourceCulture);
            }
        }
        
        internal static string PLRbacNickname {
            get {
                return ResourceManager.GetString("PLRbacNickname", resourceCulture);
            }
        }
        
        internal static string PLRcfgDisplayText {
            get {
                return ResourceManager.GetString("PLRcfgDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRcfgHelpText {
            get {
                return ResourceManager.GetString("PLRcfgHelpText", resourceCulture);
            }
        }
        
        internal static string PLRcfgNickname {
            get {
                return ResourceManager.GetString("PLRcfgNickname", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationAccountLockoutDisplayText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationAccountLockoutDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationAccountLockoutNickname {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationAccountLockoutNickname", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationLockoutDurationDisplayText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationLockoutDurationDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationLockoutDurationHelpText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationLockoutDurationHelpText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationLockoutDurationNickname {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationLockoutDurationNickname", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationMaximumAttemptsDisplayText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationMaximumAttemptsDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationMaximumAttemptsHelpText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationMaximumAttemptsHelpText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationMaximumAttemptsNickname {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationMaximumAttemptsNickname", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationMinPasswordLengthDisplayText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationMinPasswordLengthDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationMinPasswordLengthHelpText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationMinPasswordLengthHelpText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationMinPasswordLengthNickname {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationMinPasswordLengthNickname", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationPasswordComplexityDisplayText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationPasswordComplexityDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationPasswordComplexityHelpText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationPasswordComplexityHelpText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationPasswordDisplayText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationPasswordHelpText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationPasswordHelpText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationPasswordNickname {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationPasswordNickname", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationResetAttemptsDisplayText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationResetAttemptsDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationResetAttemptsHelpText {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationResetAttemptsHelpText", resourceCulture);
            }
        }
        
        internal static string PLRemoteConfigurationResetAttemptsNickname {
            get {
                return ResourceManager.GetString("PLRemoteConfigurationResetAttemptsNickname", resourceCulture);
            }
        }
        
        internal static string PLRemoteScanRequestSigninDisplayText {
            get {
                return ResourceManager.GetString("PLRemoteScanRequestSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRemoteScanRequestSigninHelpText {
            get {
                return ResourceManager.GetString("PLRemoteScanRequestSigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLRemoteScanRequestSigninNickname {
            get {
                return ResourceManager.GetString("PLRemoteScanRequestSigninNickname", resourceCulture);
            }
        }
        
        internal static string PLRenewalThresholdCaDisplayText {
            get {
                return ResourceManager.GetString("PLRenewalThresholdCaDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRenewalThresholdCaHelpText {
            get {
                return ResourceManager.GetString("PLRenewalThresholdCaHelpText", resourceCulture);
            }
        }
        
        internal static string PLRenewalThresholdCaNickname {
            get {
                return ResourceManager.GetString("PLRenewalThresholdCaNickname", resourceCulture);
            }
        }
        
        internal static string PLRenewalThresholdIdentityDisplayText {
            get {
                return ResourceManager.GetString("PLRenewalThresholdIdentityDisplayText", resourceCulture);
            }
        }
        
        internal static string PLRenewalThresholdIdentityHelpText {
            get {
                return ResourceManager.GetString("PLRenewalThresholdIdentityHelpText", resourceCulture);
            }
        }
        
        internal static string PLRenewalThresholdIdentityNickname {
            get {
                return ResourceManager.GetString("PLRenewalThresholdIdentityNickname", resourceCulture);
            }
        }
        
        internal static string PLReportsSigninDisplayText {
            get {
                return ResourceManager.GetString("PLReportsSigninDisplayText", resourceCulture);
            }
        }
        
        internal static string PLReportsSigninHelpText {
            get {
                return ResourceManager.GetString("PLReportsSigninHelpText", resourceCulture);
            }
        }
        
        internal static string PLReportsSigninNickname {
            get {
                return ResourceManager.GetString("PLReportsSigninNickname", resourceCulture);
            }
        }
        
        internal static string PLRestrictColorAccessDisplayText {
            get {
                return ResourceManager.GetString("PLRestrictColorAccessDisplayText", resourceCulture);
            }
        }
    }
}

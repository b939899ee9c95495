namespace LocksmithBusinessLogic.Localization {
    internal partial class PolicyStrings {
        
        /// <summary>
        ///   PLEmailSigningNickname
        /// </summary>
        internal static string PLEmailSigningNickname {
            get {
                return ResourceManager.GetString("PLEmailSigningNickname", resourceCulture);
            }
        }

        /// <summary>
        ///   PLEmailSigninHelpText
        /// </summary>
        internal static string PLEmailSigninHelpText {
            get {
                return ResourceManager.GetString("PLEmailSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEmailSigninNickname
        /// </summary>
        internal static string PLEmailSigninNickname {
            get {
                return ResourceManager.GetString("PLEmailSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEnableWinsPortDisplayText
        /// </summary>
        internal static string PLEnableWinsPortDisplayText {
            get {
                return ResourceManager.GetString("PLEnableWinsPortDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEnableWinsPortHelpText
        /// </summary>
        internal static string PLEnableWinsPortHelpText {
            get {
                return ResourceManager.GetString("PLEnableWinsPortHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEnableWinsPortNickname
        /// </summary>
        internal static string PLEnableWinsPortNickname {
            get {
                return ResourceManager.GetString("PLEnableWinsPortNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEraseDataDisplayText
        /// </summary>
        internal static string PLEraseDataDisplayText {
            get {
                return ResourceManager.GetString("PLEraseDataDisplayText", resourceCulture);
            }
        }

        /// <summary>
        ///   PLEraseDataHelpText
        /// </summary>
        internal static string PLEraseDataHelpText {
            get {
                return ResourceManager.GetString("PLEraseDataHelpText", resourceCulture);
            }
        }

        /// <summary>
        ///   PLEraseDataNickname
        /// </summary>
        internal static string PLEraseDataNickname {
            get {
                return ResourceManager.GetString("PLEraseDataNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsCopyPrintSigninDisplayText
        /// </summary>
        internal static string PLEwsCopyPrintSigninDisplayText {
            get {
                return ResourceManager.GetString("PLEwsCopyPrintSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsCopyPrintSigninHelpText
        /// </summary>
        internal static string PLEwsCopyPrintSigninHelpText {
            get {
                return ResourceManager.GetString("PLEwsCopyPrintSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsCopyPrintSigninNickname
        /// </summary>
        internal static string PLEwsCopyPrintSigninNickname {
            get {
                return ResourceManager.GetString("PLEwsCopyPrintSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsDefaultSigninDisplayText
        /// </summary>
        internal static string PLEwsDefaultSigninDisplayText {
            get {
                return ResourceManager.GetString("PLEwsDefaultSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsDefaultSigninHelpText
        /// </summary>
        internal static string PLEwsDefaultSigninHelpText {
            get {
                return ResourceManager.GetString("PLEwsDefaultSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsDefaultSigninNickname
        /// </summary>
        internal static string PLEwsDefaultSigninNickname {
            get {
                return ResourceManager.GetString("PLEwsDefaultSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsDisplayText
        /// </summary>
        internal static string PLEwsDisplayText {
            get {
                return ResourceManager.GetString("PLEwsDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsEncryptionStrengthDisplayText
        /// </summary>
        internal static string PLEwsEncryptionStrengthDisplayText {
            get {
                return ResourceManager.GetString("PLEwsEncryptionStrengthDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsEncryptionStrengthHelpText
        /// </summary>
        internal static string PLEwsEncryptionStrengthHelpText {
            get {
                return ResourceManager.GetString("PLEwsEncryptionStrengthHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsEncryptionStrengthNickname
        /// </summary>
        internal static string PLEwsEncryptionStrengthNickname {
            get {
                return ResourceManager.GetString("PLEwsEncryptionStrengthNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsFaxSigninDisplayText
        /// </summary>
        internal static string PLEwsFaxSigninDisplayText {
            get {
                return ResourceManager.GetString("PLEwsFaxSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsFaxSigninHelpText
        /// </summary>
        internal static string PLEwsFaxSigninHelpText {
            get {
                return ResourceManager.GetString("PLEwsFaxSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsFaxSigninNickname
        /// </summary>
        internal static string PLEwsFaxSigninNickname {
            get {
                return ResourceManager.GetString("PLEwsFaxSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsFileSystemAccessDisplayText
        /// </summary>
        internal static string PLEwsFileSystemAccessDisplayText {
            get {
                return ResourceManager.GetString("PLEwsFileSystemAccessDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsGeneralSigninDisplayText
        /// </summary>
        internal static string PLEwsGeneralSigninDisplayText {
            get {
                return ResourceManager.GetString("PLEwsGeneralSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsGeneralSigninHelpText
        /// </summary>
        internal static string PLEwsGeneralSigninHelpText {
            get {
                return ResourceManager.GetString("PLEwsGeneralSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsGeneralSigninNickname
        /// </summary>
        internal static string PLEwsGeneralSigninNickname {
            get {
                return ResourceManager.GetString("PLEwsGeneralSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsHelpText
        /// </summary>
        internal static string PLEwsHelpText {
            get {
                return ResourceManager.GetString("PLEwsHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsHPWebServicesSigninDisplayText
        /// </summary>
        internal static string PLEwsHPWebServicesSigninDisplayText {
            get {
                return ResourceManager.GetString("PLEwsHPWebServicesSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsHPWebServicesSigninHelpText
        /// </summary>
        internal static string PLEwsHPWebServicesSigninHelpText {
            get {
                return ResourceManager.GetString("PLEwsHPWebServicesSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsHPWebServicesSigninNickname
        /// </summary>
        internal static string PLEwsHPWebServicesSigninNickname {
            get {
                return ResourceManager.GetString("PLEwsHPWebServicesSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsNetworkingSigninDisplayText
        /// </summary>
        internal static string PLEwsNetworkingSigninDisplayText {
            get {
                return ResourceManager.GetString("PLEwsNetworkingSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsNetworkingSigninHelpText
        /// </summary>
        internal static string PLEwsNetworkingSigninHelpText {
            get {
                return ResourceManager.GetString("PLEwsNetworkingSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsNetworkingSigninNickname
        /// </summary>
        internal static string PLEwsNetworkingSigninNickname {
            get {
                return ResourceManager.GetString("PLEwsNetworkingSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsNickname
        /// </summary>
        internal static string PLEwsNickname {
            get {
                return ResourceManager.GetString("PLEwsNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsScanDigitalSendSigninDisplayText
        /// </summary>
        internal static string PLEwsScanDigitalSendSigninDisplayText {
            get {
                return ResourceManager.GetString("PLEwsScanDigitalSendSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsScanDigitalSendSigninHelpText
        /// </summary>
        internal static string PLEwsScanDigitalSendSigninHelpText {
            get {
                return ResourceManager.GetString("PLEwsScanDigitalSendSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsScanDigitalSendSigninNickname
        /// </summary>
        internal static string PLEwsScanDigitalSendSigninNickname {
            get {
                return ResourceManager.GetString("PLEwsScanDigitalSendSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsSecuritySigninDisplayText
        /// </summary>
        internal static string PLEwsSecuritySigninDisplayText {
            get {
                return ResourceManager.GetString("PLEwsSecuritySigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsSecuritySigninHelpText
        /// </summary>
        internal static string PLEwsSecuritySigninHelpText {
            get {
                return ResourceManager.GetString("PLEwsSecuritySigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsSecuritySigninNickname
        /// </summary>
        internal static string PLEwsSecuritySigninNickname {
            get {
                return ResourceManager.GetString("PLEwsSecuritySigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsSsl30DisplayText
        /// </summary>
        internal static string PLEwsSsl30DisplayText {
            get {
                return ResourceManager.GetString("PLEwsSsl30DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsSsl30HelpText
        /// </summary>
        internal static string PLEwsSsl30HelpText {
            get {
                return ResourceManager.GetString("PLEwsSsl30HelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsSsl30Nickname
        /// </summary>
        internal static string PLEwsSsl30Nickname {
            get {
                return ResourceManager.GetString("PLEwsSsl30Nickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTls10DisplayText
        /// </summary>
        internal static string PLEwsTls10DisplayText {
            get {
                return ResourceManager.GetString("PLEwsTls10DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTls10HelpText
        /// </summary>
        internal static string PLEwsTls10HelpText {
            get {
                return ResourceManager.GetString("PLEwsTls10HelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTls10Nickname
        /// </summary>
        internal static string PLEwsTls10Nickname {
            get {
                return ResourceManager.GetString("PLEwsTls10Nickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTls11DisplayText
        /// </summary>
        internal static string PLEwsTls11DisplayText {
            get {
                return ResourceManager.GetString("PLEwsTls11DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTls11HelpText
        /// </summary>
        internal static string PLEwsTls11HelpText {
            get {
                return ResourceManager.GetString("PLEwsTls11HelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTls11Nickname
        /// </summary>
        internal static string PLEwsTls11Nickname {
            get {
                return ResourceManager.GetString("PLEwsTls11Nickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTls12DisplayText
        /// </summary>
        internal static string PLEwsTls12DisplayText {
            get {
                return ResourceManager.GetString("PLEwsTls12DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTls12HelpText
        /// </summary>
        internal static string PLEwsTls12HelpText {
            get {
                return ResourceManager.GetString("PLEwsTls12HelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTls12Nickname
        /// </summary>
        internal static string PLEwsTls12Nickname {
            get {
                return ResourceManager.GetString("PLEwsTls12Nickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTroubleShootingSigninDisplayText
        /// </summary>
        internal static string PLEwsTroubleShootingSigninDisplayText {
            get {
                return ResourceManager.GetString("PLEwsTroubleShootingSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTroubleShootingSigninHelpText
        /// </summary>
        internal static string PLEwsTroubleShootingSigninHelpText {
            get {
                return ResourceManager.GetString("PLEwsTroubleShootingSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLEwsTroubleShootingSigninNickname
        /// </summary>
        internal static string PLEwsTroubleShootingSigninNickname {
            get {
                return ResourceManager.GetString("PLEwsTroubleShootingSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLExtendedSignatureVerificationDisplayText
        /// </summary>
        internal static string PLExtendedSignatureVerificationDisplayText {
            get {
                return ResourceManager.GetString("PLExtendedSignatureVerificationDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLExtendedSignatureVerificationHelpText
        /// </summary>
        internal static string PLExtendedSignatureVerificationHelpText {
            get {
                return ResourceManager.GetString("PLExtendedSignatureVerificationHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFaxPinPresenceDisplayText
        /// </summary>
        internal static string PLFaxPinPresenceDisplayText {
            get {
                return ResourceManager.GetString("PLFaxPinPresenceDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFaxPinPresenceHelpText
        /// </summary>
        internal static string PLFaxPinPresenceHelpText {
            get {
                return ResourceManager.GetString("PLFaxPinPresenceHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFaxPinPresenceNickname
        /// </summary>
        internal static string PLFaxPinPresenceNickname {
            get {
                return ResourceManager.GetString("PLFaxPinPresenceNickname", resourceCulture);
            }
        }

        /// <summary>
        ///   PLFaxReceiveDisplayText
        /// </summary>
        internal static string PLFaxReceiveDisplayText {
            get {
                return ResourceManager.GetString("PLFaxReceiveDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFaxReceiveHelpText
        /// </summary>
        internal static string PLFaxReceiveHelpText {
            get {
                return ResourceManager.GetString("PLFaxReceiveHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFaxReceiveNickname
        /// </summary>
        internal static string PLFaxReceiveNickname {
            get {
                return ResourceManager.GetString("PLFaxReceiveNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFaxSigninDisplayText
        /// </summary>
        internal static string PLFaxSigninDisplayText {
            get {
                return ResourceManager.GetString("PLFaxSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFaxSigninHelpText
        /// </summary>
        internal static string PLFaxSigninHelpText {
            get {
                return ResourceManager.GetString("PLFaxSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFaxSigninNickname
        /// </summary>
        internal static string PLFaxSigninNickname {
            get {
                return ResourceManager.GetString("PLFaxSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFileSystemPasswordDisplayText
        /// </summary>
        internal static string PLFileSystemPasswordDisplayText {
            get {
                return ResourceManager.GetString("PLFileSystemPasswordDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFileSystemPasswordHelpText
        /// </summary>
        internal static string PLFileSystemPasswordHelpText {
            get {
                return ResourceManager.GetString("PLFileSystemPasswordHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFileSystemPasswordNickname
        /// </summary>
        internal static string PLFileSystemPasswordNickname {
            get {
                return ResourceManager.GetString("PLFileSystemPasswordNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFips140DisplayText
        /// </summary>
        internal static string PLFips140DisplayText {
            get {
                return ResourceManager.GetString("PLFips140DisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFips140HelpText
        /// </summary>
        internal static string PLFips140HelpText {
            get {
                return ResourceManager.GetString("PLFips140HelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFips140Nickname
        /// </summary>
        internal static string PLFips140Nickname {
            get {
                return ResourceManager.GetString("PLFips140Nickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFirewallDisplayText
        /// </summary>
        internal static string PLFirewallDisplayText {
            get {
                return ResourceManager.GetString("PLFirewallDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFirewallHelpText
        /// </summary>
        internal static string PLFirewallHelpText {
            get {
                return ResourceManager.GetString("PLFirewallHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFirewallNickname
        /// </summary>
        internal static string PLFirewallNickname {
            get {
                return ResourceManager.GetString("PLFirewallNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFirmwareDowngradeDisplayText
        /// </summary>
        internal static string PLFirmwareDowngradeDisplayText {
            get {
                return ResourceManager.GetString("PLFirmwareDowngradeDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFirmwareDowngradeHelpText
        /// </summary>
        internal static string PLFirmwareDowngradeHelpText {
            get {
                return ResourceManager.GetString("PLFirmwareDowngradeHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFirmwareDowngradeNickname
        /// </summary>
        internal static string PLFirmwareDowngradeNickname {
            get {
                return ResourceManager.GetString("PLFirmwareDowngradeNickname", resourceCulture);
            }
        }

        /// <summary>
        ///   PLFirmwareIndexPathDisplayText
        /// </summary>
        internal static string PLFirmwareIndexPathDisplayText {
            get {
                return ResourceManager.GetString("PLFirmwareIndexPathDisplayText", resourceCulture);
            }
        }

        /// <summary>
        ///   PLFirmwareIndexPathHelpText
        /// </summary>
        internal static string PLFirmwareIndexPathHelpText {
            get {
                return ResourceManager.GetString("PLFirmwareIndexPathHelpText", resourceCulture);
            }
        }

        /// <summary>
        ///   PLFirmwareIndexPathNickname
        /// </summary>
        internal static string PLFirmwareIndexPathNickname {
            get {
                return ResourceManager.GetString("PLFirmwareIndexPathNickname", resourceCulture);
            }
        }

        /// <summary>
        ///   PLFolderSigninDisplayText
        /// </summary>
        internal static string PLFolderSigninDisplayText {
            get {
                return ResourceManager.GetString("PLFolderSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFolderSigninHelpText
        /// </summary>
        internal static string PLFolderSigninHelpText {
            get {
                return ResourceManager.GetString("PLFolderSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFolderSigninNickname
        /// </summary>
        internal static string PLFolderSigninNickname {
            get {
                return ResourceManager.GetString("PLFolderSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFtpDisplayText
        /// </summary>
        internal static string PLFtpDisplayText {
            get {
                return ResourceManager.GetString("PLFtpDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFtpFirmwareUpdateDisplayText
        /// </summary>
        internal static string PLFtpFirmwareUpdateDisplayText {
            get {
                return ResourceManager.GetString("PLFtpFirmwareUpdateDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFtpFirmwareUpdateHelpText
        /// </summary>
        internal static string PLFtpFirmwareUpdateHelpText {
            get {
                return ResourceManager.GetString("PLFtpFirmwareUpdateHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFtpFirmwareUpdateNickname
        /// </summary>
        internal static string PLFtpFirmwareUpdateNickname {
            get {
                return ResourceManager.GetString("PLFtpFirmwareUpdateNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFtpHelpText
        /// </summary>
        internal static string PLFtpHelpText {
            get {
                return ResourceManager.GetString("PLFtpHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLFtpNickname
        /// </summary>
        internal static string PLFtpNickname {
            get {
                return ResourceManager.GetString("PLFtpNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGetCommunityNameDisplayText
        /// </summary>
        internal static string PLGetCommunityNameDisplayText {
            get {
                return ResourceManager.GetString("PLGetCommunityNameDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGetCommunityNameHelpText
        /// </summary>
        internal static string PLGetCommunityNameHelpText {
            get {
                return ResourceManager.GetString("PLGetCommunityNameHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGetCommunityNameNickname
        /// </summary>
        internal static string PLGetCommunityNameNickname {
            get {
                return ResourceManager.GetString("PLGetCommunityNameNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGoButtonDisplayText
        /// </summary>
        internal static string PLGoButtonDisplayText {
            get {
                return ResourceManager.GetString("PLGoButtonDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGoButtonHelpText
        /// </summary>
        internal static string PLGoButtonHelpText {
            get {
                return ResourceManager.GetString("PLGoButtonHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGoButtonNickname
        /// </summary>
        internal static string PLGoButtonNickname {
            get {
                return ResourceManager.GetString("PLGoButtonNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup1PinDisplayText
        /// </summary>
        internal static string PLGroup1PinDisplayText {
            get {
                return ResourceManager.GetString("PLGroup1PinDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup1PinHelpText
        /// </summary>
        internal static string PLGroup1PinHelpText {
            get {
                return ResourceManager.GetString("PLGroup1PinHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup1PinNickname
        /// </summary>
        internal static string PLGroup1PinNickname {
            get {
                return ResourceManager.GetString("PLGroup1PinNickname", resourceCulture);
            }
        }

        /// <summary>
        ///   PLGroup1PinPresenceDisplayText
        /// </summary>
        internal static string PLGroup1PinPresenceDisplayText {
            get {
                return ResourceManager.GetString("PLGroup1PinPresenceDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup1PinPresenceHelpText
        /// </summary>
        internal static string PLGroup1PinPresenceHelpText {
            get {
                return ResourceManager.GetString("PLGroup1PinPresenceHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup1PinPresenceNickname
        /// </summary>
        internal static string PLGroup1PinPresenceNickname {
            get {
                return ResourceManager.GetString("PLGroup1PinPresenceNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup2PinDisplayText
        /// </summary>
        internal static string PLGroup2PinDisplayText {
            get {
                return ResourceManager.GetString("PLGroup2PinDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup2PinHelpText
        /// </summary>
        internal static string PLGroup2PinHelpText {
            get {
                return ResourceManager.GetString("PLGroup2PinHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup2PinNickname
        /// </summary>
        internal static string PLGroup2PinNickname {
            get {
                return ResourceManager.GetString("PLGroup2PinNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup2PinPresenceDisplayText
        /// </summary>
        internal static string PLGroup2PinPresenceDisplayText {
            get {
                return ResourceManager.GetString("PLGroup2PinPresenceDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup2PinPresenceHelpText
        /// </summary>
        internal static string PLGroup2PinPresenceHelpText {
            get {
                return ResourceManager.GetString("PLGroup2PinPresenceHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGroup2PinPresenceNickname
        /// </summary>
        internal static string PLGroup2PinPresenceNickname {
            get {
                return ResourceManager.GetString("PLGroup2PinPresenceNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGuestPermissionsEnabledDisplayText
        /// </summary>
        internal static string PLGuestPermissionsEnabledDisplayText {
            get {
                return ResourceManager.GetString("PLGuestPermissionsEnabledDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGuestPermissionsEnabledHelpText
        /// </summary>
        internal static string PLGuestPermissionsEnabledHelpText {
            get {
                return ResourceManager.GetString("PLGuestPermissionsEnabledHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLGuestPermissionsEnabledNickname
        /// </summary>
        internal static string PLGuestPermissionsEnabledNickname {
            get {
                return ResourceManager.GetString("PLGuestPermissionsEnabledNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLHostUsbEnabledDisplayText
        /// </summary>
        internal static string PLHostUsbEnabledDisplayText {
            get {
                return ResourceManager.GetString("PLHostUsbEnabledDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLHostUsbEnabledHelpText
        /// </summary>
        internal static string PLHostUsbEnabledHelpText {
            get {
                return ResourceManager.GetString("PLHostUsbEnabledHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLHostUsbEnabledNickname
        /// </summary>
        internal static string PLHostUsbEnabledNickname {
            get {
                return ResourceManager.GetString("PLHostUsbEnabledNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLHpipscCertificateDisplayText
        /// </summary>
        internal static string PLHpipscCertificateDisplayText {
            get {
                return ResourceManager.GetString("PLHpipscCertificateDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLHpipscCertificateHelpText
        /// </summary>
        internal static string PLHpipscCertificateHelpText {
            get {
                return ResourceManager.GetString("PLHpipscCertificateHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLHpipscCertificateNickname
        /// </summary>
        internal static string PLHpipscCertificateNickname {
            get {
                return ResourceManager.GetString("PLHpipscCertificateNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLHttpsRedirectDisplayText
        /// </summary>
        internal static string PLHttpsRedirectDisplayText {
            get {
                return ResourceManager.GetString("PLHttpsRedirectDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLHttpsRedirectHelpText
        /// </summary>
        internal static string PLHttpsRedirectHelpText {
            get {
                return ResourceManager.GetString("PLHttpsRedirectHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLHttpsRedirectNickname
        /// </summary>
        internal static string PLHttpsRedirectNickname {
            get {
                return ResourceManager.GetString("PLHttpsRedirectNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIdentityCertificateValidDisplayText
        /// </summary>
        internal static string PLIdentityCertificateValidDisplayText {
            get {
                return ResourceManager.GetString("PLIdentityCertificateValidDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLInfoTabJobLogDisplayText
        /// </summary>
        internal static string PLInfoTabJobLogDisplayText {
            get {
                return ResourceManager.GetString("PLInfoTabJobLogDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLInfoTabJobLogHelpText
        /// </summary>
        internal static string PLInfoTabJobLogHelpText {
            get {
                return ResourceManager.GetString("PLInfoTabJobLogHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLInfoTabJobLogNickname
        /// </summary>
        internal static string PLInfoTabJobLogNickname {
            get {
                return ResourceManager.GetString("PLInfoTabJobLogNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLInfoTabPrintPageDisplayText
        /// </summary>
        internal static string PLInfoTabPrintPageDisplayText {
            get {
                return ResourceManager.GetString("PLInfoTabPrintPageDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLInfoTabPrintPageHelpText
        /// </summary>
        internal static string PLInfoTabPrintPageHelpText {
            get {
                return ResourceManager.GetString("PLInfoTabPrintPageHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLInfoTabPrintPageNickname
        /// </summary>
        internal static string PLInfoTabPrintPageNickname {
            get {
                return ResourceManager.GetString("PLInfoTabPrintPageNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLInfoTabProtectionDisplayText
        /// </summary>
        internal static string PLInfoTabProtectionDisplayText {
            get {
                return ResourceManager.GetString("PLInfoTabProtectionDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLInfoTabProtectionHelpText
        /// </summary>
        internal static string PLInfoTabProtectionHelpText {
            get {
                return ResourceManager.GetString("PLInfoTabProtectionHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLInfoTabProtectionNickname
        /// </summary>
        internal static string PLInfoTabProtectionNickname {
            get {
                return ResourceManager.GetString("PLInfoTabProtectionNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIntrusionDetectionPresenceDisplayText
        /// </summary>
        internal static string PLIntrusionDetectionPresenceDisplayText {
            get {
                return ResourceManager.GetString("PLIntrusionDetectionPresenceDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIntrusionDetectionPresenceHelpText
        /// </summary>
        internal static string PLIntrusionDetectionPresenceHelpText {
            get {
                return ResourceManager.GetString("PLIntrusionDetectionPresenceHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIntrusionDetectionPresenceNickname
        /// </summary>
        internal static string PLIntrusionDetectionPresenceNickname {
            get {
                return ResourceManager.GetString("PLIntrusionDetectionPresenceNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIOTimeoutDisplayText
        /// </summary>
        internal static string PLIOTimeoutDisplayText {
            get {
                return ResourceManager.GetString("PLIOTimeoutDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIOTimeoutHelpText
        /// </summary>
        internal static string PLIOTimeoutHelpText {
            get {
                return ResourceManager.GetString("PLIOTimeoutHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIOTimeoutNickname
        /// </summary>
        internal static string PLIOTimeoutNickname {
            get {
                return ResourceManager.GetString("PLIOTimeoutNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIppDisplayText
        /// </summary>
        internal static string PLIppDisplayText {
            get {
                return ResourceManager.GetString("PLIppDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIppHelpText
        /// </summary>
        internal static string PLIppHelpText {
            get {
                return ResourceManager.GetString("PLIppHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIppNickname
        /// </summary>
        internal static string PLIppNickname {
            get {
                return ResourceManager.GetString("PLIppNickname", resourceCulture);
            }
        }

        /// <summary>
        ///   PLIppsDisplayText
        /// </summary>
        internal static string PLIppsDisplayText {
            get {
                return ResourceManager.GetString("PLIppsDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIppsHelpText
        /// </summary>
        internal static string PLIppsHelpText {
            get {
                return ResourceManager.GetString("PLIppsHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIppsNickname
        /// </summary>
        internal static string PLIppsNickname {
            get {
                return ResourceManager.GetString("PLIppsNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIPSecDisplayText
        /// </summary>
        internal static string PLIPSecDisplayText {
            get {
                return ResourceManager.GetString("PLIPSecDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIPSecHelpText
        /// </summary>
        internal static string PLIPSecHelpText {
            get {
                return ResourceManager.GetString("PLIPSecHelpText", resourceCulture);
            }
        }

        /// <summary>
        ///   PLIpxDisplayText
        /// </summary>
        internal static string PLIpxDisplayText {
            get {
                return ResourceManager.GetString("PLIpxDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIpxHelpText
        /// </summary>
        internal static string PLIpxHelpText {
            get {
                return ResourceManager.GetString("PLIpxHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIpxNickname
        /// </summary>
        internal static string PLIpxNickname {
            get {
                return ResourceManager.GetString("PLIpxNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIxaDisplayText
        /// </summary>
        internal static string PLIxaDisplayText {
            get {
                return ResourceManager.GetString("PLIxaDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIxaHelpText
        /// </summary>
        internal static string PLIxaHelpText {
            get {
                return ResourceManager.GetString("PLIxaHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLIxaNickname
        /// </summary>
        internal static string PLIxaNickname {
            get {
                return ResourceManager.GetString("PLIxaNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobCreateSigninDisplayText
        /// </summary>
        internal static string PLJobCreateSigninDisplayText {
            get {
                return ResourceManager.GetString("PLJobCreateSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobCreateSigninHelpText
        /// </summary>
        internal static string PLJobCreateSigninHelpText {
            get {
                return ResourceManager.GetString("PLJobCreateSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobCreateSigninNickname
        /// </summary>
        internal static string PLJobCreateSigninNickname {
            get {
                return ResourceManager.GetString("PLJobCreateSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionDisplayText
        /// </summary>
        internal static string PLJobRetentionDisplayText {
            get {
                return ResourceManager.GetString("PLJobRetentionDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionHelpText
        /// </summary>
        internal static string PLJobRetentionHelpText {
            get {
                return ResourceManager.GetString("PLJobRetentionHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionLimitDisplayText
        /// </summary>
        internal static string PLJobRetentionLimitDisplayText {
            get {
                return ResourceManager.GetString("PLJobRetentionLimitDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionLimitHelpText
        /// </summary>
        internal static string PLJobRetentionLimitHelpText {
            get {
                return ResourceManager.GetString("PLJobRetentionLimitHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionLimitNickname
        /// </summary>
        internal static string PLJobRetentionLimitNickname {
            get {
                return ResourceManager.GetString("PLJobRetentionLimitNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionNickname
        /// </summary>
        internal static string PLJobRetentionNickname {
            get {
                return ResourceManager.GetString("PLJobRetentionNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionRebootDisplayText
        /// </summary>
        internal static string PLJobRetentionRebootDisplayText {
            get {
                return ResourceManager.GetString("PLJobRetentionRebootDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionRebootHelpText
        /// </summary>
        internal static string PLJobRetentionRebootHelpText {
            get {
                return ResourceManager.GetString("PLJobRetentionRebootHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionRebootNickname
        /// </summary>
        internal static string PLJobRetentionRebootNickname {
            get {
                return ResourceManager.GetString("PLJobRetentionRebootNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionTimeoutDisplayText
        /// </summary>
        internal static string PLJobRetentionTimeoutDisplayText {
            get {
                return ResourceManager.GetString("PLJobRetentionTimeoutDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionTimeoutHelpText
        /// </summary>
        internal static string PLJobRetentionTimeoutHelpText {
            get {
                return ResourceManager.GetString("PLJobRetentionTimeoutHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionTimeoutNickname
        /// </summary>
        internal static string PLJobRetentionTimeoutNickname {
            get {
                return ResourceManager.GetString("PLJobRetentionTimeoutNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionTimeoutStandardDisplayText
        /// </summary>
        internal static string PLJobRetentionTimeoutStandardDisplayText {
            get {
                return ResourceManager.GetString("PLJobRetentionTimeoutStandardDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionTimeoutStandardHelpText
        /// </summary>
        internal static string PLJobRetentionTimeoutStandardHelpText {
            get {
                return ResourceManager.GetString("PLJobRetentionTimeoutStandardHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobRetentionTimeoutStandardNickname
        /// </summary>
        internal static string PLJobRetentionTimeoutStandardNickname {
            get {
                return ResourceManager.GetString("PLJobRetentionTimeoutStandardNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobStatusSigninDisplayText
        /// </summary>
        internal static string PLJobStatusSigninDisplayText {
            get {
                return ResourceManager.GetString("PLJobStatusSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobStatusSigninHelpText
        /// </summary>
        internal static string PLJobStatusSigninHelpText {
            get {
                return ResourceManager.GetString("PLJobStatusSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobStorageSigninDisplayText
        /// </summary>
        internal static string PLJobStorageSigninDisplayText {
            get {
                return ResourceManager.GetString("PLJobStorageSigninDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobStorageSigninHelpText
        /// </summary>
        internal static string PLJobStorageSigninHelpText {
            get {
                return ResourceManager.GetString("PLJobStorageSigninHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLJobStorageSigninNickname
        /// </summary>
        internal static string PLJobStorageSigninNickname {
            get {
                return ResourceManager.GetString("PLJobStorageSigninNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosDomainDisplayText
        /// </summary>
        internal static string PLKerberosDomainDisplayText {
            get {
                return ResourceManager.GetString("PLKerberosDomainDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosDomainHelpText
        /// </summary>
        internal static string PLKerberosDomainHelpText {
            get {
                return ResourceManager.GetString("PLKerberosDomainHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosDomainNickname
        /// </summary>
        internal static string PLKerberosDomainNickname {
            get {
                return ResourceManager.GetString("PLKerberosDomainNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosHelpText
        /// </summary>
        internal static string PLKerberosHelpText {
            get {
                return ResourceManager.GetString("PLKerberosHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosPortDisplayText
        /// </summary>
        internal static string PLKerberosPortDisplayText {
            get {
                return ResourceManager.GetString("PLKerberosPortDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosPortHelpText
        /// </summary>
        internal static string PLKerberosPortHelpText {
            get {
                return ResourceManager.GetString("PLKerberosPortHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosPortNickname
        /// </summary>
        internal static string PLKerberosPortNickname {
            get {
                return ResourceManager.GetString("PLKerberosPortNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosReverseDnsEnabledDisplayText
        /// </summary>
        internal static string PLKerberosReverseDnsEnabledDisplayText {
            get {
                return ResourceManager.GetString("PLKerberosReverseDnsEnabledDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosReverseDnsEnabledHelpText
        /// </summary>
        internal static string PLKerberosReverseDnsEnabledHelpText {
            get {
                return ResourceManager.GetString("PLKerberosReverseDnsEnabledHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosReverseDnsEnabledNickname
        /// </summary>
        internal static string PLKerberosReverseDnsEnabledNickname {
            get {
                return ResourceManager.GetString("PLKerberosReverseDnsEnabledNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosServerDisplayText
        /// </summary>
        internal static string PLKerberosServerDisplayText {
            get {
                return ResourceManager.GetString("PLKerberosServerDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosServerHelpText
        /// </summary>
        internal static string PLKerberosServerHelpText {
            get {
                return ResourceManager.GetString("PLKerberosServerHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKerberosServerNickname
        /// </summary>
        internal static string PLKerberosServerNickname {
            get {
                return ResourceManager.GetString("PLKerberosServerNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKeyLengthDisplayText
        /// </summary>
        internal static string PLKeyLengthDisplayText {
            get {
                return ResourceManager.GetString("PLKeyLengthDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKeyLengthHelpText
        /// </summary>
        internal static string PLKeyLengthHelpText {
            get {
                return ResourceManager.GetString("PLKeyLengthHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLKeyLengthNickname
        /// </summary>
        internal static string PLKeyLengthNickname {
            get {
                return ResourceManager.GetString("PLKeyLengthNickname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLLatestFirmwareSourceOptionDisplayText
        /// </summary>
        internal static string PLLatestFirmwareSourceOptionDisplayText {
            get {
                return ResourceManager.GetString("PLLatestFirmwareSourceOptionDisplayText", resourceCulture);
            }
        }

        /// <summary>
        ///   PLLatestFirmwareSourceOptionHelpText
        /// </summary>
        internal static string PLLatestFirmwareSourceOptionHelpText {
            get {
                return ResourceManager.GetString("PLLatestFirmwareSourceOptionHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PLLatestFirmwareSourceOptionNickname
        /// </summary>
        internal static string PLLatestFirmwareSourceOptionNickname {
            get {
                return ResourceManager.GetString("PLLatestFirmwareSourceOptionNickname", resourceCulture);
            }
        }

        /// <summary>
        ///   PLLatestNetworkFirmwareSourceOptionDisplayText
        /// </summary>
        internal static string PLLatestNetworkFirmwareSourceOptionDisplayText {
            get {
                return ResourceManager.GetString("PLLatestNetworkFirmwareSourceOptionDisplayText", resourceCulture);
            }
        }

        /// <summary>
        ///   PLLatestNetworkFirmwareSourceOptionHelpText
        /// </summary>
        internal static string PLLatestNetworkFirmwareSourceOptionHelpText {
            get {
                return ResourceManager.GetString("PLLatestNetworkFirmwareSourceOptionHelpText", resourceCulture);
            }
        }
    }
}

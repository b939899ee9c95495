namespace LocksmithBusinessLogic.Localization {
    internal partial class PolicyStrings {

        internal static string ChoiceEgDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEgDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceEhDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEhDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceEightDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEightDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceEightMBDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEightMBDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceEightyMBDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEightyMBDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceElevenDisplayText {
            get {
                return ResourceManager.GetString("ChoiceElevenDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceEnableDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEnableDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceEnterpriseDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEnterpriseDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceEquitracAuthAgentDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEquitracAuthAgentDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceErDisplayText {
            get {
                return ResourceManager.GetString("ChoiceErDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceEsDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceEtDisplayText {
            get {
                return ResourceManager.GetString("ChoiceEtDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFailDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFailDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFalseDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFalseDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFiDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFiDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFileDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFileDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFiveDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFiveDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFjDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFjDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFkDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFkDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFoDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFoDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFourDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFourDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFourHoursDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFourHoursDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFourMBDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFourMBDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFqDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFqDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceFxDisplayText {
            get {
                return ResourceManager.GetString("ChoiceFxDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGaDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGaDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGbDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGbDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGdDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGdDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGenerateRandomPasswordDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGenerateRandomPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGfDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGfDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGgDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGgDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGhDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGhDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGiDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGiDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGlDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGlDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGnDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGnDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGpDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGpDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGqDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGqDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGroupOnePinDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGroupOnePinDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGroupTwoPinDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGroupTwoPinDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGsDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGtDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGtDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGuDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGuDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGwDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGwDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceGyDisplayText {
            get {
                return ResourceManager.GetString("ChoiceGyDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHighDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHighDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHkDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHkDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHnDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHnDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHostnameDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHostnameDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHourDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHourDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHPACDraServerDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHPACDraServerDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHPACIrmServerDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHPACIrmServerDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHPACLocalListDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHPACLocalListDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHPACPicServerDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHPACPicServerDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHpipscDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHpipscDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHtDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHtDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHuDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHuDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceHvDisplayText {
            get {
                return ResourceManager.GetString("ChoiceHvDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceIdDisplayText {
            get {
                return ResourceManager.GetString("ChoiceIdDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceIeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceIeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceIgnoreDisplayText {
            get {
                return ResourceManager.GetString("ChoiceIgnoreDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceIlDisplayText {
            get {
                return ResourceManager.GetString("ChoiceIlDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceImDisplayText {
            get {
                return ResourceManager.GetString("ChoiceImDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceImmediateDisplayText {
            get {
                return ResourceManager.GetString("ChoiceImmediateDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceInactiveDisplayText {
            get {
                return ResourceManager.GetString("ChoiceInactiveDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceInDisplayText {
            get {
                return ResourceManager.GetString("ChoiceInDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceIntermediateLockDisplayText {
            get {
                return ResourceManager.GetString("ChoiceIntermediateLockDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceIoDisplayText {
            get {
                return ResourceManager.GetString("ChoiceIoDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceIpAddressDisplayText {
            get {
                return ResourceManager.GetString("ChoiceIpAddressDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceIqDisplayText {
            get {
                return ResourceManager.GetString("ChoiceIqDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceIrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceIrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceIsDisplayText {
            get {
                return ResourceManager.GetString("ChoiceIsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceItDisplayText {
            get {
                return ResourceManager.GetString("ChoiceItDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceJeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceJeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceJmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceJmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceJoDisplayText {
            get {
                return ResourceManager.GetString("ChoiceJoDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceJpDisplayText {
            get {
                return ResourceManager.GetString("ChoiceJpDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceJtDisplayText {
            get {
                return ResourceManager.GetString("ChoiceJtDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKerberosDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKerberosDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKerberosSslDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKerberosSslDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKgDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKgDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKhDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKhDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKiDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKiDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKnDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKnDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKpDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKpDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKwDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKwDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKyDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKyDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceKzDisplayText {
            get {
                return ResourceManager.GetString("ChoiceKzDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLaDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLaDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLbDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLbDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLcDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLcDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLdapDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLdapDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLiDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLiDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLkDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLkDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLocal0DisplayText {
            get {
                return ResourceManager.GetString("ChoiceLocal0DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLocal1DisplayText {
            get {
                return ResourceManager.GetString("ChoiceLocal1DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLocal2DisplayText {
            get {
                return ResourceManager.GetString("ChoiceLocal2DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLocal3DisplayText {
            get {
                return ResourceManager.GetString("ChoiceLocal3DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLocal4DisplayText {
            get {
                return ResourceManager.GetString("ChoiceLocal4DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLocal5DisplayText {
            get {
                return ResourceManager.GetString("ChoiceLocal5DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLocal6DisplayText {
            get {
                return ResourceManager.GetString("ChoiceLocal6DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLocal7DisplayText {
            get {
                return ResourceManager.GetString("ChoiceLocal7DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLocalDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLocalDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLowDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLowDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLprDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLprDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLsDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLtDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLtDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLuDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLuDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLvDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLvDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceLyDisplayText {
            get {
                return ResourceManager.GetString("ChoiceLyDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMaDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMaDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceManualPasswordDisplayText {
            get {
                return ResourceManager.GetString("ChoiceManualPasswordDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMaximumDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMaximumDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMcDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMcDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMd5DesDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMd5DesDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMd5DisplayText {
            get {
                return ResourceManager.GetString("ChoiceMd5DisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMdDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMdDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMediumDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMediumDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMfDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMfDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMgDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMgDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMhDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMhDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMiDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMiDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMinimumLockDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMinimumLockDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMissingValueDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMissingValueDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMkDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMkDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMlDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMlDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMnDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMnDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceModerateLockDisplayText {
            get {
                return ResourceManager.GetString("ChoiceModerateLockDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMoDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMoDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMpDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMpDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMqDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMqDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMsDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMSEnterpriseDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMSEnterpriseDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMSStandaloneDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMSStandaloneDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMtDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMtDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMuDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMuDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMvDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMvDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMwDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMwDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMxDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMxDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMyDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMyDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceMzDisplayText {
            get {
                return ResourceManager.GetString("ChoiceMzDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNaDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNaDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNcDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNcDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNeDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNeverDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNeverDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNeverResetDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNeverResetDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNfDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNfDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNgDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNgDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNhDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNhDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNiDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNiDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNineDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNineDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNlDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNlDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNoDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNoDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNoLimitDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNoLimitDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNoneDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNoneDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNotSetDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNotSetDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNoValueDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNoValueDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNpDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNpDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNqDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNqDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNrDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNtDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNtDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNuDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNuDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceNzDisplayText {
            get {
                return ResourceManager.GetString("ChoiceNzDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceOmDisplayText {
            get {
                return ResourceManager.GetString("ChoiceOmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceOneDisplayText {
            get {
                return ResourceManager.GetString("ChoiceOneDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceOneHourDisplayText {
            get {
                return ResourceManager.GetString("ChoiceOneHourDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceOneHundredMBDisplayText {
            get {
                return ResourceManager.GetString("ChoiceOneHundredMBDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceOneMBDisplayText {
            get {
                return ResourceManager.GetString("ChoiceOneMBDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceOpenTrustDisplayText {
            get {
                return ResourceManager.GetString("ChoiceOpenTrustDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePaDisplayText {
            get {
                return ResourceManager.GetString("ChoicePaDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePcDisplayText {
            get {
                return ResourceManager.GetString("ChoicePcDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePeDisplayText {
            get {
                return ResourceManager.GetString("ChoicePeDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePersonalJobsOnlyDisplayText {
            get {
                return ResourceManager.GetString("ChoicePersonalJobsOnlyDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePfDisplayText {
            get {
                return ResourceManager.GetString("ChoicePfDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePgDisplayText {
            get {
                return ResourceManager.GetString("ChoicePgDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePharosAuthAgentDisplayText {
            get {
                return ResourceManager.GetString("ChoicePharosAuthAgentDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePhDisplayText {
            get {
                return ResourceManager.GetString("ChoicePhDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePkDisplayText {
            get {
                return ResourceManager.GetString("ChoicePkDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePlDisplayText {
            get {
                return ResourceManager.GetString("ChoicePlDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePmDisplayText {
            get {
                return ResourceManager.GetString("ChoicePmDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePnDisplayText {
            get {
                return ResourceManager.GetString("ChoicePnDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePrDisplayText {
            get {
                return ResourceManager.GetString("ChoicePrDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePsDisplayText {
            get {
                return ResourceManager.GetString("ChoicePsDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePtDisplayText {
            get {
                return ResourceManager.GetString("ChoicePtDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePublicDisplayText {
            get {
                return ResourceManager.GetString("ChoicePublicDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePuDisplayText {
            get {
                return ResourceManager.GetString("ChoicePuDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePwDisplayText {
            get {
                return ResourceManager.GetString("ChoicePwDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePyDisplayText {
            get {
                return ResourceManager.GetString("ChoicePyDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoicePzDisplayText {
            get {
                return ResourceManager.GetString("ChoicePzDisplayText", resourceCulture);
            }
        }
        
        internal static string ChoiceQaDisplayText {
            get {
                return ResourceManager.GetString("ChoiceQaDisplayText", resourceCulture);
            }
        }
    }
}

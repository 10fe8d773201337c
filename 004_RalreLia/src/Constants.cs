/*
 * Holds shared values in one static class: image and SVG file names, web addresses for terms and
 * help documents, layout numbers, colors and fixed message strings. Most colors are built with
 * Color.FromHex from ColorResources strings, and a few use literal hex codes. Every member is a
 * public static field, initialised when the class is first used, and none is marked readonly.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace RalreLia
{
    /// <summary>
    /// The fields are neither const nor readonly, so an assignment anywhere changes the value every
    /// later reader sees. Edit values here rather than reassigning them at run time.
    /// </summary>
    public static class Constants
    {
        //All Public Constants should be defined Here

        public static string LoginLogoFileName = "SytadorNationalBankLightColor_wTrees.png";
        /// <summary>
        /// These are login screen icons, and their file names carry a _white suffix, unlike the
        /// dark icons listed further down.
        /// </summary>
        public static string LoginLocateButtonImage = "location_white.png";
        public static string LoginCallButtonImage = "contact_white.png";
        public static string LoginUserName = "username_white.png";
        public static string LoginPassword = "password_white.png";
        /// <summary>
        /// This is the dark-colored logo, distinct from LoginLogoFileName, and it is the image
        /// AboutUsPage shows at the top.
        /// </summary>
        public static string LogoFileName = "SytadorNationalBankDarkColor_wTrees.png";
        public static string LocateButtonImage = "ic_locate_dark_24dp.png";
        public static string CallButtonImage = "ic_contact_dark_24dp.png";
        public static string LocationExpandImage = "ic_expand_24dp.png";
        public static string LocationUnExpandImage = "ic_unexpand.png";
        public static string GreenViewCheckImage = "ic_greenviewCheck_24dp.png";
        public static string RedViewCheckImage = "ic_redviewCheck_24dp.png";
        public static string BackToTopImage = "ic_backtotop_24dp.png";
        /// <summary>
        /// The WU-prefixed entries name receive-money and send-money images plus two images whose
        /// file names carry CMYK.
        /// </summary>
        public static string WUReceiveMoneyImage = "ic_receivemoney_24dp.png";
        public static string WUSendMoneyImage = "ic_sendmoney_24dp.png";
        public static string WUPrimaryImage = "WU_Prim_CMYK_24dp.png";
        public static string WUMyWUImage = "WU_Sec_CMYK_24dp.png";
        public static string MobileAdsFraudProtectionAd = "IDN5_MobileAppAd.jpg";
        public static string MobileAdsCreditScoreAd = "Credit_Score_Mobile_App.jpeg";
        /// <summary>
        /// Side-menu icons, one per menu entry.
        /// </summary>
        public static string MenuLocationsImage = "ic_menu_locate.png";
        public static string MenuWUImage = "ic_menu_wu.png";
        public static string MenuPreferencesImage = "ic_menu_preferences.png";
        public static string MenuFaqImage = "ic_menu_faq.png";
        public static string MenuAboutImage = "ic_menu_about.png";
        public static string MenuPrivacyPolicyImage = "ic_menu_privacypolicy.png";
        public static string MenuTermsAndConditionsImage = "ic_menu_termsandconditions.png";
        public static string ShareImage = "ic_share.png";
        public static string HomeImprovementImage = "ic_homeimprovement.png";
        public static string ReliImage = "ic_reli.png";
        public static string Android_Up_Button = "ic_up_button.png";
        public static string LoginBackgroundImage = "background7_2018loginBG_1242x2208.jpg";
        public static string EqualHousingGraphicImage = "EqualHousingGraphic.png";
        public static string TakePictureImage = "ic_takepicture_24dp.png";
        public static string CheckFrontImage = "img_checkfront_24dp.png";
        public static string CheckBackEndorseImage = "img_endorseback_24dp.png";
        public static string GradientTermsImage = "gradient_terms.png";
        public static string DisclosureIndicatorImage = "disclosure_indicator.png";
        public static string ChevronRightBlackImage = "ic_chevron_right_black_24dp.png";
        public static string HamburgerImage = "hamburgericon.png";
        public static string EmptyCheckBoxImage = "ic_checkbox_empty.png";
        public static string GreenCheckBoxImage = "ic_checkbox_green";
        public static string GreyCheckBoxImage = "ic_checkbox_grey";
        /// <summary>
        /// Biometric images come in three forms (fingerprint, face and generic) plus two account
        /// overview variants. GeneralBiometricsAccountOverviewImage points to a fingerprint file.
        /// </summary>
        public static string FingerprintImage = "Fingerprint.png";
        public static string FaceImage = "Face.png";
        public static string GeneralBiometricsImage = "GenericBiometrics.png";
        public static string FaceAccountOverviewImage = "Face_AccountOverview.png";
        public static string GeneralBiometricsAccountOverviewImage = "Fingerprint_AccountOverview.png";
        /// <summary>
        /// The gauge backgrounds that carry a state in their names come in pairs with an _es file
        /// of the same base name. Choosing between the two is left to the code that reads them.
        /// </summary>
        public static string ScoreGaugeBGImage = "ScoreGaugeBG.png";
        public static string ScoreGaugeBGErrorTapToRetryImage = "ScoreGaugeBGErrorTapToRetry.png";
        public static string ScoreGaugeBGErrorTapToRetry_esImage = "ScoreGaugeBGErrorTapToRetry_es.png";
        public static string ScoreGaugeBGTapToUpdateImage = "ScoreGaugeBGTapToUpdate.png";
        public static string ScoreGaugeBGTapToUpdate_esImage = "ScoreGaugeBGTapToUpdate_es.png";
        public static string ScoreHistoryBGImage = "ScoreHistoryBG.png";
        public static string ScoreHistoryBGPlusImage = "ScoreHistoryBGPlus.png";
        /// <summary>
        /// Three variants of one image differ only by the 25Percent and 50Percent suffixes.
        /// </summary>
        public static string IdNotifyExperianImage = "idnotify_experian.png";
        public static string IdNotifyExperian25PercentImage = "idnotify_experian_25Percent.png";
        public static string IdNotifyExperian50PercentImage = "idnotify_experian_50Percent.png";
        /// <summary>
        /// These are images for contact and security settings: add email, edit, the SMS
        /// authentication states, biometrics, security and key.
        /// </summary>
        public static string AddEmailImage = "ic_addemail.png";
        public static string EditPencilImage = "ic_editpencil.png";
        public static string SMSAuthenticationEnableImage = "ic_sms_authentication_enabled.png";
        public static string SMSAuthenticationLgImage = "ic_sms_authentication_lg.png";
        public static string BiometricsImage = "ic_biometrics.png";
        public static string SMSAuthenticationImage = "ic_sms_authentication.png";
        public static string GoSecurityImage = "ic_goSecurity.png";
        public static string KeyImage = "ic_key.png";

        public static int MinHeight = 50;

        /// <summary>
        /// Web addresses for terms, guides, a sample statement and help pages. EStatementsTerms
        /// holds the same address as OnlineBankingTerms.
        /// </summary>
        public static string PrivacyPolicy = "https://online.bank.example/doc/privacy";
        public static string OnlineBankingTerms = "https://online.bank.example/doc/terms/";
        public static string WesternUnionTerms = "https://online.bank.example/doc/terms/western_union";
        public static string MobileDepositTerms = "https://online.bank.example/doc/terms/remote_deposit";
        public static string BillPaymentTerms = "https://online.bank.example/doc/terms/billpay";
        public static string MobileDepositGuide = "https://www.bank.example/Personal/Services/Mobile_Banking/Mobile-Deposit/User-Guide";
        public static string EStatementsTerms = "https://online.bank.example/doc/terms/";
        public static string SampleStatement = "https://www.bank.example/uploadedFiles/ESTATEMENT-SAMPLE.pdf";
        public static string DigitalWalletsTerms = "https://online.bank.example/doc/terms/digital_wallet";
        /// <summary>
        /// This entry and LearnAboutCreditScoreURL point to outside sites rather than the bank
        /// domains used by the other entries.
        /// </summary>
        public static string MobileAdsFraudProtectionAdURL = "https://www.idnotify.com/partner";
        public static string CardManagementTerms = "https://online.bank.example/doc?uri=terms.umanage";
        public static string CreditScoreTerms = "https://online.bank.example/doc?uri=terms.creditscore";
        public static string LearnAboutCreditScoreURL = "https://your.vantagescore.com/interpret_scores";
        public static string ContactUs = "https://online.bank.example/doc/contact";
        public static string AboutUs = "https://online.bank.example/doc/about";
        public static string FAQ = "https://online.bank.example/doc/faq";

        public static double ToastDuration = 3.5; //default 2.5 too short
        public static double TabTopSpacing = 25;

        /// <summary>
        /// These colors are computed once, when the class is first touched, from hex strings in
        /// ColorResources. Changing a resource value changes every screen that reads these fields.
        /// </summary>
        public static Color VeryVeryLightGray = Color.FromHex(ColorResources.VeryVeryLightGray);
        public static Color ActionItems = Color.FromHex(ColorResources.ActionItems);
        public static Color RejectedRed = Color.FromHex(ColorResources.RejectedRed);
        public static Color DisabledRed = Color.FromHex(ColorResources.DisabledRed);
        public static Color ActionItemsOnDark72AE56 = Color.FromHex(ColorResources.ActionItemsOnDark72AE56);
        public static Color White = Color.FromHex(ColorResources.White);
        public static Color CardBorders = Color.FromHex(ColorResources.CardBorders);
        public static Color CardBordersLite = Color.FromHex(ColorResources.CardBordersLite);
        public static Color AccountSummaryText = Color.FromHex(ColorResources.AccountSummaryText);
        public static Color GreenOnDark = Color.FromHex(ColorResources.GreenOnDark);
        public static Color GreenOnDarkText = Color.FromHex(ColorResources.GreenOnDarkText);
        public static Color DarkGrayText = Color.FromHex(ColorResources.DarkGrayText);
        public static Color MenuBackgroundGray = Color.FromHex(ColorResources.MenuBackgroundGray);
        public static Color LightGrayText = Color.FromHex(ColorResources.LightGrayText);
        public static Color OnlineServicesAgreementLowerBackgroundGray = Color.FromHex(ColorResources.OnlineServicesAgreementLowerBackgroundGray);
        public static Color Black = Color.FromHex(ColorResources.Black);
        public static Color VeryLightGrayLine = Color.FromHex(ColorResources.VeryLightGrayLine);
        public static Color MenuDark = Color.FromHex(ColorResources.MenuDark);
        /// <summary>
        /// Full red, green and blue with alpha 0.3 give white at 30 percent opacity, so whatever
        /// lies behind shows through.
        /// </summary>
        public static Color White30Percent = Color.FromRgba(255, 255, 255, 0.3);
        public static Color TransferBackgroundColor = Color.FromHex(ColorResources.TranferBackgroundColor);
        public static Color UnknownDeviceBackgroundColor = Color.FromHex(ColorResources.UnknownDeviceBackgroundColor);
        public static Color VeryLightGray = Color.FromHex(ColorResources.VeryLightGray);
        /// <summary>
        /// The SYMEREX colors use literal hex codes instead of ColorResources, so resource edits do
        /// not affect them. The three blacks run from the darkest, 111111, to the lightest, 555555.
        /// </summary>
        public static Color SYMEREXBlack111111 = Color.FromHex("111111");
        public static Color SYMEREXBlack333333 = Color.FromHex("333333");
        public static Color SYMEREXBlack555555 = Color.FromHex("555555");
        public static Color SYMEREXAlertCaution = Color.FromHex("F3EA66");
        public static Color SYMEREXAlertSevere = Color.FromHex("A50D0D");


        //Navigation Layout SVG
        public static string SVGHome = "home-lg.svg";
        /// <summary>
        /// From SVGHome onward these are vector icons for navigation destinations, one per entry,
        /// ending with log out.
        /// </summary>
        public static string SVGDeposit = "camera-alt.svg";
        public static string SVGTransfers = "exchange-alt.svg";
        public static string SVGBillPay = "envelope-open-dollar.svg";
        public static string SVGP2P = "paper-plane.svg";
        public static string SVGDebitCard = "credit-card.svg";
        public static string SVGStatements = "envelope.svg";
        public static string SVGContactPreferences = "address-book.svg";
        public static string SVGSecurity = "lock-alt.svg";
        public static string SVGContactUs = "phone-alt.svg";
        public static string SVGLocations = "map-marked-alt.svg";
        public static string SVGLoanApplication = "pen-fancy.svg";
        public static string SVGLogOut = "ICN_Log-Out.svg";

        /// <summary>
        /// SVG icons for the username and password fields.
        /// </summary>
        public static string SVGUsername = "ICN_Username.svg";
        public static string SVGPassword = "ICN_Password.svg";


        /// <summary>
        /// Card state icons: on, off, on with restrictions, error and go.
        /// </summary>
        public static string DebitCardOn = "ic_cardOn.png";
        public static string DebitCardOff = "ic_cardOff.png";
        public static string DebitCardRestricted = "ic_cardOnwithRestrictions.png";
        public static string DebitCardError = "ic_cardError.png";
        public static string DebitCardGo = "ic_go.png";

        /// <summary>
        /// The allowed and blocked icons each have a disabled twin, and so do edit and remove
        /// further down.
        /// </summary>
        public static string DebitCardAllowed = "ic_allowed.png";
        public static string DebitCardBlocked = "ic_blocked.png";
        public static string DebitCardDisabledAllowed = "ic_allowed_disabled.png";
        public static string DebitCardDisabledBlocked = "ic_blocked_disabled.png";
        /// <summary>
        /// Four channel icons: in store, international, online and ATM.
        /// </summary>
        public static string DebitCardInStore = "ic_inStore.png";
        public static string DebitCardInternational = "ic_international.png";
        public static string DebitCardOnLine = "ic_online.png";
        public static string DebitCardATM = "ic_ATM.png";
        public static string EditImage = "ic_edit.png";
        public static string RemoveImage = "ic_remove.png";
        public static string DisabledEditImage = "ic_edit_disabled.png";
        public static string DisabledRemoveImage = "ic_remove_disabled.png";
        public static string GoImage = "ic_go_25dp.png";


        /// <summary>
        /// Fixed text values are kept here so every place that refers to one of these names uses
        /// the exact same string, and editing one changes it for all readers at once.
        /// </summary>
        public static string CreditScoreMessage = "Credit Score Terms Accepted";
        public static string CreditScoreShowDataAfterRetryMessage = "Show Data After Retry";
        public static string CreditScoreUnEnrollMesage = "Un-Enrolled from Credit Score";
        public static string VerifyIdentityMessage = "Verify Identity Index";
        public static string NewOnlineServicesAgreementMessage = "New Online Services Agreement Terms Accepted";
        public static string NewManageDebitCardsTermsMessage = "New Manage Debit Cards Terms Accepted";
        public static string NewCreditScoreTermsMessage = "New Credit Score Terms Accepted";
        public static string NewStatementsTermsMessage = "New Statements Terms Accepted";
        public static string NewMobileDepositsTermsMessage = "New Mobile Deposits Terms Accepted";
        public static string NewBillPayTermsMessage = "New Bill Pay Terms Accepted";
        public static string UpgradingBiometricKey = "Upgrading BiometricKey";
        public static string EnableBiometricDialogMessage = "EnableBiometricDialog";
        public static string DisableBiometricDialogMessage = "DisableBiometricDialog";
        public static string DisplayPasswordChangedToastMessage = "DisplayPasswordChangedToast";

    }
}

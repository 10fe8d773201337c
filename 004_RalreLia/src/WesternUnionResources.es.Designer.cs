namespace RalreLia {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class WesternUnionResources_es {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal WesternUnionResources_es() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RalreLia.WesternUnionResources.es", typeof(WesternUnionResources_es).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AcceptThisCondition {
            get {
                return ResourceManager.GetString("AcceptThisCondition", resourceCulture);
            }
        }
        
        public static string AccessCode {
            get {
                return ResourceManager.GetString("AccessCode", resourceCulture);
            }
        }
        
        public static string AccessCodeRequired {
            get {
                return ResourceManager.GetString("AccessCodeRequired", resourceCulture);
            }
        }
        
        public static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        public static string AdviseText {
            get {
                return ResourceManager.GetString("AdviseText", resourceCulture);
            }
        }
        
        public static string AdviseReceiverText {
            get {
                return ResourceManager.GetString("AdviseReceiverText", resourceCulture);
            }
        }
        
        public static string AddMyWUNumber {
            get {
                return ResourceManager.GetString("AddMyWUNumber", resourceCulture);
            }
        }
        
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }

        public static string AgreeAndSendButton {
            get {
                return ResourceManager.GetString("AgreeAndSendButton", resourceCulture);
            }
        }
        
        public static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        public static string Answer {
            get {
                return ResourceManager.GetString("Answer", resourceCulture);
            }
        }
        
        public static string AnswerToTheTestQuestion {
            get {
                return ResourceManager.GetString("AnswerToTheTestQuestion", resourceCulture);
            }
        }
        
        public static string AvailableBalance {
            get {
                return ResourceManager.GetString("AvailableBalance", resourceCulture);
            }
        }
        
        public static string AvailableBalanceAbbr {
            get {
                return ResourceManager.GetString("AvailableBalanceAbbr", resourceCulture);
            }
        }
        
        public static string BackButton {
            get {
                return ResourceManager.GetString("BackButton", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string ConfirmButton {
            get {
                return ResourceManager.GetString("ConfirmButton", resourceCulture);
            }
        }
        
        public static string ContactUsageTypeBusiness {
            get {
                return ResourceManager.GetString("ContactUsageTypeBusiness", resourceCulture);
            }
        }
        
        public static string ContactUsageTypePersonal {
            get {
                return ResourceManager.GetString("ContactUsageTypePersonal", resourceCulture);
            }
        }
        
        public static string ContactUsageTypeUnknown {
            get {
                return ResourceManager.GetString("ContactUsageTypeUnknown", resourceCulture);
            }
        }
        
        public static string ContinueButton {
            get {
                return ResourceManager.GetString("ContinueButton", resourceCulture);
            }
        }
        
        public static string ContinueToChallengeButton {
            get {
                return ResourceManager.GetString("ContinueToChallengeButton", resourceCulture);
            }
        }
        
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        public static string DateAvailable {
            get {
                return ResourceManager.GetString("DateAvailable", resourceCulture);
            }
        }
        
        public static string DiscountInCaps {
            get {
                return ResourceManager.GetString("DiscountInCaps", resourceCulture);
            }
        }
        
        public static string DiscountInCapsText {
            get {
                return ResourceManager.GetString("DiscountInCapsText", resourceCulture);
            }
        }
        
        public static string Discounts {
            get {
                return ResourceManager.GetString("Discounts", resourceCulture);
            }
        }
        
        public static string DisclosureDispute {
            get {
                return ResourceManager.GetString("DisclosureDispute", resourceCulture);
            }
        }
        
        public static string DisclosureDisputePhone {
            get {
                return ResourceManager.GetString("DisclosureDisputePhone", resourceCulture);
            }
        }
        
        public static string DisclosureDisputeURL {
            get {
                return ResourceManager.GetString("DisclosureDisputeURL", resourceCulture);
            }
        }
        
        public static string DisclosureDisputeLine2 {
            get {
                return ResourceManager.GetString("DisclosureDisputeLine2", resourceCulture);
            }
        }
        
        public static string DisclosureQuestionsAndComplaintsText {
            get {
                return ResourceManager.GetString("DisclosureQuestionsAndComplaintsText", resourceCulture);
            }
        }
        
        public static string DisclosureNonDomesticCurrency {
            get {
                return ResourceManager.GetString("DisclosureNonDomesticCurrency", resourceCulture);
            }
        }
        
        public static string DisclosureSendReceiptDisclaimerBlock1 {
            get {
                return ResourceManager.GetString("DisclosureSendReceiptDisclaimerBlock1", resourceCulture);
            }
        }
        
        public static string DisclosureSendReceiptDisclaimerBlock1URL {
            get {
                return ResourceManager.GetString("DisclosureSendReceiptDisclaimerBlock1URL", resourceCulture);
            }
        }
        
        public static string DisclosureSendReceiptDisclaimerBlock1URLSearchText {
            get {
                return ResourceManager.GetString("DisclosureSendReceiptDisclaimerBlock1URLSearchText", resourceCulture);
            }
        }
        
        public static string DisclosureWUInquiryText {
            get {
                return ResourceManager.GetString("DisclosureWUInquiryText", resourceCulture);
            }
        }
        
        public static string DisclosureWesternUnionName {
            get {
                return ResourceManager.GetString("DisclosureWesternUnionName", resourceCulture);
            }
        }
        
        public static string DisclosureWesternUnionAddressStreet {
            get {
                return ResourceManager.GetString("DisclosureWesternUnionAddressStreet", resourceCulture);
            }
        }
        
        public static string DisclosureWesternUnionAddressCityStateZip {
            get {
                return ResourceManager.GetString("DisclosureWesternUnionAddressCityStateZip", resourceCulture);
            }
        }
        
        public static string DisclosureWesternUnionCustomerService {
            get {
                return ResourceManager.GetString("DisclosureWesternUnionCustomerService", resourceCulture);
            }
        }
        
        public static string DisclosureWesternUnionPhone {
            get {
                return ResourceManager.GetString("DisclosureWesternUnionPhone", resourceCulture);
            }
        }
        
        public static string DisclosureWesternUnionOnline {
            get {
                return ResourceManager.GetString("DisclosureWesternUnionOnline", resourceCulture);
            }
        }
        
        public static string DisclosureWesternUnionOnlineSearchText {
            get {
                return ResourceManager.GetString("DisclosureWesternUnionOnlineSearchText", resourceCulture);
            }
        }
        
        public static string DisclosureWesternUnionOnlineURL {
            get {
                return ResourceManager.GetString("DisclosureWesternUnionOnlineURL", resourceCulture);
            }
        }
        
        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        public static string DoNotCancel {
            get {
                return ResourceManager.GetString("DoNotCancel", resourceCulture);
            }
        }
        
        public static string EditReceiver {
            get {
                return ResourceManager.GetString("EditReceiver", resourceCulture);
            }
        }
        
        public static string EditReceiverInformation {
            get {
                return ResourceManager.GetString("EditReceiverInformation", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EmailTo {
            get {
                return ResourceManager.GetString("EmailTo", resourceCulture);
            }
        }
        
        public static string EnterCodeBelow {
            get {
                return ResourceManager.GetString("EnterCodeBelow", resourceCulture);
            }
        }
        
        public static string ErrorAccountRequired {
            get {
                return ResourceManager.GetString("ErrorAccountRequired", resourceCulture);
            }
        }
        
        public static string ErrorAddressRequired {
            get {
                return ResourceManager.GetString("ErrorAddressRequired", resourceCulture);
            }
        }
        
        public static string ErrorAmountInvalid {
            get {
                return ResourceManager.GetString("ErrorAmountInvalid", resourceCulture);
            }
        }
        
        public static string ErrorAmountRequired {
            get {
                return ResourceManager.GetString("ErrorAmountRequired", resourceCulture);
            }
        }
        
        public static string ErrorAmountRequiredMXNFormat {
            get {
                return ResourceManager.GetString("ErrorAmountRequiredMXNFormat", resourceCulture);
            }
        }
        
        public static string ErrorCityRequired {
            get {
                return ResourceManager.GetString("ErrorCityRequired", resourceCulture);
            }
        }
        
        public static string ErrorCountryRequired {
            get {
                return ResourceManager.GetString("ErrorCountryRequired", resourceCulture);
            }
        }
        
        public static string ErrorExpectedAmountRequired {
            get {
                return ResourceManager.GetString("ErrorExpectedAmountRequired", resourceCulture);
            }
        }
        
        public static string ErrorFirstNameRequired {
            get {
                return ResourceManager.GetString("ErrorFirstNameRequired", resourceCulture);
            }
        }
        
        public static string ErrorLastNameRequired {
            get {
                return ResourceManager.GetString("ErrorLastNameRequired", resourceCulture);
            }
        }
        
        public static string ErrorMaternalNameRequired {
            get {
                return ResourceManager.GetString("ErrorMaternalNameRequired", resourceCulture);
            }
        }
        
        public static string ErrorPaternalNameRequired {
            get {
                return ResourceManager.GetString("ErrorPaternalNameRequired", resourceCulture);
            }
        }
        
        public static string ErrorPhoneNumberRequired {
            get {
                return ResourceManager.GetString("ErrorPhoneNumberRequired", resourceCulture);
            }
        }
        
        public static string ErrorReceiverValidationRequired {
            get {
                return ResourceManager.GetString("ErrorReceiverValidationRequired", resourceCulture);
            }
        }
        
        public static string ErrorServiceTypeRequired {
            get {
                return ResourceManager.GetString("ErrorServiceTypeRequired", resourceCulture);
            }
        }
        
        public static string ErrorStateRequired {
            get {
                return ResourceManager.GetString("ErrorStateRequired", resourceCulture);
            }
        }
        
        public static string ErrorToAccountRequired {
            get {
                return ResourceManager.GetString("ErrorToAccountRequired", resourceCulture);
            }
        }
        
        public static string ErrorTrackingNumberInvalid {
            get {
                return ResourceManager.GetString("ErrorTrackingNumberInvalid", resourceCulture);
            }
        }
        
        public static string ErrorTrackingNumberRequired {
            get {
                return ResourceManager.GetString("ErrorTrackingNumberRequired", resourceCulture);
            }
        }
        
        public static string ExchangeRate {
            get {
                return ResourceManager.GetString("ExchangeRate", resourceCulture);
            }
        }
        
        public static string EstimatedExchangeRate {
            get {
                return ResourceManager.GetString("EstimatedExchangeRate", resourceCulture);
            }
        }
        
        public static string ExchangeRateNotice {
            get {
                return ResourceManager.GetString("ExchangeRateNotice", resourceCulture);
            }
        }
        
        public static string ExpectedAmount {
            get {
                return ResourceManager.GetString("ExpectedAmount", resourceCulture);
            }
        }
        
        public static string ExpectedAmountofTransfer {
            get {
                return ResourceManager.GetString("ExpectedAmountofTransfer", resourceCulture);
            }
        }
        
        public static string ExpectedPayoutLocation {
            get {
                return ResourceManager.GetString("ExpectedPayoutLocation", resourceCulture);
            }
        }
        
        public static string Fee {
            get {
                return ResourceManager.GetString("Fee", resourceCulture);
            }
        }
        
        public static string Fees {
            get {
                return ResourceManager.GetString("Fees", resourceCulture);
            }
        }
        
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        public static string FromNoColon {
            get {
                return ResourceManager.GetString("FromNoColon", resourceCulture);
            }
        }
        
        public static string FromAccount {
            get {
                return ResourceManager.GetString("FromAccount", resourceCulture);
            }
        }
        
        public static string ForCustomerSecurity {
            get {
                return ResourceManager.GetString("ForCustomerSecurity", resourceCulture);
            }
        }
        
        public static string ForInquiries {
            get {
                return ResourceManager.GetString("ForInquiries", resourceCulture);
            }
        }
        
        public static string GoToOnlineBankingButton {
            get {
                return ResourceManager.GetString("GoToOnlineBankingButton", resourceCulture);
            }
        }
        
        public static string HaveAMyWUNumberText {
            get {
                return ResourceManager.GetString("HaveAMyWUNumberText", resourceCulture);
            }
        }
        
        public static string IAgreeText {
            get {
                return ResourceManager.GetString("IAgreeText", resourceCulture);
            }
        }
        
        public static string ImportantNoticeText {
            get {
                return ResourceManager.GetString("ImportantNoticeText", resourceCulture);
            }
        }
        
        public static string ImportantNoticeLongText {
            get {
                return ResourceManager.GetString("ImportantNoticeLongText", resourceCulture);
            }
        }
        
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        public static string MaternalName {
            get {
                return ResourceManager.GetString("MaternalName", resourceCulture);
            }
        }
        
        public static string MaxCharactersFormat {
            get {
                return ResourceManager.GetString("MaxCharactersFormat", resourceCulture);
            }
        }
        
        public static string ModifyButton {
            get {
                return ResourceManager.GetString("ModifyButton", resourceCulture);
            }
        }
        
        public static string MoneyTransferSuccessfullyDeposited {
            get {
                return ResourceManager.GetString("MoneyTransferSuccessfullyDeposited", resourceCulture);
            }
        }
        
        public static string MyWUNumberAbbrText {
            get {
                return ResourceManager.GetString("MyWUNumberAbbrText", resourceCulture);
            }
        }

        public static string MyWUNumberEnteredIsInvalidToastTitle {
            get {
                return ResourceManager.GetString("MyWUNumberEnteredIsInvalidToastTitle", resourceCulture);
            }
        }

        public static string MyWUNumberEnteredIsInvalid {
            get {
                return ResourceManager.GetString("MyWUNumberEnteredIsInvalid", resourceCulture);
            }
        }
        
        public static string MyWUNumberSuccessfulToast {
            get {
                return ResourceManager.GetString("MyWUNumberSuccessfulToast", resourceCulture);
            }
        }
        
        public static string MyWUNumberSuccessfulNoReceiversToast {
            get {
                return ResourceManager.GetString("MyWUNumberSuccessfulNoReceiversToast", resourceCulture);
            }
        }
        
        public static string MyWUNumberText {
            get {
                return ResourceManager.GetString("MyWUNumberText", resourceCulture);
            }
        }
        
        public static string MyWUNumberUpdateToast {
            get {
                return ResourceManager.GetString("MyWUNumberUpdateToast", resourceCulture);
            }
        }
        
        public static string NewReceiverButton {
            get {
                return ResourceManager.GetString("NewReceiverButton", resourceCulture);
            }
        }
        
        public static string NextButton {
            get {
                return ResourceManager.GetString("NextButton", resourceCulture);
            }
        }
        
        public static string NineDigitMyWUNumberText {
            get {
                return ResourceManager.GetString("NineDigitMyWUNumberText", resourceCulture);
            }
        }
        
        public static string NoPreviousReceivers {
            get {
                return ResourceManager.GetString("NoPreviousReceivers", resourceCulture);
            }
        }
        
        public static string NoSenderPhoneNumber {
            get {
                return ResourceManager.GetString("NoSenderPhoneNumber", resourceCulture);
            }
        }
        
        public static string NoSenderPhoneNumberTitle {
            get {
                return ResourceManager.GetString("NoSenderPhoneNumberTitle", resourceCulture);
            }
        }
        
        public static string NoSenderPhoneOrAddress {
            get {
                return ResourceManager.GetString("NoSenderPhoneOrAddress", resourceCulture);
            }
        }
        
        public static string NoSenderPhoneOrAddressTitle {
            get {
                return ResourceManager.GetString("NoSenderPhoneOrAddressTitle", resourceCulture);
            }
        }
        
        public static string NoSenderPostalAddress {
            get {
                return ResourceManager.GetString("NoSenderPostalAddress", resourceCulture);
            }
        }
        
        public static string NoSenderPostalAddressTitle {
            get {
                return ResourceManager.GetString("NoSenderPostalAddressTitle", resourceCulture);
            }
        }
        
        public static string NotAReceipt {
            get {
                return ResourceManager.GetString("NotAReceipt", resourceCulture);
            }
        }
        
        public static string Notification {
            get {
                return ResourceManager.GetString("Notification", resourceCulture);
            }
        }
        
        public static string NoTransactionHistory {
            get {
                return ResourceManager.GetString("NoTransactionHistory", resourceCulture);
            }
        }
        
        public static string OKButton {
            get {
                return ResourceManager.GetString("OKButton", resourceCulture);
            }
        }
        
        public static string Optional {
            get {
                return ResourceManager.GetString("Optional", resourceCulture);
            }
        }
        
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        public static string OtherFees {
            get {
                return ResourceManager.GetString("OtherFees", resourceCulture);
            }
        }
        
        public static string OtherTaxes {
            get {
                return ResourceManager.GetString("OtherTaxes", resourceCulture);
            }
        }
        
        public static string PaternalName {
            get {
                return ResourceManager.GetString("PaternalName", resourceCulture);
            }
        }
        
        public static string PayfromAccount {
            get {
                return ResourceManager.GetString("PayfromAccount", resourceCulture);
            }
        }
        
        public static string PersonalMessage {
            get {
                return ResourceManager.GetString("PersonalMessage", resourceCulture);
            }
        }
        
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        public static string PhoneLineTypeFax {
            get {
                return ResourceManager.GetString("PhoneLineTypeFax", resourceCulture);
            }
        }
        
        public static string PhoneLineTypeFixedVOIP {
            get {
                return ResourceManager.GetString("PhoneLineTypeFixedVOIP", resourceCulture);
            }
        }
        
        public static string PhoneLineTypeLandline {
            get {
                return ResourceManager.GetString("PhoneLineTypeLandline", resourceCulture);
            }
        }
        
        public static string PhoneLineTypeMobile {
            get {
                return ResourceManager.GetString("PhoneLineTypeMobile", resourceCulture);
            }
        }
        
        public static string PhoneLineTypeOther {
            get {
                return ResourceManager.GetString("PhoneLineTypeOther", resourceCulture);
            }
        }
        
        public static string PhoneLineTypePremium {
            get {
                return ResourceManager.GetString("PhoneLineTypePremium", resourceCulture);
            }
        }
        
        public static string PhoneLineTypeTollFree {
            get {
                return ResourceManager.GetString("PhoneLineTypeTollFree", resourceCulture);
            }
        }
        
        public static string PhoneLineTypeVoicemail {
            get {
                return ResourceManager.GetString("PhoneLineTypeVoicemail", resourceCulture);
            }
        }
        
        public static string PhoneLineTypeVOIP {
            get {
                return ResourceManager.GetString("PhoneLineTypeVOIP", resourceCulture);
            }
        }
        
        public static string PickupNotifications {
            get {
                return ResourceManager.GetString("PickupNotifications", resourceCulture);
            }
        }
        
        public static string PleaseReview {
            get {
                return ResourceManager.GetString("PleaseReview", resourceCulture);
            }
        }
        
        public static string PointsEarned {
            get {
                return ResourceManager.GetString("PointsEarned", resourceCulture);
            }
        }
        
        public static string PromoCode {
            get {
                return ResourceManager.GetString("PromoCode", resourceCulture);
            }
        }
        
        public static string PromotionCode {
            get {
                return ResourceManager.GetString("PromotionCode", resourceCulture);
            }
        }
        
        public static string PromotionDiscount {
            get {
                return ResourceManager.GetString("PromotionDiscount", resourceCulture);
            }
        }
        
        public static string ProtectYourselfFromFraud {
            get {
                return ResourceManager.GetString("ProtectYourselfFromFraud", resourceCulture);
            }
        }
        
        public static string ProtectYourselfFromFraudSection1 {
            get {
                return ResourceManager.GetString("ProtectYourselfFromFraudSection1", resourceCulture);
            }
        }
        
        public static string ProtectYourselfFromFraudSection2 {
            get {
                return ResourceManager.GetString("ProtectYourselfFromFraudSection2", resourceCulture);
            }
        }
        
        public static string ProtectYourselfFromFraudSection3 {
            get {
                return ResourceManager.GetString("ProtectYourselfFromFraudSection3", resourceCulture);
            }
        }
        
        public static string ProtectYourselfFromFraudTele {
            get {
                return ResourceManager.GetString("ProtectYourselfFromFraudTele", resourceCulture);
            }
        }
        
        public static string ProtectYourselfFromFraudURL {
            get {
                return ResourceManager.GetString("ProtectYourselfFromFraudURL", resourceCulture);
            }
        }
        
        public static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        
        public static string Receipt {
            get {
                return ResourceManager.GetString("Receipt", resourceCulture);
            }
        }
        
        public static string ReceiptForReceive {
            get {
                return ResourceManager.GetString("ReceiptForReceive", resourceCulture);
            }
        }
        
        public static string ReceiptForSend {
            get {
                return ResourceManager.GetString("ReceiptForSend", resourceCulture);
            }
        }
        
        public static string ReceivedInCaps {
            get {
                return ResourceManager.GetString("ReceivedInCaps", resourceCulture);
            }
        }
        
        public static string ReceiveLockout {
            get {
                return ResourceManager.GetString("ReceiveLockout", resourceCulture);
            }
        }
        
        public static string ReceiveLockoutTelephoneNumber {
            get {
                return ResourceManager.GetString("ReceiveLockoutTelephoneNumber", resourceCulture);
            }
        }
        
        public static string ReceiveMoneyDetails {
            get {
                return ResourceManager.GetString("ReceiveMoneyDetails", resourceCulture);
            }
        }
        
        public static string Receiver {
            get {
                return ResourceManager.GetString("Receiver", resourceCulture);
            }
        }
        
        public static string Receiving {
            get {
                return ResourceManager.GetString("Receiving", resourceCulture);
            }
        }
        
        public static string ReceiverInformation {
            get {
                return ResourceManager.GetString("ReceiverInformation", resourceCulture);
            }
        }
        
        public static string ReceiverMayReceiveLess {
            get {
                return ResourceManager.GetString("ReceiverMayReceiveLess", resourceCulture);
            }
        }
        
        public static string ReceiverValidation {
            get {
                return ResourceManager.GetString("ReceiverValidation", resourceCulture);
            }
        }
        
        public static string ReceiverValidationAnswerRequired {
            get {
                return ResourceManager.GetString("ReceiverValidationAnswerRequired", resourceCulture);
            }
        }
        
        public static string ReceiverValidationCaps {
            get {
                return ResourceManager.GetString("ReceiverValidationCaps", resourceCulture);
            }
        }
        
        public static string ReceiverValidationText {
            get {
                return ResourceManager.GetString("ReceiverValidationText", resourceCulture);
            }
        }
        
        public static string ReceiverValidationSelectionText {
            get {
                return ResourceManager.GetString("ReceiverValidationSelectionText", resourceCulture);
            }
        }
        
        public static string ReceiverValidationHasValidId {
            get {
                return ResourceManager.GetString("ReceiverValidationHasValidId", resourceCulture);
            }
        }
        
        public static string ReceiverValidationSelectionRequired {
            get {
                return ResourceManager.GetString("ReceiverValidationSelectionRequired", resourceCulture);
            }
        }
        
        public static string ReceiverValidationTestQuestion {
            get {
                return ResourceManager.GetString("ReceiverValidationTestQuestion", resourceCulture);
            }
        }
        
        public static string ReceiverValidationTestQuestionAndAnswer {
            get {
                return ResourceManager.GetString("ReceiverValidationTestQuestionAndAnswer", resourceCulture);
            }
        }
        
        public static string ReceiverValidationTestQuestionRequired {
            get {
                return ResourceManager.GetString("ReceiverValidationTestQuestionRequired", resourceCulture);
            }
        }
        
        public static string ReceiveMoneyButton {
            get {
                return ResourceManager.GetString("ReceiveMoneyButton", resourceCulture);
            }
        }
        
        public static string ReceiveMoneyOnline {
            get {
                return ResourceManager.GetString("ReceiveMoneyOnline", resourceCulture);
            }
        }
        
        public static string ReceiveSuccessMessage {
            get {
                return ResourceManager.GetString("ReceiveSuccessMessage", resourceCulture);
            }
        }
        
        public static string ReceivingMoneyOnline {
            get {
                return ResourceManager.GetString("ReceivingMoneyOnline", resourceCulture);
            }
        }
        
        public static string RemainingFormat {
            get {
                return ResourceManager.GetString("RemainingFormat", resourceCulture);
            }
        }
        
        public static string RemindReceiverText {
            get {
                return ResourceManager.GetString("RemindReceiverText", resourceCulture);
            }
        }
        
        public static string RemindText {
            get {
                return ResourceManager.GetString("RemindText", resourceCulture);
            }
        }
        
        public static string Required {
            get {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
        
        public static string RequiredEntry {
            get {
                return ResourceManager.GetString("RequiredEntry", resourceCulture);
            }
        }
        
        public static string ReviewAndSend {
            get {
                return ResourceManager.GetString("ReviewAndSend", resourceCulture);
            }
        }
        
        public static string SearchbyCity {
            get {
                return ResourceManager.GetString("SearchbyCity", resourceCulture);
            }
        }
        
        public static string SearchbyCountry {
            get {
                return ResourceManager.GetString("SearchbyCountry", resourceCulture);
            }
        }
        
        public static string SearchbyState {
            get {
                return ResourceManager.GetString("SearchbyState", resourceCulture);
            }
        }
        
        public static string SecurityChallengeLongText {
            get {
                return ResourceManager.GetString("SecurityChallengeLongText", resourceCulture);
            }
        }
        
        public static string SecurityChallengeLongTextPart2 {
            get {
                return ResourceManager.GetString("SecurityChallengeLongTextPart2", resourceCulture);
            }
        }
        
        public static string SecurityChallengeLongTextPart3 {
            get {
                return ResourceManager.GetString("SecurityChallengeLongTextPart3", resourceCulture);
            }
        }
        
        public static string SecurityChallengeLongTextPart4 {
            get {
                return ResourceManager.GetString("SecurityChallengeLongTextPart4", resourceCulture);
            }
        }
        
        public static string SecurityChallengeMessage {
            get {
                return ResourceManager.GetString("SecurityChallengeMessage", resourceCulture);
            }
        }
        
        public static string SecurityChallengeTitle {
            get {
                return ResourceManager.GetString("SecurityChallengeTitle", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectCurrencyTitle {
            get {
                return ResourceManager.GetString("SelectCurrencyTitle", resourceCulture);
            }
        }
        
        public static string SelectReceiverAddressText {
            get {
                return ResourceManager.GetString("SelectReceiverAddressText", resourceCulture);
            }
        }
        
        public static string SelectSenderAddressText {
            get {
                return ResourceManager.GetString("SelectSenderAddressText", resourceCulture);
            }
        }
        
        public static string SelectSenderPhoneNumberText {
            get {
                return ResourceManager.GetString("SelectSenderPhoneNumberText", resourceCulture);
            }
        }
        
        public static string SelectSenderPickupNotificationText {
            get {
                return ResourceManager.GetString("SelectSenderPickupNotificationText", resourceCulture);
            }
        }
        
        public static string SelectStateFirst {
            get {
                return ResourceManager.GetString("SelectStateFirst", resourceCulture);
            }
        }
        
        public static string SendAndReceiveHeaderText {
            get {
                return ResourceManager.GetString("SendAndReceiveHeaderText", resourceCulture);
            }
        }
        
        public static string SendCertify {
            get {
                return ResourceManager.GetString("SendCertify", resourceCulture);
            }
        }
        
        public static string SendCertifyWUPrivacyURLSearchText {
            get {
                return ResourceManager.GetString("SendCertifyWUPrivacyURLSearchText", resourceCulture);
            }
        }
        
        public static string SendCertifyWUTermsAndConditionsSearchText {
            get {
                return ResourceManager.GetString("SendCertifyWUTermsAndConditionsSearchText", resourceCulture);
            }
        }

        public static string SendCertifyWUESignDisclosureSearchText {
            get {
                return ResourceManager.GetString("SendCertifyWUESignDisclosureSearchText", resourceCulture);
            }
        }
        
        public static string SendCertifyOnlinePrivacyURL {
            get {
                return ResourceManager.GetString("SendCertifyOnlinePrivacyURL", resourceCulture);
            }
        }
        
        public static string SendCertifyTermsAndConditionURL {
            get {
                return ResourceManager.GetString("SendCertifyTermsAndConditionURL", resourceCulture);
            }
        }
        
        public static string SendCertifyESignDisclosureURL {
            get {
                return ResourceManager.GetString("SendCertifyESignDisclosureURL", resourceCulture);
            }
        }
        
        public static string SendCertify3 {
            get {
                return ResourceManager.GetString("SendCertify3", resourceCulture);
            }
        }
        
        public static string Sender {
            get {
                return ResourceManager.GetString("Sender", resourceCulture);
            }
        }
        
        public static string SenderAddress {
            get {
                return ResourceManager.GetString("SenderAddress", resourceCulture);
            }
        }
        
        public static string SenderAndTransactionDetails {
            get {
                return ResourceManager.GetString("SenderAndTransactionDetails", resourceCulture);
            }
        }
        
        public static string SenderNotification {
            get {
                return ResourceManager.GetString("SenderNotification", resourceCulture);
            }
        }
        
        public static string SenderNotificationText {
            get {
                return ResourceManager.GetString("SenderNotificationText", resourceCulture);
            }
        }
        
        public static string SenderPhone {
            get {
                return ResourceManager.GetString("SenderPhone", resourceCulture);
            }
        }
        
        public static string Sending {
            get {
                return ResourceManager.GetString("Sending", resourceCulture);
            }
        }
        
        public static string SendMoneyButton {
            get {
                return ResourceManager.GetString("SendMoneyButton", resourceCulture);
            }
        }
        
        public static string SendSuccessMessage {
            get {
                return ResourceManager.GetString("SendSuccessMessage", resourceCulture);
            }
        }
        
        public static string Sent {
            get {
                return ResourceManager.GetString("Sent", resourceCulture);
            }
        }
        
        public static string SentInCaps {
            get {
                return ResourceManager.GetString("SentInCaps", resourceCulture);
            }
        }
        
        public static string ServiceNote {
            get {
                return ResourceManager.GetString("ServiceNote", resourceCulture);
            }
        }
        
        public static string ServiceTitle {
            get {
                return ResourceManager.GetString("ServiceTitle", resourceCulture);
            }
        }
        
        public static string ServiceTitleText {
            get {
                return ResourceManager.GetString("ServiceTitleText", resourceCulture);
            }
        }
        
        public static string ServiceType {
            get {
                return ResourceManager.GetString("ServiceType", resourceCulture);
            }
        }
        
        public static string ServiceTypeMoneyInMinutes {
            get {
                return ResourceManager.GetString("ServiceTypeMoneyInMinutes", resourceCulture);
            }
        }
        
        public static string ServiceTypeMoneyInMinutesStar {
            get {
                return ResourceManager.GetString("ServiceTypeMoneyInMinutesStar", resourceCulture);
            }
        }
        
        public static string ServiceTypeText {
            get {
                return ResourceManager.GetString("ServiceTypeText", resourceCulture);
            }
        }
        
        public static string SMSMessage {
            get {
                return ResourceManager.GetString("SMSMessage", resourceCulture);
            }
        }
        
        public static string SMSTextTo {
            get {
                return ResourceManager.GetString("SMSTextTo", resourceCulture);
            }
        }
        
        public static string StandardMessageRate {
            get {
                return ResourceManager.GetString("StandardMessageRate", resourceCulture);
            }
        }
        
        public static string StandardMessageRateExtended {
            get {
                return ResourceManager.GetString("StandardMessageRateExtended", resourceCulture);
            }
        }
        
        public static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        public static string Taxes {
            get {
                return ResourceManager.GetString("Taxes", resourceCulture);
            }
        }
        
        public static string TermsAndConditionCalifornia {
            get {
                return ResourceManager.GetString("TermsAndConditionCalifornia", resourceCulture);
            }
        }
        
        public static string TermsAndConditionCaliforniaRightToRefund {
            get {
                return ResourceManager.GetString("TermsAndConditionCaliforniaRightToRefund", resourceCulture);
            }
        }
        
        public static string TermsAndConditionCaliforniaText {
            get {
                return ResourceManager.GetString("TermsAndConditionCaliforniaText", resourceCulture);
            }
        }
        
        public static string TestQuestion {
            get {
                return ResourceManager.GetString("TestQuestion", resourceCulture);
            }
        }

        public static string TexasOnly {
            get {
                return ResourceManager.GetString("TexasOnly", resourceCulture);
            }
        }
        
        public static string TexasOnlyTextHeader {
            get {
                return ResourceManager.GetString("TexasOnlyTextHeader", resourceCulture);
            }
        }
        
        public static string TexasOnlyTextTrailerFull {
            get {
                return ResourceManager.GetString("TexasOnlyTextTrailerFull", resourceCulture);
            }
        }
        
        public static string TexasOnlyTextTrailerBankingEmailAddress {
            get {
                return ResourceManager.GetString("TexasOnlyTextTrailerBankingEmailAddress", resourceCulture);
            }
        }
        
        public static string TexasOnlyTextTrailerBankingTelephoneNumber {
            get {
                return ResourceManager.GetString("TexasOnlyTextTrailerBankingTelephoneNumber", resourceCulture);
            }
        }
        
        public static string TexasOnlyTextTrailerBankingWebAddress {
            get {
                return ResourceManager.GetString("TexasOnlyTextTrailerBankingWebAddress", resourceCulture);
            }
        }
        
        public static string ThisIsNotAReceipt {
            get {
                return ResourceManager.GetString("ThisIsNotAReceipt", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        public static string ToNoColon {
            get {
                return ResourceManager.GetString("ToNoColon", resourceCulture);
            }
        }
        
        public static string ToAccount {
            get {
                return ResourceManager.GetString("ToAccount", resourceCulture);
            }
        }
        
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        public static string TotalCaps {
            get {
                return ResourceManager.GetString("TotalCaps", resourceCulture);
            }
        }
        
        public static string TotalPoints {
            get {
                return ResourceManager.GetString("TotalPoints", resourceCulture);
            }
        }
        
        public static string TotalToReceiver {
            get {
                return ResourceManager.GetString("TotalToReceiver", resourceCulture);
            }
        }
        
        public static string TrackingNumber {
            get {
                return ResourceManager.GetString("TrackingNumber", resourceCulture);
            }
        }
        
        public static string TransferAmount {
            get {
                return ResourceManager.GetString("TransferAmount", resourceCulture);
            }
        }
        
        public static string TransferFees {
            get {
                return ResourceManager.GetString("TransferFees", resourceCulture);
            }
        }
        
        public static string TransferStatusCancelled {
            get {
                return ResourceManager.GetString("TransferStatusCancelled", resourceCulture);
            }
        }
        
        public static string TransferStatusComplete {
            get {
                return ResourceManager.GetString("TransferStatusComplete", resourceCulture);
            }
        }
        
        public static string TransferStatusQueued {
            get {
                return ResourceManager.GetString("TransferStatusQueued", resourceCulture);
            }
        }
        
        public static string TransferStatusRefunded {
            get {
                return ResourceManager.GetString("TransferStatusRefunded", resourceCulture);
            }
        }
        
        public static string TransferStatusWillCall {
            get {
                return ResourceManager.GetString("TransferStatusWillCall", resourceCulture);
            }
        }
        
        public static string TransferTaxes {
            get {
                return ResourceManager.GetString("TransferTaxes", resourceCulture);
            }
        }
        
        public static string TransferToPreviousReceiverText {
            get {
                return ResourceManager.GetString("TransferToPreviousReceiverText", resourceCulture);
            }
        }
        
        public static string TransactionDate {
            get {
                return ResourceManager.GetString("TransactionDate", resourceCulture);
            }
        }
        
        public static string TransactionDetails {
            get {
                return ResourceManager.GetString("TransactionDetails", resourceCulture);
            }
        }
        
        public static string TransactionTermsText {
            get {
                return ResourceManager.GetString("TransactionTermsText", resourceCulture);
            }
        }
        
        public static string TransactionTermsHyperTextURL {
            get {
                return ResourceManager.GetString("TransactionTermsHyperTextURL", resourceCulture);
            }
        }
        
        public static string UnitedStates {
            get {
                return ResourceManager.GetString("UnitedStates", resourceCulture);
            }
        }
        
        public static string USD {
            get {
                return ResourceManager.GetString("USD", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string Updating {
            get {
                return ResourceManager.GetString("Updating", resourceCulture);
            }
        }
        
        public static string UpdateMyWUNumber {
            get {
                return ResourceManager.GetString("UpdateMyWUNumber", resourceCulture);
            }
        }
        
        public static string UsePaternalMaternalName {
            get {
                return ResourceManager.GetString("UsePaternalMaternalName", resourceCulture);
            }
        }
        
        public static string Validation {
            get {
                return ResourceManager.GetString("Validation", resourceCulture);
            }
        }
        
        public static string Validating {
            get {
                return ResourceManager.GetString("Validating", resourceCulture);
            }
        }
        
        public static string WaitingPeriod {
            get {
                return ResourceManager.GetString("WaitingPeriod", resourceCulture);
            }
        }
        
        public static string WesternUnionName {
            get {
                return ResourceManager.GetString("WesternUnionName", resourceCulture);
            }
        }
        
        public static string WesternUnionNameTrademarked {
            get {
                return ResourceManager.GetString("WesternUnionNameTrademarked", resourceCulture);
            }
        }
        
        public static string WesternUnionAddress {
            get {
                return ResourceManager.GetString("WesternUnionAddress", resourceCulture);
            }
        }
        
        public static string WesternUnionCustomerService {
            get {
                return ResourceManager.GetString("WesternUnionCustomerService", resourceCulture);
            }
        }
        
        public static string WesternUnionPhone {
            get {
                return ResourceManager.GetString("WesternUnionPhone", resourceCulture);
            }
        }
        
        public static string WhatIsNextLine {
            get {
                return ResourceManager.GetString("WhatIsNextLine", resourceCulture);
            }
        }
        
        public static string WesternUnionWebAddress {
            get {
                return ResourceManager.GetString("WesternUnionWebAddress", resourceCulture);
            }
        }
        
        public static string WesternUnionWebAddressURL {
            get {
                return ResourceManager.GetString("WesternUnionWebAddressURL", resourceCulture);
            }
        }
        
        public static string SytadorDisclaimerText {
            get {
                return ResourceManager.GetString("SytadorDisclaimerText", resourceCulture);
            }
        }
        
        public static string SytadorPhoneNumber {
            get {
                return ResourceManager.GetString("SytadorPhoneNumber", resourceCulture);
            }
        }
        
        public static string SytadorWebAddress {
            get {
                return ResourceManager.GetString("SytadorWebAddress", resourceCulture);
            }
        }
        
        public static string WUCancelFormat {
            get {
                return ResourceManager.GetString("WUCancelFormat", resourceCulture);
            }
        }
        
        public static string WUCancelText {
            get {
                return ResourceManager.GetString("WUCancelText", resourceCulture);
            }
        }
        
        public static string WUCancelTitleText {
            get {
                return ResourceManager.GetString("WUCancelTitleText", resourceCulture);
            }
        }
        
        public static string WUNumberRemovedMessage {
            get {
                return ResourceManager.GetString("WUNumberRemovedMessage", resourceCulture);
            }
        }
        
        public static string WUInquiryText {
            get {
                return ResourceManager.GetString("WUInquiryText", resourceCulture);
            }
        }
        
        public static string WUPrivacyStatementText {
            get {
                return ResourceManager.GetString("WUPrivacyStatementText", resourceCulture);
            }
        }
        
        public static string WUPrivacyStatementTextURL {
            get {
                return ResourceManager.GetString("WUPrivacyStatementTextURL", resourceCulture);
            }
        }
        
        public static string WUTransactionFailed {
            get {
                return ResourceManager.GetString("WUTransactionFailed", resourceCulture);
            }
        }
        
        public static string WUTransactionTryAgain {
            get {
                return ResourceManager.GetString("WUTransactionTryAgain", resourceCulture);
            }
        }
        
        public static string WUTermsAndConditionText {
            get {
                return ResourceManager.GetString("WUTermsAndConditionText", resourceCulture);
            }
        }
        
        public static string WUTermsAndConditionTextURL {
            get {
                return ResourceManager.GetString("WUTermsAndConditionTextURL", resourceCulture);
            }
        }

        public static string ExpectedPayout {
            get {
                return ResourceManager.GetString("ExpectedPayout", resourceCulture);
            }
        }

        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }

        public static string TexasOnlyTextTrailerBankingEmailAddressSearchText {
            get {
                return ResourceManager.GetString("TexasOnlyTextTrailerBankingEmailAddressSearchText", resourceCulture);
            }
        }

        public static string SytadorWebAddressSearchText {
            get {
                return ResourceManager.GetString("SytadorWebAddressSearchText", resourceCulture);
            }
        }

        public static string EstimatedTotalToReceiver { 
            get {
                return ResourceManager.GetString("EstimatedTotalToReceiver", resourceCulture);
            }
        }

        public static string EstimatedTransferAmount {
                get {
                return ResourceManager.GetString("EstimatedTransferAmount", resourceCulture);
            }
        }

        public static string HaitiReceiverLabel {
            get {
                return ResourceManager.GetString("HaitiReceiverLabel", resourceCulture);
            }
        }
              
        public static string NoReceiveAccounts {
            get {
                return ResourceManager.GetString("NoReceiveAccounts", resourceCulture);
            }
        }
        
        public static string NoReceiveAccountTitle {
            get {
                return ResourceManager.GetString("NoReceiveAccountTitle", resourceCulture);
            }
        }
        
        public static string NoSendAccounts {
            get {
                return ResourceManager.GetString("NoSendAccounts", resourceCulture);
            }
        }
        
        public static string NoSendAccountTitle {
            get {
                return ResourceManager.GetString("NoSendAccountTitle", resourceCulture);
            }
        }

        public static string EstimatedHaitiReceiverLabel {
            get {
                return ResourceManager.GetString("EstimatedHaitiReceiverLabel", resourceCulture);
            }
        }

        public static string EstimatedOtherFees {
            get {
                return ResourceManager.GetString("EstimatedOtherFees", resourceCulture);
            }
        }

        public static string EstimatedTransferTaxes {
            get {
                return ResourceManager.GetString("EstimatedTransferTaxes", resourceCulture);
            }
        }

        public static string HaitiText {
            get {
                return ResourceManager.GetString("HaitiText", resourceCulture);
            }
        }

        public static string ErrorFirstnameInvalid {
            get {
                return ResourceManager.GetString("ErrorFirstnameInvalid", resourceCulture);
            }
        }

        public static string ErrorLastnameInvalid {
            get {
                return ResourceManager.GetString("ErrorLastnameInvalid", resourceCulture);
            }
        }

        public static string ErrorSurnameInvalid {
            get {
                return ResourceManager.GetString("ErrorSurnameInvalid", resourceCulture);
            }
        }

        public static string OptedOut {
            get {
                return ResourceManager.GetString("OptedOut", resourceCulture);
            }
        }

        public static string NotEntered {
            get {
                return ResourceManager.GetString("NotEntered", resourceCulture);
            }
        }

        public static string CountriesNotListed {
            get {
                return ResourceManager.GetString("CountriesNotListed", resourceCulture);
            }
        }

        public static string ToReceiveMoreThan {
            get {
                return ResourceManager.GetString("ToReceiveMoreThan", resourceCulture);
            }
        }

        public static string Accept {
            get {
                return ResourceManager.GetString("Accept", resourceCulture);
            }
        }

        public static string FinancialCompaniesFooter {
            get {
                return ResourceManager.GetString("FinancialCompaniesFooter", resourceCulture);
            }
        }

        public static string Footnote1 {
            get {
                return ResourceManager.GetString("Footnote1", resourceCulture);
            }
        }

        public static string Footnote2 {
            get {
                return ResourceManager.GetString("Footnote2", resourceCulture);
            }
        }

        public static string Footnote3 {
            get {
                return ResourceManager.GetString("Footnote3", resourceCulture);
            }
        }

        public static string ExpectedPayoutLocationForeign {
            get {
                return ResourceManager.GetString("ExpectedPayoutLocationForeign", resourceCulture);
            }
        }

        public static string DateOfTransaction {
            get {
                return ResourceManager.GetString("DateOfTransaction", resourceCulture);
            }
        }

        public static string AdviseReceiverTextDomestic {
            get {
                return ResourceManager.GetString("AdviseReceiverTextDomestic", resourceCulture);
            }
        }

        public static string ContactTheReceiver {
            get {
                return ResourceManager.GetString("ContactTheReceiver", resourceCulture);
            }
        }

        public static string ContactTheReceiverDomestic {
            get {
                return ResourceManager.GetString("ContactTheReceiverDomestic", resourceCulture);
            }
        }

        public static string DomesticReceiver {
            get {
                return ResourceManager.GetString("DomesticReceiver", resourceCulture);
            }
        }

        public static string SendCertifyMyWuTermsText {
            get {
                return ResourceManager.GetString("SendCertifyMyWuTermsText", resourceCulture);
            }
        }

        public static string SendCertifyMyWuTermsURL {
            get {
                return ResourceManager.GetString("SendCertifyMyWuTermsURL", resourceCulture);
            }
        }

        public static string ReceiverMayReceiveLessDomestic {
            get {
                return ResourceManager.GetString("ReceiverMayReceiveLessDomestic", resourceCulture);
            }
        }

        public static string TransactionDates {
            get {
                return ResourceManager.GetString("TransactionDates", resourceCulture);
            }
        }

        public static string RemindReceiverDomesticText {
            get {
                return ResourceManager.GetString("RemindReceiverDomesticText", resourceCulture);
            }
        }

        public static string ServiceTypeFootnote {
            get {
                return ResourceManager.GetString("ServiceTypeFootnote", resourceCulture);
            }
        }

        public static string DateOfTransactions {
            get {
                return ResourceManager.GetString("DateOfTransactions", resourceCulture);
            }
        }

        public static string ReceiversAddress {
            get {
                return ResourceManager.GetString("ReceiversAddress", resourceCulture);
            }
        }
    }
}

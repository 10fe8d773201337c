namespace RalreLia {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TransfersResources_es {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TransfersResources_es() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("RalreLia.TransfersResources.es", typeof(TransfersResources_es).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }

        public static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }

        public static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }

        public static string AmountNoSign {
            get {
                return ResourceManager.GetString("AmountNoSign", resourceCulture);
            }
        }

        public static string Canceled {
            get {
                return ResourceManager.GetString("Canceled", resourceCulture);
            }
        }

        public static string CancelEntireSeries {
            get {
                return ResourceManager.GetString("CancelEntireSeries", resourceCulture);
            }
        }

        public static string CancelEntireSeriesFormat {
            get {
                return ResourceManager.GetString("CancelEntireSeriesFormat", resourceCulture);
            }
        }

        public static string CancelNextScheduledTransfer {
            get {
                return ResourceManager.GetString("CancelNextScheduledTransfer", resourceCulture);
            }
        }

        public static string CancelNextScheduledTransferFormat {
            get {
                return ResourceManager.GetString("CancelNextScheduledTransferFormat", resourceCulture);
            }
        }

        public static string CancelNextTransferTitle {
            get {
                return ResourceManager.GetString("CancelNextTransferTitle", resourceCulture);
            }
        }

        public static string CanceledOnFormat {
            get {
                return ResourceManager.GetString("CanceledOnFormat", resourceCulture);
            }
        }

        public static string CancelOneTimeScheduledTransferFormat {
            get {
                return ResourceManager.GetString("CancelOneTimeScheduledTransferFormat", resourceCulture);
            }
        }

        public static string CancelSeries {
            get {
                return ResourceManager.GetString("CancelSeries", resourceCulture);
            }
        }

        public static string CancelSeriesTitle {
            get {
                return ResourceManager.GetString("CancelSeriesTitle", resourceCulture);
            }
        }

        public static string CancelTransfer {
            get {
                return ResourceManager.GetString("CancelTransfer", resourceCulture);
            }
        }

        public static string CancelTransferButton {
            get {
                return ResourceManager.GetString("CancelTransferButton", resourceCulture);
            }
        }

        public static string CancelTransferOnFormat {
            get {
                return ResourceManager.GetString("CancelTransferOnFormat", resourceCulture);
            }
        }

        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }

        public static string DateFormat_Mddyy {
            get {
                return ResourceManager.GetString("DateFormat_Mddyy", resourceCulture);
            }
        }

        public static string DateFormat_Mdyy {
            get {
                return ResourceManager.GetString("DateFormat_Mdyy", resourceCulture);
            }
        }

        public static string DoNotCancel {
            get {
                return ResourceManager.GetString("DoNotCancel", resourceCulture);
            }
        }

        public static string EnterAmount {
            get {
                return ResourceManager.GetString("EnterAmount", resourceCulture);
            }
        }

        public static string EnterAmountValidation {
            get {
                return ResourceManager.GetString("EnterAmountValidation", resourceCulture);
            }
        }

        public static string ErrorAmount {
            get {
                return ResourceManager.GetString("ErrorAmount", resourceCulture);
            }
        }

        public static string ErrorFrequency {
            get {
                return ResourceManager.GetString("ErrorFrequency", resourceCulture);
            }
        }

        public static string ErrorFromAccount {
            get {
                return ResourceManager.GetString("ErrorFromAccount", resourceCulture);
            }
        }

        public static string ErrorFromToAccount {
            get {
                return ResourceManager.GetString("ErrorFromToAccount", resourceCulture);
            }
        }

        public static string ErrorToAccount {
            get {
                return ResourceManager.GetString("ErrorToAccount", resourceCulture);
            }
        }

        public static string FirstTransferOn {
            get {
                return ResourceManager.GetString("FirstTransferOn", resourceCulture);
            }
        }

        public static string Frequency {
            get {
                return ResourceManager.GetString("Frequency", resourceCulture);
            }
        }

        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }

        public static string FromAccount {
            get {
                return ResourceManager.GetString("FromAccount", resourceCulture);
            }
        }

        public static string LongAccountMaskTextFormat {
            get {
                return ResourceManager.GetString("LongAccountMaskTextFormat", resourceCulture);
            }
        }

        public static string MakeATransferButton {
            get {
                return ResourceManager.GetString("MakeATransferButton", resourceCulture);
            }
        }

        public static string Memo {
            get {
                return ResourceManager.GetString("Memo", resourceCulture);
            }
        }

        public static string NextSeriesCanceledFormat {
            get {
                return ResourceManager.GetString("NextSeriesCanceledFormat", resourceCulture);
            }
        }

        public static string NoTransctionsFound {
            get {
                return ResourceManager.GetString("NoTransctionsFound", resourceCulture);
            }
        }

        public static string OneTimeTransfer {
            get {
                return ResourceManager.GetString("OneTimeTransfer", resourceCulture);
            }
        }

        public static string Optional {
            get {
                return ResourceManager.GetString("Optional", resourceCulture);
            }
        }

        public static string PaymentHistory {
            get {
                return ResourceManager.GetString("PaymentHistory", resourceCulture);
            }
        }

        public static string Payee {
            get {
                return ResourceManager.GetString("Payee", resourceCulture);
            }
        }

        public static string PendingPayments {
            get {
                return ResourceManager.GetString("PendingPayments", resourceCulture);
            }
        }

        public static string Recurring {
            get {
                return ResourceManager.GetString("Recurring", resourceCulture);
            }
        }

        public static string Remaining {
            get {
                return ResourceManager.GetString("Remaining", resourceCulture);
            }
        }

        public static string RemainingFrequencyFormat {
            get {
                return ResourceManager.GetString("RemainingFrequencyFormat", resourceCulture);
            }
        }

        public static string RemainingFrequencyUntilCanceledFormat {
            get {
                return ResourceManager.GetString("RemainingFrequencyUntilCanceledFormat", resourceCulture);
            }
        }

        public static string RemainingFrequencyUntilEndDateFormat {
            get {
                return ResourceManager.GetString("RemainingFrequencyUntilEndDateFormat", resourceCulture);
            }
        }

        public static string ReviewTitle {
            get {
                return ResourceManager.GetString("ReviewTitle", resourceCulture);
            }
        }

        public static string Scheduled {
            get {
                return ResourceManager.GetString("Scheduled", resourceCulture);
            }
        }

        public static string ScheduledTransfersTitle {
            get {
                return ResourceManager.GetString("ScheduledTransfersTitle", resourceCulture);
            }
        }

        public static string SelectAccount {
            get {
                return ResourceManager.GetString("SelectAccount", resourceCulture);
            }
        }

        public static string SelectFrequency {
            get {
                return ResourceManager.GetString("SelectFrequency", resourceCulture);
            }
        }

        public static string SeriesCanceledFormat {
            get {
                return ResourceManager.GetString("SeriesCanceledFormat", resourceCulture);
            }
        }

        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }

        public static string ToAccount {
            get {
                return ResourceManager.GetString("ToAccount", resourceCulture);
            }
        }

        public static string TransferActivityTitle {
            get {
                return ResourceManager.GetString("TransferActivityTitle", resourceCulture);
            }
        }

        public static string TransferCanceledOnFormat {
            get {
                return ResourceManager.GetString("TransferCanceledOnFormat", resourceCulture);
            }
        }

        public static string TransferSeriesCanceledOnFormat {
            get {
                return ResourceManager.GetString("TransferSeriesCanceledOnFormat", resourceCulture);
            }
        }

        public static string TransferDetailTitle {
            get {
                return ResourceManager.GetString("TransferDetailTitle", resourceCulture);
            }
        }

        public static string TransferOn {
            get {
                return ResourceManager.GetString("TransferOn", resourceCulture);
            }
        }

        public static string TransfersTitle {
            get {
                return ResourceManager.GetString("TransfersTitle", resourceCulture);
            }
        }

        public static string Unsubmitted {
            get {
                return ResourceManager.GetString("Unsubmitted", resourceCulture);
            }
        }

        public static string UpcomingTransfers {
            get {
                return ResourceManager.GetString("UpcomingTransfers", resourceCulture);
            }
        }

        public static string Completed {
            get {
                return ResourceManager.GetString("Completed", resourceCulture);
            }
        }

        public static string FundsNotice1 {
            get {
                return ResourceManager.GetString("FundsNotice1", resourceCulture);
            }
        }

        public static string FundsNotice2 {
            get {
                return ResourceManager.GetString("FundsNotice2", resourceCulture);
            }
        }

        public static string MakeAnotherTransfer {
            get {
                return ResourceManager.GetString("MakeAnotherTransfer", resourceCulture);
            }
        }

        public static string TransferSubmitted {
            get {
                return ResourceManager.GetString("TransferSubmitted", resourceCulture);
            }
        }

        public static string ContinueUntilCancelled {
            get {
                return ResourceManager.GetString("ContinueUntilCancelled", resourceCulture);
            }
        }

        public static string EndAfter {
            get {
                return ResourceManager.GetString("EndAfter", resourceCulture);
            }
        }

        public static string EndOn {
            get {
                return ResourceManager.GetString("EndOn", resourceCulture);
            }
        }

        public static string Repeat {
            get {
                return ResourceManager.GetString("Repeat", resourceCulture);
            }
        }

        public static string EnterOccurrences {
            get {
                return ResourceManager.GetString("EnterOccurrences", resourceCulture);
            }
        }

        public static string SelectDate {
            get {
                return ResourceManager.GetString("SelectDate", resourceCulture);
            }
        }

        public static string EndAfterFormat {
            get {
                return ResourceManager.GetString("EndAfterFormat", resourceCulture);
            }
        }

        public static string EndOnFormat {
            get {
                return ResourceManager.GetString("EndOnFormat", resourceCulture);
            }
        }

        public static string RepeatsPlaceholder {
            get {
                return ResourceManager.GetString("RepeatsPlaceholder", resourceCulture);
            }
        }

        public static string ErrorRepeats {
            get {
                return ResourceManager.GetString("ErrorRepeats", resourceCulture);
            }
        }

        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }

        public static string ScheduledStatus {
            get {
                return ResourceManager.GetString("ScheduledStatus", resourceCulture);
            }
        }

        public static string TransferSubmittedToast {
            get {
                return ResourceManager.GetString("TransferSubmittedToast", resourceCulture);
            }
        }

        public static string ErrorEndDateBeforeStart {
            get {
                return ResourceManager.GetString("ErrorEndDateBeforeStart", resourceCulture);
            }
        }

        public static string TransferLoadFailed {
            get {
                return ResourceManager.GetString("TransferLoadFailed", resourceCulture);
            }
        }

        public static string TransferTryAgain {
            get {
                return ResourceManager.GetString("TransferTryAgain", resourceCulture);
            }
        }
    }
}

/*
 * Holds one bill-pay row, either scheduled or history, as filled in by BillPaymentsViewModel. Its
 * display values are read-only properties computed from IsSuccessful, PaymentStatusType and
 * DeliverByDate. The class raises no change notifications, so a bound cell shows these values as
 * they were when it read them.
 */
using System;
using Bank.Online.Payments;
using Xamarin.Forms;

namespace RalreLia.BillPay
{
    public class BillPaymentsModel
    {
        public DateTime PaymentDate { get; set; }

        public DateTime DeliverByDate { get; set; }

        public decimal Amount { get; set; }

        public string FromAccountLabel { get; set; }

        public string Memo { get; set; }

        public string Status { get; set; }

        public bool IsHistory { get; set; }

        public bool IsSuccessful { get; set; }

        /// <summary>
        /// Derived only from IsHistory, so a row is always exactly one of history or scheduled.
        /// </summary>
        public bool IsScheduled => !IsHistory;

        public bool IsPayeeAccountVisible { get; set; }

        public bool IsMemoAvailable { get; set; }

        public string PayeeAccountNameText { get; set; }

        public string Id { get; set; }

        public bool IsEmpty { get; set; }

        public string OccurranceId { get; set; }

        public string OccurrenceNonce { get; set; }

        /// <summary>
        /// IsSuccessful defaults to false, so a row whose flag is never set gets the error style
        /// and, below, red text and a visible icon.
        /// </summary>
        public Style ActivityMemoTextStyle => IsSuccessful ? StyleHelper.TransactionTableSubText : StyleHelper.TransactionTableSubTextError;

        public Color ActivityMemoTextColor => IsSuccessful ? Color.Black : Color.Red;

        public PaymentOutcomeType PaymentStatusType { get; set; }

        public bool DisplayFontAwesomeText => !IsSuccessful;

        /// <summary>
        /// A history row that is not successful yet has a Completed outcome gets the first icon;
        /// any other outcome gets the second.
        /// </summary>
        public string FontAwesomeText => (PaymentStatusType == PaymentOutcomeType.Completed) ? "\uF00D" : "\uF071";

        /// <summary>
        /// "MMM d, yyyy" gives an abbreviated month, the day without a leading zero and a
        /// four-digit year. The result follows the DeliverBy resource text and a space.
        /// </summary>
        public string DeliveryByText => $"{PaymentResources.DeliverBy} {DeliverByDate.ToString("MMM d, yyyy")}";
    }
}

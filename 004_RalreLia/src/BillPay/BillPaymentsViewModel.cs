/*
 * Splits a PaymentSearchCollection into a scheduled group and a history group, then exposes them
 * in GroupedPayment in that order. Scheduled rows take the schedule's amount and add to the
 * group's running total and remaining count. History rows take the occurrence's amount, a success
 * flag from the occurrence state and a localized status. Counts and FirstItem are taken before
 * placeholders are added, so an empty group gets a single IsEmpty row that is not counted.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Bank.Online.Payments;
using Bank.Online.Scheduling;
using Xamarin.Forms;
using ColorResources = RalreLia.ColorResources;

namespace RalreLia.BillPay
{
    public class BillPaymentsViewModel
    {
        /// <summary>
        /// The scheduled group. initCollections creates it with its header settings, and the
        /// constructor fills it.
        /// </summary>
        private GroupedBillPaymentsModel schdeuled;
        private GroupedBillPaymentsModel history;
        /// <summary>
        /// These public fields are set once in the constructor. They count real payments only,
        /// never the IsEmpty placeholders.
        /// </summary>
        public int NumberOfTransactions;
        public int NumberOfScheduledTransaction;
        public int NumberOfHistoryTransaction;
        /// <summary>
        /// Holds the first scheduled row if there is one, otherwise the first history row. It stays
        /// null when there are no payments.
        /// </summary>
        public BillPaymentsModel FirstItem;

        public ObservableCollection<GroupedBillPaymentsModel> GroupedPayment { get; set; }

        public BillPaymentsViewModel(PaymentSearchCollection payments)
        {
            // This must run first because the loop below adds rows to both groups and
            // GroupedPayment must exist.
            initCollections();

            // A null or empty collection skips the loop. Both groups stay empty, so each later
            // receives a placeholder row.
            if (payments != null && payments.Count > 0)
            {
                foreach (var payment in payments)
                {
                    // A Scheduled outcome is treated as not yet executed, so the payment goes to
                    // the scheduled group; every other outcome goes to history.
                    if (payment.Occurrence.Outcome.Type == PaymentOutcomeType.Scheduled)
                    {
                        schdeuled.Add(new BillPaymentsModel
                        {
                            OccurranceId = payment.Occurrence.Id,
                            DeliverByDate = payment.Occurrence.DeliverBy.Value,
                            PaymentDate = payment.Occurrence.ScheduledFor.Value,
                            Amount = payment.Schedule.Amount,
                            PayeeAccountNameText = payment.Schedule.Payee.Nickname,
                            FromAccountLabel = ScheduleTransferHelpers.GetAccountLabel(payment.Schedule.FromAccount.Nickname,
                                $"(...{payment.Schedule.FromAccount.Mask})", 20),
                            OccurrenceNonce = payment.Occurrence.Nonce,
                            PaymentStatusType = payment.Occurrence.Outcome.Type,
                            Memo = payment.Occurrence.Memo
                        });

                        // This keeps a running total for the header. For example, two scheduled
                        // payments of 25.00 and 40.50 give 65.50, which TotalPaymentsRemainingText
                        // then formats.
                        schdeuled.TotalPaymentsRemaining += payment.Schedule.Amount;
                        continue;
                    }

                    // Unlike scheduled rows, history rows use the occurrence amount, set
                    // OccurrenceNonce to an empty string and compute IsSuccessful.
                    history.Add(new BillPaymentsModel
                    {
                        IsHistory = true,
                        OccurranceId = payment.Occurrence.Id,
                        OccurrenceNonce = string.Empty,
                        DeliverByDate = payment.Occurrence.DeliverBy.Value,
                        PaymentDate = payment.Occurrence.ScheduledFor.Value,
                        Amount = payment.Occurrence.Amount,
                        PayeeAccountNameText = payment.Schedule.Payee.Nickname,
                        FromAccountLabel = ScheduleTransferHelpers.GetAccountLabel(payment.Schedule.FromAccount.Nickname,
                                $"(...{payment.Schedule.FromAccount.Mask})", 20),
                        PaymentStatusType = payment.Occurrence.Outcome.Type,
                        IsSuccessful = WasPaymentSuccessful(payment.Occurrence.State),
                        Memo = payment.Occurrence.Memo,
                        Status = PaymentStatus.ResourceManager.GetString(payment.Occurrence.Outcome.Type.ToString())
                    });
                }
            }

            // This is set once, after the loop. The header text then reads the resource text plus
            // the count, for example " (2)".
            schdeuled.PaymentsRemaining = schdeuled.Count;

            NumberOfScheduledTransaction = schdeuled.Count;
            NumberOfHistoryTransaction = history.Count;

            // This is checked before placeholders are added, so a placeholder never becomes
            // FirstItem.
            if (schdeuled.Count > 0)
            {
                FirstItem = schdeuled[0];
            }
            else if (history.Count > 0)
            {
                FirstItem = history[0];
            }

            NumberOfTransactions = schdeuled.Count + history.Count;

            // Adds a placeholder flagged IsEmpty so the group still has a row to show. It is added
            // after the counts, which therefore stay at zero.
            if (schdeuled.Count == 0)
            {
                schdeuled.Add(new BillPaymentsModel
                {
                    IsEmpty = true
                });
            }

            if (history.Count == 0)
            {
                history.Add(new BillPaymentsModel
                {
                    IsHistory = true,
                    IsEmpty = true
                });
            }

            // The scheduled group is added first, so it always precedes history in the list.
            GroupedPayment.Add(schdeuled);
            GroupedPayment.Add(history);
        }

        /// <summary>
        /// InProgress counts as successful as well as Complete; any other state is treated as a
        /// failure.
        /// </summary>
        private static bool WasPaymentSuccessful(TaskOccurrenceState pType)
        {
            if (pType == TaskOccurrenceState.InProgress || pType == TaskOccurrenceState.Complete)
            {
                return true;
            }

            return false;
        }

        private void initCollections()
        {
            GroupedPayment = new ObservableCollection<GroupedBillPaymentsModel>();

            // The scheduled header shows the payment row and hides the title row. GroupHeaderLabel
            // is not set here, so it stays null.
            schdeuled = new GroupedBillPaymentsModel
            {
                GroupHeaderStyle = StyleHelper.CardTitle,
                GroupHeaderBackColor = Color.White,
                GroupHeaderTextColor = Color.Black,

                GroupHeaderPaymentVisible = true,
                GroupHeaderHistoryVisible = false,
                GroupHeightRequest = 35,
                TotalPaymentsRemaining = 0.0M
            };

            // The history header has the reverse flags and a title from
            // TransfersResources.PaymentHistory. Its TotalPaymentsRemaining stays at 0, so its
            // total text is empty.
            history = new GroupedBillPaymentsModel
            {
                GroupHeaderStyle = StyleHelper.TransactionTableTitle,
                GroupHeaderBackColor = Color.Black,
                GroupHeaderTextColor = Color.White,
                GroupHeaderLabel = TransfersResources.PaymentHistory,

                GroupHeaderPaymentVisible = false,
                GroupHeaderHistoryVisible = true,
                GroupHeightRequest = 35
            };
        }
    }
}

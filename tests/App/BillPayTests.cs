/*
 * Walks a bill payment through choosing a payee and an account, verifying, sending, the scheduled
 * list, its detail page and cancellation, and checks that incomplete input keeps the app on the
 * entry page. After the key steps the schedule stored by the bank service is compared with what
 * the app shows, so the payee, amount and date on screen must match what was sent.
 */
using System;
using System.Globalization;
using System.Linq;
using BankService;
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class BillPayTests
    {
        readonly PhoneFixture fixture;

        public BillPayTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>A business day a week or more ahead: the app refuses weekends for a payment date.</summary>
        static DateTime NextBusinessDay()
        {
            // Starting seven days out, the loop moves past Saturday and Sunday only, so it shifts
            // the date by at most two days; a Saturday start steps to Sunday, then Monday.
            DateTime day = DateTime.Today.AddDays(7);
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
            {
                day = day.AddDays(1);
            }

            return day;
        }

        [Fact]
        public void PayAPayeeSeeItScheduledThenCancelItIntoTheHistory()
        {
            using (var phone = fixture.SignIn(out _))
            {
                string screen = phone.Do("tap BillPayMenuAndTitle");
                Assert.Contains("== BillPayPage", screen);
                Assert.Contains("NoPaymentsScheduled", screen);
                Assert.Contains("Water | $120.00", screen);

                phone.Do("tap ScheduleAPayment");
                Assert.Contains("== PayeeSelectionPage", phone.Do("tap PayeeLabel"));
                phone.Do("tap Electric");
                Assert.Contains("Everyday Checking", phone.Do("tap From"));
                phone.Do("tap Everyday Checking");
                phone.Do("type PaymentModalPage_Amount 31.17");
                // The date is fixed once and reused for the picker, the schedule check and the
                // dates formatted on later pages, so all of them compare the same day.
                DateTime sendOn = NextBusinessDay();
                phone.Do("tap SendOn");
                // The picker takes the date as yyyy-MM-dd in the invariant culture, whatever the
                // machine's locale.
                phone.Do("pick SendOn " + sendOn.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                phone.Do("type PaymentModalPage_Memo acct 77");
                screen = phone.Do("tap NextTransferButton");
                Assert.Contains("== PaymentVerifyModalPage", screen);
                Assert.Contains("[PaymentVerifyModalPage_Payee]: Electric", screen);
                Assert.Contains("Unsubmitted", screen);

                screen = phone.Do("tap SendPaymentButton");
                Assert.Contains("[PaymentVerifyModalPage_Status]: ScheduledStatus", screen);
                // Single throws unless exactly one payment schedule of 31.17 exists, so a second
                // submission of this payment would fail here.
                var schedule = fixture.Service.Bank().FindUser("alice").Schedules.Single(s => s.Kind == "payment" && s.Amount == 31.17m);
                // sendOn comes from DateTime.Today and has no time part, so the service must have
                // stored the day with a midnight time for this to match.
                Assert.Equal(sendOn, schedule.Start);
                Assert.Equal("Active", schedule.State);

                // Scheduled on the bill pay page, with its detail.
                screen = phone.Do("tap Close");
                Assert.Contains("group: PendingPayments (1)", screen);
                Assert.Contains("| $31.17 |", screen);
                Assert.Contains("PayeeLabel_Colon | Electric | AccountLabel_Colon | Everyday Checking", screen);
                screen = phone.Do("tap Electric");
                Assert.Contains("== BillPayDetailPage", screen);
                Assert.Contains("[BillPayDetailPage_SendOnDate]: " + sendOn.ToString("MMM d, yyyy", CultureInfo.InvariantCulture), screen);
                Assert.Contains("[BillPayDetailPage_Memo]: acct 77", screen);
                Assert.Contains("[BillPayDetailPage_Status]: Scheduled", screen);

                // Cancelled: it leaves the scheduled list for the history.
                Assert.Contains("== BillPayCancelDialogPage", phone.Do("tap CancelButton"));
                screen = phone.Do("tap AcceptStack");
                Assert.Contains("NoPaymentsScheduled", screen);
                Assert.Contains("Electric | $31.17 |", screen);
                // Only the day of the month is matched on the history row; the screen reads
                // Canceled while the service's State reads Cancelled.
                Assert.Contains(" | " + sendOn.ToString("dd", CultureInfo.InvariantCulture) + " | Canceled", screen);
                // schedule is the record read before the cancellation, so its new State proves the
                // service changed that same record.
                Assert.Equal("Cancelled", schedule.State);
                screen = phone.Do("tap Electric");
                Assert.Contains("[BillPayDetailPage_Status]: Canceled", screen);
            }
        }

        [Fact]
        public void APaymentWithoutPayeeOrAmountOrOnAWeekendIsRefused()
        {
            using (var phone = fixture.SignIn(out _))
            {
                phone.Do("tap BillPayMenuAndTitle");
                phone.Do("tap ScheduleAPayment");
                string screen = phone.Do("tap NextTransferButton");
                Assert.Contains("ErrorNoPayee", screen);
                Assert.Contains("ErrorAmount", screen);

                phone.Do("tap PayeeLabel");
                phone.Do("tap Electric");
                screen = phone.Do("tap NextTransferButton");
                Assert.Contains("== PaymentModalPage", screen);
                Assert.DoesNotContain("ErrorNoPayee", screen);
                // With the payee chosen, only the amount error remains and the app stays on the
                // entry page.
                Assert.Contains("ErrorAmount", screen);

                // Starting from tomorrow, the loop reaches a Saturday within seven days, so the
                // date is always a weekend day and never today.
                DateTime saturday = DateTime.Today.AddDays(1);
                while (saturday.DayOfWeek != DayOfWeek.Saturday)
                {
                    saturday = saturday.AddDays(1);
                }

                phone.Do("tap SendOn");
                phone.Do("pick SendOn " + saturday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                Assert.Contains("ErrorInvalidDate", phone.Do("tap NextTransferButton"));
            }
        }
    }
}

/*
 * Drives the phone's transfer form from checking to savings. It covers a completed one-time
 * transfer, a weekly recurring series that is skipped once and then cancelled, and the refusal of
 * bad amounts. Each test reads balances from the fixture's bank before signing in, so every
 * expectation is relative to whatever earlier tests in the "Phone" collection left behind. After
 * the phone session ends, the bank objects are checked directly to confirm what the screens
 * showed.
 */
using System;
using System.Globalization;
using System.Linq;
using BankService;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// Tests in the same xUnit collection run one at a time, which keeps the shared bank's balances
    /// stable during a test.
    /// </summary>
    [Collection("Phone")]
    public class TransferTests
    {
        readonly PhoneFixture fixture;

        public TransferTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>The transfer form with checking as the source and savings as the destination.</summary>
        static void OpenForm(Phone.Host phone, string amount)
        {
            // Accounts are picked by the text shown in the pickers. The From list spells checking
            // in capitals, while the To list uses title case.
            phone.Do("tap TransfersMenuAndTitle");
            phone.Do("tap Transfers_Button_MakeATransfer");
            phone.Do("tap From");
            phone.Do("tap EVERYDAY CHECKING");
            phone.Do("tap To");
            phone.Do("tap Rainy Day Savings");
            phone.Do("type Transfers_Transfer_Amount " + amount);
        }

        [Fact]
        public void OneTimeTransferMovesTheMoneyAndShowsInBothHistories()
        {
            var alice = fixture.Service.Bank().FindUser("alice");
            // The balances are taken before any tap, so the assertions work for any starting
            // amounts. For example, if checking starts at 500, the screens must show Money(475).
            decimal checking = alice.FindAccount(1001).Balance, savings = alice.FindAccount(1002).Balance;
            using (var phone = fixture.SignIn(out _))
            {
                OpenForm(phone, "25");
                phone.Do("type Transfers_Transfer_Memo rent");
                // Next opens the review dialog. Nothing is sent until Send is tapped.
                Assert.Contains("== TransferVerifyModalPage \"ReviewTitle\"", phone.Do("tap NextTransferButton"));
                string screen = phone.Do("tap SendTransferButton");
                Assert.Contains("[Transfers_ReviewTransfer_Status]: Completed", screen);
                Assert.Contains("AvailableBalance: $" + PhoneFixture.Money(checking - 25), screen);
                Assert.Contains("AvailableBalance: $" + PhoneFixture.Money(savings + 25), screen);

                screen = phone.Do("tap Close");
                // Closing the confirmation lands on the checking history, which lists the outgoing
                // 25.00 against the account mask.
                Assert.Contains("Everyday Checking LongAccountMaskTextFormat x0987 | $25.00", screen);

                screen = phone.Do("back");
                // Going back shows the overview. Both account lines are matched after
                // PhoneFixture.Dollars has processed the screen text.
                Assert.Contains("EVERYDAY CHECKING | AccountMaskOverview x0987 | $" + PhoneFixture.Money(checking - 25), PhoneFixture.Dollars(screen));
                Assert.Contains("RAINY DAY SAVINGS | AccountMaskOverview x0995 | $" + PhoneFixture.Money(savings + 25), PhoneFixture.Dollars(screen));
                screen = phone.Do("tap RAINY DAY SAVINGS");
                // The newest savings row is dated today, written in en-US as abbreviated month, "
                // | ", then day. The memo is appended after " - ".
                Assert.Contains("row 1: " + DateTime.Today.ToString("MMM | d", CultureInfo.GetCultureInfo("en-US")) + " | TRANSFER FROM Everyday Checking x0987 - rent | Transfer | $25.00", PhoneFixture.Dollars(screen));
            }

            Assert.Equal(checking - 25, alice.FindAccount(1001).Balance);
            Assert.Equal(savings + 25, alice.FindAccount(1002).Balance);
            // Checking records the transfer as a debit of -25 whose description names the
            // destination account.
            Assert.Contains(alice.FindAccount(1001).Transactions, t => t.Amount == -25 && t.Description.Contains("TRANSFER TO Rainy Day Savings"));
        }

        [Fact]
        public void RecurringTransferIsScheduledWithItsNextDateSkippedOnceAndCancelled()
        {
            var alice = fixture.Service.Bank().FindUser("alice");
            decimal checking = alice.FindAccount(1001).Balance;
            // The first run is nine days ahead, so it is in the future and is scheduled rather
            // than sent at once.
            DateTime first = DateTime.Today.AddDays(9);
            string shown = first.ToString("MMM d, yyyy", CultureInfo.GetCultureInfo("en-US"));
            using (var phone = fixture.SignIn(out _))
            {
                OpenForm(phone, "10");
                phone.Do("toggle Transfers_Transfer_Recurring");
                phone.Do("tap Frequency");
                phone.Do("tap FrequencyWeekly");
                phone.Do("pick TransferOn " + first.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                phone.Do("tap Repeat");
                phone.Do("tap ContinueUntilCancelled");
                phone.Do("tap NextTransferButton");
                Assert.Contains("[Transfers_ReviewTransfer_Status]: ScheduledStatus", phone.Do("tap SendTransferButton"));

                string screen = phone.Do("tap Close");
                // Finds the history row for that date and amount. FirstOrDefault gives null when
                // none matches, and the assertion then prints the whole screen as its message.
                string row = screen.Split('\n').FirstOrDefault(l => l.Contains(": " + shown + " |") && l.Contains("| $10.00 |"));
                Assert.True(row != null, screen);
                Assert.Contains("RemainingFrequencyUntilCanceledFormat", row);

                // A row line starts with its label before the first ':' (for example "row 3"), and
                // that label is what gets tapped.
                screen = phone.Do("tap " + row.Trim().Split(':')[0]);
                Assert.Contains("== TransferDetailPage", screen);
                Assert.Contains("label: " + shown, screen);
                // The coming dates, as DateFormat_Mddyy spells them (M/dd/yy).
                Assert.Contains("label: " + first.AddDays(7).ToString("M/dd/yy"), screen);

                // Skipping the next one moves the series on by a week.
                phone.Do("tap CancelButton");
                phone.Do("tap CancelNextScheduledTransfer");
                screen = phone.Do("tap CancelTransferButton");
                // Skipping one run moves the next date a week on. If the first run falls nine days
                // ahead, the next shown run falls sixteen days ahead.
                shown = first.AddDays(7).ToString("MMM d, yyyy", CultureInfo.GetCultureInfo("en-US"));
                row = screen.Split('\n').FirstOrDefault(l => l.Contains(": " + shown + " |") && l.Contains("| $10.00 |"));
                Assert.True(row != null, screen);
                Assert.Contains("NextSeriesCanceledFormat", screen);

                phone.Do("tap " + row.Trim().Split(':')[0]);
                phone.Do("tap CancelButton");
                phone.Do("tap CancelEntireSeries");
                screen = phone.Do("tap CancelSeries");
                Assert.Contains("toast (success): TransactionCanceled", screen);
                // Once the series is cancelled, no row for that next date remains.
                Assert.DoesNotContain(": " + shown + " |", screen);
                Assert.Contains("SeriesCanceledFormat", screen);
            }

            // Scheduled runs never executed, so checking is unchanged.
            Assert.Equal(checking, alice.FindAccount(1001).Balance);
        }

        [Fact]
        public void ZeroAndMoreThanTheBalanceAreRefused()
        {
            var alice = fixture.Service.Bank().FindUser("alice");
            decimal checking = alice.FindAccount(1001).Balance;
            using (var phone = fixture.SignIn(out _))
            {
                // The amount 0 is refused on the form itself: the error shows and the page stays
                // the transfer form.
                OpenForm(phone, "0");
                string screen = phone.Do("tap NextTransferButton");
                Assert.Contains("ErrorAmount", screen);
                Assert.Contains("== TransferModelPage", screen);

                // Retyping on the still-open form keeps From and To. The invariant culture makes
                // sure a '.' separator is typed, so a balance of 500.00 becomes "501.00". This
                // amount passes the form and is refused only when sent.
                phone.Do("type Transfers_Transfer_Amount " + (checking + 1).ToString(CultureInfo.InvariantCulture));
                phone.Do("tap NextTransferButton");
                screen = phone.Do("tap SendTransferButton");
                Assert.Contains("alert: BadRequestTitle: The transfer is more than the available balance of Everyday Checking ($" + PhoneFixture.Money(checking) + ").", screen);
            }

            // The refused transfer leaves the balance untouched.
            Assert.Equal(checking, alice.FindAccount(1001).Balance);
        }
    }
}

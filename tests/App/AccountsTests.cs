/*
 * Drives the phone app through the shared fixture and checks the account overview and one
 * account's activity list against the bank service's own records. Each step sends a text command
 * with phone.Do, and the assertions run on the screen text that command returns.
 */
using System;
using System.Globalization;
using System.Linq;
using BankService;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// Classes in the "Phone" collection share one PhoneFixture and, under xUnit, never run in
    /// parallel, so changes one test makes to the bank stay in place for the tests after it.
    /// </summary>
    [Collection("Phone")]
    public class AccountsTests
    {
        readonly PhoneFixture fixture;

        public AccountsTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void OverviewListsEveryAccountWithItsBalanceAndARowOpensItsActivity()
        {
            using (var phone = fixture.SignIn(out string screen))
            {
                var alice = fixture.Service.Bank().FindUser("alice");
                foreach (var account in alice.Accounts)
                {
                    // The expected row is built from the service's account, so a wrong nickname,
                    // mask or balance on screen fails here; the nickname is shown in upper case.
                    Assert.Contains(account.Nickname.ToUpperInvariant() + " | AccountMaskOverview " + account.Mask + " | $" + PhoneFixture.Money(account.Balance), PhoneFixture.Dollars(screen));
                }

                screen = phone.Do("tap EVERYDAY CHECKING");
                Assert.Contains("== AccountActivityPage", screen);
                Assert.Contains("label: Everyday Checking", screen);
                // Newest first.
                int check = PhoneFixture.Dollars(screen).IndexOf("| CHECK | Check | $250.00", StringComparison.Ordinal);
                int payroll = PhoneFixture.Dollars(screen).IndexOf("| PAYROLL DIRECT DEPOSIT | Deposit | $1,850.00", StringComparison.Ordinal);
                // IndexOf returns -1 when a row is missing, so check > 0 also proves the check row
                // is listed; payroll > check puts the older deposit below it.
                Assert.True(check > 0 && payroll > check, screen);
            }
        }

        [Fact]
        public void SearchAndFilterNarrowTheActivityAndASearchWithoutMatchesListsNothing()
        {
            using (var phone = fixture.SignIn(out _))
            {
                phone.Do("tap EVERYDAY CHECKING");
                phone.Do("type Search WATER");
                string screen = phone.Do("enter");
                Assert.Contains("row 1: Nov | 7 | CITY WATER UTILITY | Bill Payment | $120.00", PhoneFixture.Dollars(screen));
                // No second row means the search left exactly one match.
                Assert.DoesNotContain("row 2:", screen);
                Assert.DoesNotContain("GROCERY MARKET", screen);

                phone.Do("type Search zzzz");
                screen = phone.Do("enter");
                // With no match, not even a first row is listed.
                Assert.DoesNotContain("row 1:", screen);

                // Clearing the search brings the whole list back; the deposits filter keeps the credits only.
                phone.Do("type Search \"\"");
                screen = phone.Do("show");
                Assert.Contains("GROCERY MARKET #118", screen);
                phone.Do("tap FilterAll");
                screen = phone.Do("tap FilterDeposits");
                Assert.Contains("PAYROLL DIRECT DEPOSIT", screen);
                Assert.DoesNotContain("GROCERY MARKET", screen);
                Assert.DoesNotContain("CITY WATER UTILITY", screen);
            }
        }
    }
}

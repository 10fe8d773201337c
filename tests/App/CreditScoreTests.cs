/*
 * Enrols the signed-in user in credit score tracking through the terms and the last-four-digit
 * check, checks the score, its update date and a factor derived from the oldest account, then
 * unenrols. A wrong set of digits is refused first, and the user may try again on the same flow.
 */
using System;
using System.Linq;
using BankService;
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class CreditScoreTests
    {
        readonly PhoneFixture fixture;

        public CreditScoreTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void TermsThenSsnShowTheScoreAndItsFactorsThenUnenroll()
        {
            using (var phone = fixture.SignIn(out _))
            {
                Assert.Contains("== CreditScoreTermsPage", phone.Do("tap MobileAds_CreditScoreAd"));
                Assert.Contains("== EnterSSNPage", phone.Do("tap AgreeTermsButton"));

                // Digits that are not alice's last four are refused, and she may try again.
                phone.Do("type SSN 1111");
                Assert.Contains("== InvalidSSNEntryPage", phone.Do("tap AcceptStack"));
                phone.Do("type SSN 4821");
                string screen = phone.Do("tap AcceptStack");

                Assert.Contains("== MainScoreTrackerPage", screen);
                Assert.Contains("label: 721", screen);
                Assert.Contains("UpdatedText 12/01/2026", screen);
                Assert.Contains("Long banking history", screen);

                screen = phone.Do("tap CreditScorePositiveText");
                Assert.Contains("== ScoreFactorsPage", screen);
                // Age of the earliest Opened date in years of 365.25 days; for example 3,653 days
                // gives 10.0. The format 0 below rounds, so 9.6 years is also shown as 10.
                var years = (DateTime.Today - fixture.Service.Bank().FindUser("alice").Accounts.Min(a => a.Opened)).TotalDays / 365.25;
                Assert.Contains($"Your oldest account is {years:0} years old.", screen);

                // Closed, the overview keeps the score; its details open the tracker again.
                phone.Do("back");
                screen = phone.Do("tap DoneCommand");
                Assert.Contains("== AccountOverviewPage", screen);
                // Closing the tracker keeps the score on the overview.
                Assert.Contains("[#scoreValue]: 721", screen);
                Assert.Contains("== MainScoreTrackerPage", phone.Do("tap showDetails"));

                Assert.Contains("== UnEnrollPage", phone.Do("tap UnEnrollText"));
                screen = phone.Do("tap AcceptStack");
                Assert.Contains("== AccountOverviewPage", screen);
                // Unenrolling leaves CreditScoreEnrolled null in the bank service.
                Assert.Null(fixture.Service.Bank().FindUser("alice").CreditScoreEnrolled);
            }
        }
    }
}

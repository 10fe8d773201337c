/*
 * Checks the loan application flow on a signed-in phone. The home improvement choice keeps Start
 * Application disabled until an amount option is picked. Starting then shows a notice whose OK
 * opens that option's external link and returns to the loan page instead of the selection page. A
 * second loan type goes through the same notice to its own link.
 */
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class LoanTests
    {
        readonly PhoneFixture fixture;

        public LoanTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void HomeImprovementLoanAsksForAnAmountAndTheNoticeBeforeTheApplication()
        {
            using (var phone = fixture.SignIn(out _))
            {
                phone.Do("tap MainMenu_More");
                string screen = phone.Do("tap LoanApplicationTitle");
                Assert.Contains("== LoanApplicationPage", screen);
                Assert.Contains("tap link: TrailerTextURLSearch", screen);
                // Tapping the trailer phone link opens the dialer, and the following taps still
                // act on the loan page.
                Assert.Contains("opened dialer: TrailerTextPhone", phone.Do("tap TrailerTextPhone"));
                phone.Do("tap HomeImprovementLoan");
                screen = phone.Do("tap HomeLoanApply");
                Assert.Contains("== HomeImprovementLoanSelectionPage", screen);
                Assert.Contains("StartApplicationText (disabled)", screen);

                phone.Do("tap HomeImprovementMoreThan2500");
                screen = phone.Do("tap StartApplicationButton");
                Assert.Contains("LoanSpeedBumpTitle", screen);

                screen = phone.Do("tap OK");
                Assert.Contains("opened link: https://www.bank.example/HomeImprovementMoreThan2500URL", screen);
                Assert.Contains("== LoanApplicationPage", screen);
                // Confirms that the selection page is no longer on screen once the link has been
                // opened.
                Assert.DoesNotContain("== HomeImprovementLoanSelectionPage", screen);

                phone.Do("tap ReliLoan");
                phone.Do("tap ReliLoanApply");
                Assert.Contains("opened link: https://www.bank.example/ReLiUnSecuredURL", phone.Do("tap OK"));
            }
        }
    }
}

using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class SignInTests
    {
        readonly PhoneFixture fixture;

        public SignInTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void StartShowsTheLoginPageWithTheCurrentNotice()
        {
            using (var phone = fixture.StartPhone(out string screen))
            {
                Assert.Contains("== LoginPage", screen);
                Assert.Contains("Online banking will be unavailable", screen);
            }
        }

        [Fact]
        public void EmptyFieldsAndAWrongPasswordAreRefused()
        {
            using (var phone = fixture.StartPhone(out _))
            {
                Assert.Contains("alert: InvalidCredentialsTitle: UserPassEmpty", phone.Do("tap LoginButton"));
                phone.Do("ok");
                phone.Do("type Login_Username alice");
                phone.Do("type Login_Password wrong");
                string screen = phone.Do("tap LoginButton");

                Assert.Contains("The username or password you entered is incorrect.", screen);
                Assert.Contains("== LoginPage", screen);
            }
        }

        [Fact]
        public void PasswordThenSecurityQuestionAndOfferOpenTheAccounts()
        {
            using (var phone = fixture.StartPhone(out _))
            {
                phone.Do("type Login_Username alice");
                phone.Do("type Login_Password Spring#2024");
                string screen = phone.Do("tap LoginButton");
                Assert.Contains("== SecurityChallengeEntryPage", screen);

                // The service picks one of the user's questions for each sign-in.
                string answer = screen.Contains("first pet") ? "biscuit" : "tucson";
                phone.Do("type SecurityChallengeEntryPage_AnswerTextBox " + answer);
                screen = phone.Do("tap SecurityChallengeEntryPage_LoginButton");

                // First sign-in on a device with a fingerprint reader: the biometrics offer, then the accounts.
                Assert.Contains("== ActivateBioMetricsCSPage", screen);
                screen = phone.Do("tap SkipButtonText");
                Assert.Contains("== AccountOverviewPage", screen);
                Assert.Contains("EVERYDAY CHECKING", screen);
                Assert.Contains("2,450.75", screen);
            }
        }
    }
}

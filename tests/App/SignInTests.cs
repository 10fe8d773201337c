/*
 * Exercises sign-in and session handling against the bank service: the start notice, empty and
 * wrong credentials, a password followed by a security question, the update page for an obsolete
 * version, one-time codes sent to a chosen contact, the add email offer, logout, and two kinds of
 * session expiry. Tests that change shared service state, such as version strings, a user's emails
 * or the session length, restore it in finally so other tests in the collection see the usual
 * values. SignInWithCode runs the code sign-in up to the first page after the code, and the caller
 * skips the biometrics offer if it shows.
 */
using System.Linq;
using BankService;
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
                // With both fields empty, the alert shows the empty-credentials text; ok dismisses
                // it before typing.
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
            // The service offers biometrics until declined; other tests' sign-ins decline it.
            fixture.Service.Bank().FindUser("alice").DeclinedOffers.Remove("biometrics");
            // Removing the decline first makes the offer page appear here regardless of which
            // tests ran earlier.
            using (var phone = fixture.StartPhone(out _))
            {
                phone.Do("type Login_Username alice");
                phone.Do("type Login_Password Spring#2024");
                string screen = phone.Do("tap LoginButton");
                Assert.Contains("== SecurityChallengeEntryPage", screen);

                // The service picks one of the user's questions for each sign-in.
                string answer = screen.Contains("first pet") ? "biscuit" : "tucson";
                // The answer is matched to whichever question appears; any question not about a
                // first pet gets the second answer.
                phone.Do("type SecurityChallengeEntryPage_AnswerTextBox " + answer);
                screen = phone.Do("tap SecurityChallengeEntryPage_LoginButton");

                // First sign-in on a device with a fingerprint reader: the biometrics offer, then the accounts.
                Assert.Contains("== ActivateBioMetricsCSPage", screen);
                screen = phone.Do("tap SkipButtonText");
                Assert.Contains("== AccountOverviewPage", screen);
                Assert.Contains("EVERYDAY CHECKING", screen);
            }
        }

        [Fact]
        public void StartShowsTheUpdatePageWhenTheServiceSaysTheVersionIsObsolete()
        {
            var version = fixture.Service.Bank().Version;
            // The original strings are saved first so the finally block can put them back.
            string current = version.Current, obsolete = version.Obsolete;
            // Both version strings are raised to the same value before the phone starts.
            version.Current = version.Obsolete = "99.0.0.0";
            // The app checks its version once per process; this start is a new process.
            RalreLia.App.CheckAppVersion = false;
            try
            {
                using (var phone = fixture.StartPhone(out string screen))
                {
                    Assert.Contains("== AppUpdateAvailablePage", screen);
                    screen = phone.Do("tap UpdateAvailableCancelButtonText");
                    Assert.DoesNotContain("AppUpdateAvailablePage", screen);
                    Assert.Contains("== LoginPage", screen);
                }
            }
            finally
            {
                // Restored even if an assertion fails, because later starts in the collection read
                // the same service version.
                version.Current = current;
                version.Obsolete = obsolete;
            }
        }

        /// <summary>
        /// bruno signs in with a one-time code sent to the contact he picks, up to the first offer.
        /// </summary>
        string SignInWithCode(Phone.Host phone, string contactRow)
        {
            phone.Do("type Login_Username bruno");
            phone.Do("type Login_Password Harbor!88");
            // The first LoginButton tap lands on the code request page, and a second tap there
            // asks for the list of contacts.
            Assert.Contains("== RequestCodePage", phone.Do("tap LoginButton"));
            string screen = phone.Do("tap LoginButton");
            Assert.Contains("== ListChallengeContactsPage", screen);
            // contactRow is the masked contact exactly as the list shows it, and it is used
            // directly as the tap target.
            screen = phone.Do("tap " + contactRow);
            Assert.Contains("== SecurityChallengeEntryPage", screen);
            Assert.Contains("We sent an access code to", screen);
            // The code is read from the service's user record, where LastAccessCode holds the one
            // issued for this sign-in.
            string code = fixture.Service.Bank().FindUser("bruno").LastAccessCode;
            phone.Do("type SecurityChallengeEntryPage_AnswerTextBox " + code);
            return phone.Do("tap SecurityChallengeEntryPage_LoginButton");
        }

        [Fact]
        public void OneTimeCodeBySmsOpensTheAccounts()
        {
            using (var phone = fixture.StartPhone(out _))
            {
                string screen = SignInWithCode(phone, "***-***-0177");
                // Whether the biometrics offer appears depends on earlier sign-ins against the
                // service, so it is skipped only when shown.
                if (screen.Contains("== ActivateBioMetricsCSPage"))
                {
                    screen = phone.Do("tap SkipButtonText");
                }

                Assert.Contains("== AccountOverviewPage", screen);
                Assert.Contains("MAIN CHECKING", screen);
            }
        }

        [Fact]
        public void AProfileWithoutEmailIsOfferedToAddOne()
        {
            var bruno = fixture.Service.Bank().FindUser("bruno");
            // ToList copies the emails before Clear, so the finally block can put the same entries
            // back.
            var emails = bruno.Emails.ToList();
            bruno.Emails.Clear();
            try
            {
                using (var phone = fixture.StartPhone(out _))
                {
                    string screen = SignInWithCode(phone, "***-***-0177");
                    if (screen.Contains("== ActivateBioMetricsCSPage"))
                    {
                        screen = phone.Do("tap SkipButtonText");
                    }

                    Assert.Contains("== AddEmailOfferPage", screen);
                    phone.Do("type Add_Email_Address_Text bruno.new@example.com");
                    screen = phone.Do("tap Add_Email_Offer_Submit_Button");
                    Assert.Contains("== AccountOverviewPage", screen);
                    // The new address is checked on the service user, not only on screen.
                    Assert.Contains(bruno.Emails, e => e.Address == "bruno.new@example.com");
                }
            }
            finally
            {
                // Clear followed by AddRange drops the address added by the test and restores the
                // saved list.
                bruno.Emails.Clear();
                bruno.Emails.AddRange(emails);
            }
        }

        [Fact]
        public void LogoutFromTheMenuConfirmsInThePopupStandInAndEndsTheSession()
        {
            using (var phone = fixture.SignIn(out _))
            {
                string screen = phone.Do("tap MainMenu_More");
                Assert.Contains("tap: Logout", screen);
                screen = phone.Do("tap Logout");
                // The confirmation is shown as a popup over the page; after Yes, no popup marker
                // remains.
                Assert.Contains("(popup 1)", screen);
                Assert.Contains("== SytadorDialogPage", screen);
                screen = phone.Do("tap Yes");
                Assert.Contains("== LoginPage", screen);
                Assert.DoesNotContain("(popup", screen);
            }
        }

        [Fact]
        public void ResumingAfterSixteenMinutesAsleepReturnsToLogin()
        {
            using (var phone = fixture.SignIn(out _))
            {
                // sleep 16 sends the phone to sleep for sixteen minutes, and on waking the expiry
                // alert is shown.
                string screen = phone.Do("sleep 16");
                Assert.Contains("Your session has expired. Please sign in again.", screen);
                screen = phone.Do("ok");
                Assert.Contains("== LoginPage", screen);
            }
        }

        [Fact]
        public void ASessionThatExpiredOnTheServiceReturnsToLogin()
        {
            var bank = fixture.Service.Bank();
            // The original session length is saved so the finally block can restore it.
            int minutes = bank.SessionMinutes;
            using (var phone = fixture.SignIn(out _))
            {
                try
                {
                    // A zero-minute session makes the app's next request come back expired from
                    // the service.
                    bank.SessionMinutes = 0;
                    string screen = phone.Do("tap EVERYDAY CHECKING");
                    Assert.Contains("Your session has expired. Please sign in again.", screen);
                }
                finally
                {
                    // Restored before ok is sent, so later sign-ins in the collection get the
                    // normal length even if the assertion fails.
                    bank.SessionMinutes = minutes;
                }

                Assert.Contains("== LoginPage", phone.Do("ok"));
            }
        }
    }
}

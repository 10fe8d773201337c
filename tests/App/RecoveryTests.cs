/*
 * Covers two ways of changing a password and proves each one by signing in on a fresh phone. The
 * first is a forgotten password reset using the temporary password the bank service generates. The
 * second is a change from the security page, which is first refused by the complexity rule and
 * then by a wrong current password. The LogIn helper types the credentials, taps sign in and skips
 * the biometrics offer if it appears, then returns the resulting screen. The service's user
 * records are read directly to get the temporary password and to confirm that a refused change
 * left the stored password as it was.
 */
using BankService;
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class RecoveryTests
    {
        readonly PhoneFixture fixture;

        public RecoveryTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Opens the app on a new phone and signs in with a password, skipping the biometrics offer.</summary>
        string LogIn(Phone.Host phone, string user, string password)
        {
            // Expects the login page to be on screen; callers use this right after StartPhone or
            // after dismissing an error with ok.
            phone.Do("type Login_Username " + user);
            phone.Do("type Login_Password " + password);
            string screen = phone.Do("tap LoginButton");
            // The offer shows on some sign-ins and not on others, so it is skipped only when its
            // page is on screen; otherwise the screen is returned as it is.
            if (screen.Contains("== ActivateBioMetricsCSPage"))
            {
                screen = phone.Do("tap SkipButtonText");
            }
            return screen;
        }

        [Fact]
        public void ForgottenPasswordIsResetWithTheTemporaryPasswordAndTheNewOneSignsIn()
        {
            using (var phone = fixture.StartPhone(out _))
            {
                Assert.Contains("== RequestTemporaryPasswordPage", phone.Do("tap ForgotPasswordTitleText"));
                phone.Do("type Login_Username carmen");
                string screen = phone.Do("tap ForgotPassword_Submit_Button");
                Assert.Contains("== ResetForgotPasswordPage", screen);

                // The bank sent the temporary password to carmen's email.
                string temporary = fixture.Service.Bank().FindUser("carmen").TemporaryPassword;
                // The anchors require exactly eight digits before the value is typed back into the
                // app.
                Assert.Matches("^[0-9]{8}$", temporary);
                phone.Do("type Temporary_Password " + temporary);
                screen = phone.Do("tap ForgotPassword_Submit_Button");
                Assert.Contains("== ChangePasswordChallengeAndFeaturePage", screen);

                // On this page the new password goes into the Login_Username field and its repeat
                // into Confirm_Password, as the later sign-in with it confirms.
                phone.Do("type Login_Username Agave2031x");
                phone.Do("type Confirm_Password Agave2031x");
                Assert.Contains("== AccountOverviewPage", phone.Do("tap ForgotPassword_Submit_Button"));
            }

            using (var phone = fixture.StartPhone(out _))
            {
                // The old password must now fail, which shows that the reset replaced it.
                Assert.Contains("The username or password you entered is incorrect.", LogIn(phone, "carmen", "Saguaro#77"));
                phone.Do("ok");
                string screen = LogIn(phone, "carmen", "Agave2031x");
                Assert.Contains("== AccountOverviewPage", screen);
                Assert.Contains("CARMEN CHECKING", screen);
            }
        }
        [Fact]
        public void ChangedPasswordFromTheSecurityPageSignsInNext()
        {
            using (var phone = fixture.StartPhone(out _))
            {
                Assert.Contains("== AccountOverviewPage", LogIn(phone, "dario", "Mesquite#55"));
                phone.Do("tap MainMenu_More");
                phone.Do("tap SecurityMenu");
                Assert.Contains("== ChangePasswordChallengeAndFeaturePage", phone.Do("tap SecurityPage_ChangePassword"));

                // The app's own rule: three of upper case, lower case and digits.
                phone.Do("type Current_Password Mesquite#99");
                // This value has lower case and digits only, two of the three classes, so the
                // complexity message comes even though the current password typed above is also
                // wrong.
                phone.Do("type Login_Username ironwood42");
                phone.Do("type Confirm_Password ironwood42");
                Assert.Contains("ChangePasswordDontMeetComplexityMessageText", phone.Do("tap ForgotPassword_Submit_Button"));

                // A wrong current password is refused and the password stays.
                phone.Do("type Login_Username Ironwood42x");
                phone.Do("type Confirm_Password Ironwood42x");
                Assert.Contains("== InvalidChangePasswordPage", phone.Do("tap ForgotPassword_Submit_Button"));
                phone.Do("tap OK");
                Assert.Equal("Mesquite#55", fixture.Service.Bank().FindUser("dario").Password);

                // Only the current password is typed again; the new password fields keep the
                // values from the refused attempt.
                phone.Do("type Current_Password Mesquite#55");
                string screen = phone.Do("tap ForgotPassword_Submit_Button");
                Assert.Contains("toast (success): ForgotPasswordChangedToastTitleText", screen);
                Assert.Contains("== SecurityMainPage", screen);
            }

            using (var phone = fixture.StartPhone(out _))
            {
                // Signing in on a new phone with the new password shows that the change reached
                // the service.
                string screen = LogIn(phone, "dario", "Ironwood42x");
                Assert.Contains("== AccountOverviewPage", screen);
                Assert.Contains("DARIO CHECKING", screen);
            }
        }
    }
}

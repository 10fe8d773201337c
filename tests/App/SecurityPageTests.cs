/*
 * Opens the security page from the More menu, checks the settings it lists, and turns off text
 * messages for the user's number. A second signed-in phone then finds them still off and turns
 * them back on with a verification code read from the service. Using a second phone shows that the
 * setting is kept by the service and not only on the device. Because the test ends with text
 * messages enabled again, later tests in the collection find the number as it started.
 */
using System.Linq;
using BankService;
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class SecurityPageTests
    {
        readonly PhoneFixture fixture;

        public SecurityPageTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SecurityPageFromTheMenuListsItsSettingsAndKeepsThemAfterARestart()
        {
            using (var phone = fixture.SignIn(out _))
            {
                phone.Do("tap MainMenu_More");
                string screen = phone.Do("tap SecurityMenu");
                Assert.Contains("== SecurityMainPage", screen);
                // The phone has a fingerprint reader and no one else registered it, so biometrics is offered.
                Assert.Contains("BiometricTitleText", screen);
                Assert.Contains("SecondFactorAuthenticationTitleText", screen);
                Assert.Contains("ChangePasswordTitleText", screen);
                Assert.Contains("5205550142 | EnabledOnText", phone.Do("tap SecuritySMSButton"));
                // Disabling takes two taps, the disable button and then the continue confirmation.
                phone.Do("tap DisableButtonText");
                Assert.Contains("toast (success): DisableSMSToastTitleText", phone.Do("tap ContinueButtonText"));
            }

            // A new phone: text messages for alice's number stay off, and are turned on again.
            using (var phone = fixture.SignIn(out _))
            {
                phone.Do("tap MainMenu_More");
                phone.Do("tap SecurityMenu");
                Assert.Contains("NoPhoneNumbersEnabledText", phone.Do("tap SecuritySMSButton"));
                Assert.Contains("== VerifySMSPage", phone.Do("tap EnableButtonText"));
                var number = fixture.Service.Bank().FindUser("alice").Phones.Single(p => p.Number == "5205550142");
                // PendingCode is the code the service holds for the number after enabling starts,
                // so typing it completes the verification.
                phone.Do("type ContactInformationSMSVerificationCode " + number.PendingCode);
                Assert.Contains("5205550142 | EnabledOnText", phone.Do("tap SubmitButtonText"));
                phone.Do("tap CloseCommand");
                Assert.Contains("== ChangePasswordChallengeAndFeaturePage", phone.Do("tap SecurityPage_ChangePassword"));
            }
        }
    }
}

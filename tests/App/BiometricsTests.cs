/*
 * Turns on fingerprint sign-in at a first login, signs in again with it, and turns it off from the
 * security pages, checking the user's stored credentials in the bank service at each stage;
 * "finger ok" answers each fingerprint prompt the app raises.
 */
using BankService;
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class BiometricsTests
    {
        readonly PhoneFixture fixture;

        public BiometricsTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void BiometricsTurnedOnAtFirstLoginSignInWithTheFingerprintAndTurnOff()
        {
            // Read before the phone starts; the same user object is checked after enabling and
            // after disabling.
            var elena = fixture.Service.Bank().FindUser("elena");
            using (var phone = fixture.StartPhone(out _))
            {
                phone.Do("type Login_Username elena");
                phone.Do("type Login_Password Ocotillo#33");
                Assert.Contains("== ActivateBioMetricsCSPage", phone.Do("tap LoginButton"));
                Assert.Contains("prompt: fingerprint", phone.Do("tap EnableButtonText"));
                string screen = phone.Do("finger ok");
                Assert.Contains("toast (success): BiometricsEnabledText", screen);
                Assert.Contains("== AccountOverviewPage", screen);
                // Exactly one credential is registered by enabling biometrics.
                Assert.Single(elena.Credentials);

                phone.Do("tap MainMenu_More");
                phone.Do("tap Logout");
                Assert.Contains("== LoginPage", phone.Do("tap Yes"));

                // The key registered above signs the token the bank checks.
                Assert.Contains("prompt: fingerprint", phone.Do("tap Use Touch Id"));
                screen = phone.Do("finger ok");
                // Reaching the overview without a password shows the registered key was accepted.
                Assert.Contains("== AccountOverviewPage", screen);
                Assert.Contains("ELENA CHECKING", screen);

                phone.Do("tap MainMenu_More");
                phone.Do("tap SecurityMenu");
                screen = phone.Do("tap ic_goSecurity");
                Assert.Contains("== BiometricSecurityPage", screen);
                Assert.Contains("ThisDeviceText | EnabledOnText", screen);
                phone.Do("tap DisableButtonText");
                screen = phone.Do("tap ContinueButtonText");
                Assert.Contains("toast (success): BiometricsDisabledText", screen);
                Assert.Contains("ThisDeviceText | EnableButtonText", screen);
                // Disabling removes the credential from the bank, not only the setting on the
                // phone.
                Assert.Empty(elena.Credentials);
            }
        }
    }
}

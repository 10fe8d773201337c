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
        public void SecurityPageFromTheMenuListsItsSettings()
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
                Assert.Contains("== ChangePasswordChallengeAndFeaturePage", phone.Do("tap SecurityPage_ChangePassword"));
            }
        }
    }
}

/*
 * Adds, verifies and deletes an email address, a mobile number and a landline from the contact
 * preferences pages, checking both the screen and the user's records in the bank service.
 * Verification codes are read straight from PendingCode on those records, so the test can submit
 * both a replaced code and the current one without any message being delivered.
 */
using System.Linq;
using BankService;
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class ContactPreferencesTests
    {
        readonly PhoneFixture fixture;

        public ContactPreferencesTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AddVerifyResendAndDeleteAnEmailAndAPhone()
        {
            using (var phone = fixture.SignIn(out _))
            {
                // Read once; later asserts on its Emails and Phones see the changes the app makes
                // through the service.
                var alice = fixture.Service.Bank().FindUser("alice");
                phone.Do("tap MainMenu_More");
                string screen = phone.Do("tap ContactPreferencesMenuAndTitle");
                Assert.Contains("== ContactInfoLandingPage", screen);
                Assert.Contains("alice.moreno@example.com", screen);
                Assert.Contains("5205550142", screen);

                // An email address: refused when invalid, added, its confirmation resent, deleted.
                phone.Do("tap ContactInformationAddEmailButton");
                phone.Do("type Add_Email_Address_Text not-an-email");
                // The invalid address is refused on the page before anything reaches the service.
                Assert.Contains("[AddEmailPage_InlineError_Email]: EmailAddressInvalidText", phone.Do("tap Add_Email_Save_Button"));
                phone.Do("type Add_Email_Address_Text alice.work@example.org");
                screen = phone.Do("tap Add_Email_Save_Button");
                Assert.Contains("tap: alice.work@example.org", screen);
                var email = alice.Emails.Single(e => e.Address == "alice.work@example.org");
                // Kept to prove that resending replaces the pending code instead of reusing it.
                string firstLink = email.PendingCode;
                Assert.Contains("toast (success): EmailVerificationToastTitle", phone.Do("tap verifyButton"));
                Assert.NotEqual(firstLink, email.PendingCode);
                phone.Do("tap alice.work@example.org");
                Assert.Contains("== ConfirmDeleteEmailPage", phone.Do("tap Delete_Email_Button"));
                Assert.DoesNotContain("alice.work@example.org", phone.Do("tap AcceptStack"));
                // This overload fails if any email matches, so the address must be gone from the
                // service, not just from the screen.
                Assert.DoesNotContain(alice.Emails, e => e.Address == "alice.work@example.org");

                // A mobile number: refused when too short, added, verified by text message with
                // a resent code, deleted.
                phone.Do("tap ContactInformationAddPhoneNumberButton");
                phone.Do("type Add_Phone_Number_Text 12345");
                // Five digits are too few for a phone number, so the save is refused.
                Assert.Contains("PhoneNumberNotEnoughDigitsEqualErrorText", phone.Do("tap Add_Phone_Save_Button"));
                phone.Do("type Add_Phone_Number_Text 5205550199");
                Assert.Contains("== EnableSMSOfferPage", phone.Do("tap Add_Phone_Save_Button"));
                Assert.Contains("== VerifySMSPage", phone.Do("tap Enable_SMS_Offer_Submit_Button"));
                var mobile = alice.Phones.Single(p => p.Number == "5205550199");
                // Captured before the resend so that the replaced code can be submitted and
                // refused below.
                string firstCode = mobile.PendingCode;
                phone.Do("tap ResendCodeButtonText");
                Assert.NotEqual(firstCode, mobile.PendingCode);
                phone.Do("type ContactInformationSMSVerificationCode " + firstCode);
                // The code replaced by the resend is refused, so only the newest code counts.
                Assert.Contains("The verification code is not correct.", phone.Do("tap SubmitButtonText"));
                phone.Do("tap AcceptStack");
                phone.Do("type ContactInformationSMSVerificationCode " + mobile.PendingCode);
                screen = phone.Do("tap SubmitButtonText");
                // One correct code after accepting the text message offer sets both flags.
                Assert.True(mobile.Verified && mobile.SmsEnabled);
                Assert.Contains("== ContactInfoLandingPage", screen);
                Assert.Contains("5205550199 | Mobile", screen);

                phone.Do("tap 5205550199 | Mobile");
                Assert.Contains("== ConfirmDeletePhonePage", phone.Do("tap Delete_Phone_Button"));
                screen = phone.Do("tap AcceptStack");
                Assert.Contains("toast (success): PhoneDeletedToastTitleText", screen);
                Assert.DoesNotContain("5205550199", screen);
                // Deleted in the service as well as on the landing page.
                Assert.DoesNotContain(alice.Phones, p => p.Number == "5205550199");

                // A landline is saved as a landline.
                phone.Do("tap ContactInformationAddPhoneNumberButton");
                phone.Do("type Add_Phone_Number_Text 5205550177");
                phone.Do("tap Landline");
                Assert.Contains("5205550177 | Landline", phone.Do("tap Add_Phone_Save_Button"));
                // The type picked on the add page is stored as the phone's Kind.
                Assert.Equal("Landline", alice.Phones.Single(p => p.Number == "5205550177").Kind);
                phone.Do("tap 5205550177 | Landline");
                phone.Do("tap Delete_Phone_Button");
                Assert.DoesNotContain("5205550177", phone.Do("tap AcceptStack"));
            }
        }
    }
}

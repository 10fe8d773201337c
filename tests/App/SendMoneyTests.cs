/*
 * Adds send money recipients through the add contact page. A valid contact with a mobile number is
 * saved, while empty required fields, a malformed email and an email already among the user's
 * recipients are refused without adding anything. OpenAddContact turns the P2P switch on only
 * while it signs in and reaches the page, and turns it off again in finally. Results are checked
 * both on screen and in the service's recipient list.
 */
using System.Linq;
using BankService;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// Send money (P2P). The app ships with its P2P switch off (App.IsP2PActive), which hides the
    /// overview's send money shortcut; these tests turn the app's switch on and reach the page
    /// through that shortcut.
    /// </summary>
    [Collection("Phone")]
    public class SendMoneyTests
    {
        readonly PhoneFixture fixture;

        public SendMoneyTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        Phone.Host OpenAddContact()
        {
            // Set before SignIn so the overview reached by signing in shows the send money
            // shortcut.
            RalreLia.App.IsP2PActive = true;
            try
            {
                var phone = fixture.SignIn(out _);
                Assert.Contains("== SendMoneyOverviewPage", phone.Do("tap SendMoneyTitleButtonText"));
                Assert.Contains("== SendMoneyAddEditContactPage", phone.Do("tap SendMoneyAddContactText"));
                // The phone is returned without being disposed; the caller's using block owns it.
                return phone;
            }
            finally
            {
                RalreLia.App.IsP2PActive = false;
            }
        }

        [Fact]
        public void ANewRecipientWithAMobileNumberIsSaved()
        {
            using (var phone = OpenAddContact())
            {
                phone.Do("type SendMoneyFirstNamePromptText Zoe");
                phone.Do("type SendMoneyLastNamePromptText Park");
                phone.Do("type SendMoneyContactsMobilePhoneNumberText (520) 555-0199");
                phone.Do("type SendMoneyConfirmContactsMobilePhoneNumberText (520) 555-0199");
                phone.Do("type SendMoneyEnterSecurityQuestionPromptText Our first dog");
                phone.Do("type SendMoneyEnterSecurityAnswerPromptText rex");
                string screen = phone.Do("tap SendMoneySaveAndCloseButtonText");

                Assert.Contains("toast (success): SendMoneyContactAddedToastHeaderText: SendMoneyContactSavedToastMessageText", screen);
                Assert.Contains("== SendMoneyOverviewPage", screen);
                var alice = fixture.Service.Bank().FindUser("alice");
                // The formatted number typed above is stored as bare digits, so the lookup uses
                // the digit form.
                var saved = alice.P2pRecipients.Single(r => r.Phone == "5205550199");
                Assert.Equal("Zoe", saved.GivenName);
                // Text notifications are recorded as on for the saved mobile contact.
                Assert.True(saved.SmsNotifications);
            }
        }

        [Fact]
        public void EmptyNamesAndABadOrTakenEmailAreRefused()
        {
            using (var phone = OpenAddContact())
            {
                var alice = fixture.Service.Bank().FindUser("alice");
                // The count is taken before any save, so the final assert can show that no attempt
                // added a recipient.
                int before = alice.P2pRecipients.Count;
                string screen = phone.Do("tap SendMoneySaveAndCloseButtonText");
                Assert.Contains("SendMoneyFirstNameRequiredErrorText", screen);
                Assert.Contains("SendMoneyLastNameRequiredErrorText", screen);
                Assert.Contains("SendMoneyContactsMobilePhoneNumberRequiredErrorText", screen);

                phone.Do("type SendMoneyFirstNamePromptText Zoe");
                phone.Do("type SendMoneyLastNamePromptText Park");
                // toggle email switches the form to an email contact, whose address fields are
                // filled in below.
                phone.Do("toggle email");
                phone.Do("type SendMoneyEnterSecurityQuestionPromptText Our first dog");
                phone.Do("type SendMoneyEnterSecurityAnswerPromptText rex");
                phone.Do("type SendMoneyContactsEMailText zoe.example.com");
                phone.Do("type SendMoneyConfirmContactsEMailText zoe.example.com");
                // An address without an @ is refused with the app's invalid email text.
                Assert.Contains("EmailAddressInvalidText", phone.Do("tap SendMoneySaveAndCloseButtonText"));

                // Sam Ortiz is already among alice's recipients: the service refuses a second one.
                phone.Do("type SendMoneyContactsEMailText sam.ortiz@example.com");
                phone.Do("type SendMoneyConfirmContactsEMailText sam.ortiz@example.com");
                screen = phone.Do("tap SendMoneySaveAndCloseButtonText");
                Assert.Contains("You already have a recipient with that email address or mobile number.", screen);
                // After the refusal the add contact page stays open, and the recipient count is
                // checked as unchanged.
                Assert.Contains("== SendMoneyAddEditContactPage", screen);
                Assert.Equal(before, alice.P2pRecipients.Count);
            }
        }
    }
}

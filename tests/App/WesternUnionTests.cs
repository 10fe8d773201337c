/*
 * Exercises the phone's WU section, reached from the More menu. One test links a membership
 * number, sends to a new receiver, finds the transfer in history and then unlinks the number. The
 * other receives money into checking by tracking number. The checking account object is read from
 * the fixture's bank before the phone actions and again after them, so debits and credits are
 * checked against the model itself.
 */
using System.Linq;
using BankService;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// Western Union, opened from the overview's menu: membership, sending to a new receiver,
    /// history, receiving by tracking number.
    /// </summary>
    [Collection("Phone")]
    public class WesternUnionTests
    {
        /// <summary>
        /// The close control is tapped by this glyph text, which removes the linked membership.
        /// </summary>
        const string CloseIcon = "\uF00D";

        readonly PhoneFixture fixture;

        public WesternUnionTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Signs in, opens More, taps WU and asserts the overview page. The caller owns the
        /// returned phone and disposes of it with using.
        /// </summary>
        Phone.Host OpenWesternUnion(out string screen)
        {
            var phone = fixture.SignIn(out _);
            phone.Do("tap MainMenu_More");
            screen = phone.Do("tap WU");
            Assert.Contains("== WesternUnionOverviewPage", screen);
            return phone;
        }

        [Fact]
        public void AMemberSendsToANewReceiverAndFindsItInHistory()
        {
            var bank = fixture.Service.Bank();
            var checking = bank.FindUser("alice").FindAccount(1001);
            decimal before = checking.Balance;
            using (var phone = OpenWesternUnion(out _))
            {
                phone.Do("tap SendButton");
                Assert.Contains("== SendMoneyMainPage", phone.Do("tap Accept"));
                phone.Do("type NineDigitMyWUNumberText 840317265");
                // Adding the nine-digit number succeeds. The toast says there are no receivers
                // yet.
                Assert.Contains("toast (success): ToastUpdated: MyWUNumberSuccessfulNoReceiversToast", phone.Do("tap AddMyWUNumberButton"));

                phone.Do("tap NewReceiverButton");
                phone.Do("tap Country");
                phone.Do("tap Mexico");
                phone.Do("tap State");
                phone.Do("tap Jalisco");
                phone.Do("tap City");
                phone.Do("tap Guadalajara");
                phone.Do("type WesternUnion_ReceiverInformation_FirstName Maria");
                phone.Do("type WesternUnion_ReceiverInformation_LastName Lopez");
                // After the new receiver is entered, the flow continues on the existing-receiver
                // page with that receiver selected.
                Assert.Contains("== SendMoneyExistingReceiverPage", phone.Do("tap NextButton"));
                phone.Do("type WesternUnion_SendMoney_AmountTextBox 100");
                string screen = phone.Do("tap NextButton");
                Assert.Contains("Amount | ¤1,705.00 MXN (¤100.00 USD)", screen);
                // The quote converts the 100 USD into pesos and shows a flat fee for the
                // minutes-level delivery.
                Assert.Contains("Money in Minutes | Fee: ¤4.99 USD", screen);

                phone.Do("tap ReceiverValidation");
                phone.Do("tap ReceiverValidationTestQuestionAndAnswer");
                phone.Do("type Question Favorite color");
                phone.Do("type Answer blue");
                phone.Do("tap NextButton");
                Assert.Contains("== SendMoneySecurityChallengeMainPage", phone.Do("tap NextButton"));
                screen = phone.Do("tap NextButton");
                // The challenge asks one of two questions, and the answer typed is chosen by
                // whether the screen mentions "first pet".
                phone.Do("type codeEntry " + (screen.Contains("first pet") ? "biscuit" : "tucson"));
                screen = phone.Do("tap SecurityQuestionStackView_LoginButton");
                Assert.Contains("== SendReviewAndSendPage", screen);
                foreach (string link in new[] { "SendCertifyWUPrivacyURLSearchText", "SendCertifyWUTermsAndConditionsSearchText", "SendCertifyMyWuTermsText", "SendCertifyWUESignDisclosureSearchText" })
                {
                    Assert.Contains("tap link: " + link, screen);
                }

                phone.Do("tap SendCertifyMyWuTermsText");
                Assert.Contains("opened link: https://www.bank.example/SendCertifyMyWuTermsURL", phone.Do("tap SpeedBumpAcceptButton"));
                // This checks the review screen captured before the link detour. The total is the
                // 100.00 amount plus the 4.99 fee, which is 104.99.
                Assert.Contains("¤104.99 USD", screen);

                phone.Do("tap WesternUnion_SendMoney_Confirmation_HaveReadFraud_AgreeCheck");
                phone.Do("tap WesternUnion_SendMoney_Confirmation_CertifyText_AgreeCheck");
                screen = phone.Do("tap AgreeAndSendButton");
                // Single throws if the user already has more than one completed send, so the test
                // expects exactly one.
                var sent = bank.FindUser("alice").WuTransfers.Single(t => t.Direction == "send" && t.Status == "Complete");
                Assert.Contains("TrackingNumber: " + sent.Mtcn, screen);
                // Checking is debited the full total of 104.99, including the fee, and not just
                // the 100 sent.
                Assert.Equal(before - 104.99m, checking.Balance);

                // Done goes back to the accounts; the history lists the transfer, its details the tracking number.
                phone.Do("tap Done");
                phone.Do("tap MainMenu_More");
                screen = phone.Do("tap WU");
                Assert.Contains("SentInCaps | 100.00 USD", screen);
                Assert.Contains("To MARIA LOPEZ", screen);
                screen = phone.Do("tap To MARIA LOPEZ");
                Assert.Contains("== TransactionDetailsAndConfirmPage", screen);
                Assert.Contains("TrackingNumber: " + sent.Mtcn, screen);

                // Leaving the membership.
                phone.Do("back");
                phone.Do("tap SendButton");
                // The linked membership number now appears masked to its last four digits.
                Assert.Contains(".....7265", phone.Do("tap Accept"));
                Assert.Contains("WUNumberRemovedMessage", phone.Do("tap " + CloseIcon));
                // Unlinking keeps the membership record but clears Linked.
                Assert.False(bank.WesternUnion.Memberships.Single(m => m.Number == "840317265").Linked);
            }
        }

        [Fact]
        public void MoneySentToTheUserIsReceivedIntoAnAccountByItsTrackingNumber()
        {
            var checking = fixture.Service.Bank().FindUser("alice").FindAccount(1001);
            decimal before = checking.Balance;
            using (var phone = OpenWesternUnion(out _))
            {
                phone.Do("tap ReceiveButton");
                // The tracking number must match a transfer addressed to the user, and the
                // expected amount is typed alongside it.
                phone.Do("type WesternUnion_ReceiveMoney_TrackingNumber 8301257764");
                phone.Do("type WesternUnion_ReceiveMoney_ExpectedAmount 150");
                string screen = phone.Do("tap ContinueButton");
                Assert.Contains("== ReceiveMoneyReviewPage", screen);
                Assert.Contains("JUAN PEREZ", screen);

                screen = phone.Do("tap ConfirmButton");
                Assert.Contains("== ReceiveMoneyConfirmPage", screen);
                Assert.Contains("TrackingNumber: 8301257764", screen);
                // The confirmed 150 is credited to checking.
                Assert.Equal(before + 150m, checking.Balance);
            }
        }
    }
}

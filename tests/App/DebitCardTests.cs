/*
 * Enrols in debit card management, turns the card off and on, blocks international use, sets a
 * transaction limit and then unblocks international use, checking each change on the card list, on
 * the card's own page and on the card record in the bank service. A second test declines the terms
 * instead. Both share the fixture's bank, so the enrolment flag set by the first is cleared before
 * the second signs in.
 */
using System.Linq;
using BankService;
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class DebitCardTests
    {
        readonly PhoneFixture fixture;

        public DebitCardTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void EnrolThenTurnOffAndOnSetALimitAndUnblockInternational()
        {
            using (var phone = fixture.SignIn(out string screen))
            {
                // Before enrolment the card is listed with its state, not as a card error.
                Assert.Contains("ALICE MORENO | CardStatusOn", screen);
                Assert.DoesNotContain("CardError", screen);
                // Single requires exactly one card; this same record is checked after each change
                // below.
                var card = fixture.Service.Bank().FindUser("alice").Cards.Single();

                phone.Do("tap MainMenu_More");
                Assert.Contains("== DebitCardNewUserPage", phone.Do("tap DebitCardManagement"));
                Assert.Contains("== DebitCardManagementTermPage", phone.Do("tap GetStartedButtonText"));
                screen = phone.Do("tap AgreeTermsButton");
                Assert.Contains("== DebitCardMainManagePage", screen);
                Assert.Contains("ALICE MORENO - 1234 | CardStatusOn", screen);
                // Agreeing to the terms sets the enrolment flag in the bank.
                Assert.True(fixture.Service.Bank().FindUser("alice").CardManagementEnrolled);

                // The lost-or-stolen number and the terms are links in their texts; the terms open.
                Assert.Contains("tap link: CardLostOrStolenPhoneNumber", screen);
                Assert.Contains("web: https://online.bank.example/doc?uri=terms.umanage", phone.Do("tap TermsAndConditionsText"));
                phone.Do("back");

                // Off, then on again; the list shows each state.
                Assert.Contains("CARDSTATUSON", phone.Do("tap row 1"));
                Assert.Contains("== DebitCardTurnOnOffPage", phone.Do("tap ManageDebitCard_TurnCardOnOffButton"));
                // Turning off goes through a confirmation page; turning on again below returns
                // straight to the list.
                Assert.Contains("ALICE MORENO - 1234 | CardStatusOff", phone.Do("tap AcceptStack"));
                Assert.True(card.Off);
                Assert.Contains("CARDSTATUSOFF", phone.Do("tap row 1"));
                Assert.Contains("ALICE MORENO - 1234 | CardStatusOn", phone.Do("tap ManageDebitCard_TurnCardOnOffButton"));
                Assert.False(card.Off);

                // Block international use and set a limit of 250.
                phone.Do("tap row 1");
                // Blocking takes effect at once, with no confirmation page.
                Assert.Contains("[ManageDebitCard_International_Status]: BlockedText", phone.Do("tap ManageDebitCard_International_Status_Button"));
                Assert.Contains("== DebitCardSetTransactionLimitPage", phone.Do("tap ManageDebitCard_TransactionLimit_AddButton"));
                phone.Do("type ManageDebitCard_SetLimitPopup_Amount 250");
                phone.Do("tap ApplyText");
                Assert.Contains("250.00", phone.Do("tap SaveAndUpdateButton"));
                // With international use blocked and a limit set, the list shows the card as
                // restricted instead of on.
                Assert.Contains("ALICE MORENO - 1234 | CardRestricted", phone.Do("tap SaveText"));

                // Opened again, the card shows both; unblocking international use asks first.
                screen = phone.Do("tap row 1");
                Assert.Contains("[ManageDebitCard_International_Status]: BlockedText", screen);
                Assert.Contains("250.00", screen);
                // Unblocking, unlike blocking, opens a confirmation page first.
                Assert.Contains("== DebitCardInternationalUnBlockPage", phone.Do("tap ManageDebitCard_International_Status_Button"));
                Assert.Contains("[ManageDebitCard_International_Status]: AllowedText", phone.Do("tap UnblockInternationalButtonText"));
                phone.Do("tap SaveAndUpdateButton");
                phone.Do("tap SaveText");
                screen = phone.Do("tap row 1");
                Assert.Contains("[ManageDebitCard_International_Status]: AllowedText", screen);
                Assert.Contains("250.00", screen);
                Assert.False(card.BlockInternational);
                // The 250 limit survives the later save that unblocked international use.
                Assert.Equal(250m, card.Limit);
            }
        }

        [Fact]
        public void DecliningTheTermsLeavesForTheOverview()
        {
            // Not yet enrolled, whichever test of this class ran first.
            fixture.Service.Bank().FindUser("alice").CardManagementEnrolled = false;
            using (var phone = fixture.SignIn(out _))
            {
                phone.Do("tap MainMenu_More");
                phone.Do("tap DebitCardManagement");
                Assert.Contains("== DebitCardManagementTermPage", phone.Do("tap GetStartedButtonText"));
                // Closing the terms asks before leaving, and ExitText leaves.
                Assert.Contains("== SytadorDialogPage", phone.Do("tap Close"));
                string screen = phone.Do("tap ExitText");
                Assert.Contains("== AccountOverviewPage", screen);
                // No modal is left open over the overview after exiting.
                Assert.DoesNotContain("(modal", screen);
                // Declining leaves the enrolment flag false in the bank.
                Assert.False(fixture.Service.Bank().FindUser("alice").CardManagementEnrolled);
            }
        }
    }
}

/*
 * Walks the information pages on a phone that is started but not signed in: contact details, a FAQ
 * answer, a FAQ answer whose phone link opens the dialer, the about page with its external link,
 * and the privacy policy shown as a web page. A second, signed-in phone then opens the terms and
 * conditions from the More menu. The back commands between sections leave each detail page before
 * the next section starts.
 */
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class InfoPageTests
    {
        readonly PhoneFixture fixture;

        public InfoPageTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ContactFaqAboutPrivacyAndTermsOpenWithTheirContent()
        {
            using (var phone = fixture.StartPhone(out _))
            {
                string screen = phone.Do("tap PhoneImageButton");
                Assert.Contains("== ContactUsPage", screen);
                Assert.Contains("row 5: CustomerCare", screen);
                // Row numbers are positions in the list shown in the screen text, so row 5 is the
                // customer care entry asserted just before.
                Assert.Contains("CustomerCareAddr1", phone.Do("tap row 5"));
                phone.Do("back");
                phone.Do("back");

                Assert.Contains("row 1: GeneralInformation", phone.Do("tap FAQ"));
                phone.Do("tap row 1");
                // The second tap on row 1 opens the first question inside the category that the
                // first tap opened.
                screen = phone.Do("tap row 1");
                Assert.Contains("== FaqDisplayPage", screen);
                Assert.Contains("General_01_answer", screen);
                phone.Do("back");
                phone.Do("back");

                // An answer with links (drawn from the label's URL content).
                phone.Do("tap row 11");
                screen = phone.Do("tap CreditScore_10_question");
                Assert.Contains("== FaqDisplayLinkPage", screen);
                Assert.Contains("label: CreditScore_10_answer CreditScore_10_answer_Phone", screen);
                // Tapping the phone part of the answer opens the dialer with that label's content
                // instead of a web link.
                Assert.Contains("opened dialer: CreditScore_10_answer_Phone", phone.Do("tap CreditScore_10_answer_Phone"));
                phone.Do("back");
                phone.Do("back");
                phone.Do("back");

                screen = phone.Do("tap AboutThisApp");
                Assert.Contains("== AboutUsPage", screen);
                Assert.Contains("AboutUsNotice", screen);
                Assert.Contains("opened link: https://www.bank.example/LearMoreUrl", phone.Do("tap LearnMore"));
                phone.Do("back");

                screen = phone.Do("tap PrivacyPolicy");
                Assert.Contains("== SytadorWebPage \"PrivacyPolicy\"", screen);
                Assert.Contains("web: https://online.bank.example/doc/privacy", screen);
            }

            // The terms and conditions are reached through the More menu, which this part opens on
            // a signed-in phone.
            using (var phone = fixture.SignIn(out _))
            {
                phone.Do("tap MainMenu_More");
                string screen = phone.Do("tap TermsAndConditionsMenuAndTitle");
                Assert.Contains("== TermsPage", screen);
                screen = phone.Do("tap CreditScore");
                Assert.Contains("web: https://online.bank.example/doc?uri=terms.creditscore", screen);
            }
        }
    }
}

/*
 * Walks the signed-in phone through the statements section: it follows the paperless sample link,
 * enrols in e-statements, turns on paperless for one account and opens a statement in the viewer.
 * Each step is a phone.Do command that returns the rendered screen as text, which the test
 * searches. The bank model behind the fixture is checked after the phone actions to confirm that
 * the screens changed real state.
 */
using System.IO;
using System.Linq;
using BankService;
using Xunit;

namespace Tests.App
{
    [Collection("Phone")]
    public class StatementTests
    {
        readonly PhoneFixture fixture;

        public StatementTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void EnrolGoPaperlessAndOpenAStatement()
        {
            // The discard drops the sign-in output. Disposing the phone at the end of the using
            // block ends the session.
            using (var phone = fixture.SignIn(out _))
            {
                // This is the live user object from the fixture's bank, so enrolment and paperless
                // flags set through the phone can be read from it directly.
                var alice = fixture.Service.Bank().FindUser("alice");
                phone.Do("tap MainMenu_More");
                string screen = phone.Do("tap StatementsMenuAndTitle");
                Assert.Contains("== StatementsPage", screen);
                Assert.Contains("NoEStatementAccessText", screen);

                // The paperless text's link opens the sample statement after the leaving-the-app notice.
                phone.Do("tap GoPaperLessLinkText");
                // The link shows the leaving-the-app notice first. Only accepting it yields the
                // viewer screen that names the sample document.
                Assert.Contains("PdfViewer: https://www.bank.example/uploadedFiles/ESTATEMENT-SAMPLE.pdf", phone.Do("tap SpeedBumpAcceptButton"));
                Assert.Contains("== StatementsPage", phone.Do("tap Done"));

                Assert.Contains("== StatementsNewUserPage", phone.Do("tap GoPaperlessApplicationButton"));
                Assert.Contains("== StatementsTermsPage", phone.Do("tap ContinueButton"));
                screen = phone.Do("tap AgreeTermsButton");
                Assert.Contains("StatementsEnrolledToastText", screen);
                Assert.Contains("[PaperlessApplicationButton]", screen);
                // Agreeing to the terms records an enrolment value on the user. It stays null
                // until then.
                Assert.NotNull(alice.EStatementsEnrolled);

                // Everyday Checking (the first account) goes paperless.
                Assert.Contains("PaperlessStatementText", phone.Do("tap PaperlessApplicationButton"));
                Assert.Contains("StatementsPaperlessToastText", phone.Do("tap UpdateButton"));
                Assert.True(alice.Accounts.Single(a => a.Id == 1001).Paperless);

                // Its statements, newest first; the first opens in the viewer.
                screen = phone.Do("tap ViewStatementsText");
                Assert.Contains("== ViewStatementsPage", screen);
                // The screen must have at least two statement rows. Row 1 is the newest.
                Assert.Contains("row 2:", screen);
                screen = phone.Do("tap row 1");
                Assert.Contains("== PdfViewerDialogPage", screen);
                // Takes the single trimmed screen line that mentions "PDF document" and keeps the
                // text after " shown from " as a file path. Single throws if no line or more than
                // one line matches.
                string path = screen.Split('\n').Select(l => l.Trim()).Single(l => l.Contains("PDF document")).Split(" shown from ")[1];
                string pdf = File.ReadAllText(path);
                // Reading the file back proves the viewer was given a real PDF whose text holds
                // the user's name and the statement period.
                Assert.StartsWith("%PDF", pdf);
                Assert.Contains("(Statement for Alice Moreno)", pdf);
                Assert.Contains("(Period 11/01/2026 - 11/30/2026)", pdf);

                Assert.Contains("== StatementsPage", phone.Do("tap Done"));
            }
        }
    }
}

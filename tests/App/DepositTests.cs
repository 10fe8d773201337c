/*
 * Drives a signed-in phone through a first check deposit: accepting the terms, choosing the
 * account and amount, capturing front and back pictures from a temporary file, submitting, and
 * then checking the deposit's status in the history and its detail. Each step sends a text command
 * through the phone host and asserts on the screen text it returns. The bank service's user record
 * is also read directly, to confirm that the terms acceptance and both stored images were saved.
 * The same picture file is compared byte for byte with both decoded images, so it has to exist
 * until those asserts run.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BankService;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// Classes in the "Phone" xUnit collection share one PhoneFixture instance and do not run in
    /// parallel, so service changes made here are seen by later tests.
    /// </summary>
    [Collection("Phone")]
    public class DepositTests
    {
        readonly PhoneFixture fixture;

        public DepositTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>A one-pixel PNG, as the phone's camera would hand back a picture.</summary>
        static string WritePng()
        {
            // A new GUID in the name on each call keeps this file from clashing with other files
            // in the temp folder.
            string path = Path.Combine(Path.GetTempPath(), "check-" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg=="));
            return path;
        }

        [Fact]
        public void AcceptTheTermsPhotographACheckAndSeeTheDepositUnderReview()
        {
            string picture = WritePng();
            using (var phone = fixture.SignIn(out _))
            {
                string screen = phone.Do("tap DepositMenuAndTitle");
                Assert.Contains("== DepositsPage", screen);
                Assert.Contains("NoDepositsFound", screen);

                // First use: the terms, once.
                Assert.Contains("TermsDialog", phone.Do("tap MakeADeposit"));
                Assert.Contains("== DepositsTerms", phone.Do("tap OK"));
                Assert.Contains("== DepositsModalPage", phone.Do("tap AgreeTermsButton"));
                // The acceptance is recorded on the service user, which is why the last step
                // expects the deposit page without the terms dialog.
                Assert.NotNull(fixture.Service.Bank().FindUser("alice").DepositTermsAccepted);

                phone.Do("tap DepositTo");
                phone.Do("tap Rainy Day Savings");
                phone.Do("type DepositsModalPage_Amount 42.10");
                Assert.Contains("== DepositsInstructionsModal", phone.Do("tap CheckFrontLabel"));
                Assert.Contains("the camera is open", phone.Do("tap NextCaptureButton"));
                // The photo command hands the file to the camera opened by the previous tap; the
                // same file is used for both sides.
                phone.Do("photo " + picture);
                phone.Do("tap CheckBackLabel");
                phone.Do("tap NextCaptureButton");
                screen = phone.Do("photo " + picture);
                Assert.Contains("== DepositsModalPage", screen);

                screen = phone.Do("tap NextDepositsButton");
                Assert.Contains("== DepositsVerifyModalPage", screen);
                Assert.Contains("Rainy Day Savings", screen);
                phone.Do("tap SendDepositButton");

                // The app polls the image check for a few seconds before it confirms.
                for (int i = 0; i < 30 && !screen.Contains("\"DepositSubmitted\""); i++)
                {
                    // Each pass waits a second and then reads the current screen again with show,
                    // for at most 30 passes; if the marker never appears, the assertion below
                    // checks the last screen read.
                    Thread.Sleep(1000);
                    screen = phone.Do("show");
                }

                Assert.Contains("DepositStatusCodeReview", screen);
                // Single picks the deposit by its amount and throws if the user has no deposit of
                // 42.10 or more than one.
                var deposit = fixture.Service.Bank().FindUser("alice").Deposits.Single(d => d.Amount == 42.10m);
                // DecodeData on a DepositImage wrapping the stored data must give back the exact
                // file bytes, for the front here and for the back on the next line.
                Assert.Equal(File.ReadAllBytes(picture), new global::Bank.Online.Deposits.DepositImage { Data = deposit.FrontData }.DecodeData());
                Assert.Equal(File.ReadAllBytes(picture), new global::Bank.Online.Deposits.DepositImage { Data = deposit.BackData }.DecodeData());

                // In the history with its status, and its detail with the check's pictures.
                screen = phone.Do("tap Done");
                // The history row joins the account name, the masked account ending and the
                // formatted amount on one line.
                Assert.Contains("Rainy Day Savings LongAccountMaskTextFormat x0995 | $42.10", screen);
                Assert.Contains("DepositStatusCodeReviewNoStar", screen);
                screen = phone.Do("tap Rainy Day Savings");
                Assert.Contains("[DepositsDetailPage_LabelStatus]: DepositStatusCodeReview", screen);
                Assert.Contains("== DepositsViewCheckDetailsPage", phone.Do("tap GreenViewCheckImage"));

                // The terms are not asked again.
                phone.Do("tap Close");
                phone.Do("back");
                Assert.Contains("== DepositsModalPage", phone.Do("tap MakeADeposit"));
            }

            // Runs after the phone host has been disposed at the end of the using block.
            File.Delete(picture);
        }
    }
}

/*
 * Handles "terms" credentials challenges. TryChallenge stores the challenge and builds an
 * agreement page with an agree button and an exit button. Next sends acceptance of the stored
 * challenge. The toolbar exit shows a dialog that logs out if confirmed.
 */
using Enterprise.Security.Authentication;
using Enterprise.Security.Authentication.Challenges;

using RalreLia.Helpers;

using Xamarin.Forms;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using System.Threading.Tasks;

namespace RalreLia.Authentication {
    public class UserAgreementChallengePage : BaseTermsAcceptPage,IChallengeHandler {
        CredentialsChallenge _issued = null;

        bool _IsWesternUnion;

        public bool IsWesternUnion {
            get => _IsWesternUnion;
            set {
                if (_IsWesternUnion == value)
                    return;

                _IsWesternUnion = value;
                OnPropertyChanged();
            }
        }

        public UserAgreementChallengePage () {
            Title = TermsResources.OnlineServicesAgreementText;
        }

        public bool TryChallenge(Page sender,Challenge challenge) {

            _issued = challenge as CredentialsChallenge;

            // _issued is overwritten before this check, so a rejected challenge leaves it null or
            // holding a challenge of another type.
            if (_issued == null || !_issued.Type.Equals("terms"))
                return false;

            // A non-blank Message accepts the challenge without calling BuildPage.
            if (!string.IsNullOrWhiteSpace(_issued.Message))
                return true;

            UserAgreementChallenge terms = challenge as UserAgreementChallenge;
            // The default terms address is replaced only when the challenge is a
            // UserAgreementChallenge with a non-blank Uri.
            var uri = Constants.OnlineBankingTerms;

            if (terms != null && !string.IsNullOrWhiteSpace(terms.Uri))
                uri = terms.Uri;

            BuildPage(TermsResources.AgreeOnlineServicesVerbiage,uri,
                new Thickness(0.0d), 115d,TermsResources.AgreeAndContinue,
                DebitCardResources.ExitText,"");

            return true;
        }

        /// <summary>
        /// Returns a fresh page. On iOS it turns NoPrivacyScreenApp on, and OnDisappearing turns it
        /// off again.
        /// </summary>
        public IChallengeHandler NextHandler () {
            var ntf = new UserAgreementChallengePage();
            if (Device.RuntimePlatform == Device.iOS)
                App.NoPrivacyScreenApp = true;

            return ntf;
        }


        public override async void Toolbar_BlockingClickedAsync(object sender,System.EventArgs e) {
            await BuildExitPage();
        }

        private async Task BuildExitPage() {
            var exitFlow = new StackLayout() {
                Spacing = 20.0,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(30.0, 20.0, 30.0, 30.0),
                Children = {
                        new AppLabel() {
                                Text = TermsResources.OnlineServicesAgreementMessageText,
                                Style = StyleHelper.DialogDarkGrayMeduimTextLabel
                    }
                }
            };

            var leaveImageCancel = new RalreLia.Controls.SytadorDialogPage(DebitCardResources.ExitText,
                exitFlow, DebitCardResources.ExitText, TermsResources.BackToAgrementButtonText);
            // Only the accept button, labelled with the exit text, logs out; the other button
            // leads back to the agreement.
            leaveImageCancel.Accepted += async (a,b) => {
                AuthenticationClient account = new AuthenticationClient(null);
                await account.Logout();
            };

            await Helpers.PushPopupSYMEREX.PushPopupAsyncSYMEREX(leaveImageCancel);
            
        }

        public override async void Next_BlockingClickedAsync(object sender,System.EventArgs e) {
            await SendAcceptance();
        }

        /// <summary>
        /// Answers with true using the challenge stored by TryChallenge, so TryChallenge must have
        /// run first.
        /// </summary>
        private async Task SendAcceptance() {
            AuthenticationClient account = new AuthenticationClient(this);
            await account.Answer(_issued, true);
        }

        protected override void OnDisappearing () {
            base.OnDisappearing();

            // Resets the iOS flag set in NextHandler once this page leaves the screen.
            if (Device.RuntimePlatform == Device.iOS)
                App.NoPrivacyScreenApp = false;
        }
    }
}

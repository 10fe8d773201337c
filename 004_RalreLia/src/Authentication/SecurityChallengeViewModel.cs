/*
 * Drives the entry screen for one credentials challenge. The constructor picks the header,
 * subheader and placeholder from challenge.Type. Answer is bound to the entry, ButtonEnabled is
 * derived from it, and SubmitCommand sends the answer through WesternUnionClient or
 * AuthenticationClient depending on IsWesternUnion. Each setter compares ordinally and raises
 * PropertyChanged only when the value really changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Threading.Tasks;

using Enterprise.Security.Authentication.Challenges;

using Xamarin.Forms;

using RalreLia.WesternUnion;
using RalreLia.Helpers;

namespace RalreLia.Authentication {
    public class SecurityChallengeViewModel : INotifyPropertyChanged{
        CredentialsChallenge challenge;

        string _Header;
        public string Header {
            get => _Header;
            set {
                if (string.Equals(_Header,value,StringComparison.Ordinal))
                    return;

                _Header = value;
                OnPropertyChanged();
            }
        }

        string _SubHeader;
        public string SubHeader {
            get => _SubHeader;
            set {
                if (string.Equals(_SubHeader,value,StringComparison.Ordinal))
                    return;

                _SubHeader = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Computed from the challenge on every read, and nothing in this class raises a change for
        /// it. It is empty when Sent is false, which makes ShowAccessCodeSent false; a sent
        /// challenge with a null or empty Message also hides it.
        /// </summary>
        public string AccessCodeSentText => challenge.Sent ? challenge.Message : string.Empty;
        public bool ShowAccessCodeSent => !string.IsNullOrEmpty(AccessCodeSentText);

        string _EntryPlaceholderText;
        public string EntryPlaceholderText {
            get => _EntryPlaceholderText;
            set {
                if (string.Equals(_EntryPlaceholderText,value,StringComparison.Ordinal))
                    return;

                _EntryPlaceholderText = value;
                OnPropertyChanged();
            }
        }

        string _Answer;
        public string Answer {
            get => _Answer;
            set {
                if (string.Equals(_Answer,value,StringComparison.Ordinal))
                    return;

                _Answer = value;
                // ButtonEnabled has no setter, so its change is raised here by hand. For example,
                // typing the first character turns it from false to true, and clearing the entry
                // turns it back.
                OnPropertyChanged("ButtonEnabled");
                OnPropertyChanged();
            }
        }

        public bool ButtonEnabled => !string.IsNullOrEmpty(Answer);

        ICommand _SubmitCommand;

        public ICommand SubmitCommand {
            get => _SubmitCommand;
            set {
                if (object.Equals(_SubmitCommand,value))
                    return;

                _SubmitCommand = value;
                OnPropertyChanged();
            }
        }

        ContentPage page;

        bool _IsWesternUnion;

        /// <summary>
        /// Private, and assigned only in the constructor, so it fixes which client handles
        /// submission.
        /// </summary>
        bool IsWesternUnion {
            get => _IsWesternUnion;
            set {
                if (_IsWesternUnion == value)
                    return;

                _IsWesternUnion = value;

                OnPropertyChanged();
            }
        }

        public SecurityChallengeViewModel (ContentPage page,CredentialsChallenge challenge) {
            this.challenge = challenge;
            this.page = page;

            // Only a SecurityChallengeEntryPage has its IsWesternUnion copied; for any other page
            // the flag stays false and the AuthenticationClient path is used.
            if (page is SecurityChallengeEntryPage)
                IsWesternUnion = ((SecurityQuestionModalContentPage)(object)page).IsWesternUnion;

            // Unknown type strings match no branch and leave Header, SubHeader and
            // EntryPlaceholderText null. Email and SMS codes share texts, differing only in the
            // header for Western Union.
            if (challenge.Type == "question") {
                Header = AuthResource.SecurityChallenge_Title;
                SubHeader = challenge.Subject;
                EntryPlaceholderText = AuthResource.EnterAnswer_Placeholder;
            } else if ((challenge.Type == "otp_email") || (challenge.Type == "otp_sms")) {
                Header = IsWesternUnion ? WesternUnionResources.EnterCodeBelow : AuthResource.LoginAccessCode_Title;
                SubHeader = AuthResource.OTP_Prompt;
                EntryPlaceholderText = AuthResource.SecurityChallenge_OTP_EntryPlaceholder;
            } else if (challenge.Type == "totp") {
                Header = AuthResource.LoginAuthenticator_Title;
                SubHeader = AuthResource.AuthenticatorMessage;
                EntryPlaceholderText = AuthResource.SecurityChallenge_OTP_EntryPlaceholder;
            }

            // The command has no CanExecute, so keeping the button disabled depends on the view
            // binding ButtonEnabled.
            SubmitCommand = new Command(async () => {
                await SubmitClicked();
            });
        }

        /// <summary>
        /// Creates a new client for each submission, passing the page and the current Answer for
        /// the same challenge object.
        /// </summary>
        private async Task SubmitClicked() {
            if (IsWesternUnion) {
                WesternUnionClient client = new WesternUnionClient(page);
                await client.Answer(challenge,Answer);
            } else {
                AuthenticationClient client = new AuthenticationClient(page);
                await client.Answer(challenge,Answer);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property, for example "Header" from Header's
        /// setter, so the setters pass no name.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this,new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Shows the page where a user answers a credentials challenge: a security question, a TOTP code,
 * or an emailed or texted code that has already been sent. TryChallenge accepts those types, may
 * queue an alert naming the address a code went to, chooses a numeric or default keyboard, and
 * sets a SecurityChallengeViewModel as binding context. Controls are built only once, by Init, on
 * the first accepted challenge, and bind to view-model properties by name, with submission going
 * through SubmitCommand. The keyboard field must be set before Init, since the entry copies it
 * when created. OnAppearing puts focus on the entry.
 */
using System;
using Xamarin.Forms;
using RalreLia.Authentication;
using RalreLia.CustomRenderers;
using Enterprise.Security.Authentication.Challenges;
using Enterprise.Security.Authentication;
using RalreLia.Services;

namespace RalreLia
{
    public class SecurityChallengeEntryPage : SecurityQuestionModalContentPage, IChallengeHandler
    {
        private DoneEntry entry;
        /// <summary>
        /// Set by Init so the controls are built at most once for each page instance.
        /// </summary>
        private bool _initialized;

        public bool TryChallenge(Page sender, Challenge challenge)
        {
            var c = challenge as CredentialsChallenge;
            // For example, an otp_sms challenge with Sent false is refused here, while a question
            // or totp challenge is accepted whether or not it was sent.
            if (c != null &&
                (
                    (c.Type == "question") ||
                    ((c.Type == "otp_email" || c.Type == "otp_sms") && c.Sent == true) ||
                    (c.Type == "totp")
                ))
            {
                ShowSendAlert(sender, challenge);
                // Code challenges get a numeric keyboard and security questions the default one;
                // this value only reaches the entry if Init has not run yet.
                keyboard = (c.Type == "otp_email" || c.Type == "otp_sms" || c.Type == "totp") ? Keyboard.Numeric : Keyboard.Default;
                BindingContext = new SecurityChallengeViewModel(this, c);
                // Later accepted challenges only replace the BindingContext, so the bound texts
                // update but the entry keeps the keyboard chosen on the first call.
                if (!_initialized)
                {
                    Init();
                }
                return true;
            }

            return false;
        }

        private void ShowSendAlert(Page sender, Challenge challenge)
        {
            // The alert is shown only when the user arrived from the contacts list page with a
            // one-time password challenge.
            if((sender is ListChallengeContactsPage) && (challenge is OneTimePasswordChallenge))
            {
                var ot = (OneTimePasswordChallenge)challenge;
                if(ot.ContactMechanisms != null)
                {
                    // With exactly one contact mechanism its address is named in the message; with
                    // zero, or two or more, no alert is queued.
                    if(ot.ContactMechanisms.Count == 1)
                    {
                        var cm = ot.ContactMechanisms[0];
                        if(cm != null)
                        {
                            ApiAlertQueue.Enqueue(
                                AuthResource.MessageBox_AccessCodeSent_Title,
                                String.Format(AuthResource.OneTimePasswordIssued, cm.Address),
                                null,
                                null);
                        }
                    }
                }
            }
        }

        public IChallengeHandler NextHandler()
        {
            // Carries IsWesternUnion over, so the next page picks the same button label when it
            // builds its controls.
            return new SecurityChallengeEntryPage()
            {
                IsWesternUnion = this.IsWesternUnion,
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Entry is null until Init has run.
            if (entry != null)
            {
                this.entry.Focus();
            }
        }

        private void Init()
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;

            var header = new AppLabel
            {
                FontAttributes = FontAttributes.Bold
            };

            // Binding paths are strings; a name that does not match a view-model property leaves
            // the control blank without any error.
            header.SetBinding(Label.TextProperty, "Header");

            var accessCodeText = new AppLabel
            {
                FontSize = 14,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            accessCodeText.SetBinding(Label.TextProperty, "AccessCodeSentText");
            accessCodeText.SetBinding(IsVisibleProperty, "ShowAccessCodeSent");

            var subHeader = new AppLabel
            {
                FontSize = 14,
                TextColor = Color.Gray
            };

            subHeader.SetBinding(Label.TextProperty, "SubHeader");

            // Keyboard is read from the field here, once, at creation.
            this.entry = new DoneEntry
            {
                StyleId = "ChallengeAnswerEntry",
                Keyboard = this.keyboard
            };

            this.entry.AutomationId = AutomationLabelResources.SecurityChallengeEntryPage_AnswerTextBox;

            entry.SetBinding(DoneEntry.PlaceholderProperty, "EntryPlaceholderText");
            entry.SetBinding(DoneEntry.TextProperty, "Answer");

            // The label is chosen from IsWesternUnion as it stands when Init runs.
            var loginButton = StyleHelper.GreenButtonRoundedBorder(
                this.IsWesternUnion ? WesternUnionResources.ContinueButton : AuthResource.LogIn,
                "ChallengeLoginButton",
                StyleHelper.ButtonLabel,
                AutomationLabelResources.SecurityChallengeEntryPage_LoginButton);

            loginButton.SetBinding(Button.CommandProperty, "SubmitCommand");

            var stackLayout = new StackLayout
            {
                Spacing = 10,
            }; 
            stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackLayout.Padding = new Thickness(10, 20);

            stackLayout.Children.Add(header);
            stackLayout.Children.Add(accessCodeText);
            stackLayout.Children.Add(subHeader);
            stackLayout.Children.Add(new BoxView());
            stackLayout.Children.Add(entry);
            stackLayout.Children.Add(new BoxView());
            stackLayout.Children.Add(new BoxView());
            stackLayout.Children.Add(loginButton);
            stackLayout.Children.Add(new BoxView());

            this.Content = stackLayout;
        }

        private Keyboard keyboard = Keyboard.Default;
    }
}

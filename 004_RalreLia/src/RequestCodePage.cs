/*
 * Shows an identity-check page offering to request a one-time code, and answers whether it can
 * handle a given authentication challenge. TryChallenge stores the incoming challenge in _issued
 * on every call, including calls that return false, and accepts only an unsent, non-setup
 * otp_email, otp_sms or otp_code credentials challenge that did not come from
 * ListChallengeContactsPage. OnAppearing builds the layout, and the button's handler reads _issued
 * when clicked, opening a ListChallengeContactsPage loaded with that challenge.
 */
using System;
using Xamarin.Forms;
using RalreLia.Authentication;
using RalreLia.CustomRenderers;
using Enterprise.Security.Authentication.Challenges;
using Enterprise.Security.Authentication;

namespace RalreLia
{
    public class RequestCodePage : SecurityQuestionModalContentPage, IChallengeHandler
    {
        /// <summary>
        /// Overwritten by each TryChallenge call; null when the last challenge was not a
        /// CredentialsChallenge.
        /// </summary>
        private CredentialsChallenge _issued;

        public bool TryChallenge(Page sender, Challenge challenge)
        {
            _issued = challenge as CredentialsChallenge;
            if (_issued != null)
            {
                if(_issued.Sent == false)
                {
                    // Any ForSetup value other than true passes this check.
                    if (_issued.ForSetup != true)
                    {
                        // Challenges raised from the contacts list page are refused here, so this
                        // page returns false for them.
                        if (!(sender is ListChallengeContactsPage))
                        {
                            return _issued.Type.Equals("otp_email") ||
                                _issued.Type.Equals("otp_sms") ||
                                _issued.Type.Equals("otp_code");
                        }
                    }
                }
            }
            return false;
        }

        public IChallengeHandler NextHandler()
        {
            // The new page starts with no stored challenge until its own TryChallenge runs.
            return new RequestCodePage();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var identityText = AuthResource.Validate_Identity;
            // Starts with a line break, so the explanation sits one line below the bold header;
            // Western Union pages swap only the middle paragraph.
            var securityText =
                    Environment.NewLine +
                    (IsWesternUnion ? WesternUnionResources.SecurityChallengeLongTextPart3 : AuthResource.RequestCode_SecurityText) +
                    Environment.NewLine + Environment.NewLine +
                    AuthResource.RequestCode_Prompt;

            var header = new AppLabel
            {
                Text = identityText,
                FontAttributes = FontAttributes.Bold
            };
            var subHeader = new AppLabel
            {
                Text = securityText,
                FontSize = 14,
                TextColor = Color.Gray
            };
            var requestCodeButton = StyleHelper.GreenButtonRoundedBorder(
                AuthResource.RequestCode_Button, 
                "RequestCodeButton", 
                StyleHelper.ButtonLabel,
                AutomationLabelResources.LoginButton);
            // Uses the challenge stored by the last TryChallenge call, so TryChallenge must run
            // before the button is pressed.
            requestCodeButton.BlockingClicked += async (sender, e) =>
            {
                var page = new ListChallengeContactsPage()
                {
                    IsWesternUnion = this.IsWesternUnion,
                };
                page.Set(_issued);
                await Navigation.PushAsync(page);
            };

            var stackLayout = new StackLayout();
            stackLayout.Padding = new Thickness(20, 20, 20, 10);
            stackLayout.Children.Add(header);
            stackLayout.Children.Add(subHeader);
            // Empty BoxViews act as spacers around the button.
            stackLayout.Children.Add(new BoxView());
            stackLayout.Children.Add(requestCodeButton);
            stackLayout.Children.Add(new BoxView());


            Content = stackLayout;
        }
    }
}

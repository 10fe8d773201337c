/*
 * Shows the intro screen of the send-money security challenge and starts the challenge request.
 * The constructor creates the view model and wires the Cancel toolbar item to it. OnAppearing
 * rebuilds the banner, the explanatory text and the Continue button every time the page shows.
 * Pressing Continue, or Try Again after a failure, shows the loading page and asks a new
 * WesternUnionClient for the challenge, with GetSecurity as the success callback. GetSecurity and
 * OnApiGeneralError both hide the loading page first. GetSecurity then hands the result to that
 * same client's ReviewChallenge, and OnApiGeneralError swaps the content for a retry view.
 */
using Enterprise.Security.Authentication;
using RalreLia.Interfaces;
using RalreLia.Services;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
    public class SendMoneySecurityChallengeMainPage : ContentPage, IApiGeneralError<AuthenticationResponse>, ILoadingSpinner
    {
        /// <summary>
        /// Replaced on every Continue or Try Again press, and GetSecurity reads it, so the review
        /// runs on the client that sent the most recent request.
        /// </summary>
        private WesternUnionClient client;
        /// <summary>
        /// Re-evaluated on each access as a cast of BindingContext, so it is null until the
        /// constructor assigns the view model.
        /// </summary>
        private SendMoneySecurityChallengeMainViewModel _vm => BindingContext as SendMoneySecurityChallengeMainViewModel;

        public SendMoneySecurityChallengeMainPage()
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            Title = WesternUnionResources.SendMoneyWUTitle;
            // This has to come before the toolbar subscription below, because _vm reads
            // BindingContext and subscribing through a null view model would throw.
            BindingContext = new SendMoneySecurityChallengeMainViewModel(Navigation);
            var toolbarItem = new CustomRenderers.AppToolbarItem
            {
                Text = WesternUnionResources.Cancel,
                StyleId = "WUCancel"
            };
            toolbarItem.BlockingClicked += _vm.Toolbar_Clicked;
            ToolbarItems.Add(toolbarItem);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rebuilding on every appearance replaces whatever Content was set last, including the
            // retry view from ShowTryAgain. Coming back to this page therefore shows the intro
            // screen again, with fresh buttons and handlers.
            BuildPage();

        }

        void BuildPage()
        {
            var mainstack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
            };

            //Banner
            var bannerstack = new StackLayout
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Padding = new Thickness(20, 5),
                Orientation = StackOrientation.Horizontal
            };
            bannerstack.Children.Add(new CustomRenderers.AppLabel
            {
                Text = WesternUnionResources.SecurityChallengeTitle,
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            mainstack.Children.Add(bannerstack);
            //End Banner


            var textStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 10, 20, 20),
                Spacing = 20
            };

            textStack.Children.Add(new CustomRenderers.AppLabel
            {
                Text = WesternUnionResources.SecurityChallengeLongText,
                Style = StyleHelper.HeadlineTableLabel
            });
            textStack.Children.Add(new CustomRenderers.AppLabel
            {
                Text = WesternUnionResources.SecurityChallengeLongTextPart2,
                Style = StyleHelper.HeadlineTableLabel
            });
            mainstack.Children.Add(textStack);

            var continueButton = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.ContinueToChallengeButton, "NextButton", StyleHelper.ButtonLabel);
            // The loading page shown here stays up until GetSecurity or OnApiGeneralError calls
            // StopLoading.
            continueButton.BlockingClicked += async (sender, e) =>
            {
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                // The page passes itself, and it implements
                // IApiGeneralError<AuthenticationResponse> and ILoadingSpinner.
                client = new WesternUnionClient(this);
                await client.GetSecurityChalenge(new ApiCallback<AuthenticationResponse>(GetSecurity));
            };

            mainstack.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 50),
                Children =
                {
                    continueButton
                }
            });

            Content = mainstack;
        }

        /// <summary>
        /// Success callback for the challenge request. It hides the loading page before passing
        /// message and response, with this page's Navigation, to ReviewChallenge on the stored
        /// client.
        /// </summary>
        internal void GetSecurity(Services.Api<AuthenticationResponse> message, AuthenticationResponse response)
        {
            StopLoading();
            client.ReviewChallenge(message, response, Navigation);
        }

        /// <summary>
        /// Failure path: the response is not inspected, the spinner is hidden and the content is
        /// replaced by the retry view.
        /// </summary>
        public void OnApiGeneralError(Services.Api<AuthenticationResponse> message, AuthenticationResponse response)
        {
            StopLoading();
            ShowTryAgain();
        }

        internal void ShowTryAgain()
        {

            var stack = new StackLayout
            {
                Padding = new Thickness(10, 100, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                MinimumWidthRequest = App.ScreenSize.Width
            };
            var errorText = new CustomRenderers.AppLabel
            {
                TextColor = Color.FromHex(ColorResources.AccountSummaryText),
                Text = WesternUnionResources.WUTransactionFailed,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                StyleId = "WUTransactionFailedLabel"
            };
            var button = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.WUTransactionTryAgain, "WUTryAgainButton", StyleHelper.ButtonLabel);
            // Try Again repeats the Continue request without restoring the intro content, which
            // comes back only when the page appears again.
            button.BlockingClicked += TryAgain_Clicked;
            stack.Children.Add(errorText);
            stack.Children.Add(new BoxView { HeightRequest = 2 });
            stack.Children.Add(button);

            Content = stack;
        }

        /// <summary>
        /// Does the same thing as the Continue handler, so a retry and a first attempt share the
        /// GetSecurity callback and the client field.
        /// </summary>
        private async void TryAgain_Clicked(object sender, System.EventArgs e)
        {
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            client = new WesternUnionClient(this);
            await client.GetSecurityChalenge(new ApiCallback<AuthenticationResponse>(GetSecurity));
        }

        /// <summary>
        /// Both API callbacks call this first, so the loading page never stays over the next screen
        /// or the retry view.
        /// </summary>
        public void StopLoading()
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }
    }
}

/*
 * Shows the screen where the user enters the security challenge access code. The constructor sets
 * the title, keeps the navigation bar visible and creates the view model. It then wires the Cancel
 * toolbar item to that view model. OnAppearing rebuilds the banner, the instructions, the code
 * field and the Continue button each time the page shows. Text changes in the code field and
 * presses of Continue both go to the view model, so the page itself only lays out controls and
 * routes events.
 */
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
    public class SendMoneySecurityChallengeResponsePage : ContentPage
    {
        /// <summary>
        /// A cast of BindingContext on each access, so it stays null until the constructor assigns
        /// the view model.
        /// </summary>
        private SendMoneySecurityChallengeResponseViewModel _vm => BindingContext as SendMoneySecurityChallengeResponseViewModel;

        public SendMoneySecurityChallengeResponsePage()
        {

            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            Title = WesternUnionResources.SendMoneyWUTitle;
            NavigationPage.SetHasNavigationBar(this, true);
            // This must run before the toolbar subscription below, or _vm would be null when
            // Toolbar_Clicked is attached.
            BindingContext = new SendMoneySecurityChallengeResponseViewModel(Navigation);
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
            // Every appearance creates new controls and new subscriptions to the view model. The
            // previous ones are dropped along with the Content they belonged to.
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
                Text = WesternUnionResources.SecurityChallengeLongTextPart4,
                Style = StyleHelper.HeadlineTableLabel
            });
            textStack.Children.Add(new CustomRenderers.AppLabel
            {
                Text = WesternUnionResources.EnterCodeBelow,
                Style = StyleHelper.TransactionTableDate
            });
            mainstack.Children.Add(textStack);

            #region Challenge code
            // The two inline-error names are passed as plain strings, so renaming them elsewhere
            // is not checked at compile time.
            var challengeCodeField = WUHelper.StaticStack(WesternUnionResources.AccessCode, "AccessCode", false, WUHelper.InLineErrorStack("AccessCodeErrorText", "IsAccessCodeErrorTextVisible"));
            var challengeCodeLayout = challengeCodeField.Stack;
            challengeCodeLayout.BackgroundColor = Color.White;
            // Each edit of the code reaches the view model through this handler, because the page
            // keeps no copy of the entry text.
            challengeCodeField.Entry.TextChanged += _vm.Entry_TextChanged;
            mainstack.Children.Add(challengeCodeLayout);
            #endregion
            //Buttons
            var continueBtn = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.ContinueButton, "ContinueButton", StyleHelper.ButtonLabel);
            // Continue is handled entirely by the view model, and the page does nothing beyond the
            // subscription.
            continueBtn.BlockingClicked += _vm.ContinueButton_BlockingClicked;

            mainstack.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 40),
                Children =
                {
                    continueBtn
                }
            });
            //End Buttons
            Content = mainstack;
        }
    }
}

/*
 * Shows the debit card management terms as a full-page web view, with a 115-unit panel of image,
 * agreement text and an Agree button laid over its bottom edge, and reports the user's choice
 * through MessagingCenter under the "Debit Card Terms" key. Tapping Agree sends an opt-in
 * enrollment request that carries the value of Nonce at that moment, so Nonce has to be set before
 * then, and the completion callback sends true. Closing, by the toolbar item or the hardware back
 * button, opens a confirmation dialog whose accept sends false and pops the modal page.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;
using System;
using RalreLia.Controls;
using RalreLia.Helpers;
using Bank.Online.DebitCards;
using RalreLia.Services;
using Bank.Online.Enrollment;
using Xamarin.Essentials;

namespace RalreLia.DebitCards.Views
{
    public class DebitCardManagementTermPage : ContentPage
    {
        private string nonce;

        public string Nonce
        {
            get { return nonce; }
            set
            {
                // Ordinal comparison means a value is assigned and PropertyChanged raised only
                // when the characters actually differ; setting the same value again does nothing.
                if (!string.Equals(nonce, value, StringComparison.Ordinal))
                {
                    nonce = value;
                    OnPropertyChanged();
                }
            }
        }

        private string serverURL;

        /// <summary>
        /// Private, so it is written only by this constructor, including the fallback to the
        /// default terms address further down.
        /// </summary>
        private string ServerURL
        {
            get { return serverURL; }
            set
            {
                if (!string.Equals(serverURL, value, StringComparison.Ordinal))
                {
                    serverURL = value;
                    OnPropertyChanged();
                }
            }
        }

        public DebitCardManagementTermPage(string serverURL)
        {
            ServerURL = serverURL;
            // With the navigation back button hidden, the exits are the Close toolbar item and
            // OnBackButtonPressed, and both go through the confirmation dialog.
            NavigationPage.SetHasBackButton(this, false);

            Title = AppResources.DebitCardManagement;

            var leftToolbarBtn = new AppToolbarItem { Text = AppResources.Close, Order = ToolbarItemOrder.Primary, StyleId = "CardManagementClose" };

            leftToolbarBtn.BlockingClicked += Toolbar_BlockingClicked;

            ToolbarItems.Add(leftToolbarBtn);

            var page = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
            };

            // HeightRequest 115 has to match the 115 subtracted in the Y constraint below, or the
            // panel would not line up with the bottom edge.
            var mainStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 0,
                HeightRequest = 115
            };

            var termsHeaderStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = 15,
                BackgroundColor = Color.FromHex("f5f5f5"),
                Spacing = 10
            };

            Image image = new Image
            {
                Source = Constants.GradientTermsImage,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill
            };

            AppLabel verbiageLabel = new AppLabel
            {
                Text = DepositsResources.AgreeVerbiage,
                Style = StyleHelper.CardDetailsContent
            };

            mainStack.Children.Add(image);
            mainStack.Children.Add(termsHeaderStack);
            termsHeaderStack.Children.Add(verbiageLabel);

            // The button is sized from the screen width, not the page width: on a 375-wide screen
            // it requests 343, which leaves 16 on each side.
            double width = App.ScreenSize.Width;

            AppButton agreeButton = null;
            
            agreeButton = StyleHelper.GreenButtonRoundedBorder(DepositsResources.Agree, "AgreeTermsButton", StyleHelper.ButtonLabel, null);
            agreeButton.WidthRequest = width - 32;
            agreeButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            agreeButton.BlockingClicked += Next_BlockingClicked;

            termsHeaderStack.Children.Add(agreeButton);

            // The fallback runs after the header is built but before the web view reads ServerURL,
            // so a null or empty argument loads Constants.CardManagementTerms.
            if (string.IsNullOrEmpty(ServerURL))
            {
                ServerURL = Constants.CardManagementTerms;
            }

            var termsWebView = new CustomWebView
            {
                Uri = ServerURL,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The web view is added first so it sits beneath the panel, and its four constraints
            // make it cover the whole layout.
            page.Children.Add(termsWebView,
                Constraint.RelativeToParent((parent) =>
                {
                    return 0;
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    return 0;
                    
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    return parent.Width;
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    return parent.Height;
                })
                );

            // Only X and Y are constrained, so the panel keeps its own size; Y = parent.Height -
            // 115 pins it to the bottom, so a 700-high layout places it at 585, over the last 115
            // units of the web view.
            page.Children.Add(mainStack, Constraint.RelativeToParent((parent) =>
            {
                return 0;
            }),
            Constraint.RelativeToParent((parent) =>
            {
                return parent.Height - 115;
            }));

            Content = page;
        }

        /// <summary>
        /// Builds a new "must accept terms / are you sure" dialog on each call; sender and e are
        /// never read, which is why OnBackButtonPressed can pass nulls.
        /// </summary>
        private async void Toolbar_BlockingClicked(object sender, EventArgs e)
        {
            var dialogContent = new StackLayout { Spacing = 20 };
            dialogContent.BackgroundColor = Color.FromHex(ColorResources.White);
            dialogContent.Padding = new Thickness(30, 20, 30, 30);

            var label = new AppLabel
            {
                Text = DebitCardResources.MustAcceptTerms,
                Style = StyleHelper.DialogDarkGrayMeduimTextLabel
            };

            var labelCancel = new AppLabel
            {
                Text = DebitCardResources.AreYouSureQuestion,
                Style = StyleHelper.DialogDarkGrayMeduimTextLabel
            };

            dialogContent.Children.Add(label);
            dialogContent.Children.Add(labelCancel);

            SytadorDialogPage popupTerms = new SytadorDialogPage(DebitCardResources.CloseText, dialogContent, DebitCardResources.ExitText, DebitCardResources.BackToAcceptTermsButtonText);

            // No handler is attached for the other choice, so the terms page stays open unless
            // Accepted fires; only this path reports false and leaves the page.
            popupTerms.Accepted += (s, a) =>
            {
                MessagingCenter.Send<object, bool>(this, "Debit Card Terms", false);
                Navigation.PopModalAsync(true);
            };

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(popupTerms);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled so the page is not popped; the
            // confirmation dialog is queued on the main thread and decides whether to leave.
            base.OnBackButtonPressed();

            Device.BeginInvokeOnMainThread(() => Toolbar_BlockingClicked(null, null));

            return true;
        }

        /// <summary>
        /// The request opts in with every restriction flag false and Limit -1.0m, and the trailing
        /// true is passed as given; AcceptedTerms is handed to the client as the completion
        /// callback.
        /// </summary>
        private async void Next_BlockingClicked(object sender, EventArgs e)
        {
            DebitCardClient client = new DebitCardClient(this);

            await client.AcceptCardManagementTerms(AcceptedTerms,
                new DebitCardManagementEnrollmentRequest(){
                    Nonce = Nonce, 
                    Decision = OptInDecision.OptIn, 
                    DefaultRestrictions = new DebitCardRestrictions { 
                        All = false,
                        ATM = false,
                        InStore = false,
                        International = false,
                        Online = false,
                        Limit = -1.0m
                    }
                }, true);
        }

        /// <summary>
        /// Ignores both arguments and only broadcasts true on the key the close path uses with
        /// false, so one subscriber sees both outcomes; this page does not close itself here.
        /// </summary>
        private void AcceptedTerms(Api<EnrollmentResponse> message, EnrollmentResponse response)
        {
            MessagingCenter.Send<object, bool>(this, "Debit Card Terms", true);
        }
    }
}

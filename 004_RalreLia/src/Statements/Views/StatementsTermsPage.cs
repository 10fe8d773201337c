/*
 * Modal page where the user accepts the e-statement terms. A web view shows the terms across the
 * whole page, with a 135-unit panel at the bottom holding the agreement text and an Agree button.
 * Agree sends a paperless enrollment request with TermsAccepted and the Nonce; its callback marks
 * the page accepted and closes it, and OnDisappearing then broadcasts "eStatement Terms" with
 * true. Close, or the hardware back button, opens a confirmation dialog whose Accepted handler
 * broadcasts the same message with false and closes the page. Listeners learn the outcome only
 * through MessagingCenter.
 */
using System;

using Xamarin.Forms;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using Rg.Plugins.Popup.Services;
using RalreLia.Helpers;

namespace RalreLia.Statements.Views
{
    public class StatementsTermsPage : ContentPage
    {
        string ServerURL;
        /// <summary>
        /// Sent as is in the enrollment request when Agree is tapped. Change detection is ordinal,
        /// so values that differ only in case still count as a change.
        /// </summary>
        string _nonce;
        public string Nonce
        {
            get
            {
                return _nonce;
            }

            set
            {
                if (string.Equals(_nonce, value, StringComparison.Ordinal) )
                {
                    return;
                }

                _nonce = value;
                OnPropertyChanged(nameof(Nonce));
            }
        }
        /// <summary>
        /// Set only by the enrollment callback and read in OnDisappearing to decide whether
        /// acceptance is reported.
        /// </summary>
        bool bAccepted = false;
        public StatementsTermsPage(string serverURL)
        {
            ServerURL = serverURL;
            // The back arrow is hidden, so leaving goes through the Close item or the back-button
            // override, and both ask for confirmation.
            NavigationPage.SetHasBackButton(this, false);

            Title = StatementsResources.eStatementsTitle;

            AppToolbarItem item = new AppToolbarItem
            {
                Text = AppResources.Close,
                Order = ToolbarItemOrder.Primary,
                StyleId = "StatementsClose"
            };
            item.BlockingClicked += Toolbar_BlockingClicked;
            ToolbarItems.Add(item);

            RelativeLayout fullPageLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0
            };
            StackLayout topStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 5),
                Spacing = 0,
                HeightRequest = 135
            };
            StackLayout topBox = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = 15,
                BackgroundColor = Color.FromHex("f5f5f5"),
                Spacing =10
            };
            Image topImage = new Image()
            {
                Source = Constants.GradientTermsImage,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill
            };
            AppLabel agreeToVerbiage = new AppLabel()
            {
                Text = StatementsResources.AgreeVerbiage,
                Style = StyleHelper.CardDetailsContent
            };

            topStackLayout.Children.Add(topImage);
            topStackLayout.Children.Add(topBox);
            topBox.Children.Add(agreeToVerbiage);

            double screenWidth = App.ScreenSize.Width;
            AppButton nextButton = StyleHelper.GreenButtonRoundedBorder(DepositsResources.Agree, "AgreeTermsButton",
                StyleHelper.ButtonLabel,null);
            // Leaves a 16-unit margin on each side of the screen width.
            nextButton.WidthRequest = screenWidth - 32;
            nextButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            nextButton.BlockingClicked += Next_BlockingClicked;
            topBox.Children.Add(nextButton);


            // A null or empty URL falls back to the built-in terms address.
            if (string.IsNullOrEmpty(ServerURL))
            {
                ServerURL = Constants.EStatementsTerms;
            }

            CustomWebView webView = new CustomWebView { Uri = ServerURL, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

            // The web view covers the whole layout; the bottom panel is added after it so it draws
            // on top.
            fullPageLayout.Children.Add(
            webView, Constraint.RelativeToParent((parent) =>
            {
                return 0;
            }),
            Constraint.RelativeToParent((parent) =>
            {
                return 0;
            }), Constraint.RelativeToParent((parent) =>
            {
                return parent.Width;
            }), Constraint.RelativeToParent((parent) =>
            {
                return parent.Height;
            }));

            fullPageLayout.Children.Add(topStackLayout, Constraint.RelativeToParent((parent) =>
            {
                return 0;
            }),
            Constraint.RelativeToParent((parent) =>
            {
                // Y is the parent height minus 135, matching the panel's HeightRequest, so the
                // panel sits flush with the bottom edge. Width and height are left to the panel's
                // own requests.
                return parent.Height - 135;
            }), null, null);

            Content = fullPageLayout;
        }

        /// <summary>
        /// Asks for confirmation before leaving without accepting. Only the dialog's Accepted
        /// handler closes the page; the other choice leaves the user on the terms.
        /// </summary>
        async void Toolbar_BlockingClicked(object sender, EventArgs e)
        {
            var saveAccountPopup = new SytadorDialogPage(DebitCardResources.CloseText, new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(30, 20, 30, 30),
                Spacing = 20,
                Children = {
                        new AppLabel() { Text = DebitCardResources.MustAcceptTerms, Style = StyleHelper.DialogDarkGrayMeduimTextLabel },
                        new AppLabel() { Text = DebitCardResources.AreYouSureQuestion, Style = StyleHelper.DialogDarkGrayMeduimTextLabel }
                    }
            }, DebitCardResources.ExitText, DebitCardResources.BackToAcceptTermsButtonText);

            saveAccountPopup.Accepted += delegate (object dg, SytadorDialogEventArgs dgargs)
            {

                // False tells listeners the terms were declined. bAccepted stays false, so
                // OnDisappearing sends nothing more.
                MessagingCenter.Send<object, bool>(this, "eStatement Terms", false);

                // Close the statements-accept-terms screen
                Navigation.PopModalAsync();
                return;
            };

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(saveAccountPopup);
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            Device.BeginInvokeOnMainThread(() =>
            {
                Toolbar_BlockingClicked(null, null);
            });

            // Returning true consumes the back press. The page closes only if the user confirms in
            // the dialog, which is opened on the main thread.
            return true;
        }

        /// <summary>
        /// The page itself is handed to the client, and AcceptedTerms runs as the callback with the
        /// server response.
        /// </summary>
        async void Next_BlockingClicked(object sender, EventArgs e)
        {
            var client = new EStatementsClient(this);
            // Tell the server that the user accepted the terms
            await client.HandleEnrollment(AcceptedTerms, new Bank.Online.Accounts.Statements.PaperlessEnrollmentRequest()
            {
                TermsAccepted = true,
                Nonce = Nonce
            }, true);

        }

        void AcceptedTerms(Services.Api<Bank.Online.Accounts.Statements.PaperlessEnrollmentResponse> message, Bank.Online.Accounts.Statements.PaperlessEnrollmentResponse response)
        {
            // The flag is set before the pop so that OnDisappearing, which the pop triggers, sees
            // it and sends true.
            bAccepted = true;
            this.Navigation.PopModalAsync(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Acceptance is reported here rather than in AcceptedTerms, so listeners hear it once
            // the page has gone.
            if (bAccepted)
            {
                // Tell the statements that the screen has gone away
                MessagingCenter.Send<object, bool>(this, "eStatement Terms", true);

            }
        }
    }
}

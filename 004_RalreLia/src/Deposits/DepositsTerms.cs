/*
 * Shows the mobile deposit terms as a full-page web view with a fixed-height agreement panel laid
 * over its bottom edge. The Agree button sends the acceptance through DepositsClient, and when
 * that call completes, the page raises TermsAccepted so the opener can close it and continue.
 * ServerURL picks the page to load and falls back to a constant address when the given one is null
 * or empty.
 */
using Bank.Online.Deposits;
using System;
using RalreLia.CustomRenderers;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.Deposits
{
    /// <summary>
    /// Carries no data; the event only signals that the acceptance call completed.
    /// </summary>
    public class DepositsTermsAcceptedEventArg : EventArgs
    {

    }
    public class DepositsTerms : ContentPage
    {
        string serverURL;
        ExitNavigationToolbarItem exitToolBar;
        public event DepositsTermsAcceptedEventHandler TermsAccepted;

        /// <summary>
        /// The ordinal comparison means a value that differs only in case still counts as a change
        /// and raises the notification.
        /// </summary>
        public string ServerURL
        {
            get { return serverURL; }
            set
            {
                if (String.Equals(serverURL, value, StringComparison.Ordinal))
                    return;

                serverURL = value;
                OnPropertyChanged("ServerURL");
            }
        }

        /// <summary>
        /// Raises the event only if a handler is subscribed; DepositsPage subscribes before pushing
        /// this page.
        /// </summary>
        protected virtual void OnTermsAccepted(DepositsTermsAcceptedEventArg e)
        {
            if (TermsAccepted != null)
                TermsAccepted(this, e);
        }
        public DepositsTerms(string serverURL)
        {
            ServerURL = serverURL;
            Title = DepositsResources.TermsTitle;
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            exitToolBar = new ExitNavigationToolbarItem(this, AppResources.Cancel);
            this.ToolbarItems.Add(exitToolBar);

            var content = new RelativeLayout()
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0
            };
            // Fixed at 115 units tall; the same HeightRequest later places the panel at the bottom
            // of the layout.
            var TermStacklayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 0,
                HeightRequest = 115
            };
            StackLayout topLayout = new StackLayout()
            {
                Padding = new Thickness(15),
                BackgroundColor = Color.FromHex("f5f5f5"),
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
            };

            var imgLogo2 = new Image()
            {
                Source = Constants.GradientTermsImage,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill
            };
            var topLabel = new AppLabel()
            {
                Text = DepositsResources.AgreeVerbiage,
                Style = StyleHelper.CardDetailsContent
            };
            TermStacklayout.Children.Add(imgLogo2);
            TermStacklayout.Children.Add(topLayout);

            topLayout.Children.Add(topLabel);
            var delta = App.ScreenSize.Width;
            var btnContinue = StyleHelper.GreenButtonRoundedBorder(DepositsResources.Agree, "AgreeTermsButton",
                StyleHelper.ButtonLabel, null);
            // The button is 32 units narrower than the screen, e.g. 343 on a 375-wide screen.
            btnContinue.WidthRequest = delta - 32;
            btnContinue.HorizontalOptions = LayoutOptions.CenterAndExpand;
            btnContinue.BlockingClicked += Next_BlockingClicked;
            topLayout.Children.Add(btnContinue);
            // Checked after the constructor sets the property, so a null or empty argument still
            // yields an address before the web view is built.
            if (String.IsNullOrEmpty(ServerURL))
                ServerURL = Constants.MobileDepositTerms;
            var webViewLayout = new CustomWebView
            {
                Uri = ServerURL,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The web view covers the whole layout, from (0,0) to its full width and height.
            content.Children.Add(
                       webViewLayout, Constraint.RelativeToParent(parent => 0),
                       Constraint.RelativeToParent(parent => 0),
                       Constraint.RelativeToParent(parent => parent.Width),
                       Constraint.RelativeToParent(parent => parent.Height));
            // Only x and y are constrained. The y value is the layout height minus 115, e.g. 585
            // on a 700-tall layout, so the panel overlays the bottom of the web view.
            content.Children.Add(
              TermStacklayout, Constraint.RelativeToParent(parent => 0),
              Constraint.RelativeToParent(parent => parent.Height - TermStacklayout.HeightRequest)
            );

            this.Content = content;
        }

        private async void Next_BlockingClicked(object sender, EventArgs e)
        {
            // A new client is created for each tap and given this page.
            var client = new DepositsClient(this);
            await client.AcceptDepositTerms(AcceptedTerms);
        }

        /// <summary>
        /// Callback for a completed acceptance; it ignores the response and only raises
        /// TermsAccepted.
        /// </summary>
        private void AcceptedTerms(Api<DepositProfileResponse> message, DepositProfileResponse response)
        {
            OnTermsAccepted(new DepositsTermsAcceptedEventArg());
        }
    }
}

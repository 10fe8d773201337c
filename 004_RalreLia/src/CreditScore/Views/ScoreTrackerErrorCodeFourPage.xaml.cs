/*
 * Shows an error page with no back button and a message whose phone number text is a tappable
 * link, then on appearing removes the first ScoreTrackerExperianErrorPage from the navigation
 * stack so going back skips it.
 */
using System;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.CreditScore.Views
{
    public partial class ScoreTrackerErrorCodeFourPage : ContentPage
    {
        #region Properties
        /// <summary>
        /// Null when the binding context is not this view model type.
        /// </summary>
        private CreditScore.ViewModels.ScoreTrackerErrorCodeFourViewModel _vm => BindingContext as CreditScore.ViewModels.ScoreTrackerErrorCodeFourViewModel;
        #endregion

        #region Constructor
        public ScoreTrackerErrorCodeFourPage()
        {
            NavigationPage.SetHasBackButton(this, false);

            InitializeComponent();
            // The link covers the first place the phone number text occurs inside the message
            // text, found with IndexOf.
            URLLabel ScoreTrackerInsufficentHistoryMessage = new URLLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.CreditScore_InsufficientHistoryContactInfo,
                UrlContent = new UrlClickableContent()
                {
                    Content = CreditScoreResources.CreditScoreInsufficentHistoryMessageLinkText,
                    Links = new System.Collections.Generic.List<UrlRange>()
                    {
                    new UrlRange(){Link=CreditScoreResources.CreditScoreDisclaimerPhoneNumberText,Start=CreditScoreResources.CreditScoreInsufficentHistoryMessageLinkText.IndexOf(CreditScoreResources.CreditScoreDisclaimerPhoneNumberText),Length=CreditScoreResources.CreditScoreDisclaimerPhoneNumberText.Length}
                }
                }
            };
            ScoreTrackerInsufficentHistoryMessage.ClickedUrl += Helpers.URLLabelHelper.GlobalURLLabel_ClickedUrl;
            // ErrorStack comes from the XAML loaded by InitializeComponent, so this must run after
            // that call.
            ErrorStack.Children.Add(ScoreTrackerInsufficentHistoryMessage);
        }

        #endregion

        #region Events
        protected override void OnAppearing()
        {
            base.OnAppearing();
            foreach (var item in Navigation.NavigationStack)
            {
                if (item.GetType() == typeof(ScoreTrackerExperianErrorPage))
                {
                    Navigation.RemovePage(item);
                    // Stopping here ends the enumeration of NavigationStack at once, so only one
                    // matching page is removed.
                    break;
                }
            }
        }
        #endregion
    }
}

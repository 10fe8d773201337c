/*
 * Shows a credit score error screen with a tappable customer care phone number and a retry button
 * that asks for the score again. The constructor reads the view model from BindingContext and
 * wires up the label and the retry command. Each retry creates a CreditScoreClient bound to this
 * page and passes CreditScoreReturned as the callback. From the reply, CreditScoreReturned opens
 * an exception page, a generic error page or the phone or tablet main tracker page, or leaves this
 * page showing.
 */
using System;
using FFImageLoading.Transformations;
using RalreLia.CreditScore.ViewModels;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Bank.Vendors.CSID.Score;
using RalreLia.CreditScore.Models;

namespace RalreLia.CreditScore.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScoreTrackerExperianErrorPage : ContentPage
    {
        #region SETUP

        /// <summary>
        /// Casts BindingContext on each access, so it is null if the context is unset or of another
        /// type.
        /// </summary>
        private ScoreTrackerExperianErrorViewModel _vm => BindingContext as ScoreTrackerExperianErrorViewModel;

        public ScoreTrackerExperianErrorPage()
        {
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();

            // Runs after InitializeComponent so that the BindingContext set up by the XAML exists
            // before the view model is reached.
            _vm.ParentPage = this;

            URLLabel btwLabel = new URLLabel
            {
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = StyleHelper.CardDetailsContent,
                AutomationId = AutomationLabelResources.CreditScore_SystemErrorMessage,
            };


            // The link range starts where the phone number text first occurs in the message, found
            // by a culture-aware search, and spans that text's length.
            btwLabel.UrlContent = new UrlClickableContent()
            {
                Content = CreditScoreResources.SystemErrorMessageText,
                Links = new System.Collections.Generic.List<UrlRange>
                {
                     new UrlRange{Link = CreditScoreResources.CreditScoreCustomerCarePhoneNumberText, Start = CreditScoreResources.SystemErrorMessageText.IndexOf(CreditScoreResources.CreditScoreCustomerCarePhoneNumberText, StringComparison.CurrentCulture), Length = CreditScoreResources.CreditScoreCustomerCarePhoneNumberText.Length },
                }
            };

            btwLabel.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;


            ErrorStack.Children.Add(btwLabel);

            // Each tap makes a new client, and the reply is handled in CreditScoreReturned rather
            // than here.
            retryButton.Command = new Xamarin.Forms.Command(async () =>
            {
                CreditScoreClient creditScoreClient = new CreditScoreClient(this);
                await creditScoreClient.GetCreditScore(CreditScoreReturned, null, true);
            });
        }

        internal async void CreditScoreReturned(Api<CreditScoreResponse> message, CreditScoreResponse response)
        {
            // Stays on this page when there is no response, an error with no code, or a success
            // with no score history.
            if (response == null || (response.ErrorGettingData && string.IsNullOrWhiteSpace(response.Code)) || (!response.ErrorGettingData && (response.ScoreHistory == null || response.ScoreHistory.Count == 0)))
            {
                return;
            }
            else if (response.ErrorGettingData && !string.IsNullOrWhiteSpace(response.Code))
            {
                await Navigation.PushAsyncSingle(new ScoreTrackerExceptionPage(response.Code));
            }
            else
            {
                // The newest score is taken as the last history entry, so with three entries this
                // is index 2.
                var lastRecordScore = response.ScoreHistory.Count - 1;

                int rawScore = response.ScoreHistory[lastRecordScore].Score;

                var model = new CreditScoreModel();

                string score = rawScore.ToString();

                string imageToSelect;

                // A score of 4, or a score for which the model finds no image, is treated as
                // undefined.
                if (rawScore == 4 || !model.GetImageSource(score, out imageToSelect))
                {
                    //We go to a generic error, not defined score error.
                    await Navigation.PushAsyncSingle(new ScoreTrackerErrorCodeFourPage());
                }
                else
                {
                    // Phones get MainScoreTrackerPage, and every other idiom gets the tablet page.
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        await Navigation.PushAsyncSingle(new MainScoreTrackerPage());
                    }
                    else
                    {
                        await Navigation.PushAsyncSingle(new MainScoreTrackerTabletPage());
                    }
                }
            }
        }

        #endregion
    }
}

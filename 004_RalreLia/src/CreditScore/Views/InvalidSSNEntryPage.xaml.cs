/*
 * Shows a dialog whose body starts with an invalid-entry message in which the customer-care phone
 * number is tappable. The page's view model holds the entered SSN. A message named "InSSNValid"
 * accepts the dialog with that SSN. Leaving the page before an SSN is entered cancels it with an
 * empty string.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CreditScore.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvalidSSNEntryPage : RalreLia.Controls.SytadorDialogPage
    {
        /// <summary>
        /// Yields null if BindingContext is ever replaced with another type; the code below relies
        /// on the constructor's view model.
        /// </summary>
        private CreditScore.ViewModels.InvalidSSNEntryViewModel _vm => BindingContext as CreditScore.ViewModels.InvalidSSNEntryViewModel;

        public InvalidSSNEntryPage()
        {
            BindingContext = new CreditScore.ViewModels.InvalidSSNEntryViewModel(Navigation);

            InitializeComponent();

            var urlLabel = new CustomRenderers.Labels.URLLabel()
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.CardDetailsContent
            };

            urlLabel.UrlContent = new CustomRenderers.Labels.UrlClickableContent()
            {
                Content = CreditScoreResources.InvalidEntryMessageText,
                Links = new List<CustomRenderers.Labels.UrlRange>
                {
                    new CustomRenderers.Labels.UrlRange
                    {
                        Link = CreditScoreResources.CreditScoreCustomerCarePhoneNumberText,
                        Start= CreditScoreResources.InvalidEntryMessageText.IndexOf(CreditScoreResources.CreditScoreCustomerCarePhoneNumberText, StringComparison.CurrentCulture),
                        Length =CreditScoreResources.CreditScoreCustomerCarePhoneNumberText.Length,
                    }
                }
            };
            urlLabel.ClickedUrl += Helpers.URLLabelHelper.GlobalURLLabel_ClickedUrl;



            // Swaps the first child of bodyStack, from the XAML, for the clickable label, keeping
            // it at the top.
            bodyStack.Children.RemoveAt(0);

            bodyStack.Children.Insert(0, urlLabel);
            SSN.Focus();
            MessagingCenter.Subscribe<object>(this, "InSSNValid", (sender) => 
            {
                // Unsubscribing first means later "InSSNValid" messages cannot accept the dialog
                // again.
                MessagingCenter.Unsubscribe<object>(this, "InSSNValid"); 
                // Set before OnAccepted so the flag is already false when acceptance is raised.
                CloseAfterAccept = false; 
                OnAccepted(new global::RalreLia.Controls.SytadorDialogEventArgs(_vm.Social.SSN.Number)); 
            });
        }

        protected override void OnDisappearing()
        {
            // Closing without an entered SSN counts as cancellation.
            if (!_vm.IsSSNEntered)
                OnCanceled(new global::RalreLia.Controls.SytadorDialogEventArgs(string.Empty));
            base.OnDisappearing();
        }
    }
}

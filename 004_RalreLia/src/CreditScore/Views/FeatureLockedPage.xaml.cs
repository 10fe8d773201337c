/*
 * Shows a dialog with the locked-feature message, where the customer care phone number inside the
 * message is clickable. The constructor loads the XAML, builds the link label and puts it in place
 * of the first child of bodyStack.
 */
using System;
using System.Collections.Generic;
using RalreLia.Controls;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CreditScore.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeatureLockedPage : SytadorDialogPage
    {
        public FeatureLockedPage()
        {
            // This must run first, because it creates bodyStack, which the last two lines use.
            InitializeComponent();
            URLLabel lblTile = new URLLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.CardDetailsContent
            };

            lblTile.UrlContent = new UrlClickableContent
            {
                Content = CreditScoreResources.FeatureLockedMessageText,
                Links = new List<UrlRange>
                 {
                     new UrlRange
                      {
                          // The link covers the spot where the phone number text appears in the
                          // message, using that text's length.
                          Link = CreditScoreResources.CreditScoreCustomerCarePhoneNumberText,
                          Start = CreditScoreResources.FeatureLockedMessageText.IndexOf(CreditScoreResources.CreditScoreCustomerCarePhoneNumberText, StringComparison.CurrentCulture),
                          Length = CreditScoreResources.CreditScoreCustomerCarePhoneNumberText.Length
                      }
                 }
            };

            lblTile.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
            // The first XAML child is removed and the label goes into its slot. bodyStack must
            // already have a child, or RemoveAt throws.
            bodyStack.Children.RemoveAt(0);
            bodyStack.Children.Insert(0, lblTile);
        }
    }
}

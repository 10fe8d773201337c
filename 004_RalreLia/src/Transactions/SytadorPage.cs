/*
 * Popup page that explains the two balance figures: a centred title, then a headline and paragraph
 * for current balance and another pair for available balance, and an OK button that closes the
 * popup. Every text comes from TransactionsResources, and the views are stacked in the order they
 * are added.
 */
using Rg.Plugins.Popup.Pages;
using RalreLia.Helpers;
using Xamarin.Forms;
namespace RalreLia.Transactions
{
    public class SytadorPage : PopupPage
    {
        public SytadorPage()
        {
            var AccountTypeLabel = new CustomRenderers.AppLabel()
            {
                Text = TransactionsResources.AccountBalance,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.AlertTitle
            };
            var CurrentBalance = new CustomRenderers.AppLabel()
            {
                Text = TransactionsResources.CurrentBalance,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.ContentScreenHeadlineTitle
            };
            var CurrentBalanceInfoLabel = new CustomRenderers.AppLabel()
            {
                Style = StyleHelper.ContentScreenParagraph,
                Text = TransactionsResources.CurrentBalanceDescriptionText
            };
            var AvailableBalance = new CustomRenderers.AppLabel()
            {
                Text = TransactionsResources.AvailableBalance,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.ContentScreenHeadlineTitle
            };
            var AvailableBalanceInfoLabel = new CustomRenderers.AppLabel()
            {
                Style = StyleHelper.ContentScreenParagraph,
                Text = TransactionsResources.AvailableBalanceDescriptionText
            };
            // creating continue button to proceed
            var ContinueButton = StyleHelper.GreenButton("OK", "ChallengeLoginButton", StyleHelper.ButtonLabel, AutomationLabelResources.LoginButton);
            // Pops the top popup from the shared PopupNavigation instance, animated only when
            // App.IsAnimationEnabled is true; the returned task is not awaited.
            ContinueButton.Clicked += delegate
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
            };
            // White card with 40 units of padding on every side and 15 between children; Start
            // keeps it at its content height instead of filling the popup.
            var content = new StackLayout { Spacing = 15, Padding = new Thickness(40, 40), VerticalOptions = LayoutOptions.Start, BackgroundColor = Color.White };
            content.Children.Add(AccountTypeLabel);
            content.Children.Add(CurrentBalance);
            content.Children.Add(CurrentBalanceInfoLabel);
            content.Children.Add(AvailableBalance);
            content.Children.Add(AvailableBalanceInfoLabel);
            content.Children.Add(ContinueButton);
            // Assigning Content last means the page shows the fully built stack.
            Content = content;
        }
    }
}

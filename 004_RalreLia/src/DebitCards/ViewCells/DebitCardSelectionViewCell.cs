/*
 * Builds a list cell for choosing a debit card, laid out as two bands stacked vertically. The
 * upper dark band shows an account label on the left and an account balance on the right. The
 * lower white band shows the card image, the holder name above the status text, and a fixed go
 * image at the far end. Each label and the card image take their values from bindings on the
 * cell's binding context.
 */
using RalreLia.CustomRenderers;
using RalreLia.DebitCards.ViewModels;
using Xamarin.Forms;

namespace RalreLia.DebitCards.ViewCells
{
    public class DebitCardSelectionViewCell : ViewCell
    {
        public DebitCardSelectionViewCell()
        {
            var BalanceLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.TransactionTableTitle
            };
            // The variable named BalanceLabel is bound to AccountLabel, and the one named
            // AccountLabel is bound to AccountBalance. The left side therefore shows the label
            // text and the right side the balance.
            BalanceLabel.SetBinding(Label.TextProperty, "AccountLabel");


            var AccountLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = StyleHelper.TransactionTableTitle
            };
            AccountLabel.SetBinding(Label.TextProperty, "AccountBalance");


            var LeftStack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.DarkText),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 10),
                Children = { BalanceLabel, AccountLabel }
            };

            var CardImage = new Image();
            // nameof resolves to the string CardImage, so the binding path is that property name
            // on the binding context, not a reference to this local variable.
            CardImage.SetBinding(Image.SourceProperty, nameof(CardImage));

            var CardHolder = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.LookupSelectionLabelText,
                AutomationId = AutomationLabelResources.ManageDebitCards_Holder
            };
            CardHolder.SetBinding(Label.TextProperty, nameof(CardHolder));

            var CardStatus = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.LookupSelectionLabelText,
                AutomationId = AutomationLabelResources.ManageDebitCards_Status
            };
            CardStatus.SetBinding(Label.TextProperty, "CardStatusText");

            // The fixed 250-unit width reserves room for the holder and status lines between the
            // card image and the go image.
            var CardLabels = new StackLayout
            {
                Padding = new Thickness(10, 0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                WidthRequest = 250,
                Children = { CardHolder, CardStatus }
            };

            var Go = new Image { Source = Constants.DebitCardGo, HorizontalOptions = LayoutOptions.EndAndExpand };

            var RightStack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.White),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 15),
                Children = { CardImage, CardLabels, Go }
            };

            // Zero spacing and padding place the dark band directly above the white band with no
            // gap between them.
            var HorizontalSplitter = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(0),
                Children = { LeftStack, RightStack }
            };

            View = HorizontalSplitter;
        }
    }
}

/*
 * Group header template for the dialing code list. It shows the group's Key, the shared first
 * letter, in a 25-unit-high band with the card border colour and 20 units of side padding.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.Authentication.ContactInformation
{
        public class DialingCountryCodeSelectionListGroupHeaderCell : ViewCell
        {
                public DialingCountryCodeSelectionListGroupHeaderCell()
                {
                        var letter = new AppLabel
                        {
                                Style = StyleHelper.CardLocationHeader,
                                VerticalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                        };
                        // "Key" resolves against each Grouping, whose key is the letter the view
                        // model grouped by; the same property feeds the list's short-name index.
                        letter.SetBinding(Label.TextProperty, "Key");


                        var layout = new StackLayout
                        {
                                HeightRequest = 25,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                BackgroundColor = Color.FromHex(ColorResources.CardBorders),
                                Padding = new Thickness(20, 0),
                                Children =
                                {
                                        letter
                                }
                        };
                        View = layout;
                }
        }
}

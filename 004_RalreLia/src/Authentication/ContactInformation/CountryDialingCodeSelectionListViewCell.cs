/*
 * Row template for the dialing code list: a single black 18-point label bound to the row's Name,
 * inside a white horizontal stack with 20 units of side padding and 10 units above and below.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.Authentication.ContactInformation
{
    public class CountryDialingCodeSelectionListViewCell : ViewCell
    {
        public CountryDialingCodeSelectionListViewCell()
        {
            var CountryLabel = new AppLabel
            {
                FontSize = 18,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The path resolves against each row's DialingCountry, and a wrong path only leaves
            // the label empty.
            CountryLabel.SetBinding(Label.TextProperty, "Name");


            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(20, 10),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    CountryLabel
                }
            };

            View = layout;
        }
    }
}

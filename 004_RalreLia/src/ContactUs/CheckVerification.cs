/*
 * Builds a single-number contact page: a padded message label sits above a one-row grid that pairs
 * a bold toll-free caption with a tappable number. Tapping the number passes the shown resource
 * string to PhoneCallHelper.ProcessCallDialog. Both parts sit in an outer stack that becomes the
 * page content.
 */
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.ContactUs
{
    public class CheckVerification : ContentPage
    {
        public CheckVerification()
        {
            Title = ContactUsResources.CheckVerification;
            var cardVerification = new StackLayout()
            {
                Padding = new Thickness(17, 17, 17, 17),
                Children = {
                    new AppLabel() {
                        Text = ContactUsResources.CheckVerificationMsg,
                        Style = StyleHelper.FAQRegularTextLabel
                    }
                }
            };
            var toolFreeText = new AppLabel()
            {
                Text = ContactUsResources.TollFreeText,
                Style = StyleHelper.FAQBoldTextLabel
            };
            var tollFreePhone = new AppLabel()
            {
                Text = ContactUsResources.CheckVerificationPhone,
                Style = StyleHelper.ActionableLinkGreenSmall,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                GestureRecognizers = {
                    new TapGestureRecognizer() {
                        // The command re-reads ContactUsResources.CheckVerificationPhone on each
                        // tap. The shown number and the passed number stay in step only while both
                        // use that property.
                        Command = new Command(() => {
                            PhoneCallHelper.ProcessCallDialog(ContactUsResources.CheckVerificationPhone);
                        })
                    }
                }
            };

            // Only one auto-height row is defined, so RowSpacing has no visible effect here. The
            // caption column is fixed at 75 units and the number column takes the rest.
            var phoneGrid = new Grid()
            {
                Padding = new Thickness(17, 0, 0, 0),
                RowSpacing = 15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = {
                    new RowDefinition {Height = GridLength.Auto}
                },
                ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(75)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                }
            };

            // Arguments are column then row: the caption goes in column 0 and the number in column
            // 1, both in row 0.
            phoneGrid.Children.Add(toolFreeText, 0, 0);
            phoneGrid.Children.Add(tollFreePhone, 1, 0);

            var cardPhone = new StackLayout()
            {
                BackgroundColor = Color.FromHex(ColorResources.ContentBackground),
                Children = {
                    cardVerification,
                    phoneGrid
                }
            };

            Content = cardPhone;
        }
    }
}

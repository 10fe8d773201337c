/*
 * Builds a contact page with an introductory message and two caption-and-number rows. Tapping
 * either number passes that same number string to PhoneCallHelper.ProcessCallDialog. The
 * constructor puts a padded message stack and a two-column grid inside one outer stack, which
 * becomes the page content. Each shown number and the string passed on its tap come from the same
 * ContactUsResources property, so they match.
 */
using System.Net.Http;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.ContactUs
{
    public class AccountInformation : ContentPage
    {
        public AccountInformation()
        {
            Title = ContactUsResources.AccountInfo;
            var accntInfo = new StackLayout()
            {
                Padding = new Thickness(17, 17, 17, 17),
                Children =
                {
                    new AppLabel()
                    {
                        Text = ContactUsResources.AccountInfoMsg
                    }
                }
            };

            var localPhoneLabel = new AppLabel()
            {
                Text = ContactUsResources.LocalPhoneText,
                Style = StyleHelper.FAQBoldTextLabel
            };
            // FontSize is assigned before Style, but an explicitly set local value takes
            // precedence over a style setter, so this caption keeps size 14 whatever
            // FAQBoldTextLabel sets.
            var tollFreeLabel = new AppLabel()
            {
                FontSize = 14,
                Text = ContactUsResources.TollFreeText,
                Style = StyleHelper.FAQBoldTextLabel
            };

            var localPhone = new AppLabel()
            {
                Text = ContactUsResources.AccountInfoLocalPhone,
                TextColor = Color.FromHex(ColorResources.ActionItems),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                GestureRecognizers = {
                    new TapGestureRecognizer() {
                        // The lambda reads the resource string at tap time, so changing only this
                        // label's Text would not change what is passed on a tap.
                        Command = new Command(() => {
                            PhoneCallHelper.ProcessCallDialog(ContactUsResources.AccountInfoLocalPhone);
                        })
                    }
                }
            };
            var tollFreePhone = new AppLabel()
            {
                Text = ContactUsResources.AccountInfoPhone,
                TextColor = Color.FromHex(ColorResources.ActionItems),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                GestureRecognizers = {
                    new TapGestureRecognizer() {
                        Command = new Command(() => {
                            PhoneCallHelper.ProcessCallDialog(ContactUsResources.AccountInfoPhone);
                        })
                    }
                }
            };

            // Two auto-height rows hold one number each. The first column is fixed at 75 units for
            // the captions, and the second takes all remaining width.
            var phoneGrid = new Grid() {
                Padding = new Thickness(17, 0, 0, 0),
                RowSpacing = 15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto}
                },
                ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(75)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                }
            };

            // Children.Add takes column then row, so (localPhone, 1, 0) puts the local number in
            // column 1 of row 0, beside its caption at (0, 0). The toll-free pair fills row 1 the
            // same way.
            phoneGrid.Children.Add(localPhoneLabel, 0, 0);
            phoneGrid.Children.Add(localPhone, 1, 0);
            phoneGrid.Children.Add(tollFreeLabel, 0, 1);
            phoneGrid.Children.Add(tollFreePhone, 1, 1);

            // The background colour is set only on this outer stack, so it lies behind both the
            // message and the grid.
            var accntPhone = new StackLayout()
            {
                BackgroundColor = Color.FromHex(ColorResources.ContentBackground),
                Children = {
                    accntInfo,
                    phoneGrid
                }
            };

            Content = accntPhone;
        }
    }
}

/*
 * Builds a static lost-card page: an introductory message, then a grid of two phone numbers, local
 * and toll-free, each shown as a link beside a bold caption. Tapping a number passes that same
 * resource string to PhoneCallHelper.ProcessCallDialog, so the displayed text and the value handed
 * over match. Everything is created in the constructor, and the page keeps no fields.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;

namespace RalreLia.ContactUs {
    public class LostCard : ContentPage {
        public LostCard() {
            Title = ContactUsResources.LostCard;

            StackLayout messageLayout = new StackLayout {
                Padding = new Thickness(17, 17, 17, 17),
                Children = {
                    new AppLabel {
                        Text = ContactUsResources.LostCardMsg, Style = StyleHelper.FAQRegularTextLabel
                    },
                },
            };
            
            AppLabel localPhoneLabel = new AppLabel {
                Text = ContactUsResources.LocalPhoneText, Style = StyleHelper.FAQBoldTextLabel
            };
            AppLabel tollFreePhoneLabel = new AppLabel {
                Text = ContactUsResources.TollFreeText, Style = StyleHelper.FAQBoldTextLabel
            };
            // The text and the tap handler read the same resource, so editing LostCardLocalPhone
            // changes what is shown and what is passed on together.
            AppLabel localPhoneNumberLabel = new AppLabel {
                Text = ContactUsResources.LostCardLocalPhone,
                Style = StyleHelper.ActionableLinkGreenSmall,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                GestureRecognizers = { 
                    new TapGestureRecognizer {
                        Command = new Command(() => {
                            PhoneCallHelper.ProcessCallDialog(ContactUsResources.LostCardLocalPhone);
                        })
                    }
                }
            };
            // The toll-free link reads LostCardPhone for both its text and its handler, so keep
            // this label and its handler on the same key.
            AppLabel tollFreePhoneNumberLabel = new AppLabel {
                Text = ContactUsResources.LostCardPhone,
                Style = StyleHelper.ActionableLinkGreenSmall,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                GestureRecognizers = { 
                    new TapGestureRecognizer {
                        Command = new Command(() => {
                            PhoneCallHelper.ProcessCallDialog(ContactUsResources.LostCardPhone);
                        })
                    }
                }
            };
            // The 75-unit first column holds the captions and the star column holds the numbers.
            // Rows use Auto height, so each row fits its labels.
            Grid phoneGrid = new Grid {
                Padding = new Thickness(17, 0, 0, 0),
                RowSpacing = 15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(75, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
            };
            // Column first, then row: the local caption and number fill row 0, and the toll-free
            // caption and number fill row 1.
            phoneGrid.Children.Add(localPhoneLabel, 0, 0);
            phoneGrid.Children.Add(localPhoneNumberLabel, 1, 0);
            phoneGrid.Children.Add(tollFreePhoneLabel, 0, 1);
            phoneGrid.Children.Add(tollFreePhoneNumberLabel, 1, 1);

            StackLayout content = new StackLayout {
                BackgroundColor = Color.FromHex(ColorResources.ContentBackground),
                Children = {
                    messageLayout,
                    phoneGrid,
                }
            };

            Content = content;

        }
    }
} 

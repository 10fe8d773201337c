/*
 * Builds a static online-support page that stacks an introductory message, a contact grid and a
 * closing warning message, in that order. The contact grid has a phone row and an email row, and
 * the phone row's content cell holds a second grid listing a local and a toll-free number. Each
 * number label passes its own resource string to PhoneCallHelper.ProcessCallDialog when tapped.
 * The email label hands a mailto URI to the system launcher. All views are built in the
 * constructor from ContactUsResources text.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;

namespace RalreLia.ContactUs {

    public class OnlineSupport : ContentPage {
        public OnlineSupport() {
            Title = ContactUsResources.OnlineBankingSupport;

            StackLayout messageLayout = new StackLayout {
                Padding = new Thickness(17, 17, 17, 17),
                Children = {
                    new AppLabel {
                        Text = ContactUsResources.OnlineSupportMsg, Style = StyleHelper.FAQRegularTextLabel
                    },
                },
            };

            // Built here but added last to the content stack, so the warning appears below the
            // contact details.
            StackLayout warningLayout = new StackLayout {
                Padding = new Thickness(17, 17, 17, 17),
                Children = {
                    new AppLabel {
                        Text = ContactUsResources.OnlineSupportWarningMsg, Style = StyleHelper.FAQRegularTextLabel
                    },
                },
            };

            AppLabel phoneLabel = new AppLabel {
                Text = ContactUsResources.PhoneText, Style = StyleHelper.FAQRegularTextLabel
            };
            AppLabel emailLabel = new AppLabel {
                Text = ContactUsResources.EmailText, Style = StyleHelper.FAQRegularTextLabel
            };
            // new Uri throws UriFormatException if the mailto string built from the resource is
            // not a valid URI, and that would surface when the label is tapped.
            AppLabel emailActionLabel = new AppLabel {
                Text = ContactUsResources.OnlineSupportEmail,
                Style = StyleHelper.ActionableLinkGreenSmall,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                GestureRecognizers = { 
                    new TapGestureRecognizer {
                        Command = new Command(() => {
                            Launcher.OpenAsync(new Uri("mailto:" + ContactUsResources.OnlineSupportEmail));
                        })
                    }
                }
            };
            AppLabel localPhoneLabel = new AppLabel {
                Text = ContactUsResources.LocalPhoneText, Style = StyleHelper.FAQBoldTextLabel
            };
            AppLabel tollFreePhoneLabel = new AppLabel {
                Text = ContactUsResources.TollFreeText, Style = StyleHelper.FAQBoldTextLabel
            };
            // Each number label's text and tap argument come from the same resource key, so what
            // is shown and what is passed on stay matched.
            AppLabel localPhoneNumberLabel = new AppLabel {
                Text = ContactUsResources.OnlineSupportLocalPhone,
                Style = StyleHelper.ActionableLinkGreenSmall,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                GestureRecognizers = { 
                    new TapGestureRecognizer {
                        Command = new Command(() => {
                            PhoneCallHelper.ProcessCallDialog(ContactUsResources.OnlineSupportLocalPhone);
                        })
                    }
                }
            };
            AppLabel tollFreePhoneNumberLabel = new AppLabel {
                Text = ContactUsResources.OnlineSupportPhone,
                Style = StyleHelper.ActionableLinkGreenSmall,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                GestureRecognizers = { 
                   new TapGestureRecognizer {
                        Command = new Command(() => {
                            PhoneCallHelper.ProcessCallDialog(ContactUsResources.OnlineSupportPhone);
                        })
                   }
                }
            };
            // Padding is zero because this grid sits inside column 1 of phoneGrid, which already
            // applies the 17-unit left inset; padding here as well would indent the numbers
            // further.
            Grid phonelocalGrid = new Grid {
                Padding = new Thickness(0, 0, 0, 0),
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
            // Column then row: the local caption and number go in row 0, and the toll-free caption
            // and number go in row 1 of this inner grid.
            phonelocalGrid.Children.Add(localPhoneLabel, 0, 0);
            phonelocalGrid.Children.Add(localPhoneNumberLabel, 1, 0);
            phonelocalGrid.Children.Add(tollFreePhoneLabel, 0, 1);
            phonelocalGrid.Children.Add(tollFreePhoneNumberLabel, 1, 1);

            // The outer caption column is 70 units wide, so the inner grid's 75-unit caption
            // column starts 70 units in. The numbers therefore begin 145 units past the outer
            // padding.
            Grid phoneGrid = new Grid {
                Padding = new Thickness(17, 0, 0, 0),
                RowSpacing = 15,
                VerticalOptions = LayoutOptions.Fill,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(70, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
            };
            phoneGrid.Children.Add(phoneLabel, 0, 0);
            // Nesting the inner grid in row 0, column 1 puts both numbers under the single phone
            // caption, while the email link sits in row 1 beside its own caption.
            phoneGrid.Children.Add(phonelocalGrid, 1, 0);
            phoneGrid.Children.Add(emailLabel, 0, 1);
            phoneGrid.Children.Add(emailActionLabel, 1, 1);

            StackLayout content = new StackLayout {
                BackgroundColor = Color.FromHex(ColorResources.ContentBackground),
                Children = {
                    messageLayout,
                    phoneGrid,
                    warningLayout,
                }
            };

            Content = content;

        }
    }
} 

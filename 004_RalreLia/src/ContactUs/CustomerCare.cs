/*
 * Builds a static customer-care page: an introductory message, then a two-row grid that pairs
 * captions with content. The first row shows a four-line postal address. The second shows a link
 * that hands a mailto URI to the system launcher. Everything is set up in the constructor, and all
 * text comes from ContactUsResources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Locations;

namespace RalreLia.ContactUs {
    
    public class CustomerCare: ContentPage {
        public CustomerCare() {
            Title = ContactUsResources.CustomerCare;

            StackLayout messageLayout = new StackLayout {
                Padding = new Thickness(17, 17, 17, 17),
                Children = {
                    new AppLabel {
                        Text = ContactUsResources.CustomerCareMsg, Style = StyleHelper.FAQRegularTextLabel
                    },
                },
            };

            AppLabel mailLabel = new AppLabel {
                Text = ContactUsResources.MailText, Style = StyleHelper.FAQRegularTextLabel
            };
            AppLabel emailLabel = new AppLabel {
                Text = ContactUsResources.EmailText,
                Style = StyleHelper.FAQRegularTextLabel
            };
            // Spacing 0 keeps the four address lines packed together as one block.
            StackLayout addressLayout = new StackLayout {
                Spacing = 0,
                Children = {
                    new AppLabel { Text = ContactUsResources.CustomerCareAddr1, Style = StyleHelper.FAQBoldTextLabel },
                    new AppLabel { Text = ContactUsResources.CustomerCareAddr2, Style = StyleHelper.FAQBoldTextLabel },
                    new AppLabel { Text = ContactUsResources.CustomerCareAddr3, Style = StyleHelper.FAQBoldTextLabel },
                    new AppLabel { Text = ContactUsResources.CustomerCareAddr4, Style = StyleHelper.FAQBoldTextLabel },
                }
            };
            AppLabel emailActionLabel = new AppLabel {
                Text = ContactUsResources.CustomerCareEmail,
                Style = StyleHelper.ActionableLinkGreenSmall,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                GestureRecognizers = { 
                    new TapGestureRecognizer {
                        // Launcher.OpenAsync passes the mailto URI to whichever app handles it.
                        // The address resource must form a valid URI, because new Uri throws
                        // UriFormatException otherwise.
                        Command = new Command(() => {
                            Launcher.OpenAsync(new Uri("mailto:" + ContactUsResources.CustomerCareEmail));
                        })
                    }
                }
            };
            // The first column is fixed at 60 units for the captions and the star column takes the
            // remaining width, so where the content column starts does not depend on caption
            // length.
            Grid emailGrid = new Grid {
                Padding = new Thickness(17, 0, 0, 0),
                RowSpacing = 15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
            };
            // Children.Add(view, left, top) takes the column first and then the row. The captions
            // go in column 0 of rows 0 and 1, and their content goes in column 1.
            emailGrid.Children.Add(mailLabel, 0, 0);
            emailGrid.Children.Add(addressLayout, 1, 0);
            emailGrid.Children.Add(emailLabel, 0, 1);
            emailGrid.Children.Add(emailActionLabel, 1, 1);

            // Message and grid stack in that order on the shared content background colour.
            StackLayout content = new StackLayout {
                BackgroundColor = Color.FromHex(ColorResources.ContentBackground),
                Children = {
                    messageLayout,
                    emailGrid,
                }
            };

            Content = content;
        }
    }
}

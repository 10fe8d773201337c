/*
 * Builds a static general-inquiries page: an introductory message followed by a one-row grid. The
 * grid holds a bold email caption beside a link that opens a mailto URI through the system
 * launcher. All views are created in the constructor from ContactUsResources text.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;

namespace RalreLia.ContactUs {

    public class GeneralInquiries : ContentPage {
        public GeneralInquiries() {
            Title = ContactUsResources.GeneralInquiries;

            StackLayout messageLayout = new StackLayout {
                Padding = new Thickness(17, 17, 17, 17),
                Children = {
                    new AppLabel {
                        Text = ContactUsResources.GeneralInquiriesMsg, Style = StyleHelper.FAQRegularTextLabel
                    },
                },
            };
           
            AppLabel emailLabel = new AppLabel {
                Text = ContactUsResources.EmailText,
                Style = StyleHelper.FAQBoldTextLabel
            };
            AppLabel generalInquiriesEmailLabel = new AppLabel {
                Text = ContactUsResources.GeneralInquiriesEmail,
                Style = StyleHelper.ActionableLinkGreenSmall,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                GestureRecognizers = { 
                    new TapGestureRecognizer {
                        // The same resource supplies both the link text and the mailto address, so
                        // changing it updates both. new Uri throws if the combined string is not a
                        // valid URI.
                        Command = new Command(() => {
                            Launcher.OpenAsync(new Uri("mailto:" + ContactUsResources.GeneralInquiriesEmail));
                        })
                    }
                }
            };
            // The caption column is fixed at 75 units, 15 wider than on the customer-care page,
            // and the star column takes the rest of the width.
            Grid emailGrid = new Grid {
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
            // Arguments are view, column, row: the caption sits at column 0 and the link at column
            // 1, both in row 0.
            emailGrid.Children.Add(emailLabel, 0, 0);
            emailGrid.Children.Add(generalInquiriesEmailLabel, 1, 0);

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

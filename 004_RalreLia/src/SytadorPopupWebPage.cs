/*
 * Builds a popup page with a header bar above a custom web view that loads the given URL. The
 * header holds a back control that differs by platform, a centered title and an optional close
 * label. Both tap handlers call CloseMenu, which clears App.NoPrivacyScreenApp on iOS and pops the
 * top popup without animation. The constructor sets that flag to true on iOS, and OnDisappearing
 * clears it again.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace RalreLia
{
    public class SytadorPopupWebPage : PopupPage
    {
        /// <summary>
        /// sTitle becomes the centered header text and sURL the web view's Uri. bDoneButton makes
        /// the close label both visible and tappable; its default of false leaves the back control
        /// as the only way to close the popup.
        /// </summary>
        public SytadorPopupWebPage(string sTitle, string sURL, bool bDoneButton = false)
        {
            // Taps on the background are ignored, so the popup closes only through the back
            // control or the close label.
            CloseWhenBackgroundIsClicked = false;

            BackgroundColor = Color.FromHex(ColorResources.CardBorders);

            Style folderStyle;
            Style pageTitleStyle;
            Color headerColor;

            // On iOS the header row is white with green bold text. Elsewhere it is green with
            // white bold text, and the title uses that same white style.
            if (Device.RuntimePlatform == Device.iOS)
            {
                folderStyle = StyleHelper.MoreMenuItemsGreenBold;
                pageTitleStyle = StyleHelper.MoreMenuItemsBold;
                headerColor = Color.FromHex(ColorResources.White);
            }
            else
            {
                folderStyle = StyleHelper.MoreMenuItemsWhiteBold;
                pageTitleStyle = StyleHelper.MoreMenuItemsWhiteBold;
                headerColor = Color.FromHex(ColorResources.ApplyForLoanBackgroundGreen);
            }

            AppLabel goingDownLabel = new AppLabel
            {
                Text = AppResources.StandardBackButtonText,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Style = folderStyle
            };

            FontAwesome5Label backArrow = new FontAwesome5Label
            {
                Text = "\uF053",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Style = folderStyle,
            };

            // iOS back control: the arrow glyph next to the standard back text. It is hidden off
            // iOS, while the Android stack below is hidden off Android.
            StackLayout leftSideStackiOS = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 5,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    backArrow,
                    goingDownLabel
                },
                IsVisible = Device.RuntimePlatform == Device.iOS
            };

            // On Android an up-button image scaled by 1.25 replaces the arrow and the text.
            Image goingDownButton = new Image
            {
                Source = Constants.Android_Up_Button,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = Device.RuntimePlatform == Device.Android,
                Scale = 1.25
            };

            StackLayout leftStackLayoutAndroid = new StackLayout
            {
                Padding = new Thickness(10),
                Children =
                {
                    goingDownButton
                },
                IsVisible = Device.RuntimePlatform == Device.Android
            };

            // One recognizer serves the back control. It goes on the iOS stack on iOS and on the
            // Android stack on every other platform.
            TapGestureRecognizer downButtonTapGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            // The handler awaits CloseMenu and ignores the bool it returns.
            downButtonTapGestureRecognizer.Tapped += async (sender, e) =>
            {
                await CloseMenu();
            };

            if (Device.RuntimePlatform == Device.iOS)
            {
                leftSideStackiOS.GestureRecognizers.Add(downButtonTapGestureRecognizer);
            }
            else
            {
                leftStackLayoutAndroid.GestureRecognizers.Add(downButtonTapGestureRecognizer);
            }

            AppLabel pageTitle = new AppLabel
            {
                Text = sTitle,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Style = pageTitleStyle
            };

            // EndAndExpand pushes the close label to the right end of the header row.
            AppLabel cancelButton = new AppLabel
            {
                Text = AppResources.Close,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = folderStyle,
                IsVisible = bDoneButton,
                IsEnabled = bDoneButton,
            };

            TapGestureRecognizer cancelButtonTapGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            cancelButtonTapGestureRecognizer.Tapped += async (sender, e) =>
            {
                await CloseMenu();
            };

            cancelButton.GestureRecognizers.Add(cancelButtonTapGestureRecognizer);

            // The outer vertical stack holds a horizontal header row 50 units high. The web view
            // is added to this same stack later, so it serves as both the header and the whole
            // page body.
            var headerView = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.ApplyForLoanBackgroundGreen),
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children =
                {
                    new StackLayout
                    {
                        // The row's children are, in order, the iOS back wrapper, the Android back
                        // wrapper, the expanding centered title and the close label. Both back
                        // wrappers are always present, and only their inner stacks are hidden by
                        // platform.
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(10, 0),
                        Spacing = 0,
                        HeightRequest = 50,
                        BackgroundColor = headerColor,
                        Children =
                        {
                            new StackLayout
                            {
                                Children =
                                {
                                    leftSideStackiOS
                                },
                                Padding = new Thickness(0),
                                Spacing = 15,
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.Start,
                            },
                            new StackLayout
                            {
                                Children =
                                {
                                    leftStackLayoutAndroid
                                },
                                Padding = new Thickness(0),
                                Spacing = 15,
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.Start,
                            },
                            new StackLayout
                            {
                                Children =
                                {
                                    pageTitle
                                },
                                Padding = new Thickness(0),
                                Spacing = 15,
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                            },
                            new StackLayout
                            {
                                Children =
                                {
                                    cancelButton
                                },
                                Padding = new Thickness(0),
                                Spacing = 15,
                                Orientation = StackOrientation.Horizontal,
                            }
                        }
                    }
                }
            };

            // Off iOS a 5-unit top inset shows the outer stack's green background above the header
            // row. On iOS the row sits flush at the top.
            headerView.Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0) : new Thickness(0, 5, 0, 0);

            // FillAndExpand lets the web view take all the height left below the header row.
            var customWebView = new CustomWebView
            {
                Uri = sURL,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // Adding the web view as a second child of headerView places it directly under the
            // header row.
            headerView.Children.Add(customWebView);
            Content = headerView;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the flag stays true while this popup is up. It is cleared both in
                // OnDisappearing and in CloseMenu.
                App.NoPrivacyScreenApp = true;
            }
        }

        /// <summary>
        /// Clears the iOS flag however the popup goes away. Closing through CloseMenu clears it
        /// before the pop as well, so both paths leave it false.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (Device.RuntimePlatform == Device.iOS)
            {
                App.NoPrivacyScreenApp = false;
            }
        }

        /// <summary>
        /// Clears the flag first and then awaits the pop. It returns true only after PopAsync
        /// completes.
        /// </summary>
        async System.Threading.Tasks.Task<bool> CloseMenu()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                App.NoPrivacyScreenApp = false;
            }
            // Pops the popup at the top of the popup stack; false turns off the animation.
            await PopupNavigation.Instance.PopAsync(false);
            return true;
        }
    }
}

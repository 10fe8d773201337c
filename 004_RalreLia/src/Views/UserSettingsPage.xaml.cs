/*
 * Shows a small settings page with one option, visible only on Android, that controls whether a
 * back button appears in the navigation bar. The switch starts from the stored
 * Settings.ShowBackButton value. Toggling it changes nothing until the update button is pressed;
 * the button's handler then writes the switch state back to Settings.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;

namespace RalreLia.Views
{
    public class UserSettingsPage : ContentPage
    {
        /// <summary>
        /// Kept as a field so the click handler can read the toggle state after construction.
        /// </summary>
        Switch showBackButtonSwitch;

        public UserSettingsPage(bool bExitToolBar = true)
        {
            // The default true adds a close toolbar item tied to this page.
            if (bExitToolBar)
            {
                ExitNavigationToolbarItem exitItem = new ExitNavigationToolbarItem(this);
                ToolbarItems.Add(exitItem);
            }

            Title = "User Settings";

            AppButton updateButton = StyleHelper.GreenButton("Update User Settings", "UpdateUserSettingsButton", StyleHelper.ButtonLabel);

            updateButton.BlockingClicked += UpdateButton_BlockingClicked;

            showBackButtonSwitch = new Switch()
            {
                StyleId = "ShowBackButtonSwitch",
                IsToggled = Settings.ShowBackButton,
                HorizontalOptions = LayoutOptions.EndAndExpand,
            };

            var showBackStack = new StackLayout
            {
                IsVisible = Device.RuntimePlatform == Device.Android,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label
                    {
                        Text = "Show Back Button on Navigation Bar",
                        FontSize = 18,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    },
                    showBackButtonSwitch
                }

            };

            StackLayout wrapper = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 20,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    showBackStack,
                    updateButton
                }
            };

            Content = wrapper;
        }

        void UpdateButton_BlockingClicked(object sender, EventArgs e)
        {
            // Only allow user setting of back button on Android
            if (Device.RuntimePlatform == Device.Android)
                Settings.ShowBackButton = showBackButtonSwitch.IsToggled;
        }
    }
}

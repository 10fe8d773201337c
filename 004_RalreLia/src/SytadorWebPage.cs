/*
 * Shows a custom web view for the given URL inside a plain content page titled sTitle, with an
 * optional close toolbar item. On iOS the page keeps to the safe area and holds
 * App.NoPrivacyScreenApp true from construction until OnDisappearing.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.Config;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RalreLia
{
    public class SytadorWebPage : ContentPage
	{
		public SytadorWebPage(string sTitle, string sUrl, bool bDoneButton = false)
		{
            // When test cloud is enabled on Android, the close item is always added, whatever the
            // caller passed.
            if(Device.RuntimePlatform == Device.Android && Configuration.IsTestCloudEnabled())
            {
                bDoneButton = true;
            }
            On<iOS>().SetUseSafeArea(true);
            var customWebView = new CustomWebView
            {
                Uri = sUrl,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

			var stack = new StackLayout();
            
            this.Title = sTitle;

            if(bDoneButton)
            {
                // The item receives this page, the close text and false.
                var doneToolbarItem = new ExitNavigationToolbarItem(this, AppResources.Close, false);
                ToolbarItems.Add(doneToolbarItem);
            }

            stack.Children.Add(customWebView);
            Content = stack;
            
            if (Device.RuntimePlatform == Device.iOS)
            {
                App.NoPrivacyScreenApp = true;
            }
        }

        /// <summary>
        /// Clears the flag on iOS whenever the page leaves the screen.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (Device.RuntimePlatform == Device.iOS)
            {
                App.NoPrivacyScreenApp = false;
            }
        }
	}
}

using System;

using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia
{
	public class AboutUsPage : ContentPage
	{
        /// <summary>
        /// When bExitToolBar is false the page adds no Close item, so leaving it depends on the
        /// navigation that hosts it.
        /// </summary>
        public AboutUsPage(bool bExitToolBar = true)
		{
            if (bExitToolBar)
            {
                // bKillNavStack is false, so a tap skips the pop-modal shortcut in DoneCommand. It
                // pops to the root when the navigation stack holds more than one page, and
                // otherwise pops a modal if one is open.
                var Exit = new ExitNavigationToolbarItem(this, AppResources.Close, false);
                ToolbarItems.Add(Exit);
            }

            Title = AppResources.AboutMenuAndTitle;
            BackgroundColor = Color.White;

            var MainStack = new StackLayout { Padding = 20 };

            var SytadorLogo = new Image { Source = Constants.LogoFileName, VerticalOptions = LayoutOptions.Start };

            // The label is created with empty text and filled on the next line. This needs an
            // implementation of PlatformSpecificInterface registered with DependencyService on
            // each platform.
            var VersionNumber = ScheduleTransferHelpers.CreateAccountLabel("", StyleHelper.TransactionDetailLabel);
            VersionNumber.Text = DependencyService.Get<PlatformSpecificInterface>().GetVersionNumber();
            var VersionText = ScheduleTransferHelpers.CreatePrefixLabel(AppResources.Version, StyleHelper.TransactionDetailLabel);

            VersionNumber.HorizontalTextAlignment = TextAlignment.Center;
            VersionText.HorizontalTextAlignment = TextAlignment.Center;

            // The row is centred as a whole, so the prefix label and the number sit side by side
            // in the middle of the page.
            var StackCenter = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Orientation =  StackOrientation.Horizontal
            };
            StackCenter.Children.Add(VersionText);
            StackCenter.Children.Add(VersionNumber);


            var AboutUsText = new AppLabel { Style = StyleHelper.TransactionDetailPrimaryItem, Text = AppResources.AboutUsNotice, HorizontalTextAlignment = TextAlignment.Center };

            var LearnMoreButton = new AppLabel { Style = StyleHelper.ActionableLink, Text = AppResources.LearnMore, HorizontalTextAlignment = TextAlignment.Center };
            // A single tap passes the resource URL to Xamarin.Essentials Launcher, which hands it
            // to the system's default handler instead of navigating inside the app.
            var LearnMoreGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command(() =>
                {
                    Xamarin.Essentials.Launcher.OpenAsync(new Uri(AppResources.LearMoreUrl));
                })
            };

            LearnMoreButton.GestureRecognizers.Add(LearnMoreGesture);

            // Layout
            MainStack.Children.Add(SytadorLogo);

            MainStack.Children.Add(ScheduleTransferHelpers.SpacerStack(45));
            MainStack.Children.Add(StackCenter);

            // Non-production builds get an extra row between the version row and the notice, with
            // its own 20-unit spacer above it.
            if (Config.Configuration.GetBuildConfig() != Config.Configuration.BuildConfig.PROD)
            {
                var BuildNumber = ScheduleTransferHelpers.CreateAccountLabel("", StyleHelper.TransactionDetailLabel);
                BuildNumber.Text = DependencyService.Get<PlatformSpecificInterface>().GetBuildNumber();
                var BuildNumberLabel = ScheduleTransferHelpers.CreatePrefixLabel(AppResources.BuildNumber, StyleHelper.TransactionDetailLabel);

                BuildNumber.HorizontalTextAlignment = TextAlignment.Center;
                BuildNumberLabel.HorizontalTextAlignment = TextAlignment.Center;

                var BuildCenterStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Horizontal
                };
                BuildCenterStack.Children.Add(BuildNumberLabel);
                BuildCenterStack.Children.Add(BuildNumber);

                MainStack.Children.Add(ScheduleTransferHelpers.SpacerStack(20));
                MainStack.Children.Add(BuildCenterStack);
            }

            MainStack.Children.Add(ScheduleTransferHelpers.SpacerStack(20));

            MainStack.Children.Add(AboutUsText);
            MainStack.Children.Add(LearnMoreButton);

            MainStack.Children.Add(ScheduleTransferHelpers.SpacerStack(60));

            MainStack.Children.Add(new CopyrightStackLayout());

            var Line1 = new AppLabel
            {
                Text = Authentication.AuthResource.CopyrightLine1,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.InformaitonalInlineError
            };

            // The resource is a format string whose {0} receives the device clock's year when the
            // page is built, so the shown year needs no resource edit.
            var Line2 = new AppLabel
            {
                Text = string.Format(Authentication.AuthResource.CopyrightLine2, DateTime.Now.Year),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.InformaitonalInlineError
            };

            var VerticalLinesStack = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.CenterAndExpand };
            VerticalLinesStack.Children.Add(Line1);
            VerticalLinesStack.Children.Add(Line2);
            MainStack.Children.Add(VerticalLinesStack);

            // Content is assigned only after every child is in MainStack, so the complete tree is
            // attached in one step.
            Content = MainStack;
		}
	}
}

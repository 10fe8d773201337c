/*
 * Builds a popup menu in three stacked sections: account and app actions, an other-services block,
 * and a darker footer of information pages. Before building, the constructor caches for the
 * session whether any account allows either of two transfer features, and that flag decides
 * whether the transfer entry appears. Every entry comes from CreateMenu, which ties an icon and
 * label to a tap handler that runs the entry's action and then pops the popup. Logout is the
 * exception: it closes the popup itself before asking for confirmation. Most entries open their
 * page modally inside a new navigation page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RalreLia.Services;
using RalreLia.Controls;
using RalreLia.Helpers;
using RalreLia.BioMetrics;
using RalreLia.Pages.Faq;
using RalreLia.Pages.Terms;
using RalreLia.WesternUnion.Views;
using RalreLia.CustomRenderers;
using RalreLia.Authentication;

using RalreLia.Locations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using RalreLia.Views;
using RalreLia.ContactUs;
using RalreLia.Config;
using RalreLia.Loans.Views;
using Microsoft.AppCenter.Crashes;

namespace RalreLia
{
    public class SytadorMenuPage : PopupPage
    {
        /// <summary>
        /// Parameterless action run when a menu entry is tapped.
        /// </summary>
        private delegate void MenuAction();

        private ContentPage callingPage;
        public SytadorMenuPage(ContentPage _callingPage)
        {
            callingPage = _callingPage;

            // A tap outside the menu content dismisses the popup.
            CloseWhenBackgroundIsClicked = true;

            // Computed only while the session flag is unset and accounts are loaded, and later
            // menus reuse the cached result. If Accounts is null, the flag stays unset.
            if (!SessionCache.WesternUnionAccessAllowed.HasValue && SessionCache.Accounts != null)
            {
                var hasAccess = false;

                // Stops at the first account that allows either send feature; an empty account
                // list leaves hasAccess false, and false is cached.
                foreach (var account in SessionCache.Accounts)
                {
                    hasAccess = account.Permissions.IsAllowed(Bank.Online.Security.FeatureAccess.WesternUnionFXSend)
                                || account.Permissions.IsAllowed(Bank.Online.Security.FeatureAccess.WesternUnionRTSend);
                    if (hasAccess)
                        break;
                }

                SessionCache.WesternUnionAccessAllowed = hasAccess;
            }

            var defaultBackgroundColor = Color.FromHex(ColorResources.White);
            var menuTabColor = Color.FromHex(ColorResources.MenuBackgroundGray);
            var otherServicesBackgroundColor = Color.FromHex(ColorResources.DarkGrayText);

            var outSideStackLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };

            var menuStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = defaultBackgroundColor,
                Padding = new Thickness(12, 24),
                Spacing = 15
            };

            menuStack.Children.Add(CreateMenu(AppResources.Logout, Constants.SVGLogOut,
                                           new MenuAction(Logout), backGroundColor: defaultBackgroundColor));

            menuStack.Children.Add(CreateMenu(PreferencesResources.PreferenceTitle, Constants.MenuPreferencesImage,
                                              new MenuAction(LaunchPreferences), backGroundColor: defaultBackgroundColor,
                                              automationId: AutomationLabelResources.MainMenu_Preferences));

            bool biometricsEnrolled = false;
            string biometricUsername = StringHelper.GetBiometricUsername();

            // If username is empty or same as last login than show the Biometric setting
            if (string.IsNullOrWhiteSpace(biometricUsername) || App.LastLoginUsername.Equals(biometricUsername, StringComparison.CurrentCultureIgnoreCase))
            {
                // Either condition is enough, so a device with biometrics available but not yet
                // registered still shows the security entry.
                if (App.IsBiometricsAvailable || App.IsBiometricsRegistered)
                {
                    biometricsEnrolled = true;
                }
            }
            if (biometricsEnrolled)
            {
                menuStack.Children.Add(CreateMenu(AppResources.SecurityMenu, Constants.SVGSecurity,
                                                  new MenuAction(LaunchSecurity), defaultBackgroundColor));
            }

            menuStack.Children.Add(CreateMenu(AppResources.ContactUs, Constants.SVGContactUs,
                                              new MenuAction(LaunchContactUs), defaultBackgroundColor));
            menuStack.Children.Add(CreateMenu(AppResources.LocationsMenuAndTitle, Constants.MenuLocationsImage,
                                              new MenuAction(LaunchLocations), defaultBackgroundColor));

            outSideStackLayout.Children.Add(menuStack);

            // Add 'Other Services' header in colored box.
            var otherMenuHeaderBox = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.GreenOnDark),
                Padding = new Thickness(12, 6)
            };
            otherMenuHeaderBox.Children.Add(new AppLabel()
            {
                VerticalOptions=LayoutOptions.CenterAndExpand,
                Text = AppResources.OtherServices,
                Style = StyleHelper.TransactionTableTitle
            });
            outSideStackLayout.Children.Add(otherMenuHeaderBox);

            var otherStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = menuTabColor,
                Padding = new Thickness(12, 24),
            };
            otherStack.Spacing = 15;
            // GetValueOrDefault(false) hides the entry when the flag was never computed, for
            // example because accounts were null.
            if (SessionCache.WesternUnionAccessAllowed.GetValueOrDefault(false))
            {
                // Add WU only when the user is allowed.
                otherStack.Children.Add(CreateMenu(AppResources.WU, Constants.MenuWUImage,
                                                  new MenuAction(LaunchWesternUnion), backGroundColor: menuTabColor));
            }
            otherStack.Children.Add(CreateMenu(AppResources.LoanApplicationTitle, Constants.SVGLoanApplication,
                                              new MenuAction(LaunchLoanApplication), backGroundColor: menuTabColor));

            outSideStackLayout.Children.Add(otherStack);


            var footerMenuStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = otherServicesBackgroundColor,
                Padding = new Thickness(12, 24),

            };
            footerMenuStack.Spacing = 15;
            // Footer entries pass a gray label style instead of the default used elsewhere.
            footerMenuStack.Children.Add(CreateMenu(AppResources.FAQ, Constants.MenuFaqImage,
                                          new MenuAction(LaunchFAQ), otherServicesBackgroundColor, StyleHelper.MoreMenuItemsGray));
            
            footerMenuStack.Children.Add(CreateMenu(AppResources.AboutMenuAndTitle, Constants.MenuAboutImage,
                                              new MenuAction(LaunchAbout), otherServicesBackgroundColor, StyleHelper.MoreMenuItemsGray));

            footerMenuStack.Children.Add(CreateMenu(AppResources.ConsumerPrivacyPolicy, Constants.MenuPrivacyPolicyImage,
                                                     new MenuAction(LaunchConsumerPrivacyPolicy)  , 
                                                     otherServicesBackgroundColor, 
                                                     StyleHelper.MoreMenuItemsGray));
            footerMenuStack.Children.Add(CreateMenu(AppResources.TermsAndConditionsMenuAndTitle, Constants.MenuTermsAndConditionsImage,
                                              new MenuAction(LaunchTermsAndConditions),
                                              otherServicesBackgroundColor,
                                              StyleHelper.MoreMenuItemsGray));
            outSideStackLayout.Children.Add(footerMenuStack);

            // Start and End alignment with a wide left padding place the menu near the top right
            // of the popup, with a margin around it.
            var wrapperStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(50, 40, 10, 20)
            };

            wrapperStack.Children.Add(outSideStackLayout);

            Content = wrapperStack;
        }

        /// <summary>
        /// Builds one horizontal row holding an icon and a label, with its own single-tap
        /// recogniser on the whole row.
        /// </summary>
        private StackLayout CreateMenu(string sText, string menuImageSource, MenuAction menuAction, Color backGroundColor, Style style = null, string automationId = null)
        {
            var menuImage = new Image { Source = menuImageSource, VerticalOptions = LayoutOptions.Start };
            var menuLabel = new AppLabel { Text = sText, VerticalOptions = LayoutOptions.Start };
            // A null style falls back to MoreMenuItems.
            menuLabel.Style = style ?? StyleHelper.MoreMenuItems;

            if (automationId != null)
                menuLabel.AutomationId = automationId;

            var labelTapGestureRecognizer = new TapGestureRecognizer();
            labelTapGestureRecognizer.NumberOfTapsRequired = 1;
            labelTapGestureRecognizer.Tapped += (s, e) =>
            {
                menuAction?.Invoke();
                // Logout is recognised by comparing the label text, not the action. Logout closes
                // the popup itself, so skipping the close here avoids a second pop right after it.
                // Any entry whose text equals the logout text would also skip the close.
                if (!sText.Equals(AppResources.Logout))
                {
                    CloseMenu();
                }

            };

            var stackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                BackgroundColor = backGroundColor
            };

            stackLayout.Children.Add(menuImage);
            stackLayout.Children.Add(menuLabel);
            stackLayout.GestureRecognizers.Add(labelTapGestureRecognizer);

            return stackLayout;
        }

        private void LaunchContactUs()
        {
            LaunchMenuPage(new ContactUsPage(true));
        }

        private void LaunchPreferences()
        {
            // Passing true gives the preferences page its close toolbar item, so the modally shown
            // page can be dismissed from its toolbar.
            LaunchMenuPage(new Statements.Views.PreferencesPage(true));
        }

        private void LaunchLocations()
        {
            LaunchMenuPage(new LocationsModalPage());
        }

        private void LaunchWesternUnion()
        {
            LaunchMenuPage(new WesternUnionOverviewPage());
        }

        private void LaunchFAQ()
        {
            LaunchMenuPage(new FaqPage());
        }

        private void LaunchAbout()
        {
            LaunchMenuPage(new AboutUsPage(true));
        }

        private void LaunchConsumerPrivacyPolicy()
        {
            // Opens the privacy policy address from Constants in the project's web page, titled
            // with the policy text.
            var webPage = new SytadorWebPage(AppResources.ConsumerPrivacyPolicy, Constants.PrivacyPolicy, true);
            LaunchMenuPage(webPage);
        }

        private void LaunchTermsAndConditions()
        {
            LaunchMenuPage(new TermsPage(true));
        }

        private void LaunchUserSettings()
        {
            LaunchMenuPage(new UserSettingsPage(true));
        }

        private void LaunchLoanApplication()
        {
            LaunchMenuPage(new LoanApplicationPage());
        }

        private async void LaunchSecurity()
        {
            // Unlike entries opened through LaunchMenuPage, security is pushed onto the current
            // navigation stack, not shown modally, and animation follows the app setting.
            await Navigation.PushAsyncSingle(new BiometricSecurityPage(), animated: App.IsAnimationEnabled);
        }

        private async void LaunchMenuPage(Page launchPage)
        {
            // Wraps the target in a new NavigationPage so it has its own bar and stack, then
            // pushes it modally without animation.
            await Navigation.PushModalAsyncSingle(new NavigationPage(launchPage), false);
        }

        private void LaunchCrashLocation()
        {
            if (Configuration.GetBuildConfig() != Configuration.BuildConfig.Production)
            {
                string[] crashArray = new string[5];
                crashArray[10] = "10";
            }
        }

        /// <summary>
        /// Closes the menu first, then shows a yes/no confirmation popup; logout happens only if
        /// the dialog raises Accepted.
        /// </summary>
        private async void Logout()
        {
            CloseMenu();

            // The page is resolved before the dialog opens, so the accepted handler can use it
            // later.
            Page pageMainTabbedPage = ApiCommon.GetPage(this);

            var dialog = new SytadorDialogPage(AppResources.Logout, AppResources.AreYouSure, AppResources.Yes, AppResources.No, false);
            dialog.Accepted += async (o, ex) =>
            {
                // Logout runs through an authentication client created for the page resolved
                // above.
                var auth = new AuthenticationClient(pageMainTabbedPage);
                await auth.Logout();
            };

            await Helpers.PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialog);
        }

        private void CloseMenu()
        {
            // Pops only when some popup is open; the pop is not awaited, so callers carry on
            // before the animation finishes.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
            }
        }
    }
}

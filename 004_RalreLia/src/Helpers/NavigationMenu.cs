/*
 * Builds the app's slide-out main menu and routes taps on its items to pages. Either constructor
 * stores the calling page, obtains a drawer and a content grid, and fills the drawer with
 * InitMenu, which creates each menu item through one of the Create*Menu helpers. Tapping an item
 * toggles the drawer through ShowMenu and passes the item's visible text to Page_Accepted, which
 * compares that text with resource strings to choose a destination. Feature pages are pushed onto
 * the calling page's stack, while informational pages open as modals wrapped in a NavigationPage.
 * InitGrid depends on the constructor having built the menu, because it sets the Western Union
 * item's visibility from the session's accounts.
 */
using System;
using Bank.Online.Accounts;
using Bank.Online.Security;
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.Authentication;
using RalreLia.Config;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.DebitCards.Views;
using RalreLia.Deposits;
using RalreLia.Loans.Views;
using RalreLia.Pages.Faq;
using RalreLia.Pages.Terms;
using RalreLia.SecurityPage;
using RalreLia.Services;
using RalreLia.SendMoney.Views;
using RalreLia.Statements.Views;
using RalreLia.Transfers;
using RalreLia.WesternUnion.Views;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace RalreLia.Helpers
{
    public class NavigationMenu
    {
        /// <summary>
        /// Public so the host page can place the drawer in its layout. The single-argument
        /// constructor creates it here, with the grid as its content.
        /// </summary>
        public readonly SfNavigationDrawer NavigationDrawer;
        private readonly Grid _navigationGrid;
        /// <summary>
        /// Every menu destination is pushed onto this page's Navigation. Its type is also checked
        /// against AccountOverviewPage to decide whether the overview item has to navigate at all.
        /// </summary>
        private readonly ContentPage callingPage;
        /// <summary>
        /// Because the field is static readonly, App.IsP2PActive is read once, when this type is
        /// first initialized. Later changes to it do not show or hide the Send Money item.
        /// </summary>
        private static readonly bool IsP2PActive = App.IsP2PActive;
        /// <summary>
        /// Kept as a field because its visibility is set after construction, in InitGrid, once
        /// account permissions are known.
        /// </summary>
        private StackLayout westernUnion;
        private StackLayout sendMoney;

        /// <summary>
        /// Uses a drawer and grid that the host page has already laid out, so only the drawer
        /// content is built here. The drawer's ContentView stays as the host set it.
        /// </summary>
        public NavigationMenu(ContentPage page, Grid navigationGrid, SfNavigationDrawer navigationDrawer)
        {
            callingPage = page;
            _navigationGrid = navigationGrid;
            NavigationDrawer = navigationDrawer;


            NavigationDrawer.DrawerContentView = InitMenu();
        }

        /// <summary>
        /// Builds a drawer at the top position with a green 20-unit header and no footer. Its main
        /// content is a white grid with a single auto-height row, which InitGrid fills later.
        /// </summary>
        public NavigationMenu(ContentPage page)
        {
            callingPage = page;
            NavigationDrawer = new SfNavigationDrawer()
            {
                BackgroundColor = StyleHelper.ButtonGreen,
                Position = Position.Top,
                DrawerHeaderView = new StackLayout() { BackgroundColor = StyleHelper.ButtonGreen },
                DrawerHeaderHeight = 20,
                DrawerFooterHeight = 0,
                AutomationId = AutomationLabelResources.MainMenu_Active
            };

            _navigationGrid = new Grid
            {
                Margin = new Thickness(10, 5),
                BackgroundColor = Color.White,
                RowDefinitions =
                    {
                        new RowDefinition{Height = GridLength.Auto}
                    }
            };

            NavigationDrawer.ContentView = _navigationGrid;

            NavigationDrawer.DrawerContentView = InitMenu();
        }

        private void HamburgerButton_BlockingClicked(object sender, EventArgs e)
        {
            NavigationDrawer.ToggleDrawer();
        }

        /// <summary>
        /// Replaces whatever the grid holds with view, placed in row 0, column 0; a null view
        /// leaves the grid empty. Western Union access is worked out at most once and then cached
        /// in SessionCache.
        /// </summary>
        public void InitGrid(View view = null)
        {
            _navigationGrid.Children.Clear();

            if (view != null)
            {
                _navigationGrid.Children.Add(view, 0, 0);
            }
            // A null cached value means access has not been worked out yet. If Accounts is also
            // null the check is skipped, and the false fallback below keeps the item hidden.
            if
            (!SessionCache.WesternUnionAccessAllowed.HasValue && SessionCache.Accounts != null)
            {
                // Access is granted when any account allows either Western Union feature, and the
                // loop stops at the first such account. For example, if only the second of three
                // accounts allows WesternUnion, the loop ends there and caches true. An empty
                // account list caches false.
                bool canWesternUnion = false;
                foreach (var account in SessionCache.Accounts)
                {
                    canWesternUnion = account.Permissions.IsAllowed(FeatureAccess.WesternUnionInternet)
                    || account.Permissions.IsAllowed(FeatureAccess.WesternUnion);
                    if (canWesternUnion) break;
                }
                SessionCache.WesternUnionAccessAllowed = canWesternUnion;
            }
            // While the cached value is still null, for instance because no accounts are loaded,
            // the item is hidden.
            westernUnion.IsVisible = SessionCache.WesternUnionAccessAllowed ?? false;
        }

        /// <summary>
        /// This toggles the drawer rather than opening it. Each item's tap handler calls it so that
        /// the drawer, which is open while an item is tapped, closes before navigation starts.
        /// </summary>
        public void ShowMenu()
        {
            NavigationDrawer.ToggleDrawer();
        }

        /// <summary>
        /// Builds the drawer body: a black logout row at the top, then a scroll view holding three
        /// sections. These are a white primary section, a light gray section and a black section of
        /// text-only links. Each item is given the background color of the section it sits in.
        /// </summary>
        private View InitMenu()
        {
            var white = Color.FromHex(ColorResources.White);
            var black = Color.FromHex(ColorResources.Black);
            var line = Color.FromHex(ColorResources.VeryLightGrayLine);
            var veryLightGray = Color.FromHex(ColorResources.VeryVeryLightGray);

            // Uses a plain image rather than an SVG. It is created before the layout so that the
            // field can be placed in the gray section and its visibility changed later by
            // InitGrid.
            westernUnion = CreateMenu(AppResources.WU, Constants.MenuWUImage, veryLightGray, automationId: AutomationLabelResources.MainMenu_WesternUnion);
            sendMoney = CreateSVGMenu(AppResources.SendMoneyTitleButtonText, Constants.SVGP2P, white, automationId: AutomationLabelResources.MainMenu_SendMoney);
            // Send Money appears only when peer-to-peer is active, a value fixed at type
            // initialization.
            sendMoney.IsVisible = IsP2PActive;

            // Created hidden and never made visible here. Its text is matched as a literal in
            // Page_Accepted instead of through a resource.
            var ottoMenuItems = CreateFontAwesoneMenu("Press to Crash", "\uF0E7", veryLightGray);
            var configuration = Configuration.GetBuildConfig();
            ottoMenuItems.IsVisible = false;

            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                BackgroundColor = Color.White,
                Children =
                {
                    new StackLayout
                    {
                            Orientation = StackOrientation.Vertical,
                        BackgroundColor = white,
                        Padding = new Thickness(12),
                            Spacing = 15,
                        Children =
                        {
                            CreateSVGMenu(AppResources.AccountOverViewMenu, Constants.SVGHome, white, automationId: AutomationLabelResources.MainMenu_AccountOverview),
                                CreateSVGMenu(AppResources.DepositMenuAndTitle, Constants.SVGDeposit, white, automationId: AutomationLabelResources.MainMenu_Deposit),
                                CreateSVGMenu(AppResources.TransfersMenuAndTitle, Constants.SVGTransfers, white,automationId:AutomationLabelResources.MainMenu_Transfer),
                                CreateSVGMenu(AppResources.BillPayMenuAndTitle, Constants.SVGBillPay, white,automationId:AutomationLabelResources.MainMenu_Bill_Pay),
                                sendMoney
                        }
                        },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = veryLightGray,
                        Padding = new Thickness(12),
                            Spacing = 15,
                        Children =
                        {
                                CreateSVGMenu(AppResources.DebitCardManagement, Constants.SVGDebitCard, veryLightGray, automationId:AutomationLabelResources.Preferences_ManageDebitCardsOption_Title),
                            CreateSVGMenu(AppResources.StatementsMenuAndTitle, Constants.SVGStatements, veryLightGray,automationId:AutomationLabelResources.Preferences_StatementsOption_Title),
                            westernUnion,
                            CreateSVGMenu(AppResources.ContactPreferencesMenuAndTitle, Constants.SVGContactPreferences, veryLightGray,automationId:AutomationLabelResources.Preferences_ContactInfoOption_Title),
                                CreateSVGMenu(AppResources.SecurityMenu, Constants.SVGSecurity, veryLightGray,automationId:AutomationLabelResources.MainMenu_Security),
                                ScheduleTransferHelpers.GetGreyLine(App.ScreenSize.Width),
                            CreateSVGMenu(AppResources.ContactUs, Constants.SVGContactUs, veryLightGray, automationId : AutomationLabelResources.MainMenu_ContactUs),
                            CreateSVGMenu(AppResources.LocationsMenuAndTitle, Constants.SVGLocations, veryLightGray,automationId:AutomationLabelResources.MainMenu_Locations),
                            CreateSVGMenu(AppResources.LoanApplicationTitle, Constants.SVGLoanApplication, veryLightGray,automationId:AutomationLabelResources.MainMenu_LoanApplication),
                            ottoMenuItems
                        }
                        },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = black,
                        Padding = new Thickness(12),
                            Spacing = 15,
                        Children =
                        {
                                CreateMenu(AppResources.FAQ,string.Empty, black, StyleHelper.MoreMenuItemsGray,automationId:AutomationLabelResources.MainMenu_FAQ),
                            CreateMenu(AppResources.AboutMenuAndTitle, string.Empty, black, StyleHelper.MoreMenuItemsGray,automationId:AutomationLabelResources.MainMenu_AboutThisApp),
                                CreateMenu(AppResources.TermsAndConditionsMenuAndTitle, string.Empty, black, StyleHelper.MoreMenuItemsGray,automationId:AutomationLabelResources.MainMenu_TermsAndConditions),
                                CreateMenu( AppResources.ConsumerPrivacyPolicy,string.Empty, black, StyleHelper.MoreMenuItemsGray,automationId:AutomationLabelResources.MainMenu_PrivacyPolicy)
                        }
                    }
                }
            };

            // Outer container. The logout row is its first child and the scroll view is appended
            // after it, so logout sits outside and above the scrolling items.
            var mainStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = StyleHelper.ButtonGreen,
                HorizontalOptions = LayoutOptions.End,
                Spacing = 0,
                Children =
                {
                new StackLayout
                     {
                         Orientation = StackOrientation.Vertical,
                        BackgroundColor = black,
                        MinimumHeightRequest = 32,
                        Padding = new Thickness(12),
                        Children =
                        {
                            CreateSVGMenu(AppResources.Logout,Constants.SVGLogOut,  black,StyleHelper.MoreMenuItemsWhiteBold,automationId:AutomationLabelResources.MainMenu_Logout)
                        }
                    }
                }
            };

            mainStack.Children.Add(new ScrollView() { Content = stack });
            return mainStack;
        }
        /// <summary>
        /// Builds an item with a two-tone icon. The icon is given as the hex text of the first
        /// UTF-16 code unit of sFontAwesomeCode, not as the character itself.
        /// </summary>
        private StackLayout CreateDuToneFontAwesoneMenu(string sText, string sFontAwesomeCode, Color cPrimaryColor, Color cSecondaryColor, double dPrimaryOpacity, double dSecondaryOpacity, Color backGroundColor, Style style = null, string automationId = null)
        {
            var encode = System.Text.Encoding.Unicode.GetBytes(sFontAwesomeCode);
            var sCode = $"{encode[1]:x2}{encode[0]:x2}";

            var duoToneIcon = new DuoToneIcon()
            {
                Icon = sCode,
                PrimaryColor = cPrimaryColor,
                SecondaryColor = cSecondaryColor,
                PrimaryOpacity = dPrimaryOpacity,
                SecondaryOpacity = dSecondaryOpacity,
                VerticalOptions = LayoutOptions.Center,
                IconSize = 32
            };

            var label = new AppLabel
            {
                Text = sText,
                VerticalOptions = LayoutOptions.Center,
                Style = style ?? StyleHelper.MoreMenuItems
            };

            // The AutomationId is set on the label, not on the row, so UI automation finds the
            // item by its text element.
            if (automationId != null)
                label.AutomationId = automationId;

            var tapGestureRecognizer = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };

            // The item's label text doubles as its route key. Page_Accepted chooses the
            // destination by comparing sText with resource strings, so the text passed in must
            // equal one of them exactly.
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                ShowMenu();
                Page_Accepted(sText);

            };

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                BackgroundColor = backGroundColor,
                MinimumHeightRequest = 36,
                Children =
                    {
                       duoToneIcon,
                       label
                    }
            };

            stackLayout.GestureRecognizers.Add(tapGestureRecognizer);
            return stackLayout;
        }
        /// <summary>
        /// Builds an item whose icon is a Font Awesome glyph drawn as label text. The font family
        /// and hex color are applied only when they are given as non-blank strings; otherwise the
        /// label keeps its defaults.
        /// </summary>
        private StackLayout CreateFontAwesoneMenu(string sText, string sFontAwesomeCode, Color backGroundColor, string sFontAwesomeColor = null, string sFontAwesomeFontName = null, Style style = null, string automationId = null)
        {
            var faIconLabel = new FontAwesome5Label
            {
                Text = sFontAwesomeCode,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 20
            };

            if (!string.IsNullOrWhiteSpace(sFontAwesomeFontName))
                faIconLabel.FontFamily = sFontAwesomeFontName;

            if (!string.IsNullOrWhiteSpace(sFontAwesomeColor))
                faIconLabel.TextColor = Color.FromHex(sFontAwesomeColor);

            var label = new AppLabel
            {
                Text = sText,
                VerticalOptions = LayoutOptions.Center,
                Style = style ?? StyleHelper.MoreMenuItems
            };

            if (automationId != null)
                label.AutomationId = automationId;

            var tapGestureRecognizer = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };

            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                ShowMenu();
                Page_Accepted(sText);

            };

            // Uses the same 5-unit left margin, 10-unit spacing and 36-unit minimum height as the
            // SVG items.
            var stackLayout = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                BackgroundColor = backGroundColor,
                MinimumHeightRequest = 36,
                Children = { faIconLabel, label }
            };

            stackLayout.GestureRecognizers.Add(tapGestureRecognizer);
            return stackLayout;
        }

        /// <summary>
        /// Loads the SVG as an embedded resource under RalreLia.Resources.Images in
        /// App.RootAssembly, so the file name must match the embedded resource name.
        /// </summary>
        private StackLayout CreateSVGMenu(string sText, string svgImageFile, Color backGroundColor, Style style = null, string automationId = null)
        {
            // Each SVG icon is requested at 20 by 20 units. The resource name is the fixed prefix
            // followed by svgImageFile; for example, Constants.SVGHome is loaded from
            // RalreLia.Resources.Images. followed by that constant's value.
            var image = new FFImageLoading.Svg.Forms.SvgCachedImage()
            {
                Source = new FFImageLoading.Forms.EmbeddedResourceImageSource($"RalreLia.Resources.Images.{svgImageFile}", App.RootAssembly),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20,
                HeightRequest = 20
            };

            var label = new AppLabel
            {
                Text = sText,
                VerticalOptions = LayoutOptions.Center,
                Style = style ?? StyleHelper.MoreMenuItems,
            };

            if (automationId != null)
                label.AutomationId = automationId;

            var tapGestureRecognizer = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                ShowMenu();
                Page_Accepted(sText);
            };

            var stackLayout = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                BackgroundColor = backGroundColor,
                MinimumHeightRequest = 36,
                Children = { image, label }
            };

            stackLayout.GestureRecognizers.Add(tapGestureRecognizer);
            return stackLayout;
        }
        /// <summary>
        /// Builds an item from a plain Image source. When the source is blank, as it is for the
        /// footer links, the row gets no image and the label gets a 7-unit indent instead.
        /// </summary>
        private StackLayout CreateMenu(string sText, string menuImageSource, Color backGroundColor, Style style = null, string automationId = null)
        {
            var image = new Image() { Source = menuImageSource };
            image.VerticalOptions = LayoutOptions.Start;
            image.HorizontalOptions = LayoutOptions.Start;

            var label = new AppLabel { Text = sText, VerticalOptions = LayoutOptions.Start, Style = style ?? StyleHelper.MoreMenuItems };
            if (automationId != null)
                label.AutomationId = automationId;

            var tapGestureRecognizer = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                ShowMenu();
                Page_Accepted(sText);
            };

            var stackLayout = new StackLayout
            { Orientation = StackOrientation.Horizontal, MinimumHeightRequest = 36, BackgroundColor = backGroundColor };

            // With an image, the row uses 5-unit spacing between image and label and no margin.
            // Without one, only the indented label is added.
            if (!string.IsNullOrWhiteSpace(menuImageSource))
            {
                stackLayout.Spacing = 5;
                stackLayout.Children.Add(image);
                stackLayout.Margin = new Thickness(0);
            }
            else
                label.Margin = new Thickness(7, 0, 0, 0);

            stackLayout.Children.Add(label);
            stackLayout.GestureRecognizers.Add(tapGestureRecognizer);
            return stackLayout;
        }
        /// <summary>
        /// Routes a tapped item by its label text. Branches are tried in order and the first
        /// matching resource string wins; text that matches none does nothing. Because this method
        /// is async void, the tap handlers do not wait for navigation to finish.
        /// </summary>
        private async void Page_Accepted(string e_Message)
        {
            // Logout asks for confirmation first. Sign-out runs only when the dialog raises
            // Accepted.
            if (e_Message.Equals(AppResources.Logout))
            {
                var dialogPage = new SytadorDialogPage(AppResources.Logout, AppResources.AreYouSure
                    , AppResources.Yes, AppResources.No, false);
                dialogPage.Accepted += (o, ex) =>
                {
                    // Sign-out runs on the main thread, using an AuthenticationClient built around
                    // the calling page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var authentication = new AuthenticationClient(callingPage);
                        await authentication.Logout();
                    });
                };
                PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialogPage);
            }
            else if (
                e_Message.Equals(AppResources.SecurityMenu))
            {
                // Feature pages like this one are pushed onto the calling page's own stack.
                // Informational pages such as Contact Us, FAQ and the policies go through
                // LaunchMenuPage as modals instead.
                await LaunchTopLevelPage(new SecurityMainPage());
            }
            else if (e_Message.Equals(AppResources.ContactUs))
            {
                await LaunchMenuPage(new ContactUs.ContactUsPage(true));
            }
            else if (e_Message.Equals(AppResources.LocationsMenuAndTitle))
            {
                await LaunchMenuPage(new Locations.LocationsModalPage());

            }
            else if (e_Message.Equals(AppResources.WU))
            {
                await LaunchTopLevelPage(new WesternUnionOverviewPage());
            }
            else if (e_Message.Equals(AppResources.LoanApplicationTitle))
            {
                await LaunchTopLevelPage(new LoanApplicationPage());
            }
            else if (e_Message.Equals(AppResources.FAQ))
            {
                await LaunchMenuPage(new FaqPage());
            }
            else if (e_Message.Equals(AppResources.AboutMenuAndTitle))
            {
                await LaunchMenuPage(new AboutUsPage(true));

            }
            else if (e_Message.Equals(AppResources.ConsumerPrivacyPolicy))
            {
                var webPage = new SytadorWebPage(AppResources.ConsumerPrivacyPolicy, Constants.PrivacyPolicy, true);
                await LaunchMenuPage(webPage);

            }
            else if (e_Message.Equals(AppResources.TermsAndConditionsMenuAndTitle))
            {
                await LaunchMenuPage(new TermsPage(true));
            }
            else if (e_Message.Equals(AppResources.DebitCardManagement))
            {
                await LaunchTopLevelPage(new DebitCardMainManagePage());
            }
            else if (e_Message.Equals(AppResources.StatementsMenuAndTitle))
            {
                await LaunchTopLevelPage(new StatementsPage());
            }
            else if (e_Message.Equals(AppResources.ContactPreferencesMenuAndTitle))
            {
                await LaunchTopLevelPage(new Authentication.ContactInformation.ContactInfoLandingPage());
            }
            else if (e_Message.Equals("Press to Crash"))
            {
                var configuration = Configuration.GetBuildConfig();
                if (configuration != Configuration.BuildConfig.UAT)
                {
                    string[] test2 = new string[5];
                    test2[10] = "10";
                }
            }
            else if (e_Message.Equals(AppResources.AccountOverViewMenu))
            {
                // Nothing happens when the menu belongs to the overview page itself. Otherwise the
                // navigation stack is unwound towards its root page.
                if (callingPage.GetType() != typeof(AccountOverviewPage))
                {
                    // On iOS, each page from the top down to index 1 is removed one by one, and
                    // then a final pop runs. For a stack of four pages, n is 3 and the pages at
                    // indices 3, 2 and 1 are removed. Other platforms call PopToRootAsync
                    // directly.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        var navigation = callingPage.Navigation;
                        int n = navigation.NavigationStack.Count - 1;
                        for (int i = n; i > 0; i--)
                        {
                            Page page = navigation.NavigationStack[i];
                            navigation.RemovePage(page);
                        }
                        await navigation.PopAsync(App.IsAnimationEnabled);
                    }
                    else
                        await callingPage.Navigation.PopToRootAsync(App.IsAnimationEnabled);
                }
            }
            else if (e_Message.Equals(AppResources.DepositMenuAndTitle))
            {
                await LaunchTopLevelPage(new RalreLia.Deposits.DepositsPage());
            }
            else if (e_Message.Equals(AppResources.TransfersMenuAndTitle))
            {
                await LaunchTopLevelPage(new ScheduleTransferPage());
            }
            else if (e_Message.Equals(AppResources.BillPayMenuAndTitle))
            {
                await LaunchTopLevelPage(new BillPay.BillPayPage());
            }
            else if (e_Message.Equals(AppResources.SendMoneyTitleButtonText))
            {
                await LaunchTopLevelPage(new SendMoneyOverviewPage());
            }
        }

        /// <summary>
        /// Pushes the page onto the calling page's navigation stack through the PushAsyncSingle
        /// extension, animated according to App.IsAnimationEnabled.
        /// </summary>
        private async System.Threading.Tasks.Task LaunchTopLevelPage(Page launchPage)
        {
            await NavigationExtensions.PushAsyncSingle(callingPage.Navigation, launchPage, App.IsAnimationEnabled);
        }

        /// <summary>
        /// Wraps the page in a new NavigationPage so the modal has its own navigation stack, and
        /// presents it without animation.
        /// </summary>
        private async System.Threading.Tasks.Task LaunchMenuPage(Page launchPage)
        {
            await NavigationExtensions.PushModalAsyncSingle(callingPage.Navigation, new NavigationPage(launchPage), false);
            await System.Threading.Tasks.Task.Delay(0);
        }
    }
}

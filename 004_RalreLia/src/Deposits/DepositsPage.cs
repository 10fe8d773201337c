/*
 * Shows the user's mobile deposits and the button for making a new deposit. On appearing, the page
 * either renders the cached deposits or shows a loading overlay and chains two requests through
 * DepositsClient. The first fetches the deposit profile and is handled by CheckDepositProfile; the
 * second fetches the deposit list and is handled by GetDeposits, which builds a view model and
 * swaps in a grouped ListView. The hasAppeared flag becomes true only after a successful list
 * load; it gates reloads in OnAppearing and decides whether API errors replace the content with a
 * try-again screen. Pull-to-refresh clears the session cache and repeats the list request.
 */
using System;
using Bank.Online.Deposits;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Interfaces;
using RalreLia.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.Deposits
{
    public class DepositsPage : BaseMainPage, IApiGeneralError<DepositProfileResponse>, IApiGeneralError<DepositSearchResponse>, ILoadingSpinner
    {
        /// <summary>
        /// True only once GetDeposits has delivered a list. It is set back to false after a modal
        /// is pushed, so the next OnAppearing reloads. While it is false, API errors show the
        /// try-again screen.
        /// </summary>
        private bool hasAppeared;

        private AppButton titleButton;
        private ListView listView;
        private Image androidScrollToTop;
        /// <summary>
        /// Rebuilt from each DepositSearchResponse in GetSummaryData; the list events and tap
        /// handlers read whichever instance is current.
        /// </summary>
        private DepositsViewModel vm;
        private DepositsModel listItemSelected;
        private DepositsClient client;
        /// <summary>
        /// Holds the blocked-account message once CheckDepositProfile sees blocking. When set, it
        /// replaces the usual list header and can become the whole page content.
        /// </summary>
        private StackLayout header;
        /// <summary>
        /// Read once when the page is constructed; buttons use it minus 20, e.g. a 375-wide screen
        /// gives 355-wide buttons.
        /// </summary>
        private double parentWidth = App.ScreenSize.Width;

        public DepositsPage() : base()
        {
            Title = AppResources.DepositMenuAndTitle;
            AutomationId = AutomationLabelResources.DepositsPage;
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground);
            // The page passes itself, and it implements both IApiGeneralError interfaces and
            // ILoadingSpinner.
            client = new DepositsClient(this);
        }

        private void Init()
        {
            // The button is created once and kept across reloads, so its click handler is attached
            // a single time. CheckDepositProfile and BuildLocationsView use it, and OnAppearing
            // runs Init before any profile request is made.
            if (titleButton == null)
            {
                titleButton = new AppButton()
                {
                    WidthRequest = parentWidth - 20,
                    Text = DepositsResources.DepositsButtonText,
                    Style = StyleHelper.ButtonLabel2020,
                    CornerRadius = 0,
                    AutomationId = "MakeADeposit",
                    StyleId = "MakeADeposit"
                };
                titleButton.BlockingClicked += TitleButton_BlockingClicked;
            }

            // Android only: the "Deposits Complete" message replays OnAppearing. Init runs on
            // every reload while hasAppeared is false; the earlier subscription is removed first,
            // so the handler runs once per message.
            if (Device.RuntimePlatform == Device.Android)
            {
                //// these need to be here so if activated from external trigger, these actions will happen
                MessagingCenter.Unsubscribe<Object>(this, "Deposits Complete");
                MessagingCenter.Subscribe<Object>(this, "Deposits Complete", (sender) =>
                {
                    OnAppearing();
                });
            }

        }

        /// <summary>
        /// Three paths. A cached profile with any TermsAccepted value, true or false, opens the
        /// deposit modal directly, since only HasValue is checked. A cached profile without a value
        /// asks for consent and then shows the terms page. With no cached profile, the handler only
        /// loads data through CheckDepositProfile and does not open the modal.
        /// </summary>
        async void TitleButton_BlockingClicked(object sender, EventArgs e)
        {
            if (SessionCache.DepositProfile != null &&
                SessionCache.DepositProfile.Profile != null)
            {
                if (SessionCache.DepositProfile.Profile.TermsAccepted.HasValue)
                {
                    await Navigation.PushModalAsyncSingle(new NavigationPage(new DepositsModalPage(0)), App.IsAnimationEnabled);
                    // Cleared after the push returns so that, when this page appears again,
                    // OnAppearing runs the full reload instead of keeping the old content.
                    hasAppeared = false;
                }
                else
                {
                    var dlg = new SytadorDialogPage(DepositsResources.MobileDeposit, DepositsResources.TermsDialog, AppResources.OK, AppResources.Cancel, false);
                    // Accepting the dialog opens the terms page. Accepting those terms closes that
                    // modal first and then opens the deposit modal from this page's navigation.
                    dlg.Accepted += async (object o, SytadorDialogEventArgs ex) =>
                    {
                        var depositTerms = new DepositsTerms(SessionCache.UserProfile.RemoteDeposit.Uri);
                        depositTerms.TermsAccepted += async (object a, DepositsTermsAcceptedEventArg c) =>
                        {
                            await depositTerms.Navigation.PopModalAsync(App.IsAnimationEnabled);
                            await Navigation.PushModalAsyncSingle(new NavigationPage(new DepositsModalPage(0)), App.IsAnimationEnabled);
                        };

                        await Navigation.PushModalAsyncSingle(new NavigationPage(depositTerms), App.IsAnimationEnabled);
                        hasAppeared = false;
                    };
                    await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dlg);
                }
            }
            else
            {
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                await client.GetDepositProfile(CheckDepositProfile);
            }
        }

        /// <summary>
        /// Callback for the profile request, shared by the first load, the title button and
        /// try-again. It either stores the blocked header or reveals the title button. It then
        /// requests the deposit list only when the session cache is empty; otherwise it just hides
        /// the loading overlay.
        /// </summary>
        private async void CheckDepositProfile(Api<DepositProfileResponse> message, DepositProfileResponse response)
        {
            if (response.Profile.SystemProtection.Blocking)
            {
                header = DisplayBlockedMessage(PaymentResources.NoMultiFactorAuthentication);
            }
            else
            {
                //// init here so it's not visible during the sync call
                titleButton.IsVisible = true;
            }

            //// don't care about any errors - pulling records will fail if user needs to accept terms, otherwise this step will succeed
            if (SessionCache.RemoteDeposits == null)
            {
                await client.ListDeposits(GetDeposits);
            }
            else
            {
                StopLoading();
            }
        }
        #region overrides
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Later appearances do nothing until hasAppeared is cleared. The cached branch below
            // leaves the flag false, so each appearance re-renders from the cache.
            if (!hasAppeared)
            {
                Init();

                if (SessionCache.RemoteDeposits == null)
                {
                    if (androidScrollToTop != null)
                    {
                        androidScrollToTop.IsVisible = true;
                    }
                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                    await client.GetDepositProfile(CheckDepositProfile);
                }
                else
                {
                    // No requests are made here: the cached list goes straight to rendering,
                    // without the profile call or the loading overlay.
                    GetSummaryData(SessionCache.RemoteDeposits);
                }
            }
        }
        #endregion
        /// <summary>
        /// List-request callback, and the only place where hasAppeared becomes true.
        /// </summary>
        internal void GetDeposits(Api<DepositSearchResponse> message, DepositSearchResponse response)
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            hasAppeared = true;
            GetSummaryData(response);
        }

        /// <summary>
        /// Also called directly with cached data, so listView may be null or not refreshing when it
        /// runs.
        /// </summary>
        internal void GetSummaryData(DepositSearchResponse response)
        {
            //// if there's no drop from the server, this won't be true
            if (listView != null && listView.IsRefreshing)
            {
                listView.EndRefresh();
            }

            // A new view model is created per call. BuildListView and the event handlers read vm,
            // so it has to be assigned before the list is built.
            vm = new DepositsViewModel(response);

            // Example: a blocked profile whose list holds one placeholder item shows only the
            // blocked message, with no list, footer or scroll-to-top image.
            if (vm.NumberOfTransactions == 1 && vm.FirstItem.IsEmpty && header != null)
            {
                // to resolve issue showing sync information and then going to next page and coming
                // back to the transfer page while deposit still processing.
                SetContent(header);
                return;
            }

            SetContent(BuildListView());
        }

        /// <summary>
        /// Wraps the list in a RelativeLayout so a floating scroll-to-top image can sit over it.
        /// </summary>
        protected RelativeLayout BuildListView()
        {
            listView = BuildLocationsView();
            // With zero transactions, the whole ListView stays hidden, including its header button
            // and footer.
            listView.IsVisible = vm.NumberOfTransactions > 0;

            //// create layout with empty relativelayout, w/ listview and up arrow as children
            var list = new RelativeLayout();
            list.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);
            list.Children.Add(
              listView, Constraint.Constant(0), Constraint.Constant(0),
              Constraint.RelativeToParent(rl => rl.Width),
              Constraint.RelativeToParent(rl => rl.Height)
            );

            if (vm.NumberOfTransactions > 0 && !vm.FirstItem.IsEmpty)
            {
                androidScrollToTop = new Image()
                {
                    Source = Constants.BackToTopImage
                };
                // Positioned relative to the layout size: on a 400×800 layout, the image's
                // top-left corner is at (332, 700).
                list.Children.Add(androidScrollToTop,
                    Constraint.RelativeToParent(rl => rl.Width * 0.83),
                    Constraint.RelativeToParent(rl => rl.Height * 0.875));

                TapGestureRecognizer scrollToTopTappedRecognizer = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };

                // Tapping scrolls the first item to the centre and hides the image.
                scrollToTopTappedRecognizer.Tapped += (sender, e) =>
                {
                    if (vm.NumberOfTransactions > 0)
                    {
                        listView.ScrollTo(vm.FirstItem, ScrollToPosition.Center, true);
                        androidScrollToTop.IsVisible = false;
                    }
                };
                androidScrollToTop.GestureRecognizers.Add(scrollToTopTappedRecognizer);
                // Starts hidden; ItemDisappearing shows it once the first item scrolls away.
                androidScrollToTop.IsVisible = false;

                // These handlers are attached only when a real first item exists, since both
                // compare against it.
                listView.ItemDisappearing += ListView_ItemDisappearing;
                listView.ItemAppearing += ListView_ItemAppearing;
            }

            //// method for offline sync
            listView.Refreshing += ListView_Refreshing;

            return list;
        }
        /// <summary>
        /// showButton defaults to true, and the only call in this file passes just the message, so
        /// the online-banking button is added on that path.
        /// </summary>
        private StackLayout DisplayBlockedMessage(string sMessage, bool showButton = true)
        {
            var topLabel = new AppLabel()
            {
                Text = sMessage,
                Style = StyleHelper.TransactionDetailSubText,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = AutomationLabelResources.DepositsPage_NotEnrolledMessage
            };

            var topLayout = new StackLayout
            {
                Padding = new Thickness(15, 30, 15, 20),
                Spacing = 25,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Children = { topLabel }
            };

            if (showButton)
            {
                var btnContinue = StyleHelper.GreenButton(PaymentResources.GotoOnlineBanking, "GotoOnlineBanking", StyleHelper.ButtonLabel,
                    AutomationLabelResources.DepositsPage_NotEnrolledButton);
                btnContinue.WidthRequest = parentWidth - 20;

                btnContinue.BlockingClicked += (sender, e) =>
                {
                    // Opens the full-site address in the device browser instead of navigating
                    // inside the app.
                    OpenWebBrowser.OpenBrowser(PaymentResources.FullSiteURL);
                };
                topLayout.Children.Add(btnContinue);
            }

            return topLayout;
        }

        /// <summary>
        /// Hides the scroll-to-top image when the first row of the first group comes into view. The
        /// count and null checks cover an empty grouping or an image that was never created.
        /// </summary>
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && vm.GroupedDeposits != null && vm.GroupedDeposits.Count > 0 && vm.GroupedDeposits[0][0] == e.Item)
            {
                if (androidScrollToTop != null)
                {
                    androidScrollToTop.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Counterpart of ItemAppearing: shows the image when vm.FirstItem leaves the visible area.
        /// </summary>
        private void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && vm.GroupedDeposits != null && vm.GroupedDeposits.Count > 0 && vm.FirstItem == e.Item)
            {
                if (androidScrollToTop != null)
                {
                    androidScrollToTop.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// Pull-to-refresh clears the cached deposits and requests the list again without
        /// re-fetching the profile. GetSummaryData or the list error callback later ends the
        /// refreshing state.
        /// </summary>
        private async void ListView_Refreshing(object sender, EventArgs e)
        {
            if (androidScrollToTop != null)
            {
                androidScrollToTop.IsVisible = true;
            }

            SessionCache.ResetRemoteDeposits();
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            await client.ListDeposits(GetDeposits);
        }

        private ListView BuildLocationsView()
        {
            // RecycleElement reuses cells while scrolling; the group header cell's bindings reset
            // its text and colours for each group it is reused for.
            var list = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsPullToRefreshEnabled = true,
                ItemsSource = vm.GroupedDeposits,
                IsGroupingEnabled = true,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                HasUnevenRows = true
            };

            // A placeholder first item means no separators are drawn.
            if (vm.NumberOfTransactions > 0 && vm.FirstItem.IsEmpty)
            {
                list.SeparatorVisibility = SeparatorVisibility.None;
            }

            list.ItemTemplate = new DepositsDataTemplateSelector();
            // Blocked users get the message block as the list header; otherwise the helper builds
            // the usual header around titleButton.
            if (header != null)
            {
                //// sync settings if in progress
                list.Header = header;
            }
            else
            {
                list.Header = ScheduleTransferHelpers.TransferListHeader(titleButton);
            }

            list.GroupHeaderTemplate = new DataTemplate(typeof(DepositsOverviewGroupHeaderCell));

            list.ItemTapped += async (sender, e) =>
            {
                // The cast expects every tapped item to be a DepositsModel. Clearing SelectedItem
                // right away removes the selection highlight.
                listItemSelected = (DepositsModel)e.Item;
                list.SelectedItem = null;
                // Placeholder rows can be tapped but open nothing.
                if (!listItemSelected.IsEmpty)
                {
                    var depositsDetails = new DepositsDetailPage(listItemSelected);
                    await Navigation.PushAsyncSingle(depositsDetails, App.IsAnimationEnabled);
                }
            };

            list.Footer = new CopyrightStackLayout();

            return list;
        }

        /// <summary>
        /// A profile failure after a successful list load only hides the overlay and keeps the
        /// current content; before that, the try-again screen replaces it.
        /// </summary>
        public void OnApiGeneralError(Api<DepositProfileResponse> message, DepositProfileResponse response)
        {
            StopLoading();
            if (!hasAppeared)
            {
                ShowTryAgain();
            }
        }

        public void OnApiGeneralError(Api<DepositSearchResponse> message, DepositSearchResponse response)
        {
            StopLoading();
            // A failed pull-to-refresh ends the spinner here, since GetSummaryData, which normally
            // ends it, is not reached.
            if (listView != null && listView.IsRefreshing)
            {
                listView.EndRefresh();
            }
            if (!hasAppeared)
            {
                ShowTryAgain();
            }
        }

        /// <summary>
        /// Replaces the page content, so any list is discarded until a later successful load
        /// rebuilds it.
        /// </summary>
        internal void ShowTryAgain()
        {
            //// add an error label - 'an error has occured, please try again' or something like that with a 'try again' button
            var errorLayout = new StackLayout
            {
                Padding = new Thickness(10, 100, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                MinimumWidthRequest = App.ScreenSize.Width,
            };

            var errorLabel = new AppLabel()
            {
                TextColor = Color.FromHex(ColorResources.AccountSummaryText),
                Text = DepositsResources.DepositsLoadFailed,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                StyleId = "DepositsFailedLabel"
            };

            var tryAgainButton = StyleHelper.GreenButtonRoundedBorder(DepositsResources.DepositsTryAgain, "DepositsTryAgainButton",
                StyleHelper.ButtonLabel, null);

            tryAgainButton.BlockingClicked += TryAgain_Clicked;
            errorLayout.Children.Add(errorLabel);
            // A 2-unit BoxView adds space between the message and the button.
            errorLayout.Children.Add(new BoxView() { HeightRequest = 2 });
            errorLayout.Children.Add(tryAgainButton);

            SetContent(errorLayout);
        }

        /// <summary>
        /// Restarts the full load from the profile request, the same path a first appearance takes.
        /// </summary>
        private async void TryAgain_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            await client.GetDepositProfile(CheckDepositProfile);
        }

        public void StopLoading()
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }
    }
}

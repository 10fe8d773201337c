/*
 * Shows the transaction history of one account, found by its reference number, with text search,
 * pull-to-refresh, paging as the user scrolls, a scroll-to-top image and an entry into the mobile
 * deposit flow. On appearing, the page fetches the account summary if none is cached.
 * RefreshAcounts then picks the account and requests transactions, and GetTransactions builds the
 * controls once through LayoutControls. After that, search, refresh, paging and the expand-search
 * link all send results back through RefreshTransactions. That method appends a page, marks the
 * end of history, or replaces the whole result set. The view model is the BindingContext, and the
 * list binds to its TransactionsGrouped. State shared across these paths includes isEnd,
 * searchedText, the view model's Filter and the static SearchModeHelper.SearchMode flag.
 */
using System;
using Bank.Online.Accounts;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.Transactions.Headers;
using RalreLia.Interfaces;
using System.Collections.Generic;
using RalreLia.Deposits;
using Rg.Plugins.Popup.Extensions;
using RalreLia.Controls;

namespace RalreLia.Transactions
{
   
    /// <summary>
    /// The page is passed to every AccountClient and DepositsClient it creates, and it also takes
    /// the general-error callback for account summary requests, where it only hides the loading
    /// overlay.
    /// </summary>
    public class AccountActivityPage : BaseMainPage, IApiGeneralError<AccountSummaryResponse>
    {
        /// <summary>
        /// Holds the last text submitted as a search. A rebuilt layout restores it into the new
        /// search bar, and paging requests send it as the query while search mode is on.
        /// </summary>
        private string searchedText;
        /// <summary>
        /// Identifies the account both when matching it in the summary response and in every
        /// SearchTransactions request.
        /// </summary>
        int reference;
        /// <summary>
        /// Despite the name, this image is added on every platform. It appears when the first
        /// transaction scrolls out of view and hides when it scrolls back or is tapped.
        /// </summary>
        Image androidScrollToTop;
        /// <summary>
        /// Set whenever the list's ItemsSource changes and Filter is not 0. While set,
        /// ListView_ItemDisappearing does not show the scroll-to-top image.
        /// </summary>
        bool disableScrollToTop = false;
        /// <summary>
        /// Public and assigned outside this file. ToggleLocDetails checks it for null before
        /// flipping its glyph.
        /// </summary>
        public FontAwesome5Label toggleIcon;

        SearchBar searchBar;
        /// <summary>
        /// Guards the first layout build so that GetTransactions and OnAppearing do not both run
        /// LayoutControls. RefreshTransactions can still rebuild the layout later.
        /// </summary>
        bool firstLoad = false;
        ListView listView;
        /// <summary>
        /// Once true, ListView_ItemAppearing stops asking for older pages. Only ListView_Refreshing
        /// clears it.
        /// </summary>
        bool isEnd = false;
        ActivityIndicator indicator;
        /// <summary>
        /// The expand-search link made in the end-of-history footer. It is hidden when no older
        /// transaction can be fetched and shown again on pull-to-refresh.
        /// </summary>
        AppLabel searchmore;

        /// <summary>
        /// Starts equal to the account reference and is handed to DepositsModalPage, so a deposit
        /// opened from here starts with this account.
        /// </summary>
        public int GoToBankAccount;

        /// <summary>
        /// Set by the "Transfers Complete" message and cleared by RefreshAcounts after it has asked
        /// once for a fresh 50-item list.
        /// </summary>
        private bool bTransferComplete;

        RelativeLayout contentLayout;

        /// <summary>
        /// Callback for the first transaction request after the summary loads. RefreshTransactions
        /// fills the view model first, so LayoutControls can build the header from transactions
        /// already loaded. The layout is built only when an account was found.
        /// </summary>
        private void GetTransactions(Api<TransactionSearchResponse> message, TransactionSearchResponse response)
        {
            RefreshTransactions(message, response);
            if (!firstLoad && ViewModel.Account != null)
            {
                firstLoad = true;
                LayoutControls();
            }
        }

        public event EventHandler<FilterEventArgs> FilterUpdated;

        public event EventHandler LocDetailsToggled;
        /// <summary>
        /// Raises LocDetailsToggled for listeners, then swaps the toggle icon between its two
        /// glyphs. Each call flips it, so two calls restore the original glyph.
        /// </summary>
        public void ToggleLocDetails()
        {
            LocDetailsToggled(this, null);
            if(toggleIcon != null)
            {
                toggleIcon.Text = toggleIcon.Text == "\uF13A" ? "\uF139" : "\uF13A";
            }
        }

        /// <summary>
        /// Uses an as-cast, so it yields null if the BindingContext is ever something other than an
        /// AccountActivityViewModel.
        /// </summary>
        internal AccountActivityViewModel ViewModel
        {
            get
            {
                return BindingContext as AccountActivityViewModel;
            }
        }

        /// <summary>
        /// Sets up the view model and message subscriptions only. No controls are built until an
        /// account and its transactions are loaded.
        /// </summary>
        public AccountActivityPage(int reference)
		{
            searchedText = string.Empty;
            this.reference = reference;
            GoToBankAccount = reference;

            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            
            // Set view model.
            this.BindingContext = new AccountActivityViewModel();

            //Automation Id
            AutomationId = AutomationLabelResources.AccountActivityPage;

            // The "Search Unfocused" message is sent by a tap on the list header (wired up in
            // LayoutControls), so on iOS tapping the header takes focus away from the search bar.
            if (Device.RuntimePlatform == Device.iOS)
            {
                MessagingCenter.Subscribe<object>(this, "Search Unfocused", (sender) =>
                {
                    iOSSearchHelper();
                });
            }

            // The flag only matters on the path where OnAppearing finds SessionCache.Accounts null
            // and goes through RefreshAcounts. On Android, OnAppearing is called directly here
            // instead of waiting for the page to appear.
            MessagingCenter.Subscribe<object>(this, "Transfers Complete", (sender) =>
            {
                bTransferComplete = true;
                if (Device.RuntimePlatform == Device.Android)
                {
                    OnAppearing();
                }
            });
        }

        /// <summary>
        /// Builds the full content each time it runs: grouped list, header with search bar,
        /// optional empty footer, scroll-to-top image and loading indicator, with all their
        /// handlers. A second call from RefreshTransactions makes new controls and replaces the
        /// page content.
        /// </summary>
        private void LayoutControls()
        {
            Title = String.Format(TransactionsResources.ActivityTitle, ViewModel.Account.Mask);

            // RetainElement keeps one cell per item instead of recycling cells. Uneven rows let
            // TransactionViewCell rows differ in height.
            listView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                IsPullToRefreshEnabled = true,
                HasUnevenRows = true
            };
            listView.ItemTemplate = new DataTemplate(typeof(TransactionViewCell));
            // With grouping enabled, each group in TransactionsGrouped becomes a section whose
            // header is a GroupHeaderCell bound to the group's Key.
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "TransactionsGrouped");

            listView.IsGroupingEnabled = true;

            listView.GroupHeaderTemplate = new DataTemplate(typeof(GroupHeaderCell));
            // The header is built from the account and the unfiltered transaction list, and the
            // page itself is passed in, so the header can reach the page's public members.
            StackLayout header = HeaderFactory.GetHeader(ViewModel.Account, ViewModel.Transactions.Transactions, this);
            if (Device.RuntimePlatform == Device.iOS)
            {
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                tapGestureRecognizer.Tapped += (sender, e) =>
                {
                    MessagingCenter.Send<object>(this, "Search Unfocused");
                };

                header.GestureRecognizers.Add(tapGestureRecognizer);
            }
            listView.Refreshing += ListView_Refreshing;

            searchBar = new SearchBar { Placeholder = AppResources.Search };
            searchBar.Style = StyleHelper.SearchInputText;
            // Submitting searches with whatever text is present, of any length, and turns search
            // mode on so later pages carry the same query.
            searchBar.SearchButtonPressed += (sender, e) =>
            {
                SearchModeHelper.SearchMode = true;
                searchedText = searchBar.Text;
                SearchTransactions(searchBar.Text);
            };
            // Typing alone never searches. Only a null text, or an empty text while search mode is
            // on, resets. For example, clearing the box after searching "coffee" turns search mode
            // off and loads the plain 50-item list once.
            searchBar.TextChanged += (sender, e) =>
            {
                if(searchBar.Text == null || (searchBar.Text.Length == 0 && SearchModeHelper.SearchMode == true) )
                {
                    SearchModeHelper.SearchMode = false;
                    searchedText = string.Empty;
                    SearchTransactions(string.Empty);
                }
            };
            // Leaving the box searches only when it holds more than two characters, so "abc"
            // searches but "ab" does not.
            searchBar.Unfocused += (sender, e) => 
            { 
                if(searchBar.Text != null && searchBar.Text.Length > 2)
                {
                    SearchModeHelper.SearchMode = true;
                    searchedText = searchBar.Text;
                    SearchTransactions(searchBar.Text);
                }
            };
            header.Children.Add(searchBar);

            // After a rebuild, the new search bar shows the text last searched, so it matches the
            // results on screen.
            if(searchedText != string.Empty)
            {
                searchBar.Text = searchedText;
            }

            // A 5-unit spacer separates the search bar from the first group header.
            var dummyHeaderView = new BoxView { HeightRequest = 5 };
            header.Children.Add(dummyHeaderView);
            listView.Header = header;

            StackLayout footer = null;
            // The "no transactions" footer is used only when the account has none at all.
            // Otherwise the footer is cleared.
            if (ViewModel.NumberOfTransactions == 0)
            {
                footer = new StackLayout { Padding = 20, Orientation = StackOrientation.Vertical };
                footer.Children.Add( new StackLayout
                {
                    Padding = 10,
                    BackgroundColor = Color.Transparent,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        new AppLabel {Text = TransactionsResources.NoTransactions, TextColor = Color.FromHex(ColorResources.VeryLightGray), HorizontalTextAlignment = TextAlignment.Center}
                    }
                });
            }
            listView.Footer = footer;

            // A RelativeLayout lets the scroll-to-top image and the indicator float above the
            // list, which fills the whole parent.
            contentLayout = new RelativeLayout();
            contentLayout.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);

            contentLayout.Children.Add(listView,
                  xConstraint: Constraint.Constant(0),
                  yConstraint: Constraint.Constant(0),
                  widthConstraint: Constraint.RelativeToParent(rl => rl.Width),
                  heightConstraint: Constraint.RelativeToParent(rl => rl.Height));


            androidScrollToTop = new Image { Source = Constants.BackToTopImage };
            // Places the image by fractions of the parent size: in a 400 by 800 parent it sits at
            // x 332, y 700. Null width and height leave it at its natural size.
            contentLayout.Children.Add(androidScrollToTop, Constraint.RelativeToParent(rl => rl.Width * .83), Constraint.RelativeToParent(rl => rl.Height * .875), null, null);

            indicator = new ActivityIndicator
            {
                Color = Color.FromHex(ColorResources.GreenOnDark),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            indicator.IsRunning = true;
            indicator.IsVisible = false;
            // Centres the indicator horizontally using its own width, at the same height as the
            // scroll-to-top image.
            contentLayout.Children.Add(indicator, Constraint.RelativeToParent(rl => ((rl.Width / 2) - (indicator.Width / 2))), Constraint.RelativeToParent(rl => rl.Height * .875));

            TapGestureRecognizer tapGestureRecognizerScrollTop = new TapGestureRecognizer();
            tapGestureRecognizerScrollTop.NumberOfTapsRequired = 1;
            // Does nothing when the unfiltered list is empty. Otherwise it scrolls, animated, to
            // the first item of the first group and hides itself.
            tapGestureRecognizerScrollTop.Tapped += (sender, e) =>
            {
                if(ViewModel.Transactions.Transactions.Count == 0)
                {
                    return;
                }

                var firstGroup = ViewModel.TransactionsGrouped[0];
                listView.ScrollTo(firstGroup[0], ScrollToPosition.End, true);

                androidScrollToTop.IsVisible = false;
            };
            androidScrollToTop.GestureRecognizers.Add(tapGestureRecognizerScrollTop);
            androidScrollToTop.IsVisible = false;

            // These handlers drive both paging and the scroll-to-top image. Paging starts as soon
            // as the last transaction appears.
            listView.ItemDisappearing += ListView_ItemDisappearing;
            listView.ItemAppearing += ListView_ItemAppearing;
            listView.PropertyChanged += ListView_PropertyChanged;
            SetContent(contentLayout);

        }

        /// <summary>
        /// A filter change replaces ItemsSource. Any Filter value other than 0 turns the
        /// scroll-to-top image off and keeps it off until ItemsSource changes again with Filter at
        /// 0.
        /// </summary>
        private void ListView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(listView.ItemsSource))
            {
                disableScrollToTop = ViewModel.Filter != 0;
                if (disableScrollToTop)
                {
                    androidScrollToTop.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Only unfocuses when the bar holds focus, so a header tap with the keyboard closed
        /// changes nothing.
        /// </summary>
        private void iOSSearchHelper()
        {
            if (searchBar.IsFocused)
            {
                searchBar.Unfocus();
            }
        }


        /// <summary>
        /// Non-empty text sends only a query, with no item limit. Empty text sends a 50-item
        /// request with no query to reset the list. Both pass true as the last argument and route
        /// the response to RefreshTransactions, which replaces the list because neither sets
        /// AfterTransaction.
        /// </summary>
        async void SearchTransactions(string text)
        {
            AccountClient accountClient = new AccountClient(this);

            // Refresh any transactions

            if (text.Length > 0)
            {
                // If text searching, throw the query up to the server.

                TransactionSearchCriteria criteria = new TransactionSearchCriteria();
                criteria.Query = text;
                await accountClient.SearchTransactions(reference, RefreshTransactions, criteria, true);


            }
            else
            {
                // Otherwise, we're resetting the criteria.
                // Do a simple search to reset the results to the top of the account.

                TransactionSearchCriteria simpleCriteria = new TransactionSearchCriteria();
                simpleCriteria.Max = 50;
                await accountClient.SearchTransactions(reference, RefreshTransactions, simpleCriteria, true);

            }

        }

        /// <summary>
        /// Same layout as the end-of-history footer in RefreshTransactions, but without the
        /// expand-search link. Used when the search was already bounded by a start date.
        /// </summary>
        StackLayout ShowNoMoreFooter()
        {
            StackLayout stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 2,
                HeightRequest = 60,
                Padding = 20
            };

            AppLabel label = new AppLabel
            {
                Text = TransactionsResources.NoTransactionsFound,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.TransactionTablePrimaryLine
            };

            stack.Children.Add(label);

            return stack;
        }

        /// <summary>
        /// Central callback for every transaction search. It hides the busy indicators, then
        /// handles exactly one of: end of history, an appended page, an empty page after the last
        /// transaction, or a full replacement. A response without criteria is ignored after the
        /// indicators are hidden.
        /// </summary>
        void RefreshTransactions(Api<TransactionSearchResponse> message, TransactionSearchResponse response)
        {
            if (indicator != null)
            {
                indicator.IsVisible = false;
            }

            DependencyService.Get<ILoadingPageService>().HideLoadingPage();

            if (response.Criteria == null)
            {
                return;
            }

            StackLayout noTransactions = null;
            // Read before anything changes, so the end-of-history branch knows whether to stop the
            // pull-to-refresh spinner before returning early.
            var wasRefreshing = listView != null && listView.IsRefreshing;

            if (response.IsEnd.HasValue)
            {
                // Only an empty, unfiltered, non-query page that the server marks as the end
                // counts as the end of history; once set, isEnd stops ListView_ItemAppearing from
                // requesting more pages until a pull-to-refresh.
                if (response.IsEnd.Value &&
                    response.Transactions.Count == 0 &&
                    ViewModel.Filter == TransactionFilter.All &&
                    string.IsNullOrEmpty(response.Criteria.Query))
                {
                    // Remember it is the end so we won't search again.
                    isEnd = true;

                    // A search that set From was already limited by date, so a plain "no
                    // transactions" footer is kept. Control falls through, and the empty response
                    // replaces the list and rebuilds the layout. Without From, the footer offers
                    // the expand link and the method returns with the current list unchanged.
                    if (response.Criteria.From.HasValue)
                    {
                        noTransactions = ShowNoMoreFooter();
                    }
                    else
                    {
                        noTransactions = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            Orientation = StackOrientation.Vertical,
                            Spacing = 2,
                            HeightRequest = 60,
                            Padding = 20
                        };

                        AppLabel startOrEndLabel = new AppLabel
                        {
                            Text = TransactionsResources.NoTransactionsFound,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.Center,
                            Style = StyleHelper.TransactionTablePrimaryLine
                        };

                        searchmore = new AppLabel
                        {
                            Text = TransactionsResources.ExpandSearch,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.Center,
                            Style = StyleHelper.ActionableLink
                        };

                        noTransactions.Children.Add(startOrEndLabel);
                        noTransactions.Children.Add(searchmore);

                        TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                        tapGestureRecognizer.NumberOfTapsRequired = 1;
                        // Asks for up to 50 transactions after the last one loaded, in a 120-day
                        // window ending on its date: a last transaction on day D gives From D
                        // minus 120 days and Thru D. An empty reply then reaches the branch that
                        // hides the link.
                        tapGestureRecognizer.Tapped += async (sender, e) =>
                        {
                            AccountClient accountClient = new AccountClient(this);

                            TransactionSearchCriteria simpleCriteria = new TransactionSearchCriteria();
                            simpleCriteria.Max = 50;

                            var lastTransaction = ViewModel.GetLastTransaction();

                            if (lastTransaction != null)
                            {

                                simpleCriteria.AfterTransaction = lastTransaction.Id;
                                simpleCriteria.From = lastTransaction.Occurred.AddDays(-120);
                                simpleCriteria.Thru = lastTransaction.Occurred;
                                await accountClient.SearchTransactions(reference, RefreshTransactions, simpleCriteria, false);
                            }

                            else if (searchmore != null)
                            {
                                searchmore.IsVisible = false;
                            }
                        };

                        noTransactions.GestureRecognizers.Add(tapGestureRecognizer);

                        // The footer is attached to the current list directly; the loaded
                        // transactions stay as they are.
                        listView.Footer = noTransactions;

                        if (wasRefreshing)
                        {
                            listView.EndRefresh();
                        }

                        return;
                    }
                }
            }

            // A non-empty page with AfterTransaction arriving while a filter is active does not
            // append here. It falls through and replaces the whole list.
            if (response.Transactions.Count > 0 &&
                response.Criteria != null &&
                response.Criteria.AfterTransaction != null &&
                ViewModel.Filter == TransactionFilter.All)
            {
                // If not filtering, it is an expansion of time, due to add to the existing list.

                // Update the new criteria.
                ViewModel.Transactions.Criteria = response.Criteria;

                // Store it so we can filter it later
                ViewModel.Transactions.Transactions.AddRange(response.Transactions);

                // Filter it and Feed to the model.
                ViewModel.FilterTransactions(ViewModel.Filter, SearchModeHelper.SearchMode);

                if (response.IsEnd.HasValue)
                {
                    if (response.IsEnd.Value == false)
                    {
                        // If there are more, continue the pagination by removing the footer so ListView_ItemAppearing loads the next page.
                        listView.Footer = null;
                    }
                }

                // Returning here keeps the appended page from reaching the full replacement below.
                return;
            }


            // No more pages after the last loaded transaction.
            if (response.Transactions.Count == 0 &&
                response.Criteria != null &&
                response.Criteria.AfterTransaction != null)
            {
                // Only the criteria are kept; the loaded transactions and the list stay as they
                // were.
                ViewModel.Transactions.Criteria = response.Criteria;

                if (searchmore != null)
                {
                    searchmore.IsVisible = false;
                }
                
                return;
            }


            // Every other case replaces the whole result set: first load, text search, search
            // reset, pull-to-refresh and a date-bounded end. The current filter and search mode
            // are applied again to the new data.
            ViewModel.Transactions = response;
            ViewModel.FilterTransactions(ViewModel.Filter, SearchModeHelper.SearchMode);
            // ListView_Refreshing set Filter to All, so listeners of FilterUpdated are told to
            // show the "all" filter label once the refresh finishes.
            if (listView != null && listView.IsRefreshing)
            {
                listView.EndRefresh();
                FilterUpdated(this, new FilterEventArgs { Filter = TransactionsResources.FilterAll });
            }

            // Set only by the date-bounded end-of-history branch. The layout is then rebuilt to
            // match the replaced, empty list.
            if (noTransactions != null)
            {
                listView.Footer = noTransactions;
                LayoutControls();
            }
        }

        /// <summary>
        /// Resets search text, search mode, filter and the end flag before asking for the newest 50
        /// transactions. RefreshTransactions ends the spinner when the reply arrives.
        /// </summary>
        async void ListView_Refreshing(object sender, EventArgs e)
        {
            AccountClient accountClient = new AccountClient(this);

            SearchModeHelper.SearchMode = false;
            ViewModel.SearchText = string.Empty;
            searchBar.Text = string.Empty;
            ViewModel.Filter = TransactionFilter.All;

            TransactionSearchCriteria simpleCriteria = new TransactionSearchCriteria();
            simpleCriteria.Max = 50;

            // When refreshing, we don't want to say that it is end of transactions.
            isEnd = false;
            if (searchmore != null)
            {
                searchmore.IsVisible = true;
            }

            await accountClient.SearchTransactions(reference, RefreshTransactions, simpleCriteria, false);
        }

        /// <summary>
        /// Items are compared by reference with the view model's first and last transactions. When
        /// the last one appears, the filter is All and the end has not been reached, the next 50
        /// after it are requested. The query is included while in search mode, and the indicator
        /// shows until RefreshTransactions hides it.
        /// </summary>
        async void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                if (ViewModel.GetFirstTransaction() == e.Item)
                {
                    if (androidScrollToTop != null)
                    {
                        androidScrollToTop.IsVisible = false;
                    }
                }
                if (ViewModel.Filter == TransactionFilter.All)
                {
                    var lastTransaction = ViewModel.GetLastTransaction();

                    if (lastTransaction == e.Item && isEnd == false)
                    {
                        AccountClient accountClient = new AccountClient(this);

                        TransactionSearchCriteria simpleCriteria = new TransactionSearchCriteria();
                        simpleCriteria.Max = 50;
                        simpleCriteria.AfterTransaction = lastTransaction.Id;

                        if (SearchModeHelper.SearchMode){
                            simpleCriteria.Query = searchedText;
                        }

                        indicator.IsVisible = true;
                        await accountClient.SearchTransactions(reference, RefreshTransactions, simpleCriteria, false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the scroll-to-top image once the first transaction scrolls off screen, unless a
        /// filter turned it off.
        /// </summary>
        void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && ViewModel.GetFirstTransaction() == e.Item && androidScrollToTop != null && !disableScrollToTop)
            {
                androidScrollToTop.IsVisible = true;
                return;
            }
        }

        /// <summary>
        /// With no cached accounts, this shows the loading overlay and fetches the summary, and
        /// RefreshAcounts continues the load. Otherwise it builds the layout the first time an
        /// account is already set, applying the current filter first.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (SessionCache.Accounts == null)
            {
                AccountClient client = new AccountClient(this);
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                await client.GetSummary(RefreshAcounts, null, true);
                return;
            }
            if (!firstLoad)
            {
                if (ViewModel.Account != null)
                {
                    firstLoad = true;
                    ViewModel.FilterTransactions(ViewModel.Filter, SearchModeHelper.SearchMode);
                    LayoutControls();
                }
            }
        }

        /// <summary>
        /// List.Find gives null when no summary account matches the reference, and GetTransactions
        /// then skips building the layout. The search mode and filter are reset so the first list
        /// is unfiltered.
        /// </summary>
        async void RefreshAcounts(Api<AccountSummaryResponse> message, AccountSummaryResponse response)
        {
            ViewModel.Account = response.Accounts.Find(a => a.Reference == reference);

            AccountClient client = new AccountClient(this);

            SearchModeHelper.SearchMode = false;
            ViewModel.Filter = TransactionFilter.All;

            TransactionSearchCriteria criteria = null;
            if (bTransferComplete)
            {  //added this so if user came back from a transfer, the transaction just completed will show at top
               // however, would also apply if a user tranferred, then backed out of the history page, then clicked account from Dash.
                criteria = new TransactionSearchCriteria();
                criteria.Max = 50;
                bTransferComplete = false;
            }

            await client.SearchTransactions(reference, GetTransactions, criteria, false);
        }

        /// <summary>
        /// Opens the deposit flow. With a cached profile, accepted terms go straight to the deposit
        /// screen. Otherwise a terms dialog leads to the terms page, whose acceptance closes it and
        /// opens the deposit screen. Without a cached profile, the profile is fetched and
        /// CheckDepositProfile makes the same choice.
        /// </summary>
        public async System.Threading.Tasks.Task TitleButton_BlockingClicked(object sender, EventArgs e)
        {
            if (SessionCache.DepositProfile != null)
            {
                // The blocking alert ends the flow; the terms check below is skipped.
                if (SessionCache.DepositProfile.Profile.SystemProtection.Blocking)
                {
                    SytadorDialogPage wdppAlertDialog =
                        new SytadorDialogPage(DepositsResources.MobileDeposit, PaymentResources.NoMultiFactorAuthentication,
                            AppResources.OK, "", true);
                    wdppAlertDialog.Exited += (o, ex) =>
                    {
                    };
                    await PushPopupSYMEREX.PushPopupAsyncSYMEREX(wdppAlertDialog);
                    return;
                }
                if (SessionCache.DepositProfile.Profile.TermsAccepted.HasValue)
                {
                    await Navigation.PushModalAsyncSingle(new NavigationPage(new DepositsModalPage(GoToBankAccount)));
                }
                else
                {
                    SytadorDialogPage wdppTermsDialog =
                    new SytadorDialogPage(DepositsResources.MobileDeposit, DepositsResources.TermsDialog,
                            AppResources.OK, AppResources.Cancel);
                    // The terms page opens only after the dialog is accepted. Its TermsAccepted
                    // handler must pop the terms modal before pushing the deposit modal, so the
                    // two are not stacked.
                    wdppTermsDialog.Accepted += async (o, ex) =>
                    {
                        DepositsTerms depositTerms =
                         new DepositsTerms(SessionCache.UserProfile.RemoteDeposit.Uri);
                        depositTerms.TermsAccepted +=
                            async (a, c) =>
                            {
                                await depositTerms.Navigation.PopModalAsync(true);
                                await Navigation.PushModalAsyncSingle(new NavigationPage(new DepositsModalPage(GoToBankAccount)));
                            };
                        await Navigation.PushModalAsyncSingle(new NavigationPage(depositTerms));
                    };
                    await PushPopupSYMEREX.PushPopupAsyncSYMEREX(wdppTermsDialog);

                }
            }
            else
            {
                // The fetched profile is not stored here. CheckDepositProfile only uses the
                // response it is given.
                DepositsClient client = new DepositsClient(this);
                await client.GetDepositProfile(CheckDepositProfile, true);

            }
        }

        private async void CheckDepositProfile(
            Api<Bank.Online.Deposits.DepositProfileResponse> message,
            Bank.Online.Deposits.DepositProfileResponse response)
        {
            // As in the cached path, blocking here ends the flow: the terms check and the deposit
            // screen are skipped.
            if (response.Profile.SystemProtection.Blocking)
            {
                SytadorDialogPage wdppAlertDialog =
                    new SytadorDialogPage(DepositsResources.MobileDeposit, PaymentResources.NoMultiFactorAuthentication,
                        AppResources.OK, "", true);
                wdppAlertDialog.Exited += (o, e) =>
                {
                };
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(wdppAlertDialog);
            }
            else if (response.Profile.TermsAccepted.HasValue)
            {
                // The terms were accepted earlier, so the deposit screen opens at once for this
                // page's account.
                await Navigation.PushModalAsyncSingle(new NavigationPage(new DepositsModalPage(GoToBankAccount)));
            }
            else 
                {
                    SytadorDialogPage wdppTermsDialog =
                   new SytadorDialogPage(DepositsResources.MobileDeposit, DepositsResources.TermsDialog,
                        AppResources.OK, AppResources.Cancel);
                    // Same chain as in the cached path: dialog, then terms page, then the deposit
                    // screen after acceptance.
                    wdppTermsDialog.Accepted += async (o, e) =>
                    {
                        DepositsTerms depositTerms =
                            new DepositsTerms(SessionCache.UserProfile.RemoteDeposit.Uri);
                        depositTerms.TermsAccepted +=
                            async (a, c) =>
                            {
                                await depositTerms.Navigation.PopModalAsync(true);
                                await Navigation.PushModalAsyncSingle(new NavigationPage(new DepositsModalPage(GoToBankAccount)));
                            };
                        await Navigation.PushModalAsyncSingle(new NavigationPage(depositTerms));
                    };
                    await PushPopupSYMEREX.PushPopupAsyncSYMEREX(wdppTermsDialog);
                }
        }
        /// <summary>
        /// Clears the overlay shown by OnAppearing, so a failed summary request does not leave the
        /// screen blocked.
        /// </summary>
        public void OnApiGeneralError(Api<AccountSummaryResponse> message, AccountSummaryResponse response)
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }

        /// <summary>
        /// Header row for each date group in the grouped list, showing the group's Key on a
        /// coloured strip.
        /// </summary>
        public class GroupHeaderCell : ViewCell
        {
            public GroupHeaderCell()
            {
                // The cell height matches the layout's 35-unit HeightRequest, so headers keep a
                // fixed size while transaction rows vary.
                Height = 35;

                AppLabel keyLabel = new AppLabel
                {
                    Style = StyleHelper.TransactionTableSecondaryLine,
                    VerticalOptions = LayoutOptions.Center
                };
                keyLabel.SetBinding(Label.TextProperty, "Key");

                StackLayout layout = new StackLayout
                {
                    HeightRequest = 35,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex(ColorResources.TranferBackgroundColor),
                    Padding = new Thickness(10, 5),
                    Orientation = StackOrientation.Horizontal
                };
                layout.Children.Add(keyLabel);

                View = layout;
            }
        }
    }
}

/*
 * Shows a money-transfer overview made of a status header, a send/receive history list and, after
 * a failure, a retry screen. On first appearance it shows a loading overlay and either validates
 * the consumer or, if a profile is already cached in the session, searches the history. The
 * callbacks fill the view model and then build the page. Each header's visibility is bound to a
 * view-model flag, so one layout covers every account state. The hasAppeared and bReceiveHistory
 * fields decide whether errors replace the content and which call the retry button repeats.
 */
using RalreLia.Behavior;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Interfaces;
using RalreLia.Services;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using Bank.Online.WesternUnion;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
    public class WesternUnionOverviewPage : BaseMainPage, IApiGeneralError<WesternUnionProfileResponse>, IApiGeneralError<WesternUnionSearchResponse>, IApiGeneralError<MoneyTransferResponse>, ILoadingSpinner
    {
        /// <summary>
        /// Back-to-top image, created only when the history has items, which is why the visibility
        /// handlers check it for null.
        /// </summary>
        private Image androidScrollToTop;
        /// <summary>
        /// Received-transfer row that was tapped last, kept so the retry button can repeat its
        /// detail request.
        /// </summary>
        private WUDataModel hist;
        /// <summary>
        /// Client that reports failures back to this page; TryAgain_Clicked replaces it with a new
        /// instance before retrying.
        /// </summary>
        private WesternUnionClient client;
        /// <summary>
        /// Set once loading has started; it stops Init from reloading on every appearance and makes
        /// profile or search errors keep the current content instead of showing the retry screen.
        /// </summary>
        private bool hasAppeared;
        /// <summary>
        /// True while a received-transfer detail request is pending; it tells TryAgain_Clicked to
        /// repeat that request rather than the consumer validation.
        /// </summary>
        private bool bReceiveHistory;

        /// <summary>
        /// Read from BindingContext on each access, so it is null if the context is ever set to
        /// another type.
        /// </summary>
        WesternUnionOverviewViewModel _vm => BindingContext as WesternUnionOverviewViewModel;

        public WesternUnionOverviewPage()
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            Title = WesternUnionResources.Title;
            AutomationId = AutomationLabelResources.WesternUnion_PageTitle;
            NavigationPage.SetHasNavigationBar(this, true);
            BindingContext = new WesternUnionOverviewViewModel(Navigation);
            // The page passes itself to the client, so the OnApiGeneralError overloads below
            // receive its failures.
            client = new WesternUnionClient(this);
        }

        /// <summary>
        /// Runs only while hasAppeared is false. With no cached profile it validates the consumer,
        /// and GetConsumer then searches if allowed; otherwise it goes straight to the history
        /// search. The overlay shown here is hidden by BuildPage or StopLoading.
        /// </summary>
        async void Init()
        {
            if (!hasAppeared)
            {

                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

                if (SessionCache.WUProfile == null)
                {
                    await client.ValidateConsumer(new ApiCallback<WesternUnionProfileResponse>(GetConsumer));
                }
                else
                {
                    await client.SearchConsumer(new ApiCallback<WesternUnionSearchResponse>(SearchResults));
                }
                hasAppeared = true;

            }

        }
        /// <summary>
        /// Chooses how to refresh from the status left by a transfer flow. An empty status is a
        /// normal visit that loads once, "Transaction Cancelled" only rebuilds the view, and any
        /// other value resets the view model and forces a full reload.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if(string.IsNullOrWhiteSpace(WUUserProfile.Instance.TransactionStatus))
            {
                Init();
                return;
            }
            if (WUUserProfile.Instance.TransactionStatus.Equals("Transaction Cancelled"))
            {
                BuildPage();
            }
            else
            {
                _vm.Reset();

                // Without clearing the flag, Init would skip the reload.
                hasAppeared = false;

                Init();
            }

             // Consumed so the next appearance counts as a normal visit; the early return above
             // skips this only when the status is already empty.
             WUUserProfile.Instance.TransactionStatus = string.Empty;
        }



        /// <summary>
        /// Stores the returned profile when there is one. It then either loads the profile and
        /// searches the history, when the second factor is enabled, or builds the page at once so
        /// the header whose flag is set shows without list data.
        /// </summary>
        internal async void GetConsumer(Api<WesternUnionProfileResponse> message, WesternUnionProfileResponse response)
        {
            // Set here as well, so a later search error keeps the page instead of switching to the
            // retry screen.
            hasAppeared = true;
            if (response.Profile != null)
            {
                _vm.SetWUProfileAndSecondFactorState(response.Profile);
            }

            if (_vm.SecondFactorEnabled)
            {
                _vm.LoadWUProfile();
                
                await client.SearchConsumer(new ApiCallback<WesternUnionSearchResponse>(SearchResults));
            }
            else
            {
                BuildPage();
            }

        }


        /// <summary>
        /// Loads the view-model data before building, because BuildListView reads
        /// NumberOfTransactions to decide whether to add the back-to-top image.
        /// </summary>
        internal void SearchResults(Api<WesternUnionSearchResponse> message, WesternUnionSearchResponse response)
        {

            _vm.LoadWUData();


            BuildPage();

           

        }


        /// <summary>
        /// Each successful load ends here: it hides the overlay and replaces the whole content with
        /// a newly built layout, dropping the old controls and their handlers.
        /// </summary>
        private void BuildPage()
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            SetContent(BuildListView());
        }

        /// <summary>
        /// Stacks the four state headers; each binds IsVisible to its own view-model flag, so only
        /// the flags decide which ones show.
        /// </summary>
        StackLayout CreateHeader()
        {
            StackLayout originalHeaderForms = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(15, 10, 15, 20),
                Children =
                {
                    new BoxView
                    {
                        HeightRequest = 10
                    },
                    StandardWUHeader(),
                    NoSectionFactorHeader(),
                    SectionFactorWaitingHeader(),
                    WUAccessBlockedHeader()
                }
            };

            StackLayout headerStackLayoutForms = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                {
                    originalHeaderForms
                }
            };

            return headerStackLayoutForms;
        }

        /// <summary>
        /// Header, title bar and list sit in a stack that fills a RelativeLayout, so the
        /// back-to-top image can float over the list.
        /// </summary>
        protected RelativeLayout BuildListView()
        {
            ListView listview = BuildHistoryListView();

            StackLayout listViewRelativeLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                {
                    CreateHeader(),
                    ListViewHeader(),
                    listview
                }
            };

            RelativeLayout relativeLayout = new RelativeLayout();

            relativeLayout.Children.Add(listViewRelativeLayout,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(rl => rl.Width),
                Constraint.RelativeToParent(rl => rl.Height));

            relativeLayout.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);

            // The image and its visibility handlers exist only when there is history; the image
            // starts hidden and appears once the first row scrolls away.
            if (_vm.NumberOfTransactions > 0)
            {

                androidScrollToTop = new Image { Source = Constants.BackToTopImage };
                // Placed by fractions of the parent: on a 400x700 layout it sits at x=330, y=602,
                // and its size is left to the image.
                relativeLayout.Children.Add(androidScrollToTop,
                    Constraint.RelativeToParent(rl => rl.Width * .825),
                    Constraint.RelativeToParent(rl => rl.Height * .86),
                    null,
                    null
                    );
                TapGestureRecognizer gesture = new TapGestureRecognizer();
                gesture.NumberOfTapsRequired = 1;
                gesture.Tapped += (sender, e) =>
                {
                    // Checked again at tap time, so FirstItem is scrolled to only while the
                    // history has rows.
                    if (_vm.NumberOfTransactions > 0)
                    {
                        listview.ScrollTo(_vm.FirstItem, ScrollToPosition.Center, true);
                        androidScrollToTop.IsVisible = false;
                    }
                };
                androidScrollToTop.GestureRecognizers.Add(gesture);
                androidScrollToTop.IsVisible = false;
                listview.ItemDisappearing += ListView_ItemDisappearing;
                listview.ItemAppearing += ListView_ItemAppearing;
            }
            // Wired whether or not there is history, so an empty list can still be pulled to
            // reload.
            listview.Refreshing += ListView_Refreshing;
            return relativeLayout;
        }

        private StackLayout StandardWUHeader()
        {
            // The two buttons share the screen width less 45: a 375-wide screen gives 330, so each
            // asks for 165.
            double width = App.ScreenSize.Width - 45;

            var sendButton = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.SendMoneyButton, "SendButton", StyleHelper.ButtonLabel);
            sendButton.WidthRequest = width / 2;

            // Clicks go to the view model; the row is visible only while SecondFactorEnabled is
            // true.
            sendButton.BlockingClicked += _vm.Sender_BlockingClicked;

            var receiveButton = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.ReceiveMoneyButton, "ReceiveButton", StyleHelper.ButtonLabel);
            receiveButton.WidthRequest = width / 2;

            receiveButton.BlockingClicked += _vm.ReceiveMoney_BlockingClicked;

            var buttonsHorizontalSL = new StackLayout
            {
                Padding = new Thickness(5, 10, 5, 0),
                Spacing = 10,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    sendButton, receiveButton
                }
            };

            buttonsHorizontalSL.SetBinding(IsVisibleProperty, "SecondFactorEnabled");

            return buttonsHorizontalSL;
        }

        private StackLayout NoSectionFactorHeader()
        {
            double width = App.ScreenSize.Width;

            var label = new AppLabel
            {
                Text = PaymentResources.NoMultiFactorAuthentication,
                Style = StyleHelper.TransactionDetailSubText,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = AutomationLabelResources.WesternUnion_NoMFA_Message
            };

            var header = new StackLayout
            {
                Padding = new Thickness(5, 10, 5, 0),
                Spacing = 25,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };

            header.Children.Add(label);


            var goToOnlineBankingButton = StyleHelper.GreenButton(WesternUnionResources.GoToOnlineBankingButton, "GoToOnlineBankingTitleButton", StyleHelper.ButtonLabel);

            goToOnlineBankingButton.BlockingClicked += (sender, e) =>
            {
                OpenWebBrowser.OpenBrowser(PaymentResources.FullSiteURL);
            };
            // Asks for the full screen width less 20, e.g. 355 on a 375-wide screen.
            goToOnlineBankingButton.WidthRequest = width - 20;

            header.Children.Add(goToOnlineBankingButton);
            // Shown only while the view model reports SecondFactorDisabled.
            header.SetBinding(IsVisibleProperty, "SecondFactorDisabled");

            return header;
        }

        private StackLayout SectionFactorWaitingHeader()
        {
            double width = App.ScreenSize.Width - 45;

            // The text is picked once at build time, not bound: the block reason if set, otherwise
            // the standard waiting-period message; later changes show only after the page is
            // rebuilt.
            var label = new AppLabel
            {
                Text = string.IsNullOrEmpty(_vm.BlockedReasonMessage) ? WesternUnionResources.WaitingPeriod : _vm.BlockedReasonMessage,
                Style = StyleHelper.TransactionDetailSubText,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            // Disabled-style buttons with no click handlers, shown together with the label while
            // WaitingPeriodEnabled is true.
            var sendButton = StyleHelper.DisabledButton(WesternUnionResources.SendMoneyButton, "DisabledSendButton", StyleHelper.DisabledButtonLabel);
            sendButton.WidthRequest = width / 2;

            var receiveButton = StyleHelper.DisabledButton(WesternUnionResources.ReceiveMoneyButton, "DisabledReceiveButton", StyleHelper.DisabledButtonLabel);
            receiveButton.WidthRequest = width / 2;

            var buttonsHorizontalSLForms = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
                Children =
                {
                    sendButton,
                    receiveButton
                }
            };

            var header = new StackLayout
            {
                Padding = new Thickness(5, 10, 5, 0),
                Spacing = 25,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Children =
                {
                    label,
                    buttonsHorizontalSLForms
                }
            };

            header.SetBinding(IsVisibleProperty, "WaitingPeriodEnabled");

            return header;
        }

        private StackLayout WUAccessBlockedHeader()
        {
            _ = App.ScreenSize.Width;

            // As in the waiting header, the text is copied once when the page is built.
            var label = new AppLabel
            {
                Text = _vm.BlockedReasonMessage,
                Style = StyleHelper.TransactionDetailSubText,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var header = new StackLayout
            {
                Padding = new Thickness(5, 10, 5, 0),
                Spacing = 25,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };

            header.Children.Add(label);


            header.SetBinding(IsVisibleProperty, "WUAccessBlockedEnabled");

            return header;
        }

        private ListView BuildHistoryListView()
        {
            // RecycleElement reuses cells across rows; pull-to-refresh raises the Refreshing event
            // handled by ListView_Refreshing.
            var listview = new ListView(ListViewCachingStrategy.RecycleElement) { IsPullToRefreshEnabled = true };
            listview.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
            listview.HasUnevenRows = true;
            listview.SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine);

            // Binds to WUHistory through the page's BindingContext; the template selector picks
            // the cell for each item.
            listview.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(_vm.WUHistory));
            listview.ItemTemplate = new WUDataTemplateSelector();

            listview.ItemTapped += TransferList_ItemTapped;

            listview.Footer = new StackLayout()
            {
                Padding = new Thickness(20, 35),
                BackgroundColor = Color.White,
                Children =
                        {
                            WUHelper.WUFooter("", "", "", "")
                        }
            };

            return listview;
        }

        /// <summary>
        /// Send rows go to the view model; receive rows first fetch the full transfer details.
        /// </summary>
        private async void TransferList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var listView = (ListView)sender;

            // Clearing the selection removes the highlight and lets the same row be tapped again.
            listView.SelectedItem = null;

            var dataModel = e.Item as WUDataModel;
            // Rows flagged IsEmpty do nothing.
            if (!dataModel.IsEmpty)
            {
                if (dataModel.SendTransaction)
                {
                    _vm.TransferList_ItemTapped(sender, e);

                }
                else
                {
                    // Both are set before the call, so if it fails TryAgain_Clicked can request
                    // the same id again.
                    bReceiveHistory = true;
                    hist = dataModel;
                    await client.GetTransfer(new ApiCallback<MoneyTransferResponse>(GetTransferDetails), ((ReceiveMoneyTransfer)dataModel.ReceiveMoneyTransfer).Id, true);
                }
            }
        }

        /// <summary>
        /// Clears the pending flag, then passes the transfer to the view model; the value is null
        /// if the transfer is not a ReceiveMoneyTransfer.
        /// </summary>
        private void GetTransferDetails(Api<MoneyTransferResponse> message, MoneyTransferResponse response)
        {
            bReceiveHistory = false;
            var wUDataModel = response.Transfer as ReceiveMoneyTransfer;
            _vm.GotoReceiveHistory(wUDataModel);
        }


        /// <summary>
        /// Drops the cached session data so the reload starts from consumer validation; the pull
        /// spinner stops only after that call has been awaited.
        /// </summary>
        private async void ListView_Refreshing(object sender, System.EventArgs e)
        {

            SessionCache.ResetWesternUnion();
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            await client.ValidateConsumer(new ApiCallback<WesternUnionProfileResponse>(GetConsumer));
            ((ListView)sender).IsRefreshing = false;
        }


        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Compares by reference with the first history item: when row 0 comes back into view,
            // the image hides.
            if (e.Item != null && (_vm.NumberOfTransactions > 0) && _vm.WUHistory[0] == e.Item && (androidScrollToTop != null))

            {
                androidScrollToTop.IsVisible = false;
            }
        }

        void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            // When row 0 scrolls out of view, the image shows.
            if (e.Item != null && (_vm.NumberOfTransactions > 0) && _vm.WUHistory[0] == e.Item && androidScrollToTop != null)

            {
                androidScrollToTop.IsVisible = true;
            }
        }


        StackLayout ListViewHeader()
        {
            var headerSL = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Padding = new Thickness(20, 5),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new AppLabel
                    {
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        Text = WesternUnionResources.SendAndReceiveHeaderText,
                        Style = StyleHelper.TransactionTableTitle,
                        TextColor = Color.FromHex(ColorResources.White),
                    }

                }
            };

            return headerSL;

        }

        /// <summary>
        /// A profile or search failure shows the retry screen only before hasAppeared is set. After
        /// that, for example during pull-to-refresh, the current page stays and only the overlay is
        /// hidden.
        /// </summary>
        public void OnApiGeneralError(Api<WesternUnionProfileResponse> message, WesternUnionProfileResponse response)
        {
            StopLoading();
            if (!hasAppeared)
            {
                ShowTryAgain();
            }
        }

        public void OnApiGeneralError(Api<WesternUnionSearchResponse> message, WesternUnionSearchResponse response)
        {
            StopLoading();
            if (!hasAppeared)
            {
                ShowTryAgain();
            }
        }

        /// <summary>
        /// A transfer-detail failure always replaces the page with the retry screen;
        /// bReceiveHistory stays true, so the retry repeats that request.
        /// </summary>
        public void OnApiGeneralError(Api<MoneyTransferResponse> message, MoneyTransferResponse response)
        {
            StopLoading();
            ShowTryAgain();
        }

        /// <summary>
        /// Replaces the whole content with an error message and a retry button.
        /// </summary>
        internal void ShowTryAgain()
        {

            var stacklayout = new StackLayout
            {
                Padding = new Thickness(10, 100, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                MinimumWidthRequest = App.ScreenSize.Width
            };


            var welcomeLabel = new AppLabel
            {
                TextColor = Color.FromHex(ColorResources.AccountSummaryText),
                Text = WesternUnionResources.WUTransactionFailed,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                StyleId = "WUTransactionFailedLabel"
            };

            var tryAgain = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.WUTransactionTryAgain, "WUTryAgainButton", StyleHelper.ButtonLabel);
            tryAgain.BlockingClicked += TryAgain_Clicked;


            stacklayout.Children.Add(welcomeLabel);

            stacklayout.Children.Add(new BoxView
            {
                HeightRequest = 2

            });

            stacklayout.Children.Add(tryAgain);

            SetContent(stacklayout);

        }

        /// <summary>
        /// Creates a fresh client, then picks the retry path from bReceiveHistory.
        /// </summary>
        private async void TryAgain_Clicked(object sender, System.EventArgs e)
        {
            client = new WesternUnionClient(this);

            if (!bReceiveHistory)
            {
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                await client.ValidateConsumer(new ApiCallback<WesternUnionProfileResponse>(GetConsumer));
            }
            else
            {
                // Uses the row saved in hist by the last receive tap.
                await client.GetTransfer(new ApiCallback<MoneyTransferResponse>(GetTransferDetails), ((ReceiveMoneyTransfer)hist.ReceiveMoneyTransfer).Id, true);
            }
        }

        public void StopLoading()
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }
    }
}

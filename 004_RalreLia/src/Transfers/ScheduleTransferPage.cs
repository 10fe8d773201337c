/*
 * Shows the user's scheduled and past transfers as a grouped pull-to-refresh list, with a
 * make-a-transfer button and a floating back-to-top image. Data comes from the session cache: a
 * refresh requests only what the cache lacks, client callbacks chain the schedule request into the
 * history request, and GetSummaryData copies both lists into the view model and rebuilds the whole
 * list. Tapping a row fetches that occurrence's schedule and opens a detail page, whose
 * cancellation event shows a toast and triggers a reload. A loading overlay is shown before
 * requests and hidden in GetSummaryData or on error.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Bank.Online.Transfer;
using RalreLia.Services;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Interfaces;

namespace RalreLia.Transfers
{
    public class ScheduleTransferPage : BaseMainPage, IApiGeneralError<TransferSearchResponse>, ILoadingSpinner
    {
        /// <summary>
        /// Rebuilt on every GetSummaryData call and null until the first successful load;
        /// OnApiGeneralError checks it to decide whether to show the retry screen.
        /// </summary>
        ListView listview;
        /// <summary>
        /// Back-to-top image, recreated with each list and kept hidden while the first row is on
        /// screen.
        /// </summary>
        Image androidScrollToTop;
        UpcomingTransferViewModel vm;
        /// <summary>
        /// The row tapped most recently, kept so GetTransferDetailData can hand it to the detail
        /// page when the schedule response arrives.
        /// </summary>
        UpcomingTransferModel listItemSelected;
        /// <summary>
        /// Set by the Transfers Complete message and cleared at the end of
        /// RefreshScheduledTransferPage; QueryRefreshScheduledTransferRequired reloads only while
        /// it is true.
        /// </summary>
        public  bool IsRefreshReqired = false;
        AppButton titleButton;
        /// <summary>
        /// Captured once at construction; the title button is made 40 narrower, so a 375-wide
        /// screen gives a 335-wide button.
        /// </summary>
        double parentWidth = App.ScreenSize.Width;
        /// <summary>
        /// Guards OnAppearing so that Init and the load run only while it is false; it is set true
        /// after the first load is awaited.
        /// </summary>
        bool hasAppeared = false;

        TransferClient client;
        TransferSearchResponseData transferSearch;

        public ScheduleTransferPage()
        {
            Title = AppResources.TransfersMenuAndTitle;
            AutomationId = AutomationLabelResources.TransfersPage;

            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
            // The page itself is passed as the client's caller; it implements the general-error
            // and loading-spinner interfaces.
            client = new TransferClient(this);
        }

        /// <summary>
        /// Creates the title button only once, but re-subscribes to the completion message and
        /// starts fresh search data and a fresh view model on every call.
        /// </summary>
        void Init()
        {
            if (titleButton == null)
            {
                titleButton = StyleHelper.GreenButton(TransfersResources.MakeATransferButton, "ScheduleTransferTitleButton", StyleHelper.ButtonLabel, AutomationLabelResources.Transfers_Button_MakeATransfer);
                titleButton.WidthRequest = parentWidth - 40;
                titleButton.BlockingClicked += async (sender, e) =>
                {
                    await Navigation.PushModalAsyncSingle(new NavigationPage(new TransferModelPage(0)), App.IsAnimationEnabled);
                    // Clearing the flag after the modal is pushed makes the next OnAppearing run
                    // Init and a full reload.
                    hasAppeared = false;
                }; ;
            }
            // Any earlier subscription is removed first, so the handler runs once per message.
            MessagingCenter.Unsubscribe<object>(this, "Transfers Complete");
            MessagingCenter.Subscribe<object>(this, "Transfers Complete", (sender) =>
            {
                // OnAppearing reloads only when hasAppeared is false; otherwise the flag stays set
                // until QueryRefreshScheduledTransferRequired is called.
                IsRefreshReqired = true;
                OnAppearing();
            });

            transferSearch = new TransferSearchResponseData();
            vm = new UpcomingTransferViewModel();
        }

        /// <summary>
        /// Hides the back-to-top image when the first row of the first group scrolls into view.
        /// Rows are compared by reference, and an empty list or an unbuilt image leaves the image
        /// unchanged.
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null
                        && vm.GroupedTransfer != null
                        && vm.GroupedTransfer.Count > 0
                        && vm.GroupedTransfer[0].Count > 0
                        && vm.GroupedTransfer[0][0] == e.Item
                        && androidScrollToTop != null)
            {
                androidScrollToTop.IsVisible = false;
            }
        }
        /// <summary>
        /// Mirror of ItemAppearing: once that first row leaves the screen, the image is shown so
        /// the user can jump back.
        /// </summary>
        void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null
                        && vm.GroupedTransfer != null
                        && vm.GroupedTransfer.Count > 0
                        && vm.GroupedTransfer[0].Count > 0
                        && vm.GroupedTransfer[0][0] == e.Item
                        && androidScrollToTop != null)
            {
                androidScrollToTop.IsVisible = true;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!hasAppeared)
            {
                Init();
                await RefreshScheduledTransferPage();
                hasAppeared = true;
            }
        }

        /// <summary>
        /// Reloads only when the refresh flag is set; Task.Delay(0) returns an already completed
        /// task, so otherwise the call finishes at once.
        /// </summary>
        public async Task QueryRefreshScheduledTransferRequired()
        {
            if (IsRefreshReqired) await RefreshScheduledTransferPage();
            await Task.Delay(0);
        }

        /// <summary>
        /// Fetches only what the session cache lacks. For example, if the schedule is cached but
        /// the history is null, the overlay is shown, only the history is requested, and its
        /// callback builds the list. If both are cached, the list is rebuilt with no request and no
        /// overlay.
        /// </summary>
        async Task RefreshScheduledTransferPage()
        {
            if (SessionCache.TransferScheduled == null 
                || SessionCache.TransferHistory == null)
            {
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            }

            if (SessionCache.TransferScheduled == null)
            {
                // TransferClient stores the schedule in the cache before calling
                // GetTransferScheduledData, which then fetches the history if it is still missing.
                await client.ListScheduledTransfers(GetTransferScheduledData, null, false);
            }
            else if (SessionCache.TransferHistory == null)
            {
                await client.SearchTransferHistory(SearchTransferHistory, null, null, false);
            }
            else
            {
                GetSummaryData();
            }
            
            IsRefreshReqired = false;
            await Task.Delay(0);
        }

        /// <summary>
        /// Success callback for the schedule request; it continues the chain to the history
        /// request, or goes straight to building the list.
        /// </summary>
        internal async void GetTransferScheduledData(
            Api<TransferSearchResponse> message
            , TransferSearchResponse response
            )
        {
            if (SessionCache.TransferHistory == null)
            {
                await client.SearchTransferHistory(SearchTransferHistory, null, null, false);
            }
            else
            GetSummaryData();
        }
        internal void SearchTransferHistory(
            Api<TransferSearchResponse> message
            , TransferSearchResponse response
            )
        {
            GetSummaryData();
        }

        /// <summary>
        /// End of every load chain: hides the overlay, stops any pull-to-refresh spinner, copies
        /// both cached lists into the search data and replaces the page content with a newly built
        /// list.
        /// </summary>
        internal void GetSummaryData()
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            if (listview != null)
            {
                if (listview.IsRefreshing)
                    listview.EndRefresh();
            }
            transferSearch.Schedule = SessionCache.TransferScheduled;
            transferSearch.History = SessionCache.TransferHistory;
            vm.LoadViewModel(transferSearch);
            SetContent(BuildListView(vm));
        }

        /// <summary>
        /// Lays the list over the whole parent below the tab spacing, and places the back-to-top
        /// image at 83% of the width and 87.5% of the height, e.g. at (332, 700) in a 400 by 800
        /// parent. The null size constraints leave the image at its own size.
        /// </summary>
        RelativeLayout BuildListView(UpcomingTransferViewModel vModel)
        {
            listview = BuildTransferView(vModel);

            var layout = new RelativeLayout
            {
                Children = {
                    { listview,
                        Constraint.Constant (0),
                        Constraint.Constant (0),
                        Constraint.RelativeToParent ((rl) => {
                            return rl.Width;
                        }),
                        Constraint.RelativeToParent ((rl) => {
                            return rl.Height;
                        })
                    }
                },
                Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0)
            };

            androidScrollToTop = new Image
            {
                Source = Constants.BackToTopImage
            };

            layout.Children.Add(androidScrollToTop,
                Constraint.RelativeToParent((rl) =>
                {
                    return rl.Width * .83;
                }),
                Constraint.RelativeToParent((rl) =>
                {
                    return rl.Height * .875;
                }), null, null);

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                // With no transactions there is no first item to scroll to, so taps are ignored.
                if (vm.NumberOfTransactions > 0)
                {
                    listview.ScrollTo(
                        vm.FirstItem
                        , ScrollToPosition.Center
                        , true);
                    androidScrollToTop.IsVisible = false;
                }
            };
            androidScrollToTop.GestureRecognizers.Add(tapGestureRecognizer);
            // Starts hidden; ItemDisappearing shows it once the first row scrolls away.
            androidScrollToTop.IsVisible = false;

            listview.ItemDisappearing += ListView_ItemDisappearing;
            listview.ItemAppearing += ListView_ItemAppearing;

            listview.Refreshing += ListView_Refreshing;
            return layout;
        }

        /// <summary>
        /// Pull-to-refresh resets the cached transfers before requesting the schedule again;
        /// GetSummaryData later ends the refresh spinner.
        /// </summary>
        async void ListView_Refreshing(object sender, EventArgs e)
        {
            SessionCache.ResetTransfers();
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            await client.ListScheduledTransfers(GetTransferScheduledData, null, false);
        }

        ListView BuildTransferView(UpcomingTransferViewModel vModel)
        {
            // Row cells are recycled, so they must take their state from bindings.
            ListView transferList = new ListView(ListViewCachingStrategy.RecycleElement);
            // With a null view model, an empty list is returned with no handlers, header or
            // footer.
            if (vModel != null)
            {
                transferList.IsPullToRefreshEnabled = true;
                transferList.ItemsSource = vModel.GroupedTransfer;
                transferList.IsGroupingEnabled = true;
                transferList.HasUnevenRows = true;
                transferList.ItemTemplate = new TransfersDataTemplateSelector();
                transferList.GroupHeaderTemplate = new DataTemplate(typeof(TransferOverviewGroupHeaderCell));

                transferList.ItemTapped += async (sender, e) =>
                {
                    listItemSelected = (UpcomingTransferModel)e.Item;
                    // Clearing the selection removes the highlight, so the same row can be tapped
                    // again.
                    transferList.SelectedItem = null;
                    // Rows without an occurrence id open nothing.
                    if (listItemSelected.OccurranceId != null)
                    {
                        var request = new TransferScheduleRequest
                        {
                            Id = listItemSelected.OccurranceId
                        };

                        await client.GetTransferSchedule(GetTransferDetailData, request, null, false);
                    }
                };
                // Uses the button created in Init, which runs before the page's first load.
                transferList.Header = ScheduleTransferHelpers.TransferListHeader(titleButton);
                var footer = new CopyrightStackLayout();
                transferList.Footer = footer;
            }
            return transferList;
        }

        /// <summary>
        /// Success callback for the schedule lookup: opens the detail page for the stored row and
        /// listens for its cancellation.
        /// </summary>
        internal async void GetTransferDetailData(
            Api<TransferScheduleResponse> message
            , TransferScheduleResponse response
            )
        {
            var tdPage = new TransferDetailPage(listItemSelected, response);
            tdPage.TransferCancelled += TdPage_TransferCancelled;
            await Navigation.PushAsyncSingle(tdPage, true);
        }

        /// <summary>
        /// After a cancellation, shows a toast with the cancelled title, the event's message and
        /// 3.5 as its last argument, then reloads the scheduled list through the usual chain.
        /// </summary>
        private async void TdPage_TransferCancelled(object o, CancelTransferEventArgs e)
        {
            await new ToastHelper().ShowToast(TransactionsResources.TransactionCanceled, e.Message, 3.5);
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            await client.ListScheduledTransfers(GetTransferScheduledData,null,false);
        }

        /// <summary>
        /// Hides the overlay and any pull-to-refresh spinner, so a failed request does not leave
        /// the page blocked.
        /// </summary>
        public void OnApiGeneralError(Api<TransferSearchResponse> message, TransferSearchResponse response)
        {
            StopLoading();
            if (listview != null && listview.IsRefreshing)
                listview.EndRefresh();
            // The retry screen replaces content before the first load or while no list has been
            // built; later failures just hide the spinner and keep the current list.
            if(!hasAppeared || listview == null)
            {
                ShowTryAgain();
            }
        }

        /// <summary>
        /// Replaces the page content with a failure message and a retry button.
        /// </summary>
        internal void ShowTryAgain()
        {
            var stack = new StackLayout
            {
                Padding = new Thickness(10, 100, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical, //This has to be vertical or the elements wont line up
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                MinimumWidthRequest = App.ScreenSize.Width
            };

            stack.Children.Add(new AppLabel
            {
                TextColor = Color.FromHex(ColorResources.AccountSummaryText),
                Text = TransfersResources.TransferLoadFailed,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                StyleId = "TransferFailedLabel"
            });
            stack.Children.Add(new BoxView { HeightRequest = 2 });

            var tryAgainButton = StyleHelper.GreenButtonRoundedBorder(TransfersResources.TransferTryAgain, "TransfersTryAgainButton", StyleHelper.ButtonLabel, null);
            tryAgainButton.BlockingClicked += TryAgain_Clicked;
            stack.Children.Add(tryAgainButton);
            SetContent(stack);
        }

        /// <summary>
        /// Retries from the schedule request; on success the chain ends in GetSummaryData, which
        /// swaps the list back in.
        /// </summary>
        async void TryAgain_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            await client.ListScheduledTransfers(GetTransferScheduledData, null, false);
        }

        /// <summary>
        /// Hides the loading page, as GetSummaryData and OnApiGeneralError also do first.
        /// </summary>
        public void StopLoading()
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }
    }
}

/*
 * Shows the signed-in user's bill payments as a grouped list, or a message header when they are
 * not enrolled, are blocked from scheduling, or have no payees. Loading runs as a chain of
 * callbacks: OnAppearing or a pull-to-refresh calls ValidateConsumer, which leads to GetConsumer,
 * then ListAllPayments, then GetSummaryAllData, which rebuilds the view model and the page
 * content. The hasAppeared flag is shared by all these paths. It decides whether OnAppearing
 * reloads and whether an API error replaces the page with the retry view. Profile, payees and
 * payments are read from SessionCache first, so the network is used only when a cached value is
 * null.
 */
using System;
using Bank.Online.Payments;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.BillPay
{
    /// <summary>
    /// The page passes itself to BillPayClient, so the two general-error callbacks and StopLoading
    /// below are invoked by the client.
    /// </summary>
    public class BillPayPage
        : BaseMainPage,
            Services.IApiGeneralError<Bank.Online.Payments.PaymentProfileResponse>,
            Services.IApiGeneralError<Bank.Online.Payments.PaymentSearchResponse>,
            Interfaces.ILoadingSpinner
    {
        private AppButton titleButton;
        private BillPayClient client;
        private BillPaymentsViewModel vm;
        private ListView listview;
        private Image androidScrollToTop;
        /// <summary>
        /// False means the next OnAppearing reloads everything; the success callbacks set it to
        /// true so that returning from a detail page keeps the current list.
        /// </summary>
        private bool hasAppeared;
        /// <summary>
        /// Holds the most recently tapped row, read back when building the detail page.
        /// </summary>
        private BillPaymentsModel listItemSelected;

        /// <summary>
        /// Captured once when the page is built. For example, with a 375-wide screen, buttons below
        /// request 355.
        /// </summary>
        private double parentWidth = App.ScreenSize.Width;

        public BillPayPage()
            : base()
        {
            hasAppeared = false;

            Title = AppResources.BillPayMenuAndTitle;
            AutomationId = AutomationLabelResources.BillPayPage;
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground);

            // The client is handed this page, so its error and spinner calls land on this
            // instance. TryAgain_Clicked replaces it with a fresh one.
            client = new BillPayClient(this);
        }

        private void Init()
        {
            //Schedule A Payment Button
            if (titleButton == null)
            {
                // The button is created once and reused as the header of each rebuilt list.
                // Creating it again would attach a second BlockingClicked handler.
                titleButton = StyleHelper.GreenButton(PaymentResources.ScheduleAPaymentButton, "ScheduleAPayment", StyleHelper.ButtonLabel);
                titleButton.WidthRequest = parentWidth - 20;
                titleButton.BlockingClicked += TitleButton_BlockingClicked;
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                //Listen for Schedule Payments Complete
                MessagingCenter.Unsubscribe<object>(this, "Payments Complete");
                // Unsubscribing first keeps repeated Init calls from stacking handlers, so one
                // message triggers one reload.
                MessagingCenter.Subscribe<object>(this, "Payments Complete", (sender) =>
                    {
                        // Runs the full OnAppearing, which reloads only while hasAppeared is
                        // false.
                        OnAppearing();
                    });
            }
        }

        /// <summary>
        /// Without a profile or its SystemProtection the tap does nothing. A blocked profile swaps
        /// in the no-multifactor header (2). Otherwise payees are checked, from the cache or
        /// fetched, before the scheduling modal opens.
        /// </summary>
        async void TitleButton_BlockingClicked(object sender, EventArgs e)
        {
            //Schedule a Payment
            if (SessionCache.PaymentProfile ==null || SessionCache.PaymentProfile.Profile ==null  ||  SessionCache.PaymentProfile.Profile.SystemProtection ==null)
                return;

            hasAppeared = false; //false so reload in payments if they have a session time us and come back

            //Check for blocking
            if (SessionCache.PaymentProfile.Profile.SystemProtection.Blocking == true)
            {
                // Rebuilds the list with header 2, which shows the no-multifactor message instead
                // of the schedule button.
                SetContent(BuildListView(2));
                hasAppeared = false; //false; so reload in payments if they have a session time us and come back
                return;
            }
            else
            {
                //Get Payees
                if (SessionCache.Payees ==null)
                {
                    DependencyService.Get<Interfaces.ILoadingPageService>().ShowLoadingPage();

                    // The loading page shown above is hidden in GetBillPaymentPayeeData once the
                    // payees arrive.
                    await client.ListPayees(GetBillPaymentPayeeData,null,false);
                }
                else
                {
                    CheckForPayees(SessionCache.Payees);
                }
            }
        }

        private void GetBillPaymentPayeeData(Api<PayeeSearchResponse> message, PayeeSearchResponse response)
        {
            DependencyService.Get<Interfaces.ILoadingPageService>().HideLoadingPage();
            CheckForPayees(response.Payees);
        }

        /// <summary>
        /// No payees gives header 3 and leaves hasAppeared false so the list reloads on the next
        /// appearance. Any payee opens the scheduling modal wrapped in its own NavigationPage.
        /// </summary>
        internal async void CheckForPayees(PayeeCollection payees)
        {
            if (payees.Count ==0)
            {
                SetContent(BuildListView(3));
                hasAppeared = false; //false; so reload in payments if they have a session time us and come back when and if a payee is added
            }
            else
            {
                var nav = new NavigationPage(new PaymentModalPage(0));
                await Navigation.PushModalAsyncSingle(nav, true);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Skips all loading once a success callback has set hasAppeared, for example when
            // coming back from BillPayDetailPage.
            if (!hasAppeared)
            {
                Init();

                // The profile must be known first because enrollment decides whether payments are
                // listed at all.
                if (SessionCache.PaymentProfile == null)
                {
                    DependencyService.Get<Interfaces.ILoadingPageService>().ShowLoadingPage();

                    //Get Data first
                    await client.ValidateConsumer(GetConsumer);
                }
                else
                {
                    if (SessionCache.Payments==null)
                    {
                        //Call Client
                       await client.ListAllPayments(GetBillPaymentAllData);
                    }
                    else
                    {
                        GetSummaryAllData(SessionCache.Payments);
                    }
                }
            }
        }

        /// <summary>
        /// Callback for ValidateConsumer. Sets hasAppeared first so that errors reported after this
        /// do not replace an existing list with the retry view.
        /// </summary>
        internal async void GetConsumer(Api<PaymentProfileResponse> message, PaymentProfileResponse response)
        {
            hasAppeared = true; //prevent a reload

            // Only enrolled users get a payment list. Others get the not-enrolled header through
            // GetSummaryAllData(null).
            if (response.Profile.IsEnrolled)
            {
                if (SessionCache.Payments == null)
                {
                    await client.ListAllPayments(GetBillPaymentAllData);
                }
                else
                {
                    GetSummaryAllData(SessionCache.Payments);
                }
            }                
            else //they haven't enrolled
            {  
                DependencyService.Get<Interfaces.ILoadingPageService>().HideLoadingPage();
                // With null payments the view model is still built, and BuildListView picks header
                // 1 because IsEnrolled is false.
                GetSummaryAllData(null);
            }
        }

        internal void GetBillPaymentAllData(Api<PaymentSearchResponse> message, PaymentSearchResponse response)
        {
            DependencyService.Get<Interfaces.ILoadingPageService>().HideLoadingPage();
            hasAppeared = true; //prevent a reload when they go into a drill down

            // Ignores response and reads SessionCache.Payments, so it relies on that cache holding
            // the fetched list when this runs.
            GetSummaryAllData(SessionCache.Payments);
        }

        internal void GetSummaryAllData(PaymentSearchCollection responsePayments)
        {
            // Ends the pull-to-refresh spinner started in ListView_Refreshing, since a refresh
            // finishes here like a first load.
            if (listview != null && listview.IsRefreshing)
            {
                listview.EndRefresh();
            }

            vm = new BillPaymentsViewModel(responsePayments);

            // Enrolled users get header 0 with the schedule button; everyone else gets header 1
            // with the not-enrolled message.
            SetContent(BuildListView(SessionCache.PaymentProfile.Profile.IsEnrolled?0:1));
        }

        /// <summary>
        /// Every caller in this page uses the default, so the Online Banking button is always added
        /// below the message.
        /// </summary>
        private StackLayout DisplayEnrollinBillPayMessage(string sMessage, bool showButton = true)
        {
            var label = new AppLabel
            {
                Text = sMessage,
                TextColor = Color.FromHex(ColorResources.GrayText),
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var layout = new StackLayout
            {
                Padding = new Thickness(15, 30, 15, 20),
                Spacing = 25,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };

            layout.Children.Add(label);

            if (showButton)
            {
                var button = StyleHelper.GreenButton(PaymentResources.GotoOnlineBanking, "GotoOnlineBanking", StyleHelper.ButtonLabel);
                button.WidthRequest = parentWidth - 20;
                button.BlockingClicked += (object sender, EventArgs e) =>
                {
                    OpenWebBrowser.OpenBrowser(PaymentResources.FullSiteURL);
                };
                layout.Children.Add(button);
            }

            return layout;
        }

        /// <summary>
        /// Each call replaces the listview field, so handlers and ItemAppearing comparisons always
        /// refer to the newest list.
        /// </summary>
        protected RelativeLayout BuildListView(int iHeader =0)
        {
            listview = BuildTransferView(iHeader);

            RelativeLayout relLayout = new RelativeLayout();
            // The list fills the whole layout; the back-to-top image is overlaid on it.
            relLayout.Children.Add(listview, Constraint.Constant(0), Constraint.Constant(0),
                Constraint.RelativeToParent((rl) => rl.Width),
                Constraint.RelativeToParent((rl) => rl.Height));

            relLayout.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);

            // The back-to-top image and its visibility handlers exist only when there are
            // transactions to scroll through.
            if (vm.NumberOfTransactions > 0)
            {
                androidScrollToTop = new Image
                {
                    Source  = Constants.BackToTopImage
                };
                // Places the image near the bottom right: at 83% of the width and 87.5% of the
                // height, for example x ≈ 311, y ≈ 583 on a 375 by 667 layout.
                relLayout.Children.Add(androidScrollToTop,
                Constraint.RelativeToParent((rl) => rl.Width * .83),
               Constraint.RelativeToParent((rl) => rl.Height * .875));

                var tapped = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                tapped.Tapped += (sender, e) =>
                {
                    if (vm.NumberOfTransactions > 0)
                    {
                        // Scrolls to the first payment and hides the image, since the top is now
                        // in view.
                        listview.ScrollTo(vm.FirstItem,
                                                ScrollToPosition.Center, true);

                        androidScrollToTop.IsVisible = false;
                    }
                };
                androidScrollToTop.GestureRecognizers.Add(tapped);
                // Starts hidden because the list opens at the top. The two visibility handlers
                // below toggle it.
                androidScrollToTop.IsVisible = false;

                listview.ItemDisappearing += ListView_ItemDisappearing;
                listview.ItemAppearing += ListView_ItemAppearing;
            }

            listview.Refreshing += ListView_Refreshing;


            return relLayout;
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                // Only the first item of the first group matters: when it comes back into view the
                // image hides, and when it scrolls out (ItemDisappearing) the image shows.
                if (vm.GroupedPayment != null && vm.GroupedPayment.Count > 0 && vm.GroupedPayment[0].Count > 0 && vm.GroupedPayment[0][0] == e.Item)
                {
                    if (androidScrollToTop != null)
                        androidScrollToTop.IsVisible = false;
                }
            }
        }

        private void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                if (vm.GroupedPayment != null && vm.GroupedPayment.Count > 0 && vm.GroupedPayment[0].Count > 0 && vm.GroupedPayment[0][0] == e.Item)
                {
                    if (androidScrollToTop != null)
                        androidScrollToTop.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// Clearing the bill-pay cache forces every step of the ValidateConsumer chain to fetch
        /// again. hasAppeared stays true, so a failed profile call keeps the current list.
        /// </summary>
        private async void ListView_Refreshing(object sender, EventArgs e)
        {
            //Force refresh
            SessionCache.ResetBillPay();
          
            //Get Data first
            await client.ValidateConsumer(GetConsumer);
        }

        private ListView BuildTransferView(int iHeader = 0)
        {
            // RecycleElement reuses cells as rows scroll. Rows are chosen per item by
            // BillPayDataTemplateSelector, and HasUnevenRows lets them differ in height.
            var transferList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsPullToRefreshEnabled = true,
                IsGroupingEnabled = true,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray)
            };
            transferList.HasUnevenRows = true;

            if (SessionCache.PaymentProfile.Profile.IsEnrolled)
            {
                transferList.ItemsSource = vm.GroupedPayment;
            }

            transferList.ItemTemplate = new BillPayDataTemplateSelector();

            transferList.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
            {
                listItemSelected = (BillPaymentsModel)e.Item;
                // Clearing the selection removes the highlight and lets the same row be tapped
                // again.
                transferList.SelectedItem = null;

                // Placeholder rows marked IsEmpty do not open a detail page.
                if (!listItemSelected.IsEmpty)
                {
                    var page = new BillPayDetailPage(listItemSelected);

                    page.PaymentCanceled += async (o, arg) =>
                    {
                        // After a cancellation, a toast is shown and then the whole list reloads.
                        // hasAppeared is reset so that an error during the reload shows the retry
                        // view.
                        await new ToastHelper().ShowToast(TransactionsResources.TransactionCanceled, arg.Message, 3.5); //needs to be a delegate event for LoadingPage is still active on this screen.
                        DependencyService.Get<Interfaces.ILoadingPageService>().ShowLoadingPage();
                        this.hasAppeared = false;

                        //Get Data first
                        await client.ValidateConsumer(GetConsumer);
                    };

                    await Navigation.PushAsyncSingle(page, App.IsAnimationEnabled);
                }
            };

            // Header codes: 0 is the schedule button, 1 is not enrolled, 2 is no multifactor
            // authentication, and any other value is no payees.
            if (iHeader == 0)
            {
                transferList.Header = ScheduleTransferHelpers.TransferListHeader(titleButton);
            }
            else if (iHeader == 1)
            {
                //They are not enrolled
                transferList.Header = DisplayEnrollinBillPayMessage(PaymentResources.NotEnrolledMessage);
            }
            else if (iHeader == 2)
            {
                //Error they don't have Multifactor Authentication
                transferList.Header = DisplayEnrollinBillPayMessage(PaymentResources.NoMultiFactorAuthentication);
            }
            else
            {
                //Error of no Payees
                transferList.Header = DisplayEnrollinBillPayMessage(PaymentResources.ErrorNoPayees);
            }
            transferList.Footer = new CopyrightStackLayout();

            transferList.GroupHeaderTemplate = new DataTemplate(typeof(BillPayGroupHeaderCell));

            return transferList;
        }

        public void OnApiGeneralError(Api<PaymentProfileResponse> message, PaymentProfileResponse response)
        {
            StopLoading();

            // Once a list is on screen (hasAppeared true), a failed profile call only hides the
            // spinner and keeps the list.
            if (hasAppeared == false)
            {
                ShowTryAgain();
            }
        }

        public void OnApiGeneralError(Api<PaymentSearchResponse> message, PaymentSearchResponse response)
        {
            StopLoading();

            // Also shows the retry view when no list has ever been built, even if hasAppeared is
            // true, so the page is never left empty.
            if (hasAppeared == false || listview == null)
            {
                ShowTryAgain();
            }
        }

        internal void ShowTryAgain()
        {
            var errorStackLayout = new StackLayout
            {
                Padding = new Thickness(10, 100, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                MinimumWidthRequest = App.ScreenSize.Width
            };

            var headerLabel = new AppLabel
            {
                TextColor = Color.FromHex(ColorResources.AccountSummaryText),
                Text = PaymentResources.PaymentLoadFailed,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                StyleId = "DepositsFailedLabel"
            };

            var tryAgainButton = StyleHelper.GreenButtonRoundedBorder(PaymentResources.PaymentTryAgain, "PaymentsTryAgainButton", StyleHelper.ButtonLabel, null);
            tryAgainButton.BlockingClicked += TryAgain_Clicked;

            errorStackLayout.Children.Add(headerLabel);
            errorStackLayout.Children.Add(new BoxView { HeightRequest = 2 });
            errorStackLayout.Children.Add(tryAgainButton);

            SetContent(errorStackLayout);
        }

        private async void TryAgain_Clicked(object sender, EventArgs e)
        {
            // A new client is built before retrying, then the same ValidateConsumer chain as first
            // load runs.
            client = new BillPayClient(this);

            //Get Data first
            DependencyService.Get<Interfaces.ILoadingPageService>().ShowLoadingPage();
            await client.ValidateConsumer(GetConsumer);
        }

        public void StopLoading()
        {
            DependencyService.Get<Interfaces.ILoadingPageService>().HideLoadingPage();
        }

        /// <summary>
        /// Re-runs OnAppearing, which reloads only if hasAppeared is false.
        /// </summary>
        private void ChildMessage_Tapped(object sender)
        {
            OnAppearing();
        }
    }
}

/*
 * Shows the money-transfer start page: a list of previous receivers under a header where the user
 * can start a new receiver or add, replace or remove their own membership number. On first
 * appearance, if a membership is cached, the page fetches it with its receivers through the
 * client, and the GetMembership callback feeds the receivers to the view model before the content
 * is built. Otherwise the content is built at once. Header taps and clicks call the client, and
 * the AddMembership, UpdateMembership and DeleteMembership callbacks update the view model;
 * replacing a number is a remove followed by an add. Row visibility, texts and colours come from
 * bindings to the view model.
 */
using System;
using RalreLia.Services;
using Xamarin.Forms;
using Bank.Online.WesternUnion;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using RalreLia.CustomRenderers;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;

namespace RalreLia.WesternUnion.Views
{
    public class SendMoneyMainPage : ContentPage, IApiGeneralError<CardMembershipResponse>
    {
        /// <summary>
        /// Built in the constructor with this page as its argument; the page implements the error
        /// callback interface for membership responses. TryAgain_Clicked replaces it with a fresh
        /// instance.
        /// </summary>
        WesternUnionClient client;
        /// <summary>
        /// Set only by BuildPage, so the load-and-build in OnAppearing runs until content has been
        /// built once; later appearances keep the existing content.
        /// </summary>
        bool hasAppeared;
        /// <summary>
        /// Created only in BuildListView when there are transactions; otherwise it stays null,
        /// which the item visibility handlers check before using it.
        /// </summary>
        Image androidScrollToTop;
        /// <summary>
        /// Holds the membership fetch request from OnAppearing so TryAgain_Clicked can resend it;
        /// GetMembership sets it back to null.
        /// </summary>
        CardMembershipRequest getRequest;

        /// <summary>
        /// Cast on every read; it yields null if BindingContext is not a SendMoneyMainViewModel, so
        /// BindingContext must be set before any handler is wired through _vm.
        /// </summary>
        SendMoneyMainViewModel _vm => BindingContext as SendMoneyMainViewModel;

        public SendMoneyMainPage()
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            NavigationPage.SetHasBackButton(this, false);
            hasAppeared = false;            
            Title = WesternUnionResources.SendMoneyWUTitle;
            NavigationPage.SetHasNavigationBar(this, true);
            // Must come before the toolbar wiring below, which reads _vm; the view model gets the
            // page's Navigation and the page itself.
            BindingContext = new SendMoneyMainViewModel(Navigation, this);
            var appToolbarItem = new AppToolbarItem { Text = WesternUnionResources.Cancel, StyleId = "WUCancel" };
            appToolbarItem.BlockingClicked += _vm.Toolbar_Clicked;
            ToolbarItems.Add(appToolbarItem);
            client = new WesternUnionClient(this);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!hasAppeared)
            {
                if (SessionCache.WUMembership != null)
                {
                    // IncludeReceivers asks for the receivers list, which GetMembership passes to
                    // the view model.
                    getRequest = new CardMembershipRequest { Id = SessionCache.WUMembership.Oid, IncludeReceivers = true };
                    await client.GetMyWUMemberships(GetMembership, getRequest, null, true);
                }
                else
                {
                    BuildPage();
                }
            }
        }

        /// <summary>
        /// Callback for the membership fetch. A null response skips the receiver update, but the
        /// request is still cleared and the page is still built, so the list appears either way.
        /// </summary>
        internal void GetMembership(Api<CardMembershipResponse> message, CardMembershipResponse response)
        {
            if (response != null)
            {
                _vm.UpdateReceivers(response.Receivers);
            }
            getRequest = null;
            BuildPage();
        }

        /// <summary>
        /// Dark strip with the previous-receiver title, placed between the new-receiver button and
        /// the membership rows.
        /// </summary>
        StackLayout ListViewHeader()
        {
            var historyText = new AppLabel
            { 
                VerticalOptions = LayoutOptions.StartAndExpand, 
                Text = WesternUnionResources.TransferToPreviousReceiverText, 
                Style = StyleHelper.TransactionTableTitle, 
                TextColor = Color.FromHex(ColorResources.White) 
            };

            var stackLayout = new StackLayout
            { 
                VerticalOptions = LayoutOptions.Center, 
                HorizontalOptions = LayoutOptions.FillAndExpand, 
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText), 
                Padding = new Thickness(20, 15), 
                Orientation = StackOrientation.Horizontal, 
                Children = { historyText }
            };
            return stackLayout;
        }

        void BuildPage()
        {
            // Set before Content is replaced so that later OnAppearing calls skip the fetch and
            // the rebuild.
            hasAppeared = true;
            Content = BuildListView();
        }

        /// <summary>
        /// Stacks the new-receiver button and the list title first; the membership row, the hint
        /// label and the number input row are appended at the end. Bindings decide which rows show:
        /// the number row follows IsMyWUNumberAvailable, and the hint and input rows share
        /// IsMyWUInputStackVisible.
        /// </summary>
        StackLayout CreateHeader()
        {
            // The entry and the add button each get half of this width. For example, a 375-wide
            // screen gives 330, so each gets 165.
            var labelWidth = App.ScreenSize.Width - 45;
            var newReceiverButton = StyleHelper.GreenButton(WesternUnionResources.NewReceiverButton, "NewReceiverButton", StyleHelper.ButtonLabel, null);
            newReceiverButton.BlockingClicked += _vm.NewReceiver_BlockingClicked;

            var buttons = new StackLayout
            {
                Padding = new Thickness(20, 0, 20, 5),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Children =
                {
                    newReceiverButton
                }
            };

            var stackLayout = new StackLayout
            {
                Padding = new Thickness(0, 20, 0, 20), 
                Orientation = StackOrientation.Vertical, 
                Spacing = 10,
                BackgroundColor = Color.White,
                Children = 
                {
                    buttons, 
                    ListViewHeader()                 
                }
            };

            var myWUNumberText = new AppLabel
            {
                VerticalOptions = LayoutOptions.Center,
                Style = StyleHelper.HeadlineTableAccount,
            };
            // Bound by property name to the view model's Membership value.
            myWUNumberText.SetBinding(Label.TextProperty, new Binding("Membership", BindingMode.TwoWay));
                
            var pencilIcon = new FontAwesome5Label
            {
                Text = "  \uF044  ",
                FontSize = 18,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = StyleHelper.ButtonGreen,
            };
            TapGestureRecognizer editTap = new TapGestureRecognizer();
            editTap.NumberOfTapsRequired = 1;
            editTap.Tapped += _vm.EditMyWUNumberTap_Tapped;
            pencilIcon.GestureRecognizers.Add(editTap);

            var xIcon = new FontAwesome5Label
            {
                Text = "  \uF00D  ",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = StyleHelper.ButtonGreen,
            };
            TapGestureRecognizer deleteTap = new TapGestureRecognizer();
            deleteTap.NumberOfTapsRequired = 1;
            // With a cached membership, sends a remove request built from its nonce and id, and
            // DeleteMembership navigates when a response comes back. Without one, the view model
            // navigates directly.
            deleteTap.Tapped += async (object sender, EventArgs e) => 
            {
                if (SessionCache.WUMembership != null)
                {
                    var request = new RemoveMembershipRequest 
                    {
                        Nonce = SessionCache.WUMembership.Nonce,
                        Membership = SessionCache.WUMembership.Oid
                    };
                    await client.RemoveMyWUMemberships(DeleteMembership, request, true);
                }
                else
                {
                    await _vm.NaviagateDeleteTap_Tapped();
                }
            };
            xIcon.GestureRecognizers.Add(deleteTap);

            // The delete icon shows only while the view model's flag allows it, separately from
            // the row's own visibility.
            xIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMyWUDeleteSymbolVisible", BindingMode.Default));

            var myWUStack = new StackLayout
            {
                Padding = new Thickness(20, 5), 
                Orientation = StackOrientation.Horizontal, 
                HeightRequest = 50,
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Children =
                {
                    new AppLabel
                    {
                        Text = WesternUnionResources.MyWUNumberText, 
                        VerticalOptions = LayoutOptions.Center, 
                        Style = StyleHelper.HeadlineTableAccount 
                    }, 
                    myWUNumberText,
                    pencilIcon,
                    xIcon
                }
            };
            // The whole number row is hidden unless the view model reports a number.
            myWUStack.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(_vm.IsMyWUNumberAvailable), BindingMode.TwoWay));

            var newMyWuEntry = new DoneEntry
            {
                Placeholder = WesternUnionResources.NineDigitMyWUNumberText, 
                PlaceholderColor = Color.FromHex(ColorResources.VeryLightGray), 
                Keyboard = Keyboard.Numeric,
                Style = StyleHelper.InputScreenHintInputText,
                WidthRequest = labelWidth / 2,
                HorizontalOptions = LayoutOptions.Start,

            };
            // The view model receives each keystroke through this handler as well as through the
            // two-way binding on NewMyWUNumber.
            newMyWuEntry.TextChanged += _vm.EnterMyWU_TextChanged;
            newMyWuEntry.SetBinding(Entry.TextProperty, new Binding(nameof(_vm.NewMyWUNumber), BindingMode.TwoWay));

            var addMyWUButton = StyleHelper.GreenButton(WesternUnionResources.AddMyWUNumber, "AddMyWUNumberButton", StyleHelper.ButtonLabel, null);
            // The colour and label come from the view model. Whether the button acts is decided
            // inside the click handler through IsAddMyWUButtonEnabled, not through IsEnabled.
            addMyWUButton.SetBinding(BackgroundColorProperty, new Binding(nameof(_vm.AddMyWUButtonColor), BindingMode.Default));
            addMyWUButton.SetBinding(Button.TextProperty, new Binding(nameof(_vm.AddMyUWButtonText), BindingMode.OneWay));
            addMyWUButton.WidthRequest = labelWidth / 2;
            addMyWUButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            // Does nothing unless the view model flag is set. A plain add uses the profile nonce
            // and the typed number. When editing an existing cached membership, the old one is
            // removed first, and UpdateMembership then sends the add.
            addMyWUButton.BlockingClicked += async (object sender, EventArgs e) => 
            {
                if (_vm.IsAddMyWUButtonEnabled)
                {
                    // The add path is taken when not editing, or when no membership is cached even
                    // in edit mode, because the remove needs a cached nonce and id.
                    if (!_vm.IsEditMyWUNumber || SessionCache.WUMembership == null)
                    {
                        var request = new AddMembershipRequest 
                        {
                            Nonce = SessionCache.WUProfile.Nonce,
                            Number = _vm.NewMyWUNumber
                        };
                        await client.AddMyWUMemberships(AddMembership, request, true);
                    }
                    else
                    {
                        var request = new RemoveMembershipRequest 
                        {
                            Nonce = SessionCache.WUMembership.Nonce,
                            Membership = SessionCache.WUMembership.Oid
                        };
                        await client.RemoveMyWUMemberships(UpdateMembership, request, true);
                    }
                }
            };

            var stackHelper = new StackLayout
            {
                Padding = new Thickness(20, 5, 20, 5), 
                Orientation = StackOrientation.Vertical, 
                BackgroundColor = Color.White,
                Children = { new AppLabel { Text = WesternUnionResources.HaveAMyWUNumberText , Style = StyleHelper.TransactionDetailLabel} }
            };
            stackHelper.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(_vm.IsMyWUInputStackVisible), BindingMode.TwoWay));

            var addMyWUStack = new StackLayout
            {
                Padding = new Thickness(20, 5, 20, 0), 
                Orientation = StackOrientation.Horizontal, 
                HorizontalOptions = LayoutOptions.FillAndExpand,                
                Children =
                {
                    newMyWuEntry,                    
                    addMyWUButton
                }
            };
            addMyWUStack.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(_vm.IsMyWUInputStackVisible), BindingMode.TwoWay));

            // Appended after ListViewHeader, so these rows sit below the previous-receiver title.
            stackLayout.Children.Add(myWUStack);
            stackLayout.Children.Add(stackHelper);
            stackLayout.Children.Add(addMyWUStack);

            return stackLayout;
        }

        /// <summary>
        /// Callback for the add request. On a response, the returned receivers go to both view
        /// model methods. A null response clears the typed number so the entry is empty again.
        /// </summary>
        internal void AddMembership(Api<VerifyMembershipResponse> message, VerifyMembershipResponse response)
        {
            if (response != null)
            {
                _vm.AddMyWUButton_BlockingClicked(response.Receivers);
                _vm.UpdateReceivers(response.Receivers);
            }
            else
            {
                _vm.NewMyWUNumber = string.Empty;
            }
        }

        /// <summary>
        /// Runs after the remove step of a replace. It does not inspect the response: it clears the
        /// view model's receivers, leaves edit mode if a membership is still cached, and sends the
        /// add for the typed number, whose result AddMembership handles.
        /// </summary>
        internal async void UpdateMembership(Api<RemoveMembershipResponse> message, RemoveMembershipResponse response)
        {
            _vm.RemoveMyWUReceivers();
            if (SessionCache.WUMembership != null)
            {
                _vm.IsEditMyWUNumber = false;
            }
            var request = new AddMembershipRequest 
            {
                Nonce = SessionCache.WUProfile.Nonce,
                Number = _vm.NewMyWUNumber
            };
            await client.AddMyWUMemberships(AddMembership, request, true);
        }

        /// <summary>
        /// Navigation happens only when the remove returns a response; a null response leaves the
        /// page as it is.
        /// </summary>
        internal async void DeleteMembership(Api<RemoveMembershipResponse> message, RemoveMembershipResponse response)
        {
            if (response != null)
            {
                await _vm.NaviagateDeleteTap_Tapped();
            }
        }

        /// <summary>
        /// The content stack is pinned at the origin and sized to the parent's width and height, so
        /// the scroll-to-top image can float over it. The top padding keeps both clear of the tab
        /// area.
        /// </summary>
        protected RelativeLayout BuildListView()
        {
            var listview = BuildHistoryListView();
            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 0
            };
            stackLayout.Children.Add(CreateHeader());
            stackLayout.Children.Add(listview);

            var relativeLayout = new RelativeLayout();
            relativeLayout.Children.Add(stackLayout,
                                Constraint.Constant(0),
                                Constraint.Constant(0),
                                Constraint.RelativeToParent((rl) => { return rl.Width; }),
                                Constraint.RelativeToParent((rl) => { return rl.Height; }));

            relativeLayout.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);
            // Checked only when the page is built; if the transaction count rises later, no
            // scroll-to-top image is added.
            if (_vm.NumberOfTransactions > 0)
            {
                androidScrollToTop = new Image
                {
                    Source = Constants.BackToTopImage
                };
                // Placed at 82.5% of the width and 86% of the height; in a 400 by 800 layout that
                // is x = 330, y = 688.
                relativeLayout.Children.Add(androidScrollToTop,
                                Constraint.RelativeToParent((rl) => { return rl.Width * 0.825; }),
                                Constraint.RelativeToParent((rl) => { return rl.Height * 0.86; }));
                var scrollTap = new TapGestureRecognizer();
                scrollTap.NumberOfTapsRequired = 1;
                scrollTap.Tapped += (object sender, System.EventArgs e) =>
                {
                    // Checked again at tap time, since the count can change after the page is
                    // built.
                    if (_vm.NumberOfTransactions > 0)
                    {
                        listview.ScrollTo(_vm.FirstItem, ScrollToPosition.Center, true);
                        androidScrollToTop.IsVisible = false;
                    }
                };
                androidScrollToTop.GestureRecognizers.Add(scrollTap);
                // Starts hidden; it appears only when the first item scrolls out of view through
                // ItemDisappearing.
                androidScrollToTop.IsVisible = false;
                listview.ItemDisappearing += ListView_ItemDisappearing;
                listview.ItemAppearing += ListView_ItemAppearing;
            }
            return relativeLayout;
        }

        ListView BuildHistoryListView()
        {
            // Cells are recycled as rows scroll, and the template selector picks the cell type for
            // each item in PrevTransactions.
            var listview = new ListView(ListViewCachingStrategy.RecycleElement);
            listview.VerticalOptions = LayoutOptions.FillAndExpand;
            listview.IsPullToRefreshEnabled = false;
            listview.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
            listview.HasUnevenRows = true;
            listview.SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine);
            listview.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("PrevTransactions", BindingMode.Default));
            listview.ItemTemplate = new WUSendMoneyDataTemplateSelector();
            listview.ItemTapped += _vm.TransferList_ItemTapped;
            return listview;
        }

        /// <summary>
        /// Hides the scroll-to-top image once the view model's first item is back in view; other
        /// items do not affect it.
        /// </summary>
        void ListView_ItemAppearing(object sender,
                Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            if (e.Item != null && _vm.NumberOfTransactions > 0)
            {
                if (_vm.FirstItem == e.Item && androidScrollToTop != null)
                {
                    androidScrollToTop.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Shows the scroll-to-top image when the first item leaves the visible area, which is the
        /// only event that reveals it.
        /// </summary>
        void ListView_ItemDisappearing(object sender,
                    Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            if (e.Item != null && _vm.NumberOfTransactions > 0)
            {
                if (_vm.FirstItem == e.Item && androidScrollToTop != null)
                {
                    androidScrollToTop.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// The body is empty, so a general error for a membership response causes no change on this
        /// page.
        /// </summary>
        public void OnApiGeneralError(Api<CardMembershipResponse> message, CardMembershipResponse response)
        {
        }

        /// <summary>
        /// Replaces the whole content with a failure message and a retry button; the list and
        /// header are dropped until GetMembership builds the page again.
        /// </summary>
        internal void ShowTryAgain()
        {
            var stackLayout = new StackLayout 
            {
                Padding = new Thickness(10, 100, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                MinimumWidthRequest = App.ScreenSize.Width
            };

            var failedLabel = new AppLabel
            {
                TextColor = Color.FromHex(ColorResources.AccountSummaryText),
                Text = WesternUnionResources.WUTransactionFailed,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                StyleId = "WUTransactionFailedLabel"
            };

            var tryAgainButton = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.WUTransactionTryAgain, "WUTryAgainButton", StyleHelper.ButtonLabel, null);
            tryAgainButton.BlockingClicked += TryAgain_Clicked;

            stackLayout.Children.Add(failedLabel);
            stackLayout.Children.Add(new BoxView { HeightRequest = 2 });
            stackLayout.Children.Add(tryAgainButton);

            Content = stackLayout;
        }

        /// <summary>
        /// Builds a new client and resends the stored getRequest; hasAppeared is not changed here.
        /// </summary>
        async void TryAgain_Clicked(object sender, EventArgs e)
        {
            client = new WesternUnionClient(this);
            await client.GetMyWUMemberships(GetMembership, getRequest, null, true);
        }
    }
}

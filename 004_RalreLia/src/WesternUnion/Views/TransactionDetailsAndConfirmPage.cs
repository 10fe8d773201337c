/*
 * Shows a scrollable money-transfer receipt whose behaviour depends on DetailsPageType. In
 * TransferDetails mode each appearance requests the transfer by the Id of
 * dataModel.SendMoneyTransfer. A reply goes to GetTransferDetails, which fills the view model and
 * then builds the page. A failure arrives in OnApiGeneralError and shows a try-again view whose
 * button repeats the request. In Confirmation mode the back button is hidden, a Done item is
 * handled by the view model, and the receipt is built on appearing. Most receipt values are bound
 * to the view model by property name, but several sections read view-model flags once while
 * building.
 */
using System;
using Bank.Online.WesternUnion;
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;
using static RalreLia.WesternUnion.ViewModels.WUDataModel;

namespace RalreLia.WesternUnion.Views
{
    /// <summary>
    /// Implementing IApiGeneralError for MoneyTransferResponse lets the page itself be handed to
    /// the transfer client, so failed replies land in OnApiGeneralError. Successful replies arrive
    /// instead through the ApiCallback passed with each GetTransfer call.
    /// </summary>
    public class TransactionDetailsAndConfirmPage : ContentPage, IApiGeneralError<MoneyTransferResponse>
    {
        /// <summary>
        /// Typed view of the BindingContext. The as-cast yields null if the context is ever
        /// replaced by another type, so every _vm use depends on the constructor's assignment
        /// staying in place.
        /// </summary>
        private TransactionDetailsAndConfirmViewModel _vm =>
            BindingContext as TransactionDetailsAndConfirmViewModel;

        /// <summary>
        /// Read once when the page is created and passed to every grey separator line. A
        /// screen-size change after construction is therefore not reflected in later rebuilds of
        /// the receipt.
        /// </summary>
        private double iScreenWidth = App.ScreenSize.Width;
        /// <summary>
        /// Shared third argument to every ScheduleTransferHelpers.CreatePrefixLabel call on the
        /// page, so all captioned rows receive the same value and changing it changes every row at
        /// once.
        /// </summary>
        private const int iDetailSpacing = 115;
        /// <summary>
        /// Recreated by each BuildLayout call. ScrollView_Scrolled toggles its visibility and
        /// BuildLayout's tap handler uses it as the scroll-to-top trigger.
        /// </summary>
        private Image androidScrollToTop;
        /// <summary>
        /// Target of the back-to-top tap: whichever of the header stack or the receipt-type band is
        /// topmost, assigned while BuildReceipt runs.
        /// </summary>
        private Element firstItem;
        private readonly WUDataModel dataModel;
        /// <summary>
        /// Decides both the constructor's toolbar setup and whether OnAppearing fetches the
        /// transfer first or builds at once.
        /// </summary>
        private readonly DetailsPageType pageType;

        /// <summary>
        /// Not readonly because TryAgain_Clicked replaces it with a fresh client before repeating
        /// the request.
        /// </summary>
        private WesternUnionClient client;

        /// <summary>
        /// The data model is kept for the transfer Id used by OnAppearing and TryAgain_Clicked, and
        /// is also handed to the view model together with the page's Navigation and the mode.
        /// </summary>
        public TransactionDetailsAndConfirmPage(WUDataModel _dataModel, DetailsPageType _pageType)
        {
            pageType = _pageType;
            dataModel = _dataModel;
            // The view model must become the BindingContext before the Confirmation branch below,
            // because _vm reads BindingContext and would still be null at the Toolbar_Clicked
            // subscription otherwise.
            BindingContext = new TransactionDetailsAndConfirmViewModel(Navigation, _dataModel, _pageType);
            Title = WesternUnionResources.WUTransferDetails;

            if (_pageType == DetailsPageType.Confirmation)
            {
                // Hides the navigation back button in Confirmation mode. The Done item added below
                // takes its place in the toolbar, and its clicks are handled by the view model's
                // Toolbar_Clicked.
                NavigationPage.SetHasBackButton(this, false);

                var wuCloseButton = new AppToolbarItem { Text = WesternUnionResources.Done, StyleId = "WUClose" };
                wuCloseButton.BlockingClicked += _vm.Toolbar_Clicked;
                ToolbarItems.Add(wuCloseButton);
            }

            // The page passes itself so that failed transfer requests are reported back to
            // OnApiGeneralError on this instance.
            client = new WesternUnionClient(this);
        }

        /// <summary>
        /// Runs on every appearance, not only the first. In TransferDetails mode each return to the
        /// page re-requests the transfer and rebuilds the receipt from the reply, while
        /// Confirmation mode rebuilds from the current view-model state. The Id comes from casting
        /// dataModel.SendMoneyTransfer to MoneyTransfer, so in TransferDetails mode that object
        /// must be a MoneyTransfer or the cast throws InvalidCastException.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Until the reply arrives, the page keeps whatever Content it already had, which on
            // the first appearance is none.
            if (pageType == DetailsPageType.TransferDetails)
                await client.GetTransfer(new ApiCallback<MoneyTransferResponse>(GetTransferDetails), ((MoneyTransfer)dataModel.SendMoneyTransfer).Id, true);
            else
                BuildPage();
        }

        /// <summary>
        /// Success callback for GetTransfer. The order of the two calls matters: BuildReceipt reads
        /// several view-model values directly (IsInternational, IsWhatsNextStackVisible,
        /// IsDomesticDisclosureStackVisible and the regulatory phone and web flags), so
        /// FillInDetails must run first or those branches are decided from stale data. The message
        /// argument is not used.
        /// </summary>
        internal void GetTransferDetails(Api<MoneyTransferResponse> message, MoneyTransferResponse response)
        {
            _vm.FillInDetails(response);
            BuildPage();
        }

        /// <summary>
        /// Replaces the whole page content. Every call discards the old layout, its scroll position
        /// and its back-to-top image, and starts from a fresh tree.
        /// </summary>
        private void BuildPage()
        {
            Content = BuildLayout();
        }

        /// <summary>
        /// Puts two children in one RelativeLayout so the back-to-top image can float over the
        /// receipt: the ScrollView from BuildReceipt, sized to the full parent, and the image,
        /// added second so it is drawn on top.
        /// </summary>
        private RelativeLayout BuildLayout()
        {
            var receiptScrollView = BuildReceipt();
            // The scroll view is pinned at (0, 0) and its width and height track the parent's, so
            // it fills the area inside the top padding taken from Constants.TabTopSpacing.
            RelativeLayout receiptLayout = new RelativeLayout()
            {
                Children = {

                { receiptScrollView,
                Constraint.Constant(0.0),
                Constraint.Constant(0.0),
                Constraint.RelativeToParent((rl) => { return rl.Width; }),
                Constraint.RelativeToParent((rl) => { return rl.Height; })}
            },
                Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0),

            };

            androidScrollToTop = new Image() { Source = Constants.BackToTopImage };

            // Placed at 82.5% of the parent's width and 86% of its height. The null size
            // constraints leave the image at its natural size. For a 400 by 700 parent, its
            // top-left corner lands at (330, 602).
            receiptLayout.Children.Add(
            androidScrollToTop,
            Constraint.RelativeToParent((rl) => { return rl.Width * 0.825; }),
            Constraint.RelativeToParent((rl) => { return rl.Height * 0.86; }), null, null);

            var topImgTap = new TapGestureRecognizer();
            topImgTap.NumberOfTapsRequired = 1;
            // Tapping the image animates the receipt back to the start of firstItem, which
            // BuildReceipt has already set by this point. The task from ScrollToAsync is not
            // awaited, so the handler returns before the scroll finishes.
            topImgTap.Tapped += (sender, e) =>
            {
                receiptScrollView.ScrollToAsync(firstItem, ScrollToPosition.Start, true);
            };
            androidScrollToTop.GestureRecognizers.Add(topImgTap);
            // Starts hidden; only ScrollView_Scrolled makes it visible, once the user has scrolled
            // far enough.
            androidScrollToTop.IsVisible = false;

            // Each rebuild subscribes the new scroll view. The previous one is dropped together
            // with the previous Content.
            receiptScrollView.Scrolled += ScrollView_Scrolled;

            return receiptLayout;
        }

        /// <summary>
        /// Shows the back-to-top image once the vertical offset reaches 82% of the screen height,
        /// and hides it again below that. With a screen height of 800 the threshold is 656, so an
        /// offset of 700 shows the image and 600 hides it. The threshold comes from App.ScreenSize,
        /// not from the scroll view's own height.
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (e.ScrollY >= App.ScreenSize.Height * 0.82)
            {
                if (androidScrollToTop != null)
                    androidScrollToTop.IsVisible = true;
            }
            else
                androidScrollToTop.IsVisible = false;
        }

        /// <summary>
        /// Builds the receipt as one vertical StackLayout inside a ScrollView, adding sections in
        /// display order: header, receipt type, tracking number and date, loyalty rows, company
        /// lines, sender, account, receiver, notifications, test question, service type, amounts,
        /// exchange rate, receiver amounts, disclosures, state texts, contact blocks, footnotes and
        /// logos. Children inherit the page's BindingContext, so each SetBinding path names a
        /// view-model property. A path that matches no property compiles fine and simply shows no
        /// value.
        /// </summary>
        private ScrollView BuildReceipt()
        {
            // Spacing 15 sets the gap between every section added to this stack, including the
            // grey separator lines.
            var scrollStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(0, 0),
                Spacing = 15
            };

            #region Header
            // Header block whose visibility is bound to IsWhatsNextStackVisible. It starts with a
            // title bar, the contact-the-receiver line and two bulleted items. The reminder and
            // receive-online rows are appended to it further down.
            var whatsNextStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 0,
                Children =
                {
                    new StackLayout
                    {
                        // A fixed 40-unit dark bar; the title label is centred vertically within
                        // it.
                        HeightRequest = 40,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                        Padding =new Thickness(15, 0),
                        Children =
                        {
                            new AppLabel
                            {
                                Text = WesternUnionResources.WhatIsNextLine,
                                Style=StyleHelper.TransactionTableTitle,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            }

                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(15 , 20),
                        Children =
                        {
                            new AppLabel {
                                Text = WesternUnionResources.ContactTheReceiver ,
                                Style=StyleHelper.HeadlineTableLabel
                            }
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(15 , 0),
                        Spacing=0,
                        Children =
                        {
                            new StackLayout
                            {
                                // Each bullet row pairs a small green circle glyph from the
                                // regular font family with the item's text.
                                Orientation = StackOrientation.Horizontal,
                                Padding = new Thickness(0),
                                Children =
                                {
                                    new FontAwesome5Label { Text = "\uF111", //circle
                                                            FontFamily  = "FontAwesome5Regular",
                                                            FontSize = 10,
                                                            TextColor= StyleHelper.ButtonGreen,},
                                    new AppLabel {Text=WesternUnionResources.TrackingNumber, Style=StyleHelper.HeadlineTableLabel },
                                }
                            },


                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(15 , 0),
                        Spacing=0,
                        Children =
                        {
                            new StackLayout
                            {
                                // Same bullet pattern as the tracking-number row, for the
                                // test-question item.
                                Orientation = StackOrientation.Horizontal,
                                Padding = new Thickness(0),
                                Children =
                                {
                                    new FontAwesome5Label { Text = "\uF111", //circle
                                                            FontFamily  = "FontAwesome5Regular",
                                                            FontSize = 10,
                                                            TextColor= StyleHelper.ButtonGreen,},
                                    new AppLabel { Text = WesternUnionResources.AnswerToTheTestQuestion, Style = StyleHelper.HeadlineTableLabel }
                                }
                            }
                        }
                    }
                }
            };
            // Visibility is bound here, but the same property is also read once below to pick
            // firstItem. The two agree only as long as the value does not change after the receipt
            // is built.
            whatsNextStack.SetBinding(VisualElement.IsVisibleProperty, "IsWhatsNextStackVisible");

            // The second span's text is chosen once from IsInternational when the page is built,
            // and is not bound: international transfers get RemindReceiverText, others
            // RemindReceiverDomesticText. Only the first span sets black explicitly; the second
            // takes the label style's colour.
            var remindLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                FormattedText = new FormattedString
                {
                    Spans = {
                        new Span { Text = WesternUnionResources.RemindText, ForegroundColor = Color.Black},
                        new Span { Text = _vm.IsInternational ? WesternUnionResources.RemindReceiverText : WesternUnionResources.RemindReceiverDomesticText}
                    }
                }
            };
            // Appended after the initializer, so the reminder appears below the two bulleted
            // items.
            whatsNextStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15, 20),
                Children = { remindLabel }
            });

            // The info glyph and the link-styled text form one row.
            var receiveOnlineStack = new StackLayout
            {
                Padding = new Thickness(15 , 20),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new FontAwesome5Label { Text = "\uF05A",
                        FontSize = 14,
                        TextColor=StyleHelper.ButtonGreen,
                        VerticalTextAlignment=TextAlignment.Center},
                    new AppLabel {Text=WesternUnionResources.ReceivingMoneyOnline,
                        Style=StyleHelper.ActionableLinkGreenSmall},
                }
            };
            // The recognizer sits on the whole stack, so a single tap anywhere in the row, glyph
            // or text, goes to the view model's ReceiveOnLineTap_Tapped.
            var receiveOnlineTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            receiveOnlineTap.Tapped += _vm.ReceiveOnLineTap_Tapped;
            receiveOnlineStack.GestureRecognizers.Add(receiveOnlineTap);
            whatsNextStack.Children.Add(receiveOnlineStack);

            // Adding the header first makes it the topmost receipt section whenever it is visible.
            scrollStack.Children.Add(whatsNextStack);

            var yellowBar = new AppLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = StyleHelper.TransactionTableDate,
                FontAttributes = FontAttributes.Bold
            };
            // The band's centred bold text is bound to ReceiptType.
            yellowBar.SetBinding(Label.TextProperty, "ReceiptType");

            // Light grey band behind the receipt-type text. It becomes the scroll-to-top target
            // when the header is hidden.
            var yellowBarStack = new StackLayout
            {
                Padding = new Thickness(0, 5, 0, 10),
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Children = { yellowBar }
            };
            scrollStack.Children.Add(yellowBarStack);

            // The AutomationId lets UI tests locate the tracking number; its text comes from the
            // TrackingNumber binding below.
            var transferNumberLabel = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                FontAttributes = FontAttributes.Bold,
                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_TrackingNumber
            };
            transferNumberLabel.SetBinding(Label.TextProperty, "TrackingNumber");

            // Picks the scroll-to-top target from the view-model value at build time. If the
            // header is visible it is the target; otherwise the receipt-type band is the first
            // visible section and becomes the target instead.
            if (_vm.IsWhatsNextStackVisible)
                firstItem = whatsNextStack;
            else
                firstItem = yellowBarStack;

            var dateLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel
            };
            // The date text is bound to TransactionDate and sits under the tracking number in the
            // same small stack.
            dateLabel.SetBinding(Label.TextProperty, "TransactionDate");

            // Name and address lines, built here but added further down, after the loyalty rows.
            // The order of the Add calls, not the order of declaration, sets each section's
            // position.
            var WUHeader = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(15, 10, 15, 5),
                Children = {
                    new AppLabel { Text = WesternUnionResources.WesternUnionName, Style=StyleHelper.TransactionTableDate, FontAttributes = FontAttributes.Bold},
                    new AppLabel { Text=WesternUnionResources.WesternUnionAddress,
                        Style=StyleHelper.TransactionTableDate, FontAttributes = FontAttributes.Bold, }
                }
            };
            // The customer-service sentence has one tappable range. It starts at the last
            // occurrence of the phone text inside the sentence and spans 14 characters. Tapping it
            // passes WesternUnionPhone to the shared URL handler. If the phone text does not
            // occur, LastIndexOf returns -1, and that value becomes Start.
            var WUHeaderTwo = new URLLabel { Style = StyleHelper.HeadlineTableLabel };
            WUHeaderTwo.UrlContent = new UrlClickableContent
            {
                Content = WesternUnionResources.WesternUnionCustomerService,
                Links = new System.Collections.Generic.List<UrlRange>
                {
                    new UrlRange { Link = WesternUnionResources.WesternUnionPhone, Start = WesternUnionResources.WesternUnionCustomerService.LastIndexOf(WesternUnionResources.WesternUnionPhone), Length = 14}
                }
            };
            // Every URLLabel built on this page routes taps to the same static handler,
            // URLLabelHelper.GlobalURLLabel_ClickedUrl.
            WUHeaderTwo.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;

            var scheduleHeader = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15, 5),
                Children =
                {
                    WUHeaderTwo
                }
            };

            // Tracking number and date are added directly after the receipt-type band.
            scrollStack.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15, 5),
                Children = {
                    transferNumberLabel,
                    dateLabel
                }
            });

            // The three loyalty rows follow one pattern: a static caption expanding from the
            // start, paired with a value from WUHelper.CreateLabelLayoutEndAndExpand bound to
            // Membership, PointsEarned or TotalPoints.
            var myWUNumberPrefixLabel = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                Text = WesternUnionResources.MyWUNumberAbbrText,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var myWUNumberFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("Membership", StyleHelper.HeadlineTableLabel);

            var pointsEarnedPrefixLabel = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                Text = WesternUnionResources.PointsEarned,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var pointsEarnedFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("PointsEarned", StyleHelper.HeadlineTableLabel);

            var totalPointsPrefixLabel = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                Text = WesternUnionResources.TotalPoints,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var totalPointsFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("TotalPoints", StyleHelper.HeadlineTableLabel);

            // Each BuildVariableStack call here gets an empty first argument and a caption and
            // value pair, one call per loyalty row.
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15, 0),
                Orientation = StackOrientation.Vertical,
                Children = {
                    ScheduleTransferHelpers.BuildVariableStack("", myWUNumberPrefixLabel, myWUNumberFieldLabel),
                    ScheduleTransferHelpers.BuildVariableStack("", pointsEarnedPrefixLabel, pointsEarnedFieldLabel),
                    ScheduleTransferHelpers.BuildVariableStack("", totalPointsPrefixLabel, totalPointsFieldLabel)
                }
            });
            // This separator closes the loyalty rows. The name and address lines and the
            // customer-service line come after it and get their own closing line.
            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            scrollStack.Children.Add(WUHeader);
            scrollStack.Children.Add(scheduleHeader);

            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            #endregion

            #region Reveiver

            // Sender block. The first row carries the bold Sender caption beside the bound
            // SenderName. The following rows use one-space captions, created with the same
            // iDetailSpacing, in place of a caption.
            var receiverStackLayout_SenderPrefixLabel = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Sender , StyleHelper.TransactionTableDate, iDetailSpacing);
            receiverStackLayout_SenderPrefixLabel.FontAttributes = FontAttributes.Bold;

            var receiverStackLayout_SenderNameLabel = WUHelper.CreateLabel("SenderName", StyleHelper.HeadlineTableLabel);

            var receiverStackLayout_SenderStreetLabel = WUHelper.CreateLabel("SenderStreet", StyleHelper.HeadlineTableLabel);

            var receiverStackLayout_SenderCityStateZipLabel = WUHelper.CreateLabel("SenderCityStateZip", StyleHelper.HeadlineTableLabel);

            var receiverStackLayout_SenderPhoneNumberLabel = WUHelper.CreateLabel("SenderPhoneNumber", StyleHelper.HeadlineTableLabel);

            var receiverStackLayout_SenderStreetStackLayout = ScheduleTransferHelpers.BuildVariableStack("",
                ScheduleTransferHelpers.CreatePrefixLabel(" ", StyleHelper.HeadlineTableLabel,iDetailSpacing),
                receiverStackLayout_SenderStreetLabel);
            // The street and phone rows each carry their own visibility binding, so a missing
            // street or phone hides just that row. The name and city-state-zip rows have no
            // visibility binding of their own.
            receiverStackLayout_SenderStreetStackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsSenderStreetVisible");

            var receiverStackLayout_SenderPhoneNumberStackLayout = ScheduleTransferHelpers.BuildVariableStack("",
                ScheduleTransferHelpers.CreatePrefixLabel(" ", StyleHelper.HeadlineTableLabel, iDetailSpacing),
                receiverStackLayout_SenderPhoneNumberLabel);
            receiverStackLayout_SenderPhoneNumberStackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsSenderPhoneNumberVisible");

            // Spacing 5 separates the four sender rows, which sit in a stack inset by 15 on each
            // side.
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15, 0),
                Spacing=5,
                Orientation=StackOrientation.Vertical,
                Children =
                {
                    ScheduleTransferHelpers.BuildVariableStack("",
                        receiverStackLayout_SenderPrefixLabel,
                        receiverStackLayout_SenderNameLabel),
                    receiverStackLayout_SenderStreetStackLayout,
                    ScheduleTransferHelpers.BuildVariableStack("",
                        ScheduleTransferHelpers.CreatePrefixLabel(" ", StyleHelper.HeadlineTableLabel,iDetailSpacing),
                        receiverStackLayout_SenderCityStateZipLabel),
                    receiverStackLayout_SenderPhoneNumberStackLayout,
                }
            });

            // Pay-from row: a bold caption next to the Account value. It is laid out in a plain
            // horizontal stack rather than through BuildVariableStack.
            var payFromPrefixLabel = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.PayfromAccount, StyleHelper.TransactionTableDate, iDetailSpacing);
            payFromPrefixLabel.FontAttributes = FontAttributes.Bold;
            var payFromFiledLabel = WUHelper.CreateLabel("Account", StyleHelper.HeadlineTableLabel);
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15, 0),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    payFromPrefixLabel,
                    payFromFiledLabel,
                }
            });

            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            // The caption is created with the Receiver resource text and then has its Text bound
            // to ReceiverText. Once the label sits under the view model, the bound value replaces
            // the resource text.
            var receiverPrefixLabel = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Receiver, StyleHelper.TransactionTableDate, iDetailSpacing);
            receiverPrefixLabel.FontAttributes = FontAttributes.Bold;
            receiverPrefixLabel.SetBinding(Label.TextProperty, "ReceiverText");
            var previewReceiverNameLabel = WUHelper.CreateLabel("ReceiverName", StyleHelper.HeadlineTableLabel);

            var previewReceiverNameStackLayout = ScheduleTransferHelpers.BuildVariableStack("",
                receiverPrefixLabel,
                previewReceiverNameLabel);

            // The caption is chosen once at build time from IsDomesticDisclosureStackVisible: when
            // true it reads ExpectedPayoutLocationForeign, otherwise ExpectedPayoutLocation. It is
            // not updated if the flag changes later.
            var previewStateLabel = ScheduleTransferHelpers.CreatePrefixLabel(_vm.IsDomesticDisclosureStackVisible ?
                WesternUnionResources.ExpectedPayoutLocationForeign :
                WesternUnionResources.ExpectedPayoutLocation,
                StyleHelper.TransactionTableDate, iDetailSpacing);
            previewStateLabel.FontAttributes = FontAttributes.Bold;
            var previewStateStateLabel = WUHelper.CreateLabel("ReceiverDestination", StyleHelper.HeadlineTableLabel);

            var previewStateStackLayout = ScheduleTransferHelpers.BuildVariableStack("",
                previewStateLabel,
                previewStateStateLabel);


            var dateAvailablePrefixLabel = ScheduleTransferHelpers.CreatePrefixLabel(
                WesternUnionResources.DateAvailable,
                StyleHelper.TransactionTableDate, iDetailSpacing);
            dateAvailablePrefixLabel.FontAttributes = FontAttributes.Bold;
            var dateAvailableFieldLabel = WUHelper.CreateLabel("DateAvailable", StyleHelper.HeadlineTableLabel);

            var DateAvailableStackLayout = ScheduleTransferHelpers.BuildVariableStack("",
                dateAvailablePrefixLabel,
                dateAvailableFieldLabel);

            // Of the three receiver rows, only the date-available row has a visibility binding.
            DateAvailableStackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDateAvailableVisible");

            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15, 0),
                Orientation = StackOrientation.Vertical,
                Children = {
                    previewReceiverNameStackLayout,
                    previewStateStackLayout,
                    DateAvailableStackLayout
                }
            });

            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            #endregion

            #region Notifications
            // Notifications section: the Sender caption sits beside the bound SMS notification
            // value, and the Notification caption beside the bound email notification value.
            var senderPrefixLabel = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Sender, StyleHelper.TransactionTableDate, iDetailSpacing);
            senderPrefixLabel.FontAttributes = FontAttributes.Bold;
            var senderSMSNotifyFieldLabel = WUHelper.CreateLabel("SenderSMSNotify", StyleHelper.HeadlineTableLabel);

            var senderStackLayout = ScheduleTransferHelpers.BuildVariableStack("",
                senderPrefixLabel,
                senderSMSNotifyFieldLabel
                );

            var notificationPrefixLabel = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Notification, StyleHelper.TransactionTableDate, iDetailSpacing);
            notificationPrefixLabel.FontAttributes = FontAttributes.Bold;
            var senderEmailNotifyFieldLabel = WUHelper.CreateLabel("SenderEmailNotify", StyleHelper.HeadlineTableLabel);
            var notificationStackLayout = ScheduleTransferHelpers.BuildVariableStack("",
                notificationPrefixLabel,
                senderEmailNotifyFieldLabel
                );

            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15, 0),
                Orientation = StackOrientation.Vertical,
                Children = {
                    senderStackLayout,
                    notificationStackLayout,
                }
            });

            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            // The test question and its answer are added as separate rows. They share
            // IsTestQuestionStackVisible with the grey line after them, so all three hide
            // together. Padding is set directly on the stacks returned by the helper, instead of
            // wrapping them in another padded stack as most sections do.
            var testQuestionPrefixLabel = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.TestQuestion, StyleHelper.TransactionTableDate, iDetailSpacing);
            testQuestionPrefixLabel.FontAttributes = FontAttributes.Bold;
            var senderQuestionFieldLabel = WUHelper.CreateLabel("TestQuestion", StyleHelper.HeadlineTableLabel);
            var senderQuestionStackLayout = ScheduleTransferHelpers.BuildVariableStack("",
                testQuestionPrefixLabel,
                senderQuestionFieldLabel
                );
            senderQuestionStackLayout.Padding = new Thickness(15, 0);
            scrollStack.Children.Add(senderQuestionStackLayout);
            senderQuestionStackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsTestQuestionStackVisible");

            var senderAnswerFieldLabel = WUHelper.CreateLabel("TestQuestionAnswer", StyleHelper.HeadlineTableLabel);
            // The answer row uses a one-space caption, so it has no label of its own beside the
            // bound TestQuestionAnswer.
            var senderAnswerStackLayout = ScheduleTransferHelpers.BuildVariableStack("",
                ScheduleTransferHelpers.CreatePrefixLabel(" ",StyleHelper.HeadlineTableLabel,iDetailSpacing),
                senderAnswerFieldLabel
                );
            senderAnswerStackLayout.Padding = new Thickness(15, 0);
            scrollStack.Children.Add(senderAnswerStackLayout);
            senderAnswerStackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsTestQuestionStackVisible");

            // This separator is bound to the same flag, so no stray line remains when the question
            // rows are hidden.
            var question3GreyLine = WUHelper.GreyLineStack(iScreenWidth);
            question3GreyLine.SetBinding(VisualElement.IsVisibleProperty, "IsTestQuestionStackVisible");
            scrollStack.Children.Add(question3GreyLine);

            // Service-type row, captioned by ServiceTypeFootnote and bound to ServiceType. It has
            // no visibility binding.
            var stateRegulatoryPrefixLabel = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.ServiceTypeFootnote, StyleHelper.TransactionTableDate, iDetailSpacing);
            stateRegulatoryPrefixLabel.FontAttributes = FontAttributes.Bold;
            var stateRegulatoryFieldLabel = WUHelper.CreateLabel("ServiceType", StyleHelper.HeadlineTableLabel);
            var stateRegulatoryStackLayout = ScheduleTransferHelpers.BuildVariableStack("",
                stateRegulatoryPrefixLabel,
                stateRegulatoryFieldLabel
                );
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15, 0),
                Orientation = StackOrientation.Vertical,
                Children = {
                    stateRegulatoryStackLayout
                }
            });

            #endregion

            #region Transaction details
            // Plain heading for the amount rows that follow; it has no binding.
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15, 0),
                Orientation = StackOrientation.Vertical,
                Children = {
                    new AppLabel { Style=StyleHelper.TransactionTableDate, Text = WesternUnionResources.TransactionDetails }
                }
            });

            // Amount, fees, taxes and discount rows pair static resource captions with values
            // bound to SendingAmountText, SendingFeesText, SendingTaxesText and
            // SendingDiscountsText.
            var transferAmountPrefixLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                Text = WesternUnionResources.TransferAmount,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var transferAmountFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("SendingAmountText", StyleHelper.HeadlineTableLabel);

            var transferFeesPrefixLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                Text = WesternUnionResources.TransferFees,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var transferFeesFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("SendingFeesText", StyleHelper.HeadlineTableLabel);

            var transferTaxesPrefixLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                Text = WesternUnionResources.TransferTaxes,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var transferTaxesFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("SendingTaxesText", StyleHelper.HeadlineTableLabel);

            var transferDiscountPrefixLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                Text = WesternUnionResources.PromotionDiscount,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var transferDiscountFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("SendingDiscountsText", StyleHelper.HeadlineTableLabel);

            // The total row uses the TransactionTableDate style for both its caption and its
            // value, unlike the HeadlineTableLabel rows above.
            var transferTotalPrefixLabel = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                Text = WesternUnionResources.TotalCaps,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var transferTotalFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("SendingTotalText", StyleHelper.TransactionTableDate);

            // Despite its name, this stack holds the total row. It gets the light grey background
            // and is added in its own padded stack after the four component rows.
            var transferAmountStackLayout = ScheduleTransferHelpers.BuildVariableStack("", transferTotalPrefixLabel, transferTotalFieldLabel);
            transferAmountStackLayout.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);

            // The component rows get a wider horizontal inset (25) than the total row (15), so the
            // grey total band reaches 10 units further toward each edge.
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(25, 10),
                Orientation = StackOrientation.Vertical,
                Children = {
                        ScheduleTransferHelpers.BuildVariableStack(
                            "",
                            transferAmountPrefixLabel,
                            transferAmountFieldLabel
                        ),
                        ScheduleTransferHelpers.BuildVariableStack(
                            "",
                            transferFeesPrefixLabel,
                            transferFeesFieldLabel
                        ),
                        ScheduleTransferHelpers.BuildVariableStack(
                            "",
                            transferTaxesPrefixLabel,
                            transferTaxesFieldLabel
                        ),
                        ScheduleTransferHelpers.BuildVariableStack(
                            "",
                            transferDiscountPrefixLabel,
                            transferDiscountFieldLabel
                        )

                    }
            });

            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15, 0),
                Orientation = StackOrientation.Vertical,
                Children = {
                    transferAmountStackLayout
                }
            });


            // Promo code row, bound to PromoCode and placed under the total before the next
            // separator.
            var promoCodeLabelPrefixLabel = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                Text = WesternUnionResources.PromoCode,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var promoCodeFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("PromoCode", StyleHelper.HeadlineTableLabel);
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15, 0),
                Orientation = StackOrientation.Vertical,
                Children = {
                        ScheduleTransferHelpers.BuildVariableStack(
                            "",
                            promoCodeLabelPrefixLabel,
                            promoCodeFieldLabel
                        )
                }
            });


            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            // The exchange-rate caption is created with the ExchangeRate resource, then bound to
            // ExchangeRateText, so the bound text replaces the resource text. The caption is
            // wrapped in its own zero-padding stack to serve as the row's left column.
            var exchangeRatePrefixLabel = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.ExchangeRate, StyleHelper.TransactionTableDate, iDetailSpacing);
            exchangeRatePrefixLabel.SetBinding(Label.TextProperty, "ExchangeRateText");
            var exchangeRatePrefixLabel1 = new StackLayout
            {
                Padding = new Thickness(0),
                Children = { exchangeRatePrefixLabel }
            };

            var exchangeRateFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("ExchangeRate", StyleHelper.HeadlineTableLabel);
            // Value column: the bound ExchangeRate sits above a notice label fixed at 100 units
            // wide, so the notice wraps within that width. The column expands toward the end of
            // the row.
            var exchangeRateFieldLabel1 = new StackLayout
            {
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Children = {
                    exchangeRateFieldLabel ,
                    new AppLabel{ Text = WesternUnionResources.ExchangeRateNotice ,
                        Style=StyleHelper.HeadlineTableLabel,
                        MinimumWidthRequest=100, WidthRequest=100}
                }
            };

            // The row and its own grey line share one stack whose visibility is bound to
            // IsExchangeRateStackVisible, so hiding the rate also removes its separator. Spacing
            // 70 separates the caption column from the value column.
            var exchangeRateStackLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Children = {
                    new StackLayout
                    {
                        Padding = new Thickness(15 , 0),
                        Spacing = 70,
                        Orientation =StackOrientation.Horizontal,
                        Children = {
                            exchangeRatePrefixLabel1,
                            exchangeRateFieldLabel1
                        }
                    },
                    WUHelper.GreyLineStack(iScreenWidth)
                }
            };
            exchangeRateStackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsExchangeRateStackVisible");

            scrollStack.Children.Add(exchangeRateStackLayout);

            #endregion

            #region Receiver Details
            // Receiver amounts. Unlike the sender rows, both captions and values are bound:
            // captions to TransferAmountText, OtherFeeText and TotalToReceiverText, values to
            // ReceivingAmountText, ReceivingFeesText and ReceivingTotalText.
            var receivingAmountLabels = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            receivingAmountLabels.SetBinding(Label.TextProperty, "TransferAmountText");
            var receivingAmountFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("ReceivingAmountText", StyleHelper.HeadlineTableLabel);

            var receivingFeesLabels = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            receivingFeesLabels.SetBinding(Label.TextProperty, "OtherFeeText");
            var receivingFeesFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("ReceivingFeesText", StyleHelper.HeadlineTableLabel);

            var receivingTotalLabels = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            receivingTotalLabels.SetBinding(Label.TextProperty, "TotalToReceiverText");
            var receivingTotalFieldLabel = WUHelper.CreateLabelLayoutEndAndExpand("ReceivingTotalText", StyleHelper.HeadlineTableLabel);

            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15 , 0),
                Orientation = StackOrientation.Vertical,
                Children = {
                    ScheduleTransferHelpers.BuildVariableStack(
                        "",
                        receivingAmountLabels,
                        receivingAmountFieldLabel
                    ),
                    ScheduleTransferHelpers.BuildVariableStack(
                        "",
                        receivingFeesLabels,
                        receivingFeesFieldLabel
                    ),
                    ScheduleTransferHelpers.BuildVariableStack(
                        "",
                        receivingTotalLabels,
                        receivingTotalFieldLabel
                    )

                }
            });

            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            // Container for the disclosure blocks, bound to IsDoddFrankDisclosuresStackVisible.
            // Inner blocks carry their own flags, so an inner block shows only when both its flag
            // and this one are true.
            var doddFrankDisclosuresStackLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical
            };
            doddFrankDisclosuresStackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDoddFrankDisclosuresStackVisible");

            // This notice shows only when IsDomesticDisclosureStackVisible is true; the same flag
            // chose the payout-location caption earlier.
            var receiverMayReceiveLessStackLayout = new StackLayout
            {
                Padding = new Thickness(15 , 0),
                Children =
                {
                    new AppLabel
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.HeadlineTableLabel,
                        Text = WesternUnionResources.ReceiverMayReceiveLess,
                        AutomationId=AutomationLabelResources.WesternUnion_SendMoney_Confirmation_ReceiverMayReceiveLess
                    }
                }
            };
            receiverMayReceiveLessStackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDomesticDisclosureStackVisible");
            doddFrankDisclosuresStackLayout.Children.Add(receiverMayReceiveLessStackLayout);

            // Dispute text with two tappable ranges, each found with IndexOf, which takes the
            // first occurrence, while most other ranges on this page use LastIndexOf. Each length
            // comes from the searched string, so a range covers exactly the phone or address text.
            var disputeDisclosureLabel = new URLLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId=AutomationLabelResources.WesternUnion_SendMoney_Confirmation_DisputeDisclosure,
                UrlContent = new UrlClickableContent
                {
                    Content = WesternUnionResources.DisclosureDispute,
                    Links = new System.Collections.Generic.List<UrlRange>
                    {
                        new UrlRange
                        {
                            Link = WesternUnionResources.DisclosureDisputePhone,
                            Start = WesternUnionResources.DisclosureDispute.IndexOf(WesternUnionResources.DisclosureDisputePhone),
                            Length = WesternUnionResources.DisclosureDisputePhone.Length
                        },
                        new UrlRange
                        {
                            Link = WesternUnionResources.DisclosureDisputeURL,
                            Start = WesternUnionResources.DisclosureDispute.IndexOf(WesternUnionResources.DisclosureDisputeURL),
                            Length = WesternUnionResources.DisclosureDisputeURL.Length
                        }
                    },
                }
            };
            disputeDisclosureLabel.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;

            var disputeDisclosureStackLayout = new StackLayout
            {
                Padding = new Thickness(15 , 0),
                Spacing=10,
                Orientation = StackOrientation.Vertical,
                Children = {
                    disputeDisclosureLabel,
                    new AppLabel
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.HeadlineTableLabel,
                        Text = WesternUnionResources.DisclosureDisputeLine2,
                        AutomationId=AutomationLabelResources.WesternUnion_SendMoney_Confirmation_DisputeDisclosure_Line2
                    }
                }
            };
            // The dispute text and its second line share one visibility binding,
            // IsDisputeDisclosureStackVisible.
            disputeDisclosureStackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDisputeDisclosureStackVisible");
            doddFrankDisclosuresStackLayout.Children.Add(disputeDisclosureStackLayout);

            // The questions-and-complaints text has no flag of its own and shows whenever the
            // outer disclosure container does.
            doddFrankDisclosuresStackLayout.Children.Add(new StackLayout
            {
                Padding = new Thickness(15 , 0),
                Children =
                {
                    new AppLabel
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.HeadlineTableLabel,
                        Text = WesternUnionResources.DisclosureQuestionsAndComplaintsText,
                        AutomationId=AutomationLabelResources.WesternUnion_SendMoney_Confirmation_DisclosureQuestions
                    }
                }
            });

            // State regulator block: the name is bound to StateRegulatoryName, while the phone and
            // web entries below are added only if their flags are true when the receipt is built.
            var stateRegulatoryLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_StateRegulatoryName
            };
            stateRegulatoryLabel.SetBinding(Label.TextProperty, "StateRegulatoryName");

            var finalPreviewRegulatoryGroupStackLayout = new StackLayout
            {
                Padding = new Thickness(15 , 0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    stateRegulatoryLabel
                }
            };

            // When the flag is set, the whole phone string is both the displayed text and the
            // link; Start 0 and a Length equal to the string's length make every character
            // tappable. A flag that turns true after the build adds nothing until the page is
            // rebuilt.
            if (_vm.IsStateRegulatoryPhoneNumber1Visible)
            {
                var phoneNumber = new URLLabel
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = StyleHelper.HeadlineTableLabel,
                    AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_StateRegulatoryPhone,
                    UrlContent = new UrlClickableContent
                    {
                        Content = _vm.StateRegulatoryPhoneNumber1,
                        Links = new System.Collections.Generic.List<UrlRange>
                        {
                            new UrlRange
                            {
                                Link = _vm.StateRegulatoryPhoneNumber1,
                                Start = 0,
                                Length = _vm.StateRegulatoryPhoneNumber1.Length
                            }
                        },
                    }
                };

                phoneNumber.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
                finalPreviewRegulatoryGroupStackLayout.Children.Add(phoneNumber);
            }
            // The second state phone number follows the same whole-text link pattern.
            if (_vm.IsStateRegulatoryPhoneNumber2Visible)
            {
                var phoneNumber = new URLLabel
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = StyleHelper.HeadlineTableLabel,
                    UrlContent = new UrlClickableContent
                    {
                        Content = _vm.StateRegulatoryPhoneNumber2,
                        Links = new System.Collections.Generic.List<UrlRange>
                        {
                            new UrlRange
                            {
                                Link = _vm.StateRegulatoryPhoneNumber2,
                                Start = 0,
                                Length = _vm.StateRegulatoryPhoneNumber2.Length
                            }
                        },
                    }
                };

                phoneNumber.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
                finalPreviewRegulatoryGroupStackLayout.Children.Add(phoneNumber);
            }
            // The state web address is linked over its full length in the same way.
            if (_vm.IsStateRegulatoryWebSiteVisible)
            {
                var URLLink = new URLLabel
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = StyleHelper.HeadlineTableLabel,
                    AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_StateRegulatoryUrl,
                    UrlContent = new UrlClickableContent
                    {
                        Content = _vm.StateRegulatoryWebSite,
                        Links = new System.Collections.Generic.List<UrlRange>
                        {
                            new UrlRange
                            {
                                Link = _vm.StateRegulatoryWebSite,
                                Start = 0,
                                Length = _vm.StateRegulatoryWebSite.Length
                            }
                        },
                    }
                };

                URLLink.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
                finalPreviewRegulatoryGroupStackLayout.Children.Add(URLLink);
            }
            // The state group is added after its conditional entries, so they appear under the
            // name in phone, phone, web order.
            doddFrankDisclosuresStackLayout.Children.Add(finalPreviewRegulatoryGroupStackLayout);

            // The federal regulator block mirrors the state block: a name bound to
            // FederalRegulatoryName plus up to two phone numbers and a web address, each added
            // only if its flag is true at build time.
            var federalRegulatoryLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_FederalRegulatoryName
            };
            federalRegulatoryLabel.SetBinding(Label.TextProperty, "FederalRegulatoryName");
            var finalPreviewFederalGroupStackLayout = new StackLayout
            {
                Padding = new Thickness(15 , 0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    federalRegulatoryLabel
                }
            };
            if (_vm.IsFederalRegulatoryPhoneNumber1Visible)
            {
                var phoneNumber = new URLLabel
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = StyleHelper.HeadlineTableLabel,
                    AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_FederalRegulatoryPhone1,
                    UrlContent = new UrlClickableContent
                    {
                        Content = _vm.FederalRegulatoryPhoneNumber1,
                        Links = new System.Collections.Generic.List<UrlRange>
                        {
                            new UrlRange
                            {
                                Link = _vm.FederalRegulatoryPhoneNumber1,
                                Start = 0,
                                Length = _vm.FederalRegulatoryPhoneNumber1.Length
                            }
                        },
                    }
                };

                phoneNumber.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
                finalPreviewFederalGroupStackLayout.Children.Add(phoneNumber);
            }
            if (_vm.IsFederalRegulatoryPhoneNumber2Visible)
            {
                var phoneNumber = new URLLabel
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = StyleHelper.HeadlineTableLabel,
                    AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_FederalRegulatoryPhone2,
                    UrlContent = new UrlClickableContent
                    {
                        Content = _vm.FederalRegulatoryPhoneNumber2,
                        Links = new System.Collections.Generic.List<UrlRange>
                        {
                            new UrlRange
                            {
                                Link = _vm.FederalRegulatoryPhoneNumber2,
                                Start = 0,
                                Length = _vm.FederalRegulatoryPhoneNumber2.Length
                            }
                        },
                    }
                };

                phoneNumber.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
                finalPreviewFederalGroupStackLayout.Children.Add(phoneNumber);
            }
            if (_vm.IsFederalRegulatoryWebSiteVisible)
            {
                var URLLink = new URLLabel
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = StyleHelper.HeadlineTableLabel,
                    AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_FederalRegulatoryUrl,
                    UrlContent = new UrlClickableContent
                    {
                        Content = _vm.FederalRegulatoryWebSite,
                        Links = new System.Collections.Generic.List<UrlRange>
                        {
                            new UrlRange
                            {
                                Link = _vm.FederalRegulatoryWebSite,
                                Start = 0,
                                Length = _vm.FederalRegulatoryWebSite.Length
                            }
                        },
                    }
                };

                URLLink.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
                finalPreviewFederalGroupStackLayout.Children.Add(URLLink);
            }
            // The federal group follows the state group inside the disclosure container, and the
            // container is then placed in the receipt.
            doddFrankDisclosuresStackLayout.Children.Add(finalPreviewFederalGroupStackLayout);
            scrollStack.Children.Add(doddFrankDisclosuresStackLayout);

            // The footer text and the non-domestic-currency text have no visibility binding and
            // show in every mode.
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15,0),
                Children =
                {
                    new AppLabel
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.HeadlineTableLabel,
                        Text = WesternUnionResources.FinancialCompaniesFooter,
                        AutomationId=AutomationLabelResources.WesternUnion_TransferDetails_FinancialCompaniesFooter
                    },
                    new AppLabel
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.HeadlineTableLabel,
                        Text = WesternUnionResources.DisclosureNonDomesticCurrency,
                        AutomationId=AutomationLabelResources.WesternUnion_TransferDetails_DisclosureNonDomesticCurrency
                    }
                }
            });

            // Disclaimer text with one range, located by a case-insensitive, culture-aware
            // LastIndexOf of a search phrase. The tappable span covers that phrase, while the link
            // passed on tap is the separate URL resource, so the words shown and the target passed
            // on tap come from different strings.
            var fundsWillDeposit = new URLLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_DisclosureSendReceiptDisclaimerBlock,
                UrlContent = new UrlClickableContent
                {
                    Content = WesternUnionResources.DisclosureSendReceiptDisclaimerBlock1,
                    Links = new System.Collections.Generic.List<UrlRange>
                    {
                        new UrlRange
                        {
                            Link = WesternUnionResources.DisclosureSendReceiptDisclaimerBlock1URL,
                            Start = WesternUnionResources.DisclosureSendReceiptDisclaimerBlock1.LastIndexOf(WesternUnionResources.DisclosureSendReceiptDisclaimerBlock1URLSearchText, StringComparison.CurrentCultureIgnoreCase),
                            Length = WesternUnionResources.DisclosureSendReceiptDisclaimerBlock1URLSearchText.Length
                        }
                    },
                }
            };

            fundsWillDeposit.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15 , 0),
                Children = { fundsWillDeposit }
            });
            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            // State-specific texts: a heading followed by a zero-spacing pair of paragraphs, with
            // 20 units between the heading and the body.
            var termsAndConditionCalifornia = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                Text = WesternUnionResources.TermsAndConditionCalifornia,
                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_TermsAndConditionCalifornia
            };
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15 , 0),
                Spacing = 20,
                Orientation = StackOrientation.Vertical,
                Children = {
                    termsAndConditionCalifornia,
                    new StackLayout
                    {
                        Padding = new Thickness(0),
                        Spacing = 0,
                        Orientation = StackOrientation.Vertical,
                        Children = {
                            new AppLabel {
                                Style = StyleHelper.HeadlineTableLabel,
                                Text = WesternUnionResources.TermsAndConditionCaliforniaRightToRefund,
                                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_TermsAndConditionCaliforniaRightToRefund
                            },
                            new AppLabel {
                                Style = StyleHelper.HeadlineTableLabel,
                                Text = WesternUnionResources.TermsAndConditionCaliforniaText,
                                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_TermsAndConditionCaliforniaText
                            }
                        }
                    }
                }
            });
            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            // The same heading-and-body arrangement for TexasOnly, with a single body paragraph.
            var texasLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                Text = WesternUnionResources.TexasOnly,
                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_TexasOnly
            };
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15 , 0),
                Spacing = 20,
                Orientation = StackOrientation.Vertical,
                Children = {
                    texasLabel,
                    new StackLayout
                    {
                        Padding = new Thickness(0),
                        Spacing = 0,
                        Orientation = StackOrientation.Vertical,
                        Children = {
                            new AppLabel {Style = StyleHelper.HeadlineTableLabel, Text = WesternUnionResources.TexasOnlyTextHeader,
                                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_TexasOnlyTextHeader }
                        }
                    }
                }
            });

            // Phone label whose entire content is the phone resource. Its link range starts at 0
            // and covers a fixed 14 characters.
            var WUnionPhoneNumberLabel = new URLLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_WesternUnionPhone,
                UrlContent = new UrlClickableContent
                {
                    Content = WesternUnionResources.WesternUnionPhone,
                    Links = new System.Collections.Generic.List<UrlRange>
                    {
                        new UrlRange
                        {
                            Link = WesternUnionResources.WesternUnionPhone,
                            Start = 0,
                            Length = 14
                        }
                    },
                }
            };
            WUnionPhoneNumberLabel.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
            // Name and two address lines stacked with no spacing, placed directly before the phone
            // label.
            var WUnions24StackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(15 , 0),
                Children =
                {
                    new AppLabel { Text = WesternUnionResources.DisclosureWesternUnionName, Style=StyleHelper.HeadlineTableLabel,
                        AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_DisclosureWesternUnionName},
                    new AppLabel { Text=WesternUnionResources.DisclosureWesternUnionAddressStreet,
                        Style=StyleHelper.HeadlineTableLabel,
                        AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_DisclosureWesternUnionAddressStreet },
                    new AppLabel { Text=WesternUnionResources.DisclosureWesternUnionAddressCityStateZip,
                        Style=StyleHelper.HeadlineTableLabel,
                        AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_DisclosureWesternUnionAddressCityStateZip }
                }
            };
            scrollStack.Children.Add(WUnions24StackLayout);

            var WUnions24PhoneLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(15 , 0),
                Children = { WUnionPhoneNumberLabel }
            };

            scrollStack.Children.Add(WUnions24PhoneLayout);

            // Trailer text with three ranges, each found by LastIndexOf. The phone number itself
            // spans 14 characters. The email range is located by a separate search phrase, takes
            // that phrase's length, and links to the email address resource. The web address spans
            // 24 characters. The phone and web ranges search for their own link text.
            var WUnions24TransferPhoneLabel = new URLLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_TexasOnlyTextTrailerBanking,
                UrlContent = new UrlClickableContent
                {
                    Content = WesternUnionResources.TexasOnlyTextTrailerFull,
                    Links = new System.Collections.Generic.List<UrlRange>
                    {
                        new UrlRange
                        {
                            Link = WesternUnionResources.TexasOnlyTextTrailerBankingTelephoneNumber,
                            Start = WesternUnionResources.TexasOnlyTextTrailerFull.LastIndexOf(WesternUnionResources.TexasOnlyTextTrailerBankingTelephoneNumber),
                            Length = 14
                        },
                        new UrlRange
                        {
                            Link = WesternUnionResources.TexasOnlyTextTrailerBankingEmailAddress,
                            Start = WesternUnionResources.TexasOnlyTextTrailerFull.LastIndexOf(WesternUnionResources.TexasOnlyTextTrailerBankingEmailAddressSearchText),
                            Length = WesternUnionResources.TexasOnlyTextTrailerBankingEmailAddressSearchText.Length
                        },
                        new UrlRange
                        {
                            Link = WesternUnionResources.TexasOnlyTextTrailerBankingWebAddress,
                            Start = WesternUnionResources.TexasOnlyTextTrailerFull.LastIndexOf(WesternUnionResources.TexasOnlyTextTrailerBankingWebAddress),
                            Length = 24
                        }
                    }
                }
            };

            WUnions24TransferPhoneLabel.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;

            // The trailer and the inquiry text share a stack with 5 units of vertical padding.
            var WUnions24TransferLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15 , 5),
                Children = {
                    WUnions24TransferPhoneLabel,
                    new AppLabel { Text = WesternUnionResources.DisclosureWUInquiryText, Style=StyleHelper.HeadlineTableLabel,
                        AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_DisclosureWUInquiryText }
                }
            };
            scrollStack.Children.Add(WUnions24TransferLayout);

            // A second copy of the name and address lines, placed between the inquiry text and the
            // customer-service lines.
            var WUnions24PhysicalStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(15 , 5),
                Children =
                {
                    new AppLabel { Text = WesternUnionResources.DisclosureWesternUnionName, Style=StyleHelper.HeadlineTableLabel },
                    new AppLabel { Text=WesternUnionResources.DisclosureWesternUnionAddressStreet, Style=StyleHelper.HeadlineTableLabel},
                    new AppLabel { Text=WesternUnionResources.DisclosureWesternUnionAddressCityStateZip, Style=StyleHelper.HeadlineTableLabel  }
                }
            };
            scrollStack.Children.Add(WUnions24PhysicalStackLayout);

            // Customer-service line: the tappable range is the last occurrence of the phone
            // resource inside the sentence, with its length taken from that same string.
            var wUnionCustomerServiceLabel = new URLLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_DisclosureWesternUnionCustomerService,
                UrlContent = new UrlClickableContent
                {
                    Content = WesternUnionResources.DisclosureWesternUnionCustomerService,
                    Links = new System.Collections.Generic.List<UrlRange>
                    {
                        new UrlRange
                        {
                            Link = WesternUnionResources.DisclosureWesternUnionPhone,
                            Start = WesternUnionResources.DisclosureWesternUnionCustomerService.LastIndexOf(WesternUnionResources.DisclosureWesternUnionPhone),
                            Length = WesternUnionResources.DisclosureWesternUnionPhone.Length
                        }
                    }
                }
            };
            wUnionCustomerServiceLabel.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;

            // Online line: the span is located by a search phrase and the URL resource is the link
            // target, as in the disclaimer above.
            var wUnionOnlineServiceLabel = new URLLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_DisclosureWesternUnionOnline,
                UrlContent = new UrlClickableContent
                {
                    Content = WesternUnionResources.DisclosureWesternUnionOnline,
                    Links = new System.Collections.Generic.List<UrlRange>
                    {
                        new UrlRange
                        {
                            Link = WesternUnionResources.DisclosureWesternUnionOnlineURL,
                            Start = WesternUnionResources.DisclosureWesternUnionOnline.LastIndexOf(WesternUnionResources.DisclosureWesternUnionOnlineSearchText),
                            Length = WesternUnionResources.DisclosureWesternUnionOnlineSearchText.Length
                        }
                    }
                }
            };
            wUnionOnlineServiceLabel.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;

            var wUnionService = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(15 , 5),
                Children =
                {
                    wUnionCustomerServiceLabel,
                    wUnionOnlineServiceLabel
                }
            };

            scrollStack.Children.Add(wUnionService);

            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            // Disclaimer with two ranges: the phone number, 14 characters from its last
            // occurrence, and a web search phrase, 18 characters from its last occurrence, which
            // links to the web-address resource.
            var sytaDorDisclaimerText = new URLLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_SytadorDisclaimerText,
                UrlContent = new UrlClickableContent
                {
                    Content = WesternUnionResources.SytadorDisclaimerText,
                    Links = new System.Collections.Generic.List<UrlRange>
                    {
                        new UrlRange
                        {
                            Link = WesternUnionResources.SytadorPhoneNumber,
                            Start = WesternUnionResources.SytadorDisclaimerText.LastIndexOf(WesternUnionResources.SytadorPhoneNumber),
                            Length = 14
                        },
                        new UrlRange
                        {
                            Link = WesternUnionResources.SytadorWebAddress,
                            Start = WesternUnionResources.SytadorDisclaimerText.LastIndexOf(WesternUnionResources.SytadorWebAddressSearchText),
                            Length = 18
                        }
                    }
                }
            };
            sytaDorDisclaimerText.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
            scrollStack.Children.Add(new StackLayout
            {
                Padding = new Thickness(15 , 0),
                Orientation = StackOrientation.Vertical,
                Children = { sytaDorDisclaimerText }
            });
            scrollStack.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            // Three footnotes stacked without spacing close the disclosure section.
            scrollStack.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(15 , 0),
                Children =
                {
                    new AppLabel{HorizontalOptions = LayoutOptions.StartAndExpand, Style = StyleHelper.HeadlineTableLabel,
                        Text = WesternUnionResources.Footnote1,
                        AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_FooterNote1},
                    new AppLabel{HorizontalOptions = LayoutOptions.StartAndExpand, Style = StyleHelper.HeadlineTableLabel,
                        Text = WesternUnionResources.Footnote2 ,AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_FooterNote2},
                    new AppLabel{HorizontalOptions = LayoutOptions.StartAndExpand, Style = StyleHelper.HeadlineTableLabel,
                        Text = WesternUnionResources.Footnote3,AutomationId = AutomationLabelResources.WesternUnion_TransferDetails_FooterNote3 }
                }
            });
            #endregion

            // Closing block: the primary image, the footer from WUHelper.WUFooter called with four
            // empty strings, and the app logo scaled to 70% and centred.
            var logoFooter = new StackLayout
            {
                Padding = new Thickness(15),
                Spacing = 20,
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    new Image{ Source = Constants.WUPrimaryImage,
                        VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions =  LayoutOptions.Start },
                    WUHelper.WUFooter("", "", "",""),
                    new Image{ Source = Constants.LogoFileName,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        Scale=0.7,HorizontalOptions =  LayoutOptions.Center}
                }
            };

            scrollStack.Children.Add(logoFooter);

            // Wraps the whole stack in a vertical ScrollView. BuildLayout then attaches the scroll
            // handler and the back-to-top target to this instance.
            var receiverScrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = scrollStack,
            };

            return receiverScrollView;
        }

        /// <summary>
        /// Error path from the transfer client. Any failure reported for this page swaps the
        /// receipt, or the still-empty page, for the try-again view; the response is not inspected.
        /// </summary>
        public void OnApiGeneralError(Api<MoneyTransferResponse> message, MoneyTransferResponse response)
        {
            ShowTryAgain();
        }

        /// <summary>
        /// Replaces Content with a failure message, a 2-unit BoxView spacer and a retry button,
        /// placed 100 units down from the top.
        /// </summary>
        internal void ShowTryAgain()
        {
            var tryAgainButton = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.WUTransactionTryAgain, "WUTryAgainButton",
                    StyleHelper.ButtonLabel);
            tryAgainButton.BlockingClicked += TryAgain_Clicked;

            // The minimum width is taken from App.ScreenSize.Width at the moment this view is
            // built.
            var tryAgainWrapper = new StackLayout()
            {
                Padding = new Thickness(10, 100, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                MinimumWidthRequest = App.ScreenSize.Width,
                Children =
                {
                    new AppLabel{TextColor=Color.FromHex( ColorResources.AccountSummaryText),
                        Text=WesternUnionResources.WUTransactionFailed,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        FontSize=14,
                        StyleId="WUTransactionFailedLabel"
                        },
                    new BoxView{HeightRequest=2},
                    tryAgainButton
                }
            };
            Content = tryAgainWrapper;
        }
        /// <summary>
        /// Retry creates a new client bound to this page and repeats the request with the same
        /// transfer Id as OnAppearing. Success leads through GetTransferDetails to a rebuilt
        /// receipt; another failure shows this view again. The try-again view stays until one of
        /// those callbacks replaces it.
        /// </summary>
        private async void TryAgain_Clicked(object sender, EventArgs e)
        {
            client = new WesternUnionClient(this);
            await client.GetTransfer(new ApiCallback<MoneyTransferResponse>(GetTransferDetails), ((MoneyTransfer)dataModel.SendMoneyTransfer).Id, true);
        }
    }
}

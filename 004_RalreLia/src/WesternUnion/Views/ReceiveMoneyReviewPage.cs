/*
 * Shows a review screen for receiving a pending money transfer and submits the completion request
 * when the user confirms. The constructor makes a view model from the pending transaction and sets
 * it as the binding context. It also wires the toolbar cancel item to the view model's
 * Toolbar_Clicked handler, and the in-page cancel button uses the same handler. The whole layout
 * is rebuilt each time the page appears. On Confirm, the page asks the view model for a request
 * and sends it through a client built with this page, which implements IApiGeneralError. A success
 * response goes back to the view model, while a general API error only refreshes the session
 * nonce.
 */
using System;
using Xamarin.Forms;
using RalreLia.WesternUnion.ViewModels;
using RalreLia.Services;
using Bank.Online.WesternUnion;
using RalreLia.CustomRenderers;

namespace RalreLia.WesternUnion.Views
{
    public class ReceiveMoneyReviewPage : ContentPage, IApiGeneralError<CompleteReceiveMoneyTransferResponse>
    {
        /// <summary>
        /// A new client is created on every Confirm tap and kept here, replacing the previous one.
        /// </summary>
        WesternUnionClient client;
        /// <summary>
        /// Rebuilt from the view model on each Confirm tap, so it reflects the view model's state
        /// at that moment.
        /// </summary>
        MoneyTransferRequest receiveMoneyRequest;
        /// <summary>
        /// Read once in the constructor and not updated afterwards. It sets the width of both
        /// buttons and the grey separator lines.
        /// </summary>
        readonly double iScreenWidth;
        /// <summary>
        /// Passed as the spacing argument to every CreatePrefixLabel call, including the blank
        /// prefix beside the sender's city line.
        /// </summary>
        const int iDetailSpacing = 95;
        const int iContainerStackSpacing = 15;

        /// <summary>
        /// Casts BindingContext with "as", so it yields null until the constructor assigns the view
        /// model, or if the context is later replaced with another type.
        /// </summary>
        ReceiveMoneyReviewViewModel _vm
        {
            get => BindingContext as ReceiveMoneyReviewViewModel;
        }

        public ReceiveMoneyReviewPage(WUPendingReceiveTransaction pendingReceiveTransaction)
        {
            var screenSize = App.ScreenSize;
            iScreenWidth = screenSize.Width;

            NavigationPage.SetHasNavigationBar(this, true);
            // Must run before the toolbar subscription below, because _vm reads BindingContext and
            // would be null there otherwise.
            BindingContext = new ReceiveMoneyReviewViewModel(Navigation, pendingReceiveTransaction);

            Title = WesternUnionResources.ReceiveMoneyButton;
           
            var toolbarCancel = new RalreLia.CustomRenderers.AppToolbarItem()
            {
                Text = WesternUnionResources.Cancel,
                StyleId = "WUClose"
            };
            // Toolbar cancel and the in-page cancel button share this view-model handler, so both
            // behave the same.
            toolbarCancel.BlockingClicked += _vm.Toolbar_Clicked;
            this.ToolbarItems.Add(toolbarCancel);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Called on every appearance, so returning to this page creates fresh controls and
            // fresh button subscriptions.
            BuildPage();
        }

        void BuildPage()
        {
            Content = BuildLayout();
        }

        RelativeLayout BuildLayout()
        {
            var scrollView = BuildReceipt();
            // Pins the scroll view at the origin and sizes it to the parent's full width and
            // height, with TabTopSpacing as top padding.
            var page = new RelativeLayout()
            {
                Children = {
                    { scrollView, Constraint.Constant(0), Constraint.Constant(0),
                        Constraint.RelativeToParent(rl => { return rl.Width; }),
                        Constraint.RelativeToParent(rl => { return rl.Height; }) }
                },
                Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0)
            };

            return page;
        }

        ScrollView BuildReceipt()
        {
            AppButton btn = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.ConfirmButton, "ConfirmButton", StyleHelper.ButtonLabel);
            // The confirm button subscribes to BlockingClicked rather than Clicked, the same event
            // the cancel controls use.
            btn.BlockingClicked += ConfirmButton_BlockingClicked;
            btn.HorizontalOptions = LayoutOptions.StartAndExpand;
            // Full screen width is requested, with StartAndExpand as horizontal placement.
            btn.WidthRequest = iScreenWidth;
            btn.HeightRequest = 35;

            AppButton btnCancel = StyleHelper.WhiteButtonRoundedBorder(WesternUnionResources.Cancel, "CancelButton", StyleHelper.GreenButtonLabel);
            btnCancel.BlockingClicked += _vm.Toolbar_Clicked;
            btnCancel.HorizontalOptions = LayoutOptions.StartAndExpand;
            btnCancel.WidthRequest = iScreenWidth;
            btnCancel.HeightRequest = 35;

            var trackingNumberLabel = new AppLabel() { Style = StyleHelper.TransactionTableDate, FontAttributes = FontAttributes.Bold };
            // Resolves "TrackingNumber" against the binding context, which is the view model set
            // in the constructor.
            trackingNumberLabel.SetBinding(AppLabel.TextProperty, "TrackingNumber");

            // Every detail prefix is made bold after creation, because CreatePrefixLabel is given
            // only the plain TransactionTableDate style.
            var receiverPrefix = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Receiver, StyleHelper.TransactionTableDate, iDetailSpacing);
            receiverPrefix.FontAttributes = FontAttributes.Bold;
            var payoutLocationPrefix = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.ExpectedPayoutLocation, StyleHelper.TransactionTableDate, iDetailSpacing);
            payoutLocationPrefix.FontAttributes = FontAttributes.Bold;
            var accountPrefix = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Account, StyleHelper.TransactionTableDate, iDetailSpacing);
            accountPrefix.FontAttributes = FontAttributes.Bold;
            var senderPrefix = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Sender, StyleHelper.TransactionTableDate, iDetailSpacing);
            senderPrefix.FontAttributes = FontAttributes.Bold;
            var receivingPrefix = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Receiving, StyleHelper.TransactionTableDate, iDetailSpacing);
            receivingPrefix.FontAttributes = FontAttributes.Bold;

            // EndAndExpand pushes the receiving amount to the right edge of its row.
            var receivingAmountLabel = WUHelper.CreateLabel("ReceivingAmountText", StyleHelper.HeadlineTableLabel);
            receivingAmountLabel.HorizontalOptions = LayoutOptions.EndAndExpand;

            // A grey outer stack holds a centred NotAReceipt notice. Below it is a white panel
            // with the heading, the tracking number, receiver, account, sender and receiving
            // amount sections split by grey lines, then the footer, the Confirm and Cancel buttons
            // and two images.
            StackLayout receipt = new StackLayout() {
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Children = {
                    new StackLayout() { Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(15, 5),
                        Children = { new AppLabel() { HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.CenterAndExpand, Style = StyleHelper.TransactionTableDate, Text = WesternUnionResources.NotAReceipt } } },
                    new StackLayout() {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(15, 15),
                        BackgroundColor = Color.White,
                        Spacing = iContainerStackSpacing,
                        Children = { new StackLayout() {
                                Padding = new Thickness(0, 10),
                                BackgroundColor = Color.White,
                                Children = {
                                    new AppLabel () { Style = StyleHelper.TransactionTableDate, FontAttributes = FontAttributes.Bold, Text = WesternUnionResources.ReceiveMoneyDetails }
                                }
                            },
                            new StackLayout() {
                                Orientation = StackOrientation.Vertical,
                                Padding = new Thickness(0, 5),
                                Children = {
                                    trackingNumberLabel,
                                }
                            },
                            WUHelper.GreyLineStack(this.iScreenWidth, 0),
                            new StackLayout() { Orientation= StackOrientation.Vertical,
                                Padding = new Thickness(0),
                                Spacing = 5,
                                Children = { ScheduleTransferHelpers.BuildVariableStack(
                                     "", receiverPrefix,
                                     WUHelper.CreateLabel("ReceiverName", StyleHelper.HeadlineTableLabel)),
                                    ScheduleTransferHelpers.BuildVariableStack(
                                     "", payoutLocationPrefix,
                                    WUHelper.CreateLabel("ReceiverAddress", StyleHelper.HeadlineTableLabel))
                                    }
                            },
                            new StackLayout() { Orientation= StackOrientation.Horizontal,
                                Padding = new Thickness(0, 5),
                                Children = { accountPrefix,
                                    WUHelper.CreateLabel("Account", StyleHelper.HeadlineTableLabel)
                                    }
                            },
                            WUHelper.GreyLineStack(this.iScreenWidth, 0),
                            new StackLayout() { Orientation= StackOrientation.Vertical,
                                Padding = new Thickness(0, 5),
                                Spacing = 5,
                                Children = { ScheduleTransferHelpers.BuildVariableStack(
                                    "", senderPrefix,
                                    WUHelper.CreateLabel("SenderName", StyleHelper.HeadlineTableLabel)),
                                    ScheduleTransferHelpers.BuildVariableStack(
                                    "", ScheduleTransferHelpers.CreatePrefixLabel(" ", StyleHelper.HeadlineTableLabel, iDetailSpacing),
                                    WUHelper.CreateLabel("SenderCityStateZip", StyleHelper.HeadlineTableLabel))
                                    }
                            },
                            WUHelper.GreyLineStack(this.iScreenWidth, 0),
                            new StackLayout() { Orientation= StackOrientation.Vertical,
                                Padding = new Thickness(0, 5, 5, 15),
                                Spacing = 5,
                                Children = { ScheduleTransferHelpers.BuildVariableStack(
                                    "", receivingPrefix,
                                    receivingAmountLabel)
                                    }
                            },
                            WUHelper.WUFooter("","","",""), btn, btnCancel,
                            new StackLayout() {
                                Padding = new Thickness(0, 20),
                                Spacing = 0,
                                Children = { new Image() { Source = Constants.WUPrimaryImage, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start } } },
                            new Image() { Source = Constants.LogoFileName, VerticalOptions = LayoutOptions.StartAndExpand, Scale = 0.7, AnchorX= 0.05, HorizontalOptions = LayoutOptions.Start }

                        }
                    }
                }
            };
            
            // Vertical scrolling keeps the whole receipt and its buttons reachable when they
            // exceed the screen height.
            var scrollView = new ScrollView { Content = receipt, Orientation = ScrollOrientation.Vertical, VerticalOptions = LayoutOptions.FillAndExpand };

            return scrollView;
        }

        async void ConfirmButton_BlockingClicked(object sender, EventArgs e)
        {
            // The request is taken from the view model at tap time, not at page construction.
            receiveMoneyRequest = _vm.GetReceiveTransferRequest();
            client = new WesternUnionClient(this);

            // ReceiveComplete is passed as the callback that receives the response; general errors
            // instead reach OnApiGeneralError through the page given to the client.
            await client.ReceiveComplete(ReceiveComplete, receiveMoneyRequest, true);
        }

        internal void ReceiveComplete(Api<CompleteReceiveMoneyTransferResponse> message, CompleteReceiveMoneyTransferResponse response)
        {
            // The response is handed to the view model, which handles what follows a completed
            // receive.
            _vm.ConfirmButton_BlockingClicked(response);
        }

        public void OnApiGeneralError(Api<CompleteReceiveMoneyTransferResponse> message, CompleteReceiveMoneyTransferResponse response)
        {
            // The cached nonce is replaced only when the error response carries one. For example,
            // a null Nonce leaves WUNonce unchanged, and a non-null value overwrites it.
            SessionCache.WUNonce = response.Nonce ?? SessionCache.WUNonce;
        }

    }
}

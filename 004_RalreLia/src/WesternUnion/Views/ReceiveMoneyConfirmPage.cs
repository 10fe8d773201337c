/*
 * Builds a read-only receipt screen for a completed money-receive transaction, which the user
 * leaves through a Done toolbar item. The constructor wraps the pending transaction in a
 * ReceiveMoneyConfirmViewModel, sets it as the binding context and wires the Done item to that
 * view model's handler. Each time the page appears, OnAppearing calls BuildPage, which calls
 * BuildLayout, which calls BuildReceipt. That chain replaces the whole content with a fresh
 * scrollable layout. Labels show transaction values through string-named bindings against the view
 * model, so those names must match its properties.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.WesternUnion.ViewModels;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;

namespace RalreLia.WesternUnion.Views
{
    public class ReceiveMoneyConfirmPage : ContentPage
    {
        /// <summary>
        /// Read once from App.ScreenSize in the constructor and passed to every grey divider, so
        /// all dividers get the same width argument for the life of the page.
        /// </summary>
        readonly double iScreenWidth;
        /// <summary>
        /// Passed as the last argument to every prefix label, including the blank ones beside
        /// address lines, so all prefix columns receive the same value.
        /// </summary>
        const int iDetailSpacing = 95;
        /// <summary>
        /// Vertical gap between each block inside the white receipt body.
        /// </summary>
        const int iContainerStackSpacing = 15;

        /// <summary>
        /// Typed view of BindingContext; the "as" cast yields null if the context is unset or of
        /// another type, so it is only usable after the constructor assigns the view model.
        /// </summary>
        private ReceiveMoneyConfirmViewModel _vm { get { return BindingContext as ReceiveMoneyConfirmViewModel; } }

        /// <summary>
        /// Takes the pending transaction and hands it to the view model; the visual tree is not
        /// built here but on each OnAppearing.
        /// </summary>
        public ReceiveMoneyConfirmPage(WUPendingReceiveTransaction pendingTrans)
        {
            iScreenWidth = App.ScreenSize.Width;

            NavigationPage.SetHasNavigationBar(this, true);
            // Must run before the toolbar wiring below, because _vm reads BindingContext;
            // reversing the order would dereference null when subscribing the click handler.
            BindingContext = new ReceiveMoneyConfirmViewModel(Navigation, pendingTrans);
            this.Title = WesternUnionResources.ReceiveMoneyButton;

            // With the back button hidden, the Done item added below is the visible way off this
            // page.
            NavigationPage.SetHasBackButton(this, false);

            var closeButton = new AppToolbarItem
            {
                Text = WesternUnionResources.Done,
                StyleId = "WUClose"
            };
            // The handler lives on the view model, which holds the Navigation object passed in
            // above.
            closeButton.BlockingClicked += _vm.Toolbar_Clicked;
            ToolbarItems.Add(closeButton);
        }

        /// <summary>
        /// Rebuilding on every appearance discards the previous layout and creates new bound
        /// controls, which then read their values from the current view model.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BuildPage();
        }

        /// <summary>
        /// Assigning Content swaps the entire visual tree in one step.
        /// </summary>
        void BuildPage()
        {
            this.Content = BuildLayout();
        }

        /// <summary>
        /// Wraps the receipt in a RelativeLayout whose top padding is the shared tab spacing
        /// constant.
        /// </summary>
        RelativeLayout BuildLayout()
        {
            var fullContent = BuildReceipt();

            // The child is pinned at (0,0), and its width and height come from lambdas on the
            // parent, so the receipt tracks the layout's size whenever the parent is resized.
            var result = new RelativeLayout
            {
                Children = { {
                        fullContent,
                        Constraint.Constant(0),
                        Constraint.Constant(0),
                        Constraint.RelativeToParent((rl) => { return rl.Width; }),
                        Constraint.RelativeToParent((rl) => { return rl.Height; })
                    }
                },
                Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0)
            };

            return result;
        }

        /// <summary>
        /// Creates the labels, binds them, and nests them in the receipt stacks in display order,
        /// returning everything inside a vertical ScrollView.
        /// </summary>
        ScrollView BuildReceipt()
        {
            var trackingNumberLabel = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                FontAttributes = FontAttributes.Bold,
            };
            // Binds by property name; a name that does not match a view model property leaves the
            // label blank rather than throwing.
            trackingNumberLabel.SetBinding(Label.TextProperty, "TrackingNumber");

            var transactionDateLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
            };
            transactionDateLabel.SetBinding(Label.TextProperty, "TransactionDate");

            var inquiriesLabel = new URLLabel
            {
                Style = StyleHelper.TransactionTableDate,
                UrlContent = new UrlClickableContent
                {
                    Content = WesternUnionResources.ForInquiries,
                    Links = new System.Collections.Generic.List<UrlRange>()
                    {
                        new UrlRange()
                        {
                            // Start and Length mark which span of the ForInquiries text acts as
                            // the link, so they must stay consistent with that resource string.
                            Link = WesternUnionResources.WesternUnionPhone,
                            Start = 97,
                            Length = 14
                        }
                    }
                }
            };
            // Tapping the link is routed through the shared global URL handler rather than a
            // page-specific one.
            inquiriesLabel.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;

            // Each prefix label is created by the helper and then made bold here, so the bold
            // styling belongs to this page, not the helper.
            var receiverPrefix = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Receiver, StyleHelper.TransactionTableDate, iDetailSpacing);
            receiverPrefix.FontAttributes = FontAttributes.Bold;

            var accountPrefix = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Account, StyleHelper.TransactionTableDate, iDetailSpacing);
            accountPrefix.FontAttributes = FontAttributes.Bold;

            var senderPrefix = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Sender, StyleHelper.TransactionTableDate, iDetailSpacing);
            senderPrefix.FontAttributes = FontAttributes.Bold;

            var receivingPrefix = ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Receiving, StyleHelper.TransactionTableDate, iDetailSpacing);
            receivingPrefix.FontAttributes = FontAttributes.Bold;
            // EndAndExpand on the next line pushes the amount to the far edge of its horizontal
            // row, opposite the Receiving prefix.
            var receivingAmountLabel = WUHelper.CreateLabel("ReceivingAmountText", StyleHelper.HeadlineTableLabel);
            receivingAmountLabel.HorizontalOptions = LayoutOptions.EndAndExpand;

            var personalMessageLabel = new AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
            };
            // When the bound text is empty, the whole personal message row is hidden by the
            // visibility binding further down.
            personalMessageLabel.SetBinding(Label.TextProperty, "PersonalMessageText");

            var personalMessageStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Padding = new Thickness(0,5,0,10),
                Children = 
                {
                    new AppLabel
                    {
                        // Fixed bold caption; only the message text beside it comes from the view
                        // model.
                        Style = StyleHelper.TransactionTableDate,
                        FontAttributes = FontAttributes.Bold,
                        Text = WesternUnionResources.PersonalMessage
                    },
                    personalMessageLabel
                }
            };
            // The view model decides whether the personal message row, including its caption, is
            // shown at all.
            personalMessageStack.SetBinding(VisualElement.IsVisibleProperty, "IsPersonalMessageStackVisible");

            // The outer stack has no padding or spacing and a very light grey background, so the
            // grey shows only as the header strip above the white body.
            var receiptContent = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Children = {
                    new StackLayout
                    {
                        // The single centered Receipt title forms the grey header strip.
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(15, 5),
                        Children =
                        {
                            new AppLabel
                            {
                                // CenterAndExpand on the label and Center text alignment together
                                // keep the title centered across the full strip width.
                                HorizontalTextAlignment = TextAlignment.Center,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                Style = StyleHelper.TransactionTableDate,
                                Text = WesternUnionResources.Receipt
                            },
                        }
                    },
                    new StackLayout
                    { 
                        Orientation = StackOrientation.Vertical, 
                        Padding = new Thickness(15, 15), 
                        BackgroundColor = Color.White,
                        Spacing = iContainerStackSpacing,
                        Children = {
                            new StackLayout
                            {
                                // Success heading block with extra vertical padding to separate it
                                // from the tracking number row.
                                Padding = new Thickness(0,10),
                                BackgroundColor = Color.White,
                                Children = 
                                {
                                    new AppLabel
                                    {
                                        // Static text; the confirmation message does not depend on
                                        // any bound value.
                                        Style = StyleHelper.TransactionTableDate,
                                        FontAttributes = FontAttributes.Bold,
                                        Text = WesternUnionResources.MoneyTransferSuccessfullyDeposited
                                    },
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Padding = new Thickness(0,5),
                                Children = 
                                {
                                    trackingNumberLabel,
                                    transactionDateLabel
                                }
                            },
                            inquiriesLabel,
                            WUHelper.GreyLineStack(iScreenWidth, 0),
                            new StackLayout
                            {
                                Padding = new Thickness(0),
                                Spacing = 5,
                                Orientation = StackOrientation.Horizontal,
                                Children = {
                                    ScheduleTransferHelpers.BuildVariableStack("",
                                        receiverPrefix,
                                        WUHelper.CreateLabel("ReceiverName", StyleHelper.HeadlineTableLabel)
                                        ),
                                        ScheduleTransferHelpers.BuildVariableStack("",
                                        ScheduleTransferHelpers.CreatePrefixLabel(" ", StyleHelper.HeadlineTableLabel, iDetailSpacing),
                                        WUHelper.CreateLabel("ReceiverAddress", StyleHelper.HeadlineTableLabel)
                                   )
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Vertical,
                                Padding = new Thickness(0, 5),
                                Children = {
                                    accountPrefix,
                                    WUHelper.CreateLabel("Account", StyleHelper.HeadlineTableLabel)
                                }
                            },
                            WUHelper.GreyLineStack(iScreenWidth, 0),
                            new StackLayout
                            {
                                Padding = new Thickness(0, 5),
                                Spacing = 5,
                                Orientation = StackOrientation.Horizontal,
                                Children = {
                                    ScheduleTransferHelpers.BuildVariableStack("",
                                        senderPrefix,
                                        WUHelper.CreateLabel("SenderName", StyleHelper.HeadlineTableLabel)
                                        ),
                                        ScheduleTransferHelpers.BuildVariableStack("",
                                        ScheduleTransferHelpers.CreatePrefixLabel(" ", StyleHelper.HeadlineTableLabel, iDetailSpacing),
                                        WUHelper.CreateLabel("SenderCityStateZip", StyleHelper.HeadlineTableLabel)
                                   )
                                }
                            },
                            WUHelper.GreyLineStack(iScreenWidth, 0),
                            new StackLayout
                            {
                                Padding = new Thickness(0, 5, 5, 15),
                                Spacing = 5,
                                Orientation = StackOrientation.Horizontal,
                                Children = {
                                    ScheduleTransferHelpers.BuildVariableStack("",
                                        receivingPrefix,
                                        receivingAmountLabel
                                    )
                                }
                            },
                            personalMessageStack,
                            new StackLayout
                            {
                                Children =
                                {
                                    new Image
                                    {
                                        // Brand image sits left-aligned above the footer with
                                        // extra bottom padding before it.
                                        Source = Constants.WUPrimaryImage,
                                        VerticalOptions = LayoutOptions.StartAndExpand,
                                        HorizontalOptions = LayoutOptions.Start
                                    }
                                },
                                Padding = new Thickness(0,5,0,20),
                                Spacing = 0
                            },
                            WUHelper.WUFooter("", "", "", ""),
                            new Image {
                                Source = Constants.LogoFileName,
                                VerticalOptions = LayoutOptions.StartAndExpand,
                                Scale = .7,  
                                AnchorX = .05,
                                HorizontalOptions = LayoutOptions.Start
                            }
                        }
                    }
                }
            };

            // Scrolling keeps the lower sections reachable when the receipt is taller than the
            // screen.
            var receivePage = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = receiptContent
            };

            // The caller places this ScrollView as the only child of the RelativeLayout, sized to
            // fill it.
            return receivePage;
        }

    }
}

/*
 * Builds a read-only receipt screen for one received money transfer, with every Xamarin.Forms view
 * created in code. The constructor wraps the pending transaction in a ReceiveMoneyHistoryViewModel
 * and sets it as BindingContext. Each time the page appears, the whole view tree is built again
 * and replaces Content. Bound labels take their text from that view model by property name, while
 * headings and captions come from resource strings. The receipt is a vertical run of sections
 * split by grey divider lines, inside a scroll view that fills a relative layout.
 */
using System;
using System.Collections.Generic;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
    public class ReceiveMoneyHistoryPage : ContentPage
    {
        /// <summary>
        /// Passed as the width argument to every CreatePrefixLabel call on this page, so all prefix
        /// labels share one value and changing it moves them all together.
        /// </summary>
        const int iDetailSpacing = 95;
        /// <summary>
        /// Vertical gap between consecutive sections of the white receipt stack.
        /// </summary>
        const int iContainerStackSpacing = 15;

        /// <summary>
        /// Uses an as-cast, so this is null whenever BindingContext holds any other type.
        /// </summary>
        private ReceiveMoneyHistoryViewModel _vm => BindingContext as ReceiveMoneyHistoryViewModel;
        /// <summary>
        /// Read once, when the page is constructed, and handed to each divider; a later change to
        /// App.ScreenSize does not reach the dividers of this page.
        /// </summary>
        private readonly double iScreenWidth = App.ScreenSize.Width;
        public ReceiveMoneyHistoryPage(WUPendingReceiveTransaction pendingReceiveTransaction)
        {
            // The view model is set here, before BuildPage runs, so the bindings created later
            // resolve against it as soon as they are attached.
            BindingContext = new ReceiveMoneyHistoryViewModel(Navigation, pendingReceiveTransaction);
            Title = WesternUnionResources.WUTransferDetails;
        }
        /// <summary>
        /// The layout is rebuilt on every appearance, so coming back to this page creates fresh
        /// views bound to the same view model instance.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BuildPage();
        }
        private void BuildPage()
        {
            Content = BuildLayout();
        }
        /// <summary>
        /// Wraps the receipt in a relative layout that pins the scroll view at the origin and sizes
        /// it to the parent's full width and height, below a top padding of
        /// Constants.TabTopSpacing.
        /// </summary>
        private RelativeLayout BuildLayout()
        {
            //Create Main components
            ScrollView receiptScrollView = BuildReceipt();
            RelativeLayout returnView = new RelativeLayout()
            {
                Children =
                { 
                    { receiptScrollView,
                        Constraint.Constant(0),
                        Constraint.Constant(0),
                        Constraint.RelativeToParent((rl) => { return rl.Width; }),
                        Constraint.RelativeToParent((rl) => { return rl.Height; } )
                    }
                },
                Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0)
            };
            return returnView;
        }
        /// <summary>
        /// The grey outer stack holds the centred receipt title, and the white inner stack takes
        /// each section in the order of its Children.Add call, which is also the order on screen
        /// from top to bottom.
        /// </summary>
        private ScrollView BuildReceipt()
        {
            //Build the main view
            StackLayout mainReceiptStackLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Children =
                {
                    new StackLayout
                        {
                            Orientation = StackOrientation.Vertical,
                            Padding = new Thickness(15, 5),
                            Children =
                            {
                                new AppLabel()	
                                {
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    Style = StyleHelper.TransactionTableDate,
                                    Text = WesternUnionResources.Receipt
                                }
                            }
                        }
                }
            };

            //Stack The Receipt
            StackLayout receiptStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15, 15),
                BackgroundColor = Color.White,
                Spacing = iContainerStackSpacing,
            };

            //Sent Notification
            StackLayout sentNotification = new StackLayout
            {
                Padding = new Thickness(0, 10),
                BackgroundColor = Color.White,

                Children =
                {
                    new AppLabel ()
                    {
                        Style = StyleHelper.TransactionTableDate,
                        FontAttributes = FontAttributes.Bold,
                        Text = WesternUnionResources.MoneyTransferSuccessfullyDeposited
                    }
                }
            };
            // The deposit confirmation goes first, so it sits directly under the receipt title.
            receiptStackLayout.Children.Add(sentNotification);

			//Tracking Number and Tracking Date
			AppLabel trackingNumberLabel = new AppLabel()
            {
                Style = StyleHelper.TransactionTableDate,
                FontAttributes = FontAttributes.Bold,
            };
            // Binding paths are plain strings and are not checked at compile time, so they must
            // match the view model's property names exactly.
            trackingNumberLabel.SetBinding(Label.TextProperty, "TrackingNumber");

            AppLabel trackingDateLabel = new AppLabel()
            {
                Style = StyleHelper.HeadlineTableLabel,
            };
            trackingDateLabel.SetBinding(Label.TextProperty, "TransactionDate");
            receiptStackLayout.Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 5),
                Children =
                {
                    trackingNumberLabel,
                    trackingDateLabel
                }
            });

            //Customer Service
            var URLLabel = new URLLabel
            {
                Style = StyleHelper.HeadlineTableLabel
            };
            // Only part of the customer-service text is clickable: the range given below marks the
            // phone number inside the full sentence.
            URLLabel.UrlContent =
                new UrlClickableContent
                {
                    Content = WesternUnionResources.WesternUnionCustomerService,
                    Links = new List<UrlRange>
                    {
                        new UrlRange()
                        {
                            // Start is the last position of the phone string inside the
                            // customer-service text, while Length is fixed at 14 rather than taken
                            // from the phone string. If the phone string began at index 20, the
                            // link would cover characters 20 through 33. If the phone string is
                            // not found, LastIndexOf returns -1.
                            Link = WesternUnionResources.WesternUnionPhone,
                            Start = WesternUnionResources.WesternUnionCustomerService.LastIndexOf(WesternUnionResources.WesternUnionPhone),
                            Length = 14
                        }
                    }
                };
            // The label is new on every build, so this subscription is made once per label
            // instance.
            URLLabel.ClickedUrl += Helpers.URLLabelHelper.GlobalURLLabel_ClickedUrl;

            receiptStackLayout.Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 5),
                Children =
                {
                    URLLabel
                }
            });

            //Divider
            receiptStackLayout.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            //Receiver Information
			AppLabel receiverLabel = ScheduleTransferHelpers.CreatePrefixLabel
				(WesternUnionResources.Receiver, StyleHelper.TransactionTableDate, iDetailSpacing);
            // Bolding is set after creation, so it applies on top of whatever the passed style
            // sets.
            receiverLabel.FontAttributes = FontAttributes.Bold;
            
			AppLabel payoutLocationLabel = ScheduleTransferHelpers.CreatePrefixLabel
				(WesternUnionResources.ExpectedPayoutLocation, StyleHelper.TransactionTableDate, iDetailSpacing);
            payoutLocationLabel.FontAttributes = FontAttributes.Bold;

            AppLabel receiverName = WUHelper.CreateLabel("ReceiverName", StyleHelper.HeadlineTableLabel);
            AppLabel receiverAddress = WUHelper.CreateLabel("ReceiverAddress", StyleHelper.HeadlineTableLabel);

            // This block uses zero padding, unlike the 5-unit vertical padding of the account and
            // sender blocks. Each BuildVariableStack call pairs one caption with its value.
            receiptStackLayout.Children.Add(
                new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 5,
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        ScheduleTransferHelpers.BuildVariableStack
                            (string.Empty, new View[] { receiverLabel, receiverName }),
                        ScheduleTransferHelpers.BuildVariableStack
                            (string.Empty, new View[] { payoutLocationLabel, receiverAddress }),
                    }
                });

            //Account
			AppLabel accountLabel = ScheduleTransferHelpers.CreatePrefixLabel
				(WesternUnionResources.Account, StyleHelper.TransactionTableDate, iDetailSpacing);
            accountLabel.FontAttributes = FontAttributes.Bold;
            AppLabel accountNumber = WUHelper.CreateLabel("Account", StyleHelper.HeadlineTableLabel);
            // The account caption and number are put side by side in a plain horizontal row
            // instead of going through BuildVariableStack.
            receiptStackLayout.Children.Add(new StackLayout
            {
                Padding = new Thickness(0, 5),
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        accountLabel, accountNumber
                    }
            });

            //Divider
            receiptStackLayout.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            //Sender Information
			AppLabel senderLabel = ScheduleTransferHelpers.CreatePrefixLabel
				(WesternUnionResources.Sender, StyleHelper.TransactionTableDate, iDetailSpacing);
            senderLabel.FontAttributes = FontAttributes.Bold;
            AppLabel senderName = WUHelper.CreateLabel("SenderName", StyleHelper.HeadlineTableLabel);
            AppLabel cityStateZip = WUHelper.CreateLabel("SenderCityStateZip", StyleHelper.HeadlineTableLabel);

            // The second row uses a prefix label holding a single space with the same width
            // argument, so cityStateZip gets the same leading caption as senderName on the row
            // above.
            receiptStackLayout.Children.Add(
                new StackLayout
                {
                    Padding = new Thickness(0, 5),
                    Spacing = 5,
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        ScheduleTransferHelpers.BuildVariableStack
                            (string.Empty, new View[] { senderLabel, senderName }),
                        ScheduleTransferHelpers.BuildVariableStack
                            (string.Empty, new View[] { ScheduleTransferHelpers.CreatePrefixLabel
                                (" ", StyleHelper.HeadlineTableLabel, iDetailSpacing), cityStateZip }),
                    }
                });

            //Divider
            receiptStackLayout.Children.Add(WUHelper.GreyLineStack(iScreenWidth));

            // Only the receiving pair is placed in the amount section below.
            AppLabel receiveAmountLabel = ScheduleTransferHelpers.CreatePrefixLabel
                (WesternUnionResources.Receiving, StyleHelper.TransactionTableDate, iDetailSpacing);
            receiveAmountLabel.FontAttributes = FontAttributes.Bold;
            AppLabel receiveAmountText = WUHelper.CreateLabel("ReceivingAmountText", StyleHelper.HeadlineTableLabel);
            // EndAndExpand pushes the amount to the far end of its row, away from the caption.
            receiveAmountText.HorizontalOptions = LayoutOptions.EndAndExpand;

            AppLabel sendAmountLabel = ScheduleTransferHelpers.CreatePrefixLabel
                (WesternUnionResources.Sent, StyleHelper.TransactionTableDate, iDetailSpacing);
            sendAmountLabel.FontAttributes = FontAttributes.Bold;
            AppLabel sendAmountText = WUHelper.CreateLabel("SendingAmountText", StyleHelper.HeadlineTableLabel);
            sendAmountText.HorizontalOptions = LayoutOptions.EndAndExpand;

            // The asymmetric padding (5 right, 10 bottom) keeps the amount off the right edge and
            // leaves extra space before the personal message.
            receiptStackLayout.Children.Add(
                        new StackLayout
                        {
                            Padding = new Thickness(0, 5, 5, 10),
                            Spacing = 5,
                            Orientation = StackOrientation.Vertical,
                            Children =
                            {
                                ScheduleTransferHelpers.BuildVariableStack
                                    (string.Empty, new View[] { receiveAmountLabel, receiveAmountText })
                            }
                        });

            //Personal Message
            AppLabel personalMessageLabel = new AppLabel()
            {
                Style = StyleHelper.HeadlineTableLabel,
            };
            // The message text is bound to PersonalMessageText, separately from the section's
            // visibility.
            personalMessageLabel.SetBinding(Label.TextProperty, "PersonalMessageText");
            StackLayout personalMessageLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Padding = new Thickness(0,5),
                Children =
                {
                    new AppLabel
                    {
                        Style = StyleHelper.TransactionTableDate,
                        FontAttributes = FontAttributes.Bold,
                        Text = WesternUnionResources.PersonalMessage
                    },
                    personalMessageLabel
                }
            };
            // Visibility is bound on the whole stack, so when IsPersonalMessageStackVisible is
            // false the "Personal Message" heading is hidden along with the text.
            personalMessageLayout.SetBinding(IsVisibleProperty, "IsPersonalMessageStackVisible");
            receiptStackLayout.Children.Add(personalMessageLayout);
            // The primary image sits in its own stack so it gets 10 units of vertical padding
            // without affecting the section spacing.
            receiptStackLayout.Children.Add(new StackLayout
            {
                Padding = new Thickness(0, 10),
                Spacing = 0,
                Children =
                {
                    new Image
                    {
						Source = Constants.WUPrimaryImage,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.Start
                    }
                }
            });

            //Footer
            receiptStackLayout.Children.Add(WUHelper.WUFooter());
            // Scale 0.7 shrinks the logo around the anchor point, and AnchorX 0.05 places that
            // point near the left edge, so it stays left-aligned. For an image 200 wide, the
            // anchor is at x = 10 and the scaled left edge lands at 10 − 0.7 × 10 = 3.
            receiptStackLayout.Children.Add(
                new Image
                {
                    Source = Constants.LogoFileName,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Scale = 0.7,
                    AnchorX = 0.05,
                    HorizontalOptions = LayoutOptions.Start
                });

            // Added after the title stack that was created inside mainReceiptStackLayout, so the
            // white receipt appears below the heading on the grey background.
            mainReceiptStackLayout.Children.Add(receiptStackLayout);
            // Scrolls vertically so the full receipt stays reachable when it is taller than the
            // space the relative layout gives it.
            ScrollView scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = mainReceiptStackLayout
            };

            return scrollView;
        }
    }
}

/*
 * Shows a scrolling summary of a pending money transfer for the user to confirm, with sections
 * whose values come from bindings to the page's view model. The view model is created once in the
 * constructor, while BuildPage rebuilds the whole view tree on every OnAppearing and attaches
 * handlers to the fresh views each time. Edit taps, checkmark taps, Modify and Cancel go to view
 * model handlers. Agree and Send is handled here: it asks the view model for a request and passes
 * it to WesternUnionClient.SendCommit behind a loading page. MoneySent or OnApiGeneralError then
 * receives the result, and both hide that loading page.
 */
using System;
using System.Collections.Generic;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using RalreLia.Interfaces;
using RalreLia.Services;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
    #region ContentPage
    /// <summary>
    /// The page implements IApiGeneralError for CompleteSendMoneyTransferResponse and
    /// ILoadingSpinner, and is handed itself to WesternUnionClient when a send starts.
    /// OnApiGeneralError and StopLoading are its implementations of those interfaces.
    /// </summary>
    public class SendReviewAndSendPage : ContentPage, IApiGeneralError<Bank.Online.WesternUnion.CompleteSendMoneyTransferResponse>, ILoadingSpinner
    {
        /// <summary>
        /// Screen width is read once from App.ScreenSize in the constructor. It sizes every grey
        /// separator line and the full-width Agree and Send, Modify and Cancel buttons, and rebuilt
        /// layouts reuse this stored value.
        /// </summary>
        readonly double iScreenWidth;
        /// <summary>
        /// Reads the view model back from BindingContext with an as-cast. It is null until the
        /// constructor assigns BindingContext, and whenever BindingContext holds another type.
        /// Every handler subscription in this page dereferences it.
        /// </summary>
        SendReviewAndSendViewModel _vm => BindingContext as SendReviewAndSendViewModel;

        //The space between refereces and data
        const int iDetailSpacing = 95;
        /// <summary>
        /// Vertical gap between the sections of the white receipt stack built in BuildReceipt.
        /// </summary>
        const int iContainerStackSpacing = 15;
        const double iCheckMarkWidth = 40;

        /// <summary>
        /// Holds the last request returned by the view model's AgreeAndSendButton_BlockingClicked.
        /// It is overwritten, possibly with null, on each Agree and Send click.
        /// </summary>
        Bank.Online.WesternUnion.MoneyTransferRequest request;

        /// <summary>
        /// A new client is created for each send that has a non-null request. The field keeps the
        /// one used for the most recent send.
        /// </summary>
        WesternUnionClient client;

        #region ~Constructor
        /// <summary>
        /// Sets up the navigation chrome, the view model and the Cancel toolbar item. Content stays
        /// unset until OnAppearing calls BuildPage.
        /// </summary>
        public SendReviewAndSendPage()
        {
            // Assigned here because the field is readonly, and a readonly field can only be
            // assigned in the constructor.
            iScreenWidth = App.ScreenSize.Width;

            // The navigation bar stays visible to show the title and the toolbar Cancel item.
            NavigationPage.SetHasNavigationBar(this, true);
            // The back button is hidden, so the bar offers the Cancel item instead of a back
            // arrow.
            NavigationPage.SetHasBackButton(this, false);

            // Must run before the Cancel handler is wired below, because _vm reads BindingContext
            // and would be null otherwise. The view model receives this page's Navigation.
            BindingContext = new SendReviewAndSendViewModel(Navigation);

            // The page title comes from the resource class, not from bindings.
            Title = WesternUnionResources.SendMoneyWUTitle;
            // AppToolbarItem exposes BlockingClicked, the same event the page's rounded buttons
            // use, so one handler signature serves both.
            AppToolbarItem Cancel = new AppToolbarItem
            {
                Text = WesternUnionResources.Cancel,
                StyleId = "WUCancel"
            };
            // Shares this handler with the Cancel button at the bottom of the receipt, so both
            // cancel paths run the same view model code.
            Cancel.BlockingClicked += _vm.Toolbar_Clicked;
            ToolbarItems.Add(Cancel);
        }
        #endregion

        #region ~OnAppearing
        /// <summary>
        /// Rebuilds everything each time the page appears, including on return from a page opened
        /// by an edit tap. Build-time values such as _vm.IsInternational and DateTime.Today are
        /// therefore read again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The rebuild happens after base.OnAppearing has run.
            BuildPage();
        }
        #endregion

        #region ~Build Page
        /// <summary>
        /// Content is replaced wholesale. Views and tap recognizers from a previous build are
        /// discarded rather than updated.
        /// </summary>
        void BuildPage()
        {
            // The new tree is built completely before it is assigned, so it is shown in one step.
            Content = BuildLayout();
        }

        /// <summary>
        /// Wraps the scrolling receipt in a RelativeLayout whose single child is pinned at the
        /// origin and sized to the parent.
        /// </summary>
        RelativeLayout BuildLayout()
        {
            // Constant(0) for x and y, and RelativeToParent for width and height, make the
            // ScrollView take the parent's full width and height.
            RelativeLayout masterLayout = new RelativeLayout
            {
                Children = {
                    { BuildReceipt(),Constraint.Constant(0),Constraint.Constant(0) ,Constraint.RelativeToParent(rl => rl.Width),Constraint.RelativeToParent(rl => rl.Height)}
                }
            };

            // Top padding of Constants.TabTopSpacing pushes the receipt down. The other three
            // sides stay at zero.
            masterLayout.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);

            return masterLayout;
        }

        /// <summary>
        /// Builds the whole scrollable content: a light grey container holding a NotAReceipt
        /// banner, with the white Receipt stack appended below it after construction, all wrapped
        /// in a vertical ScrollView.
        /// </summary>
        ScrollView BuildReceipt()
        {
            // The container has zero padding and zero spacing, so the banner and the white receipt
            // sit directly against each other.
            StackLayout receiptContainer = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Children =
                        {
                     new StackLayout
                        {
                          // The banner stack pads 15 units horizontally and 5 units vertically
                          // around the centered NotAReceipt text.
                          Orientation = StackOrientation.Vertical,
                          Padding = new Thickness(15,5),
                          Children =
                          {
                            new AppLabel
                            {
                              HorizontalTextAlignment = TextAlignment.Center,
                              HorizontalOptions = LayoutOptions.CenterAndExpand,
                              Style = StyleHelper.TransactionTableDate,
                              Text = WesternUnionResources.NotAReceipt
                            },
                          }
                        }
                        }

            };
            // Receipt is the white body. Sections are separated by
            // ScheduleTransferHelpers.GetGreyLine separators sized to iScreenWidth, and
            // iContainerStackSpacing puts 15 units between its children.
            StackLayout Receipt = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15, 15),
                BackgroundColor = Color.White,
                Spacing = iContainerStackSpacing,
                Children =
                {
                  new StackLayout
                  {
                    // Header section: the bold heading, a date line bound to
                    // DateOfTransactionText, and a third line holding today's date formatted when
                    // the layout is built.
                    Padding=new Thickness(0,5,0,10),
                    Spacing = 15,
                    Orientation = StackOrientation.Vertical,
                    Children=
                    {
                      new AppLabel
                      {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.TransactionTableDate,
                        FontAttributes = FontAttributes.Bold,
                        Text = WesternUnionResources.ReviewAndSend
                      },
                      new AppLabel
                      {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.TransactionTableSecondaryLine,
                      }.Apply(a=>
                      {
                        // This line is bound to the view model. The line below it is fixed text
                        // from DateTime.Today and changes only when BuildPage runs again.
                        a.SetBinding(Label.TextProperty, "DateOfTransactionText");
                      }),
                      new AppLabel
                      {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.TransactionTableSecondaryLine,
                        Text = DateTime.Today.ToString("MMMMMM d, yyyy")
                      },
                    }
                  },
                    ScheduleTransferHelpers.GetGreyLine(iScreenWidth),
                  new StackLayout
                    {
                    Orientation = StackOrientation.Horizontal, Children =
                    {
                      new StackLayout
                      {
                        // Sender block, fixed at 295 wide so the edit glyph stack beside it sits
                        // at the end of the row. The first row carries the bold Sender caption.
                        // The next three rows use a single-space caption of the same
                        // iDetailSpacing width, which keeps street, city line and phone aligned
                        // under the name.
                        Padding=new Thickness(0),
                        Spacing = 5,
                        WidthRequest = 295,
                        Orientation = StackOrientation.Vertical,
                      Children =
                      {
                     ScheduleTransferHelpers.BuildVariableStack("",
                        ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Sender,StyleHelper.TransactionTableDate,iDetailSpacing).Apply(b=>
                        {
                        	// Bold is applied after creation because CreatePrefixLabel takes only
                        	// text, style and width.
                        	b.FontAttributes = FontAttributes.Bold;
                        }) ,WUHelper.CreateLabel("PendingTrans.SenderName",StyleHelper.HeadlineTableLabel)),
                        ScheduleTransferHelpers.BuildVariableStack("",
                      ScheduleTransferHelpers.CreatePrefixLabel(" ",StyleHelper.HeadlineTableLabel,iDetailSpacing),WUHelper.CreateLabel("PendingTrans.SenderStreet",StyleHelper.HeadlineTableLabel)),
                        ScheduleTransferHelpers.BuildVariableStack("",
                      ScheduleTransferHelpers.CreatePrefixLabel(" ",StyleHelper.HeadlineTableLabel,iDetailSpacing),WUHelper.CreateLabel("PendingTrans.SenderCityStateZip",StyleHelper.HeadlineTableLabel)),
                        ScheduleTransferHelpers.BuildVariableStack("",
                      ScheduleTransferHelpers.CreatePrefixLabel(" ",StyleHelper.HeadlineTableLabel,iDetailSpacing),WUHelper.CreateLabel("PendingTrans.SenderPhoneNumber",StyleHelper.HeadlineTableLabel))} },
                          new StackLayout
                        {
                        Padding=new Thickness(15,0),
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Children =
                           {
                             new FontAwesome5Label
                             {
                                // The same FontAwesome5Label glyph, at size 18 in ButtonGreen,
                                // marks each editable section. Each copy is a separate instance
                                // because a view can belong to only one parent.
                                Text = "\uf044",
                                FontSize = 18,
                                HorizontalOptions = LayoutOptions.End,
                                HorizontalTextAlignment = TextAlignment.End,
                                VerticalOptions = LayoutOptions.Start,
                                TextColor = StyleHelper.ButtonGreen,
                            }
                        }
                        }.Apply(a=>
                        {
                            // The recognizer is attached to the padded stack around the glyph, not
                            // to the glyph label. The whole padded area therefore responds, and
                            // one tap raises NavigateFromEditSymbolTap_Tapped on the view model.
                            TapGestureRecognizer tap = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                            tap.Tapped += _vm.NavigateFromEditSymbolTap_Tapped;
                            a.GestureRecognizers.Add(tap);
                        })
                    }
                    },
                  new StackLayout
                    {
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.PayfromAccount,StyleHelper.TransactionTableDate,iDetailSpacing).Apply(b=>
                        {
                        	// Pay-from row: a bold caption at iDetailSpacing width, then the label
                        	// created for PendingTrans.AccountNamewMask.
                        	b.FontAttributes = FontAttributes.Bold;
                        }),
                        WUHelper.CreateLabel("PendingTrans.AccountNamewMask",StyleHelper.HeadlineTableLabel)
                    }
                    },
                  ScheduleTransferHelpers.GetGreyLine(iScreenWidth),
                  new StackLayout
                    {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                      new StackLayout
                      {
                        // Receiver block, also fixed at 295 wide. It holds the receiver name row
                        // and the expected payout location row.
                        Padding=new Thickness(0),
                        Orientation = StackOrientation.Vertical,
                        WidthRequest = 295,
                      Children =
                      {
                        ScheduleTransferHelpers.BuildVariableStack("",ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Receiver,StyleHelper.TransactionTableDate,iDetailSpacing).Apply(b=>
                        {
                        	// The caption starts as the Receiver resource text. The binding set
                        	// next replaces it with the view model's ReceiverText once the binding
                        	// applies.
                        	b.FontAttributes = FontAttributes.Bold;
                            b.SetBinding(Label.TextProperty, "ReceiverText");
                        }) ,WUHelper.CreateLabel("PendingTrans.Receiver.ReceiverName",StyleHelper.HeadlineTableLabel)),
                        ScheduleTransferHelpers.BuildVariableStack("",ScheduleTransferHelpers.CreatePrefixLabel(
                            _vm.IsInternational
                                ? WesternUnionResources.ExpectedPayoutLocationForeign
                                : WesternUnionResources.ExpectedPayoutLocation,
                            StyleHelper.TransactionTableDate, iDetailSpacing).Apply(b =>
                        {
                        	// The caption text was chosen at build time from _vm.IsInternational,
                        	// not bound. It follows a change in that flag only when the page
                        	// appears again and rebuilds.
                        	b.FontAttributes = FontAttributes.Bold;
                        }), WUHelper.CreateLabel("PendingTrans.Receiver.ReceiverDestination",StyleHelper.HeadlineTableLabel))
                      }},
                          new StackLayout
                        {
                        Padding=new Thickness(15,0),
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Children =
                           {
                             new FontAwesome5Label
                             {
                                Text = "\uf044",
                                FontSize = 18,
                                HorizontalOptions = LayoutOptions.End,
                                HorizontalTextAlignment = TextAlignment.End,
                                VerticalOptions = LayoutOptions.Start,
                                TextColor = StyleHelper.ButtonGreen,
                            }
                        }
                        }.Apply(a=>
                        {
                            // The receiver edit tap goes to NavigatetoEditSymbolTap_Tapped, a
                            // different handler from the sender block's
                            // NavigateFromEditSymbolTap_Tapped.
                            TapGestureRecognizer tap = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                            tap.Tapped += _vm.NavigatetoEditSymbolTap_Tapped;
                            a.GestureRecognizers.Add(tap);
                        })
                    }
                    },
                  ScheduleTransferHelpers.GetGreyLine(iScreenWidth),
                  new StackLayout
                    {
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        ScheduleTransferHelpers.BuildVariableStack("",
                        ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Sender,StyleHelper.TransactionTableDate,iDetailSpacing).Apply(b=>
                        {
                        	// Notification rows: the first pairs a bold Sender caption with
                        	// SenderSMSNotify and carries the section's edit glyph. The row after
                        	// it has no glyph of its own.
                        	b.FontAttributes = FontAttributes.Bold;
                        }) ,WUHelper.CreateLabel("SenderSMSNotify",StyleHelper.HeadlineTableLabel)),
                          new StackLayout
                        {
                        Padding=new Thickness(15,0),
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Children =
                           {
                             new FontAwesome5Label
                             {
                                Text = "\uf044",
                                FontSize = 18,
                                HorizontalOptions = LayoutOptions.End,
                                HorizontalTextAlignment = TextAlignment.End,
                                VerticalOptions = LayoutOptions.Start,
                                TextColor = StyleHelper.ButtonGreen,
                            }
                        }
                        }.Apply(a=>
                        {
                            TapGestureRecognizer tap = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                            // One tap calls NavigateSenderNotificationSymbolTap_Tapped on the view
                            // model.
                            tap.Tapped += _vm.NavigateSenderNotificationSymbolTap_Tapped;
                            a.GestureRecognizers.Add(tap);
                        })
                    }
                    },
                  new StackLayout
                    {
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        ScheduleTransferHelpers.BuildVariableStack("",
                        ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Notification,StyleHelper.TransactionTableDate,iDetailSpacing).Apply(b=>
                        {
                        	// Notification caption paired with SenderEmailNotify, in a row without
                        	// an edit glyph.
                        	b.FontAttributes = FontAttributes.Bold;
                        }) ,WUHelper.CreateLabel("SenderEmailNotify",StyleHelper.HeadlineTableLabel))
                    }
                    },
                  ScheduleTransferHelpers.GetGreyLine(iScreenWidth),
                  new StackLayout
                    {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0),
                    Children =
                    {
                      new StackLayout
                      {
                        // This row holds two validation stacks side by side, each 295 wide. One
                        // shows test question and answer and is visible through
                        // IsTestQuestionAndAnswerVisible. The other shows a receiver name with a
                        // Validation caption and is visible through IsValidIdVisible. The view
                        // model's flags decide which of them appear next to the edit glyph.
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(0),
                      Children =
                      {
                      ScheduleTransferHelpers.BuildVariableStack("",
                        ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.TestQuestion,StyleHelper.TransactionTableDate,iDetailSpacing).Apply(b=>
                        {
                        	// Only the question caption is made bold. The Answer caption below
                        	// keeps its style's weight.
                        	b.FontAttributes = FontAttributes.Bold;
                        }) ,WUHelper.CreateLabel("PendingTrans.ReceiverValidation.TestQuestion",StyleHelper.HeadlineTableLabel)),
                        ScheduleTransferHelpers.BuildVariableStack("",
                        ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Answer,StyleHelper.TransactionTableDate,iDetailSpacing),
                        WUHelper.CreateLabel("PendingTrans.ReceiverValidation.TestAnswer",StyleHelper.HeadlineTableLabel)),
                        }}.Apply(a=> { a.Spacing = 10; a.WidthRequest = 295; }).Apply(a=> { a.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTestQuestionAndAnswerVisible")); }),
                        new StackLayout
                        {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(0),
                        Children =
                        {
                    ScheduleTransferHelpers.BuildVariableStack("",ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Receiver,StyleHelper.TransactionTableDate,iDetailSpacing).Apply(b=>
                    {
                    	// As in the receiver block, the bound ReceiverText replaces the constant
                    	// Receiver caption once the binding applies.
                    	b.FontAttributes = FontAttributes.Bold;
                        b.SetBinding(Label.TextProperty, "ReceiverText");
                    }) ,WUHelper.CreateLabel("PendingTrans.ReceiverValidation.ValidationName",StyleHelper.HeadlineTableLabel)),
                        ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.Validation,StyleHelper.TransactionTableDate,iDetailSpacing).Apply(b=>
                        {
                        	// The Validation caption stands alone in this stack, with no value
                        	// label paired to it.
                        	b.FontAttributes = FontAttributes.Bold;
                        })
                        }}.Apply(a=> { a.Spacing = 10; a.WidthRequest = 295; }).Apply(a => { a.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsValidIdVisible")); }),
                          new StackLayout
                        {
                        Padding=new Thickness(15,0),
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Children =
                           {
                             new FontAwesome5Label
                             {
                                // The glyph stack's own visibility comes from
                                // IsReceiverValidationStackVisible, so the section's edit glyph is
                                // shown or hidden by that flag.
                                Text = "\uf044",
                                FontSize = 18,
                                HorizontalOptions = LayoutOptions.End,
                                HorizontalTextAlignment = TextAlignment.End,
                                VerticalOptions = LayoutOptions.Start,
                                TextColor = StyleHelper.ButtonGreen,
                            }
                        }
                        }.Apply(a => { a.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReceiverValidationStackVisible")); }).Apply(a=>
                        {
                            // A tap on the visible glyph stack calls
                            // NavigateReceiverValidationSymbolTap_Tapped.
                            TapGestureRecognizer tap = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                            tap.Tapped += _vm.NavigateReceiverValidationSymbolTap_Tapped;
                            a.GestureRecognizers.Add(tap);
                        })
                    }
                    },
                  ScheduleTransferHelpers.GetGreyLine(iScreenWidth),
                  new StackLayout
                    {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                      new StackLayout
                      {
                      // Service type block: a bold caption with the PendingTrans.ServiceType
                      // value, then a row whose blank caption indents ServiceNote under that
                      // value.
                      Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(0),
                      Children =
                      {
                        ScheduleTransferHelpers.BuildVariableStack("",ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.ServiceTypeFootnote,StyleHelper.TransactionTableDate,iDetailSpacing).Apply(b=>
                        {
                        	b.FontAttributes = FontAttributes.Bold;
                        }),
                            WUHelper.CreateLabel("PendingTrans.ServiceType",StyleHelper.HeadlineTableLabel)),
                        ScheduleTransferHelpers.BuildVariableStack("",ScheduleTransferHelpers.CreatePrefixLabel(" ",StyleHelper.HeadlineTableLabel,iDetailSpacing)
                            ,new AppLabel {Text = WesternUnionResources.ServiceNote, LineBreakMode = LineBreakMode.WordWrap, Style = StyleHelper.HeadlineTableLabel }.Apply(c =>
                            {
                                // Only the note label is bound to
                                // IsDomesticDisclosureStackVisible. The blank caption beside it
                                // stays in the layout when the note is hidden.
                                c.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDomesticDisclosureStackVisible"));
                            }) )
                    }}.Apply(a=> { a.WidthRequest = 295; }),
                          new StackLayout
                        {
                        Padding=new Thickness(15,0),
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Children =
                           {
                             new FontAwesome5Label
                             {
                                // This edit glyph is shown or hidden through
                                // IsServiceStackVisible, which is set on its enclosing stack.
                                Text = "\uf044",
                                FontSize = 18,
                                HorizontalOptions = LayoutOptions.End,
                                HorizontalTextAlignment = TextAlignment.End,
                                VerticalOptions = LayoutOptions.Start,
                                TextColor = StyleHelper.ButtonGreen,
                            }
                        }
                        }.Apply(a=> { a.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsServiceStackVisible")); }).Apply(a=>
                        {
                            // One tap calls NavigateServiceSymbolTap_Tapped on the view model.
                            TapGestureRecognizer tap = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                            tap.Tapped += _vm.NavigateServiceSymbolTap_Tapped;
                            a.GestureRecognizers.Add(tap);
                        })
                    }
                    },
                  ScheduleTransferHelpers.GetGreyLine(iScreenWidth),
                    //Money Stuffs
                    new StackLayout
                      {
                      Padding = new Thickness(0),
                      Orientation = StackOrientation.Horizontal, Children =
                      {
                        new AppLabel
                        {
                          // The Transaction details heading is 295 wide like the section bodies,
                          // so its edit glyph lines up with the other glyphs at the end of the
                          // row.
                          Style = StyleHelper.TransactionTableDate,
                            WidthRequest = 295,
                          Text = WesternUnionResources.TransactionDetails
                        },
                          new StackLayout
                        {
                        Padding=new Thickness(15,0),
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Children =
                           {
                             new FontAwesome5Label
                             {
                                Text = "\uf044",
                                FontSize = 18,
                                HorizontalOptions = LayoutOptions.End,
                                HorizontalTextAlignment = TextAlignment.End,
                                VerticalOptions = LayoutOptions.Start,
                                TextColor = StyleHelper.ButtonGreen,
                            }
                        }
                        }.Apply(a=>
                        {
                            // The tap calls NavigateTransactionTap_Tapped. Below this row, four
                            // rows pair a left caption with a right-aligned value from
                            // CreateLabelLayoutEndAndExpand: amount, fees, taxes and discount. The
                            // shaded total row follows them.
                            TapGestureRecognizer tap = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                            tap.Tapped += _vm.NavigateTransactionTap_Tapped;
                            a.GestureRecognizers.Add(tap);
                        })
                    }
                      },
                    new StackLayout
                      {
                      Padding= new Thickness(10),
                      Orientation = StackOrientation.Vertical,
                      Children =
                      {
                        ScheduleTransferHelpers.BuildVariableStack("",new AppLabel
                        {
                        Style = StyleHelper.HeadlineTableLabel,
                        Text = WesternUnionResources.TransferAmount, HorizontalOptions = LayoutOptions.StartAndExpand
                        },
                        WUHelper.CreateLabelLayoutEndAndExpand("SendingAmountText",StyleHelper.HeadlineTableLabel)),
                        ScheduleTransferHelpers.BuildVariableStack("",new AppLabel
                        {
                        Style = StyleHelper.HeadlineTableLabel
                        ,Text = WesternUnionResources.TransferFees, HorizontalOptions = LayoutOptions.StartAndExpand
                        },
                        WUHelper.CreateLabelLayoutEndAndExpand("SendingFeesText",StyleHelper.HeadlineTableLabel)),
                        ScheduleTransferHelpers.BuildVariableStack("",new AppLabel
                        {
                        Style = StyleHelper.HeadlineTableLabel
                        ,Text = WesternUnionResources.TransferTaxes, HorizontalOptions = LayoutOptions.StartAndExpand
                        },
                        WUHelper.CreateLabelLayoutEndAndExpand("SendingTaxesText",StyleHelper.HeadlineTableLabel)),
                        ScheduleTransferHelpers.BuildVariableStack("",new AppLabel
                        {
                        Style = StyleHelper.HeadlineTableLabel,
                        Text=WesternUnionResources.PromotionDiscount,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                        },
                        WUHelper.CreateLabelLayoutEndAndExpand("SendingDiscountsText",StyleHelper.HeadlineTableLabel))}},
                    ScheduleTransferHelpers.BuildVariableStack("",new AppLabel
                        {
                        Style = StyleHelper.TransactionTableDate,
                        Text = WesternUnionResources.TotalCaps, HorizontalOptions = LayoutOptions.StartAndExpand
                        },
                        WUHelper.CreateLabelLayoutEndAndExpand("SendingTotalText",StyleHelper.TransactionTableDate)).Apply(a=>
                      {
                        // The total row is set apart by a very light grey fill and 10 by 5
                        // padding. It uses the TransactionTableDate style for both caption and
                        // value, while the rows above use HeadlineTableLabel.
                        a.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
                        a.Padding = new Thickness(10,5);
                      }),
                  #region Exchange rate
                  new StackLayout
                  {
                  Children =
                  {
                  new StackLayout
                  {Padding= new Thickness(0),
                  Children =
                  {
                  ScheduleTransferHelpers.CreatePrefixLabel(WesternUnionResources.ExchangeRate,StyleHelper.TransactionTableDate,iDetailSpacing).Apply(b=>
                  {
                      // The ExchangeRate resource is only the starting text, and the binding to
                      // ExchangeRateText replaces it. The enclosing stack is made horizontal with
                      // spacing 70 after construction, and is shown only while
                      // IsExchangeRateStackVisible is true. Its right side stacks the value above
                      // the ExchangeRateNotice, which is fixed at 100 wide.
                      b.SetBinding(Label.TextProperty, "ExchangeRateText");
                  })
                  }},
                  new StackLayout
                  {
               Padding = new Thickness(0), Orientation = StackOrientation.Vertical,
                  HorizontalOptions = LayoutOptions.EndAndExpand,
                  Children =
                   {
                  WUHelper.CreateLabelLayoutEndAndExpand("ExchangeRate",StyleHelper.HeadlineTableLabel),
                  new AppLabel
                    {
                      Text = WesternUnionResources.ExchangeRateNotice, Style = StyleHelper.HeadlineTableLabel,
                      MinimumWidthRequest = 100, WidthRequest = 100
                    }
                  }
                  },
                  }
              }.Apply(a=> { a.Padding= new Thickness(0); a.Spacing = 70; a.Orientation = StackOrientation.Horizontal; a.SetBinding(VisualElement.IsVisibleProperty, "IsExchangeRateStackVisible"); }),
                  #endregion
                  ScheduleTransferHelpers.GetGreyLine(iScreenWidth),
                new StackLayout
                      {
                      Padding= new Thickness(0),
                      Orientation = StackOrientation.Vertical,
                      Children =
                      {
                        ScheduleTransferHelpers.BuildVariableStack("",new AppLabel
                        {
                        Style = StyleHelper.TransactionTableDate,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                        }.Apply(a=>
                        {
                            // Receiving side: the captions come from the TransferAmountText,
                            // OtherFeeText and TotalToReceiverText bindings rather than fixed
                            // resources. They pair with ReceivingAmountText, ReceivingFeesText and
                            // ReceivingTotalText. Only the amount value is given an automation
                            // label.
                            a.SetBinding(Label.TextProperty, "TransferAmountText");
                        }),
                        WUHelper.CreateLabelLayoutEndAndExpand("ReceivingAmountText",StyleHelper.HeadlineTableLabel,AutomationLabelResources.WesternUnion_SendMoney_Confirmation_TransferAmount)),

                        ScheduleTransferHelpers.BuildVariableStack("",new AppLabel
                        {
                        Style = StyleHelper.TransactionTableDate,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                        }.Apply(a=>
                        {
                            // This caption has no static text, so it stays empty until
                            // OtherFeeText supplies a value.
                            a.SetBinding(Label.TextProperty, "OtherFeeText");
                        }),
                        WUHelper.CreateLabelLayoutEndAndExpand("ReceivingFeesText",StyleHelper.HeadlineTableLabel)),

                        ScheduleTransferHelpers.BuildVariableStack("",new AppLabel
                        {
                        Style = StyleHelper.TransactionTableDate,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                        }.Apply(a=>
                        {
                            // The receiving total uses the same caption style as the other
                            // receiving rows, with no separate shading.
                            a.SetBinding(Label.TextProperty, "TotalToReceiverText");
                        }),
                        WUHelper.CreateLabelLayoutEndAndExpand("ReceivingTotalText",StyleHelper.HeadlineTableLabel))}
                      },
                new StackLayout
                  {
                  Padding = new Thickness(0),
                  Children =
                  {
                    new AppLabel
                    {
                    // The text comes entirely from the ReceiverMayReceiveLess binding, because the
                    // label has no static text of its own.
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = StyleHelper.TransactionTableSecondaryLine,
                    AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_ReceiverMayReceiveLess
                    }.Apply(a=> { a.SetBinding(Label.TextProperty, "ReceiverMayReceiveLess"); })
                  }
                  },
                  #region Disclosure
                  new StackLayout
                  {
                   Padding=new Thickness(0,5,0,10),
                    Spacing = 15,
                    Orientation = StackOrientation.Vertical,
                    Children=
                    {
                      new AppLabel
                      {
                        // The Important notice heading and its long text are static resources,
                        // each tagged with its own AutomationId.
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.TransactionTableDate,
                        FontAttributes = FontAttributes.Bold,
                        Text = WesternUnionResources.ImportantNoticeText,
                        AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_ImportantNotice_Title
                      },
                      new AppLabel
                        {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.TransactionTableSecondaryLine,
                        Text = WesternUnionResources.ImportantNoticeLongText,
                        AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_ImportantNotice_Text
                        },
                    }
                  },
                   new StackLayout
                  {
                   Padding=new Thickness(0,5,0,10),
                  Spacing = 15,
                    Orientation = StackOrientation.Vertical,
                    Children=
                    {
                      new AppLabel
                        {
                        // Static footer line with its own AutomationId.
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = StyleHelper.TransactionTableSecondaryLine,
                        Text = WesternUnionResources.FinancialCompaniesFooter,
                        AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_FinancialCompaniesFooter
                        },
                    }
                  },
                  #endregion
                  ScheduleTransferHelpers.GetGreyLine(iScreenWidth),//hr
                  #region Disclaimer
                  // Protect self from fraud
                  new AppLabel
                  {
                  Text = WesternUnionResources.ProtectYourselfFromFraud,
                  Style = StyleHelper.TransactionTableSecondaryLine,
                  AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_ProtectYourself_Title
                  },
                  new AppLabel
                  {
                  Text = WesternUnionResources.ProtectYourselfFromFraudSection1,
                  Style = StyleHelper.TransactionTableSecondaryLine,
                  AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_ProtectYourself_Text1
                  },
                  new AppLabel
                  {
                  Text = WesternUnionResources.ProtectYourselfFromFraudSection2,
                  Style = StyleHelper.TransactionTableSecondaryLine,
                  AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_ProtectYourself_Text2
                  },
                  new URLLabel
                  {
                  UrlContent = new UrlClickableContent
                  {
                  Content = WesternUnionResources.ProtectYourselfFromFraudSection3,
                  Links = new List<UrlRange>{
                    new UrlRange
                    {
                      // Each UrlRange marks a span of the content as clickable. Start is the first
                      // culture-sensitive match of the link text in
                      // ProtectYourselfFromFraudSection3, and Length is that text's length. For
                      // content "Call ABC now" and link text "ABC", Start is 5 and Length is 3. If
                      // the text is absent, IndexOf returns -1.
                      Link = WesternUnionResources.ProtectYourselfFromFraudTele,
                      Start = WesternUnionResources.ProtectYourselfFromFraudSection3.IndexOf(WesternUnionResources.ProtectYourselfFromFraudTele, StringComparison.CurrentCulture),
                      Length = WesternUnionResources.ProtectYourselfFromFraudTele.Length,
                    },
                     new UrlRange
                      {
                    Link = WesternUnionResources.ProtectYourselfFromFraudURL,
                      Start = WesternUnionResources.ProtectYourselfFromFraudSection3.IndexOf(WesternUnionResources.ProtectYourselfFromFraudURL, StringComparison.CurrentCulture),
                      Length = WesternUnionResources.ProtectYourselfFromFraudURL.Length,
                    },
                  }
                  },
                  Style = StyleHelper.TransactionTableSecondaryLine,
                  AutomationId= AutomationLabelResources.WesternUnion_SendMoney_Confirmation_ProtectYourself_Text3
                  }.Apply(c => c.ClickedUrl += RalreLia.Helpers.URLLabelHelper.GlobalURLLabel_ClickedUrl),
                  #endregion

                  new StackLayout
                  {
                    Padding=new Thickness(0,10,0,0),
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                    new AppLabel {Text = WesternUnionResources.SendCertify3, LineBreakMode = LineBreakMode.WordWrap, Style = StyleHelper.TransactionTableSecondaryLine, HorizontalOptions=LayoutOptions.StartAndExpand,
                    AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_HaveReadFraud_Title
                    },
                    //This next State of the I Agree text, so that it can error
                    new StackLayout
                    {
                      Orientation = StackOrientation.Horizontal,
                      Padding = new Thickness(0,5,0,5),
                      Spacing = 10,
                      Children=
                      {
                        WUHelper.CheckMarkSelectionStack("IsHaveReadFraudCheckmarkVisible", "IsHaveReadFraudSelectedCheckmarkVisible", AutomationLabelResources.WesternUnion_SendMoney_Confirmation_HaveReadFraud_AgreeCheck).Apply(c =>
                        {
                          // First agreement checkmark: CheckMarkSelectionStack receives two view
                          // model property names and an automation id. The stack is aligned to the
                          // start of the row.
                          c.HorizontalOptions = LayoutOptions.Start;
                          TapGestureRecognizer tap = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                          // One tap calls NavigateHaveReadFraudTap_Tapped. The InLineErrorStack
                          // after this row shows IHaveReadFraudErrorText while
                          // IsIHaveReadFraudErrorTextVisible is set.
                          tap.Tapped += _vm.NavigateHaveReadFraudTap_Tapped;
                          c.GestureRecognizers.Add(tap);
                        }),
                        new AppLabel
                        {
                          Text = WesternUnionResources.IAgreeText,
                          Style = StyleHelper.TransactionTableSecondaryLine,
                          VerticalOptions = LayoutOptions.Center
                        }
                      }
                    },
                     WUHelper.InLineErrorStack("IHaveReadFraudErrorText","IsIHaveReadFraudErrorTextVisible")
                    }
                  },
                  ScheduleTransferHelpers.GetGreyLine(iScreenWidth),//hr

                  new StackLayout
                    {
                      Padding=new Thickness(0),
                      Spacing = 0,
                      Orientation = StackOrientation.Vertical,
                      Children=
                      {
                          new URLLabel
                          {
                          // The certification text carries four links. Each link's destination and
                          // the phrase searched for in SendCertify are separate resources.
                          UrlContent = new UrlClickableContent
                          {
                          Content = WesternUnionResources.SendCertify,
                          Links = new List<UrlRange>
                          {
                        new UrlRange
                        {
                        // For the privacy link, Start and Length come from
                        // SendCertifyWUPrivacyURLSearchText, while Link uses
                        // SendCertifyOnlinePrivacyURL. The other three ranges follow the same
                        // pattern with their own search-text and link resources.
                        Link = WesternUnionResources.SendCertifyOnlinePrivacyURL,
                        Start = WesternUnionResources.SendCertify.IndexOf(WesternUnionResources.SendCertifyWUPrivacyURLSearchText, StringComparison.CurrentCulture),
                        Length =  WesternUnionResources.SendCertifyWUPrivacyURLSearchText.Length,

                        },
                        new UrlRange
                        {
                        Link = WesternUnionResources.SendCertifyTermsAndConditionURL,
                        Start = WesternUnionResources.SendCertify.IndexOf(WesternUnionResources.SendCertifyWUTermsAndConditionsSearchText, StringComparison.CurrentCulture),
                        Length =  WesternUnionResources.SendCertifyWUTermsAndConditionsSearchText.Length,
                        },
                        new UrlRange
                        {
                        Link = WesternUnionResources.SendCertifyMyWuTermsURL,
                        Start = WesternUnionResources.SendCertify.IndexOf(WesternUnionResources.SendCertifyMyWuTermsText, StringComparison.CurrentCulture),
                        Length =  WesternUnionResources.SendCertifyMyWuTermsText.Length,
                        },
                        new UrlRange
                        {
                        Link = WesternUnionResources.SendCertifyESignDisclosureURL,
                        Start = WesternUnionResources.SendCertify.IndexOf(WesternUnionResources.SendCertifyWUESignDisclosureSearchText, StringComparison.CurrentCulture),
                        Length =  WesternUnionResources.SendCertifyWUESignDisclosureSearchText.Length,
                        }
                          }
                          },
                          Style = StyleHelper.TransactionTableSecondaryLine,
                          LineBreakMode = LineBreakMode.WordWrap,
                          HorizontalOptions=LayoutOptions.StartAndExpand,
                          AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_CertifyText
                          }.Apply(c=>
                            {
                                // Both URL labels on the page hand clicks to
                                // URLLabelHelper.GlobalURLLabel_ClickedUrl.
                                c.ClickedUrl += RalreLia.Helpers.URLLabelHelper.GlobalURLLabel_ClickedUrl;
                            }),
                  //This next State of the I Agree text, so that it can error
                    new StackLayout
                    {
                      Orientation = StackOrientation.Horizontal,
                      Padding = new Thickness(0,0,0,5),
                      Spacing = 10,
                      Children=
                      {
                        WUHelper.CheckMarkSelectionStack("IsHaveReadCheckmarkVisible", "IsHaveReadSelectedCheckmarkVisible", AutomationLabelResources.WesternUnion_SendMoney_Confirmation_CertifyText_AgreeCheck).Apply(c =>
                        {
                          // Second agreement checkmark, wired like the first but with its own
                          // property names and automation id.
                          c.HorizontalOptions = LayoutOptions.Start;
                          TapGestureRecognizer tap = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                          // One tap calls NavigateHaveReadAndAgreeTap_Tapped. The InLineErrorStack
                          // after this row uses IHaveReadAndAgreeErrorText and
                          // IsIHaveReadAndAgreeTextVisible.
                          tap.Tapped += _vm.NavigateHaveReadAndAgreeTap_Tapped;
                          c.GestureRecognizers.Add(tap);
                        }),
                        new AppLabel
                        {
                          Text = WesternUnionResources.IAgreeText,
                          Style = StyleHelper.TransactionTableSecondaryLine,
                          VerticalOptions = LayoutOptions.Center
                        }
                      }
                    },
                    WUHelper.InLineErrorStack("IHaveReadAndAgreeErrorText","IsIHaveReadAndAgreeTextVisible")
                      }
                    },
                  ScheduleTransferHelpers.GetGreyLine(iScreenWidth),//hr

                   StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.AgreeAndSendButton,"AgreeAndSendButton",StyleHelper.ButtonLabel,null).Apply(a=>
                   {
                       // This is the page's own handler, which starts the send. Every other button
                       // and tap goes to the view model.
                       a.BlockingClicked += AgreeAndSendButton_BlockingClicked;
                       a.HorizontalOptions = LayoutOptions.StartAndExpand;
                       // The button is as wide as the screen width captured in the constructor.
                       // Its height of 35 matches the Modify and Cancel buttons.
                       a.WidthRequest = iScreenWidth;
                       a.HeightRequest = 35;
                   }),
                   StyleHelper.WhiteButtonRoundedBorder(WesternUnionResources.ModifyButton,"ModifyButton",StyleHelper.GreenButtonLabel).Apply(a=>
                   {
                       // Modify is handled by ModifyButton_BlockingClicked on the view model.
                       a.BlockingClicked += _vm.ModifyButton_BlockingClicked;
                       a.HorizontalOptions = LayoutOptions.StartAndExpand;
                       a.WidthRequest = iScreenWidth;
                       a.HeightRequest = 35;
                   }),
                   StyleHelper.WhiteButtonRoundedBorder(WesternUnionResources.Cancel,"CancelButton",StyleHelper.GreenButtonLabel).Apply(a=>
                   {
                       // Same handler as the toolbar Cancel item.
                       a.BlockingClicked += _vm.Toolbar_Clicked;
                       a.HorizontalOptions = LayoutOptions.StartAndExpand;
                       a.WidthRequest = iScreenWidth;
                       a.HeightRequest = 35;
                   }),

					new StackLayout
					{
						Padding = new Thickness(0, 20),
						Spacing = 0,
						Children =
						{
							new Image
							{
								// The image sits in a stack padded 20 units above and below.
								Source = Constants.WUPrimaryImage,
								VerticalOptions = LayoutOptions.StartAndExpand,
								HorizontalOptions = LayoutOptions.Start,
							},
						}
					},

                  new StackLayout
                    {
                      Spacing = 15,
                      Padding=new Thickness(0,5,0,10),
                      Orientation = StackOrientation.Vertical,
                      Children =
                      {
                            new AppLabel
                    {
                      // Three static footnotes, each tagged with its own AutomationId.
                      HorizontalOptions = LayoutOptions.StartAndExpand,
                      Style = StyleHelper.HeadlineTableLabel,
                      Text = WesternUnionResources.Footnote1,
                      AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_Footnote1
                    },
                    new AppLabel
                    {
                      HorizontalOptions = LayoutOptions.StartAndExpand,
                      Style = StyleHelper.HeadlineTableLabel,
                      Text = WesternUnionResources.Footnote2,
                      AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_Footnote2
                    },
                    new AppLabel
                    {
                      HorizontalOptions = LayoutOptions.StartAndExpand,
                      Style = StyleHelper.HeadlineTableLabel,
                      Text = WesternUnionResources.Footnote3,
                      AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Confirmation_Footnote3
                    },
                      }
                    },
				  WUHelper.WUFooter(),
				  new Image
				  {
					  Source = Constants.LogoFileName,
					  VerticalOptions = LayoutOptions.StartAndExpand,
					  Scale = .7,
					  HorizontalOptions = LayoutOptions.Center,
				  },
                }
            };

            // Receipt is added after the banner, so it follows the NotAReceipt text inside the
            // grey container.
            receiptContainer.Children.Add(Receipt);

            // A vertical ScrollView with FillAndExpand gives the tall receipt a scrollable area
            // inside the RelativeLayout.
            return new ScrollView { Orientation = ScrollOrientation.Vertical, VerticalOptions = LayoutOptions.FillAndExpand, Content = receiptContainer };
        }
        #endregion

        #region Events
        /// <summary>
        /// As an async void event handler it returns to the event source at the first incomplete
        /// await. The send result arrives later through MoneySent or OnApiGeneralError.
        /// </summary>
        async void AgreeAndSendButton_BlockingClicked(object sender, EventArgs e)
        {
            // The view model builds the request. When it returns null, nothing else happens here:
            // no client is created and no loading page is shown.
            request = _vm.AgreeAndSendButton_BlockingClicked();
            if (request != null)
            {
                // The new client receives this page, whose OnApiGeneralError and StopLoading
                // members it can call.
                client = new WesternUnionClient(this);
                // The title is assigned before the loading page is shown, so the Sending text is
                // already in place when it appears.
                Helpers.LoadingPageTitle.Title = WesternUnionResources.Sending;
                // StopLoading, called from MoneySent and from OnApiGeneralError, hides this
                // loading page again.
                DependencyService.Get<RalreLia.Interfaces.ILoadingPageService>().ShowLoadingPage();
                // MoneySent is passed as the callback for a successful send.
                await client.SendCommit(MoneySent, request, false);
            }
        }
        #endregion

        #region Interface
        /// <summary>
        /// Success callback given to SendCommit. It hides the loading page first, then awaits the
        /// toast, and only after the toast completes hands the response to the view model's
        /// ShowConfirmation.
        /// </summary>
        internal async void MoneySent(Services.Api<Bank.Online.WesternUnion.CompleteSendMoneyTransferResponse> message, Bank.Online.WesternUnion.CompleteSendMoneyTransferResponse response)
        {
            StopLoading();
            // ShowToast receives the submitted title, the success message and 3.5.
            await new ToastHelper().ShowToast(AppResources.ToastSubmitted, WesternUnionResources.SendSuccessMessage, 3.5);
            // ShowConfirmation is awaited, so this callback completes only after the view model's
            // confirmation step does.
            await _vm.ShowConfirmation(response);
        }

        /// <summary>
        /// Failure path: it hides the loading page and refreshes the session nonce. It starts no
        /// message or navigation itself.
        /// </summary>
        public void OnApiGeneralError(Services.Api<Bank.Online.WesternUnion.CompleteSendMoneyTransferResponse> message, Bank.Online.WesternUnion.CompleteSendMoneyTransferResponse response)
        {
            StopLoading();
            // The response is cast to SendMoneyTransferResponse to read Nonce. When Nonce is null,
            // ?? keeps the current SessionCache.WUNonce; otherwise the returned nonce replaces it.
            SessionCache.WUNonce = ((Bank.Online.WesternUnion.SendMoneyTransferResponse)response).Nonce ?? SessionCache.WUNonce;
        }

        /// <summary>
        /// ILoadingSpinner member that hides the loading page shown by
        /// AgreeAndSendButton_BlockingClicked.
        /// </summary>
        public void StopLoading()
        {
            // ILoadingPageService is resolved through DependencyService on each call rather than
            // cached.
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }
        #endregion
    }
    #endregion
}

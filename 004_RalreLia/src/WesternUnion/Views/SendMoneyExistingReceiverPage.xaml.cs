/*
 * Builds, in code, a scrolling form for sending money to a receiver already on file, and passes
 * its taps and entries to the SendMoneyExistingReceiverViewModel held as the binding context. The
 * constructor creates the view model and the Cancel toolbar item. The first OnAppearing builds the
 * layout and subscribes to a "Receiver Updated" message that rebuilds it. Controls bind to
 * view-model properties by string path, so renaming a view-model property stops the matching
 * binding from updating. The Next button and the second amount layout's entries send an init
 * request through WesternUnionClient, and the callbacks either hand the response to the view model
 * or write the returned amounts back into it.
 */
using Bank.Online.WesternUnion;
using System;
using RalreLia.CustomRenderers;
using RalreLia.Services;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;
using RalreLia.Interfaces;

namespace RalreLia.WesternUnion.Views
{
    public partial class SendMoneyExistingReceiverPage : ContentPage, IApiGeneralError<SendMoneyTransferResponse>, ILoadingSpinner
    {
        /// <summary>
        /// Re-read from BindingContext on every access through an as-cast, so it is null before the
        /// constructor assigns BindingContext, or if BindingContext is later replaced with another
        /// type. Every event hookup in the constructor and BuildPage goes through it.
        /// </summary>
        private SendMoneyExistingReceiverViewModel _vm
        {
            get { return BindingContext as SendMoneyExistingReceiverViewModel; }
        }

        /// <summary>
        /// Guards OnAppearing so Init and BuildPage run only on the first appearance. Returning to
        /// this page from a pushed page therefore neither rebuilds the form nor adds a second
        /// message subscription.
        /// </summary>
        private bool hasAppeared;
        /// <summary>
        /// Read once at construction from App.ScreenSize; later size changes are not picked up.
        /// </summary>
        private double iScreenWidth;
        /// <summary>
        /// Screen width minus 40, matching the 20-unit left and right padding of the Next button's
        /// row so the button spans it. For example, a width of 375 gives 335.
        /// </summary>
        private double dButtonWidth;

        /// <summary>
        /// Holds the last request returned by the view model's Next_BlockingClicked. The Next
        /// button and both amount handlers overwrite it.
        /// </summary>
        private SendMoneyTransferRequest request;

        /// <summary>
        /// Order matters here: BindingContext must be assigned before the toolbar item's handler is
        /// wired through _vm. Otherwise _vm is null and the subscription throws a
        /// NullReferenceException.
        /// </summary>
        public SendMoneyExistingReceiverPage()
        {
            iScreenWidth = App.ScreenSize.Width;
            // Sets the back-button text that the navigation bar uses for this page.
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            hasAppeared = false;
            Title = WesternUnionResources.SendMoneyWUTitle;
            // The view model receives this page's Navigation object.
            BindingContext = new SendMoneyExistingReceiverViewModel(Navigation);
            // Toolbar item showing the Cancel text; its BlockingClicked event is handled entirely
            // by the view model's Toolbar_Clicked.
            AppToolbarItem buttonEdit = new AppToolbarItem
            {
                Text = WesternUnionResources.Cancel,
                StyleId = "WUCancel"
            };
            buttonEdit.BlockingClicked += _vm.Toolbar_Clicked;
            ToolbarItems.Add(buttonEdit);
            // Derived after iScreenWidth is set, since it depends on it.
            dButtonWidth = iScreenWidth - 40;
        }

        /// <summary>
        /// Subscribes this page to "Receiver Updated" messages whose sender type argument is
        /// object; MessagingCenter matches on that type, so Send must use object too. Each such
        /// message rebuilds the whole Content from scratch.
        /// </summary>
        private void Init()
        {
            MessagingCenter.Subscribe<object>(this, "Receiver Updated", (sender) =>
            {
                BuildPage();

            });
            hasAppeared = true;
        }

        /// <summary>
        /// Calls the base implementation first, then does one-time setup only on the first
        /// appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!hasAppeared) {
                Init();
                BuildPage();
            }
        }

        /// <summary>
        /// Creates a fresh control tree on every call and replaces Content, so the earlier controls
        /// and their handlers are dropped. From top to bottom it lays out: the green receiver
        /// header, a dark heading bar, the address, phone and account rows, two alternative amount
        /// rows, then the exchange-rate panel and the Next button. Bindings carry no source, so
        /// they all resolve against the inherited view-model BindingContext.
        /// </summary>
        private void BuildPage()
        {
            StackLayout MainStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            // The fixed width of 95 keeps the name and country column starting at the same
            // position whatever the label text.
            AppLabel lblButtonLabel = new AppLabel
            {
                Text = WesternUnionResources.Receiver,
                Style = StyleHelper.TransactionTableTitle,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                MinimumWidthRequest = 95,
                WidthRequest = 95
            };

            AppLabel lblName = new AppLabel
            {
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.Start,
            };
            // Uses the default binding mode for Label.Text, so the name is display-only.
            lblName.SetBinding(Label.TextProperty, new Binding("ReceiverName"));

            AppLabel lblCountry = new AppLabel
            {
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.Start,
            };
            lblCountry.SetBinding(Label.TextProperty, new Binding("ReceiverDestination"));


            StackLayout buttonLabelStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0,
                Padding = 0
            };
            buttonLabelStack.Children.Add(lblName);
            buttonLabelStack.Children.Add(lblCountry);

            // Icon glyph taken from a FontAwesome5 code point; it is white so it shows against the
            // green row background.
            FontAwesome5Label btnArrowIn = new FontAwesome5Label
            {
                Text = char.ConvertFromUtf32(0xF044),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                WidthRequest = 30
            };

            // The whole green row is the tap target, so tapping the label, the name or the icon
            // all raise NavigateTap_Tapped.
            StackLayout lookupDestinationButton = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = StyleHelper.ButtonGreen,
                Padding = new Thickness(20, 15, 20, 15),
                Orientation = StackOrientation.Horizontal,
                Children = { lblButtonLabel, buttonLabelStack, btnArrowIn }
            };
            TapGestureRecognizer lookupDestinationButtonTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            lookupDestinationButtonTap.Tapped += _vm.NavigateTap_Tapped;
            lookupDestinationButton.GestureRecognizers.Add(lookupDestinationButtonTap);
            MainStack.Children.Add(lookupDestinationButton);

            // Fixed 40-unit heading bar with static text and no tap handling.
            StackLayout lookupBottomBar = new StackLayout
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Padding = new Thickness(20, 5),
                Orientation = StackOrientation.Horizontal,
                Children = {
                            new AppLabel {
                                Text = WesternUnionResources.SenderAndTransactionDetails,
                                Style = StyleHelper.TransactionTableTitle,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            }}
            };
            MainStack.Children.Add(lookupBottomBar);

            // WUHelper builds the row from the binding paths given as strings. Each row gets its
            // own inline error stack, bound to that field's error text and visibility flag.
            StackLayout lookupAddressButton = WUHelper.LookupAddressStack(WesternUnionResources.Address, "Street", "CityStateZip", "AddressStyle", WUHelper.InLineErrorStack("AddressErrorText", "IsAddressErrorTextVisible"));
            TapGestureRecognizer lookupAddressButtonTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            lookupAddressButtonTap.Tapped += _vm.NavigateAddressTap_Tapped;
            lookupAddressButton.GestureRecognizers.Add(lookupAddressButtonTap);
            MainStack.Children.Add(lookupAddressButton);

            // The final argument binds the visibility of the phone row's selection part to
            // IsPhoneSelectionVisible.
            StackLayout lookupPhoneButton = WUHelper.LookupLabelStack(WesternUnionResources.Phone, "PhoneNumber", "PhoneStyle", WUHelper.InLineErrorStack("PhoneNumberErrorText", "IsPhoneNumberErrorTextVisible"), "IsPhoneSelectionVisible");
            TapGestureRecognizer lookupPhoneButtonTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            lookupPhoneButtonTap.Tapped += _vm.NavigatePhoneNumberTap_Tapped;
            lookupPhoneButton.GestureRecognizers.Add(lookupPhoneButtonTap);
            MainStack.Children.Add(lookupPhoneButton);

            // Shows the account and its balance display, with the same error-stack and
            // selection-visibility pattern as the phone row.
            StackLayout lookupAccountButton = WUHelper.LookupAccountStack(WesternUnionResources.FromAccount, "Account", "AccountBalanceDisplay", "AccountStyle", WUHelper.InLineErrorStack("AccountErrorText", "IsAccountErrorTextVisible"), "IsAccountSelectionVisible");
            TapGestureRecognizer lookupAccountButtonTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            lookupAccountButtonTap.Tapped += _vm.NavigateAccountTap_Tapped;
            lookupAccountButton.GestureRecognizers.Add(lookupAccountButtonTap);
            MainStack.Children.Add(lookupAccountButton);

            // Both amount layouts are built and added, and both bind to Amount and to the same
            // error properties. IsAmountV1Visible and IsAmountV2Visible decide which one shows.
            // Both entries' TextChanged handlers stay attached even when their row is hidden.
            StackLayout inputTransferAmountStack = AmountStack(WesternUnionResources.Amount, "Amount", WUHelper.InLineErrorStack("AmountErrorText", "IsAmountErrorTextVisible"));
            inputTransferAmountStack.SetBinding(IsVisibleProperty, new Binding("IsAmountV1Visible"));
            MainStack.Children.Add(inputTransferAmountStack);

            StackLayout inputTransferAmountStackV2 = AmountStackV2(WesternUnionResources.Amount, "Amount", "AmountMXN", WUHelper.InLineErrorStack("AmountErrorText", "IsAmountErrorTextVisible"));
            inputTransferAmountStackV2.SetBinding(IsVisibleProperty, new Binding("IsAmountV2Visible"));
            MainStack.Children.Add(inputTransferAmountStackV2);

            // The Next handler lives on the page rather than the view model, because the page
            // creates the client and receives the callbacks.
            AppButton btnNext = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.NextButton, "NextButton", StyleHelper.ButtonLabel);
            btnNext.BlockingClicked += NextButton_BlockingClicked1;
            btnNext.HorizontalOptions = LayoutOptions.StartAndExpand;
            btnNext.WidthRequest = dButtonWidth;
            btnNext.HeightRequest = 35;
            StackLayout buttonStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 10),
                Children = {
                            btnNext
                        }
            };

            // The exchange-rate text and the fixed notice under it are hidden together through
            // IsExchangeRateVisible on their shared stack.
            AppLabel sExchangeRate = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionDetailSubText,
                HorizontalTextAlignment = TextAlignment.End,
            };
            sExchangeRate.SetBinding(Label.TextProperty, new Binding("ExchangeRate"));

            StackLayout exchangeStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Children
                    = {
                        sExchangeRate,
                        new AppLabel
                        {
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            Style = StyleHelper.TransactionDetailSubText,
                            HorizontalTextAlignment = TextAlignment.End,
                            Text = WesternUnionResources.ExchangeRateNotice
                        }
                    }
            };

            exchangeStack.SetBinding(IsVisibleProperty, new Binding("IsExchangeRateVisible"));
            // Light-gray panel holding the padded exchange-rate block followed by the button row.
            // It is the last child of the white MainStack.
            StackLayout x = new StackLayout //whiteandgrayborderedexchange rate
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0,0,0,0),
                Spacing = 0,
                Children =
                {
                    new StackLayout{ //interior whitespace
                        Padding = new Thickness(20,20,20,20),
                        Children ={ exchangeStack}},
                    buttonStack
                }                
            };            
            MainStack.Children.Add(x);
            // Wraps everything in a vertical ScrollView so the form can scroll when it is taller
            // than the screen. The outer stack's light-gray background fills the space below the
            // white content.
            ScrollView scroller = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                Content = new StackLayout
                {
                    BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                    Padding = new Thickness(0, 0),
                    Spacing = 0,
                    Children =
                    {
                        MainStack
                    }
                }
            };

            Content = scroller;
        }

        /// <summary>
        /// The view model's Next_BlockingClicked builds the request. When it returns null, no
        /// request is sent and the page stays as is. On success, InitResults receives the response.
        /// </summary>
        private async void NextButton_BlockingClicked1(object sender, EventArgs e)
        {
            request = _vm.Next_BlockingClicked();
            if (request != null)
            {
                // The page is passed to the client; it implements
                // IApiGeneralError<SendMoneyTransferResponse> and ILoadingSpinner, whose members
                // OnApiGeneralError and StopLoading appear at the end of this class.
                WesternUnionClient wes = new WesternUnionClient(this);
                await wes.SendInit((m, r) => InitResults(m, r), request, true);
            }
        }

        /// <summary>
        /// Ignores the message and passes only the response to the view model's
        /// GotoServiceOptionsPage.
        /// </summary>
        internal void InitResults(Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response)
        {            
            _vm.GotoServiceOptionsPage(response);
        }

        /// <summary>
        /// Builds a single amount row from a label, a numeric entry and a currency-symbol label.
        /// With no errorStack the row is returned directly. With one, the row is wrapped in a
        /// vertical stack with zero spacing and the error stack directly beneath it.
        /// </summary>
        private StackLayout AmountStack(string sLabel, string sAmountBinding, StackLayout errorStack = null)
        {
            AppLabel LookupLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = sLabel
            };

            DoneEntry EntryField = new DoneEntry();
            EntryField.Placeholder = WesternUnionResources.Required;
            EntryField.PlaceholderColor = Color.FromHex(ColorResources.VeryLightGray);
            EntryField.Keyboard = Keyboard.Numeric;
            EntryField.HorizontalOptions = LayoutOptions.EndAndExpand;
            EntryField.Style = StyleHelper.InputScreenOptionInput;
            EntryField.HorizontalTextAlignment = TextAlignment.End;
            EntryField.AutomationId = AutomationLabelResources.WesternUnion_SendMoney_AmountTextBox;
            #pragma warning disable CS0618 // Type or member is obsolete
            EntryField.ClearButtonVisibility = ClearButtonVisibility.Never;
            // Entry.Text binds two-way by default, so typed text flows straight into the bound
            // view-model property.
            EntryField.SetBinding(Entry.TextProperty, new Binding(sAmountBinding));
            // Every keystroke goes to the view model. This row attaches no Unfocused or Completed
            // handler, so editing here never triggers an init request from the page.
            EntryField.TextChanged += _vm.SEntryField_TextChanged;

            AppLabel lblCurrency = new AppLabel
            {
                HorizontalOptions = LayoutOptions.End,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.End
            };
            lblCurrency.SetBinding(Label.TextProperty, new Binding("CurrencySymbol"));

            // The top padding defaults to 20. On Android it becomes 10 and the labels align to the
            // bottom of the row; on other platforms they are centered.
            int padding = 20;
            if (Device.RuntimePlatform == Device.Android)
            {
                lblCurrency.VerticalOptions = LayoutOptions.End;
                LookupLabel.VerticalOptions = LayoutOptions.End;
                padding = 10;
            } else
            {                
                lblCurrency.VerticalOptions = LayoutOptions.Center;
                LookupLabel.VerticalOptions = LayoutOptions.Center;
            }

                        
            // The two branches return the same horizontal row; they differ only in whether the
            // error stack is stacked below it.
            if (errorStack == null)
            {
                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(20, padding, 20, 20),
                    Children =
                    {
                        LookupLabel, EntryField, lblCurrency
                    }
                };
            } else
            {
                return new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(20, padding, 20, 20),
                    Spacing = 0,
                    Children =
                    {
                        new StackLayout{
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0),
                            Children =
                            {
                                LookupLabel, EntryField, lblCurrency
                            }},
                            errorStack
                    }
                };                
            }
        }

        /// <summary>
        /// Builds two linked amount entries: the first bound to sAmountUSABinding, the second to
        /// sAmountMXNBinding. Leaving or completing either entry calls the page's handlers further
        /// down, which may send an init request and fill in the amounts from the response. Also
        /// adds a " = " sign and a lblChevron that opens currency selection.
        /// </summary>
        private StackLayout AmountStackV2(string sLabel, string sAmountUSABinding, string sAmountMXNBinding, StackLayout errorStack = null)
        {
            AppLabel LookupLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = sLabel
            };

            DoneEntry EntryField = new DoneEntry();
            EntryField.Placeholder = WesternUnionResources.Required;
            EntryField.PlaceholderColor = Color.FromHex(ColorResources.VeryLightGray);
            EntryField.Keyboard = Keyboard.Numeric;
            EntryField.HorizontalOptions = LayoutOptions.EndAndExpand;
            EntryField.Style = StyleHelper.InputScreenOptionInput;
            EntryField.HorizontalTextAlignment = TextAlignment.End;
            EntryField.AutomationId = AutomationLabelResources.WesternUnion_SendMoney_AmountTextBox;
            #pragma warning disable CS0618 // Type or member is obsolete
            EntryField.ClearButtonVisibility = ClearButtonVisibility.Never;
            EntryField.SetBinding(Entry.TextProperty, new Binding(sAmountUSABinding));
            // Whenever the view model supplies PlaceHolder, this binding replaces the placeholder
            // text assigned a few lines above.
            EntryField.SetBinding(Entry.PlaceholderProperty, new Binding("PlaceHolder"));
            EntryField.TextChanged += _vm.SEntryField_TextChanged;
            // Focus events go to the view model. Unfocused and Completed go to the page, because
            // the page owns the client call that recalculates amounts.
            EntryField.Focused += _vm.SEntryField_Focused;
            EntryField.Unfocused += SEntryField_Unfocused;
            EntryField.Completed += SEntryField_Completed;

            AppLabel lblCurrency = new AppLabel
            {
                HorizontalOptions = LayoutOptions.End,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.End
            };
            lblCurrency.SetBinding(Label.TextProperty, new Binding("CurrencySymbol"));

            #region MXN
            DoneEntry EntryFieldMXN = new DoneEntry();
            EntryFieldMXN.Placeholder = WesternUnionResources.Required;
            EntryFieldMXN.PlaceholderColor = Color.FromHex(ColorResources.VeryLightGray);
            EntryFieldMXN.Keyboard = Keyboard.Numeric;
            EntryFieldMXN.HorizontalOptions = LayoutOptions.EndAndExpand;
            EntryFieldMXN.Style = StyleHelper.InputScreenOptionInput;
            EntryFieldMXN.HorizontalTextAlignment = TextAlignment.End;
            #pragma warning disable CS0618 // Type or member is obsolete
            EntryFieldMXN.ClearButtonVisibility = ClearButtonVisibility.Never;
            EntryFieldMXN.SetBinding(Entry.TextProperty, new Binding(sAmountMXNBinding));
            EntryFieldMXN.SetBinding(Entry.PlaceholderProperty, new Binding("PlaceHolderMXN"));
            // The view model controls whether the second amount can be edited and what background
            // it shows, through IsMXNEnabled and AmmountMXNBackGround.
            EntryFieldMXN.SetBinding(Entry.IsEnabledProperty, new Binding("IsMXNEnabled"));
            EntryFieldMXN.SetBinding(Entry.BackgroundColorProperty, new Binding("AmmountMXNBackGround"));

            // The view model's separate handlers for this entry let it tell which amount the user
            // is typing into.
            EntryFieldMXN.TextChanged += _vm.SEntryFieldMXN_TextChanged;
            EntryFieldMXN.Focused += _vm.SEntryFieldMXN_Focused;
            EntryFieldMXN.Unfocused += SEntryFieldMXN_Unfocused;
            EntryFieldMXN.Completed += SEntryFieldMXN_Completed;

            AppLabel lblCurrencyMXN = new AppLabel
            {
                HorizontalOptions = LayoutOptions.End,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.End
            };
            lblCurrencyMXN.SetBinding(Label.TextProperty, new Binding("CurrencySymbolMXN"));
            #endregion
            // Display-only " = " sign placed between the amount column and lblChevron.
            AppLabel lblevalSign = new AppLabel
            {
                Text = " = ",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionDetailSubText,
                HorizontalTextAlignment = TextAlignment.End
            };
            FontAwesome5Label lblChevron = new FontAwesome5Label
            {
                Text = char.ConvertFromUtf32(0xF054),
                TextColor = Color.FromHex(ColorResources.VeryLightGray),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End
            };
            // lblChevron shows only while IsCurrencySelectorVisible is true, and a single tap on
            // it raises NavigateCurrencySelectionTap_Tapped.
            lblChevron.SetBinding(IsVisibleProperty, new Binding("IsCurrencySelectorVisible"));
            TapGestureRecognizer chevronTap = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };
            chevronTap.Tapped += _vm.NavigateCurrencySelectionTap_Tapped;
            lblChevron.GestureRecognizers.Add(chevronTap);

            // Both branches set padding to 10, so this row's top padding is 10 on every platform.
            // The branches differ only in vertical alignment: bottom-aligned on Android, centered
            // elsewhere, with the sign at the start.
            int padding = 20;
            if (Device.RuntimePlatform == Device.Android)
            {
                LookupLabel.VerticalOptions = LayoutOptions.End;
                lblCurrency.VerticalOptions = LayoutOptions.End;
                lblCurrencyMXN.VerticalOptions = LayoutOptions.End;
                lblevalSign.VerticalOptions = LayoutOptions.End;
                lblChevron.VerticalOptions = LayoutOptions.End;
                padding = 10;
            }
            else
            {
                LookupLabel.VerticalOptions = LayoutOptions.Center;
                lblCurrency.VerticalOptions = LayoutOptions.Center;
                lblCurrencyMXN.VerticalOptions = LayoutOptions.Center;
                lblevalSign.VerticalOptions = LayoutOptions.Start;
                lblChevron.VerticalOptions = LayoutOptions.Center;
                padding = 10;
            }
            
            StackLayout lookupControlsStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 0),
                Children =
                {
                    LookupLabel
                }
            };

            // Stacks the two entry-and-symbol pairs vertically, so the two amounts line up on the
            // right.
            StackLayout amountStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(0, 0),
                Children =
                {
                    new StackLayout{
                        Padding = new Thickness(0),
                        Orientation = StackOrientation.Horizontal,
                        Children ={ EntryField, lblCurrency}
                    },
                    new StackLayout
                    {
                        Padding = new Thickness(0),
                        Orientation = StackOrientation.Horizontal,
                        Children ={ EntryFieldMXN, lblCurrencyMXN}
                    }
                }
            };

            StackLayout exchangeEvalStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 0),
                Children =
                {
                    lblevalSign
                }
            };
            StackLayout chevronStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 0),
                Children =
                {
                    lblChevron
                }
            };

            // Same two return shapes as AmountStack, but the horizontal row holds the label
            // column, the amounts, the sign and lblChevron.
            if (errorStack == null)
            {
                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(20, padding, 20, 20),
                    Children =
                    {
                        lookupControlsStack, amountStack, exchangeEvalStack, chevronStack
                    }
                };
            }
            else
            {
                return new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(20, padding, 20, 20),
                    Spacing = 0,
                    Children =
                    {
                        new StackLayout{
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0),
                            Children =
                            {
                                lookupControlsStack, amountStack, exchangeEvalStack, chevronStack
                            }},
                            errorStack
                    }
                };
            }
        }


        /// <summary>
        /// Leaving the first amount entry starts the recalculation for that entry.
        /// </summary>
        public void SEntryField_Unfocused(object sender, FocusEventArgs e)
        {
            HandleAmountChanged();
        }
        /// <summary>
        /// Leaving the second amount entry starts the recalculation from that entry.
        /// </summary>
        public void SEntryFieldMXN_Unfocused(object sender, FocusEventArgs e)
        {
            HandleAmountMXNChanged();
        }
        /// <summary>
        /// Sends a request only when CheckAmountChanged reports a change. Completed and Unfocused
        /// both call this method, so that check alone decides whether a second event for the same
        /// edit sends again. The same Next_BlockingClicked builds the request, and a null result
        /// sends nothing. The callback goes to UpdateAmount instead of the navigation callback.
        /// </summary>
        private async void HandleAmountChanged()
        {


            if (_vm.CheckAmountChanged())
            {
                request = _vm.Next_BlockingClicked();
                if (request != null)
                {                    
                    WesternUnionClient wes = new WesternUnionClient(this);
                    await wes.SendInit((m, r) => UpdateAmount(m, r), request, true);
                }
            }
        }

        /// <summary>
        /// Mirror of HandleAmountChanged for the second entry: it is gated by CheckAmountMNXChanged
        /// and answered by UpdateAmountMXN.
        /// </summary>
        private async void HandleAmountMXNChanged()
        {
            
            if (_vm.CheckAmountMNXChanged())
            {

                request = _vm.Next_BlockingClicked();
                if (request != null)
                {
                    WesternUnionClient wes = new WesternUnionClient(this);
                    await wes.SendInit((m, r) => UpdateAmountMXN(m, r), request, true);
                }
            }
        }


        /// <summary>
        /// Raises the view model's bypass flags before writing AmountMXN, so the view model's
        /// text-changed handlers can recognise a value set by code rather than typed. Only the
        /// payout amount of the first service offering is used; an empty ServiceOfferings throws on
        /// index 0. For example, if the user leaves the first entry at 100, the returned
        /// PayoutAmount is formatted and becomes the second entry's text.
        /// </summary>
        internal void UpdateAmount(Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response)
        {

            _vm.ByPass_TextChanged = true;
            _vm.ByPass_MNX_TextChanged = true;
            _vm.AmountMXN = CurrencyFormatter.ToCurrency(response.ServiceOfferings[0].PayoutAmount, false, false);
            _vm.ByPass_TextChanged = false;
        }

        /// <summary>
        /// Writes both amounts from the first offering: PrincipalAmount into Amount and
        /// PayoutAmount into AmountMXN. The service's figures therefore replace what the user
        /// typed, while ByPass_TextChanged is set.
        /// </summary>
        internal void UpdateAmountMXN(Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response)
        {
            _vm.ByPass_TextChanged = true;
            _vm.Amount = CurrencyFormatter.ToCurrency(response.ServiceOfferings[0].PrincipalAmount, false, false);
            _vm.AmountMXN = CurrencyFormatter.ToCurrency(response.ServiceOfferings[0].PayoutAmount, false, false);
            _vm.ByPass_TextChanged = false;
        }

        /// <summary>
        /// Pressing the keyboard's completion key runs the same check and request as leaving the
        /// entry.
        /// </summary>
        private void SEntryField_Completed(object sender, EventArgs e)
        {
            HandleAmountChanged();
        }

        /// <summary>
        /// Completion in the second entry runs the same path as leaving it.
        /// </summary>
        private void SEntryFieldMXN_Completed(object sender, EventArgs e)
        {
            HandleAmountMXNChanged();
        }

        /// <summary>
        /// Stops the loading indicator, then keeps the session nonce current. A non-null Nonce in
        /// the response replaces SessionCache.WUNonce; a null one leaves the cached value
        /// unchanged.
        /// </summary>
        public void OnApiGeneralError(Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response) {
            StopLoading(); 
            SessionCache.WUNonce = response.Nonce != null ? response.Nonce : SessionCache.WUNonce;
        }

        public void StopLoading()
        {
        }
    }
}

/*
 * Builds and runs the receive-money form. The constructor sets up the navigation bar, makes a
 * ReceiveMoneyMainViewModel the BindingContext and creates the API client. On its first appearance
 * the page either loads the list of states, and builds itself in the GetStates callback, or reuses
 * the cached list and builds at once. BuildPage lays out controls bound by property name to the
 * view model, and sends entry changes and taps to its handlers. Continue asks the view model for a
 * request; only a non-null one is sent for validation, and GetValidation passes the reply back to
 * the view model.
 */
using Xamarin.Forms;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.CustomRenderers;
using Bank.Online.WesternUnion;
using System.Linq;
using System;
using System.Collections.Generic;
using Bank.Online.Geography;
using RalreLia.WesternUnion.ViewModels;
using RalreLia.CustomRenderers.Labels;

namespace RalreLia.WesternUnion.Views
{
    /// <summary>
    /// The page is passed to the client in the constructor, and OnApiGeneralError is its part of
    /// the IApiGeneralError contract.
    /// </summary>
    public class ReceiveMoneyMainPage : ContentPage, IApiGeneralError<ReceiveMoneyTransferResponse>
    {
        WesternUnionClient client;

        /// <summary>
        /// Read from BindingContext on every access rather than stored. It yields null if
        /// BindingContext holds any other type.
        /// </summary>
        private ReceiveMoneyMainViewModel _vm => BindingContext as ReceiveMoneyMainViewModel;

        /// <summary>
        /// Holds the request built by the most recent Continue tap. It is overwritten on each tap
        /// and is null whenever the view model returned no request.
        /// </summary>
        private ReceiveMoneyTransferRequest receiveMoneyRequest;

        /// <summary>
        /// Taken once from App.ScreenSize at construction and passed to every grey divider line
        /// built in BuildPage.
        /// </summary>
        readonly double iScreenWidth;

        /// <summary>
        /// Stops OnAppearing from loading and building the page a second time when the page becomes
        /// visible again, for example after a page pushed from the account or address rows is
        /// popped.
        /// </summary>
        bool bPageLoaded;

        public ReceiveMoneyMainPage()
        {
            Size DisplayMetrics = App.ScreenSize;
            iScreenWidth = DisplayMetrics.Width;

            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            NavigationPage.SetHasBackButton(this, false);
            Title = WesternUnionResources.ReceiveMoneyButton;
            NavigationPage.SetHasNavigationBar(this, true);
            // Must come before the handler subscription below, because _vm reads BindingContext
            // and would be null until this line runs.
            BindingContext = new ReceiveMoneyMainViewModel(Navigation);

            AppToolbarItem cancelButton = new AppToolbarItem()
            {
                Text = WesternUnionResources.Cancel,
                StyleId = "WUCancel"
            };
            cancelButton.BlockingClicked += _vm.Toolbar_Clicked;
            ToolbarItems.Add(cancelButton);
            
            // The client receives this page, which implements IApiGeneralError for the response
            // type used by ReceiveValidate.
            client = new WesternUnionClient(this);
            bPageLoaded = false;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (bPageLoaded == false)
            {
                // The flag is set before the await, so if the page reappears while the request is
                // still pending, a second load does not start.
                bPageLoaded = true;
                if (SessionCache.WUHelperData.ListOfUSAStates == null || SessionCache.WUHelperData.ListOfUSAStates.Count == 0)
                {
                    // Single throws if no country, or more than one, has the English name "United
                    // States". The matching DestinationRegion Id is the reference code sent to
                    // ListSubRegions.
                    string referenceCode = SessionCache.WUHelperData.ListOfCountries.Single(c => c.DestinationRegion.EnglishName == "United States").DestinationRegion.Id;
                    // BuildPage is not called on this path. The page has no content until
                    // GetStates runs.
                    await client.ListSubRegions(new ApiCallback<DestinationRegionResponse>(GetStates), referenceCode, true);
                }
                else
                {
                    // The receive limit is worked out from the cached states before the page is
                    // built, so the bound limit text is already set when the controls are created.
                    _vm.GetReceiveLimitForState();
                    BuildPage();
                }
            }
        }

        internal void GetStates(Api<DestinationRegionResponse> message, DestinationRegionResponse response)
        {
            // States go into the view model first, so the page built next binds to loaded data.
            _vm.LoadStates(response);
            BuildPage();
        }

        private void BuildPage()
        {
            #region Stacks

            // Root layout: the lockout banner sits above the form stack.
            StackLayout allStack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                Spacing = 0
            };

            var lockOutText = new URLLabel
            {
                Style = StyleHelper.TransactionTableDate,
                UrlContent = new UrlClickableContent()
                {
                    Content = WesternUnionResources.ReceiveLockout,
                    Links = new List<UrlRange>
                    {
                        new UrlRange()
                        {
                            // Start is where the telephone number first occurs in the lockout
                            // text, found with a case-insensitive search. For example, with the
                            // text "Call ABC" and the link "abc", Start is 5 and Length is 3.
                            // IndexOf returns -1 when the number does not occur in the text.
                            Link = WesternUnionResources.ReceiveLockoutTelephoneNumber,
                            Start = WesternUnionResources.ReceiveLockout.IndexOf(WesternUnionResources.ReceiveLockoutTelephoneNumber, StringComparison.OrdinalIgnoreCase),
                            Length = WesternUnionResources.ReceiveLockoutTelephoneNumber.Length
                        }
                    }                        
                }
            };
            lockOutText.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;

            var lockOutMessageStack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Padding = new Thickness(20, 10),
                Children =
                {
                    lockOutText
                }
            };
            // The banner is shown only while the view model's IsLockOutEnabled is true.
            lockOutMessageStack.SetBinding(IsVisibleProperty, new Binding("IsLockOutEnabled"));

            allStack.Children.Add(lockOutMessageStack);

            StackLayout mainStack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(0, 10, 0, 10),
                Spacing = 0
            };
            // The string arguments are names of view-model properties the helper binds to. The
            // tracking-number field binds to "TrackingNumber", and its inline error binds to
            // "TrackingNumberErrorText" and "IsTrackingNumberErrorTextVisible".
            StackExtendEntryLayout stackExtendEntryLayout = WUHelper.StaticStack(WesternUnionResources.TrackingNumber, "TrackingNumber", true,
                                   WUHelper.InLineErrorStack("TrackingNumberErrorText", "IsTrackingNumberErrorTextVisible"),
                                    WesternUnionResources.RequiredEntry, "LabelEnabledStyle", "EntryEnabledStyle", "EntryPlaceholderColor", AutomationLabelResources.WesternUnion_ReceiveMoney_TrackingNumber);
            stackExtendEntryLayout.Entry.TextChanged += _vm.TrackingNumberEntry_TextChanged;
            // The whole tracking row, not only the entry, is enabled or disabled through
            // IsTrackingNumberEnabled.
            stackExtendEntryLayout.Stack.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsTrackingNumberEnabled"));

            mainStack.Children.Add(stackExtendEntryLayout.Stack);
            mainStack.Children.Add(ScheduleTransferHelpers.GetGreyLine(iScreenWidth));

            // The amount row is built with AmountStack. The receive-limit note is added below its
            // error stack, so it appears under any amount error.
            StackLayout amountRequestStack = AmountStack(WesternUnionResources.ExpectedAmount, "ExpectedAmount",
                                                          WUHelper.InLineErrorStack("ExpectedAmountErrorText", "IsExpectedAmountErrorTextVisible"),
                                                          AutomationLabelResources.WesternUnion_ReceiveMoney_ExpectedAmount);
            amountRequestStack.SetBinding(StackLayout.IsEnabledProperty, new Binding("IsExpectedAmountEnabled"));

            var receiveLimitLabel = new AppLabel
            {
                Style = StyleHelper.InformaitonalInlineError,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            receiveLimitLabel.SetBinding(AppLabel.TextProperty, new Binding("ReceiveLimitText"));
            var receiveLimitStack = new StackLayout
            {
                Padding = new Thickness(0, 10, 0 ,0),
                Children =
                {   
                    receiveLimitLabel
                }
            };
            // The limit note is shown only when IsReceiveLimitTextVisible is true.
            receiveLimitStack.SetBinding(StackLayout.IsVisibleProperty, new Binding("IsReceiveLimitTextVisible"));

            amountRequestStack.Children.Add(receiveLimitStack);

            mainStack.Children.Add(amountRequestStack);
            mainStack.Children.Add(ScheduleTransferHelpers.GetGreyLine(iScreenWidth));

            // The account row shows "ToAccount" and "AccountBalanceDisplay". A single tap lets the
            // view model handle navigation to account selection.
            StackLayout accountStack = WUHelper.LookupAccountStack(WesternUnionResources.ToAccount, "ToAccount", "AccountBalanceDisplay", "AccountStyle",
                                                                    WUHelper.InLineErrorStack("AccountErrorText", "IsAccountErrorTextVisible"),
                                                                     "IsAccountSelectionVisible", "LabelEnabledStyle");
            accountStack.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsToAccountEnabled"));
            TapGestureRecognizer accountTap = new TapGestureRecognizer();
            accountTap.NumberOfTapsRequired = 1;
            accountTap.Tapped += _vm.NavigateAccountTap_Tapped;
            accountStack.GestureRecognizers.Add(accountTap);
            mainStack.Children.Add(accountStack);
            mainStack.Children.Add(ScheduleTransferHelpers.GetGreyLine(iScreenWidth));

            // The address row shows "Street" and "CityStateZip". As with the account row, a tap
            // goes to the view model's navigation handler.
            StackLayout addressStack = WUHelper.LookupAddressStack(WesternUnionResources.ExpectedPayoutLocation, "Street", "CityStateZip", "AddressStyle",
                                                                    WUHelper.InLineErrorStack("AddressErrorText", "IsAddressErrorTextVisible"), "LabelEnabledStyle");
            addressStack.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsAddressEnabled"));
            TapGestureRecognizer addressTap = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };
            addressTap.Tapped += _vm.NavigateAddressTap_Tapped;
            addressStack.GestureRecognizers.Add(addressTap);
            mainStack.Children.Add(addressStack);
            mainStack.Children.Add(ScheduleTransferHelpers.GetGreyLine(iScreenWidth));

            AppButton buttonStack = StyleHelper.GreenButton(WesternUnionResources.ContinueButton, "ContinueButton", StyleHelper.ButtonLabel);
            // The button width is the screen width minus 30, while the wrapping stack below pads
            // 20 on each side.
            buttonStack.WidthRequest = App.ScreenSize.Width - 30;
            buttonStack.BlockingClicked += ContinueButton_BlockingClicked;
            // The colours come from the view model, so it can show the button as active or
            // inactive as the form changes.
            buttonStack.SetBinding(Button.BackgroundColorProperty, new Binding("ContinueButtonBackgroundColor"));
            buttonStack.SetBinding(Button.TextColorProperty, new Binding("ContinueButtonTextColor"));

            StackLayout add = new StackLayout
            {
                Padding = new Thickness(20, 45),
                Children =
                {
                    buttonStack
                }
            };
            mainStack.Children.Add(add);

            allStack.Children.Add(mainStack);

            #endregion

            // Assigning Content last shows the finished layout in one step.
            Content = allStack;
        }

        /// <summary>
        /// Builds a label and numeric entry on one row with errorStack beneath it. The entry text
        /// is bound two-way to the property named by sAmountBinding, and an AutomationId is set
        /// only when one is passed.
        /// </summary>
        private StackLayout AmountStack(string sLabel, string sAmountBinding, StackLayout errorStack, string automationId = null)
        {
            AppLabel requestAmountLabel = new AppLabel()
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = sLabel
            };
            // This binding replaces the fixed Style above with the view model's LabelEnabledStyle.
            // The entry below gets its style and placeholder colour the same way.
            requestAmountLabel.SetBinding(AppLabel.StyleProperty, new Binding("LabelEnabledStyle"));

            DoneEntry requestAmountEntry = new DoneEntry()
            {
                Placeholder = WesternUnionResources.Required,
                Keyboard = Keyboard.Numeric,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.InputScreenOptionInput,
                HorizontalTextAlignment = TextAlignment.End,
                ClearButtonVisibility = ClearButtonVisibility.Never
            };
            if (automationId != null)
                requestAmountEntry.AutomationId = automationId;
            requestAmountEntry.SetBinding(Entry.TextProperty, new Binding(sAmountBinding, BindingMode.TwoWay));
            requestAmountEntry.SetBinding(AppLabel.StyleProperty, new Binding("EntryEnabledStyle"));
            requestAmountEntry.SetBinding(Entry.PlaceholderColorProperty, new Binding("EntryPlaceholderColor"));
            // Every text change goes to the view model's SEntryField_TextChanged.
            requestAmountEntry.TextChanged += _vm.SEntryField_TextChanged;

            int topPadding = 20;
            // On Android the label sits at the bottom of the row and the top padding is 10. On
            // other platforms the padding is 20 and both controls are centred vertically.
            if (Device.RuntimePlatform == Device.Android)
            {
                requestAmountLabel.VerticalOptions = LayoutOptions.End;
                topPadding = 10;
            }
            else
            {
                requestAmountEntry.VerticalOptions = LayoutOptions.Center;
                requestAmountLabel.VerticalOptions = LayoutOptions.Center;
            }

            StackLayout sl = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, topPadding, 20, 20),
                Spacing = 0,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = 0,
                        Children = { requestAmountLabel, requestAmountEntry }
                    },
                    errorStack
                }
            };
            return sl;
        }

        private async void ContinueButton_BlockingClicked(object sender, EventArgs e)
        {
            // The view model builds the request from the form. When it returns null, no validation
            // call is made and the previous request field is cleared.
            receiveMoneyRequest = _vm.ContinueButton_BlockingClicked();
            if (receiveMoneyRequest != null)
                await client.ReceiveValidate(new ApiCallback<ReceiveMoneyTransferResponse>(GetValidation), receiveMoneyRequest, true);
        }

        internal void GetValidation(Api<ReceiveMoneyTransferResponse> message, ReceiveMoneyTransferResponse response)
        {
            // The validation reply is handed straight to the view model, which moves on to
            // confirmation.
            _vm.GotoConfirm(response);
        }

        public void OnApiGeneralError(Api<ReceiveMoneyTransferResponse> message, ReceiveMoneyTransferResponse response)
        {
            // The cached nonce is replaced only when the error response carries a non-null one.
            // Otherwise the current value is kept.
            SessionCache.WUNonce = response.Nonce ?? SessionCache.WUNonce;
        }
    }
}

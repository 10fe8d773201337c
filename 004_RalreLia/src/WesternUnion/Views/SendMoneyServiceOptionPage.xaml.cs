/*
 * Builds the Western Union send-money options screen in code and drives the two server calls that
 * follow it. The constructor binds a SendMoneyServiceOptionViewModel, and the first OnAppearing
 * builds a scrolling form whose labels, entries and tap handlers are all wired to that view model;
 * an "Options Updated" message rebuilds the whole content. Pressing Next asks the view model for a
 * request and sends it through WesternUnionClient's SendInit. That call's callback builds a verify
 * request and calls SendValidate, and the validate result goes back to the view model to move on.
 * A "RefreshSendMoney" message reruns SendInit with the stored request and only rebuilds that
 * request afterward, while the page itself serves the client as IApiGeneralError handler, hiding
 * the loading page and keeping the session nonce.
 */
using System;
using System.Collections.Generic;
using Bank.Online.WesternUnion;
using RalreLia.Services;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Interfaces;
using RalreLia.WesternUnion.ViewModels;

namespace RalreLia.WesternUnion.Views
{
    public class SendMoneyServiceOptionPage : ContentPage, IApiGeneralError<SendMoneyTransferResponse>, ILoadingSpinner
    {
        /// <summary>
        /// Set only by Init, so the page is built and the options message subscribed just once, on
        /// the first appearance; later appearances, such as returning from a pushed page, keep the
        /// existing content.
        /// </summary>
        bool hasAppeared;
        double iScreenWidth;
        /// <summary>
        /// Width for the Next button, derived in the constructor from the screen width minus 40.
        /// </summary>
        double dButtonWidth;
        /// <summary>
        /// Created anew for each SendInit call; InitResults reads this field to send the validate
        /// call, so it relies on the client that ran the init.
        /// </summary>
        WesternUnionClient client;
        /// <summary>
        /// Holds the last request built: set from the view model on Next, replaced by the verify
        /// request after init or refresh, and resent by UpdateSendMoney.
        /// </summary>
        SendMoneyTransferRequest request;
        /// <summary>
        /// Reads BindingContext on every access, so it is null until the constructor assigns the
        /// view model.
        /// </summary>
        SendMoneyServiceOptionViewModel _vm => this.BindingContext as SendMoneyServiceOptionViewModel;
        public SendMoneyServiceOptionPage()
        {
            // Casts the app's stored screen size; only its width is used here.
            var screendimensions = (Size)App.ScreenSize;
            iScreenWidth = screendimensions.Width;
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            this.hasAppeared = false;
            this.Title = WesternUnionResources.SendMoneyWUTitle;
            // The view model gets this page's Navigation so it can push the following pages
            // itself.
            var vm = new SendMoneyServiceOptionViewModel(this.Navigation);
            // Must come before the toolbar wiring: _vm reads BindingContext, and subscribing
            // _vm.Toolbar_Clicked while it is still null would throw.
            this.BindingContext = vm;
            AppToolbarItem tbCancel = new AppToolbarItem() { Text = WesternUnionResources.Cancel, StyleId = "WUCancel" };
            tbCancel.BlockingClicked += _vm.Toolbar_Clicked;
            ToolbarItems.Add(tbCancel);
            // The 40 matches the 20-unit left and right padding of the stack that holds the Next
            // button, so a 375-wide screen gives a 335-wide button that fits between the margins.
            dButtonWidth = iScreenWidth - 40;

            // Subscribed in the constructor rather than in Init, so refresh messages are handled
            // even before the page first appears.
            MessagingCenter.Subscribe<object>(this, "RefreshSendMoney", (sender) =>
            {
                UpdateSendMoney();
            });
        }
        private void Init()
        {
            // Rebuilding replaces the whole Content with new controls bound to the same view
            // model, so entered values come back through the bindings rather than from the old
            // controls.
            MessagingCenter.Subscribe<object>(this, "Options Updated", (sender) =>
            {
                BuildPage();
            });
            hasAppeared = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // On the first appearance Init runs before BuildPage, so the flag is set and the
            // options message is wired before any content exists.
            if (!hasAppeared)
            {
                Init();
                BuildPage();
            }
        }
        private void BuildPage()
        {
            // Each call creates a fresh control tree; nothing from a previous build is reused.
            Content = BuildLayout();
        }
        private RelativeLayout BuildLayout()
        {
            var receiptStack = BuildReceipt();
            // The scroll view fills the parent from its origin, and the top padding of
            // TabTopSpacing pushes it below the tab area.
            RelativeLayout pageLayout = new RelativeLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Children =
                {
                    { receiptStack, Constraint.Constant (0), Constraint.Constant (0),
                        Constraint.RelativeToParent(rl => rl.Width), Constraint.RelativeToParent(rl => rl.Height) }
                },
                Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0)
            };

            return pageLayout;
        }
        private ScrollView BuildReceipt()
        {
            // ExtendedState here matches the 29 passed to WUHelper.QAStack for this entry further
            // down, next to its "QuestionRemaing" binding.
            DoneEntry txtQuestion = new DoneEntry
            {
                Placeholder = WesternUnionResources.Required,
                PlaceholderColor = Color.FromHex(ColorResources.VeryLightGray),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.InputScreenOptionInput,
                HorizontalTextAlignment = TextAlignment.End,
                ExtendedState = "29",
                AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Options_ReceiverValidation_TestQuestion
            };
            // Focus, unfocus and text-change handlers all live on the view model, which holds the
            // remaining-count and error properties that QAStack binds to.
            txtQuestion.Focused += _vm.TxtQuestion_Focused;
            txtQuestion.Unfocused += _vm.TxtQuestion_Unfocused;
            txtQuestion.TextChanged += _vm.TxtQuestion_TextChanged;
            // Two-way binding writes typed text straight into the view model's Question property,
            // so the value survives a page rebuild.
            txtQuestion.SetBinding(Entry.TextProperty, new Binding("Question", BindingMode.TwoWay));

            // ExtendedState matches the 10 passed to QAStack for the answer entry.
            DoneEntry txtAnswer = new DoneEntry
            {
                Placeholder = WesternUnionResources.Required,
                PlaceholderColor = Color.FromHex(ColorResources.VeryLightGray),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.InputScreenOptionInput,
                HorizontalTextAlignment = TextAlignment.End,
                ExtendedState = "10",
                AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Options_ReceiverValidation_TestAnswer
            };
            txtAnswer.Focused += _vm.TxtAnswer_Focused;
            txtAnswer.Unfocused += _vm.TxtAnswer_Unfocused;
            txtAnswer.TextChanged += _vm.TxtAnswer_TextChanged;
            txtAnswer.SetBinding(Entry.TextProperty, new Binding("Answer", BindingMode.TwoWay));

            // Sections are added in display order: the green summary block, the Options header,
            // service type, discount, receiver validation, test question and answer, sender
            // notification and finally the Next button.
            StackLayout mainStack = new StackLayout() { Orientation = StackOrientation.Vertical, Spacing = 0 };

            AppLabel lblReceiverCountryTitle = new AppLabel
            {
                Text = WesternUnionResources.DomesticReceiver,
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.StartAndExpand,
                MinimumWidthRequest = 95,
                WidthRequest = 95
            };
            AppLabel lblReceiverName = new AppLabel
            {
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.Start
            };
            // Receiver name and destination both come from the view model; tapping this row runs
            // the view model's NavigateTap_Tapped.
            lblReceiverName.SetBinding(Label.TextProperty, new Binding("ReceiverName", BindingMode.TwoWay));
            AppLabel lblReceiverCountryName = new AppLabel
            {
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.Start
            };
            lblReceiverCountryName.SetBinding(Label.TextProperty, new Binding("ReceiverDestination", BindingMode.TwoWay));

            StackLayout stkLblDetail = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children = { lblReceiverName, lblReceiverCountryName },
                Padding = 0
            };

            // Icon glyph from the FontAwesome 5 font, drawn white on the green summary block and
            // pushed to the row's right end.
            FontAwesome5Label lblArrow1 = new FontAwesome5Label
            {
                Text = "\uf044",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };

            StackLayout stkReceiverCountry = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 15),
                Orientation = StackOrientation.Horizontal,
                Children = { lblReceiverCountryTitle, stkLblDetail, lblArrow1 }
            };
            // The whole receiver row, not just the icon, is the tap target.
            TapGestureRecognizer tapCreateRequest = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            tapCreateRequest.Tapped += _vm.NavigateTap_Tapped;
            stkReceiverCountry.GestureRecognizers.Add(tapCreateRequest);

            AppLabel lblAmountTitle = new AppLabel
            {
                Text = WesternUnionResources.Amount,
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.StartAndExpand,
                MinimumWidthRequest = 95,
                WidthRequest = 95
            };
            AppLabel lblAmount = new AppLabel
            {
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.Start
            };
            lblAmount.SetBinding(Label.TextProperty, new Binding("AmountLine1", BindingMode.TwoWay));
            AppLabel lblAmount2 = new AppLabel
            {
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.Start
            };
            lblAmount2.SetBinding(Label.TextProperty, new Binding("AmountLine2", BindingMode.TwoWay));
            // The second amount line shows only while the view model sets IsAmountLine2Visible.
            lblAmount2.SetBinding(Label.IsVisibleProperty, new Binding("IsAmountLine2Visible", BindingMode.Default));

            StackLayout stkLblAmount = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children = { lblAmount, lblAmount2 },
                Padding = 0
            };

            FontAwesome5Label lblArrow2 = new FontAwesome5Label
            {
                Text = "\uf044",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };

            StackLayout stkAmount = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 15),
                Orientation = StackOrientation.Horizontal,
                Children = { lblAmountTitle, stkLblAmount, lblArrow2 }
            };

            TapGestureRecognizer tapEditAmount = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1,
            };
            tapEditAmount.Tapped += _vm.NavigateEditAmountTap_Tapped;
            stkAmount.GestureRecognizers.Add(tapEditAmount);

            // Receiver and amount rows share one green container, set apart from the white option
            // rows below it.
            mainStack.Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = StyleHelper.ButtonGreen,
                Spacing = 0,
                Padding = new Thickness(0),
                Children = { stkReceiverCountry, stkAmount }
            });

            StackLayout stkHeaderOptions = new StackLayout()
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Padding = new Thickness(20, 5),
                Orientation = StackOrientation.Horizontal,
                Children = {
                        new AppLabel
                        {
                            Text = WesternUnionResources.Options,
                            Style = StyleHelper.TransactionTableTitle,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        }
                    }
            };

            mainStack.Children.Add(stkHeaderOptions);
            mainStack.Children.Add(OptionsTextStack(WesternUnionResources.ServiceType, WesternUnionResources.ServiceTitleText));

            // Property names are passed as strings and WUHelper binds them, so renaming a view
            // model property without updating these strings leaves the row silently unbound.
            var stkSrvType = WUHelper.LookupAccountStack(WesternUnionResources.ServiceType, "ServiceType", "ServiceTypeFeeDisplay", "ServiceTypeStyle",
                WUHelper.InLineErrorStack("ServiceTypeErrorText", "IsServiceTypeErrorTextVisible"), "IsServiceTypeSelectionVisible");
            stkSrvType.BackgroundColor = Color.White;
            TapGestureRecognizer tapSrvType = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1,
            };
            tapSrvType.Tapped += _vm.NavigateServiceTypeTap_Tapped;
            stkSrvType.GestureRecognizers.Add(tapSrvType);
            mainStack.Children.Add(stkSrvType);

            //DISCOUNT Heading
            mainStack.Children.Add(OptionsTextStack(WesternUnionResources.DiscountInCaps, WesternUnionResources.DiscountInCapsText));

            // Only the entry's TextChanged is wired here, to the view model; the text binding to
            // PromotionCode is made inside the helper.
            var entPromoCode = WUHelper.StaticStack(WesternUnionResources.PromotionCode, "PromotionCode", false, null, WesternUnionResources.Optional);
            var stkPromo = entPromoCode.Stack;
            stkPromo.BackgroundColor = Color.White;
            entPromoCode.Entry.TextChanged += _vm.Entry_TextChanged;
            mainStack.Children.Add(stkPromo);

            //Receiver Validation Heading
            mainStack.Children.Add(OptionsTextStack(WesternUnionResources.ReceiverValidationCaps, WesternUnionResources.ReceiverValidationText));

            // The path "ReceiverValidation.ValidationName" binds through a nested object on the
            // view model.
            StackLayout stkReceiverValidationType = ReceiverValidationStack(WesternUnionResources.ReceiverValidation, "ReceiverValidation.ValidationName", "ReceiverValidationStyle",
                WUHelper.InLineErrorStack("ReceiverValidationErrorText", "IsReceiverValidationErrorTextVisible"), "IsReceiverValidationImageVisible");
            stkReceiverValidationType.BackgroundColor = Color.White;
            // Label.IsVisibleProperty is the inherited VisualElement property, so this hides the
            // whole row when IsReceiverValidationSenderStackVisible is false.
            stkReceiverValidationType.SetBinding(Label.IsVisibleProperty, new Binding("IsReceiverValidationSenderStackVisible", BindingMode.Default));
            TapGestureRecognizer tapReceiverValidationType = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1,
            };
            tapReceiverValidationType.Tapped += _vm.NavigateReceiverValidationTap_Tapped;
            stkReceiverValidationType.GestureRecognizers.Add(tapReceiverValidationType);
            mainStack.Children.Add(stkReceiverValidationType);

            //QUESTION and ANSWER
            StackLayout stkQuestionAnswer = new StackLayout()
            {
                Padding = new Thickness(20, 15),
                Orientation = StackOrientation.Vertical,
                Children = {
                    WUHelper.QAStack(WesternUnionResources.TestQuestion, txtQuestion, 29, "QuestionRemaing", "IsRemainingQuestionVisible","QuestionErrorText", "IsQuestionErrorTextVisible"),
                    WUHelper.QAStack(WesternUnionResources.Answer,  txtAnswer, 10, "AnswerRemaing", "IsRemainingAnswerVisible", "AnswerErrorText", "IsAnswerErrorTextVisible")
                                }
            };
            // Both entries are hidden together unless IsTestQuestionStackVisible is true.
            stkQuestionAnswer.SetBinding(Label.IsVisibleProperty, new Binding("IsTestQuestionStackVisible"));

            mainStack.Children.Add(stkQuestionAnswer);

            //NOTIFICATION Heading
            mainStack.Children.Add(OptionsTextStack(WesternUnionResources.SenderNotification, WesternUnionResources.SenderNotificationText));
            // Receives null for its error stack, unlike the other lookup rows, so no inline error
            // text is shown under notifications.
            StackLayout stkPickupNotifications = WUHelper.LookupLabelStack(WesternUnionResources.PickupNotifications, "PickupNotifications", "PickupNotificationsStyle",
               null);
            stkPickupNotifications.BackgroundColor = Color.White;
            TapGestureRecognizer tapNotifications = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1,
            };
            tapNotifications.Tapped += _vm.NavigatePickupNotificationsTap_Tapped;
            stkPickupNotifications.GestureRecognizers.Add(tapNotifications);
            mainStack.Children.Add(stkPickupNotifications);

            // BlockingClicked is wired to the page, not the view model, because the page owns the
            // client calls that follow.
            AppButton btnNext = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.NextButton, "NextButton", StyleHelper.ButtonLabel, null);
            btnNext.BlockingClicked += NextButton_BlockingClicked;
            btnNext.HorizontalOptions = LayoutOptions.StartAndExpand;
            btnNext.WidthRequest = dButtonWidth;
            btnNext.HeightRequest = 35;

            StackLayout stkNextButton = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Children = { btnNext },
                Padding = new Thickness(20, 50)
            };

            mainStack.Children.Add(new StackLayout()
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 0, 0, 10),
                Spacing = 0,
                Children = { stkNextButton }
            });

            // The vertical scroll view lets the long form scroll on small screens.
            ScrollView SSLMainView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = mainStack,
            };

            return SSLMainView;
        }
        /// <summary>
        /// Builds a section heading: a title line over an explanatory paragraph, on the light grey
        /// page background with 20-unit side padding.
        /// </summary>
        private StackLayout OptionsTextStack(string sTitle, string sBlockText)
        {
            StackLayout stkMainOptions = new StackLayout()
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 0,
                Children = {
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(20, 10),
                        Spacing = 10,
                        Children =
                        {
                            new AppLabel()
                            {
                                Text = sTitle,
                                Style = StyleHelper.TransactionTableDate
                            },
                            new AppLabel()
                            {
                                Text = sBlockText,
                                Style = StyleHelper.HeadlineTableLabel
                            }
                        }
                    }
                }
            };

            return stkMainOptions;
        }
        /// <summary>
        /// Builds the tappable receiver-validation row with its chosen method on the right and,
        /// below it, the selected question and answer. With no error stack the 20-unit padding goes
        /// on the row itself; with one, it moves to the outer stack so the error text lines up
        /// beneath the row.
        /// </summary>
        private StackLayout ReceiverValidationStack(string sLabel, string sLookupBinding, string sLookupStyleBinding,
            StackLayout errorStack = null, string sIndicatorIsVisible = "")
        {
            AppLabel lblLeft = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = sLabel,
                AutomationId = AutomationLabelResources.WesternUnion_SendMoney_Options_ReceiverValidation
            };
            AppLabel lblSelectQuestion = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.Start
            };
            lblSelectQuestion.SetBinding(Label.TextProperty, new Binding("ReceiverTestQuestion", BindingMode.Default));

            AppLabel lblSelectAnswer = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.Start
            };
            lblSelectAnswer.SetBinding(Label.TextProperty, new Binding("ReceiverTestAnswer", BindingMode.Default));

            StackLayout selectedTestQAStack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 20),
                Children = { lblSelectQuestion, lblSelectAnswer }
            };
            selectedTestQAStack.SetBinding(Label.IsVisibleProperty, new Binding("IsTestQuestionAnswerStackVisible", BindingMode.Default));


            AppLabel lblRight = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
            };
            // Text and style both come from bindings named by the caller, so the value's look can
            // follow the view model's state.
            lblRight.SetBinding(Label.TextProperty, new Binding(sLookupBinding, BindingMode.TwoWay));
            lblRight.SetBinding(Label.StyleProperty, new Binding(sLookupStyleBinding, BindingMode.OneWay));

            FontAwesome5Label lblArrow = new FontAwesome5Label
            {
                Text = "\uf054",
                TextColor = Color.FromHex(ColorResources.VeryLightGray),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End
            };

            // With an empty or whitespace name the arrow stays visible at all times.
            if (!string.IsNullOrWhiteSpace(sIndicatorIsVisible))
            {
                lblArrow.SetBinding(Label.IsVisibleProperty, new Binding(sIndicatorIsVisible, BindingMode.Default));
            }

            if (errorStack == null)
            {
                return new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0),
                    Children = {
                        new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(20, 20),
                            Children ={
                            lblLeft,
                            lblRight,
                            lblArrow
                        }
                        },
                        selectedTestQAStack
                    }
                };
            }
            else
            {
                return new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(20, 20),
                    Spacing = 0,
                    Children =
                    {
                        new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0),
                            Children ={
                                lblLeft,
                                lblRight,
                                lblArrow
                            }
                        },
                        selectedTestQAStack,
                        errorStack
                    }
                };
            }
        }
        /// <summary>
        /// A null request from the view model means nothing is sent and no loading page shows;
        /// otherwise the loading page appears titled Updating and SendInit runs with InitResults as
        /// its callback.
        /// </summary>
        private async void NextButton_BlockingClicked(object sender, EventArgs e)
        {
            request = _vm.NextButton_BlockingClicked();
            if (request != null)
            {
                // The page is passed to the client; it implements IApiGeneralError for this
                // response type and ILoadingSpinner.
                client = new WesternUnionClient(this);

                Helpers.LoadingPageTitle.Title = WesternUnionResources.Updating;
                DependencyService.Get<Interfaces.ILoadingPageService>().ShowLoadingPage();
                await client.SendInit(InitResults, request, false);
            }
        }
        /// <summary>
        /// Runs on the "RefreshSendMoney" message and resends the stored request; RefreshResults
        /// then rebuilds that request without leaving the page.
        /// </summary>
        private async void UpdateSendMoney()
        {
            client = new WesternUnionClient(this);

            Helpers.LoadingPageTitle.Title = WesternUnionResources.Updating;
            DependencyService.Get<Interfaces.ILoadingPageService>().ShowLoadingPage();
            await client.SendInit(RefreshResults, request, false);
        }
        /// <summary>
        /// Second step after Next: hides the init loading page, asks the view model for a verify
        /// request, shows a Validating loading page and sends it through the same client. The init
        /// response itself is not read here.
        /// </summary>
        internal async void InitResults(Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response)
        {
            DependencyService.Get<Interfaces.ILoadingPageService>().HideLoadingPage();

            // Overwrites the init request, so a later refresh resends this verify request.
            request = _vm.BuildVerifyRequest();

            Helpers.LoadingPageTitle.Title = WesternUnionResources.Validating;
            DependencyService.Get<Interfaces.ILoadingPageService>().ShowLoadingPage();
            await client.SendValidate(VerifyResults, request, false);
        }
        /// <summary>
        /// Stores a fresh verify request from the view model so the next Next or refresh uses
        /// current values, then hides the loading page.
        /// </summary>
        internal void RefreshResults(Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response)
        {
            request = _vm.BuildVerifyRequest();
            StopLoading();
        }
        /// <summary>
        /// Final step: the loading page is hidden before the view model navigates with the validate
        /// response.
        /// </summary>
        internal void VerifyResults(Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response)
        {
            StopLoading();
            _vm.GotoNextPage(response);
        }
        /// <summary>
        /// Hides the loading page and takes the nonce from the response for the session cache; when
        /// the response carries none, the cached nonce is kept.
        /// </summary>
        public void OnApiGeneralError(Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response)
        {
            StopLoading();
            SessionCache.WUNonce = response.Nonce ?? SessionCache.WUNonce;
        }
        public void StopLoading()
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }

    }
}

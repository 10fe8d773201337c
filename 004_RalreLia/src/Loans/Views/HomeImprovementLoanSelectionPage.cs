/*
 * Shows a popup where the user picks one of two loan-amount options, then either starts an
 * application or cancels. The constructor sets a HomeImprovementLoanSelectorViewModel as the
 * binding context. OnAppearing rebuilds the whole layout each time the popup appears, binding the
 * option check marks and the start button's enabled state to that view model. Taps on either
 * option go to the same view model handler, and each option stack carries its own StyleId. Start
 * leads through a confirmation dialog whose acceptance opens the view model's LoanUrl and closes
 * the popup, while cancel closes it at once.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using RalreLia.CustomRenderers;
using RalreLia.Loans.ViewModels;
using RalreLia.Services;
using RalreLia.Helpers;
using Xamarin.Forms;
using RalreLia.Controls;

namespace RalreLia.Loans.Views
{
    public class HomeImprovementLoanSelectionPage : PopupPage
    {
        /// <summary>
        /// Held as a field but replaced each time OnAppearing runs, so it always refers to the
        /// button in the current layout.
        /// </summary>
        AppButton startButton;

        /// <summary>
        /// Casts the binding context on every access, so OnAppearing and the handlers rely on
        /// BindingContext still being this view model type.
        /// </summary>
        HomeImprovementLoanSelectorViewModel _vm => (BindingContext as HomeImprovementLoanSelectorViewModel);

        public HomeImprovementLoanSelectionPage()
        {

            // Set in the constructor, before OnAppearing, so that _vm and every binding created
            // there already resolve against this view model.
            BindingContext = new HomeImprovementLoanSelectorViewModel(Navigation);

            Animation = new UserAnimationBasicFade();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Two buttons share the screen width less 60, each taking half. For example, a width
            // of 375 gives (375 - 60) * 0.5 = 157.5, which Convert.ToInt32 rounds to the even
            // neighbour, 158.
            int buttonlWidth = Convert.ToInt32((App.ScreenSize.Width - 60) * .5);

            startButton = StyleHelper.WhiteButton(LoansResources.StartApplicationText, "StartApplicationButton", StyleHelper.WhiteButtonLabel);
            startButton.WidthRequest = buttonlWidth;
            startButton.HeightRequest = 55;
            startButton.HorizontalOptions = LayoutOptions.StartAndExpand;
            // The nameof yields the path "IsStartApplicationButtonEnabled". It is resolved against
            // the binding context the button inherits, so start stays disabled until the view
            // model reports the button as enabled.
            startButton.SetBinding(IsEnabledProperty, nameof(_vm.IsStartApplicationButtonEnabled));
            // A click does not open the loan page directly. It pushes a dialog, and only that
            // dialog's Accepted event leads on.
            startButton.BlockingClicked += async (sender, e) =>
            {
                SytadorDialogPage dialogPage = new SytadorDialogPage(LoansResources.LoanSpeedBumpTitle, LoansResources.LoanSpeedBump, AppResources.OK.ToUpper());
                dialogPage.Accepted += (o, args) =>
                {
                    // LoanUrl is read when the dialog is accepted, not when the handler is
                    // attached, so it reflects the selection made by then.
                    OpenWebBrowser.OpenBrowser(_vm.LoanUrl);

                    CloseUp();
                };
                // The handler awaits only the push of the dialog, not the user's answer. The
                // answer arrives later through Accepted.
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialogPage);
            };

            AppButton cancelButton = StyleHelper.WhiteButton(AppResources.Cancel, "CancelApplicationButton", StyleHelper.WhiteButtonLabel);
            cancelButton.WidthRequest = buttonlWidth;
            cancelButton.HeightRequest = 55;
            // Uses the same gray as the btnStack background behind the buttons.
            cancelButton.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
            cancelButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            // Cancel closes the popup and changes nothing in the view model.
            cancelButton.BlockingClicked += (sender, e) =>
            {
                CloseUp();
            };

            AppLabel lessLabel = new AppLabel
            {
                Text = LoansResources.HomeImprovementLessThan2500,
                Style = StyleHelper.TransactionTableTitle,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            AppLabel moreLabel = new AppLabel
            {
                Text = LoansResources.HomeImprovementMoreThan2500,
                Style = StyleHelper.TransactionTableTitle,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            // The outer stack paints the gray strip across the full width. The inner horizontal
            // stack has zero spacing so the two fixed-width buttons sit side by side.
            StackLayout btnStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Children =
                {
                    new StackLayout
                    {
                        // Cancel comes first with EndAndExpand and start second with
                        // StartAndExpand. Each button takes an expanded slot and aligns to the
                        // inner edge of it, so the pair meets near the middle.
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0,
                        Children = { cancelButton, startButton}
                    }
                }
            };

            TapGestureRecognizer lessTapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };
            // Both option gestures feed this one handler, so it must tell the two options apart
            // from the sender rather than from the subscription.
            lessTapGesture.Tapped += _vm.LessMoreContainerStackTap_Tapped;

            // Its StyleId differs from the other option's stack, and its check marks bind to the
            // IsLess... properties.
            StackLayout lessStackLayout = new StackLayout
            {
                StyleId = "LessThan2500",
                Padding = new Thickness(20, 20),
                Spacing = 0,
                WidthRequest = 300,
                Orientation = StackOrientation.Vertical,
                Children = { CheckMarkSelectionStack("IsLessCheckmarkVisible", "IsLessSelectedCheckmarkVisible"), lessLabel },
                GestureRecognizers =
                {
                    lessTapGesture,
                },
            };

            TapGestureRecognizer moreTapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };
            moreTapGesture.Tapped += _vm.LessMoreContainerStackTap_Tapped;

            // Mirrors lessStackLayout, with its own StyleId and check marks bound to the IsMore...
            // properties.
            StackLayout moreStackLayout = new StackLayout
            {
                StyleId = "MoreThan2500",
                Spacing = 0,
                Padding = new Thickness(20, 20),
                WidthRequest = 300,
                Orientation = StackOrientation.Vertical,
                Children = { CheckMarkSelectionStack("IsMoreCheckmarkVisible", "IsMoreSelectedCheckmarkVisible"), moreLabel },
                GestureRecognizers =
                {
                    moreTapGesture,
                },
            };

            StackLayout stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 20, 10, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { lessStackLayout, moreStackLayout }
            };

            // The root stack is a green card holding the headings, both options and the
            // disclaimer, followed by the gray button strip.
            StackLayout disBlueStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(30, 0),
                Spacing = 0,
                Children =
                {
                    new StackLayout
                    {
                        // Padding has no bottom, so the disclaimer sits directly above the button
                        // strip.
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Color.FromHex(ColorResources.ApplyForLoanBackgroundGreen),
                        Padding = new Thickness(30, 50, 30, 0),
                        Spacing = 0,
                        Children =
                        {
                            new StackLayout
                            {
                                Orientation = StackOrientation.Vertical,
                                Spacing = 0,
                                Children = {
                                    new AppLabel
                                    {
                                        Text = LoansResources.LetsGetStartedText,
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        Style = StyleHelper.HomeLoanApplyTitle,
                                    },
                                    new AppLabel
                                    {
                                        Text = LoansResources.SelectLoanAmountText,
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        Style = StyleHelper.ContentScreenHeadlineTitle,
                                    },
                                },
                            },
                            stackLayout,
                            new StackLayout
                            {
                                Padding = 10,
                                Children =
                                {
                                    new AppLabel
                                    {
                                        Text = LoansResources.HomeImprovementLoanSelectionDisclaimer,
                                        Style = StyleHelper.ApplyForHomeLoanDisclaimerSmall,
                                    }
                                },
                            },
                        },
                    },
                    btnStack
                }
            };

            // Replacing Content on each appearance discards the previous layout, along with its
            // buttons and gesture recognizers.
            Content = disBlueStack;

        }

        /// <summary>
        /// Builds two stacked glyph labels for one option, an unselected mark and a selected mark,
        /// each with its visibility bound by name to a view model property. Both callers pass their
        /// own names, so the default names are not used here. The initial IsVisible values only
        /// apply until the bindings take over.
        /// </summary>
        StackLayout CheckMarkSelectionStack(
            string sCheckmarkBinding = "IsCheckmarkVisible",
            string sSelectedCheckmarkBinding = "IsSelectedCheckmarkVisible")
        {

            // This unselected glyph sets a FontFamily explicitly. The selected glyph below does
            // not, so it uses whatever FontAwesome5Label defaults to.
            FontAwesome5Label checkLabelImg = new FontAwesome5Label
            {
                Text = "\uF111",
                FontFamily = "FontAwesome5Regular",
                FontSize = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex(ColorResources.White),
                IsVisible = true,
            };

            // A plain string path, resolved against the binding context the label inherits from
            // the page.
            checkLabelImg.SetBinding(IsVisibleProperty, new Binding(sCheckmarkBinding));

            FontAwesome5Label selectedCheckLabelImg = new FontAwesome5Label
            {
                Text = "\uF058",
                FontSize = 30,
                TextColor = Color.FromHex(ColorResources.White),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false
            };

            selectedCheckLabelImg.SetBinding(IsVisibleProperty, new Binding(sSelectedCheckmarkBinding));

            return new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                    {
                        checkLabelImg,
                        selectedCheckLabelImg
                    }
            };
        }

        /// <summary>
        /// Pops whatever page is on top of the shared popup stack, animated only when
        /// App.IsAnimationEnabled is set. The task is not awaited, so the caller carries on before
        /// the pop finishes.
        /// </summary>
        void CloseUp()
        {

            PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
        }
    }
}

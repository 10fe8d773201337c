/*
 * Builds a pop-up dialog page where the user types a per-transaction dollar limit for a debit card
 * and then applies it or cancels. The constructor creates the view model from the navigation
 * object and the starting limit, and sets the title and body stacks before calling BuildPage last.
 * EditLimitStack assembles the form and the Cancel and Apply buttons, and AmountStack builds the
 * dollar entry row, which is bound two-way to the view model's DollarLimit. Cancel always raises
 * OnCanceled and closes the dialog. Apply raises OnAccepted and closes only when the entered text
 * passes the checks in its tap handler.
 */
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.DebitCards.ViewModels;
using RalreLia.WesternUnion;
using Xamarin.Forms;

namespace RalreLia.DebitCards.Views
{
    public class DebitCardSetTransactionLimitPage : SytadorDialogPage
    {
        /// <summary>
        /// Reads BindingContext on each access, so it returns null if BindingContext is ever
        /// replaced by an object of another type.
        /// </summary>
        private DebitCardSetTransactionLimitViewModel _vm => BindingContext as DebitCardSetTransactionLimitViewModel;
        public DebitCardSetTransactionLimitPage(string _dollarLimit)
        {
            // BindingContext has to be set before EditLimitStack runs, because AmountStack
            // dereferences _vm to attach the TextChanged handler. The nameof(_vm.X) uses never
            // evaluate _vm, so they do not depend on this order.
            BindingContext = new DebitCardSetTransactionLimitViewModel(Navigation, _dollarLimit);
            TitleStack = DefaultTitle(DebitCardResources.SetLimitTitleText);
            TitleStack.Padding = new Thickness(20, 20, 20, 10);
            BodyStack = EditLimitStack();
            BuildPage();
        }

        private StackLayout EditLimitStack()
        {
            var PositiveButtonLabel = new AppLabel
            {
                Text = DebitCardResources.ApplyText,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The label and its container both bind to AcceptButtonBackgroundColor, so the view
            // model recolours the whole Apply button area at once. The label's style is bound to
            // the view model as well.
            PositiveButtonLabel.SetBinding(VisualElement.BackgroundColorProperty, nameof(_vm.AcceptButtonBackgroundColor));
            PositiveButtonLabel.SetBinding(VisualElement.StyleProperty, nameof(_vm.AcceptButtonStyle));
            PositiveButtonLabel.AutomationId = AutomationLabelResources.ManageDebitCard_SetLimitPopup_ApplyButton;

            var cancelLabel = new AppLabel
            {
                Text = DebitCardResources.CancelText,
                Style = StyleHelper.WhiteLabelAsButtonLabel,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray)
            };
            cancelLabel.AutomationId = AutomationLabelResources.ManageDebitCard_SetLimitPopup_CancelButton;

            var PositiveButtonStack = new StackLayout
            {
                HeightRequest = 50,
                WidthRequest = WidthOfButtons,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { PositiveButtonLabel }
            };
            PositiveButtonStack.SetBinding(VisualElement.BackgroundColorProperty, nameof(_vm.AcceptButtonBackgroundColor));

            var cancelStack = new StackLayout
            {
                HeightRequest = 50,
                WidthRequest = WidthOfButtons,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Children = { cancelLabel }
            };

            var TapNOTNow = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The event carries the Cancel label's own text, and the dialog closes whatever the
            // entry holds.
            TapNOTNow.Tapped += (a, c) => {
                OnCanceled(new SytadorDialogEventArgs(cancelLabel.Text));
                CloseUp();
            };
            cancelStack.GestureRecognizers.Add(TapNOTNow);

            var TapOk = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            TapOk.Tapped += (a, c) => {
                // The && short-circuits, so ProcessApplyButton is called only for non-blank text
                // that is not a lone ".". With "" or "." nothing happens and the dialog stays
                // open. With "12.50" the outcome depends on what ProcessApplyButton returns.
                if (!string.IsNullOrWhiteSpace(_vm.DollarLimit) && _vm.DollarLimit != "." && _vm.ProcessApplyButton())
                {
                    // Passes the raw DollarLimit string, not a parsed number, to the accept
                    // handlers.
                    OnAccepted(new SytadorDialogEventArgs(_vm.DollarLimit));
                    CloseUp();
                }
            };
            PositiveButtonStack.GestureRecognizers.Add(TapOk);

            // Assigned to the page's ButtonContainerStack property rather than added to the
            // returned form. Its horizontal row puts Cancel on the left and Apply on the right
            // with no gap.
            ButtonContainerStack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Padding = new Thickness(0.0),
                Children = {
                     new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0.0,
                        Children = { cancelStack, PositiveButtonStack }
                    }
                }
            };

            // The inline error stack is bound to DollarLimitErrorText and
            // IsDollarLimitErrorTextVisible, so the view model controls both the message and
            // whether it shows.
            var sAmountStack = AmountStack(DebitCardResources.USDText, nameof(_vm.DollarLimit), WUHelper.InLineErrorStack(nameof(_vm.DollarLimitErrorText), nameof(_vm.IsDollarLimitErrorTextVisible)), DebitCardResources.LimitTransactionToText);

            var entryPane = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new AppLabel
                    {
                        Text = DebitCardResources.LimitTransactionToText,
                        Style = StyleHelper.LookupSelectionLabelText
                    },
                    sAmountStack.Stack
                }
            };

            var formRow = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(0.0, 10.0),
                Spacing = 10,
                Children =
                {
                    new StackLayout
                    {
                        Padding = new Thickness(20.0, 0),
                        Children =
                        {
                             new AppLabel
                            {
                                Text = DebitCardResources.SetTransactionLimitText,
                                Style = StyleHelper.LookupSelectionLabelText
                            }
                        }
                    },
                   entryPane
                }
            };

            return formRow;
        }

        /// <summary>
        /// Returns a StackExtendEntryLayout that holds both the finished layout and the Entry
        /// inside it, so a caller can place the layout and still reach the Entry.
        /// </summary>
        private StackExtendEntryLayout AmountStack(string sLabel, string sAmountBinding, StackLayout errorStack, string prefix)
        {
            var DollarSignLabel = new AppLabel()
            {
                Style = StyleHelper.LookupSelectionLabelText,
                Text = DebitCardResources.DollarSign,
                VerticalOptions = LayoutOptions.Center
            };

            var USDLabel = new AppLabel()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.End,
                Text = sLabel,
                VerticalOptions = LayoutOptions.Center
            };

            // The numeric keyboard limits input to digits and separators. The 90-unit width
            // matches the fixed 90-unit middle grid column, so the box fills its column exactly.
            var amountEntry = new DoneEntry
            {
                Keyboard = Keyboard.Numeric,
                ExtendedState = ":NoReturn",
                HeightRequest = 35,
                MinimumWidthRequest = 90,
                WidthRequest = 90,
                Style = StyleHelper.InputScreenOptionInput,
                HorizontalTextAlignment = TextAlignment.End,
                BackgroundColor = Color.FromHex(ColorResources.White),
                ClearButtonVisibility = ClearButtonVisibility.Never,
            };
            // The binding path comes from sAmountBinding, here DollarLimit. In TwoWay mode, typing
            // updates the view model and changes made in the view model update the box.
            amountEntry.SetBinding(Entry.TextProperty, new Binding(sAmountBinding, BindingMode.TwoWay));
            amountEntry.AutomationId = AutomationLabelResources.ManageDebitCard_SetLimitPopup_Amount;
            // The view model's handler runs on every text edit, before Apply is tapped.
            amountEntry.TextChanged += _vm.SEntryField_TextChanged;
            // On iOS only, the entry is also centred vertically in its grid cell.
            if (Device.RuntimePlatform == Device.iOS)
            {
                amountEntry.VerticalOptions = LayoutOptions.Center;
            }

            // Uses three columns: auto width for the "$" label, a fixed 90 for the entry, and auto
            // width for the currency label.
            var displayAmountGrid = new Grid
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                ColumnSpacing = 7,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength(90, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                }
            };
            // The second and third arguments are column and row. The three views go into columns
            // 0, 1 and 2 of the same row.
            displayAmountGrid.Children.Add(DollarSignLabel, 0, 1);
            displayAmountGrid.Children.Add(amountEntry, 1, 1);
            displayAmountGrid.Children.Add(USDLabel, 2, 1);

            var stackExtendEntry = new StackExtendEntryLayout()
            {
                Entry = amountEntry
            };

            // Stacks the amount row above the error stack, with 10 units of spacing and 10 units
            // of bottom padding.
            stackExtendEntry.Stack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0.0, 0, 0, 10),
                Spacing = 10,
                Children =
                {
                    displayAmountGrid,
                    errorStack
                }
            };

            return stackExtendEntry;
        }
    }
}

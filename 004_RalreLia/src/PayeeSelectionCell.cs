/*
 * Builds a tappable form row that shows the chosen bill payee and opens PayeeSelectionPage to
 * change it. When SessionCache.Payees is set, a tap pushes the page at once. Otherwise it first
 * asks BillPayClient.ListPayees for the list and pushes the page from the GetPayees callback. Both
 * paths hand the page the IPayeeSelector and the current payee's Id, or null before one is chosen.
 * SetPayee stores the choice, replaces the placeholder with the payee's name and clears any error.
 */
namespace RalreLia
{
    using RalreLia.BillPay;
    using CustomRenderers;
    using Xamarin.Forms;
    using System;
    using RalreLia.Helpers;
    using Bank.Online.Payments;
    using RalreLia.Services;

    namespace SelectionRows
    {
        public class PayeeSelectionCell : StackLayout, IValidate
        {
            /// <summary>
            /// Current choice: null until SetPayee runs, and read by both tap paths as payee?.Id.
            /// </summary>
            internal Payee payee;
            /// <summary>
            /// Passed through to PayeeSelectionPage and also cast to Page for BillPayClient, so the
            /// selector must be a Page whenever the payee cache is empty, or the cast throws.
            /// </summary>
            private IPayeeSelector selector;
            private Label validation;
            private FontAwesome5Label validationIcon;
            private Label selection;

            /// <summary>
            /// Both branches end in the same Init call, since Init's automationId defaults to null.
            /// </summary>
            public PayeeSelectionCell(string labelText, IPayeeSelector selector, string automationId = null)
            {
                this.selector = selector;

                if (automationId == null)
                {
                    Init(labelText);
                }
                else
                {
                    Init(labelText, automationId);
                }
            }

            void Init(string labelText, string automationId = null)
            {
                StackLayout cell = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical
                };

                HorizontalOptions = LayoutOptions.FillAndExpand;
                Orientation = StackOrientation.Horizontal;
                MinimumHeightRequest = Constants.MinHeight;
                Padding = new Thickness(5, 10, 5, 10);
                Spacing = 0;

                StackLayout row = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal };

                StackLayout navRow = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Padding = new Thickness(10, 0, 15, 0) };

                AppLabel label = new AppLabel()
                {
                    Text = labelText,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = StyleHelper.InputScreenLabel
                };

                // Here the id goes on the label rather than on the row or another child.
                if (automationId != null)
                {
                    label.AutomationId = automationId;
                }

                // Starts as the select-payee prompt in the hint style; SetPayee later swaps both
                // text and style.
                selection = new AppLabel()
                {
                    Text = PaymentResources.SelectPayee,
                    Style = StyleHelper.InputScreenHintText,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                navRow.Children.Add(label);
                navRow.Children.Add(selection);

                StackLayout validationRow = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10, 0, 15, 0)

                };

                row.Children.Add(navRow);
                row.Children.Add(validationRow);

                validationIcon = new FontAwesome5Label()
                {
                    IsVisible = false,
                    TextColor = Color.FromHex(ColorResources.RejectedRed),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 10
                };

                validation = new AppLabel()
                {
                    IsVisible = false,
                    TextColor = Color.FromHex(ColorResources.RejectedRed),
                    FontSize = 10,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                cell.Children.Add(row);

                validationRow.Children.Add(validationIcon);
                validationRow.Children.Add(validation);

                this.Children.Add(cell);

                var navigateRow = new StackLayout
                {
                    Padding = new Thickness(0, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.End,
                    Spacing = 0
                };

                var navigate = new FontAwesome5Label
                {
                    Text = "\uF054",
                    TextColor = Color.FromHex(ColorResources.VeryLightGray),
                    FontSize = 14
                };

                navigateRow.Children.Add(navigate);
                cell.Children.Add(navigateRow);

                // The recognizer is on cell, so it covers the label row and the navigate icon
                // beside it.
                var tap = new TapGestureRecognizer();
                tap.NumberOfTapsRequired = 1;
                tap.Tapped += NavigateTap_Tapped;

                cell.GestureRecognizers.Add(tap);
            }

            /// <summary>
            /// The cache check decides only whether a fetch happens before the page opens; the page
            /// is built the same way in both branches.
            /// </summary>
            async void NavigateTap_Tapped(object sender, EventArgs e)
            {
                if (SessionCache.Payees == null)
                {
                    // ListPayees gets GetPayees as its callback, and the page is pushed only when
                    // that callback runs.
                    var billpay = new BillPayClient((Page)selector);
                    await billpay.ListPayees(GetPayees);
                }
                else
                {
                    var selection = new PayeeSelectionPage(PaymentResources.PayeesTitle, selector, payee?.Id);
                    await Navigation.PushAsyncSingle(selection);
                }
            }

            /// <summary>
            /// The callback does not read message or response; it builds the same page as the
            /// cached branch, using payee as it stands when the callback runs.
            /// </summary>
            async void GetPayees(Services.Api<PayeeSearchResponse> message, PayeeSearchResponse response)
            {
                var selection = new PayeeSelectionPage(PaymentResources.PayeesTitle, selector, payee?.Id);
                await Navigation.PushAsyncSingle(selection);
            }

            /// <summary>
            /// payee must not be null: the field is assigned first, then NicknameOrName is read,
            /// which would throw. Clearing the error here means that picking a payee also removes a
            /// shown validation message.
            /// </summary>
            public void SetPayee(Payee payee)
            {
                this.payee = payee;
                selection.Text = payee.NicknameOrName;
                selection.Style = StyleHelper.SelectionScreenPrimaryItem;

                this.ClearError();
            }

            /// <summary>
            /// Hides and empties the icon and message shown by SetError.
            /// </summary>
            public void ClearError()
            {
                validation.IsVisible = false;
                validation.Text = string.Empty;
                validationIcon.IsVisible = false;
                validationIcon.Text = string.Empty;
            }

            /// <summary>
            /// Shows the icon and message together in the error colour.
            /// </summary>
            public void SetError(string icon, string error)
            {
                validation.IsVisible = true;
                validation.Text = error;

                validationIcon.IsVisible = true;
                validationIcon.Text = icon;
            }
        }
    }

}

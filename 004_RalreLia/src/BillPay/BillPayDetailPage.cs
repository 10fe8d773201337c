/*
 * Shows the details of one bill payment and lets a scheduled payment be cancelled. The page is
 * built on first appearance as a two-column grid of labels bound to the selected
 * BillPaymentsModel, followed by notices, a cancel button and a disclaimer for non-history items.
 * Cancelling opens a confirmation popup. When that popup is accepted, the page raises
 * PaymentCanceled with a formatted toast message and pops itself off the navigation stack.
 */
using System;
using Xamarin.Forms;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;

namespace RalreLia.BillPay
{
    /// <summary>
    /// Carries the already formatted text that a PaymentCanceled listener can show after a
    /// cancellation.
    /// </summary>
    public class CancelBillPayEventArgs : EventArgs
    {
        public string Message { get; set; }
        public CancelBillPayEventArgs(string message)
        {
            Message = message;
        }
    }

    public class BillPayDetailPage : ContentPage
    {
        /// <summary>
        /// Captured from App.ScreenSize in the constructor and used to size the value column, the
        /// grey separator lines and the cancel button.
        /// </summary>
        double iScreenWidth;
        /// <summary>
        /// Width of the label column; the value column gets the screen width minus this plus 25, so
        /// on a 375-wide screen it is 375 - (70 + 10 + 15) = 280.
        /// </summary>
        const int iDetailSpacing = 70;
        /// <summary>
        /// Guards LoadData so the layout is built only on the first OnAppearing and not rebuilt
        /// each time the page appears again.
        /// </summary>
        bool hasAppeared;
        private readonly BillPaymentsModel listItemSelected;
        /// <summary>
        /// Raised from Dialog_Accepted after the user confirms the cancel dialog, just before the
        /// page pops itself.
        /// </summary>
        public event CancelBillPayDelegate PaymentCanceled;

        protected virtual void OnPaymentCanceled(CancelBillPayEventArgs e)
        {
            PaymentCanceled?.Invoke(this, e);
        }

        public BillPayDetailPage(BillPaymentsModel selected)
        {
            iScreenWidth = App.ScreenSize.Width;
            Title = PaymentResources.PaymentsDetailsTitle;
            BackgroundColor = Color.White;
            listItemSelected = selected;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!hasAppeared)
            {
                hasAppeared = true;
                LoadData();
            }
        }

        void LoadData()
        {
            // The binding context is set first so that every label created below resolves its path
            // (PayeeAccountNameText, Amount, PaymentDate and so on) against the selected payment.
            BindingContext = listItemSelected;

            // Both definitions are Auto height, so the memo row sized by "taller" grows to fit its
            // wrapped text just like the other rows.
            var rowHeight = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
            var taller = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(iDetailSpacing)},
                    new ColumnDefinition { Width = new GridLength(iScreenWidth - (iDetailSpacing + 10 +  15))}
                },
                RowDefinitions = new RowDefinitionCollection()
            };

            var payeelbl = ScheduleTransferHelpers.CreateAccountLabel("PayeeAccountNameText",
                StyleHelper.TransactionDetailPrimaryItem, AutomationLabelResources.BillPayDetailPage_Payee);
            // Each row definition is added just before the cells placed on it, so row indexes 0 to
            // 6 follow the order of the additions here.
            grid.RowDefinitions.Add(rowHeight);
            grid.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(PaymentResources.PayeeLabel,
                StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, 0);
            grid.Children.Add(payeelbl, 1, 0);

            var fromLabel = ScheduleTransferHelpers.CreateAccountLabel("FromAccountLabel",
                     StyleHelper.TransactionDetailPrimaryItem, AutomationLabelResources.BillPayDetailPage_Account);
            grid.RowDefinitions.Add(rowHeight);
            grid.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.From,
                StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, 1);
            grid.Children.Add(fromLabel, 1, 1);

            var boxView = ScheduleTransferHelpers.GetGreyLine(iScreenWidth);
            grid.RowDefinitions.Add(rowHeight);
            grid.Children.Add(boxView, 0, 2);
            Grid.SetColumnSpan(boxView, 2);

            var amounttextlabel = ScheduleTransferHelpers.CreateAccountLabel("",
                StyleHelper.TransactionDetailPrimaryItem, AutomationLabelResources.BillPayDetailPage_Amount);
            // The "{0:C2}" format shows the amount as currency with two decimals, so 12.5 becomes
            // $12.50 under a US culture.
            amounttextlabel.SetBinding(Label.TextProperty, new Binding("Amount",
                                            BindingMode.OneWay, null, null, "{0:C2}"));
            grid.RowDefinitions.Add(rowHeight);
            grid.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.AmountNoSign,
                StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, 3);
            grid.Children.Add(amounttextlabel, 1, 3);

            var senddatetextlabel = ScheduleTransferHelpers.CreateAccountLabel("",
                StyleHelper.TransactionDetailPrimaryItem, AutomationLabelResources.BillPayDetailPage_SendOnDate);
            // Formats the date as an abbreviated month name, the day without padding and a
            // four-digit year.
            senddatetextlabel.SetBinding(Label.TextProperty, new Binding("PaymentDate",
                                            BindingMode.OneWay, null, null, "{0:MMM d, yyyy}"));
            var StarLabel = ScheduleTransferHelpers.CreatePrefixLabel(" *",
               StyleHelper.TransactionDetailLabel, 0);
            StarLabel.VerticalTextAlignment = TextAlignment.Start;
            StarLabel.VerticalOptions = LayoutOptions.Start;
            // The single star after the send date, like the double star after the delivery text,
            // is shown only for scheduled payments.
            StarLabel.IsVisible = listItemSelected.IsScheduled;

            var sendDateHori = new StackLayout { Orientation = StackOrientation.Horizontal };
            sendDateHori.Children.Add(senddatetextlabel);
            sendDateHori.Children.Add(StarLabel);

            grid.RowDefinitions.Add(rowHeight);
            grid.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(PaymentResources.SendOn,
                StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, 4);
            grid.Children.Add(sendDateHori, 1, 4);

            var delegateArrivalTextLabel = ScheduleTransferHelpers.CreatePrefixLabel("",
                StyleHelper.TransactionDetailLabel, 0);
            delegateArrivalTextLabel.SetBinding(Label.TextProperty, new Binding("DeliveryByText",
                                            BindingMode.Default, null, null, null));
            var StarLabel2 = ScheduleTransferHelpers.CreatePrefixLabel(" **",
                StyleHelper.TransactionDetailLabel, 0);
            StarLabel2.VerticalTextAlignment = TextAlignment.Start;
            StarLabel2.VerticalOptions = LayoutOptions.Start;
            StarLabel2.IsVisible = listItemSelected.IsScheduled;

            var deliveryDateHori = new StackLayout { Orientation = StackOrientation.Horizontal };
            deliveryDateHori.Children.Add(delegateArrivalTextLabel);
            deliveryDateHori.Children.Add(StarLabel2);

            grid.RowDefinitions.Add(rowHeight);
            // The delivery row has no prefix label in column 0; all of its text comes from
            // DeliveryByText.
            grid.Children.Add(deliveryDateHori, 1, 5);

            var boxView4 = ScheduleTransferHelpers.GetGreyLine(iScreenWidth);
            grid.RowDefinitions.Add(rowHeight);
            grid.Children.Add(boxView4, 0, 6);
            Grid.SetColumnSpan(boxView4, 2);

            // Rows 0 to 6 are fixed. Because the memo row is optional, row tracks the next free
            // index: status lands on row 8 when a memo exists and on row 7 otherwise.
            int row = 7;
            // A memo made only of whitespace counts as absent and gets no row.
            if (!String.IsNullOrWhiteSpace(listItemSelected.Memo))
            {
                var memotext = ScheduleTransferHelpers.CreateAccountLabel("Memo",
                    StyleHelper.TransactionDetailPrimaryItem, AutomationLabelResources.BillPayDetailPage_Memo);
                memotext.LineBreakMode = LineBreakMode.WordWrap;
                grid.RowDefinitions.Add(taller);
                grid.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.Memo,
                    StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, row);
                grid.Children.Add(memotext, 1, row++);
            }

            var statustext = ScheduleTransferHelpers.CreateAccountLabel("PaymentStatusType",
                StyleHelper.TransactionDetailPrimaryItem, AutomationLabelResources.BillPayDetailPage_Status);
            grid.RowDefinitions.Add(rowHeight);
            grid.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.Status,
                StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, row);
            grid.Children.Add(statustext, 1, row);

            var button = StyleHelper.GreenButton(PaymentResources.CancelPaymentButton,
                "CancelButton", StyleHelper.ButtonLabel);

            button.WidthRequest = iScreenWidth / 2;

            // Visibility follows IsScheduled through the binding, so a non-scheduled payment hides
            // the button even where it is placed.
            button.SetBinding(IsVisibleProperty, "IsScheduled");
            // The button's BlockingClicked event starts the cancel confirmation flow.
            button.BlockingClicked += (sender, e) =>
            {
                ProcessCancel();
            };

            var disclaimer = ScheduleTransferHelpers.CreatePrefixLabel(
                 PaymentResources.PaymentsLegalMessage,
                StyleHelper.TransactionDetailDisclaimerTextSmall);

            var disclaimerHorizStacked = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 1, 20, 1),
                Children =
                {
                    disclaimer
                }
            };

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15, 30, 15, 30),
                Children =
                {
                    grid
                 }
            };
            // History items show only the grid. Other items also get the cut-off and blackout
            // notices, the cancel button when an OccurrenceNonce is present, and the legal
            // disclaimer.
            if (!listItemSelected.IsHistory)
            {
                stackLayout.Children.Add(ScheduleTransferHelpers.SpacerStack(20));
                stackLayout.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 10,
                    Padding = new Thickness(20, 0),
                    Children = {
                      ScheduleTransferHelpers.CreatePrefixLabel(PaymentResources.CutOffMessage, StyleHelper.TransactionDetailDisclaimerText),
                      ScheduleTransferHelpers.CreatePrefixLabel(PaymentResources.BlackOutDatesApply, StyleHelper.TransactionDetailDisclaimerText)
                    }
                });

                // Without an OccurrenceNonce the cancel button is never added to the page,
                // whatever IsScheduled says.
                if (!String.IsNullOrEmpty(listItemSelected.OccurrenceNonce))
                {
                    stackLayout.Children.Add(ScheduleTransferHelpers.TransferListHeader(button));
                }

                stackLayout.Children.Add(disclaimerHorizStacked);
            }

            // Wrapping the content in a ScrollView keeps the lower notices reachable when the
            // content is taller than the screen.
            Content = new ScrollView { Content = stackLayout };
        }
        /// <summary>
        /// Builds a confirmation message from the payee name, the date in the short format and the
        /// currency amount, then shows BillPayCancelDialogPage as a popup. Nothing further happens
        /// here; the rest of the flow waits on the dialog's Accepted event.
        /// </summary>
        async void ProcessCancel()
        {
            if (listItemSelected != null)
            {
                var messageResource = string.Format(PaymentResources.CancelPaymentDialogMessage,
                    listItemSelected.PayeeAccountNameText,
                    listItemSelected.PaymentDate.ToString(TransfersResources.DateFormat_Mddyy),
                    CurrencyFormatter.ToCurrency(listItemSelected.Amount));

                var dialog = new BillPayCancelDialogPage(messageResource, listItemSelected);
                // Each new dialog gets its own subscription, so each accepted dialog raises one
                // PaymentCanceled.
                dialog.Accepted += Dialog_Accepted;
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialog);

            }
        }
        /// <summary>
        /// Builds the toast text from the same payee, date and amount fields as the dialog message,
        /// raises PaymentCanceled so the listener can show it, then leaves the page.
        /// </summary>
        void Dialog_Accepted(object o, SytadorDialogEventArgs e)
        {
            var toastmsgResource = String.Format(PaymentResources.CancelPaymentToastMessage,
                listItemSelected.PayeeAccountNameText,
                listItemSelected.PaymentDate.ToString(TransfersResources.DateFormat_Mddyy),
                CurrencyFormatter.ToCurrency(listItemSelected.Amount));
            OnPaymentCanceled(new CancelBillPayEventArgs(toastmsgResource));

            // PopAsync is started without being awaited. The empty catch swallows only exceptions
            // raised while starting it, and the event above has already been raised either way.
            try
            {
                Navigation.PopAsync();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Has the same effect as the button's BlockingClicked handler and opens the cancel
        /// confirmation.
        /// </summary>
        void CancelClicked(object sender, EventArgs e)
        {
            ProcessCancel();
        }
    }
}

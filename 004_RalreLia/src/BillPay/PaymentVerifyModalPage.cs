/*
 * Shows a read-only review of a PaymentSetupRequest and submits it. Init, called from the
 * constructor, builds a hidden confirmation area, a grid of payee, account, amount, dates, memo
 * and status, and the submit and make-another buttons, and keeps references to the controls that
 * the callbacks change later. Submitting first asks BillPayClient for payment options, copies
 * their nonce into the request, then sends the payment. On success, UpdateConfirmation reveals the
 * confirmation number, swaps the buttons, marks the page submitted and removes the parent page.
 * The toolbar item cancels through a confirmation dialog before submission and closes directly
 * after it, both through SendAndExit, which pops the modal.
 */
using Bank.Online.Accounts;
using Bank.Online.Payments;
using System;
using System.Globalization;
using System.Linq;
using RalreLia.Config;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.BillPay
{
    public class PaymentVerifyModalPage : ContentPage
    {
        #region Properties

        #region Private Fields

        /// <summary>
        /// Page beneath this one, removed from the navigation stack when a send succeeds or the
        /// user accepts cancelling.
        /// </summary>
        Page parentPage;

        #endregion

        #region Public Properties

        public Page parent
        {
            get { return parentPage; }

            set {
                // Assigning the page already held is ignored, so the change notification is raised
                // only for a real change, under the name parent.
                if (object.Equals(parentPage, value))
                    return;

                parentPage = value;
                OnPropertyChanged("parent");
            }
        }

        #endregion

        #endregion

        #region Construction

        /// <summary>
        /// Request being reviewed; GetOptions writes the nonce from the options response into it
        /// before it is sent.
        /// </summary>
        PaymentSetupRequest payment;
        AppButton submit;

        AppButton another;
        Label status;
        /// <summary>
        /// Becomes true once a send succeeds, which switches the toolbar item from asking to cancel
        /// to closing directly.
        /// </summary>
        bool submitted;
        AppToolbarItem toolbar;
        Label confirmation;
        StackLayout confirmationLayout;

        /// <summary>
        /// True only after a successful send has shown its toast; SendCompleteMessage posts nothing
        /// while it is false.
        /// </summary>
        bool bSendCompleteMessage;


        #endregion

        public PaymentVerifyModalPage (PaymentSetupRequest payment)
        {
            bSendCompleteMessage = false;
            this.payment = payment;

            Title = PaymentResources.ReviewTitle;

            BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);

            // Init runs after the request is stored because CreateGrid reads it to fill every row.
            Init();
        }

        #region Private Methods

        void Init()
        {
            toolbar = new AppToolbarItem() { Text = AppResources.Cancel, StyleId = "PaymentCancel" };
            toolbar.BlockingClicked += Toolbar_Clicked;

            ToolbarItems.Add(toolbar);

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 35, 5, 10)
            };

            // This order sets the page from top to bottom: the confirmation area (hidden until a
            // send succeeds), the details grid, then the buttons. Each builder also stores the
            // controls that UpdateConfirmation changes, so all of them must run before any submit.
            layout.Children.Add(CreateConfirmation());
            layout.Children.Add(CreateGrid());
            layout.Children.Add(CreateSendButton());

            var sv = new ScrollView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, };
            sv.Content = layout;

            Content = sv;
        }

        #endregion

        View AddPaymentNotice()
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var lbl = new AppLabel { Text = PaymentResources.PaymentsLegalMessage, Style = StyleHelper.TransactionDetailDisclaimerTextSmall };

            layout.Children.Add(lbl);

            return layout;
        }

        View CreateSendButton()
        {
            // EndAndExpand places the button block at the end of the space left in the page
            // layout.
            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Vertical
            };

            // Starts hidden; UpdateConfirmation shows it and hides submit, so only one of the two
            // is visible at a time.
            another = StyleHelper.GreenButtonRoundedBorder(PaymentResources.MakeAnotherPayment, "AnotherPayment", StyleHelper.ButtonLabel);
            another.HorizontalOptions = LayoutOptions.FillAndExpand;
            another.IsVisible = false;
            another.Clicked += Another_Clicked;

            submit = StyleHelper.GreenButtonRoundedBorder(AppResources.Submit, "SendPaymentButton", StyleHelper.ButtonLabel);
            submit.HorizontalOptions = LayoutOptions.FillAndExpand;
            submit.BlockingClicked += Submit_Clicked;

            var text = new AppLabel { Text = PaymentResources.PaymentsLegalMessage, Style = StyleHelper.TransactionDetailDisclaimerTextSmall };

            layout.Children.Add(submit);
            layout.Children.Add(another);
            layout.Children.Add(text);

            return layout;
        }

        async void Another_Clicked(object sender, EventArgs e)
        {
            // The new payment page, opened with 0, is pushed first, and this page is then taken
            // out from beneath it rather than popped.
            await Navigation.PushAsyncSingle(new PaymentModalPage(0));
            Navigation.RemovePage(this);
        }

        async void Submit_Clicked(object sender, EventArgs e)
        {
            // First step of submitting: fetch the payment options and hand them to GetOptions;
            // nothing is sent here.
            var client = new BillPayClient(this);

            await client.GetPaymentOptions(GetOptions);
        }

        async void GetOptions(Api<PaymentSetupOptionsResponse> message, PaymentSetupOptionsResponse response)
        {
            // Second step: the request is sent with the nonce from this options response, and
            // UpdateConfirmation receives the result.
            var client = new BillPayClient(this);

            payment.Nonce = response.Nonce;

            await client.SendPayment(UpdateConfirmation, payment);
        }

        async void UpdateConfirmation(Api<PaymentSetupResponse> message, PaymentSetupResponse response)
        {
            // Runs only as the success callback of SendPayment; the response's Confirmation value
            // is placed into the PaymentConfirmation format string.
            confirmationLayout.IsVisible = true;
            confirmation.Text = string.Format(PaymentResources.PaymentConfirmation, response.Confirmation);

            status.Text = TransfersResources.ScheduledStatus;

            submit.IsVisible = false;
            another.IsVisible = true;

            Title = PaymentResources.PaymentSubmitted;

            // From here on, the toolbar item closes the page without the cancel dialog.
            submitted = true;

            toolbar.Text = AppResources.Close;

            // The parent is taken out so it no longer sits in the stack behind this modal.
            if (parent != null)
                Navigation.RemovePage(parent);

            await new ToastHelper().ShowToast(AppResources.ToastScheduled, PaymentResources.PaymentSuccessfulToast, 3.5);
            // The flag is set only after the toast call returns, so closing before then sends no
            // completion message.
            bSendCompleteMessage = true;
        }


        void SendCompleteMessage()
        {
            // Both conditions must hold: the message goes out only on Android and only after a
            // send succeeded, with this page as sender.
            if (bSendCompleteMessage == true && Xamarin.Forms.Device.RuntimePlatform == Device.Android)
                MessagingCenter.Send<object>(this, "Payments Complete");

        }

        Grid CreateGrid()
        {
            var grid = new Grid();

            grid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(90, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };

            grid.RowDefinitions = new RowDefinitionCollection();
            var row = 0;
            Payee payee;
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                var lblaccount = new AppLabel { Text = PaymentResources.PayeeLabel };

                grid.Children.Add(lblaccount, 0, row);

                // The payee id must be in SessionCache.Payees, since payee is read here and its
                // LeadDays is read again in the send-on row.
                payee = SessionCache.Payees.Where(a => a.Id == payment.Payee).FirstOrDefault();
                
                grid.Children.Add(new AppLabel { Text = payee.Nickname, FontAttributes = FontAttributes.Bold, AutomationId = AutomationLabelResources.PaymentVerifyModalPage_Payee }, 1, row);

                row++;
            }

            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                var lblaccount = new AppLabel { Text = TransfersResources.From };

                grid.Children.Add(lblaccount, 0, row);

                // FundingAccount holds the account Reference as text; it is parsed with int.Parse
                // and must match an account in SessionCache.Accounts.
                BankAccount account = SessionCache.Accounts.Where(a => a.Reference == int.Parse(payment.FundingAccount)).FirstOrDefault();

                var ba_lbl = new AppLabel { Text = AccountsHelper.GetAccountNicknameWithMask(account.Nickname, account.Mask), FontAttributes = FontAttributes.Bold, AutomationId = AutomationLabelResources.PaymentVerifyModalPage_FromAccount };

                grid.Children.Add(ba_lbl, 1, row);

                row++;
            }

            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                var bv = new BoxView { HeightRequest = 1, Color = Color.FromHex(ColorResources.VeryLightGrayLine), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
                // Left 0 and right 2 make the separator span both columns of this single row.
                grid.Children.Add(bv, 0, 2, row, row + 1);
                row++;
            }


            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                var lblType = new AppLabel { Text = TransfersResources.AmountNoSign };

                grid.Children.Add(lblType, 0, row);

                // The amount is formatted as currency with the English culture, whatever the
                // device culture is.
                grid.Children.Add(new AppLabel { Text = String.Format(new CultureInfo("en"), "{0:C}", payment.Amount), FontAttributes = FontAttributes.Bold, AutomationId = AutomationLabelResources.PaymentVerifyModalPage_Amount }, 1, row);
                row++;
            }

            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                var lbl = new AppLabel { Text = PaymentResources.SendOn };

                grid.Children.Add(lbl, 0, row);

                var displayPanel = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

                // The date uses the current culture with a month abbreviation, day and four-digit
                // year; Schedule.From and the payee's LeadDays must both have values for the
                // deliver-by line below.
                displayPanel.Children.Add(new AppLabel { Text = string.Format("{0:MMM d, yyyy}", payment.Schedule.From), FontAttributes = FontAttributes.Bold, AutomationId=AutomationLabelResources.PaymentVerifyModalPage_SendOnDate });
                // CalculateDeliverByDate receives the send date and the payee's lead days, and its
                // result fills the DeliverByDate format string.
                displayPanel.Children.Add(new AppLabel { Text = string.Format(PaymentResources.DeliverByDate,
                    AccountsHelper.CalculateDeliverByDate(payment.Schedule.From.Value,payee.LeadDays.Value)) });

                grid.Children.Add(displayPanel, 1, row);

                row++;
            }

            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                var bv = new BoxView { HeightRequest = 1, Color = Color.FromHex(ColorResources.VeryLightGrayLine), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
                grid.Children.Add(bv, 0, 2, row, row + 1);
                row++;
            }

            // A memo row is added only when the memo has non-whitespace text.
            if (!String.IsNullOrWhiteSpace(payment.Memo))
            {
                var lblmemo = new AppLabel { Text = TransfersResources.Memo };

                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                grid.Children.Add(lblmemo, 0, row);
                
                grid.Children.Add(new AppLabel { Text = payment.Memo, FontAttributes = FontAttributes.Bold, AutomationId = AutomationLabelResources.PaymentVerifyModalPage_Memo }, 1, row);
                row++;
            }

            var lblstatus = new AppLabel { Text = AppResources.Status };

            // Kept as a field so UpdateConfirmation can change it from unsubmitted to scheduled.
            status = new AppLabel { Text = TransfersResources.Unsubmitted, FontAttributes = FontAttributes.Bold, AutomationId = AutomationLabelResources.PaymentVerifyModalPage_Status };

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            grid.Children.Add(lblstatus, 0, row);
            grid.Children.Add(status, 1, row);
            row++;

            grid.Padding = new Thickness(5, 0, 5, 0);
            
            return grid;
        }

        StackLayout CreateConfirmation()
        {
            // Hidden until UpdateConfirmation fills the confirmation label and makes the area
            // visible.
            confirmationLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false
            };

            confirmation = new AppLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.TransactionDetailSubText
            };

            confirmationLayout.Children.Add(confirmation);

            return confirmationLayout;
        }

        async void Toolbar_Clicked(object sender, EventArgs e)
        {
            // Before submission, closing cancels the payment, so the user confirms in a dialog
            // first; after submission the toolbar item simply closes.
            if (!submitted)
            {
                SytadorDialogPage modal = new SytadorDialogPage(
                    AppResources.Cancel,
                    PaymentResources.CancelPayment,
                    PaymentResources.CancelPaymentButton,
                    PaymentResources.DoNotCancel, false);

                modal.Exited += (object o, SytadorDialogEventArgs ex) =>
                {
                    // do nothing if he selects "Do not cancel"
                };

                // Accepting removes the parent page too, then closes this modal;
                // bSendCompleteMessage is still false on this path, so no completion message is
                // sent.
                modal.Accepted += (object o, SytadorDialogEventArgs ex) =>
                {
                    if (parent != null)
                        Navigation.RemovePage(parent);
                 
                    SendAndExit();
                };
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(modal);
            }
            else
            {
                SendAndExit();
            }
               
        }

        async void SendAndExit()
        {
            // The completion message, if any, is sent before the modal is popped.
            SendCompleteMessage();
            await Navigation.PopModalAsync();
        }
    }
}

/*
 * Collects a bill payment's payee, funding account, amount, send date and optional memo into one
 * PaymentSetupRequest, then passes it to PaymentVerifyModalPage. Each input row is built with this
 * page as its callback. The page implements the selector interfaces those rows use, and its
 * setters write into the shared request and clear row errors. SetPayee and SelectDate both
 * recompute the cut-off notice and deliver-by date, so whichever is chosen second sees both
 * values. Next runs Validate, which marks every invalid row in one pass, and continues only when
 * no error was found.
 */
using System;
using System.Linq;
using Xamarin.Forms;

using RalreLia.Controls;
using RalreLia.Helpers;
using RalreLia.Services;
using Bank.Online.Payments;
using RalreLia.SelectionRows;
using RalreLia.CustomRenderers;

using FFImageLoading.Transformations;
using System.Globalization;
using Bank.Online.Scheduling;
using Bank.Online.Accounts;
using Bank.Online.Security;
using Rg.Plugins.Popup.Extensions;

namespace RalreLia.BillPay
{
    public class PaymentModalPage : ContentPage, IPaymentSelection, IAccountSelector, IAmountSelector, IDateSelector, ITextSelector, IPayeeSelector
    {

        AccountSelectionCell fromAccount;
        NumberInputCell amount;
        DateSelectionCell date;
        MemoInputCell memo;
        PayeeSelectionCell payee;
        StackLayout next;

        /// <summary>
        /// The request being assembled; the setters write into it and Validate reads it. The
        /// constructor creates it only after Init, so it and its Schedule must exist before
        /// SetFromAccount or any other setter runs.
        /// </summary>
        PaymentSetupRequest payment;

        BoxView border1, border2;

        /// <summary>
        /// A bankReference of 0 or less preselects nothing. A positive value preselects the
        /// matching cached account when one is found.
        /// </summary>
        public PaymentModalPage(int bankReference = 0)
        {
            Title = PaymentResources.SchedulePaymentTitle;

            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            AutomationId = AutomationLabelResources.BillPayModalPage;
            Init();

            payment = new PaymentSetupRequest();

            // Schedule must be non-null because SelectDate, SetPayee and Validate read or write
            // Schedule.From.
            payment.Schedule = new TaskScheduleRequest();

            if (bankReference > 0)
            {
                var bankAccount = SessionCache.Accounts.Find(a => a.Reference == bankReference);
                if (bankAccount != null) {
                    SetFromAccount(bankAccount);
                }
            }
        }

        async void Cancel_Clicked(object sender, EventArgs e)
        {
            SytadorDialogPage continuePayment = new SytadorDialogPage(AppResources.Cancel, PaymentResources.CancelPayment, PaymentResources.CancelPaymentButton, PaymentResources.DoNotCancel, false);

            // Only accepting the dialog closes the modal; declining leaves the form as it is.
            continuePayment.Accepted += async (o, ex) =>
            {
                await Navigation.PopModalAsync();
                // Casting to object makes the message's sender type object, so MessagingCenter
                // delivers it to subscribers registered with an object sender rather than a
                // PaymentModalPage one.
                MessagingCenter.Send(this as object, "Payments Complete");
            };

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(continuePayment);
        }

        
        /// <summary>
        /// Rows are stacked in payee, account, amount, date, memo order with thin gray separators.
        /// The memo row starts hidden until SetPayee decides its visibility.
        /// </summary>
        void Init()
        {
            //add toolbar
            string toolbarCancel = AppResources.Cancel;

            AppToolbarItem toolbarItemCancelPayment = new AppToolbarItem() { Text = toolbarCancel, StyleId = "PaymentNext" };

            toolbarItemCancelPayment.BlockingClicked += Cancel_Clicked;

            ToolbarItems.Add(toolbarItemCancelPayment);

            ScrollView mainScrollView = new ScrollView
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var outerStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 10, 0, 10)
            };

            mainScrollView.Content = outerStackLayout;

            payee = new PayeeSelectionCell(PaymentResources.PayeeLabel, this, AutomationLabelResources.PaymentModalPage_Payee);
            outerStackLayout.Children.Add(payee);
            outerStackLayout.Children.Add(new BoxView { Color = Color.Gray, HeightRequest = 0.25, Opacity = 1 });

            fromAccount = new AccountSelectionCell(TransfersResources.From, this, TransferDirection.From, true,false, AutomationLabelResources.PaymentModalPage_FromAccount,AutomationLabelResources.AccountAutoFillField);
            
            outerStackLayout.Children.Add(fromAccount);

            outerStackLayout.Children.Add(new BoxView { Color = Color.Gray, HeightRequest = 0.25, Opacity = 1 });

            amount = new NumberInputCell(TransfersResources.Amount, TransfersResources.EnterAmount, this, 9, true, false, true, AutomationLabelResources.PaymentModalPage_Amount);
            outerStackLayout.Children.Add(amount);

            outerStackLayout.Children.Add(new BoxView { Color = Color.Gray, HeightRequest = 0.25, Opacity = 1 });

            date = new DateSelectionCell(PaymentResources.SendOn, TransfersResources.SelectDate, this, false, true, true,AutomationLabelResources.PaymentModalPage_SendOnDate);
            outerStackLayout.Children.Add(date);

            border1 = new BoxView { Color = Color.Gray, HeightRequest = 0.25, Opacity = 1 };

            memo = new MemoInputCell(TransfersResources.Memo, this, AutomationLabelResources.PaymentModalPage_Memo, 20);

            border2 = new BoxView { Color = Color.Gray, HeightRequest = 0.25, Opacity = 1 };

            memo.IsVisible = border2.IsVisible = false;

            outerStackLayout.Children.Add(memo);

            next = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            next.Children.Add(CreateNextButton());

            outerStackLayout.Children.Add(next);

            Content = mainScrollView;
        }

        StackLayout CreateNextButton()
        {
            StackLayout stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10)

            };

            var nextButton = StyleHelper.GreenButtonRoundedBorder(AppResources.Next,"NextTransferButton", StyleHelper.ButtonLabel);
            nextButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Next_Clicked runs Validate before opening the verify page.
            nextButton.BlockingClicked += Next_Clicked;

            var legalText = new AppLabel() { Text = PaymentResources.PaymentsLegalMessage, Style = StyleHelper.TransactionDetailDisclaimerTextSmall };

            stack.Children.Add(nextButton);
            stack.Children.Add(legalText);
            
            return stack;
        }

        async void Next_Clicked(object sender, EventArgs e)
        {
            if (Validate()) {
                return;
            }

            // The memo is read from the entry's text at submit time, replacing whatever setMemo
            // stored.
            payment.Memo = memo.memo.Text;
            PaymentVerifyModalPage verify = new PaymentVerifyModalPage(payment);
            // The verify page receives the same request object, not a copy, plus a reference back
            // to this page.
            verify.parent = this;
            await Navigation.PushAsyncSingle(verify);
        }

        /// <summary>
        /// Returns true when any check fails. Every check runs even after a failure, so each row's
        /// error marker is set or cleared in the same pass.
        /// </summary>
        bool Validate() {

            bool hasError = false;

            if (payment.Payee == null)
            {
                payee.SetError("\uF06A", PaymentResources.ErrorNoPayee);
                hasError = true;
            }
            else
            {
                payee.ClearError();
            }

            if (payment.FundingAccount == null) {
                fromAccount.SetError("\uF06A", PaymentResources.ErrorFundingAccount);
                hasError = true;
            }
            else
            {
                fromAccount.ClearError();
            }

            decimal parsedAmount = 0.00M;
            // Parsing uses en-US rules and allows a currency symbol, thousands separators, a
            // decimal point, a leading or trailing sign and surrounding spaces. For example,
            // "$1,234.50" gives 1234.50 and "-5" parses to -5 and is then rejected below. Text
            // such as "abc" fails to parse and reaches the else branch.
            if (!string.IsNullOrWhiteSpace(amount.amount.Text) && Decimal.TryParse(amount.amount.Text, NumberStyles.AllowCurrencySymbol | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingSign | NumberStyles.AllowTrailingWhite, new CultureInfo("en-US"), out parsedAmount))
            {
                // The parsed amount is stored even when the check below rejects it as zero or
                // negative.
                payment.Amount = parsedAmount;

                if (payment.Amount <= 0.00M || amount.amount.Text.Length == 0)
                {
                    amount.SetError("\uF06A", TransfersResources.ErrorAmount);
                    hasError = true;
                }
                else
                {
                    amount.ClearError();
                }
            }
            else
            {
                amount.SetError("\uF06A", TransfersResources.ErrorAmount);
                hasError = true;
            }

            //Payment Date Checks
            if (!payment.Schedule.From.HasValue)
            {
                // The date checks only set errors. A valid date leaves any earlier date error in
                // place; in the code here, SelectDate is what clears it.
                date.SetError("\uF06A", PaymentResources.ErrorDate);
                hasError = true;
            }
            else if (AccountsHelper.IsHolidayWeekend(payment.Schedule.From.Value))
            {
                // A date flagged by AccountsHelper.IsHolidayWeekend gets a different message from
                // a missing date.
                date.SetError("\uF06A", PaymentResources.ErrorInvalidDate);
                hasError = true;
            }

            return hasError;
        }
        public void SetFromAccount(BankAccount account)
        {
            // The Reference is stored as a string and GetFromAccount parses it back, so a
            // reference of 1234 is stored as "1234" and read back as 1234.
            payment.FundingAccount = account.Reference.ToString();
            fromAccount.SetBankAccount(account);
        }
        /// <summary>
        /// This page tracks no destination account: SetToAccount ignores its input and GetToAccount
        /// reports 0.
        /// </summary>
        public void SetToAccount(BankAccount account)
        {

        }

        /// <summary>
        /// Returns 0 when no funding account has been stored.
        /// </summary>
        public int GetFromAccount()
        {
            if (payment.FundingAccount != null)
            {
                return int.Parse(payment.FundingAccount);
            }
            return 0;
        }
        public int GetToAccount()
        {
            return 0;
        }

        public void SetAmount(decimal amount)
        {
            payment.Amount = amount;
            this.amount.ClearError();
        }
        /// <summary>
        /// The row, the request and the error marker are updated first. The cut-off notice and
        /// deliver-by date need the payee's data, so they are computed only once the payee row
        /// holds a payee.
        /// </summary>
        public void SelectDate(DateTime selectedDate)
        {
            date.SetDate(selectedDate);
            payment.Schedule.From = selectedDate;
            date.ClearError();

            if (payee.payee != null)
            {
                TogglePastCutoff(selectedDate);

                if (payee.payee.LeadDays.HasValue)
                {
                    // The send date and the payee's LeadDays go to
                    // AccountsHelper.CalculateDeliverByDate. Without LeadDays, the deliver-by text
                    // is left as it was.
                    SetDeliverByDate(AccountsHelper.CalculateDeliverByDate(selectedDate, payee.payee.LeadDays.Value));
                }
            }
        }

        /// <summary>
        /// The two checks run in order and the second can override the first. If the date is today
        /// and the payee is past its cut-off, the notice shows with the payee's CutOffTime;
        /// otherwise it is hidden. A date flagged by IsHolidayWeekend then shows the notice again
        /// without a time, replacing either result.
        /// </summary>
        void TogglePastCutoff(DateTime selectedDate)
        {
            //checks if the selected date is after cut off time
            if (selectedDate == DateTime.Today && payee.payee.IsPastCutOffTime == true)
            {
                date.ShowHidePastCutOff(true, false, payee.payee.CutOffTime);
            }
            else
            {
                date.ShowHidePastCutOff(false, false, null);
            }

            //checks if the selected date is on a weekend or holiday
            if (AccountsHelper.IsHolidayWeekend(selectedDate))
            {
                date.ShowHidePastCutOff(true, false, null);
            }
        }

        public void setMemo(string text)
        {
            // Next_Clicked later overwrites this value with the memo entry's text.
            payment.Memo = text;
            amount.ClearError();
        }

        public void SetDeliverByDate(DateTime deliverByDate)
        {
            // Does nothing when the date row has no deliverByDate label. Otherwise it shows the
            // label with the date formatted through PaymentResources.DeliverByDate.
            if (date.deliverByDate != null)
            {
                date.deliverByDate.IsVisible = true;
                date.deliverByDate.Text = string.Format(PaymentResources.DeliverByDate, deliverByDate);
            }
        }

        public void SetPayee(string id)
        {
            // The Id is always stored. The payee row, cut-off notice, deliver-by date and memo
            // visibility are updated only when SessionCache.Payees is loaded.
            payment.Payee = id;
            
            if(SessionCache.Payees != null)
            {
                var matched = SessionCache.Payees.Where(p => p.Id == id).FirstOrDefault();
                payee.SetPayee(matched);
                if(payment.Schedule.From.HasValue)
                {
                    if (matched.LeadDays.HasValue)
                    {
                        SetDeliverByDate(AccountsHelper.CalculateDeliverByDate(payment.Schedule.From.Value, matched.LeadDays.Value));
                    }
                    else if (date.deliverByDate != null)
                    {
                        // If a send date is already chosen and the new payee has no LeadDays, any
                        // deliver-by text left from a previous payee is hidden.
                        date.deliverByDate.IsVisible = false;
                    }
                    TogglePastCutoff(payment.Schedule.From.Value);
                }

                // The memo row and its borders show only for payees whose HasMemo is true; a null
                // HasMemo hides them.
                border2.IsVisible = border1.IsVisible = memo.IsVisible = matched.HasMemo == true;

            }
            
        }

        public string GetPayee()
        {
            // Returns the Id last stored by SetPayee.
            return payment.Payee;
        }
    }
}

/*
 * Builds the form for setting up a transfer between two accounts, optionally recurring, and
 * collects the entries in one TransferSetupRequest. The page hands itself to each input row as its
 * ITransferSelection, and its public Set and Get methods are where selections are written into, or
 * read from, that request. The repeat row also receives the request's schedule object itself, so
 * the page and that row share it. The recurring toggle shows or hides the frequency and repeat
 * rows, and turning it off wipes their schedule values. Next runs every check, marks each failing
 * row, and opens the verify page with the same request only when no check fails.
 */
using System;
using System.Globalization;
using Bank.Online.Accounts;
using Bank.Online.Scheduling;
using Bank.Online.Security;
using Bank.Online.Transfer;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.SelectionRows;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.Transfers
{
    public class TransferModelPage : ContentPage, ITransferSelection
    {
        /// <summary>
        /// The request being filled in by the selection methods; the same instance is passed to the
        /// verify page, so later edits here are visible there.
        /// </summary>
        TransferSetupRequest transfer;
        AccountSelectionCell fromAccount;
        AccountSelectionCell toAccount;
        NumberInputCell amount;
        DateSelectionCell date;
        MemoInputCell memo;
        ToggleSelectionCell recurring;
        FrequencySelectionCell frequency;
        RepeatSelectionCell repeats;
        FrequencySelection selectedFrequency;
        /// <summary>
        /// Mirrors the recurring toggle; validate applies the frequency and repeat checks only
        /// while this is true.
        /// </summary>
        bool selectedRecurring;
        /// <summary>
        /// Counts as a valid repeat choice in validate even when the schedule has neither an end
        /// date nor a maximum count.
        /// </summary>
        bool selectedUntilCancelled;

        /// <summary>
        /// Holds the frequency and repeat rows; hidden until SetSelection(true) is called.
        /// </summary>
        StackLayout recuringOptions;
        StackLayout next;

        /// <summary>
        /// A bankReference above zero preselects that account as the source if the session cache
        /// holds it; zero, negative or unknown references leave the source empty.
        /// </summary>
        public TransferModelPage(int bankReference = 0)
        {
            Title = TransfersResources.TransfersTitle;
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            AutomationId = AutomationLabelResources.TransfersModalPage;
            var cancelItem = new AppToolbarItem
            {
                Text = AppResources.Cancel,
                StyleId = "TransferNext"
            };

            cancelItem.BlockingClicked += Cancel_Clicked;
            ToolbarItems.Add(cancelItem);
            
            // The request and its schedule must exist before Init, because Init hands
            // transfer.Schedule to the repeat row. The start date defaults to today and the
            // frequency to None, so a one-off transfer needs no schedule input.
            transfer = new TransferSetupRequest();
            transfer.Schedule = new TaskScheduleRequest();
            transfer.Schedule.Frequency = DateFrequency.None;
            transfer.Schedule.From = DateTime.Today;
            // Init must run before SetFromAccount below, which writes into the fromAccount row
            // that Init creates.
            Init();

            if (bankReference > 0)
            {
                var account = SessionCache.Accounts.Find(a => (a.Reference == bankReference));
                if(account != null)
                {
                    SetFromAccount(account); 
                }
            }
        }

        /// <summary>
        /// Lays the rows out top to bottom in a scroll view, with a 0.25-high grey BoxView between
        /// rows as a divider. The recurring rows sit in their own hidden stack, and the Next button
        /// is placed last.
        /// </summary>
        void Init()
        {
            var scrollView = new ScrollView
            {
                BackgroundColor=Color.FromHex(ColorResources.VeryVeryLightGray),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 20, 0, 10)
            };

            scrollView.Content = stackLayout;

            fromAccount = new AccountSelectionCell(
                TransfersResources.From,
                this,
                TransferDirection.From,
                billPay: false,
                deposits: false,
                automationId: AutomationLabelResources.Transfers_Transfer_FromAccount,
                AutomationLabelResources.AccountAutoFillField
            );
            stackLayout.Children.Add(fromAccount);
            stackLayout.Children.Add(new BoxView {
                Color = Color.Gray,
                HeightRequest = .25,
                Opacity = 1
            });

            toAccount = new AccountSelectionCell(
                TransfersResources.To,
                this,
                TransferDirection.To,
                billPay: false,
                deposits: false,
                automationId: AutomationLabelResources.Transfers_Transfer_ToAccount
            );
            stackLayout.Children.Add(toAccount);
            stackLayout.Children.Add(new BoxView {
                Color = Color.Gray,
                HeightRequest = .25,
                Opacity = 1
            });

            // Input is capped at 9 characters and shown in currency format. validate later parses
            // this row's text rather than relying only on SetAmount.
            amount = new NumberInputCell(
                TransfersResources.Amount,
                TransfersResources.EnterAmount,
                this,
                maxCharacters: 9,
                currencyFormatted: true,
                radioOption: false,
                bottomBorder: true,
                automationId: AutomationLabelResources.Transfers_Transfer_Amount
            );

            stackLayout.Children.Add(amount);

            stackLayout.Children.Add(new BoxView {
                Color = Color.Gray,
                HeightRequest = .25,
                Opacity = 1
            });

            date = new DateSelectionCell(
                TransfersResources.TransferOn,
                string.Empty,
                this,
                radioOption: false,
                showPaymentOptions: false,
                showBottomBorder: true,
                automationId: AutomationLabelResources.Transfers_Transfer_Date
            );

            stackLayout.Children.Add(date);

            stackLayout.Children.Add(new BoxView {
                Color = Color.Gray,
                HeightRequest = .25,
                Opacity = 1
            });

            // Only the memo height differs by platform: 30 on iOS and 20 elsewhere.
            if(Device.RuntimePlatform == Device.iOS) {
                 memo = new MemoInputCell(
                    TransfersResources.Memo,
                    this,
                    automationId: AutomationLabelResources.Transfers_Transfer_Memo,
                    memoHeight: 30 
                );
            }else{
                 memo = new MemoInputCell(
                    TransfersResources.Memo,
                    this,
                    automationId: AutomationLabelResources.Transfers_Transfer_Memo,
                    memoHeight: 20 
                );
            }

            stackLayout.Children.Add(memo);

            stackLayout.Children.Add(new BoxView {
                Color = Color.Gray,
                HeightRequest = .25,
                Opacity = 1
            });

            recurring = new ToggleSelectionCell(
                TransfersResources.Recurring,
                this,
                automationId: AutomationLabelResources.Transfers_Transfer_Recurring
            );
            stackLayout.Children.Add(recurring);

            stackLayout.Children.Add(new BoxView {
                Color = Color.Gray,
                HeightRequest = .25,
                Opacity = 1
            });

            recuringOptions = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false,
                Padding = 0
            };

            frequency = new FrequencySelectionCell(
                TransfersResources.Frequency,
                TransfersResources.SelectFrequency,
                this,
                AutomationLabelResources.Transfers_Transfer_Frequency
            );
            recuringOptions.Children.Add(frequency);

            recuringOptions.Children.Add(new BoxView {
                Color = Color.Gray,
                HeightRequest = .25,
                Opacity = 1
            });

            // Receives the shared schedule object rather than a copy of its values, so this row
            // and validate work on the same object.
            repeats = new RepeatSelectionCell(
                TransfersResources.Repeat,
                TransfersResources.RepeatsPlaceholder,
                transfer.Schedule,
                this,
                AutomationLabelResources.Transfers_Transfer_Repeats
            );
            recuringOptions.Children.Add(repeats);

            stackLayout.Children.Add(recuringOptions);

            recuringOptions.Children.Add(new BoxView {
                Color = Color.Gray,
                HeightRequest = .25,
                Opacity = 1
            });

            next = new StackLayout{ 
                Padding = new Thickness(0, 40), 
                HorizontalOptions = LayoutOptions.FillAndExpand ,
                Orientation = StackOrientation.Horizontal
            };

            next.Children.Add(CreateNextButton());

            stackLayout.Children.Add(next);

            Content = scrollView;
        }

        /// <summary>
        /// The width is the screen width minus 32; for example, 375 gives 343, which leaves 16 on
        /// each side once the button is centred.
        /// </summary>
        private AppButton CreateNextButton()
        {
            var width = App.ScreenSize.Width;

            var next = StyleHelper.GreenButtonRoundedBorder(AppResources.Next, "NextTransferButton", StyleHelper.ButtonLabel);
            next.WidthRequest = width - 32;
            next.HorizontalOptions = LayoutOptions.CenterAndExpand;
            next.BlockingClicked += Next_Clicked;
            return next;
        }

        /// <summary>
        /// validate returns true when any check failed, so navigation happens only on a clean pass.
        /// The verify page gets the live request and a back-reference to this page.
        /// </summary>
        async void Next_Clicked(object sender, EventArgs e)
        {
            if (!validate())
            {
                await Navigation.PushAsyncSingle(new TransferVerifyModalPage(transfer) { parent = this });
            }
        }

        /// <summary>
        /// Every check runs, even after an earlier one fails, so that every bad row is marked in a
        /// single pass. The result is true when at least one error was found.
        /// </summary>
        bool validate()
        {
            bool hasError = false;

            // Identical non-null references mean the source and target are the same account. Only
            // the To row is marked in that case, and the null checks are skipped because both
            // values are set.
            if(transfer.ToAccount == transfer.FromAccount && transfer.ToAccount != null)
            {
                toAccount.SetError("\uF06A", TransfersResources.ErrorFromToAccount);
                hasError = true;
            }else{
                toAccount.ClearError();
                fromAccount.ClearError();
                if (transfer.FromAccount == null)
                {
                    fromAccount.SetError("\uF06A", TransfersResources.ErrorFromAccount);
                    hasError = true;
                }else{
                    fromAccount.ClearError();
                }

                if (transfer.ToAccount == null)
                {
                    toAccount.SetError("\uF06A", TransfersResources.ErrorToAccount);
                    hasError = true;
                }else{
                    toAccount.ClearError();
                }
            }


            var amt = 0.00M;
            // The text is parsed with en-US rules that accept a currency symbol, thousands
            // separators, and leading or trailing signs and spaces. For example, "$1,234.50"
            // becomes 1234.50. If parsing fails, transfer.Amount keeps whatever value it held
            // before, and the row is still marked.
            if (!string.IsNullOrWhiteSpace(amount.amount.Text) 
                && decimal.TryParse(amount.amount.Text,
                    NumberStyles.AllowCurrencySymbol | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign
                    | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingSign
                    | NumberStyles.AllowTrailingWhite,
                    new CultureInfo("en-US"), out amt))
            {
                transfer.Amount = amt;
                // Zero or negative amounts are rejected here; for example, "-5" parses to -5 and
                // fails the > 0 test.
                if (!transfer.Amount.HasValue || transfer.Amount <= .00M || amount.amount.Text.Length == 0)
                {
                    amount.SetError("\uF06A", TransfersResources.ErrorAmount);
                    hasError = true;
                }else{
                    amount.ClearError();
                }
            }else{
                amount.SetError("\uF06A", TransfersResources.ErrorAmount);
                hasError = true;
            }

            // This error is only set here, never cleared here; SetFrequency clears it when a
            // frequency is chosen.
            if (selectedRecurring && transfer.Schedule.Frequency.Value == DateFrequency.None)
            {
                frequency.SetError("\uF06A", TransfersResources.ErrorFrequency);
                hasError = true;
            }

            // A recurring transfer needs some end rule: an end date, a maximum count, or
            // until-cancelled.
            if (selectedRecurring
                && !transfer.Schedule.MaxOccurrences.HasValue
                && !transfer.Schedule.Thru.HasValue
                && !selectedUntilCancelled)
            {
                repeats.SetError("\uF06A", TransfersResources.ErrorRepeats);
                hasError = true;
            }

            // This check applies whether or not recurring is on. It can only fire while Thru is
            // set, and SetSelection(false) clears Thru. For example, a start on the 10th with an
            // end on the 5th fails.
            if (transfer.Schedule.Thru.HasValue 
                && transfer.Schedule.Thru.Value.CompareTo(transfer.Schedule.From.Value) < 0)
            {
                repeats.SetError("\uF06A", TransfersResources.ErrorEndDateBeforeStart);
                hasError = true;
            }
            
            return hasError;
        }

        /// <summary>
        /// The modal closes only if the dialog is accepted; declining leaves the page and its
        /// entries untouched.
        /// </summary>
        async void Cancel_Clicked(object sender, EventArgs e)
        {
            var dialog = new SytadorDialogPage(
                AppResources.Cancel,
                TransfersResources.CancelTransfer,
                TransfersResources.CancelTransferButton,
                TransfersResources.DoNotCancel,
                false
            );
            dialog.Accepted += async (o, ex) => await Navigation.PopModalAsync();
            await dialog.PushPopupAsyncSYMEREX();
        }

        /// <summary>
        /// The account reference is stored as its decimal string; for example, 1234 becomes "1234".
        /// validate compares these strings to detect the same account on both sides.
        /// </summary>
        public void SetFromAccount(BankAccount account)
        {
            transfer.FromAccount = account.Reference.ToString();
            fromAccount.SetBankAccount(account);
        }

        public void SetToAccount(BankAccount account)
        {
            transfer.ToAccount = account.Reference.ToString();
            toAccount.SetBankAccount(account);
        }

        /// <summary>
        /// Parses the stored string back into the reference, or returns 0 when no source account
        /// has been chosen yet.
        /// </summary>
        public int GetFromAccount()
        {
            if (transfer.FromAccount != null)
            {
                return int.Parse(transfer.FromAccount);
            }

            return 0;
        }

        /// <summary>
        /// Same conversion as GetFromAccount, applied to the target account, again returning 0 when
        /// none is set.
        /// </summary>
        public int GetToAccount()
        {
            if (transfer.ToAccount != null)
            {
                return int.Parse(transfer.ToAccount);
            }

            return 0;
        }

        /// <summary>
        /// Moves the schedule start. If an existing end date now falls before it, the repeat row is
        /// flagged at once. The flag is not cleared here when the dates are in order.
        /// </summary>
        public void SelectDate(DateTime selectedDate)
        {
            date.SetDate(selectedDate);
            transfer.Schedule.From = selectedDate;

            if (transfer.Schedule.Thru.HasValue && transfer.Schedule.Thru.Value.CompareTo(selectedDate) < 0)
            {
                repeats.SetError("\uF06A", TransfersResources.ErrorEndDateBeforeStart);
            }
        }

        public void setMemo(string text)
        {
            transfer.Memo = text;
        }

        /// <summary>
        /// Turning recurring off resets the frequency to None and clears the end date, the
        /// occurrence count and the until-cancelled flag, so hidden values cannot trip validate.
        /// </summary>
        public void SetSelection(bool selection)
        {
            recuringOptions.IsVisible = selection;
            selectedRecurring = selection;
            if (!selection)
            {
                transfer.Schedule.Frequency = DateFrequency.None;
                transfer.Schedule.MaxOccurrences = null;
                transfer.Schedule.Thru = null;
                selectedUntilCancelled = false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// An end date takes precedence over an occurrence count. When neither is set, the row text
        /// is left as it was.
        /// </summary>
        void UpdateRecurringText()
        {
            if (transfer.Schedule.Thru.HasValue)
            {
                repeats.selection.Text = string.Format(TransfersResources.EndOnFormat, transfer.Schedule.Thru);
                repeats.selection.Style = StyleHelper.SelectionScreenPrimaryItem;
            }
            else if (transfer.Schedule.MaxOccurrences.HasValue)
            {
                repeats.selection.Text = string.Format(TransfersResources.EndAfterFormat, transfer.Schedule.MaxOccurrences);
                repeats.selection.Style = StyleHelper.SelectionScreenPrimaryItem;
            }
        }

        /// <summary>
        /// Each choice maps to a base frequency plus an interval. For example, every two weeks
        /// becomes Weekly with interval 2, quarterly becomes Monthly with interval 3, and yearly
        /// becomes Monthly with interval 12.
        /// </summary>
        public void SetFrequency(FrequencySelection id)
        {
            selectedFrequency = id;
            switch(id)
            {
                case FrequencySelection.Weekly:
                    transfer.Schedule.Frequency = DateFrequency.Weekly;
                    transfer.Schedule.Interval = 1;
                    frequency.selection.Text = AppResources.FrequencyWeekly;
                    break;
                case FrequencySelection.EveryTwoWeeks:
                    transfer.Schedule.Frequency = DateFrequency.Weekly;
                    transfer.Schedule.Interval = 2;
                    frequency.selection.Text = AppResources.FrequencyBiWeekly;
                    break;
                 case FrequencySelection.Monthly:
                    transfer.Schedule.Frequency = DateFrequency.Monthly;
                    transfer.Schedule.Interval = 1;
                    frequency.selection.Text = AppResources.FrequencyMonthly;
                    break;
                case FrequencySelection.EveryTwoMonths:
                    transfer.Schedule.Frequency = DateFrequency.Monthly;
                    transfer.Schedule.Interval = 2;
                    frequency.selection.Text = AppResources.FrequencyBiMonthly;
                    break;
                case FrequencySelection.Quarterly:
                    transfer.Schedule.Frequency = DateFrequency.Monthly;
                    transfer.Schedule.Interval = 3;
                    frequency.selection.Text = AppResources.FrequencyQuarterly;
                    break;
                case FrequencySelection.TwiceAYear:
                    transfer.Schedule.Frequency = DateFrequency.Monthly;
                    transfer.Schedule.Interval = 6;
                    frequency.selection.Text = AppResources.FrequencySixMonths;
                    break;
                case FrequencySelection.Yearly:
                    transfer.Schedule.Frequency = DateFrequency.Monthly;
                    transfer.Schedule.Interval = 12;
                    frequency.selection.Text = AppResources.FrequencyYearly;
                    break;
                // An unlisted value leaves the schedule and the row text unchanged, but the
                // styling and error clearing below still run.
                default:
                    break;
            }
            frequency.selection.Style = StyleHelper.SelectionScreenPrimaryItem;
            frequency.selectedFrequency = id;
            frequency.ClearError();
        }

        /// <summary>
        /// Stores the value directly. A successful parse of the amount text in validate overwrites
        /// it.
        /// </summary>
        public void SetAmount(decimal amount)
        {
            transfer.Amount = amount;
        }

        /// <summary>
        /// The row text is set to the until-cancelled label whatever the value of selected; only
        /// the stored flag follows the argument.
        /// </summary>
        public void SetUntilCancelled(bool selected)
        {
            repeats.selection.Text = string.Format(TransfersResources.ContinueUntilCancelled);
            repeats.selection.Style = StyleHelper.SelectionScreenPrimaryItem;
            selectedUntilCancelled = selected;
        }

        public bool GetUntilCancelled()
        {
            return selectedUntilCancelled;
        }

        /// <summary>
        /// The task argument is not read; the row text is rebuilt from the shared schedule instead.
        /// </summary>
        public void UpdateTask(TaskScheduleRequest task)
        {
            UpdateRecurringText();
        }
    }
}

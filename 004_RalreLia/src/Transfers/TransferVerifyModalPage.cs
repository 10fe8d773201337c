/*
 * Shows a read-only review of a transfer request and, once it is submitted, turns the same page
 * into its confirmation. Init builds the layout once, and CreateGrid fills the shared status label
 * and the two balance cells that UpdateConfirmation later rewrites, so the layout must exist
 * before any response arrives. Submitting first fetches transfer options, copies their nonce into
 * the request, and then sends the transfer with UpdateConfirmation as its callback. The submitted
 * flag decides whether the toolbar closes the modal at once or first asks the user to confirm a
 * cancel, and every exit path broadcasts a completion message.
 */
using Bank.Online.Transfer;
using Bank.Online.Scheduling;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RalreLia.Cells;
using RalreLia.Config;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;
using RalreLia.Interfaces;
using Microsoft.AppCenter.Crashes;

namespace RalreLia.Transfers
{
    public class TransferVerifyModalPage : ContentPage, IApiGeneralError<TransferSetupResponse>
    {
        /// <summary>
        /// Backing field for parent: the page that opened this review, which is removed from the
        /// navigation stack when the flow ends.
        /// </summary>
        private Page parentPage;
        public Page parent
        {
            get => parentPage;
            set
            {
                // The static Equals handles null on either side, and returning early keeps a
                // change notification from firing when the same page is assigned again.
                if (Equals(parentPage, value)) return;
                parentPage = value;
                OnPropertyChanged(nameof(parent));
            }
        }
        /// <summary>
        /// The request under review. GetOptions writes its Nonce in place before sending it, so the
        /// caller's object is changed too.
        /// </summary>
        TransferSetupRequest transfer;

        AppLabel confirmation;
        StackLayout confirmationLayout;
        AppButton submit;
        AppButton another;
        AppLabel status;
        /// <summary>
        /// Set only after a response with complete account data. Toolbar_Clicked reads it to skip
        /// the cancel confirmation.
        /// </summary>
        bool submitted;
        AppToolbarItem toolbar;

        AccountBalanceCell fromAccountBalance;
        AccountBalanceCell toAccountBalance;

        TransferClient client;

        public TransferVerifyModalPage(TransferSetupRequest transfer)
        {
            this.transfer = transfer;
            Title = TransfersResources.ReviewTitle;
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            // The page hands itself to the client. It is the same instance that implements the
            // general-error callback, which hides the loading page.
            client = new TransferClient(this);

            // Init runs once here and assigns the button, label and cell fields that every handler
            // below relies on.
            Init(transfer);
        }

        private void Init(TransferSetupRequest transfer)
        {
            toolbar = new AppToolbarItem
            {
                Text = AppResources.Cancel,
                StyleId = "TransferCancel"
            };
            toolbar.BlockingClicked += Toolbar_Clicked;
            ToolbarItems.Add(toolbar);

            ScrollView scroll = new ScrollView { BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray) };
            // Padding order is left, top, right, bottom: 15, 35, 5 and 10.
            StackLayout stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 35, 5, 10)
            };

            // The order of children sets the vertical order: the hidden confirmation banner, the
            // details grid, the hidden make-another button, the submit button, then the funds
            // notice.
            stack.Children.Add(CreateConfirmation());
            stack.Children.Add(CreateGrid(transfer));
            stack.Children.Add(CreateAnotherButton());
            stack.Children.Add(CreateSendButton());

            stack.Children.Add(AddTransferNotice());


            scroll.Content = stack;
            Content = scroll;

        }
        private StackLayout CreateConfirmation()
        {
            // Starts hidden with a fixed height of 45. UpdateConfirmation shows it and fills its
            // label with the submission time.
            confirmationLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 45,
                IsVisible = false
            };

            BoxView line = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };


            confirmation = new AppLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.TransactionDetailSubText
            };
            confirmationLayout.Children.Add(confirmation);
            // The label is added before the 1-unit BoxView, so the line draws under the text as a
            // divider.
            confirmationLayout.Children.Add(line);
            return confirmationLayout;
        }
        private View AddTransferNotice()
        {
            StackLayout stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 30, 5, 0)
            };

            AppLabel text1 = new AppLabel
            {
                Text = TransfersResources.FundsNotice1,
                Style = StyleHelper.TransactionDetailDisclaimerTextSmall
            };
            AppLabel text2 = new AppLabel
            {
                Text = TransfersResources.FundsNotice2,
                Style = StyleHelper.TransactionDetailDisclaimerTextSmall
            };
            stack.Children.Add(text1);
            stack.Children.Add(text2);

            return stack;
        }
        private View CreateAnotherButton()
        {
            var screenSize = App.ScreenSize;
            another = StyleHelper.GreenButtonRoundedBorder(TransfersResources.MakeAnotherTransfer, "AnotherTransfer", StyleHelper.ButtonLabel);

            // The width is the screen width less 32. For example, a 375-wide screen gives 343,
            // leaving about 16 on each side when centred.
            another.WidthRequest = screenSize.Width - 32;
            another.HorizontalOptions = LayoutOptions.CenterAndExpand;
            // Stays hidden until a successful response, when it takes the place of the submit
            // button.
            another.IsVisible = false;
            another.Clicked += Another_Clicked;

            return another;
        }

        private View CreateSendButton()
        {
            var screenSize = App.ScreenSize;
            submit = StyleHelper.GreenButtonRoundedBorder(AppResources.Submit, "SendTransferButton", StyleHelper.ButtonLabel);
            submit.WidthRequest = screenSize.Width - 32;
            submit.HorizontalOptions = LayoutOptions.CenterAndExpand;
            submit.BlockingClicked += Submit_Clicked;
            return submit;

        }

        /// <summary>
        /// Removes the originating page first, so closing the modal does not land back on the
        /// filled-in form, then pops without animation.
        /// </summary>
        async void Done_Clicked(object sender, System.EventArgs e)
        {
            if (parent != null)
            {
                Navigation.RemovePage(parent);
            }
            await Navigation.PopModalAsync(false);
        }

        async void Another_Clicked(object sender, System.EventArgs e)
        {
            // Opens a new transfer page with 0 as its argument, then drops this review page from
            // the stack so that going back from the new page skips it.
            await Navigation.PushAsyncSingle(new TransferModelPage(0), true);
            Navigation.RemovePage(this);
        }

        async void Submit_Clicked(object sender, System.EventArgs e)
        {
            // The loading page stays up across both network calls. It is hidden either in
            // UpdateConfirmation or in OnApiGeneralError.
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            await client.GetTransferOptions(GetOptions, false, false);
        }

        /// <summary>
        /// Second step of submission, called back by GetTransferOptions. The transfer is sent only
        /// after the options arrive, carrying the nonce from that response, and UpdateConfirmation
        /// is chained as the callback for the send.
        /// </summary>
        internal async void GetOptions(Services.Api<TransferSetupOptions> message, TransferSetupOptions response)
        {
            transfer.Nonce = response.Nonce;
            await client.TransferFunds(transfer, UpdateConfirmation, false);
        }

        /// <summary>
        /// Only hides the loading page. The status text, the buttons and the submitted flag are
        /// left as they were, so the submit button is still there to try again or the user can
        /// cancel.
        /// </summary>
        public void OnApiGeneralError(Services.Api<TransferSetupResponse> message, TransferSetupResponse response)
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }

        /// <summary>
        /// Final step of submission. It shows the banner, checks the response chain down to both
        /// balances, and on success switches the page into its submitted state.
        /// </summary>
        internal async void UpdateConfirmation(Services.Api<TransferSetupResponse> message, TransferSetupResponse response)
        {
            // The banner is shown before the response is checked, so it appears even when the
            // checks below end the method early.
            confirmationLayout.IsVisible = true;
            // The current time is passed as two arguments so the format string can use it in two
            // placeholders.
            confirmation.Text = string.Format(AppResources.SubmittedOnFormat, DateTime.Now, DateTime.Now);
           
            #region Debug Crash Tracking
            //Debug Crash Tracking
            string message1 = string.Empty;
            // Checks the response from the top down. Inside the schedule both accounts are
            // checked, and if both are missing, the to-account message is kept because it is
            // assigned later.
            if (response == null)
            {
                message1 = "Null response";
            }
            else if (response.Schedule == null)
            {
                message1 = "Null response.Schedule";
            }
            else
            {
                if (response.Schedule.FromAccount == null)
                {
                    message1 = "Null response.Schedule.FromAccount";
                }
                else if (response.Schedule.FromAccount.Balance == null)
                {
                    message1 = "Null response.Schedule.FromAccount.Balance";
                }
                if (response.Schedule.ToAccount == null)
                {
                    message1 = "Null response.Schedule.ToAccount";
                }
                else if (response.Schedule.ToAccount.Balance == null)
                {
                    message1 = "Null response.Schedule.ToAccount.Balance";
                }
            }
            // Any missing part is reported to App Center with a "Null Response from server" tag.
            // The loading page is then hidden, submit is removed and the message is shown as the
            // status; submitted stays false, so the toolbar still asks before cancelling.
            if (!string.IsNullOrEmpty(message1))
            {
                Exception exception = new Exception(message1);
                Dictionary<string, string> secondayData = new Dictionary<string, string>
                        {
                            { "Catch Type", "Null Response from server" },
                            { "Message", exception.Message }
                        };
                Crashes.TrackError(exception, secondayData);
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                submit.IsVisible = false;
                status.Text = exception.Message;
                return;
            }
            #endregion

            // This is a lifted nullable comparison: a null From compares false and shows
            // Completed. A From of tomorrow shows the scheduled status, while today or earlier
            // shows Completed.
            if (response.Schedule?.From > DateTime.Today)
                status.Text = TransfersResources.ScheduledStatus;
            else
                status.Text = TransfersResources.Completed;

            // Balances use the current culture's currency format, unlike the amount row, which is
            // formatted with the fixed "en" culture.
            fromAccountBalance.balance.Text = $"{AccountResources.AvailableBalance}: {response.Schedule.FromAccount.Balance.GetCurrent():C}";
            toAccountBalance.balance.Text = $"{AccountResources.AvailableBalance}: {response.Schedule.ToAccount.Balance.GetCurrent():C}";
            // Swaps the buttons and retitles the page. Setting submitted makes the toolbar, now
            // labelled Close, exit without the cancel dialog.
            submit.IsVisible = false;
            another.IsVisible = true;
            Title = TransfersResources.TransferSubmitted;
            submitted = true;
            toolbar.Text = AppResources.Close;

            // Removing the originating page can throw. The error is recorded to App Center and the
            // method carries on, so the loading page is still hidden and the toast still shown.
            try
            {
                if (parent != null)
                {
                    Navigation.RemovePage(parent);
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> secondaryData = new Dictionary<string, string>
                {
                    { "Catch Type", "Transfer Verify Remove Page Crash" },
                    { "Message", ex.Message }
                };
                Crashes.TrackError(ex, secondaryData);
            }
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();

            await new ToastHelper().ShowToast(AppResources.ToastSubmitted, TransfersResources.TransferSubmittedToast);
        }

        /// <summary>
        /// Builds the two-column detail table and, along the way, assigns fromAccountBalance,
        /// toAccountBalance and status, which UpdateConfirmation writes to later. A running row
        /// counter places each row: a one-time transfer uses rows 0–7 with status on 7, while a
        /// recurring one adds frequency and repeat rows and ends on row 9.
        /// </summary>
        private Grid CreateGrid(TransferSetupRequest transfer)
        {
            // The first column is a fixed 120 units wide for the labels. The single star column
            // takes the rest of the width for the values.
            Grid grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(120, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };

            grid.RowDefinitions = new RowDefinitionCollection();
            int row = 0;


            #region Row.0
            // Row.0 From
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            AppLabel fromLabel = new AppLabel() { Text = TransfersResources.From, Style = StyleHelper.TransactionDetailLabel };
            grid.Children.Add(fromLabel, 0, row);

            // FromAccount must hold an integer string, because int.Parse throws otherwise.
            // FirstOrDefault yields null when no cached account has that reference.
            var fromAccount = SessionCache.Accounts.Where(a => a.Reference == int.Parse(transfer.FromAccount)).FirstOrDefault();

            fromAccountBalance = new AccountBalanceCell(fromAccount);
            grid.Children.Add(fromAccountBalance, 1, row);

            row++;

            #endregion


            #region Row.1
            //Row.1 To 
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            AppLabel toLabel = new AppLabel() { Text = TransfersResources.To, Style = StyleHelper.TransactionDetailLabel };
            grid.Children.Add(toLabel, 0, row);

            // The same lookup as for the source account, against ToAccount.
            var toAccount = SessionCache.Accounts.Where(a => a.Reference == int.Parse(transfer.ToAccount)).FirstOrDefault();

            toAccountBalance = new AccountBalanceCell(toAccount);
            grid.Children.Add(toAccountBalance, 1, row);

            row++;

            #endregion


            #region Row.2
            //Row.2
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            BoxView line1 = new BoxView()
            {
                HeightRequest = 1,
                Color = Color.FromHex(ColorResources.VeryLightGrayLine),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // Left 0 and right 2 span both columns in a single row, so the divider runs the full
            // width.
            grid.Children.Add(line1, 0, 2, row, row + 1);

            row++;
            #endregion


            #region Row.3
            //Row.3 Transfer Amount
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            AppLabel amountLabel = new AppLabel() { Text = TransfersResources.AmountNoSign, Style = StyleHelper.TransactionDetailLabel };
            grid.Children.Add(amountLabel, 0, row);

            // The amount is formatted with the fixed "en" culture rather than the device culture.
            grid.Children.Add(new AppLabel() { Text = String.Format(new CultureInfo("en"), "{0:C}", transfer.Amount),
                Style = StyleHelper.TransactionDetailPrimaryItem, AutomationId = AutomationLabelResources.Transfers_ReviewTransfer_Amount }, 1, row);

            row++;

            #endregion


            #region Row.4
            //Row.4 Transfer date

            AppLabel onLabel = new AppLabel() { Text = transfer.Schedule.Frequency == DateFrequency.None? TransfersResources.TransferOn: TransfersResources.FirstTransferOn, Style = StyleHelper.TransactionDetailLabel };
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            // The label reads TransferOn for a one-time transfer and FirstTransferOn when the
            // schedule repeats.
            grid.Children.Add(onLabel, 0, row);


            // The date shows as an abbreviated month, the day without a leading zero, and a
            // four-digit year.
            grid.Children.Add(new AppLabel() { Text = string.Format("{0:MMM d, yyyy}", transfer.Schedule.From),
                Style = StyleHelper.TransactionDetailPrimaryItem, AutomationId = AutomationLabelResources.Transfers_ReviewTransfer_Date }, 1, row);

            // Recurring schedules get two more rows, frequency and repeat. The counter moves
            // forward before each of them is filled.
            if (transfer.Schedule.Frequency.Value != DateFrequency.None)
            {
                row++;

                //Frequency
                StackLayout freqLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                AppLabel frequencyLabel = new AppLabel() { Text = TransfersResources.Frequency, Style = StyleHelper.TransactionDetailLabel };
                // The icon glyph sits to the right of the frequency text, because both go into the
                // same horizontal stack in that order.
                FontAwesome5Label infoButton = new FontAwesome5Label { Text = "\uF363" };


                AppLabel frequency = new AppLabel()
                {
                    Text = ScheduleTransferHelpers.GetFrequencyLabel(transfer.Schedule),
                    Style = StyleHelper.TransactionDetailPrimaryItem,
                    AutomationId = AutomationLabelResources.Transfers_ReviewTransfer_Frequency,
                };
                freqLayout.Children.Add(frequency);
                freqLayout.Children.Add(infoButton);


                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                grid.Children.Add(frequencyLabel, 0, row);
                grid.Children.Add(freqLayout, 1, row);


                row++;

                #region Repeat Row

                AppLabel repeatLabel = new AppLabel() { Text = TransfersResources.Repeat, Style = StyleHelper.TransactionDetailLabel };
                String repeat = String.Format(TransfersResources.ContinueUntilCancelled);
                // An end date in Thru takes precedence over MaxOccurrences. With neither set, the
                // text stays ContinueUntilCancelled.
                if (transfer.Schedule.Thru.HasValue)
                {
                    repeat = String.Format(TransfersResources.EndOnFormat, transfer.Schedule.Thru);
                }
                else if (transfer.Schedule.MaxOccurrences.HasValue)
                {
                    repeat = String.Format(TransfersResources.EndAfterFormat, transfer.Schedule.MaxOccurrences);
                }

                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                grid.Children.Add(repeatLabel, 0, row);
                grid.Children.Add(new AppLabel() { Text = repeat, Style = StyleHelper.TransactionDetailPrimaryItem, AutomationId = AutomationLabelResources.Transfers_ReviewTransfer_Repeat }, 1, row);

                #endregion
            }




            // Moves past the date row, or past the repeat row for a recurring schedule, so the
            // divider lands on row 5 for a one-time transfer and row 7 for a recurring one.
            row++;

            #endregion
            #region Row.6
            //Split Line
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            BoxView line2 = new BoxView()
            {
                HeightRequest = 1,
                Color = Color.FromHex(ColorResources.VeryLightGrayLine),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            grid.Children.Add(line2, 0, 2, row, row + 1);

            row++;
            #endregion


            #region Row.7
            // Memo
            AppLabel memo = new AppLabel() { Text = TransfersResources.Memo, Style = StyleHelper.TransactionDetailLabel };

            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            grid.Children.Add(memo, 0, row);
            grid.Children.Add(new AppLabel() { Text = transfer.Memo, Style = StyleHelper.TransactionDetailPrimaryItem, AutomationId = AutomationLabelResources.Transfers_ReviewTransfer_Memo }, 1, row);

            row++;

            #endregion

            #region Row.8
            //Status
            AppLabel stattus = new AppLabel() { Text = AppResources.Status, Style = StyleHelper.TransactionDetailLabel };
            // Kept as a field so UpdateConfirmation can replace the Unsubmitted text. It is the
            // last row, so the counter is not advanced afterwards.
            status = new AppLabel() {Text =  TransfersResources.Unsubmitted, Style = StyleHelper.TransactionDetailPrimaryItem, AutomationId = AutomationLabelResources.Transfers_ReviewTransfer_Status };

            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            grid.Children.Add(stattus, 0, row);
            grid.Children.Add(status, 1, row);
            #endregion

            // Padding is left 5, top 0, right 5, bottom 30, which leaves space before the buttons
            // added after the grid.
            grid.Padding = new Thickness(5, 0, 5, 30);

            return grid;
        }

        /// <summary>
        /// Once submitted, the toolbar closes the modal directly. Before that, it asks for
        /// confirmation first.
        /// </summary>
        async void Toolbar_Clicked(object sender, System.EventArgs e)
        {
            if (submitted)
            {
                SendCompleteMessage();
                try
                {
                    // Errors from closing the modal are swallowed. The completion message has
                    // already been sent by then.
                    await Navigation.PopModalAsync(false);
                }
                catch
                {

                }
                return;
            }
            // Only Accepted is handled, so choosing not to cancel simply dismisses the dialog and
            // leaves this page as it is.
            var confirmModal = new SytadorDialogPage(AppResources.Cancel, TransfersResources.CancelTransfer, TransfersResources.CancelTransferButton, TransfersResources.DoNotCancel, false);
            confirmModal.Accepted += async (o, ex) =>
            {
                // On acceptance, broadcasts completion, drops the originating page and closes the
                // modal without animation.
                SendCompleteMessage();
                if (parent != null)
                {
                    Navigation.RemovePage(parent);
                }
                await Navigation.PopModalAsync(false);
            };
            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(confirmModal);
        }

        void SendCompleteMessage()
        {
            // Sends with this page as an Object sender under "Transfers Complete". Subscribers
            // must register for Object and this exact string to receive it.
            MessagingCenter.Send<Object>(this, "Transfers Complete");
        }
    }
}

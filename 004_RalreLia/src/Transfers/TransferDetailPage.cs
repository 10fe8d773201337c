/*
 * Shows the details of one scheduled or past transfer and lets the user cancel it. The constructor
 * only stores the selected list item and the schedule response. The first OnAppearing turns that
 * response into upcoming and history rows, then LoadData builds the whole view from those rows and
 * the selected item. The cancel button starts ProcessCancel, which picks a scope through popups
 * and sends a TransferCancelRequest to TransferClient. UpdateConfirmation receives the result,
 * raises TransferCancelled with a summary message and pops the page.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using RalreLia.CustomRenderers;
using Bank.Online.Scheduling;
using Bank.Online.Transfer;
using RalreLia.Services;
using RalreLia.Controls;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using RalreLia.Helpers;
using RalreLia.Interfaces;

namespace RalreLia.Transfers
{
    public class TransferDetailPage : ContentPage
    {
        /// <summary>
        /// Screen width, read once at construction, that sets the grid column widths, the line
        /// widths and the button width.
        /// </summary>
        double iScreenWidth;
        /// <summary>
        /// Width in units of the label column in the detail grid, also passed to each prefix label
        /// so the labels match the column.
        /// </summary>
        const int iDetailSpacing = 70;
        /// <summary>
        /// Set on the first OnAppearing so that returning to this page does not rebuild the rows
        /// and the view a second time.
        /// </summary>
        bool hasAppeared;
        /// <summary>
        /// Request shared by ProcessCancel and the Accepted handlers of its popups; those handlers
        /// send whatever Nonce and Scope the field holds when the user accepts.
        /// </summary>
        TransferCancelRequest cancelTansfer;
        /// <summary>
        /// True only after the user picks the entire-series option; UpdateConfirmation reads it to
        /// choose between the series message and the single-transfer message.
        /// </summary>
        bool bEntireSeriesCanceled;

        /// <summary>
        /// The list row that opened this page; it is the binding context and the source of ids,
        /// nonce, amount, dates and frequency.
        /// </summary>
        UpcomingTransferModel listItemSelected;
        /// <summary>
        /// Upcoming and history rows built in OnAppearing; LoadData reads them, so it must run
        /// after they are filled.
        /// </summary>
        private TransferDetailPage.TransferScheduleHistoryData transDetailData;
        private TransferScheduleResponse transferResponse;

        public event CancelTransferDelegate TransferCancelled;

        /// <summary>
        /// Raises TransferCancelled with the confirmation message. The null check stops a call on
        /// an event that has no subscribers, which would throw.
        /// </summary>
        protected virtual void OnTransferCancelled(CancelTransferEventArgs e)
        {
            if (TransferCancelled != null)
            {
                TransferCancelled(this, e);
            }
        }

        /// <summary>
        /// Constructor without data so that data gets loaded on the appearing event.
        /// </summary>
        public TransferDetailPage(UpcomingTransferModel selected, TransferScheduleResponse response)
        {
            // Captured here and not read again, so later size changes do not resize the layout.
            iScreenWidth = App.ScreenSize.Width;
            Title = TransfersResources.TransferDetailTitle;

            BackgroundColor = Color.White;
            transferResponse = response;
            listItemSelected = selected;
        }

        #region Overrides       
        /// <summary>
        /// This is called when the Page is actually appearing. If the data was not
        /// retrieved in the constructor then retrieve it here.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The view is built only once per page instance, because OnAppearing runs again each
            // time the page comes back into view.
            if (!hasAppeared)
            {
                hasAppeared = true;

                transDetailData = new TransferScheduleHistoryData();

                TransferScheduleResponse response = transferResponse;

                // Each future date gets the single occurrence's amount, so every upcoming row
                // shows the same amount. Casting ScheduledFor to DateTime throws if that nullable
                // value has no value.
                if (response.Future != null && response.Future.Count > 0)
                {
                    foreach (FutureTransfer futureItem in response.Future)
                    {
                        transDetailData.Future.Add(new UpcomingTransferDetail() { TransferDate = (DateTime)futureItem.ScheduledFor, Amount = ((TransferOccurrence)response.Occurrence).Amount });
                    }
                }

                if (response.History != null)
                {
                    // Each past occurrence becomes a row dated by its scheduled time, or by its
                    // state-change time when there is no scheduled time; if both are null, .Value
                    // throws. All rows carry the selected item's OccurranceId, and only a Complete
                    // state counts as successful.
                    foreach (TransferOccurrence transferItem in response.History)
                    {
                        UpcomingTransferModel listItem = new UpcomingTransferModel()
                        {
                            TransferDate = ((TaskOccurrence)transferItem).ScheduledFor ?? transferItem.StateModified.Value,
                            Amount = transferItem.Amount,
                            OccurranceId = listItemSelected.OccurranceId,
                            IsSuccessful = (((TaskOccurrence)transferItem).State == TaskOccurrenceState.Complete),
                            OccurrenceState = (TaskOccurrenceState)(((TaskOccurrence)transferItem).State)
                        };

                        transDetailData.History.Add(listItem);
                    }
                }

                // Runs last, because LoadData reads transDetailData.
                LoadData();
            }
        }
        #endregion

        /// <summary>
        /// Builds the page as a vertical stack. At the top are the submitted or cancelled date and
        /// a two-column grid of label and value rows. Next comes the cancel button when the
        /// transfer can still be cancelled. For recurring transfers, tables of upcoming and past
        /// transfers follow. The stack is then wrapped in a ScrollView.
        /// </summary>
        private void LoadData()
        {
            // Labels below that use bindings, such as the amount label, resolve their paths
            // against the selected model.
            BindingContext = listItemSelected;

            AppLabel fromAccountLabel = ScheduleTransferHelpers.CreateAccountLabel("FromLongAccountLabel", StyleHelper.TransactionDetailPrimaryItem, AutomationLabelResources.Transfers_TransferDetails_FromAccount);
            AppLabel toAccountLabel = ScheduleTransferHelpers.CreateAccountLabel("ToLongAccountLabel", StyleHelper.TransactionDetailPrimaryItem, AutomationLabelResources.Transfers_TransferDetails_ToAccount);

            AppLabel amountLabel = ScheduleTransferHelpers.CreateAccountLabel("", StyleHelper.TransactionDetailPrimaryItem, AutomationLabelResources.Transfers_TransferDetails_Amount);
            // The {0:C2} format shows Amount as currency with two decimals in the current culture;
            // for example, 1234.5 becomes $1,234.50 under en-US.
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", BindingMode.OneWay, null, null, "{0:C2}", null));

            AppLabel remainLabel = ScheduleTransferHelpers.CreateAccountLabel("RemainingFrequency", StyleHelper.TransactionDetailPrimaryItem);

            AppLabel memoLabel = ScheduleTransferHelpers.CreateAccountLabel("Memo", StyleHelper.TransactionDetailPrimaryItem);
            memoLabel.LineBreakMode = LineBreakMode.WordWrap;

            Label statusLabel = ScheduleTransferHelpers.CreateAccountLabel("", StyleHelper.TransactionDetailPrimaryItem, AutomationLabelResources.Transfers_TransferDetails_Status);

            // Status rules: for a scheduled item whose status is Canceled, the text stays Canceled
            // only if no future dates remain. Otherwise, a non-recurring item shows Scheduled and
            // a recurring one shows Active. For example, a cancelled weekly transfer with two
            // future dates left shows Active. An item that is not scheduled shows Completed if it
            // succeeded and Canceled if not.
            if (listItemSelected.IsScheduled)
            {
                if (listItemSelected.Status.Equals(TransfersResources.Canceled))
                {
                    if (transferResponse.Future == null || transferResponse.Future.Count == 0)
                    {
                        statusLabel.Text = TransfersResources.Canceled;
                    }
                    else
                    {
                        statusLabel.Text = (listItemSelected.Frequency == DateFrequency.None) ? TransfersResources.Scheduled : TransfersResources.Active;
                    }
                }
                else
                {
                    statusLabel.Text = (listItemSelected.Frequency == DateFrequency.None) ? TransfersResources.Scheduled : TransfersResources.Active;
                }
            }
            else
            {
                statusLabel.Text = listItemSelected.IsSuccessful ? TransfersResources.Completed : TransfersResources.Canceled;
            }

            // Every detail row uses the Auto unit, so each row is as tall as its content.
            RowDefinition def = new RowDefinition { Height = new GridLength(20, GridUnitType.Auto) };
            // Label column of 70 and value column of screen width minus 100; on a 375-wide screen
            // the value column is 275.
            Grid transDetailGrd = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition { Width = new GridLength(iDetailSpacing, GridUnitType.Absolute)},
                    new ColumnDefinition { Width = new GridLength(iScreenWidth - 100, GridUnitType.Absolute)}
                },
                RowDefinitions = new RowDefinitionCollection()
            };


            //STARTING ROW
            int iRow = 0;

            //FROM ACCOUNT :  VALUE
            transDetailGrd.RowDefinitions.Add(def);
            transDetailGrd.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.From, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iRow);
            // Putting the value in column 1 with iRow++ moves to the next row, so each pair of
            // adds fills one row.
            transDetailGrd.Children.Add(fromAccountLabel, 1, iRow++);

            // TO ACCOUNT : VALUE
            transDetailGrd.RowDefinitions.Add(def);
            transDetailGrd.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.To, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iRow);
            transDetailGrd.Children.Add(toAccountLabel, 1, iRow++);

            // THE LINE ROW
            BoxView sLine = ScheduleTransferHelpers.GetGreyLine(iScreenWidth);
            transDetailGrd.RowDefinitions.Add(def);
            transDetailGrd.Children.Add(sLine, 0, iRow);
            // The grey divider spans both columns so it runs under the label and the value.
            Grid.SetColumnSpan(sLine, 2);
            iRow++;

            // AMOUNT : VALUE
            transDetailGrd.RowDefinitions.Add(def);
            transDetailGrd.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.AmountNoSign, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iRow);
            transDetailGrd.Children.Add(amountLabel, 1, iRow++);

            // FREQUENCY : VALUE
            if (!listItemSelected.FrequencyStr.Equals(TransfersResources.OneTimeTransfer))
            {
                transDetailGrd.RowDefinitions.Add(def);
                transDetailGrd.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.Frequency, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iRow);
                transDetailGrd.Children.Add((View)remainLabel, 1, iRow++);
            }

            // If the schedule is not complete, the row shows the selected item's transfer date,
            // formatted like Mar 05, 2024. If it is complete, a Remaining row shows a fixed 0.
            if (transferResponse.Schedule.State != TaskScheduleState.Complete)
            {
                transDetailGrd.RowDefinitions.Add(def);
                transDetailGrd.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.Date, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iRow);

                AppLabel remainAmountLabel = ScheduleTransferHelpers.CreateAccountLabel("", StyleHelper.TransactionDetailPrimaryItem);
                remainAmountLabel.Text = listItemSelected.TransferDate.ToString("MMM dd, yyyy");
                transDetailGrd.Children.Add((View)remainAmountLabel, 1, iRow++);
            }
            else
            {
                AppLabel remainAmountLabel = new AppLabel
                {
                    Text = "0",
                    Style = StyleHelper.TransactionDetailPrimaryItem
                };

                transDetailGrd.RowDefinitions.Add(def);
                transDetailGrd.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.Remaining, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iRow);
                transDetailGrd.Children.Add(remainAmountLabel, 1, iRow++);
            }

            // THE LINE ROW
            sLine = ScheduleTransferHelpers.GetGreyLine(iScreenWidth);
            transDetailGrd.RowDefinitions.Add(def);
            transDetailGrd.Children.Add(sLine, 0, iRow);
            Grid.SetColumnSpan(sLine, 2);
            iRow++;

            // Row for the memo, added without the shared definition but with the same Auto height.
            transDetailGrd.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Auto) });

            // MEMO : VALUE
            transDetailGrd.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.Memo, StyleHelper.TransactionDetailLabel, iDetailSpacing), 0, iRow);
            transDetailGrd.Children.Add(memoLabel, 1, iRow++);

            // The button is created here but added to the page only when the check further down
            // passes.
            AppButton cancelButton = StyleHelper.GreenButton(TransfersResources.CancelTransferButton, "CancelButton", StyleHelper.ButtonLabel);
            cancelButton.WidthRequest = iScreenWidth - 20;
            // BlockingClicked starts the cancel flow; the popups and the network call run from
            // ProcessCancel.
            cancelButton.BlockingClicked += (sender, e)
                => 
                {
                    ProcessCancel();

                };

            /*
             * Add status to grid
             */
            transDetailGrd.Children.Add(ScheduleTransferHelpers.CreatePrefixLabel("Status", StyleHelper.TransactionDetailLabel), 0, iRow);
            transDetailGrd.Children.Add(statusLabel, 1, iRow++);

            // A cancelled occurrence uses the cancelled-on text, and any other state uses the
            // submitted-on text. Both are filled with the submitted date in the short
            // month/day/year format and the short time ("t").
            string createOn = (transferResponse.Occurrence.State == TaskOccurrenceState.Cancelled) ? TransfersResources.CanceledOnFormat : AppResources.SubmittedOnFormat;
            AppLabel detailDateLabel = new AppLabel
            {
                Text = string.Format(createOn, listItemSelected.DateSubmitted.ToString(TransfersResources.DateFormat_Mdyy), listItemSelected.DateSubmitted.ToString("t")),
                Style = StyleHelper.TransactionDetailSubTextMedium,
                AutomationId = AutomationLabelResources.Transfers_TransferDetails_Date
            };

            StackLayout detailLaout = new StackLayout { Orientation = StackOrientation.Vertical, Padding = new Thickness(0, 0) };

            var container = detailLaout.Children;

            container.Add(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15, 10),
                Children =
                    {
                        ScheduleTransferHelpers.SpacerStack(20),
                        detailDateLabel,
                        ScheduleTransferHelpers.SpacerStack(10),
                        transDetailGrd,
                        ScheduleTransferHelpers.SpacerStack(15)
                    }
            });

            StackLayout resultsStack = detailLaout;

            // The cancel button shows only for scheduled items whose occurrence has a non-blank
            // Nonce, because the cancel request carries the nonce.
            if (listItemSelected.IsScheduled && !string.IsNullOrWhiteSpace(transferResponse.Occurrence.Nonce))
            {
                resultsStack.Children.Add(ScheduleTransferHelpers.TransferListHeader(cancelButton));

                resultsStack.Children.Add(ScheduleTransferHelpers.SpacerStack(10));
            }

            // Only recurring transfers get the upcoming and activity tables; a one-time transfer
            // ends with the detail block.
            if (listItemSelected.Frequency != DateFrequency.None)
            {
                //Show a full page of the response
                StackLayout bounds = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(15, 10),
                    Spacing = 0,
                    BackgroundColor = Color.FromHex(ColorResources.White)
                };

                // Width of the wide middle column in both tables; on a 375-wide screen it is 215.
                var colWidthSpacing = (iScreenWidth - 160);

                if (transDetailData.Future.Count > 0)
                {
                    // The header text is formatted with the number of upcoming dates, and this
                    // block is skipped when there are none.
                    bounds.Children.Add(ScheduleTransferHeader(string.Format(TransfersResources.UpcomingTransfers, transDetailData.Future.Count)));
                    StackLayout slUpcomingTopSpacing = ScheduleTransferHelpers.SpacerStack(5);
                    slUpcomingTopSpacing.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
                    bounds.Children.Add(slUpcomingTopSpacing);

                    // Four columns: a thin 3-unit first column, the date, an empty wide middle,
                    // then the amount.
                    Grid transferLogs = new Grid
                    {
                        BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                        ColumnDefinitions = new ColumnDefinitionCollection
                            {
                                new ColumnDefinition { Width = new GridLength(3, GridUnitType.Absolute) },
                                new ColumnDefinition { Width = new GridLength(60, GridUnitType.Auto) },
                                new ColumnDefinition { Width = new GridLength(colWidthSpacing, GridUnitType.Absolute) },
                                new ColumnDefinition { Width = new GridLength(50, GridUnitType.Auto) }
                            },
                        RowDefinitions = new RowDefinitionCollection()
                    };

                    // Row counting starts again, because this is a new grid.
                    iRow = 0;

                    foreach (UpcomingTransferDetail historyItem in transDetailData.Future)
                    {
                        transferLogs.RowDefinitions.Add(def);
                        AppLabel dateLabel = new AppLabel
                        {
                            Text = historyItem.TransferDate.ToString(TransfersResources.DateFormat_Mddyy),
                            Style = StyleHelper.TransactionDetailLabel
                        };

                        AppLabel amtLabel = new AppLabel
                        {
                            Text = CurrencyFormatter.ToCurrency(historyItem.Amount),
                            Style = StyleHelper.TransactionDetailLabel
                        };

                        //Add the columns
                        transferLogs.Children.Add(dateLabel, 1, iRow);
                        // The date goes in column 1 and the amount in column 3, and iRow++ moves
                        // to the next row.
                        transferLogs.Children.Add(amtLabel, 3, iRow++);
                    }

                    bounds.Children.Add(transferLogs);

                    //Add a spacer below the table
                    bounds.Children.Add(new StackLayout());

                    //Add a spacer below the table
                    StackLayout slUpcomingBottomSpacing = ScheduleTransferHelpers.SpacerStack(5);
                    slUpcomingBottomSpacing.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
                    bounds.Children.Add(slUpcomingBottomSpacing);
                }

                // The activity section is always shown for recurring transfers, even when there is
                // no history.
                bounds.Children.Add(ScheduleTransferHeader(TransfersResources.TransferActivityTitle));

                StackLayout slHistoryTopSpacing = ScheduleTransferHelpers.SpacerStack(5);
                slHistoryTopSpacing.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
                bounds.Children.Add(slHistoryTopSpacing);

                Grid historyDisplay = new Grid();
                historyDisplay.BackgroundColor = Color.FromHex(ColorResources.TranferBackgroundColor);

                historyDisplay.ColumnDefinitions = new ColumnDefinitionCollection();
                historyDisplay.RowDefinitions = new RowDefinitionCollection();

                iRow = 0;

                // With no history, a three-column layout centres one no-transactions label in the
                // wide column 1.
                if (transDetailData.History.Count == 0)
                {
                    historyDisplay.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) });
                    historyDisplay.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(colWidthSpacing, GridUnitType.Absolute) });
                    historyDisplay.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) });

                    AppLabel noTransactions = ScheduleTransferHelpers.GridColumnLabel(TransfersResources.NoTransctionsFound, StyleHelper.TransactionDetailLabel, 0);
                    noTransactions.HorizontalTextAlignment = TextAlignment.Center;

                    historyDisplay.RowDefinitions.Add(def);
                    historyDisplay.Children.Add(noTransactions, 1, iRow);
                }
                else
                {
                    historyDisplay.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Absolute) });
                    historyDisplay.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Auto) });
                    historyDisplay.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(colWidthSpacing, GridUnitType.Absolute) });
                    historyDisplay.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Auto) });

                    // Failed rows draw their status and amount in the error style, and the date
                    // keeps the normal style. Successful rows have no status label, so column 2
                    // stays empty.
                    foreach (UpcomingTransferModel historyItem in transDetailData.History)
                    {
                        Style style = StyleHelper.TransactionDetailLabel;

                        if (!historyItem.IsSuccessful)
                        {
                            style = StyleHelper.TransactionDetailErrorText;
                        }

                        historyDisplay.RowDefinitions.Add(def);
                        AppLabel dateLabel = new AppLabel
                        {
                            Text = historyItem.TransferDate.ToString(TransfersResources.DateFormat_Mddyy),
                            Style = StyleHelper.TransactionDetailLabel
                        };
                        historyDisplay.Children.Add(dateLabel, 1, iRow);

                        if (!historyItem.IsSuccessful)
                        {
                            AppLabel statusHistory = ScheduleTransferHelpers.GridColumnLabel(historyItem.Status, style, 0);
                            statusHistory.HorizontalTextAlignment = TextAlignment.Center;
                            historyDisplay.Children.Add(statusHistory, 2, iRow);
                        }

                        historyDisplay.Children.Add(ScheduleTransferHelpers.GridColumnLabel(CurrencyFormatter.ToCurrency(historyItem.Amount), style), 3, iRow++);
                    }
                }

                bounds.Children.Add(historyDisplay);

                StackLayout slHistoryBottomSpacing = ScheduleTransferHelpers.SpacerStack(5);
                slHistoryBottomSpacing.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
                bounds.Children.Add(slHistoryBottomSpacing);

                // The recurring tables come after the cancel button, with a 50-unit spacer at the
                // end.
                resultsStack.Children.Add(bounds);
                resultsStack.Children.Add(ScheduleTransferHelpers.SpacerStack(50));
            }

            // Replacing Content with a new ScrollView shows everything built above in one step.
            Content = new ScrollView { Content = resultsStack };
        }

        /// <summary>
        /// Starts cancelling the selected transfer. The default is the whole schedule identified by
        /// OccurranceId. Recurring transfers first ask whether to cancel the next transfer or the
        /// entire series. One-time transfers go straight to a confirmation popup. Every path ends
        /// in an Accepted handler that shows the loading page and calls
        /// TransferClient.CancelTransfer with UpdateConfirmation.
        /// </summary>
        private async void ProcessCancel()
        {
            string sMessage;

            if (listItemSelected != null)
            {
                // Reset so that an earlier entire-series choice does not change the confirmation
                // message for this attempt.
                bEntireSeriesCanceled = false;

                cancelTansfer = new TransferCancelRequest()
                {
                    Id = listItemSelected.OccurranceId,
                    Scope = TransferMaintenanceScope.Schedule
                };

                // Recurring transfers need a choice of scope, so a dialog with two options is
                // shown first.
                if (listItemSelected.Frequency != DateFrequency.None)
                {
                    SytadorDialogPage dialog = new SytadorDialogPage(TransfersResources.CancelTransferButton, string.Empty, new string[] { TransfersResources.CancelNextScheduledTransfer, TransfersResources.CancelEntireSeries }, TransfersResources.DoNotCancel);
                    
                    //This will use the MessagingCenter instead of passing a delegate. If this will be used for more then one dialog (not at the same time) please use a delegate setup
                    dialog.UseMessagesForEvents = true;

                    //Setup listener which will be ran when a button is tapped.
                    MessagingCenter.Subscribe<object, string>(this, "ActionDialogTap", async (senderx, argx) =>
                    {
                        //Hides dialog
                        await PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);

                        //Removes the setup listener so only one is active throughout the wholq session.
                        MessagingCenter.Unsubscribe<object, string>(this, "ActionDialogTap");

                        // The choice is matched against the button text. Text that matches neither
                        // case leaves only the pop and unsubscribe above in effect, and no request
                        // is sent.
                        switch (argx)
                        {
                            case var s when s == TransfersResources.CancelNextScheduledTransfer:

                                // Update the message to match
                                sMessage = string.Format(TransfersResources.CancelNextScheduledTransferFormat,
                                    listItemSelected.TransferDate.ToString(TransfersResources.DateFormat_Mddyy),
                                    CurrencyFormatter.ToCurrency(listItemSelected.Amount));

                                // Cancelling only the next transfer sends the occurrence nonce
                                // with Occurrence scope.
                                cancelTansfer.Nonce = listItemSelected.OccurrenceNonce;
                                cancelTansfer.Scope = TransferMaintenanceScope.Occurrence;  // Next Tranasfer

                                SytadorDialogPage popupNextTransfer = new SytadorDialogPage(TransfersResources.CancelNextTransferTitle, sMessage, TransfersResources.CancelTransferButton, TransfersResources.DoNotCancel, false);
                                popupNextTransfer.Accepted += async (object ox, SytadorDialogEventArgs ex) =>
                                {
                                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                                    TransferClient client = new TransferClient(this);
                                    // Passes UpdateConfirmation as the callback; its parameters
                                    // are the Api message and the TransferCancelResponse.
                                    await client.CancelTransfer(cancelTansfer, UpdateConfirmation, true);
                                };
                                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(popupNextTransfer);
                                break;
                            case var s when s == TransfersResources.CancelEntireSeries:
                                sMessage = string.Format(TransfersResources.CancelEntireSeriesFormat, CurrencyFormatter.ToCurrency(listItemSelected.Amount));
                                // The series option keeps Schedule scope and sets the flag that
                                // UpdateConfirmation uses to word its message.
                                cancelTansfer.Nonce = listItemSelected.OccurrenceNonce;
                                cancelTansfer.Scope = TransferMaintenanceScope.Schedule;
                                bEntireSeriesCanceled = true;
                                SytadorDialogPage popupEntireSeries = new SytadorDialogPage(TransfersResources.CancelSeriesTitle, sMessage, TransfersResources.CancelSeries, TransfersResources.DoNotCancel, false);
                                popupEntireSeries.Accepted += async (object ox, SytadorDialogEventArgs ex) =>
                                {
                                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                                    TransferClient client = new TransferClient(this);
                                    await client.CancelTransfer(cancelTansfer, UpdateConfirmation, true);
                                };
                                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(popupEntireSeries);
                                break;
                        }
                    });

                    //Show dialog
                    await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialog);
                }
                else
                {
                    // One-time transfers skip the choice dialog and cancel at Occurrence scope
                    // with the occurrence nonce. The message shows the date and amount.
                    sMessage = string.Format(TransfersResources.CancelOneTimeScheduledTransferFormat,
                    listItemSelected.TransferDate.ToString(TransfersResources.DateFormat_Mddyy),
                        CurrencyFormatter.ToCurrency(listItemSelected.Amount));
                    cancelTansfer.Nonce = listItemSelected.OccurrenceNonce;
                    cancelTansfer.Scope = TransferMaintenanceScope.Occurrence;

                    SytadorDialogPage popupCancel = new SytadorDialogPage(TransfersResources.CancelTransferButton, sMessage, TransfersResources.CancelTransferButton, TransfersResources.DoNotCancel, false);
                    popupCancel.Accepted += async (object ox, SytadorDialogEventArgs ex) =>
                    {
                        DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                        TransferClient client = new TransferClient(this);
                        await client.CancelTransfer(cancelTansfer, UpdateConfirmation, true);
                    };
                    await PushPopupSYMEREX.PushPopupAsyncSYMEREX(popupCancel);
                }
            }
        }

        /// <summary>
        /// Completion callback for CancelTransfer. It hides the loading page shown before the call,
        /// then builds a message and raises TransferCancelled. Last, it pops this page without
        /// animation.
        /// </summary>
        internal void UpdateConfirmation(Api<TransferCancelResponse> message, TransferCancelResponse response)
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();

            // Update the message to match
            string sMessage = (!bEntireSeriesCanceled) ?
                string.Format(TransfersResources.TransferCanceledOnFormat,
                    listItemSelected.TransferDate.ToString(TransfersResources.DateFormat_Mddyy),
                    CurrencyFormatter.ToCurrency(listItemSelected.Amount)) :
                string.Format(TransfersResources.TransferSeriesCanceledOnFormat,
                    CurrencyFormatter.ToCurrency(listItemSelected.Amount));

            OnTransferCancelled(new CancelTransferEventArgs(sMessage));

            Navigation.PopAsync(false);
        }

        /// <summary>
        /// Builds a section header: a dark horizontal strip, as wide as the screen minus 50,
        /// holding one title label 35 units tall and centred vertically.
        /// </summary>
        StackLayout ScheduleTransferHeader(string sText)
        {
            StackLayout detailLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0),
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                WidthRequest = iScreenWidth - 50
            };

            AppLabel titleLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = sText,
                HeightRequest = 35,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = StyleHelper.TransactionTableTitle
            };

            detailLayout.Children.Add(titleLabel);

            return detailLayout;
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            ProcessCancel();
        }

        /// <summary>
        /// Holds the rows built in OnAppearing. Past occurrences reuse UpcomingTransferModel, and
        /// future dates use the smaller UpcomingTransferDetail.
        /// </summary>
        private class TransferScheduleHistoryData
        {
            public List<UpcomingTransferModel> History;

            public List<UpcomingTransferDetail> Future;

            /// <summary>
            /// Constructor
            /// </summary>
            public TransferScheduleHistoryData()
            {
                // Both lists are created here, so OnAppearing and LoadData can add to them and
                // count them without null checks.
                this.History = new List<UpcomingTransferModel>();
                this.Future = new List<UpcomingTransferDetail>();
            }
        }

        /// <summary>
        /// One upcoming row: the scheduled date and the amount shown in the upcoming table.
        /// </summary>
        private class UpcomingTransferDetail
        {
            public DateTime TransferDate { get; set; }
            public decimal Amount { get; set; }
        }
    }
}

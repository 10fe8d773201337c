using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
namespace RalreLia.Transfers
{
    using Bank.Online;
    using Bank.Online.Transfer;
    using Bank.Online.Scheduling;
    using Enterprise;
    using System;
    using System.Linq;

    /// <summary>
    /// Upcoming transfer model.
    /// </summary>
    public class UpcomingTransferModel
    {
        /// <summary>
        /// Gets or sets the transfer date.
        /// </summary>
        /// <value>The transfer date.</value>
        public DateTime TransferDate { get; set; }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>The amount.</value>
        public decimal Amount { get; set; }

        /// <summary>
        /// Gets or sets the name of the from account.
        /// </summary>
        /// <value>The name of the from account.</value>
        public string FromAccountLabel { get; set; }

        /// <summary>
        /// Gets or sets the name of the to account.
        /// </summary>
        /// <value>The name of the to account.</value>
        public string ToAccountLabel { get; set; }

        public string FromLongAccountLabel { get; set; }
        public string ToLongAccountLabel { get; set; }
        /// <summary>
        /// Gets or sets the memo.
        /// </summary>
        /// <value>The memo.</value>
        public string Memo { get; set; }

        /// <summary>
        /// Gets or sets the remaining frequency.
        /// </summary>
        /// <value>The remaining frequency.</value>
        public string RemainingFrequency { get; set; }

        /// <summary>
        /// Gets or sets the error status.
        /// </summary>
        /// <value>The error status.</value>
        public string ErrorStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is reoccurance.
        /// </summary>
        /// <value><c>true</c> if this instance is reoccurance; otherwise, <c>false</c>.</value>
        public bool Reoccurance { get; set; }

        /// <summary>
        /// Gets or sets the date submitted.
        /// </summary>
        /// <value>The date submitted.</value>
        public DateTime DateSubmitted { get; set; }

        /// <summary>
        /// Gets the frequency text.
        /// </summary>
        /// <value>The frequency text.</value>
        public string FrequencyStr
        {
            // Returns "Unknown" only when Interval is null. Loaded items and the constructor both
            // store 0 instead of null, so they start from "One-Time".
            get
            {
                int interval = 0;
                string ret = "Unknown";
                if (Interval.HasValue)
                {
                    // Interval is only read after the HasValue check, so the cast cannot fail
                    // here.
                    interval = (int)Interval;
                    ret = "One-Time";
                    switch ((DateFrequency?)Frequency)
                    {
                        case DateFrequency.Weekly:
                            // Any weekly interval other than 1, including 0 or 3, gets the
                            // biweekly text.
                            if (interval == 1)
                            {
                                ret = AppResources.FrequencyWeekly;
                            }
                            else
                            {
                                ret = AppResources.FrequencyBiWeekly;
                            }
                            break;

                        case DateFrequency.Monthly:
                            // Only the intervals 1, 2, 3, 6 and 12 have monthly texts. Any other
                            // interval, such as 4, leaves "One-Time" in place.
                            switch (interval)
                            {
                                case 1:
                                    ret = AppResources.FrequencyMonthly;
                                    break;

                                case 2:
                                    ret = AppResources.FrequencyBiMonthly;
                                    break;

                                case 3:
                                    ret = AppResources.FrequencyQuarterly;
                                    break;

                                case 6:
                                    ret = AppResources.FrequencySixMonths;
                                    break;

                                case 12:
                                    ret = AppResources.FrequencyYearly;
                                    break;
                            }

                            break;

                        // Frequencies other than weekly and monthly keep "One-Time", whatever the
                        // interval.
                        default:
                            break;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is history.
        /// </summary>
        /// <value><c>true</c> if this instance is history; otherwise, <c>false</c>.</value>
        public bool IsHistory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is successful.
        /// </summary>
        /// <value><c>true</c> if this instance is successful; otherwise, <c>false</c>.</value>
        public bool IsSuccessful { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is scheduled.
        /// </summary>
        /// <value><c>true</c> if this instance is scheduled; otherwise, <c>false</c>.</value>
        public bool IsScheduled
        {
            get
            {
                // This is always the inverse of IsHistory. Set IsHistory rather than trying to set
                // this.
                return !IsHistory;
            }
        }

        #region History support properties
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id { get; set; }

        /// <summary>
        /// Gets the activity memo text style.
        /// </summary>
        /// <value>The activity memo text style.</value>
        public Style ActivityMemoTextStyle
        {
            get
            {
                // IsSuccessful defaults to true and is only false for history rows not in the
                // Complete state. Upcoming rows and empty placeholders therefore always use the
                // normal style.
                if (IsSuccessful)
                {
                    return StyleHelper.TransactionTableSubText;
                }

                return StyleHelper.TransactionDetailErrorText;
            }
        }

        /// <summary>
        /// Gets the activity memo text color.
        /// </summary>
        /// <value>The activity memo text color.</value>
        public Color ActivityMemoTextColor
        {
            get
            {
                if (IsSuccessful)
                {
                    return Color.FromHex(ColorResources.GrayText);
                }

                return Color.FromHex(ColorResources.RejectedRed);
            }
        }

        /// <summary>
        /// Gets the color of the list view cell background.
        /// </summary>
        /// <value>The color of the list view cell background.</value>
        public Color ListViewCellBackgroundColor
        {
            get
            {
                // Upcoming rows and the upcoming empty placeholder get the transfer background.
                // History rows get white.
                if (!IsHistory)
                {
                    return Color.FromHex(ColorResources.TranferBackgroundColor);
                }

                return Color.FromHex(ColorResources.White);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is font awesome visible.
        /// </summary>
        /// <value><c>true</c> if this instance is font awesome visible; otherwise, <c>false</c>.</value>
        public bool IsFontAwesomeVisible
        {
            get
            {
                // The icon shows for every unsuccessful row, even one whose state has no glyph in
                // FontAwesomText.
                return !IsSuccessful;
            }
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        public string Status
        {
            get
            {
                // States not listed below, and the default state of an empty placeholder, produce
                // an empty string.
                string ret = string.Empty;
                if (OccurrenceState == TaskOccurrenceState.Pending)
                {
                    ret = "Pending";
                }
                else if (OccurrenceState == TaskOccurrenceState.InProgress)
                {
                    ret = "In Progress";
                }
                else if (OccurrenceState == TaskOccurrenceState.Complete)
                {
                    ret = "Complete";
                }
                else if (OccurrenceState == TaskOccurrenceState.Cancelled)
                {
                    ret = "Canceled";
                }
                else if (OccurrenceState == TaskOccurrenceState.Suspended)
                {
                    ret = "Suspended";
                }
                else if (OccurrenceState == TaskOccurrenceState.Failed)
                {
                    ret = "Failed";
                }
                else if (OccurrenceState == TaskOccurrenceState.Faulted)
                {
                    ret = "Faulted";
                }

                return ret;
            }
        }

        /// <summary>
        /// Gets the font awesom text.
        /// </summary>
        /// <value>The font awesom text.</value>
        public string FontAwesomText
        {
            get
            {
                // Only Canceled, Suspended, Failed and Faulted have a glyph. The leading space is
                // part of the returned text.
                string ret = string.Empty;
                if (OccurrenceState == TaskOccurrenceState.Cancelled)
                {
                    ret = " \uf00d";
                }
                else if (OccurrenceState == TaskOccurrenceState.Suspended || OccurrenceState == TaskOccurrenceState.Failed || OccurrenceState == TaskOccurrenceState.Faulted)
                {
                    ret = " \uf071";
                }

                return ret;
            }
        }

        public string OccurranceId { get; set; }

        private DateTime? _thru;
        public DateTime? Thru
        {
            get { return _thru; }
            internal set { _thru = value; }
        }

        private Enum<DateFrequency> _frequency;
        public Enum<DateFrequency> Frequency
        {
            get { return _frequency; }
            internal set { _frequency = value; }
        }

        private int? _interval;
        public int? Interval
        {
            get { return _interval; }
            internal set { _interval = value; }
        }

        private int? _processedOccurrences;
        public int? ProcessedOccurrences
        {
            get { return _processedOccurrences; }
            internal set { _processedOccurrences = value; }
        }
        /// <summary>
        /// Gets or sets the one-time transfer status (scheduled occurrence).
        /// </summary>
        public TaskOccurrenceState OccurrenceState { get; set; }
        /// <summary>
        /// Gets or sets the one-time transfer status, unique ID (scheduled occurrence).
        /// </summary>
        public string OccurrenceNonce { get; set; }

        /// <summary>
        /// These defaults apply to the empty placeholder rows. LoadViewModel overwrites Interval
        /// and Thru for real rows, and Thru may then become null.
        /// </summary>
        public UpcomingTransferModel()
        {
            Reoccurance = false;
            IsHistory = false;
            IsEmpty = false;
            IsSuccessful = true;
            Frequency = DateFrequency.None;
            Interval = 0;
            // Thru is non-null by default, so a placeholder given Reoccurance would take the
            // end-date branch in LoadViewModel.
            Thru = DateTime.MaxValue;
            ProcessedOccurrences = 0;
        }
        #endregion
    }
    /// <summary>
    /// Grouped transfer model.
    /// </summary>
    public class GroupedTransferModel : ObservableCollection<UpcomingTransferModel>
    {
        /// <summary>
        /// This is a group of rows that also carries its own header properties. Each setter below
        /// raises a change only when the value actually differs, so rebinding the same value does
        /// not refresh the header.
        /// </summary>
        private Color groupHeaderBackColor;
        /// <summary>
        /// Gets or sets the color of the group header background.
        /// </summary>
        /// <value>The color of the group header back.</value>
        public Color GroupHeaderBackColor
        {
            get
            {
                return this.groupHeaderBackColor;
            }

            set
            {
                if (this.groupHeaderBackColor == value)
                {
                    return;
                }

                this.groupHeaderBackColor = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("GroupHeaderBackColor"));
            }
        }

        private Color groupHeaderTextColor;
        /// <summary>
        /// Gets or sets the color of the group header text.
        /// </summary>
        /// <value>The color of the group header text.</value>
        public Color GroupHeaderTextColor
        {
            get
            {
                return this.groupHeaderTextColor;
            }

            set
            {
                if (this.groupHeaderTextColor == value)
                {
                    return;
                }

                this.groupHeaderTextColor = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("GroupHeaderTextColor"));
            }
        }

        private string groupHeaderLabel;
        /// <summary>
        /// Gets or sets the group header label.
        /// </summary>
        /// <value>The group header label.</value>
        public string GroupHeaderLabel
        {
            get
            {
                return this.groupHeaderLabel;
            }

            set
            {
                // An ordinal comparison means a change in letter case alone still counts as a
                // change.
                if (string.Equals(this.groupHeaderLabel, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.groupHeaderLabel = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("GroupHeaderLabel"));
            }
        }

        private Style groupHeaderStyle;
        /// <summary>
        /// Gets or sets the group header style.
        /// </summary>
        /// <value>The group header style.</value>
        public Style GroupHeaderStyle
        {
            get
            {
                return this.groupHeaderStyle;
            }

            set
            {
                if (Object.Equals(this.groupHeaderStyle, value))
                {
                    return;
                }

                this.groupHeaderStyle = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("GroupHeaderStyle"));
            }
        }

        private bool isGroupScheduled;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is group scheduled.
        /// </summary>
        /// <value><c>true</c> if this instance is group scheduled; otherwise, <c>false</c>.</value>
        public bool IsGroupScheduled
        {
            get
            {
                return this.isGroupScheduled;
            }

            set
            {
                if (this.isGroupScheduled == value)
                {
                    return;
                }

                this.isGroupScheduled = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("IsGroupScheduled"));
            }
        }

        public GroupedTransferModel()
        {
            // The header text is white by default. The back color stays at the default Color
            // unless a caller sets it.
            this.GroupHeaderTextColor = Color.FromHex(ColorResources.White);
            this.IsGroupScheduled = false;
        }
    }

    /// <summary>
    /// Upcoming transfer view model.
    /// </summary>
    public class UpcomingTransferViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// This holds the scheduled group first and the activity group second, in the order
        /// LoadViewModel adds them.
        /// </summary>
        private ObservableCollection<GroupedTransferModel> groupedTransactions;

        private GroupedTransferModel schdeuled;

        private GroupedTransferModel activity;

        /// <summary>
        /// The number of transactions.
        /// </summary>
        public int NumberOfTransactions;

        /// <summary>
        /// The first item.
        /// </summary>
        public UpcomingTransferModel FirstItem;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gets or sets the grouped transaction.
        /// </summary>
        /// <value>The grouped transaction.</value>
        public ObservableCollection<GroupedTransferModel> GroupedTransfer
        {
            get
            {
                return this.groupedTransactions;
            }

            set
            {
                // ObservableCollection keeps reference equality, so this skips only when the same
                // instance is assigned again.
                if (Object.Equals(this.GroupedTransfer, value))
                {
                    return;
                }

                this.groupedTransactions = value;
                this.OnPropertyChanged("GroupedTransfer");
            }
        }

        /// <summary>
        /// initializes the objects
        /// </summary>
        private void Init()
        {
            // Every load builds new groups and a new outer collection, so rows from a previous
            // load never carry over.
            this.GroupedTransfer = new ObservableCollection<GroupedTransferModel> { };

            this.schdeuled = new GroupedTransferModel()
            {
                GroupHeaderLabel = TransfersResources.ScheduledTransfersTitle,
                GroupHeaderStyle = StyleHelper.TransactionTableTitle,
                IsGroupScheduled = true
            };

            this.activity = new GroupedTransferModel()
            {
                GroupHeaderLabel = TransfersResources.TransferActivityTitle,
                GroupHeaderStyle = StyleHelper.TransactionTableTitle
            };
        }
        /// <summary>
        /// The nickname must not be null, because its Length is read. Only nicknames longer than
        /// iSize go through Truncate. For example, a 25-character name with iSize 20 is truncated,
        /// while a 20-character name is kept whole. A single space always separates the name from
        /// the mask text.
        /// </summary>
        static string GetAccountLabel(string nickname, string mask, int iSize = 20)
        {
            nickname = nickname.Length > iSize ? StringHelper.Truncate(nickname, iSize) : nickname;
            return nickname + " " + mask;
        }
        public UpcomingTransferViewModel()
        {}

        /// <summary>
        /// A null response gives one empty placeholder row in each group. Every schedule item needs
        /// Schedule and Occurrence, both accounts, and Created and ScheduledFor values, because
        /// .Value and member access are used on them.
        /// </summary>
        public void LoadViewModel(TransferSearchResponseData transferSearch)
        {
            this.Init();

            if (transferSearch != null)
            {
                // Scheduled rows read DateSubmitted from the schedule creation time and the memo
                // from the schedule. History rows below use the occurrence for both.
                foreach (var item in transferSearch.Schedule)
                {
                    UpcomingTransferModel model = new UpcomingTransferModel()
                    {
                        Id = item.Schedule.Id,
                        OccurranceId = item.Occurrence.Id,
                        DateSubmitted = item.Schedule.Created.Value,
                        TransferDate = item.Occurrence.ScheduledFor.Value,
                        Amount = item.Occurrence.Amount,
                        IsHistory = false,
                        IsSuccessful = true,
                        OccurrenceState = (TaskOccurrenceState)item.Occurrence.State,
                        Frequency = item.Schedule.Frequency,
                        Memo = item.Schedule.Memo,
                        Reoccurance = (item.Schedule.Frequency == DateFrequency.None) ? false : true,
                        Thru = item.Schedule.Thru,
                        Interval = item.Schedule.Interval ?? 0,
                        FromAccountLabel = GetAccountLabel(item.Schedule.FromAccount.Nickname, string.Format(AccountResources.AccountMaskOverview, item.Schedule.FromAccount.Mask),20),
                        ToAccountLabel = GetAccountLabel(item.Schedule.ToAccount.Nickname, string.Format(AccountResources.AccountMaskOverview, item.Schedule.ToAccount.Mask),20),
                        FromLongAccountLabel = GetAccountLabel(item.Schedule.FromAccount.Nickname, string.Format(TransfersResources.LongAccountMaskTextFormat, item.Schedule.FromAccount.Mask), 40),
                        ToLongAccountLabel = GetAccountLabel(item.Schedule.ToAccount.Nickname, string.Format(TransfersResources.LongAccountMaskTextFormat, item.Schedule.ToAccount.Mask), 40),
                        OccurrenceNonce = item.Occurrence.Nonce,
                    };

                    // This stays 0 unless both MaxOccurrences and ProcessedOccurrences are
                    // present. For example, a maximum of 12 with 5 processed gives 7.
                    int NumberOfTranfersRemaining = 0;
                    // Compute remaining occurances.
                    if (item.Schedule.MaxOccurrences.HasValue && item.Schedule.ProcessedOccurrences.HasValue)
                    {
                        NumberOfTranfersRemaining = (int)item.Schedule.MaxOccurrences - (int)item.Schedule.ProcessedOccurrences;
                    }
                    // More processed than allowed, such as 14 of 12, would give -2. It is clamped
                    // to 0 so the text never shows a negative count.
                    if (NumberOfTranfersRemaining < 0)
                    {
                        NumberOfTranfersRemaining = 0;
                    }

                    // Any schedule whose frequency is not None counts as recurring. Only
                    // recurring schedules replace the one-time text.
                    model.RemainingFrequency = TransfersResources.OneTimeTransfer;
                    if (model.Reoccurance)
                    {
                        // An end date takes precedence over a maximum count. If a schedule has
                        // both, only the date is shown.
                        if (model.Thru != null)
                        {
                            // Scheduled Until Date 
                            model.RemainingFrequency = string.Format(TransfersResources.RemainingFrequencyUntilEndDateFormat, model.FrequencyStr, model.Thru.Value.ToString(TransfersResources.DateFormat_Mddyy));
                        }
                        else if (model.Thru == null && !item.Schedule.MaxOccurrences.HasValue)
                        {
                            // Frequency Until Canceled
                            model.RemainingFrequency = string.Format(TransfersResources.RemainingFrequencyUntilCanceledFormat, model.FrequencyStr);
                        }
                        else
                        {
                            // Scheduled Remaining Transfers
                            model.RemainingFrequency = string.Format(TransfersResources.RemainingFrequencyFormat, model.FrequencyStr, NumberOfTranfersRemaining);
                        }
                    }

                    this.schdeuled.Add(model);
                }

                foreach (var item in transferSearch.History)
                {
                    UpcomingTransferModel model = new UpcomingTransferModel()
                    {
                        Id = item.Schedule.Id,
                        DateSubmitted = item.Occurrence.StateModified.Value,
                        OccurranceId = item.Occurrence.Id,

                        TransferDate = item.Occurrence.ScheduledFor.Value,
                        Amount = item.Occurrence.Amount,
                        IsHistory = true,
                        IsSuccessful = item.Occurrence.State == TaskOccurrenceState.Complete,
                        OccurrenceState = (TaskOccurrenceState)item.Occurrence.State,
                        Frequency = item.Schedule.Frequency,
                        Memo = item.Occurrence.Memo,
                        Reoccurance = (item.Schedule.Frequency == DateFrequency.None) ? false : true,
                        Thru = item.Schedule.Thru,
                        Interval = item.Schedule.Interval ?? 0,
                        FromAccountLabel = GetAccountLabel(item.Schedule.FromAccount.Nickname, string.Format(AccountResources.AccountMaskOverview, item.Schedule.FromAccount.Mask),20),
                        ToAccountLabel = GetAccountLabel(item.Schedule.ToAccount.Nickname, string.Format(AccountResources.AccountMaskOverview, item.Schedule.ToAccount.Mask),20),
                        FromLongAccountLabel = GetAccountLabel(item.Schedule.FromAccount.Nickname, string.Format(TransfersResources.LongAccountMaskTextFormat, item.Schedule.FromAccount.Mask), 40),
                        ToLongAccountLabel = GetAccountLabel(item.Schedule.ToAccount.Nickname, string.Format(TransfersResources.LongAccountMaskTextFormat, item.Schedule.ToAccount.Mask), 40)
                    };

                    // Every history row gets its status text, including successful ones. The view
                    // decides whether to show it.
                    model.ErrorStatus = model.Status;
                    // For a canceled occurrence, the text depends on the schedule state. If the
                    // whole schedule is canceled, the series text is used; otherwise the
                    // next-occurrence text is used. Both use DateSubmitted, which for history rows
                    // is the occurrence state-change time.
                    if (model.OccurrenceState == TaskOccurrenceState.Cancelled)
                    {
                        model.ErrorStatus = item.Schedule.State == TaskScheduleState.Cancelled ? string.Format(TransfersResources.SeriesCanceledFormat, model.DateSubmitted) : string.Format(TransfersResources.NextSeriesCanceledFormat, model.DateSubmitted);
                    }

                    this.activity.Add(model);
                }
            }

            // FirstItem and NumberOfTransactions are taken before the placeholders are added, so
            // neither ever counts or points at an empty row. Moving this below the placeholder
            // code would change both. If both groups are empty, FirstItem keeps its previous
            // value.
            if (this.schdeuled.Count > 0)
            {
                this.FirstItem = this.schdeuled[0];
            }
            else if (this.activity.Count > 0)
            {
                this.FirstItem = this.activity[0];
            }

            this.NumberOfTransactions = this.schdeuled.Count + this.activity.Count;

            if (this.schdeuled.Count == 0)
            {
                // A group with no rows still gets one IsEmpty row, so its header and empty message
                // still appear. IsHistory selects which section's empty style is used.
                this.schdeuled.Add(new UpcomingTransferModel()
                {
                    IsEmpty = true,
                    IsHistory = false
                });
            }

            if (this.activity.Count == 0)
            {
                this.activity.Add(new UpcomingTransferModel()
                {
                    IsEmpty = true,
                    IsHistory = true
                });
            }

            // Adding to the collection after the groups are filled means each group is complete
            // when it is bound. The scheduled section always comes first.
            this.GroupedTransfer.Add(this.schdeuled);
            this.GroupedTransfer.Add(this.activity);
        }
    }
}

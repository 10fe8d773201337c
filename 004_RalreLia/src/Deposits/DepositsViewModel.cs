/*
 * Turns a deposit search response into the grouped list that a deposits view binds to. The
 * constructor creates the single group, maps every returned deposit into a DepositsModel, and adds
 * a placeholder item flagged IsEmpty when nothing was found. It then puts the group into
 * GroupedDeposits. GroupedDepositModel is an observable list of items whose header label and
 * colours raise change notifications. DepositsModel derives display text, styles and colours from
 * each deposit's status code and success flag. The group always holds at least one item, so
 * FirstItem and NumberOfTransactions never see an empty list.
 */
using System;
using System.Runtime.CompilerServices;
using RalreLia;
using RalreLia.Services;
using Xamarin.Forms;
using System.ComponentModel;
using RalreLia.Pages;
using CheckBox = Xamarin.Forms.CheckBox;
using System.Collections.ObjectModel;
using Bank.Online.Deposits;

namespace RalreLia.Deposits
{
    public class DepositsViewModel : INotifyPropertyChanged
    {
        //Data Binding 
        private ObservableCollection<GroupedDepositModel> groupedDeposits;
        /// <summary>
        /// The only group; it is added to GroupedDeposits at the end of the constructor.
        /// </summary>
        private GroupedDepositModel deposits;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A public field, not a property, so assigning it raises no change notification.
        /// </summary>
        public DepositsModel FirstItem;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public ObservableCollection<GroupedDepositModel> GroupedDeposits
        {
            get { return groupedDeposits; }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check:
                // assigning the same collection again raises no event.
                if (object.Equals(GroupedDeposits, value))
                {
                    return;
                }

                groupedDeposits = value;
                OnPropertyChanged(nameof(GroupedDeposits));
            }
        }

        /// <summary>
        /// Counts the placeholder too, so a search with no deposits gives 1, not 0.
        /// </summary>
        public int NumberOfTransactions { get { return deposits.Count; } }

        public DepositsViewModel(DepositSearchResponse response)
        {
            // Must run first, because the loop below adds to deposits and the last step adds to
            // GroupedDeposits.
            initDeposits();
            if (response.Deposits != null && response.Deposits.Count > 0)
            {
                foreach (Bank.Online.Deposits.Deposit deposit in response.Deposits)
                {
                    // The nickname is cut to 40 characters before the mask is appended. The raw
                    // status code is cast straight to DepositStatusCode and used both for
                    // StatusCode and for the success flag. A null SubmittedOn falls back to
                    // CreatedOn.
                    deposits.Add(new DepositsModel
                    {
                        Amount = deposit.Amount,
                        AccountNickName = GetAccountLabel(deposit.Account.Nickname, String.Format(TransfersResources.LongAccountMaskTextFormat, deposit.Account.Mask), 40),
                        DepositDate = deposit.CreatedOn,
                        SubmittedDate = deposit.SubmittedOn == null ? deposit.CreatedOn : (DateTime)deposit.SubmittedOn,
                        StatusCode = (DepositStatusCode)deposit.Status.Code,
                        IsSuccessful = IsDepositSuccessful((DepositStatusCode)deposit.Status.Code),
                        Oid = deposit.Id,
                    });
                }
            }
            // Gives the list a single IsEmpty row so the view has something to show, and keeps
            // deposits[0] valid below.
            if (deposits.Count == 0)
            {
                deposits.Add(new DepositsModel
                {
                    IsEmpty = true,
                });
            }
            FirstItem = deposits[0];
            GroupedDeposits.Add(deposits);
        }

        void initDeposits()
        {
            GroupedDeposits = new ObservableCollection<GroupedDepositModel>();
            // The header text and colours come from resources and are set only here.
            deposits = new GroupedDepositModel()
            {
                GroupHeaderLabel = DepositsResources.DepositTableTitle,
                GroupHeaderBackColor = Color.FromHex(ColorResources.DarkGrayText),
                GroupHeaderTextColor = Color.FromHex(ColorResources.White),
            };
        }

        /// <summary>
        /// Example: with iSize 40, a 45-character nickname is passed to StringHelper.Truncate with
        /// 40, while a 30-character one is kept as it is. The result is the nickname, a space, then
        /// the mask.
        /// </summary>
        static string GetAccountLabel(string nickname, string mask, int iSize = 20)
        {
            nickname = nickname.Length > iSize ? StringHelper.Truncate(nickname, iSize) : nickname;
            return nickname + " " + mask;
        }

        /// <summary>
        /// Only Aborted, Cancelled, Rejected and Suspended count as failures. Any other status
        /// counts as successful, including Review and any value outside the named ones.
        /// </summary>
        private bool IsDepositSuccessful(DepositStatusCode status)
        {
            return !(status == DepositStatusCode.Aborted || status == DepositStatusCode.Cancelled || status == DepositStatusCode.Rejected || status == DepositStatusCode.Suspended);
        }
    }

    //Grouped Deposits Model
    public class GroupedDepositModel : ObservableCollection<DepositsModel>
    {
        #region Private Fields

        /// <summary>
        /// Backing fields for the header properties; the setters compare against them to skip
        /// unchanged values.
        /// </summary>
        private Color groupHeaderBackColor;
        private Color groupHeaderTextColor;
        private string groupHeaderLabel;
        #endregion

        #region properties
        public Color GroupHeaderBackColor
        {
            get { return groupHeaderBackColor; }
            set
            {
                if (groupHeaderBackColor == value)
                {
                    return;
                }

                groupHeaderBackColor = value;
                // Uses the collection's own protected OnPropertyChanged, so header changes reach
                // bindings through the same PropertyChanged event that reports Count changes.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(GroupHeaderBackColor)));
            }
        }

        public Color GroupHeaderTextColor
        {
            get { return groupHeaderTextColor; }
            set
            {
                if (groupHeaderTextColor == value)
                {
                    return;
                }

                groupHeaderTextColor = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(GroupHeaderTextColor)));
            }
        }

        public string GroupHeaderLabel
        {
            get { return groupHeaderLabel; }
            set
            {
                // Ordinal comparison, so a change of case alone still counts as a new label.
                if (string.Equals(groupHeaderLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                groupHeaderLabel = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(GroupHeaderLabel)));
            }
        }
        #endregion

    }

    //Deposits Model
    public class DepositsModel
    {
        public DateTime DepositDate { get; set; }
        public DateTime SubmittedDate { get; set; }
        public decimal Amount { get; set; }
        public string AccountNickName { get; set; }
        public bool IsEmpty { get; set; }
        public bool IsSuccessful { get; set; }
        public string Oid { get; set; }
        public DepositStatusCode StatusCode { get; set; }

        /// <summary>
        /// Chooses between two styles on IsSuccessful alone. A Review deposit therefore gets the
        /// normal sub-text style here but the review style in DetailStatusStyle.
        /// </summary>
        public Style StatusTextStyle
        {
            get
            {
                if (IsSuccessful)
                {
                    return StyleHelper.TransactionDetailSubText;
                }
                else
                {
                    return StyleHelper.TransactionDetailErrorText;
                }
            }
        }
        public Color StatusTextColor
        {
            get
            {
                if (IsSuccessful)
                {
                    return Color.FromHex(ColorResources.LightGrayText);
                }
                else
                {
                    return Color.FromHex(ColorResources.RejectedRed);
                }
            }
        }

        /// <summary>
        /// True exactly when FontAwesomeText is non-empty, so the glyph is shown only for failed
        /// deposits.
        /// </summary>
        public bool DisplayFontAwesomeText { get { return !IsSuccessful; } }

        public string FontAwesomeText
        {
            get
            {
                if (!IsSuccessful)
                {
                    return "\uF071";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Only Rejected and Review have a long explanation; every other status yields an empty
        /// string.
        /// </summary>
        public string LongDetailStatusText
        {
            get
            {
                switch (StatusCode)
                {
                    case DepositStatusCode.Rejected:
                        return DepositsResources.DepositDetailRejectedText;
                    case DepositStatusCode.Review:
                        return DepositsResources.DepositDetailInReviewText;
                    default:
                        return string.Empty;
                }
            }
        }

        public string SubmittedText
        {
            get
            {
               // The date uses the resource format, and the time uses the standard short time
               // pattern "t" of the current culture.
               return string.Format(DepositsResources.SubmittedOnFormat, SubmittedDate.ToString(DepositsResources.DateFormat_Mdyy), SubmittedDate.ToString("t"));
            }
        }

        /// <summary>
        /// Short status label. It differs from DetailStatusText only for Review and Rejected, which
        /// use the NoStar resources here.
        /// </summary>
        public string StatusText
        {
            get
            {
                switch (StatusCode)
                {
                    case DepositStatusCode.New:
                        return DepositsResources.DepositStatusCodeNew;
                    case DepositStatusCode.Review:
                        return DepositsResources.DepositStatusCodeReviewNoStar;
                    case DepositStatusCode.Approved:
                        return DepositsResources.DepositStatusCodeApproved;
                    case DepositStatusCode.Complete:
                        return DepositsResources.DepositStatusCodeComplete;
                    case DepositStatusCode.Rejected:
                        return DepositsResources.DepositStatusCodeRejectedNoStar;
                    case DepositStatusCode.Cancelled:
                        return DepositsResources.DepositStatusCodeCancelled;
                    case DepositStatusCode.Suspended:
                        return DepositsResources.DepositStatusCodeSuspended;
                    case DepositStatusCode.Aborted:
                        return DepositsResources.DepositStatusCodeAborted;
                    default:
                        return string.Empty;
                }
            }
        }

        public string DetailStatusText
        {
            get
            {
                switch (StatusCode)
                {
                    case DepositStatusCode.New:
                        return DepositsResources.DepositStatusCodeNew;
                    case DepositStatusCode.Review:
                        return DepositsResources.DepositStatusCodeReview;
                    case DepositStatusCode.Approved:
                        return DepositsResources.DepositStatusCodeApproved;
                    case DepositStatusCode.Complete:
                        return DepositsResources.DepositStatusCodeComplete;
                    case DepositStatusCode.Rejected:
                        return DepositsResources.DepositStatusCodeRejected;
                    case DepositStatusCode.Cancelled:
                        return DepositsResources.DepositStatusCodeCancelled;
                    case DepositStatusCode.Suspended:
                        return DepositsResources.DepositStatusCodeSuspended;
                    case DepositStatusCode.Aborted:
                        return DepositsResources.DepositStatusCodeAborted;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Review gets its own style only in this property; Rejected shares the error style with
        /// StatusTextStyle.
        /// </summary>
        public Style DetailStatusStyle
        {
            get
            {
                switch (StatusCode)
                {
                    case DepositStatusCode.Rejected:
                        return StyleHelper.TransactionDetailErrorText;
                    case DepositStatusCode.Review:
                        return StyleHelper.TransactionDetailInReview;
                    default:
                        return StyleHelper.TransactionDetailSubText;
                }
            }
        }

        /// <summary>
        /// The defaults make a new item successful and not empty. The placeholder row, created with
        /// IsEmpty true, therefore shows no warning glyph and uses the normal styles.
        /// </summary>
        public DepositsModel()
        {
            IsEmpty = false;
            IsSuccessful = true;
        }
    }
}

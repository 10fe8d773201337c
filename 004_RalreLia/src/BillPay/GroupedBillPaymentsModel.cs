/*
 * A collection of BillPaymentsModel rows that also carries the settings for its own list-group
 * header. Each setter stores the new value and raises PropertyChanged through
 * ObservableCollection's OnPropertyChanged, but only when the value actually differs. Three
 * read-only properties derive from stored values: two header texts and a cell background colour.
 * The setters they depend on raise a change for them by name as well, so bindings in
 * BillPayGroupHeaderCell refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace RalreLia.BillPay
{
    public class GroupedBillPaymentsModel : ObservableCollection<BillPaymentsModel>
    {
        private Style groupHeaderStyle;

        private Color groupHeaderBackColor;

        private Color groupHeaderTextColor;

        private string groupHeaderLabel;

        private bool groupHeaderPaymentVisible;

        private bool groupHeaderHistoryVisible;

        private double groupHeightRequest;

        private int paymentsRemaining;

        private decimal totalPaymentsRemaining;

        public Style GroupHeaderStyle
        {
            get
            {
                return groupHeaderStyle;
            }

            set
            {
                // The static object.Equals handles null on either side, so setting null twice
                // raises no event.
                if (object.Equals(groupHeaderStyle, value))
                {
                    return;
                }

                groupHeaderStyle = value;
                OnPropertyChanged(new PropertyChangedEventArgs("GroupHeaderStyle"));
            }
        }

        public Color GroupHeaderBackColor
        {
            get
            {
                return groupHeaderBackColor;
            }

            set
            {
                if (groupHeaderBackColor == value)
                {
                    return;
                }

                groupHeaderBackColor = value;
                OnPropertyChanged(new PropertyChangedEventArgs("GroupHeaderBackColor"));
            }
        }

        public Color GroupHeaderTextColor
        {
            get
            {
                return groupHeaderTextColor;
            }

            set
            {
                if (groupHeaderTextColor == value)
                {
                    return;
                }

                groupHeaderTextColor = value;
                OnPropertyChanged(new PropertyChangedEventArgs("GroupHeaderTextColor"));
            }
        }

        public string GroupHeaderLabel
        {
            get
            {
                return groupHeaderLabel;
            }

            set
            {
                // The comparison is ordinal, so a change in case alone counts as a new value and
                // raises the event.
                if (System.String.Equals(groupHeaderLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                groupHeaderLabel = value;
                OnPropertyChanged(new PropertyChangedEventArgs("GroupHeaderLabel"));
            }
        }

        public bool GroupHeaderPaymentVisible
        {
            get
            {
                return groupHeaderPaymentVisible;
            }

            set
            {
                if (groupHeaderPaymentVisible == value)
                {
                    return;
                }

                groupHeaderPaymentVisible = value;
                OnPropertyChanged(new PropertyChangedEventArgs("GroupHeaderPaymentVisible"));
            }
        }

        public bool GroupHeaderHistoryVisible
        {
            get
            {
                return groupHeaderHistoryVisible;
            }

            set
            {
                if (groupHeaderHistoryVisible == value)
                {
                    return;
                }

                groupHeaderHistoryVisible = value;
                // ListViewCellBackgroundColor is computed from this flag, so its change is raised
                // first, before the change for the flag itself.
                OnPropertyChanged(new PropertyChangedEventArgs("ListViewCellBackgroundColor"));
                OnPropertyChanged(new PropertyChangedEventArgs("GroupHeaderHistoryVisible"));
            }
        }

        public double GroupHeightRequest
        {
            get
            {
                return groupHeightRequest;
            }

            set
            {
                if (groupHeightRequest == value)
                {
                    return;
                }

                groupHeightRequest = value;
                OnPropertyChanged(new PropertyChangedEventArgs("GroupHeightRequest"));
            }
        }

        public int PaymentsRemaining
        {
            get
            {
                return paymentsRemaining;
            }

            set
            {
                if (paymentsRemaining == value)
                {
                    return;
                }

                paymentsRemaining = value;
                // PaymentsRemainingText is computed from this count, so its binding is notified
                // too.
                OnPropertyChanged(new PropertyChangedEventArgs("PaymentsRemainingText"));
                OnPropertyChanged(new PropertyChangedEventArgs("PaymentsRemaining"));
            }
        }

        /// <summary>
        /// The history group, whose flag is true, gets white. Any other group gets
        /// TranferBackgroundColor.
        /// </summary>
        public Color ListViewCellBackgroundColor => GroupHeaderHistoryVisible ? Color.FromHex(ColorResources.White) : Color.FromHex(ColorResources.TranferBackgroundColor);


        public decimal TotalPaymentsRemaining
        {
            get
            {
                return totalPaymentsRemaining;
            }

            set
            {
                // decimal.Equals compares numeric value regardless of scale, so setting 1.00 after
                // 1.0 raises nothing.
                if (decimal.Equals(totalPaymentsRemaining, value))
                {
                    return;
                }

                totalPaymentsRemaining = value;
                OnPropertyChanged(new PropertyChangedEventArgs("TotalPaymentsRemainingText"));
                OnPropertyChanged(new PropertyChangedEventArgs("TotalPaymentsRemaining"));
            }
        }

        /// <summary>
        /// A count of 3 gives the PendingPayments text followed by " (3)". A count of zero or less
        /// gives the resource text alone.
        /// </summary>
        public string PaymentsRemainingText => (PaymentsRemaining >0 ? string.Format("{0} ({1})", TransfersResources.PendingPayments, PaymentsRemaining)
            : TransfersResources.PendingPayments);

        /// <summary>
        /// Only a positive total is shown. Zero gives an empty string, which is the case for
        /// history and for a scheduled group with no payments.
        /// </summary>
        public string TotalPaymentsRemainingText => TotalPaymentsRemaining > 0.0M ? CurrencyFormatter.ToCurrency(TotalPaymentsRemaining) : string.Empty;
    }
}

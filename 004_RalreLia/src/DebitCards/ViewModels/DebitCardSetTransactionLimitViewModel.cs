/*
 * Holds the state for entering a per-transaction dollar limit. The entry's TextChanged handler
 * rolls back text that is not a dollar amount, and it enables the accept button for any non-blank
 * value other than a lone point. The accept button's enabled flag also switches its style and
 * background colour. ProcessApplyButton parses and range-checks DollarLimit, setting either an
 * error message or PerTransactionLimit.
 */
#region Using Statements

using System;
using System.Text.RegularExpressions;
using RalreLia.DebitCards.ViewCells;
using RalreLia.DebitCards.Views;
using RalreLia.Services;
using Xamarin.Forms;

#endregion

namespace RalreLia.DebitCards.ViewModels
{
    public class DebitCardSetTransactionLimitViewModel : BaseDebitCardViewModel
    {
        #region Fields

        private Style _AcceptButtonStyle;
        private Color _AcceptButtonBackgroundColor;
        private string _DollarLimit;
        private string _DollarLimitErrorText;
        private bool _IsAcceptButtonEnabled;
        private bool _IsDollarLimitErrorTextVisible;
        private decimal? _PerTransactionLimit;

        #endregion

        #region Properties

        public string DollarLimit
        {
            get => _DollarLimit;
            set
            {
                if (string.Equals(_DollarLimit, value, StringComparison.Ordinal)) return;
                _DollarLimit = value;
                OnPropertyChanged();
            }
        }

        public string DollarLimitErrorText
        {
            get => _DollarLimitErrorText;
            set
            {
                if (string.Equals(_DollarLimitErrorText, value, StringComparison.Ordinal)) return;
                _DollarLimitErrorText = value;
                IsDollarLimitErrorTextVisible = !string.IsNullOrEmpty(_DollarLimitErrorText);
                OnPropertyChanged();
            }
        }

        public bool IsDollarLimitErrorTextVisible
        {
            get => _IsDollarLimitErrorTextVisible;
            set
            {
                if (_IsDollarLimitErrorTextVisible == value) return;
                _IsDollarLimitErrorTextVisible = value;
                OnPropertyChanged();
            }
        }

        public decimal? PerTransactionLimit
        {
            get => _PerTransactionLimit;
            set
            {
                // Clearing the limit to null also empties DollarLimit; a non-null value leaves the
                // text unchanged.
                if (Equals(PerTransactionLimit, value)) return;
                _PerTransactionLimit = value;
                if (!value.HasValue) DollarLimit = string.Empty;
                OnPropertyChanged();
            }
        }

        public Color AcceptButtonBackgroundColor
        {
            get => _AcceptButtonBackgroundColor;
            set
            {
                if (_AcceptButtonBackgroundColor == value) return;
                _AcceptButtonBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public Style AcceptButtonStyle
        {
            get => _AcceptButtonStyle;
            set
            {
                if (Equals(_AcceptButtonStyle, value)) return;
                _AcceptButtonStyle = value;
                OnPropertyChanged();
            }
        }

        public bool IsAcceptButtonEnabled
        {
            get => _IsAcceptButtonEnabled;
            set
            {
                if (_IsAcceptButtonEnabled == value) return;
                _IsAcceptButtonEnabled = value;
                // Style and colour follow the enabled flag: green with white text when enabled,
                // and very light gray with the disabled label style otherwise.
                AcceptButtonStyle = value
                    ? StyleHelper.ApplyLabelAsButtonWhiteText
                    : StyleHelper.DisabledLabelAsButtonLabel;
                AcceptButtonBackgroundColor =
                    value ? StyleHelper.ButtonGreen : Color.FromHex(ColorResources.VeryVeryLightGray);
                OnPropertyChanged();
            }
        }

        #endregion

        #region CTOR

        public DebitCardSetTransactionLimitViewModel(INavigation nav, string _dollarLimit) : base(nav)
        {
            DollarLimit = _dollarLimit;
            // The button is enabled exactly when the initial text is non-blank, so here a lone
            // point still enables it.
            IsAcceptButtonEnabled = !string.IsNullOrWhiteSpace(_dollarLimit);
        }

        #endregion

        #region EventHandling

        #region SEntry fields

        public void SEntryField_TextChanged(object sender, TextChangedEventArgs e)
        {
            var sentry = (Entry)sender;
            if (e.NewTextValue != null && sentry.IsFocused)
            {
                var s = e.NewTextValue;
                ResetErrorText();
                // Accepts an optional dollar sign, up to six digits and up to two decimals, with
                // no comma stripping. For example, 123456.78 passes, while 1,000 or 1234567
                // restores the previous text.
                var monetaryNumberRegex = new Regex(@"^^\$?[0-9]{0,6}(\.[0-9]{0,2})?$");
                if (!monetaryNumberRegex.IsMatch(s)) sentry.Text = e.OldTextValue;
            }

            // This runs for every change, focused or not, so text set by code also updates the
            // button; a lone point keeps it disabled.
            IsAcceptButtonEnabled = !string.IsNullOrWhiteSpace(sentry.Text) && !sentry.Text.Equals(".");
        }

        #endregion

        #region

        public override void ResetErrorText()
        {
            DollarLimitErrorText = string.Empty;
        }

        /// <summary>
        /// Returns true only after storing a limit from 0.01 to 100000.00 inclusive. Each failure
        /// sets DollarLimitErrorText, which also shows the error label.
        /// </summary>
        public bool ProcessApplyButton()
        {
            // Blank text or a lone point is reported as missing data before any parsing.
            if (string.IsNullOrWhiteSpace(DollarLimit) || DollarLimit.Trim().Equals("."))
            {
                DollarLimitErrorText = DebitCardResources.LimitNoDataErrorText;
                return false;
            }

            try
            {
                // Convert.ToDecimal uses the current culture, so a culture-specific separator
                // can throw and fall to the no-data message.
                var s = Convert.ToDecimal(DollarLimit.Trim().TrimStart('$'));

                // Surrounding spaces and leading dollar signs are removed before parsing, so "
                // $25.50 " yields 25.50, while 0.00 fails this lower bound.
                if (s < .01m)
                {
                    DollarLimitErrorText = DebitCardResources.LimitErrorText;
                    return false;
                }

                // The upper bound is inclusive: 100000.00 is accepted, while 100000.01 gets the
                // exceeded message even though the entry pattern allows up to 999999.99.
                if (s > 100000.00m)
                {
                    DollarLimitErrorText = DebitCardResources.LimitExceededErrorText;
                    return false;
                }

                PerTransactionLimit = s;
                return true;
            }
            catch
            {
                // Any exception from the parse or the checks above is reported with the
                // missing-data message.
                DollarLimitErrorText = DebitCardResources.LimitNoDataErrorText;
                return false;
            }
        }

        #endregion

        #endregion
    }
}

/*
 * Holds the state for editing a selected debit card's dollar limit. The constructor pre-fills the
 * limit text from the card's existing restriction, if there is one. The text setter enables the
 * apply button whenever the text is not blank. The entry's TextChanged handler clears any error
 * and rolls back edits that are not a dollar amount, and the error-text setter keeps the error
 * label's visibility in step with the message.
 */
#region Using Statements

using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using RalreLia.DebitCards.ViewCells;
using RalreLia.Services;
using Xamarin.Forms;

#endregion

namespace RalreLia.DebitCards.ViewModels
{
    public class DebitCardDollarLimitViewModel : BaseDebitCardViewModel
    {
        #region Fields

        private ICommand _ApplyLimitCommand;
        private string _DollarLimit;
        private string _DollarLimitErrorText;
        private bool _IsApplyButtonEnabled;
        private bool _IsDollarLimitErrorTextVisible;
        private UserDebitCards _SelectedCard;

        #endregion

        #region Properties

        public UserDebitCards SelectedCard
        {
            get => _SelectedCard;
            set
            {
                if (Equals(_SelectedCard, value)) return;
                _SelectedCard = value;
                OnPropertyChanged();
            }
        }

        public ICommand ApplyLimitCommand
        {
            get => _ApplyLimitCommand;
            set
            {
                if (Equals(_ApplyLimitCommand, value)) return;
                _ApplyLimitCommand = value;
                OnPropertyChanged();
            }
        }

        public bool IsApplyButtonEnabled
        {
            get => _IsApplyButtonEnabled;
            set
            {
                if (_IsApplyButtonEnabled == value) return;
                _IsApplyButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        public string DollarLimit
        {
            get => _DollarLimit;
            set
            {
                if (string.Equals(_DollarLimit, value, StringComparison.Ordinal)) return;
                _DollarLimit = value;
                // Any non-blank text enables the apply button; the format itself is checked only
                // by the TextChanged handler.
                IsApplyButtonEnabled = !string.IsNullOrWhiteSpace(value);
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
                // An empty or null message hides the error label, so ResetErrorText alone is
                // enough to hide it.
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

        #endregion

        #region CTOR

        public DebitCardDollarLimitViewModel(INavigation nav, UserDebitCards selectedCard) : base(nav)
        {
            SelectedCard = selectedCard;
            // This is set before DollarLimit, whose setter turns the button back on when an
            // existing limit is formatted into the field.
            IsApplyButtonEnabled = false;
            // SelectedCard, its Card and its Restrictions must be non-null here. Only Limit may be
            // absent, which leaves the field empty and the button off.
            if (SelectedCard.Card.Restrictions.Limit.HasValue)
                DollarLimit = SelectedCard.Card.Restrictions.Limit.Value.ToCurrency();
            ApplyLimitCommand = new Command(ApplyLimitCommand_Clicked);
        }

        #endregion

        #region Eventhandling

        public override void ResetErrorText()
        {
            DollarLimitErrorText = string.Empty;
        }

        #region SEntry fields

        public void SEntryField_TextChanged(object sender, TextChangedEventArgs e)
        {
            var sentry = (Entry)sender;
            // Only edits made while the entry has focus are checked; text set while it is
            // unfocused is left as it is.
            if (e.NewTextValue != null && sentry.IsFocused)
            {
                var s = e.NewTextValue;
                ResetErrorText();
                var monetaryNumberRegex = new Regex(@"^^\$?[0-9]{0,7}(\.[0-9]{0,2})?$");
                // Commas are stripped before matching, and the pattern allows an optional dollar
                // sign, up to seven digits and up to two decimals. For example, $1,234,567.89
                // passes as $1234567.89, while 12345678 or 1.234 restores the previous text.
                if (!monetaryNumberRegex.IsMatch(s.Replace(",", string.Empty))) sentry.Text = e.OldTextValue;
            }
        }

        #endregion

        #region

        private void ApplyLimitCommand_Clicked()
        {
        }

        #endregion

        #endregion
    }
}

/*
 * Applies the same four-digit check as the first SSN entry screen, reusing SerialNumber and Field.
 * On success it broadcasts "InSSNValid" instead of "SSNValid", so a separate subscriber handles a
 * repeat entry. The only constructor takes an INavigation, so the base InitVM always runs and
 * Cancel and Done are always wired.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    public class InvalidSSNEntryViewModel : BaseCreditScoreViewModel
    {
        #region Variables
        private SerialNumber _social;
        private bool _ErrorMessageVisiliby;
        private ICommand _onValidationCommand;
        private bool _isSSNEntered;
        #endregion

        #region Properties
        public SerialNumber Social
        {
            get => _social;

            set
            {
                if (object.Equals(_social, value))
                    return;

                _social = value;

                OnPropertyChanged();
            }
        }

        public bool ErrorMessageVisiliby
        {
            get => _ErrorMessageVisiliby;
            set
            {
                if (_ErrorMessageVisiliby == value)
                    return;

                _ErrorMessageVisiliby = value;
                OnPropertyChanged();
            }
        }

        public ICommand OnValidationCommand
        {
            get => _onValidationCommand;
            set
            {
                if (object.Equals(_onValidationCommand, value))
                    return;

                _onValidationCommand = value;
                OnPropertyChanged();
            }
        }

        public bool IsSSNEntered
        {
            get => _isSSNEntered;
            set
            {
                if (_isSSNEntered == value)
                    return;

                _isSSNEntered = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Constructor
        public InvalidSSNEntryViewModel(INavigation nav) : base(nav)
        {
            IsSSNEntered = false;
            Social = new SerialNumber();
            // The command parameter is unused; validation reads only Social.SSN.Number.
            OnValidationCommand = new Command((obj) =>
            {
                // The message is set before the flag, so a view that shows the error on IsNotValid
                // already has the matching text.
                Social.SSN.NotValidMessageError = CreditScoreResources.ScoreTrackerSSNRequiredText;
                // Whitespace-only text is flagged here but is not empty, so the digit check below
                // replaces the message with the four-digit one.
                Social.SSN.IsNotValid = string.IsNullOrWhiteSpace(Social.SSN.Number);

                if (string.IsNullOrEmpty(Social.SSN.Number))
                {
                    Social.SSN.NotValidMessageError = CreditScoreResources.ScoreTrackerSSNRequiredText;
                    Social.SSN.IsNotValid = true;
                    return;
                }
                else
                {
                    // Exactly four digit characters, e.g. "0042" passes and
                    // "42" fails.
                    if (Social.SSN.Number.Length != 4 || !int.TryParse(Social.SSN.Number, NumberStyles.None, CultureInfo.InvariantCulture, out int result))
                    {
                        Social.SSN.NotValidMessageError = CreditScoreResources.ScoreTrackerSSN4DigitsText;
                        Social.SSN.IsNotValid = true;
                        return;
                    }
                }

                // Reached only when both checks pass; it clears an error shown by an earlier
                // failed attempt.
                Social.SSN.IsNotValid = false;
                IsSSNEntered = true;
                // A subscriber must use object as the sender type and this exact name to receive
                // the success notice.
                MessagingCenter.Send<object>(this, "InSSNValid");
            });
        }
        #endregion
    }
}

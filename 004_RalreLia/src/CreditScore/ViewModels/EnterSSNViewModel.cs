/*
 * Validates a four-digit SSN entry. SerialNumber wraps one Field, and Field holds the typed text
 * together with the validity flag and message the view binds to, each raising PropertyChanged on
 * change. EnterSSNViewModel creates a fresh SerialNumber and a validation command. On success the
 * command clears the error, sets IsSSNEntered and broadcasts "SSNValid" through MessagingCenter so
 * a subscriber can continue. ErrorMessageVisiliby is not set anywhere in this class.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    public class SerialNumber : INotifyPropertyChanged
    {
        public SerialNumber()
        {
        }

        /// <summary>
        /// Field does not override Equals, so assigning any different instance notifies, even one
        /// holding the same values.
        /// </summary>
        public Field SSN
        {
            get => _SSN;

            set
            {
                if (object.Equals(_SSN, value))
                    return;

                _SSN = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Created eagerly, so SSN is non-null unless a caller assigns null.
        /// </summary>
        private Field _SSN = new Field();

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }

    
    public class Field : INotifyPropertyChanged
    {
        private string _Number;
        private bool _isNotValid;
        private string _NotValidMessageError;

        public string Number
        {
            get => _Number;
            set
            {
                // Ordinal comparison, so a change in letter case still counts as a change; null to
                // null raises nothing.
                if (string.Equals(_Number, value, System.StringComparison.Ordinal))
                    return;

                _Number = value;
                OnPropertyChanged();
            }
        }

        public bool IsNotValid
        {
            get => _isNotValid;

            set
            {
                if (_isNotValid == value)
                    return;

                _isNotValid = value;

                OnPropertyChanged();
            }
        }

        public string NotValidMessageError
        {
            get => _NotValidMessageError;
            set
            {
                if (string.Equals(_NotValidMessageError, value, System.StringComparison.Ordinal))
                    return;

                _NotValidMessageError = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class EnterSSNViewModel : BaseCreditScoreViewModel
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
        public EnterSSNViewModel(INavigation nav) : base(nav)
        {
            IsSSNEntered = false;
            Social = new SerialNumber();
            // The command parameter is ignored; only Social.SSN.Number is checked.
            OnValidationCommand = new Command((obj) =>
            {
                Social.SSN.NotValidMessageError = CreditScoreResources.ScoreTrackerSSNRequiredText;
                // Whitespace-only input is flagged here. It is not empty, so it falls through to
                // the digit check, which rejects it with the four-digit message: "    " has length
                // 4 but fails to parse.
                Social.SSN.IsNotValid = string.IsNullOrWhiteSpace(Social.SSN.Number);

                if (string.IsNullOrEmpty(Social.SSN.Number))
                {
                    Social.SSN.NotValidMessageError = CreditScoreResources.ScoreTrackerSSNRequiredText;
                    Social.SSN.IsNotValid = true;
                    return;
                }
                else
                {
                    // NumberStyles.None allows no sign, whitespace or separators, so only four
                    // plain digits pass. For example, "-123" and "12 4" both have length 4 but
                    // fail to parse.
                    if (Social.SSN.Number.Length != 4 || !int.TryParse(Social.SSN.Number, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out int result))
                    {
                        Social.SSN.NotValidMessageError = CreditScoreResources.ScoreTrackerSSN4DigitsText;
                        Social.SSN.IsNotValid = true;
                        return;
                    }
                }

                // Reached only after both checks pass, so it clears any error left from an earlier
                // attempt.
                Social.SSN.IsNotValid = false;
                IsSSNEntered = true;
                // The sender is typed as object, so a subscriber must subscribe with object and
                // this exact message name to receive it.
                MessagingCenter.Send<object>(this, "SSNValid");
            });
        }
        #endregion
    }
}

/*
 * Holds the state of a change-password screen: the current, new and confirm password texts, one
 * error message per field, and one flag per field that marks it invalid. Each message setter also
 * sets its matching flag, so validation code only has to assign messages. Bound views then receive
 * both the message and the invalid state through the change events raised by the base class. Every
 * setter ignores a value that is ordinally equal to the stored one, so assigning the same text
 * again raises no event.
 */
using System;

namespace RalreLia.Authentication.ForgotPassword
{
    public class ChangePasswordChallengeAndFeatureViewModel : ForgotPasswordBaseViewModel
    {
        #region View Model Input Validations Error Messages
        /// <summary>
        /// Backing field for the new-password error. It is null until first assigned, and null,
        /// empty and whitespace-only values all count as no error.
        /// </summary>
        private string _NotValidMessageError;
        private string _ConfirmPasswordNotValidMessageError;
        private string _CurrentPasswordNotValidMessageError;
        public string NotValidMessageError
        {
            get
            {
                return _NotValidMessageError;
            }
            set
            {
                // The comparison is ordinal, so a change only in letter case still counts as new
                // and raises the event. Null and empty also differ here, so going from null to an
                // empty string raises the message event while the flag stays false.
                if (string.Equals(_NotValidMessageError, value, StringComparison.Ordinal))
                {
                    return;
                }
                _NotValidMessageError = value;
                OnPropertyChanged(nameof(NotValidMessageError));
                // The flag follows the message after the message's own event. A message such as
                // "Too short" sets IsNewPasswordInValid to true, and clearing it to null, empty or
                // spaces sets it to false.
                IsNewPasswordInValid = (!string.IsNullOrWhiteSpace(value));
            }
        }
        public string ConfirmPasswordNotValidMessageError
        {
            get
            {
                return _ConfirmPasswordNotValidMessageError;
            }
            set
            {
                if (string.Equals(_ConfirmPasswordNotValidMessageError, value, StringComparison.Ordinal))
                {
                    return;
                }
                _ConfirmPasswordNotValidMessageError = value;
                OnPropertyChanged(nameof(ConfirmPasswordNotValidMessageError));
                // Same rule as NotValidMessageError, applied to the confirm field's flag: any
                // non-blank message marks the field invalid.
                IsConfirmPasswordInValid = (!string.IsNullOrWhiteSpace(value));
            }
        }
        public string CurrentPasswordNotValidMessageError
        {
            get
            {
                return _CurrentPasswordNotValidMessageError;
            }
            set
            {
                if (string.Equals(_CurrentPasswordNotValidMessageError, value, StringComparison.Ordinal))
                {
                    return;
                }
                _CurrentPasswordNotValidMessageError = value;
                OnPropertyChanged(nameof(CurrentPasswordNotValidMessageError));
                // Same rule again for the current-password field: a blank or null message sets
                // IsCurrentPasswordInValid back to false.
                IsCurrentPasswordInValid = (!string.IsNullOrWhiteSpace(value));
            }
        }
        #endregion

        #region Screen Data Variables
        /// <summary>
        /// Raw text of the three password entries. Nothing in this class compares or validates
        /// them; their setters only store the value and notify.
        /// </summary>
        private string _CurrentPasswordText;
        private string _NewPasswordText;
        private string _ConfirmPasswordText;
        public string CurrentPasswordText
        {
            get
            {
                return _CurrentPasswordText;
            }
            set
            {
                if (string.Equals(_CurrentPasswordText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _CurrentPasswordText = value;
                OnPropertyChanged(nameof(CurrentPasswordText));
            }
        }

        public string NewPasswordText
        {
            get
            {
                return _NewPasswordText;
            }
            set
            {
                if (string.Equals(_NewPasswordText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _NewPasswordText = value;
                OnPropertyChanged(nameof(NewPasswordText));
            }
        }

        public string ConfirmPasswordText
        {
            get
            {
                return _ConfirmPasswordText;
            }
            set
            {
                if (string.Equals(_ConfirmPasswordText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _ConfirmPasswordText = value;
                OnPropertyChanged(nameof(ConfirmPasswordText));
            }
        }
        #endregion

        #region UI Controls Binding Properties
        private bool _IsNewPasswordInvalid;
        private bool _IsConfirmPasswordInvalid;
        private bool _IsCurrentPasswordInvalid;
        public bool IsNewPasswordInValid
        {
            get { return _IsNewPasswordInvalid; }
            set
            {
                // This guard stops a message update that leaves validity unchanged from raising a
                // second notification for the flag. For example, replacing one error text with
                // another keeps the flag true, so no flag event is raised.
                if (_IsNewPasswordInvalid == value)
                    return;
                _IsNewPasswordInvalid = value;
                OnPropertyChanged(nameof(IsNewPasswordInValid));
            }
        }

        public bool IsConfirmPasswordInValid
        {
            get { return _IsConfirmPasswordInvalid; }
            set
            {
                if (_IsConfirmPasswordInvalid == value)
                    return;
                _IsConfirmPasswordInvalid = value;
                OnPropertyChanged(nameof(IsConfirmPasswordInValid));
            }
        }

        public bool IsCurrentPasswordInValid
        {
            get { return _IsCurrentPasswordInvalid; }
            set
            {
                if (_IsCurrentPasswordInvalid == value)
                    return;
                _IsCurrentPasswordInvalid = value;
                OnPropertyChanged(nameof(IsCurrentPasswordInValid));
            }
        }
        #endregion
    }
}

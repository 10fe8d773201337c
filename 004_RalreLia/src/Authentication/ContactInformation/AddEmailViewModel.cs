/*
 * Backs a form for adding or editing one customer email address through bindable properties whose
 * setters raise PropertyChanged only when the value actually changes. A three-state checkbox value
 * (true, false or null) is mirrored into three boolean flags by SetCheckBoxImage, and
 * AcceptTapCommand flips it. SetEmailEditState configures the form from the number of existing
 * emails and an optional existing address, and it ends by clearing IsModified so that the initial
 * values do not count as user edits. IsEmailEnteredValid checks the address text and, on failure,
 * fills in the error text and invalid flag through SignalError.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Core.Contacts.vNext;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Authentication.ContactInformation
{
    public class AddEmailViewModel : INotifyPropertyChanged
    {
        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Implementation of the properties

        public ICommand AcceptTapCommand
        {
            get => _acceptTapCommand;
            set
            {
                if (Equals(_acceptTapCommand, value))
                {
                    return;
                }

                _acceptTapCommand = value;
                OnPropertyChanged();
            }
        }

        public string EMailAddressText
        {
            get => _eMailAddressText;
            set
            {
                if (string.Equals(_eMailAddressText, value, StringComparison.Ordinal))
                {
                    return;
                }

                if (!string.IsNullOrEmpty(value))
                {
                    IsModified = true;
                }
                _eMailAddressText = value.Trim();
                OnPropertyChanged();
                IsEmailInValid = false;
                EmailErrorText = string.Empty;
            }
        }

        /// <summary>
        /// Unlike the address, the nickname is stored untrimmed; only a non-empty value marks the
        /// form as modified.
        /// </summary>
        public string EMailNickNameText
        {
            get => _eMailNickNameText;
            set
            {
                if (string.Equals(_eMailNickNameText, value, StringComparison.Ordinal))
                {
                    return;
                }

                if (!string.IsNullOrEmpty(value))
                {
                    IsModified = true;
                }

                _eMailNickNameText = value;
                OnPropertyChanged();
            }
        }

        public bool IsEmailInValid
        {
            get => _isEmailInValid;
            set
            {
                if (_isEmailInValid == value)
                {
                    return;
                }
                _isEmailInValid = value;
                OnPropertyChanged();
            }
        }

        public string EmailErrorText
        {
            get => _emailErrorText;
            set
            {
                if (string.Equals(_emailErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _emailErrorText = value;
                OnPropertyChanged();
            }
        }

        public Style DeleteEmailButtonStyle
        {
            get => _deleteEmailButtonStyle;
            set
            {
                if (Equals(_deleteEmailButtonStyle, value))
                {
                    return;
                }

                _deleteEmailButtonStyle = value;
                OnPropertyChanged();
            }
        }

        public bool IsEmailEditable
        {
            get => _isEmailEditable;
            set
            {
                if (_isEmailEditable == value)
                {
                    return;
                }

                _isEmailEditable = value;
                OnPropertyChanged();
            }
        }

        public bool IsCannotDeleteEmailMessageVisible
        {
            get => _isCannotDeleteEmailMessageVisible;
            set
            {
                if (_isCannotDeleteEmailMessageVisible == value)
                {
                    return;
                }

                _isCannotDeleteEmailMessageVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Nullable bool ToString yields "True" or "False", or an empty string when checkBoxState
        /// is null. No change notification is raised for this property when checkBoxState changes.
        /// </summary>
        public string CheckBoxImageState => checkBoxState.ToString();

        public bool IsCheckboxEmpty
        {
            get => _isCheckboxEmpty;
            set
            {
                if (_isCheckboxEmpty == value)
                {
                    return;
                }

                _isCheckboxEmpty = value;
                OnPropertyChanged();
            }
        }

        public bool IsCheckboxGreen
        {
            get => _isCheckboxGreen;
            set
            {
                if (_isCheckboxGreen == value)
                {
                    return;
                }

                _isCheckboxGreen = value;
                OnPropertyChanged();
            }
        }

        public bool IsCheckboxGrey
        {
            get => _isCheckboxGrey;
            set
            {
                if (_isCheckboxGrey == value)
                {
                    return;
                }

                _isCheckboxGrey = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Implementation of the fields

        /// <summary>
        /// This is a plain public field, so changes to it never raise PropertyChanged. It is set by
        /// non-empty text edits and by checkbox taps, and cleared at the end of SetEmailEditState.
        /// </summary>
        public bool IsModified;
        ICommand _acceptTapCommand;

        string _eMailAddressText;
        string _eMailNickNameText;
        bool _isEmailInValid;
        string _emailErrorText;
        Style  _deleteEmailButtonStyle = StyleHelper.ActionGreyButtonLabel;
        bool _isEmailEditable;
        bool _isCannotDeleteEmailMessageVisible;
        bool _isCheckboxEmpty=true;
        bool _isCheckboxGreen;
        bool _isCheckboxGrey;
        /// <summary>
        /// true means ticked and false means empty. null selects the grey state, which
        /// SetEmailEditState uses together with removing AcceptTapCommand.
        /// </summary>
        public bool? checkBoxState = false;

        readonly EMailValidationHelper _eMailValidationHelper = new EMailValidationHelper();

        #endregion

        #region Constructors

        public AddEmailViewModel() => AcceptTapCommand = new Command(AcceptTapCommandExecuted);

        #endregion

        #region Implementation of the events handlers

        /// <summary>
        /// Negating a null bool? gives null, so a tap in the grey state leaves it grey, although
        /// the form still counts as modified.
        /// </summary>
        void AcceptTapCommandExecuted(object obj)
        {
            checkBoxState = !checkBoxState;
            SetCheckBoxImage();
            IsModified = true;
        }

        #endregion

        #region Implementation of the methods

        /// <summary>
        /// Exactly one flag ends up true: Green for true, Empty for false, Grey for null. The three
        /// setters already notify when their value changes, and the explicit calls below raise all
        /// three again even when nothing changed.
        /// </summary>
        void SetCheckBoxImage()
        {
            if (checkBoxState != null)
            {
                IsCheckboxGrey = false;

                if ((bool)checkBoxState)
                {
                    IsCheckboxEmpty = false;
                    IsCheckboxGreen = true;
                }
                else
                {
                    IsCheckboxEmpty = true;
                    IsCheckboxGreen = false;
                }
            }
            else
            {
                IsCheckboxGrey = true;
                IsCheckboxEmpty = false;
                IsCheckboxGreen = false;
            }

            OnPropertyChanged(nameof(IsCheckboxEmpty));
            OnPropertyChanged(nameof(IsCheckboxGreen));
            OnPropertyChanged(nameof(IsCheckboxGrey));
        }

        /// <summary>
        /// Empty text yields the required-field error. Because of the short-circuit ||, SignalError
        /// runs only for Invalid. Any other validation result returns true and leaves the error
        /// state untouched.
        /// </summary>
        public bool IsEmailEnteredValid()
        {
            var result = _eMailValidationHelper.IsEmailEnteredValid(EMailAddressText);
            if (result == EMailValidationHelper.EMailValidation.Empty)
            {
                return SignalError(PreferencesResources.EmailAddressRequiredErrorText);
            }

            return result != EMailValidationHelper.EMailValidation.Invalid ||
                   SignalError(PreferencesResources.EmailAddressInvalidText);
        }

        /// <summary>
        /// Always returns false, so callers can return its result directly as the failed-validation
        /// outcome.
        /// </summary>
        bool SignalError(string sError)
        {
            EmailErrorText = sError;
            IsEmailInValid = true;
            return false;
        }

        /// <summary>
        /// With no existing address, the form is not editable. It starts ticked with the tap
        /// command removed when there are no emails yet, otherwise unticked. With an existing
        /// address, its text and tag are loaded. If it is the only email, the checkbox goes grey,
        /// tapping is disabled, the cannot-delete message shows and the delete button stays grey.
        /// Otherwise the checkbox follows IsPrimary, where null counts as false, and the delete
        /// button turns red.
        /// </summary>
        public void SetEmailEditState(EmailCount _numEmail, IEmailAddress _CustomerEmailAddress = null)
        {
            if (_CustomerEmailAddress == null)
            {
                IsEmailEditable = false;
                IsCannotDeleteEmailMessageVisible = false;
                if (_numEmail == EmailCount.No_Email)
                {
                    checkBoxState = true;
                    AcceptTapCommand = null;
                }
                else
                {
                    checkBoxState = false;
                }
                SetCheckBoxImage();

            }
            else
            {
                IsEmailEditable = true;
                // These assignments go through the setters and will normally set IsModified, which
                // is why it is reset at the end.
                EMailAddressText = _CustomerEmailAddress.Address;
                EMailNickNameText = _CustomerEmailAddress.Tag;
                if (_numEmail == EmailCount.One_Email)
                {
                    checkBoxState = null;
                    SetCheckBoxImage();
                    AcceptTapCommand = null;
                    IsCannotDeleteEmailMessageVisible = true;
                    DeleteEmailButtonStyle = StyleHelper.ActionGreyButtonLabel;
                }
                else
                {
                    // IsPrimary may be null, and ?? false keeps the checkbox out of the grey state
                    // in that case.
                    checkBoxState = _CustomerEmailAddress.IsPrimary ?? false;
                    SetCheckBoxImage();
                    IsCannotDeleteEmailMessageVisible = false;
                    DeleteEmailButtonStyle = StyleHelper.ActionRedButtonLabel;
                }
            }
            // Reset last because the text assignments above may have set IsModified, so a freshly
            // configured form always starts as unmodified.
            IsModified = false;
        }
        #endregion
    }
}

/*
 * Holds the state of the add/edit contact form: entered texts, per-field error texts and invalid
 * flags, and which contact method is shown. Each text setter sets IsModified and clears that
 * field's error, so an error goes away as soon as the user edits the field. VerifyInput checks the
 * required fields, then checks either the phone pair or the email pair, depending on
 * IsMobilePhonesVisible. It fills the error properties and returns true when any check failed. The
 * phone and email error-text setters also drive their invalid flags, so setting the message alone
 * is enough.
 */
using System;
using RalreLia.Helpers;


namespace RalreLia.SendMoney.ViewModels
{
    /// <summary>
    /// Every setter returns early on an equal value (ordinal for strings) and raises
    /// PropertyChanged only on a real change.
    /// </summary>
    public class SendMoneyAddEditContactViewModel : System.ComponentModel.INotifyPropertyChanged
    {

        private string _headerText;
        private string _titleText;
        private bool _isFirstNameInValid;
        private string _firstNameErrorText;
        private bool _isLastNameInValid;
        private string _lastNameErrorText;
        private bool _isPhoneNumberInValid;
        private string _phoneNumberErrorText;
        private string _phoneNumberDigits;
        private bool _isEMailInValid;
        private string _emailErrorText;
        private bool _isSecurityQuestionInValid;
        private string _securityQuestionErrorText;
        private bool _isSecurityAnswerInValid;
        private string _securityAnswerErrorText;

        /// <summary>
        /// Public field with no change notification; set by text edits and reset only in the
        /// constructor.
        /// </summary>
        public bool IsModified = false;
        private bool _isEMailsVisible;
        private bool _isMobilePhonesVisible;
        /// <summary>
        /// Each instance has its own validation helpers, used only by VerifyInput.
        /// </summary>
        private readonly PhoneValidationHelper _phoneValidationHelper = new PhoneValidationHelper();
        private readonly EMailValidationHelper _eMailValidationHelper = new EMailValidationHelper();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string HeaderText

        {
            get { return _headerText; }

            set

            {

                if (string.Equals(_headerText, value, StringComparison.Ordinal))

                {

                    return;

                }

                _headerText = value;

                OnPropertyChanged();

            }

        }

        public string TitleText

        {
            get { return _titleText; }

            set

            {

                if (string.Equals(_titleText, value, StringComparison.Ordinal))

                {

                    return;

                }

                _titleText = value;

                OnPropertyChanged();

            }

        }

        public bool IsFirstNameInValid

        {

            get { return _isFirstNameInValid; }

            set

            {

                if (_isFirstNameInValid == value)

                {

                    return;

                }

                _isFirstNameInValid = value;

                OnPropertyChanged();

            }

        }
        public string FirstNameErrorText

        {

            get { return _firstNameErrorText; }

            set

            {

                if (string.Equals(_firstNameErrorText, value, StringComparison.Ordinal))

                {

                    return;

                }

                _firstNameErrorText = value;

                OnPropertyChanged();

            }

        }

        public bool IsLastNameInValid

        {
            get { return _isLastNameInValid; }

            set

            {

                if (_isLastNameInValid == value)

                {

                    return;

                }

                _isLastNameInValid = value;

                OnPropertyChanged();

            }

        }
        public string LastNameErrorText

        {
            get { return _lastNameErrorText; }

            set

            {

                if (string.Equals(_lastNameErrorText, value, StringComparison.Ordinal))

                {

                    return;

                }

                _lastNameErrorText = value;

                OnPropertyChanged();

            }
        }
        public bool IsPhoneNumberInValid

        {
            get { return _isPhoneNumberInValid; }

            set

            {

                if (_isPhoneNumberInValid == value)

                {

                    return;

                }

                _isPhoneNumberInValid = value;

                OnPropertyChanged();

            }

        }
        public string PhoneNumberErrorText

        {
            get
            {
                return _phoneNumberErrorText;
            }

            set

            {

                if (string.Equals(_phoneNumberErrorText, value, StringComparison.Ordinal))

                {

                    return;

                }

                // Any non-blank message marks the phone as invalid, and an empty or null one
                // clears the flag. VerifyInput relies on this because it never sets
                // IsPhoneNumberInValid directly.
                IsPhoneNumberInValid = !string.IsNullOrWhiteSpace(value);

                _phoneNumberErrorText = value;

                OnPropertyChanged();

            }

        }

        /// <summary>
        /// Emptied at the start of each phone check and filled only when both entries pass and
        /// match, so an empty value means the last check did not succeed.
        /// </summary>
        public string PhoneNumberDigits

        {

            get { return _phoneNumberDigits; }

            set

            {

                if (string.Equals(_phoneNumberDigits, value, StringComparison.Ordinal))

                {

                    return;

                }

                _phoneNumberDigits = value;

                OnPropertyChanged();

            }

        }
        public bool IsEMailInValid

        {
            get { return _isEMailInValid; }

            set

            {

                if (_isEMailInValid == value)

                {

                    return;

                }

                _isEMailInValid = value;

                OnPropertyChanged();

            }

        }
        public string EMailErrorText

        {
            get
            {
                return _emailErrorText;
            }

            set

            {
                if (string.Equals(_emailErrorText, value, StringComparison.Ordinal))

                {

                    return;

                }

                // Same rule as the phone error: the message alone decides IsEMailInValid.
                IsEMailInValid = !string.IsNullOrWhiteSpace(value);

                _emailErrorText = value;

                OnPropertyChanged();

            }

        }
        public bool IsSecurityQuestionInValid

        {
            get { return _isSecurityQuestionInValid; }

            set

            {

                if (_isSecurityQuestionInValid == value)

                {

                    return;

                }

                _isSecurityQuestionInValid = value;

                OnPropertyChanged();

            }

        }
        public string SecurityQuestionErrorText

        {
            get { return _securityQuestionErrorText; }

            set

            {

                if (string.Equals(_securityQuestionErrorText, value, StringComparison.Ordinal))

                {

                    return;

                }

                _securityQuestionErrorText = value;

                OnPropertyChanged();

            }
        }
        public bool IsSecurityAnswerInValid

        {
            get { return _isSecurityAnswerInValid; }

            set

            {

                if (_isSecurityAnswerInValid == value)

                {

                    return;

                }

                _isSecurityAnswerInValid = value;

                OnPropertyChanged();

            }
        }
        public string SecurityAnswerErrorText

        {
            get { return _securityAnswerErrorText; }

            set

            {

                if (string.Equals(_securityAnswerErrorText, value, StringComparison.Ordinal))

                {

                    return;

                }

                _securityAnswerErrorText = value;

                OnPropertyChanged();

            }
        }

        /// <summary>
        /// IsEMailsVisible and IsMobilePhonesVisible are separate flags; VerifyInput reads only
        /// IsMobilePhonesVisible to choose between the phone check and the email check.
        /// </summary>
        public bool IsEMailsVisible

        {

            get { return _isEMailsVisible; }

            set

            {

                if (_isEMailsVisible == value)

                {

                    return;

                }

                _isEMailsVisible = value;

                OnPropertyChanged();

            }
        }

        public bool IsMobilePhonesVisible

        {

            get { return _isMobilePhonesVisible; }

            set

            {

                if (_isMobilePhonesVisible == value)

                {

                    return;

                }

                _isMobilePhonesVisible = value;

                OnPropertyChanged();

            }

        }

        private string _firstNameText;
        public string FirstNameText

        {

            get { return _firstNameText; }

            set

            {

                if (string.Equals(_firstNameText, value, StringComparison.Ordinal))

                {

                    return;

                }

                // Unlike the phone and email setters, any change marks the form modified, even
                // clearing the name to null or empty.
                IsModified = true;

                _firstNameText = value;

                OnPropertyChanged();

                // Editing clears the earlier error right away; VerifyInput sets it again only on
                // the next check.
                IsFirstNameInValid = false;

                FirstNameErrorText = string.Empty;

            }

        }
        private string _lastNameText;
        public string LastNameText

        {

            get { return _lastNameText; }

            set

            {

                if (string.Equals(_lastNameText, value, StringComparison.Ordinal))

                {

                    return;

                }

                IsModified = true;


                _lastNameText = value;

                OnPropertyChanged();

                IsLastNameInValid = false;

                LastNameErrorText = string.Empty;

            }

        }

        private string _phoneNumberText;
        public string PhoneNumberText

        {

            get { return _phoneNumberText; }

            set

            {

                if (string.Equals(_phoneNumberText, value, StringComparison.Ordinal))

                {

                    return;

                }

                // Clearing the field does not count as a modification; only a non-empty value sets
                // IsModified.
                if (!string.IsNullOrEmpty(value))

                {

                    IsModified = true;

                }

                // Null is kept as null; the stored value is trimmed, so a later assignment of the
                // untrimmed text is not equal and notifies again.
                _phoneNumberText = value?.Trim();

                OnPropertyChanged();

                // Both phone fields share one error message, so editing either entry clears the
                // error for the pair.
                PhoneNumberErrorText = string.Empty;

            }

        }
        private string _confirmPhoneNumberText;
        public string ConfirmPhoneNumberText

        {
            get { return _confirmPhoneNumberText; }

            set

            {

                if (string.Equals(_confirmPhoneNumberText, value, StringComparison.Ordinal))

                {

                    return;

                }

                if (!string.IsNullOrEmpty(value))

                {

                    IsModified = true;

                }

                // Trimmed like PhoneNumberText, so VerifyInput compares the two entries without
                // surrounding spaces.
                _confirmPhoneNumberText = value?.Trim();

                OnPropertyChanged();

                PhoneNumberErrorText = string.Empty;

            }

        }

        private string _eMailText;
        public string EMailText

        {
            get { return _eMailText; }

            set

            {

                if (string.Equals(_eMailText, value, StringComparison.Ordinal))

                {

                    return;

                }

                if (!string.IsNullOrEmpty(value))

                {

                    IsModified = true;

                }

                // Null is kept as null; the stored address has no surrounding spaces, which the
                // later equality check relies on.
                _eMailText = value?.Trim();

                OnPropertyChanged();

                IsEMailInValid = false;

                EMailErrorText = string.Empty;

            }
        }

        private string _confirmEmailText;
        /// <summary>
        /// Mirrors ConfirmPhoneNumberText for email and shares EMailErrorText with EMailText, so
        /// editing either entry clears the pair's error.
        /// </summary>
        public string ConfirmEMailText

        {
            get { return _confirmEmailText; }

            set

            {

                if (string.Equals(_confirmEmailText, value, StringComparison.Ordinal))

                {

                    return;

                }

                if (!string.IsNullOrEmpty(value))

                {

                    IsModified = true;

                }

                _confirmEmailText = value?.Trim();

                OnPropertyChanged();

                IsEMailInValid = false;

                EMailErrorText = string.Empty;

            }
        }

        private string _securityQuestionText;
        public string SecurityQuestionText

        {
            get { return _securityQuestionText; }

            set

            {

                if (string.Equals(_securityQuestionText, value, StringComparison.Ordinal))

                {

                    return;

                }

                // As with the names, any change, including clearing, sets IsModified.
                IsModified = true;

                _securityQuestionText = value;

                OnPropertyChanged();

                IsSecurityQuestionInValid = false;

                SecurityQuestionErrorText = string.Empty;

            }
        }

        private string _securityAnswerText;
        public string SecurityAnswerText

        {
            get
            {
                return _securityAnswerText;
            }

            set

            {

                if (string.Equals(_securityAnswerText, value, StringComparison.Ordinal))

                {

                    return;

                }

                IsModified = true;

                _securityAnswerText = value;

                OnPropertyChanged();

                IsSecurityAnswerInValid = false;

                SecurityAnswerErrorText = string.Empty;

            }

        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this without
        /// arguments.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts in add mode with the phone pair shown and the email pair hidden.
        /// </summary>
        public SendMoneyAddEditContactViewModel()
        {
            TitleText = AppResources.SendMoneyAddContactText;
            HeaderText = AppResources.SendMoneyAddContactHeaderText;

            IsMobilePhonesVisible = true;
            IsEMailsVisible = false;
            // Makes sure a new instance starts unmodified; none of the property sets above touch
            // IsModified.
            IsModified = false;
        }

        /// <summary>
        /// Returns true when at least one check failed, not when the input is valid. Earlier errors
        /// on fields that now pass are not cleared here; the text setters clear them.
        /// </summary>
        public bool VerifyInput()
        {
            var result = false;

            // The four required-field checks are independent, so one call can flag every empty
            // field at once.
            if (string.IsNullOrWhiteSpace(FirstNameText))

            {

                FirstNameErrorText = AppResources.SendMoneyFirstNameRequiredErrorText;
                IsFirstNameInValid = true;
                result = true;

            }

            if (string.IsNullOrWhiteSpace(LastNameText))

            {

                LastNameErrorText = AppResources.SendMoneyLastNameRequiredErrorText;
                IsLastNameInValid = true;
                result = true;

            }

            if (string.IsNullOrWhiteSpace(SecurityQuestionText))

            {

                SecurityQuestionErrorText = AppResources.SendMoneySecurityQuestionRequiredErrorText;
                IsSecurityQuestionInValid = true;
                result = true;

            }

            if (string.IsNullOrWhiteSpace(SecurityAnswerText))

            {

                SecurityAnswerErrorText = AppResources.SendMoneySecurityAnswerRequiredErrorText;
                IsSecurityAnswerInValid = true;
                result = true;

            }

            if (IsMobilePhonesVisible)

            {
                PhoneNumberDigits = string.Empty;

                // Both digit limits are 10, and the same 10 is put into the DigitsIncorrect
                // message below; digits receives the helper's extracted digits.
                PhoneValidationHelper.PhoneValidation validation = _phoneValidationHelper.IsPhoneNumberEnteredValid(PhoneNumberText, out string digits, 10, 10);

                if (validation == PhoneValidationHelper.PhoneValidation.Empty)

                {
                    PhoneNumberErrorText = AppResources.SendMoneyContactsMobilePhoneNumberRequiredErrorText;
                    result = true;

                }

                if (validation == PhoneValidationHelper.PhoneValidation.DigitsIncorrect)

                {

                    // Only one phone message is kept, so a later message in this method replaces
                    // this one.
                    PhoneNumberErrorText = string.Format(AppResources.SendMoneyContactsPhoneNumberNotEnoughDigitsEqualErrorText, 10);
                    result = true;

                }

                if (validation == PhoneValidationHelper.PhoneValidation.Valid)

                {
                    // Reuses validation and digits, so from here on both hold the confirm entry's
                    // result; the confirm entry is checked only when the first entry passed.
                    validation = _phoneValidationHelper.IsPhoneNumberEnteredValid(ConfirmPhoneNumberText, out digits, 10, 10);

                    if (validation == PhoneValidationHelper.PhoneValidation.Empty)

                    {
                        PhoneNumberErrorText = AppResources.SendMoneyConfirmMobilePhoneNumberRequiredErrorText;
                        result = true;

                    }

                    if (validation == PhoneValidationHelper.PhoneValidation.DigitsIncorrect)

                    {

                        PhoneNumberErrorText = string.Format(AppResources.SendMoneyConfirmPhoneNumberNotEnoughDigitsEqualErrorText, 10);
                        result = true;

                    }

                }

                // If the first entry failed, validation still holds that failure and this block is
                // skipped; otherwise it tests the confirm entry.
                if (validation == PhoneValidationHelper.PhoneValidation.Valid)

                {

                    // Compares the trimmed texts ordinally, not the digits. For example, "555 123
                    // 4567" and "5551234567" could both pass the helper, yet they count as a
                    // mismatch.
                    if (!PhoneNumberText.Equals(ConfirmPhoneNumberText))

                    {

                        PhoneNumberErrorText = AppResources.SendMoneyContactMobilePhoneNumberMisMatchErrorText;
                        result = true;

                    }

                    else

                    {

                        // digits comes from the confirm entry, which matches the first entry here.
                        PhoneNumberDigits = digits;

                    }

                }

            }

            else

            {
                // The email pair is checked only when the phone pair is hidden; the two checks
                // never both run in one call.
                EMailValidationHelper.EMailValidation validation = _eMailValidationHelper.IsEmailEnteredValid(EMailText);
                if (validation == EMailValidationHelper.EMailValidation.Empty)

                {
                    EMailErrorText = AppResources.SendMoneyContactsEMailRequiredErrorText;
                    result = true;

                }

                if (validation == EMailValidationHelper.EMailValidation.Invalid)

                {

                    EMailErrorText = PreferencesResources.EmailAddressInvalidText;
                    result = true;

                }

                if (validation == EMailValidationHelper.EMailValidation.Ok)

                {
                    // As in the phone check, validation is reused, so the match test below runs
                    // only when both addresses pass.
                    validation = _eMailValidationHelper.IsEmailEnteredValid(ConfirmEMailText);
                    if (validation == EMailValidationHelper.EMailValidation.Empty)

                    {
                        EMailErrorText = AppResources.SendMoneyConfirmEMailRequiredErrorText;
                        result = true;

                    }

                    if (validation == EMailValidationHelper.EMailValidation.Invalid)

                    {

                        EMailErrorText = PreferencesResources.EmailAddressInvalidText;
                        result = true;

                    }

                }

                if (validation == EMailValidationHelper.EMailValidation.Ok)

                {

                    // Ordinal and case-sensitive on the trimmed text, so addresses that differ
                    // only in letter case count as a mismatch.
                    if (!EMailText.Equals(ConfirmEMailText))

                    {

                        EMailErrorText = AppResources.SendMoneyContactsEMailMisMatchErrorText;

                        result = true;

                    }

                }

            }

            return result;

        }

    }
}

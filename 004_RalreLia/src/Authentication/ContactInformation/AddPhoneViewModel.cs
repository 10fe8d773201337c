/*
 * Backs a form for adding or editing one phone contact, and raises PropertyChanged only when a
 * bound value really changes. Most text setters, and the checkbox toggle, set the public
 * IsModified flag. SetPhoneEditState then sets up the form from a phone count and an optional
 * existing number, and clears that flag last. The checkbox is the public checkBoxState field, and
 * CheckBoxImage mirrors it. IsPhoneNumberEnteredValid checks PhoneNumberText against the digit
 * limits of SelectedDialingCode. It then either stores the digits in PhoneNumberTextDigits or sets
 * PhoneErrorText and IsPhoneInValid; editing PhoneNumberText clears that error again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Core.Contacts.vNext;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Authentication.ContactInformation
{
    public class AddPhoneViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter here passes its property name as a string literal, so renaming a property
        /// means updating the literal too, or bindings stop refreshing.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private ICommand _acceptTapCommand;

        public ICommand AcceptTapCommand
        {
            get => _acceptTapCommand;
            set
            {
                // Setting the same command again sends no notification; SetPhoneEditState assigns
                // null here to stop the checkbox from toggling.
                if (Equals(_acceptTapCommand, value)) return;
                _acceptTapCommand = value;
                OnPropertyChanged("AcceptTapCommand");
            }
        }

        private ICommand _countryLookupTapCommand;

        /// <summary>
        /// Bindings must use this exact spelling, which matches the notification string. The
        /// constructor never assigns this command.
        /// </summary>
        public ICommand CountryLookuoTapCommand
        {
            get => _countryLookupTapCommand;
            set
            {
                if (Equals(_countryLookupTapCommand, value)) return;
                _countryLookupTapCommand = value;
                OnPropertyChanged("CountryLookuoTapCommand");
            }
        }

        /// <summary>
        /// This field sends no change notification. Only IsPhoneNumberEnteredValid reads it, and
        /// when it is null the digit limits stay at 10 and 10.
        /// </summary>
        public ICountryDialingCode SelectedDialingCode;
        
        #region Properties
        private string _phoneNumberTextDigits;
        /// <summary>
        /// Holds the result of validation: it is cleared when each validation starts and filled
        /// only when the result is neither Empty nor DigitsIncorrect.
        /// </summary>
        public string PhoneNumberTextDigits
        {
            get => _phoneNumberTextDigits;
            set
            {
                if (string.Equals(_phoneNumberTextDigits, value, StringComparison.Ordinal))
                    return;
                _phoneNumberTextDigits = value;
                OnPropertyChanged("PhoneNumberTextDigits");
            }
        }

        private string phoneNumberPlaceholderText;
        public string PhoneNumberPlaceholderText
        {
            get => phoneNumberPlaceholderText;
            set
            {
                if (string.Equals(phoneNumberPlaceholderText, value, StringComparison.Ordinal))
                    return;
                // Only non-empty text marks the form modified, so clearing the field to empty or
                // null leaves IsModified as it was.
                if (!string.IsNullOrEmpty(value))
                {
                    IsModified = true;
                }
                phoneNumberPlaceholderText = value;
                OnPropertyChanged("PhoneNumberPlaceholderText");
            }
        }
        
        private string phoneNumberText;
        public string PhoneNumberText
        {
            get => phoneNumberText;
            set
            {
                // The check compares the untrimmed value. Stored "5551234567" and an incoming "
                // 5551234567 " therefore differ, so the same trimmed text is stored again and the
                // error is still cleared.
                if (string.Equals(phoneNumberText, value, StringComparison.Ordinal))
                    return;
                if (!string.IsNullOrEmpty(value))
                {
                    IsModified = true;
                }
                phoneNumberText = value.Trim();
                OnPropertyChanged("PhoneNumberText");
                // Any edit to the number removes the last validation error, so a stale message
                // doesn't stay on screen while the user types.
                IsPhoneInValid = false;
                PhoneErrorText = string.Empty;
            }
        }

        private string phoneNickNameText;
        public string PhoneNickNameText
        {
            get => phoneNickNameText;
            set
            {
                if (string.Equals(phoneNickNameText, value, StringComparison.Ordinal))
                    return;
                if (!string.IsNullOrEmpty(value))
                {
                    IsModified = true;
                }
                phoneNickNameText = value;
                OnPropertyChanged("PhoneNickNameText");
            }
        }

        /// <summary>
        /// Because of the equality check below, setting this same default text again does not mark
        /// the form modified.
        /// </summary>
        private string phoneCountryDialingCodeText = "United States";
        
        public string PhoneCountryDialingCodeText
        {
            get => phoneCountryDialingCodeText;
            set
            {
                if (string.Equals(phoneCountryDialingCodeText, value, StringComparison.Ordinal))
                    return;
                if (!string.IsNullOrEmpty(value))
                {
                    IsModified = true;
                }
                phoneCountryDialingCodeText = value;
                OnPropertyChanged("PhoneCountryDialingCodeText");
            }
        }
        
        private bool _phoneInValid;
        public bool IsPhoneInValid
        {
            get => _phoneInValid;
            set
            {
                if (_phoneInValid == value)
                    return;
                _phoneInValid = value;
                OnPropertyChanged("IsPhoneInValid");
            }
        }
        
        private string _phoneErrorText;

        public string PhoneErrorText
        {
            get => _phoneErrorText;
            set
            {
                if (string.Equals(_phoneErrorText, value, StringComparison.Ordinal))
                    return;
                _phoneErrorText = value;
                OnPropertyChanged("PhoneErrorText");
            }
        }
        
        /// <summary>
        /// The constructor replaces this initial empty image right away, because SetCheckBoxImage
        /// runs while checkBoxState is true and picks the green image.
        /// </summary>
        private ImageSource _checkBoxImage = ImageSource.FromFile(Constants.EmptyCheckBoxImage);

        public ImageSource CheckBoxImage
        {
            get => _checkBoxImage;
            set
            {
                if (Equals(_checkBoxImage, value))
                    return;
                _checkBoxImage = value;
                OnPropertyChanged("CheckBoxImage");
            }
        }

        /// <summary>
        /// Gives "True" or "False" from checkBoxState. Nothing in this class raises PropertyChanged
        /// for this name.
        /// </summary>
        public string CheckBoxImageState
        {
            get
            {
                return this.checkBoxState.ToString();
            }
        }

        /// <summary>
        /// A plain field that sends no notification, so after each change the image must be updated
        /// too, either through SetCheckBoxImage or by setting CheckBoxImage directly.
        /// </summary>
        public bool checkBoxState = true;
        
        private Style _deletePhoneButtonStyle = StyleHelper.ActionGreyButtonLabel;
        public Style DeletePhoneButtonStyle
        {
            get => _deletePhoneButtonStyle;
            set
            {
                if (Equals(_deletePhoneButtonStyle, value))
                    return;
                _deletePhoneButtonStyle = value;
                OnPropertyChanged("DeletePhoneButtonStyle");
            }
        }
        
        private bool isPhoneEditable;
        public bool IsPhoneEditable
        {
            get => isPhoneEditable;
            set
            {
                if (isPhoneEditable == value)
                    return;
                isPhoneEditable = value;
                OnPropertyChanged("IsPhoneEditable");
            }
        }
        
        private bool isCannotDeletePhoneMessageVisible;

        public bool IsCannotDeletePhoneMessageVisible
        {
            get => isCannotDeletePhoneMessageVisible;
            set
            {
                if (isCannotDeletePhoneMessageVisible == value)
                    return;
                isCannotDeletePhoneMessageVisible = value;
                OnPropertyChanged("IsCannotDeletePhoneMessageVisible");
            }
        }
        
        private FormattedString _smsDeleteTextFooter;
        
        public FormattedString SMSDeleteTextFooter
        {
            get => _smsDeleteTextFooter;
            set
            {
                if (Equals(_smsDeleteTextFooter, value))
                    return;
                _smsDeleteTextFooter = value;
                OnPropertyChanged("SMSDeleteTextFooter");
            }
        }
        #endregion

        // Use the utility class to validate input
        private readonly PhoneValidationHelper _phoneValidationHelper = new PhoneValidationHelper();

        /// <summary>
        /// Set to true by the text setters and the checkbox toggle; in this class only the end of
        /// SetPhoneEditState sets it back to false.
        /// </summary>
        public bool IsModified;

        public AddPhoneViewModel()
        {
            // The command must exist before the first image update; starting from checkBoxState
            // true, the form opens with the green checked image.
            AcceptTapCommand = new Command(AcceptTapCommandExecuted);
            SetCheckBoxImage();

            // The footer has three spans: the reason text, then an underlined green span that can
            // be tapped, then the closing text. Only the middle span has a gesture recognizer.
            var smsFooter = new FormattedString();
            smsFooter.Spans.Add(new Span 
            {
                Text = PreferencesResources.PhoneDeleteReasonText
            });
            var phoneLabel = new Span
            {
                Text = PreferencesResources.PhoneDeleteReasonText_Phone,
                TextColor = StyleHelper.ButtonGreen,
                TextDecorations = TextDecorations.Underline
            };
            var tapPhone = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapPhone.Tapped += HyperlinkTap_Tapped;
            phoneLabel.GestureRecognizers.Add(tapPhone);
            smsFooter.Spans.Add(phoneLabel);
            smsFooter.Spans.Add(new Span
            {
                Text = PreferencesResources.PhoneDeleteReasonText_End
            });

            SMSDeleteTextFooter = smsFooter;
        }

        private void HyperlinkTap_Tapped(object sender, EventArgs e)
        {
            // Passes the same resource string that the tappable span displays.
            PhoneCallHelper.ProcessCallDialog(PreferencesResources.PhoneDeleteReasonText_Phone);
        }

        private void AcceptTapCommandExecuted(object obj)
        {
            // Flips the state, for example from true to false, which gives the empty image;
            // IsModified is set in both directions.
            checkBoxState = !checkBoxState;
            SetCheckBoxImage();
            IsModified = true;
        }
        
        /** 
		 * Updates the Checkbox image based on the checkBox flag
		 */
        private void SetCheckBoxImage()
        {
            CheckBoxImage = checkBoxState ? ImageSource.FromFile(Constants.GreenCheckBoxImage) : ImageSource.FromFile(Constants.EmptyCheckBoxImage);
            OnPropertyChanged("ImageSource");
        }

        /**
         * Change the edit state of this entry
         */
        public void SetPhoneEditState(PhoneCount _numPhone, IPhoneNumber _CustomerPhoneNumber)
        {
            // With no existing number, the text fields are left as they are and only the checkbox
            // and visibility state change.
            if (_CustomerPhoneNumber == null)
            {
                IsPhoneEditable = false;
                IsCannotDeletePhoneMessageVisible = false;
                // With no phones at all, the checkbox is forced to checked and shown grey, and the
                // command is removed so a tap cannot uncheck it.
                if (_numPhone == PhoneCount.No_Phone) // If no phone is listed, set the checkbox and show the original text
                {
                    checkBoxState = true;
                    CheckBoxImage = ImageSource.FromFile(Constants.GreyCheckBoxImage);
                    AcceptTapCommand = null;
                }
                else // Else, use the add an phone state with unchecked checkboxes and no information in the textboxes
                {
                    // AcceptTapCommand is not touched here, so whatever command is set at this
                    // point still toggles the unchecked box.
                    checkBoxState = false;
                    CheckBoxImage = ImageSource.FromFile(Constants.EmptyCheckBoxImage);
                }
            }
            else
            {
                IsPhoneEditable = true; // Modify the view text
                // These setters mark the form modified when they get non-empty text, and the
                // number setter also trims it and clears errors. The reset at the end keeps this
                // loading from counting as a user change.
                PhoneNumberText = _CustomerPhoneNumber.Number;
                PhoneNickNameText = _CustomerPhoneNumber.Tag;

                // With a single phone, the box is locked checked and grey, the cannot-delete
                // message is shown, and the delete button gets the grey style.
                if (_numPhone == PhoneCount.One_Phone) // If only one phone is listed, set the checkbox, show the cannot delete message and hide the delete button
                {
                    checkBoxState = true;
                    CheckBoxImage = ImageSource.FromFile(Constants.GreyCheckBoxImage);
                    AcceptTapCommand = null;
                    IsCannotDeletePhoneMessageVisible = true;
                    DeletePhoneButtonStyle = StyleHelper.ActionGreyButtonLabel;
                }
	            else // We must be editing an existing phone with more than one phone set, show the associated checkbox and the delete button
                {
                    // IsPrimary is nullable, and null counts as false; for example, a null value
                    // gives an unchecked box with the empty image.
                    checkBoxState = _CustomerPhoneNumber.IsPrimary.GetValueOrDefault(false);
                    SetCheckBoxImage();
                    IsCannotDeletePhoneMessageVisible = false;
                    DeletePhoneButtonStyle = StyleHelper.ActionRedButtonLabel;
                }
            }
            // This must run after the setters above, because they may already have set IsModified
            // to true.
            IsModified = false; //Reset the modified flag
        }

        /**
         * Validates the phone
         */
        public Boolean IsPhoneNumberEnteredValid()
        {
            // Cleared first so that a failed check leaves no digits from an earlier successful
            // one.
            PhoneNumberTextDigits = string.Empty; // Clear out the resulting string

            int nMinDigits   = 10; // 10 digits required for US
            int nMaxDigits   = 10;
            if (SelectedDialingCode != null)
            {
                // Each limit falls back on its own; for example, Min_Digits 7 and Max_Digits null
                // give a range of 7 to 10.
                nMinDigits = SelectedDialingCode.Min_Digits ?? nMinDigits;
                nMaxDigits = SelectedDialingCode.Max_Digits ?? nMaxDigits;
            }
 
            PhoneValidationHelper.PhoneValidation sTypeOfEmptyString;
             
            // The helper takes the maximum before the minimum, and it returns the digits it read
            // through the out argument.
            sTypeOfEmptyString = _phoneValidationHelper.IsPhoneNumberEnteredValid(PhoneNumberText, out var sPhoneDigits, nMaxDigits, nMinDigits); 
            
            switch (sTypeOfEmptyString)
            {
                case PhoneValidationHelper.PhoneValidation.Empty:
                    
                    return SignalError(PreferencesResources.PhoneNumberRequiredErrorText);
                case PhoneValidationHelper.PhoneValidation.DigitsIncorrect:

                    // Equal limits use the single-count message with {0} as the count, for example
                    // 10. Otherwise the range message gets {0} as the minimum and {1} as the
                    // maximum.
                    if (nMinDigits == nMaxDigits)
                    {
                        return SignalError( string.Format( PreferencesResources.PhoneNumberNotEnoughDigitsEqualErrorText, nMaxDigits));
                    }
                    return SignalError(string.Format(PreferencesResources.PhoneNumberNotEnoughDigitsErrorText, nMinDigits, nMaxDigits));
                   
                   
                // Any result other than Empty or DigitsIncorrect counts as valid, and the digits
                // the helper read become PhoneNumberTextDigits.
                default:
                    PhoneNumberTextDigits = sPhoneDigits;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Sets the message before raising the invalid flag, and returns false so that callers can
        /// return its result directly. The next edit to PhoneNumberText clears both values.
        /// </summary>
        private Boolean SignalError(string sError)
        {
            PhoneErrorText = sError;
            IsPhoneInValid = true;
            return false;
        }
    }
}

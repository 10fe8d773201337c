/*
 * Holds the bindable state for an SMS verification screen: the entered code, the phone number
 * shown, an invalid flag with its error text, and a done command. Each setter returns early when
 * the value is unchanged; otherwise it stores the value and raises PropertyChanged with the
 * property's name. Editing the code clears any earlier error state.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace RalreLia.Authentication.ContactInformation
{
    public class VerifySMSViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this with no
        /// argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private ICommand _DoneCommand;
        public ICommand DoneCommand
        {
            get { return _DoneCommand; }
            set
            {
                // The static Equals treats two nulls as equal and otherwise uses the command's own
                // Equals.
                if (Equals(_DoneCommand, value))
                {
                    return;
                }

                _DoneCommand = value;
                OnPropertyChanged();
            }
        }

        private string eVerificationCodeText;
        public string VerificationCodeText
        {
            get { return eVerificationCodeText; }
            set
            {
                // This compares the untrimmed input, so entering " 123" while "123" is stored
                // still stores "123" and raises a change event.
                if (string.Equals(eVerificationCodeText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The code is stored trimmed, so leading or trailing spaces never reach the stored
                // code.
                eVerificationCodeText = value.Trim();
                OnPropertyChanged();
                // A new code resets the invalid flag and message, so a stale failure is not shown
                // against fresh input.
                IsSMSInValid = false;
                SMSErrorText = string.Empty;
            }
        }

        private string _SMSPhoneNumber = "(000) 000-0000";
        public string SMSPhoneNumber
        {
            get { return _SMSPhoneNumber; }
            set
            {
                if (string.Equals(_SMSPhoneNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _SMSPhoneNumber = value;
                OnPropertyChanged();
            }
        }

        private bool _IsSMSInValid;
        public bool IsSMSInValid
        {
            get { return _IsSMSInValid; }
            set
            {
                if (_IsSMSInValid == value)
                {
                    return;
                }

                _IsSMSInValid = value;
                OnPropertyChanged();
            }
        }

        private string _SMSErrorText;
        public string SMSErrorText
        {
            get { return _SMSErrorText; }
            set
            {
                if (string.Equals(_SMSErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _SMSErrorText = value;
                OnPropertyChanged();
            }
        }
    }
}

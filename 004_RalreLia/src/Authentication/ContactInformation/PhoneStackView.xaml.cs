/*
 * A Xamarin.Forms view for one phone entry. It shows the number, its type, an optional nickname
 * cut to a length that depends on the primary flag, a primary marker, and SMS controls that depend
 * on verification. Eight bindable properties hold the state. Each setter stores a value only when
 * it differs, then raises OnPropertyChanged. The override of OnPropertyChanged copies the changed
 * value into the matching child control declared in XAML. The constructor runs the same copies
 * once, so the child controls start out matching the defaults.
 */
using System;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using System.Windows.Input;
using Xamarin.Forms;

namespace RalreLia.Authentication.ContactInformation
{
    public partial class PhoneStackView : ContentView
    {
        /// <summary>
        /// Defaults to true. Because IsSMSEnabled also defaults to true, the view starts with the
        /// SMS-enabled stack shown and the SMS button hidden.
        /// </summary>
        public static readonly BindableProperty IsVerifiedProperty = BindableProperty.Create(nameof(IsVerified), typeof(bool), typeof(PhoneStackView), true);
        public bool IsVerified
        {
            set
            {
                // Writing only on a real change keeps an equal assignment from refreshing the
                // child controls or notifying bindings.
                if (IsVerified != value)
                {
                    SetValue(IsVerifiedProperty, value);
                    OnPropertyChanged(nameof(IsVerified));
                }
            }
            get => (bool)GetValue(IsVerifiedProperty);
        }

        public static readonly BindableProperty IsSMSEnabledProperty = BindableProperty.Create(nameof(IsSMSEnabled), typeof(bool), typeof(PhoneStackView), true);
        public bool IsSMSEnabled
        {
            set
            {
                if (IsSMSEnabled != value)
                {
                    SetValue(IsSMSEnabledProperty, value);
                    OnPropertyChanged(nameof(IsSMSEnabled));
                }
            }
            get => (bool)GetValue(IsSMSEnabledProperty);
        }

        public static readonly BindableProperty IsPrimaryProperty = BindableProperty.Create(nameof(IsPrimary), typeof(bool), typeof(PhoneStackView), true);
        public bool IsPrimary
        {
            set
            {
                if (IsPrimary != value)
                {
                    SetValue(IsPrimaryProperty, value);
                    OnPropertyChanged(nameof(IsPrimary));
                }
            }
            get => (bool)GetValue(IsPrimaryProperty);
        }

        /// <summary>
        /// TwoWay mode lets a value set on the view flow back to the bound source, as well as from
        /// the source to the view.
        /// </summary>
        public static readonly BindableProperty PhoneNumberProperty = BindableProperty.Create(nameof(PhoneNumber), typeof(string), typeof(PhoneStackView), null, BindingMode.TwoWay);
        public string PhoneNumber
        {
            set
            {
                // Ordinal comparison treats two nulls as equal, so assigning null over null does
                // nothing. Null and an empty string count as different.
                if (!string.Equals(PhoneNumber, value, StringComparison.Ordinal))
                {
                    SetValue(PhoneNumberProperty, value);
                    OnPropertyChanged(nameof(PhoneNumber));
                }
            }
            get => (string)GetValue(PhoneNumberProperty);
        }

        public static readonly BindableProperty PhoneNicknameProperty = BindableProperty.Create(nameof(PhoneNickname), typeof(string), typeof(PhoneStackView), null, BindingMode.TwoWay);
        public string PhoneNickname
        {
            set
            {
                if (!string.Equals(PhoneNickname, value, StringComparison.Ordinal))
                {
                    SetValue(PhoneNicknameProperty, value);
                    OnPropertyChanged(nameof(PhoneNickname));
                }
            }
            get => (string)GetValue(PhoneNicknameProperty);
        }

        public static readonly BindableProperty PhoneTypeProperty = BindableProperty.Create(nameof(PhoneType), typeof(string), typeof(PhoneStackView), null, BindingMode.TwoWay);
        public string PhoneType
        {
            set
            {
                if (!string.Equals(PhoneType, value, StringComparison.Ordinal))
                {
                    SetValue(PhoneTypeProperty, value);
                    OnPropertyChanged(nameof(PhoneType));
                }
            }
            get => (string)GetValue(PhoneTypeProperty);
        }

        public static readonly BindableProperty EditCommandProperty = BindableProperty.Create(nameof(EditCommand), typeof(ICommand), typeof(PhoneStackView), null, BindingMode.TwoWay);
        public AsyncCommand EditCommand
        {
            set
            {
                if (!object.Equals(EditCommand, value))
                {
                    SetValue(EditCommandProperty, value);
                    OnPropertyChanged(nameof(EditCommand));
                }
            }
            get => (AsyncCommand)GetValue(EditCommandProperty);
        }

        public static readonly BindableProperty SMSEnableCommandProperty = BindableProperty.Create(nameof(SMSEnableCommand), typeof(ICommand), typeof(PhoneStackView), null, BindingMode.TwoWay);
        public AsyncCommand SMSEnableCommand
        {
            set
            {
                if (!object.Equals(SMSEnableCommand, value))
                {
                    SetValue(SMSEnableCommandProperty, value);
                    OnPropertyChanged(nameof(SMSEnableCommand));
                }
            }
            get => (AsyncCommand)GetValue(SMSEnableCommandProperty);
        }

        /// <summary>
        /// At this point every property still holds its declared default: the commands and the text
        /// values are null. Values supplied later by bindings reach the child controls through
        /// OnPropertyChanged.
        /// </summary>
        public PhoneStackView()
        {
            InitializeComponent();
            // The edit command is shared by the action control and the whole phone stack, so
            // either one triggers an edit.
            phoneAction.Command = EditCommand;
            phoneStack.Command = EditCommand;
            // The button appears when SMS is enabled but not verified, and the stack when it is
            // both enabled and verified. When SMS is disabled, both are hidden. For example, with
            // IsSMSEnabled true and IsVerified false, only the button shows.
            smsEnabledButton.IsVisible = IsSMSEnabled && !IsVerified;
            smsEnabledStack.IsVisible = IsSMSEnabled && IsVerified;
            smsEnabledButton.Command = SMSEnableCommand;
            phonePrimaryStack.IsVisible = IsPrimary;
            phoneNumber.Text = PhoneNumber;
            // GetNickName reads IsPrimary, so the truncation length comes from the primary flag's
            // value at the moment this line runs.
            phoneNickname.Text = GetNickName(PhoneNickname);
            phoneType.Text = PhoneType;
            phoneNickname.IsVisible = !string.IsNullOrWhiteSpace(PhoneNickname);
            phonePrimarySeperator.IsVisible = !string.IsNullOrWhiteSpace(PhoneNickname);
        }

        /// <summary>
        /// BindableObject raises this method when a bound value changes through SetValue, so
        /// binding updates land here as well as the property setters' own calls.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // The two SMS controls depend on both flags, so a change to either one recomputes both
            // visibilities. Each property name matches only one branch, so every branch returns
            // once it is done.
            if (propertyName == IsSMSEnabledProperty.PropertyName || propertyName == IsVerifiedProperty.PropertyName)
            {
                smsEnabledButton.IsVisible = IsSMSEnabled && !IsVerified;
                smsEnabledStack.IsVisible = IsSMSEnabled && IsVerified;
                return;
            }
            if (propertyName == IsPrimaryProperty.PropertyName)
            {
                phonePrimaryStack.IsVisible = IsPrimary;
                return;
            }
            if (propertyName == PhoneNumberProperty.PropertyName)
            {
                phoneNumber.Text = PhoneNumber;
                return;
            }
            if (propertyName == PhoneTypeProperty.PropertyName)
            {
                phoneType.Text = PhoneType;
                return;
            }
            // The nickname label and the separator next to the primary marker are hidden together
            // when the nickname is null, empty or only whitespace.
            if (propertyName == PhoneNicknameProperty.PropertyName)
            {
                phoneNickname.Text = GetNickName(PhoneNickname);
                phoneNickname.IsVisible = !string.IsNullOrWhiteSpace(PhoneNickname);
                phonePrimarySeperator.IsVisible = !string.IsNullOrWhiteSpace(PhoneNickname);
                return;
            }
            if (propertyName == EditCommandProperty.PropertyName)
            {
                phoneAction.Command = EditCommand;
                phoneStack.Command = EditCommand;
                return;
            }
            if (propertyName == SMSEnableCommandProperty.PropertyName)
                smsEnabledButton.Command = SMSEnableCommand;
        }

        /// <summary>
        /// Returns the nickname unchanged if it is null, empty, or no longer than the limit. The
        /// limit is 15 characters for a primary phone and 28 otherwise. A longer name keeps its
        /// first characters up to the limit, followed by "...". For example, a 20-character
        /// nickname on a primary phone becomes 15 characters plus "...", 18 in all. On a
        /// non-primary phone it stays whole.
        /// </summary>
        private string GetNickName(string _nickname)
        {
            string nickname = _nickname;
            int numChar = IsPrimary ? 15 : 28;
            if (!string.IsNullOrEmpty(_nickname) && _nickname.Length > numChar) {
                nickname = _nickname.Substring(0, numChar) + "...";
            }

            return nickname;
        }
    }
}

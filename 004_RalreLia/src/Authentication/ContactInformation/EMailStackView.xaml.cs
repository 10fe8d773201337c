/*
 * Shows one email entry as a reusable view. Bindable properties hold the verified and primary
 * flags, the address, an optional nickname and two commands, and each value is copied onto named
 * child elements from the XAML. The constructor pushes the starting values onto those elements
 * once, after the XAML is built. The OnPropertyChanged override repeats the matching copy whenever
 * one property changes. Nicknames are shortened by GetNickName, whose length limit depends on
 * IsPrimary.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ContactInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EMailStackView : ContentView
    {
        #region StackProperties
        /// <summary>
        /// Defaults to true, so until a binding sets it the view shows the verified state and hides
        /// the verify button.
        /// </summary>
        public static readonly BindableProperty IsVerifiedProperty =
            BindableProperty.Create(propertyName: nameof(IsVerified),
                returnType: typeof(bool),
                declaringType: typeof(EMailStackView),
                defaultValue: true);

        public bool IsVerified
        {
            get { return (bool)GetValue(IsVerifiedProperty); }
            set
            {
                // Returns early when the value is unchanged, so a repeated value causes no
                // SetValue and no change notification.
                if (IsVerified == value)
                    return;

                SetValue(IsVerifiedProperty, value);

                OnPropertyChanged(nameof(IsVerified));
            }
        }

        public static readonly BindableProperty IsPrimaryProperty = BindableProperty.Create(propertyName: nameof(IsPrimary),
            returnType: typeof(bool),
            declaringType: typeof(EMailStackView),
            defaultValue: true);

        public bool IsPrimary
        {
            get { return (bool)GetValue(IsPrimaryProperty); }
            set
            {
                if (IsPrimary == value)
                    return;

                SetValue(IsPrimaryProperty, value);

                OnPropertyChanged(nameof(IsPrimary));
            }
        }

        /// <summary>
        /// TwoWay by default, so a binding that sets no mode also writes changes made here back to
        /// its source.
        /// </summary>
        public static readonly BindableProperty EmailAddressProperty =
            BindableProperty.Create(propertyName: nameof(EmailAddress),
                returnType: typeof(string),
                declaringType: typeof(EMailStackView),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public string EmailAddress
        {
            get { return (string)GetValue(EmailAddressProperty); }
            set
            {
                if (EmailAddress == value)
                    return;

                SetValue(EmailAddressProperty, value);

                OnPropertyChanged(nameof(EmailAddress));
            }
        }

        public static readonly BindableProperty EmailNicknameProperty =
            BindableProperty.Create(propertyName: nameof(EmailNickname),
                returnType: typeof(string),
                declaringType: typeof(EMailStackView),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public string EmailNickname
        {
            get { return (string)GetValue(EmailNicknameProperty); }
            set
            {
                if (EmailNickname == value)
                    return;

                SetValue(EmailNicknameProperty, value);

                OnPropertyChanged(nameof(EmailNickname));
            }
        }

        public static readonly BindableProperty EditCommandProperty =
            BindableProperty.Create(propertyName: nameof(EditCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(EMailStackView),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public Helpers.AsyncCommand EditCommand
        {
            get { return (Helpers.AsyncCommand)GetValue(EditCommandProperty); }
            set
            {
                // The static Equals call handles null on either side and uses the command's own
                // equality if it defines one.
                if (Equals(EditCommand, value))
                    return;

                SetValue(EditCommandProperty, value);

                OnPropertyChanged(nameof(EditCommand));
            }
        }

        public static readonly BindableProperty VerifyCommandProperty =
                BindableProperty.Create(propertyName: nameof(VerifyCommand),
                    returnType: typeof(ICommand),
                    declaringType: typeof(EMailStackView),
                    defaultValue: null,
                    defaultBindingMode: BindingMode.TwoWay);

        public Helpers.AsyncCommand VerifyCommand
        {
            get { return (Helpers.AsyncCommand)GetValue(VerifyCommandProperty); }
            set
            {
                if (Equals(VerifyCommand, value))
                    return;

                SetValue(VerifyCommandProperty, value);

                OnPropertyChanged(nameof(VerifyCommand));
            }
        }
        #endregion

        public EMailStackView()
        {
            // Must come first: the named elements used below are created by InitializeComponent
            // and are null before it runs.
            InitializeComponent();

            // Here every property still holds its default: both commands and both texts are null
            // and both flags are true. The nickname label and its separator therefore start
            // hidden.
            emailAction.Command = EditCommand;
            emailStack.Command = EditCommand;
            verifyButton.IsVisible = !IsVerified;
            verifiedStack.IsVisible = IsVerified;
            verifyButton.Command = VerifyCommand;
            emailPrimaryStack.IsVisible = IsPrimary;
            emailAddress.Text = EmailAddress;
            emailNickname.Text = GetNickName(EmailNickname);
            emailNickname.IsVisible = !string.IsNullOrWhiteSpace(EmailNickname);
            emailPrimarySeperator.IsVisible = !string.IsNullOrWhiteSpace(EmailNickname);
        }

        #region ContactPropertiesChanged
        /// <summary>
        /// Runs for each property change the view raises, including changes made by bindings
        /// through SetValue. It matches the name against each BindableProperty and refreshes only
        /// the child elements tied to that property.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsVerifiedProperty.PropertyName)
            {
                verifyButton.IsVisible = !IsVerified;
                verifiedStack.IsVisible = IsVerified;
            }
            else if (propertyName == IsPrimaryProperty.PropertyName)
            {
                emailPrimaryStack.IsVisible = IsPrimary;
            }
            else if (propertyName == EmailAddressProperty.PropertyName)
            {
                emailAddress.Text = EmailAddress;
            }
            else if (propertyName == EmailNicknameProperty.PropertyName)
            {
                // The text is shortened, but visibility tests the raw nickname, so a
                // whitespace-only nickname still gets its text set while the label stays hidden.
                emailNickname.Text = GetNickName(EmailNickname);
                emailNickname.IsVisible = !string.IsNullOrWhiteSpace(EmailNickname);
                emailPrimarySeperator.IsVisible = !string.IsNullOrWhiteSpace(EmailNickname);
            }
            else if (propertyName == EditCommandProperty.PropertyName)
            {
                // The action element and the whole stack get the same edit command, so either one
                // triggers editing.
                emailAction.Command = EditCommand;
                emailStack.Command = EditCommand;
            }
            else if(propertyName == VerifyCommandProperty.PropertyName)
            {
                // Assigned as given, including null, so the verify button simply has no command
                // until one is bound.
                verifyButton.Command = VerifyCommand;
            }
        }

        /// <summary>
        /// Cuts the nickname to 15 characters for a primary address or 28 otherwise, then appends
        /// an ellipsis. Example: a 20-character nickname with IsPrimary true becomes its first 15
        /// characters plus "...", 18 characters in all; with IsPrimary false it comes back
        /// unchanged. Null or empty input is returned as given.
        /// </summary>
        private string GetNickName(string _nickname)
        {
            string nickname = _nickname;
            int nicknameLength = IsPrimary ? 15 : 28;

            if (!string.IsNullOrEmpty(_nickname))
            {
                // Only strings strictly longer than the limit are cut, so a 15-character primary
                // nickname stays whole, with no ellipsis.
                if (_nickname.Length > nicknameLength)
                {
                    nickname = _nickname.Substring(0, nicknameLength) + "...";
                }
            }

            return nickname;
        }
        #endregion
    }
}

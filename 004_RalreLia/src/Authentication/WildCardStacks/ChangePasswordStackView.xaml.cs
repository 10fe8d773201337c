/*
 * Shows a change-password form whose continue command and two password fields come from bindable
 * properties, and checks the entered passwords on request. Property changes reach the on-screen
 * controls through the OnPropertyChanged override, which also clears any shown error.
 * IsPasswordValid reads the entry controls directly rather than the properties, and writes one
 * error message at most.
 */
using System;
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.WildCardStacks
{
    public partial class ChangePasswordStackView : ContentView
    {
        /// <summary>
        /// The property is registered under the name "Command", so OnPropertyChanged matches that
        /// name rather than "ContinueCommand".
        /// </summary>
        public static readonly BindableProperty ContinueCommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(PasswordStackView), null,
                defaultBindingMode: BindingMode.OneWay);
        public AsyncCommand ContinueCommand
        {
            get => (AsyncCommand)GetValue(ContinueCommandProperty);
            set
            {
                // Skips SetValue when the same command is assigned again, so no change
                // notification is raised.
                if (Equals(ContinueCommand, value))
                    return;
                SetValue(ContinueCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty NewPasswordProperty =
           BindableProperty.Create("NewPassword", typeof(string), typeof(PasswordStackView), null,
               defaultBindingMode: BindingMode.OneWay);

        public string NewPassword
        {
            get => (string)GetValue(NewPasswordProperty);
            set
            {
                // Static string.Equals also accepts nulls, so assigning null over null is a no-op.
                if (string.Equals(NewPassword, value))
                    return;
                SetValue(NewPasswordProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ConfirmPasswordProperty =
           BindableProperty.Create("ConfirmPassword", typeof(string), typeof(PasswordStackView), null,
               defaultBindingMode: BindingMode.OneWay);

        public string ConfirmPassword
        {
            get => (string)GetValue(ConfirmPasswordProperty);
            set
            {
                if (string.Equals(ConfirmPassword, value))
                    return;
                SetValue(ConfirmPasswordProperty, value);
                OnPropertyChanged();
            }
        }

        public ChangePasswordStackView()
        {
            InitializeComponent();
            // At this point the bindable properties still hold their null defaults, so this clears
            // the button command and entries; bound values arrive later through OnPropertyChanged.
            continueButton.Command = ContinueCommand;
            passwordEntry.Text = NewPassword;
            confirmPasswordEntry.Text = ConfirmPassword;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ContinueCommandProperty.PropertyName)
            {
                continueButton.Command = ContinueCommand;
            }
            else if (propertyName == NewPasswordProperty.PropertyName)
            {
                passwordEntry.Text = NewPassword;
                // A new bound value makes any earlier validation message stale, so it is cleared.
                notValidMessageError.Text = string.Empty;
            }
            else if (propertyName == ConfirmPasswordProperty.PropertyName)
            {
                confirmPasswordEntry.Text = ConfirmPassword;
                notValidMessageError.Text = string.Empty;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: both entries non-blank, both at least
        /// 8 characters, the helper's rule on the new password, then an ordinal, case-sensitive
        /// match. For example, "Abcdef1!" against "abcdef1!" gets past the length check but fails
        /// the final match, unless the helper rejects it first.
        /// </summary>
        public bool IsPasswordValid()
        {
            if (!string.IsNullOrWhiteSpace(passwordEntry.Text) && !string.IsNullOrWhiteSpace(confirmPasswordEntry.Text))
            {
                if (passwordEntry.Text.Length < 8 || confirmPasswordEntry.Text.Length < 8)
                {
                    notValidMessageError.Text = AppResources.PasswordDontMeetComplexityMessageText;
                    return false;
                }

                if (!StringHelper.ValidatePassword(passwordEntry.Text))
                {
                    notValidMessageError.Text = AppResources.PasswordDontMeetComplexityMessageText;
                    return false;
                }

                if (!passwordEntry.Text.Equals(confirmPasswordEntry.Text))
                {
                    notValidMessageError.Text = AppResources.PasswordDontMatchMessageText;
                    return false;
                }

                return true;
            }

            // Reached when either entry is null, empty or only whitespace, such as "   ".
            notValidMessageError.Text = AppResources.InvalidPasswordMessageText;
            return false;
        }
    }
}

/*
 * Wraps a code entry and a continue button in one reusable view, exposing a command and a code
 * string as bindable properties. Each setter writes through SetValue only when the value differs,
 * then raises a change notification. The constructor builds the XAML tree first, then copies the
 * current property values into the button and the entry.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.Helpers;
using RalreLia.CustomRenderers;

namespace RalreLia.Authentication.WildCardStacks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordStackView : ContentView
    {
        /// <summary>
        /// Defaults to null and flows one way; the ContinueCommand getter casts the stored value to
        /// AsyncCommand.
        /// </summary>
        public static readonly BindableProperty ContinueCommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(PasswordStackView), null, BindingMode.OneWay);

        public static readonly BindableProperty CodeValueProperty =
            BindableProperty.Create(nameof(CodeValue), typeof(string), typeof(PasswordStackView), default(string), BindingMode.OneWay);

        public AsyncCommand ContinueCommand
        {
            get
            {
                return (AsyncCommand)GetValue(ContinueCommandProperty);
            }
            set
            {
                if (!Equals(ContinueCommand, value))
                {
                    SetValue(ContinueCommandProperty, value);
                    OnPropertyChanged();
                }
            }
        }

        public string CodeValue
        {
            get
            {
                return (string)GetValue(CodeValueProperty);
            }
            set
            {
                // An ordinal comparison is case-sensitive, so changing "abc" to "ABC" counts as a
                // new value and notifies.
                if (!string.Equals(CodeValue, value, StringComparison.Ordinal))
                {
                    SetValue(CodeValueProperty, value);
                    OnPropertyChanged();
                }
            }
        }

        public PasswordStackView()
        {

            // This must run first because it creates continueButton and codeEntry, which the next
            // two lines use.
            InitializeComponent();
            continueButton.Command = ContinueCommand;
            codeEntry.Text = this.CodeValue;
        }
    }
}

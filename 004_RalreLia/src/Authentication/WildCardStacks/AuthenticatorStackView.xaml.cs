/*
 * Builds an authenticator code-entry view whose continue command, "can't use" command and "can't
 * use" visibility are bindable properties copied onto child controls. The constructor copies the
 * current values once. The OnPropertyChanged override copies a property again whenever it changes,
 * so bindings applied after construction still reach the button, the tap recognizer and the stack.
 */
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RalreLia.Authentication.WildCardStacks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthenticatorStackView : ContentView
    {
        public static readonly BindableProperty ContinueCommandProperty =
            BindableProperty.Create(nameof(ContinueCommand), typeof(ICommand), typeof(AuthenticatorStackView), null, BindingMode.TwoWay);

        public AsyncCommand ContinueCommand
        {
            get { return (AsyncCommand)GetValue(ContinueCommandProperty); }
            set
            {
                // Returning early on an equal value skips a redundant SetValue and change
                // notification.
                if (Equals(ContinueCommand, value)) return;
                SetValue(ContinueCommandProperty, value);
                OnPropertyChanged(nameof(ContinueCommand));
            }
        }
        public static readonly BindableProperty CantUseCommandProperty =
            BindableProperty.Create(nameof(CantUseCommand), typeof(ICommand), typeof(AuthenticatorStackView), null, BindingMode.TwoWay);

        public AsyncCommand CantUseCommand
        {
            get { return (AsyncCommand)GetValue(CantUseCommandProperty); }
            set
            {
                if (Equals(CantUseCommand, value)) return;
                SetValue(CantUseCommandProperty, value);
                OnPropertyChanged(nameof(CantUseCommand));
            }
        }
        TapGestureRecognizer cantUseTap;
        /// <summary>
        /// Reads the entry on every access, so it always reflects what the user has currently
        /// typed.
        /// </summary>
        public string CodeValue => codeEntry.Text;
        public static readonly BindableProperty IsCantUseVisibleProperty =
            BindableProperty.Create(nameof(IsCantUseVisible), typeof(bool), typeof(AuthenticatorStackView), true, BindingMode.Default);

        public bool IsCantUseVisible
        {
            get { return (bool)GetValue(IsCantUseVisibleProperty); }
            set {
                if (IsCantUseVisible == value) return;
                SetValue(IsCantUseVisibleProperty, value);
                OnPropertyChanged(nameof(IsCantUseVisible));
            }
        }

        public AuthenticatorStackView()
        {
            InitializeComponent();
            // The command defaults are null, so this matters only if a value is already set. Later
            // values arrive through OnPropertyChanged.
            continueButton.Command = ContinueCommand;
            // The recognizer is kept in a field so OnPropertyChanged can replace its command
            // without adding the gesture again.
            cantUseTap = new TapGestureRecognizer { NumberOfTapsRequired=1};

            cantUseTap.Command = CantUseCommand;
            cantuseStack.GestureRecognizers.Add(cantUseTap);
            cantuseStack.IsVisible = IsCantUseVisible;
        }
        /// <summary>
        /// Matches on the bindable property names, so changes from bindings through SetValue and
        /// from the setters both update the child controls.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ContinueCommandProperty.PropertyName)
            {
                continueButton.Command = ContinueCommand;
            }
            else if (propertyName == CantUseCommandProperty.PropertyName)
            {
                cantUseTap.Command = CantUseCommand;
            }
            else if (propertyName == IsCantUseVisibleProperty.PropertyName)
            {
                cantuseStack.IsVisible = IsCantUseVisible;
            }
        }
    }
}

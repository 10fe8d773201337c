/*
 * A Xamarin.Forms content view exposes a bindable ActionCommand and hands it to the actionButton
 * element from its XAML, copying it once after InitializeComponent and again whenever a change
 * notification names that property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Windows.Input;

namespace RalreLia.CreditScore.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditScoreTrackerNoSFA : ContentView
    {
        /// <summary>
        /// One-way by default, so the control only reads the command from its binding source; a
        /// null default leaves the button with no command.
        /// </summary>
        public static readonly BindableProperty ActionCommandProperty =
            BindableProperty.Create(
                propertyName: nameof(ActionCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(CreditScoreTrackerNoSFA),
                defaultBindingMode: BindingMode.OneWay,
                defaultValue: null);

        public ICommand ActionCommand
        {
            get => (ICommand)GetValue(ActionCommandProperty);
            set
            {
                if (Equals(ActionCommand, value))
                {
                    return;
                }
                SetValue(ActionCommandProperty, value);
                OnPropertyChanged(nameof(ActionCommand));
            }
        }

        public CreditScoreTrackerNoSFA()
        {
            InitializeComponent();

            // No binding has been applied yet during construction, so this sets the default null.
            actionButton.Command = ActionCommand;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Bindings assign values through SetValue and never call the property setter, so this
            // override is what keeps the button in step with bound changes.
            if (propertyName == ActionCommandProperty.PropertyName)
            {
                actionButton.Command = ActionCommand;
            }
        }
    }
}

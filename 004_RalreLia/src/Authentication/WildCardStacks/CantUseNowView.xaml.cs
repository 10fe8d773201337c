/*
 * Shows a stack that runs a bindable command on a single tap and hides or shows itself from a
 * bindable flag. The constructor attaches one tap recognizer and copies the current values. Later
 * changes of either property reach the recognizer or stack through the OnPropertyChanged override.
 */
using Xamarin.Forms;
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms.Xaml;
using RalreLia.CustomRenderers;

namespace RalreLia.Authentication.WildCardStacks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CantUseNowView: ContentView
    {
		/// <summary>
		/// Kept so later command changes replace its Command instead of adding recognizers.
		/// </summary>
		private TapGestureRecognizer cantUseTap; 

        public AsyncCommand CantUseCommand { 
			get {
				return (AsyncCommand)GetValue(CantUseCommandProperty); 
			}
			set {
				if (Equals(CantUseCommand, value))
				{
					return;
				}
				SetValue(CantUseCommandProperty, value);
                OnPropertyChanged(nameof(CantUseCommand));
            }
		}

		public bool IsCantUseVisible
		{
			get
			{
				return (bool)GetValue(IsCantUseVisibleProperty);
			}
			set
			{
				if (IsCantUseVisible == value)
					return; 
				SetValue(IsCantUseVisibleProperty, value);
				OnPropertyChanged(nameof(IsCantUseVisible));
			}
		}

		public static readonly BindableProperty CantUseCommandProperty =
    BindableProperty.Create(nameof(CantUseCommand), typeof(ICommand), typeof(CantUseNowView), default(ICommand), BindingMode.TwoWay);

		/// <summary>
		/// Defaults to true, so the stack shows until something sets false.
		/// </summary>
		public static readonly BindableProperty IsCantUseVisibleProperty = BindableProperty.Create(nameof(IsCantUseVisible), typeof(bool), typeof(CantUseNowView), true);

		public CantUseNowView()
        {
            InitializeComponent();

			// Initialize recognizer
			cantUseTap = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1
			};

			// Set command
			cantUseTap.Command = CantUseCommand;

            // Attach recognizer to stack
			cantuseStack.GestureRecognizers.Add(cantUseTap);

			// Default visibility
            cantuseStack.IsVisible = IsCantUseVisible;
        }

		/// <summary>
		/// Runs on each property change, including SetValue from bindings, and matches names to
		/// sync the recognizer and stack.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == CantUseCommandProperty.PropertyName)
			{
				cantUseTap.Command = CantUseCommand;
			}
            if (propertyName == IsCantUseVisibleProperty.PropertyName)
			{
                cantuseStack.IsVisible = IsCantUseVisible;
            }
		}
	}
}

/*
 * Shows a security question and an answer entry with a continue button, exposing the command and
 * question text as bindable properties so a page can bind them. Each change reaches
 * OnPropertyChanged, which copies the new value onto the matching XAML element.
 */
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.WildCardStacks
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecurityQuestionStackView : ContentView
	{
		#region Bindable Properties
		public static readonly BindableProperty ContinueCommandProperty =
			BindableProperty.Create(nameof(ContinueCommand), typeof(ICommand), typeof(SecurityQuestionStackView), null, BindingMode.TwoWay);

		public static readonly BindableProperty SecurityQuestionProperty =
			BindableProperty.Create(nameof(SecurityQuestion), typeof(string), typeof(SecurityQuestionStackView), null, BindingMode.TwoWay);
		#endregion

		#region Properties
		/// <summary>
		/// Command for continue button tap
		/// </summary>
		public AsyncCommand ContinueCommand
		{
			get => (AsyncCommand)GetValue(ContinueCommandProperty);
			set
			{
				if (Equals(ContinueCommand, value)) return;
				SetValue(ContinueCommandProperty, value);
				OnPropertyChanged(nameof(ContinueCommand));
			}
		}

		public string SecurityQuestion
		{
			get => (string)GetValue(SecurityQuestionProperty);
			set
			{
				if (string.Equals(SecurityQuestion, value)) return;
				SetValue(SecurityQuestionProperty, value);
				OnPropertyChanged(nameof(SecurityQuestion));
			}
		}

		/// <summary>
		/// Reads the entry's text live rather than keeping a copy, so it returns whatever is typed
		/// at the moment it is read.
		/// </summary>
		public string CodeValue => codeEntry.Text;
		#endregion

		public SecurityQuestionStackView()
		{
			InitializeComponent();
			// At construction both properties still hold their null defaults, so the real values
			// arrive later through OnPropertyChanged.
			continueButton.Command = ContinueCommand;
			securityQuestion.Text = SecurityQuestion;
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			// Bindings write values through SetValue, which also reaches this override, so bound
			// updates are mirrored onto the controls even when the property setters are bypassed.
			if (propertyName == ContinueCommandProperty.PropertyName)
				continueButton.Command = ContinueCommand;
			else if (propertyName == SecurityQuestionProperty.PropertyName)
				securityQuestion.Text = SecurityQuestion;
		}
	}
}

/*
 * A reusable view for entering a one-time access code. It exposes bindable command, visibility and
 * message properties and pushes their values onto named XAML controls: a continue button, tap
 * recognizers on two stacks, and a message label. Init builds the controls and copies the current
 * property values once. Later changes reach the controls through the OnPropertyChanged override,
 * which matches on property names. CodeValue reads the typed code straight from the entry.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.Helpers;

namespace RalreLia.Authentication.WildCardStacks
{
	public partial class AccessCodeStackView : ContentView
	{
		public static readonly BindableProperty ContinueCommandProperty =
			BindableProperty.Create(
				"ContinueCommand",
				typeof(ICommand),
				typeof(AccessCodeStackView),
				default(ICommand),
				BindingMode.OneWay,
				null,
				null);


		public static readonly BindableProperty CantUseCommandProperty =
			BindableProperty.Create(
				"CantUseCommand",
				typeof(ICommand),
				typeof(AccessCodeStackView),
				default(ICommand),
				BindingMode.OneWay,
				null,
				null);


		public static readonly BindableProperty ResendCodeCommandProperty =
			BindableProperty.Create(
				"ResendCodeCommand",
				typeof(ICommand),
				typeof(AccessCodeStackView),
				default(ICommand),
				BindingMode.OneWay,
				null,
				null);

		/// <summary>
		/// Defaults to true, so the cant-use stack shows unless a caller sets it to false.
		/// </summary>
		public static readonly BindableProperty IsCantUseVisibleProperty =
			BindableProperty.Create(
				"IsCantUseVisible",
				typeof(bool),
				typeof(AccessCodeStackView),
				true,
				BindingMode.Default,
				null,
				null);

		public static readonly BindableProperty AccessMessageProperty =
			BindableProperty.Create(
				"AccessMessage",
				typeof(string),
				typeof(AccessCodeStackView),
				default(string),
				BindingMode.OneWay,
				null,
				null);

		public AsyncCommand ContinueCommand
		{
			get { return (AsyncCommand)GetValue(ContinueCommandProperty); }
			set
			{
				// Assigning the command already stored returns early, skipping both SetValue and
				// the extra change notification.
				if (Equals(ContinueCommand, value))
					return;
				SetValue(ContinueCommandProperty, value);
				OnPropertyChanged();
			}
		}

		public AsyncCommand CantUseCommand
		{
			get { return (AsyncCommand)GetValue(CantUseCommandProperty); }
			set
			{
				if (Equals(CantUseCommand, value))
					return;
				SetValue(CantUseCommandProperty, value);
				OnPropertyChanged();
			}
		}

		public AsyncCommand ResendCodeCommand
		{
			get { return (AsyncCommand)GetValue(ResendCodeCommandProperty); }
			set
			{
				if (Equals(ResendCodeCommand, value))
					return;
				SetValue(ResendCodeCommandProperty, value);
				OnPropertyChanged();
			}
		}


		public bool IsCantUseVisible
		{
			get { return (bool)GetValue(IsCantUseVisibleProperty); }
			set
			{
				if (IsCantUseVisible == value)
					return;
				SetValue(IsCantUseVisibleProperty, value);
				OnPropertyChanged();
			}
		}

		public string AccessMessage
		{
			get { return (string)GetValue(AccessMessageProperty); }
			set
			{
				// Ordinal comparison, so null assigned over null is also treated as unchanged.
				if (string.Equals(AccessMessage, value, StringComparison.Ordinal))
					return;
				SetValue(AccessMessageProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Kept as fields so OnPropertyChanged can swap their commands after Init has attached
		/// them.
		/// </summary>
		TapGestureRecognizer cantUseTap, resendCodeTap;

		/// <summary>
		/// Not bindable and raises no change events, so callers must read it when they need the
		/// code.
		/// </summary>
		public string CodeValue
		{
			get { return codeEntry.Text; }
		}

		public AccessCodeStackView()
		{
			Init("otp_sms");	
		}


		public AccessCodeStackView(string _type)
		{
			Init(_type);
		}

		private void Init(string _type)
		{
			// Must run first, so the named controls exist before the steps below assign to them.
			InitializeComponent();

			// Inside the constructor no bindings are applied yet, so this copies the defaults:
			// null commands, visibility true, null message.
			continueButton.Command = ContinueCommand;

			cantUseTap = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1
			};
			cantUseTap.Command = CantUseCommand;
			cantuseStack.GestureRecognizers.Add(cantUseTap);
			cantuseStack.IsVisible = IsCantUseVisible;

			accessMessage.Text = AccessMessage;

			resendCodeTap = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1
			};
			resendCodeTap.Command = ResendCodeCommand;
			resendCodeStack.GestureRecognizers.Add(resendCodeTap);


		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			// A null property name matches none of the checks below, so nothing is refreshed; for
			// example, setting AccessMessage arrives as "AccessMessage" and rewrites only the
			// label text.
			base.OnPropertyChanged(propertyName);
			if (propertyName == ContinueCommandProperty.PropertyName)
				continueButton.Command = ContinueCommand;
			if (propertyName == CantUseCommandProperty.PropertyName)
				cantUseTap.Command = CantUseCommand;
			if (propertyName == ResendCodeCommandProperty.PropertyName)
				resendCodeTap.Command = ResendCodeCommand;
			if (propertyName == IsCantUseVisibleProperty.PropertyName)
				cantuseStack.IsVisible = IsCantUseVisible;
			if (propertyName == AccessMessageProperty.PropertyName)
				accessMessage.Text = AccessMessage;
		}


	}
}

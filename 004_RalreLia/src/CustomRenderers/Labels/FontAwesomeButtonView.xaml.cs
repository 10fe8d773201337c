/*
 * A tappable view that pairs a font glyph label with a text label, with its look and command
 * driven by bindable properties. Each property setter skips unchanged values, stores the value
 * through SetValue and raises the change. The OnPropertyChanged override then copies the new value
 * onto FontLabel, TextLabel or TapCommand. The constructor shows placeholder text until LabelText
 * and FontText are set.
 */
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CustomRenderers.Labels
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FontAwesomeButtonView : ContentView
	{
		#region Bindable Properties

		public static readonly BindableProperty LabelTextProperty =
			BindableProperty.Create(nameof(LabelText), typeof(string), typeof(FontAwesomeButtonView));

		public string LabelText
		{
			get => (string)GetValue(LabelTextProperty);
			set
			{
				// The equality guard avoids a redundant SetValue and change notification when a
				// binding or caller assigns the current value again.
				if (LabelText == value) return;
				SetValue(LabelTextProperty, value);
				OnPropertyChanged(nameof(LabelText));
			}
		}

		/// <summary>
		/// Defaults to StyleHelper.FontAwesomeButtonText, but that default only reaches TextLabel
		/// if the property changes, since the constructor does not copy it.
		/// </summary>
		public static readonly BindableProperty LabelTextStyleProperty =
		   BindableProperty.Create(nameof(LabelTextStyle), typeof(Style), typeof(FontAwesomeButtonView),
		   StyleHelper.FontAwesomeButtonText);

		public Style LabelTextStyle
		{
			get => (Style)GetValue(LabelTextStyleProperty);
			set
			{
				if (LabelTextStyle == value) return;
				SetValue(LabelTextStyleProperty, value);
				OnPropertyChanged(nameof(LabelTextStyle));
			}
		}

		public static readonly BindableProperty FontTextProperty =
			BindableProperty.Create(nameof(FontText), typeof(string), typeof(FontAwesomeButtonView));
		public string FontText
		{
			get => (string)GetValue(FontTextProperty);
			set
			{
				if (FontText == value) return;
				SetValue(FontTextProperty, value);
				OnPropertyChanged(nameof(FontText));
			}
		}

		/// <summary>
		/// The 32.0 default here and Constants.Black below are not pushed to FontLabel at
		/// construction. FontLabel keeps its XAML size and color until these properties change.
		/// </summary>
		public static readonly BindableProperty FontTextSizeProperty =
			BindableProperty.Create(nameof(FontTextSize), typeof(double), typeof(FontAwesomeButtonView), 32.0);
		public double FontTextSize
		{
			get => (double)GetValue(FontTextSizeProperty);
			set
			{
				if (FontTextSize == value) return;
				SetValue(FontTextSizeProperty, value);
				OnPropertyChanged(nameof(FontTextSize));
			}
		}

		public static readonly BindableProperty FontTextColorProperty =
			BindableProperty.Create(nameof(FontTextColor), typeof(Color), typeof(FontAwesomeButtonView), Constants.Black);
		public Color FontTextColor
		{
			get => (Color)GetValue(FontTextColorProperty);
			set
			{
				if (FontTextColor == value) return;
				SetValue(FontTextColorProperty, value);
				OnPropertyChanged(nameof(FontTextColor));
			}
		}

		public static readonly BindableProperty FontFamilyProperty =
			BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(FontAwesomeButtonView));
		public string FontFamily
		{
			get => (string)GetValue(FontFamilyProperty);
			set
			{
				if (FontFamily == value) return;
				SetValue(FontFamilyProperty, value);
				OnPropertyChanged(nameof(FontFamily));
			}
		}

		public static readonly BindableProperty ButtonCommandProperty =
			BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(FontAwesomeButtonView));
		public Helpers.AsyncCommand ButtonCommand
		{
			get => (Helpers.AsyncCommand)GetValue(ButtonCommandProperty);
			set
			{
				if (ButtonCommand == value) return;
				SetValue(ButtonCommandProperty, value);
				OnPropertyChanged(nameof(ButtonCommand));
			}
		}

		#endregion

		/// <summary>
		/// Runs before any binding or property assignment, so FontText, LabelText and ButtonCommand
		/// are normally still at their defaults here, and the placeholder glyph and Deposits text
		/// are shown.
		/// </summary>
		public FontAwesomeButtonView()
		{
			InitializeComponent();

			FontLabel.Text = string.IsNullOrWhiteSpace(FontText) ? "\uf030" : FontText;
			TextLabel.Text = string.IsNullOrWhiteSpace(LabelText) ? "Deposits" : LabelText;

			// Later command assignments arrive through OnPropertyChanged instead.
			if (ButtonCommand != null)
				TapCommand.Command = ButtonCommand;
		}

		/// <summary>
		/// Reached both from the setters and from BindableObject.SetValue when a bound value
		/// changes, so XAML bindings that bypass the setters still update the inner controls.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			// Matches on the registered property name. A name not listed, such as one from the
			// base view, only runs the base handler.
			if (propertyName == LabelTextProperty.PropertyName)
				TextLabel.Text = LabelText;
			else if (propertyName == LabelTextStyleProperty.PropertyName)
				TextLabel.Style = LabelTextStyle;
			else if (propertyName == FontTextProperty.PropertyName)
				FontLabel.Text = FontText;
			else if (propertyName == FontTextColorProperty.PropertyName)
				FontLabel.TextColor = FontTextColor;
			else if (propertyName == FontTextSizeProperty.PropertyName)
				FontLabel.FontSize = FontTextSize;
			else if (propertyName == FontFamilyProperty.PropertyName)
				FontLabel.FontFamily = FontFamily;
			else if (propertyName == ButtonCommandProperty.PropertyName)
				TapCommand.Command = (ICommand)GetValue(ButtonCommandProperty);
		}
	}
}

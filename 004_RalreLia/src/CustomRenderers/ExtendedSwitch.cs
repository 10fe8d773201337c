/*
 * Extends the platform switch with three bindable colours for the on, off and disabled states,
 * which can be set in code or bound. Each CLR property reads its value through GetValue. On set,
 * it returns early when the colour is unchanged; otherwise it calls SetValue and then raises a
 * change notification under the property's name.
 */
using Xamarin.Forms;

namespace RalreLia.CustomRenderers
{
	public class ExtendedSwitch : Switch
	{
		/// <summary>
		/// Defaults to white; with two-way mode, a bound source is updated when the control's value
		/// changes.
		/// </summary>
		public static readonly BindableProperty SwitchOffColorProperty = BindableProperty.Create(propertyName:
			"SwitchOffColor", returnType: typeof(Color), declaringType: typeof(ExtendedSwitch),
			defaultValue: Color.White, defaultBindingMode: BindingMode.TwoWay,
			validateValue: null, propertyChanged: null);

		/// <summary>
		/// The default comes from a hex string in a resource class and is parsed once, when the
		/// static fields are initialised.
		/// </summary>
		public static readonly BindableProperty SwitchOnColorProperty = BindableProperty.Create(propertyName:
	"SwitchOnColor", returnType: typeof(Color), declaringType: typeof(ExtendedSwitch),
			defaultValue: Color.FromHex(ColorResources.ActionItemsOnDark), defaultBindingMode: BindingMode.TwoWay,
			validateValue: null, propertyChanged: null);

		public static readonly BindableProperty SwitchDisabledColorProperty = BindableProperty.Create(propertyName:
	"SwitchDisabledColor", returnType: typeof(Color), declaringType: typeof(ExtendedSwitch),
			defaultValue: Color.Gray, defaultBindingMode: BindingMode.TwoWay,
			validateValue: null, propertyChanged: null);

		public Color SwitchOffColor
		{
			get { return (Color)GetValue(SwitchOffColorProperty); }
			set
			{
				// Unchanged colours return here, so neither SetValue nor the notification below
				// runs.
				if (SwitchOffColor == value)
					return;

				SetValue(SwitchOffColorProperty, value);
				OnPropertyChanged(nameof(SwitchOffColor));
			}
		}

		public Color SwitchOnColor
		{
			get { return (Color)GetValue(SwitchOnColorProperty); }
			set
			{
				if (SwitchOnColor == value)
					return;

				SetValue(SwitchOnColorProperty, value);
				OnPropertyChanged(nameof(SwitchOnColor));
			}
		}

		public Color SwitchDisabledColor
		{
			get { return (Color)GetValue(SwitchDisabledColorProperty); }
			set
			{
				if (SwitchDisabledColor == value)
					return;

				SetValue(SwitchDisabledColorProperty, value);
				OnPropertyChanged(nameof(SwitchDisabledColor));
			}
		}
	}
}

/*
 * Wraps an icon label and a text label in a tappable view and exposes their settings as bindable
 * properties of its own. Every value change, whether it comes from a binding or from a CLR setter,
 * ends up in the OnPropertyChanged override. That override matches the property name and copies
 * the new value onto TextLabel, FontLabel or TapCommand. A one-character FontText is turned into a
 * four-digit hex code before it reaches FontLabel. Properties left at their defaults never pass
 * through that routing, so the inner controls keep what InitializeComponent gave them.
 */
using System;
using System.Text;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RalreLia.Helpers;

namespace RalreLia.CustomRenderers.Labels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DuoToneButtonView : ContentView
    {
        /// <summary>
        /// Each bindable property is copied onto an inner control only when its value changes; the
        /// OnPropertyChanged override shows where each one lands.
        /// </summary>
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(propertyName: nameof(LabelText), returnType: typeof(string), declaringType: typeof(DuoToneButtonView), defaultValue: null);
        public static readonly BindableProperty LabelTextSizeProperty = BindableProperty.Create(propertyName: nameof(LabelTextSize), returnType: typeof(double), declaringType: typeof(DuoToneButtonView), defaultValue: 14.0);
        /// <summary>
        /// The default is read once from StyleHelper when the property is created, so every
        /// instance starts with that same Style object.
        /// </summary>
        public static readonly BindableProperty LabelTextStyleProperty = BindableProperty.Create(propertyName: nameof(LabelTextStyle), returnType: typeof(Style), declaringType: typeof(DuoToneButtonView), defaultValue: StyleHelper.FontAwesomeButtonText);

        public static readonly BindableProperty FontTextProperty = BindableProperty.Create(propertyName: nameof(FontText), returnType: typeof(string), declaringType: typeof(DuoToneButtonView), defaultValue: null);
        public static readonly BindableProperty FontTextSizeProperty = BindableProperty.Create(propertyName: nameof(FontTextSize), returnType: typeof(double), declaringType: typeof(DuoToneButtonView), defaultValue: 32.0);
        /// <summary>
        /// Both tones default to the same color, so the icon looks single-toned until one of them
        /// is set.
        /// </summary>
        public static readonly BindableProperty PrimaryFontTextColorProperty = BindableProperty.Create(propertyName: nameof(PrimaryFontTextColor), returnType: typeof(Color), declaringType: typeof(DuoToneButtonView), defaultValue: StyleHelper.ButtonGreen);
        public static readonly BindableProperty SecondaryFontTextColorProperty = BindableProperty.Create(propertyName: nameof(SecondaryFontTextColor), returnType: typeof(Color), declaringType: typeof(DuoToneButtonView), defaultValue: StyleHelper.ButtonGreen);

        /// <summary>
        /// This is declared as ICommand even though the CLR property exposes AsyncCommand; the
        /// routing reads the raw stored value, so a plain ICommand bound here still reaches
        /// TapCommand.
        /// </summary>
        public static readonly BindableProperty ButtonCommandProperty = BindableProperty.Create(propertyName: nameof(ButtonCommand), returnType: typeof(ICommand), declaringType: typeof(DuoToneButtonView), defaultValue: null);

        public static readonly BindableProperty PrimaryOpacityProperty = BindableProperty.Create(propertyName: nameof(PrimaryOpacity), returnType: typeof(double), declaringType: typeof(DuoToneButtonView), defaultValue: 1.0);
        public static readonly BindableProperty SecondaryOpacityProperty = BindableProperty.Create(propertyName: nameof(SecondaryOpacity), returnType: typeof(double), declaringType: typeof(DuoToneButtonView), defaultValue: 1.0);
        /// <summary>
        /// This one writes to both tones at once, while PrimaryOpacity and SecondaryOpacity each
        /// write to one side, so whichever was set last decides each side.
        /// </summary>
        public static readonly BindableProperty IconOpacityProperty = BindableProperty.Create(propertyName: nameof(IconOpacity), returnType: typeof(double), declaringType: typeof(DuoToneButtonView), defaultValue: 1.0);

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set
            {
                // The ordinal comparison skips the write when the text is unchanged, so a repeated
                // value raises no notification.
                if (string.Equals(LabelText, value, StringComparison.Ordinal)) return;
                // SetValue itself raises OnPropertyChanged with the bindable property's name when
                // the value differs, and that is what pushes it onto TextLabel; bindings take the
                // same path without going through this setter.
                SetValue(LabelTextProperty, value);
                OnPropertyChanged();
            }
        }

        public double LabelTextSize
        {
            get => (double)GetValue(LabelTextSizeProperty);
            set
            {
                // This is an exact double comparison, so only an identical size is skipped.
                if (LabelTextSize == value) return;
                SetValue(LabelTextSizeProperty, value);
                OnPropertyChanged();
            }
        }

        public Style LabelTextStyle
        {
            get => (Style)GetValue(LabelTextStyleProperty);
            set
            {
                if (object.Equals(LabelTextStyle, value)) return;
                SetValue(LabelTextStyleProperty, value);
                OnPropertyChanged();
            }
        }

        public string FontText
        {
            get => (string)GetValue(FontTextProperty);
            set
            {
                if (string.Equals(FontText, value, StringComparison.Ordinal)) return;
                SetValue(FontTextProperty, value);
                OnPropertyChanged();
            }
        }

        public double FontTextSize
        {
            get => (double)GetValue(FontTextSizeProperty);
            set
            {
                if (FontTextSize == value) return;
                SetValue(FontTextSizeProperty, value);
                OnPropertyChanged();
            }
        }

        public Color PrimaryFontTextColor
        {
            get => (Color)GetValue(PrimaryFontTextColorProperty);
            set
            {
                // Color equality compares component values, so assigning an equal color is
                // skipped.
                if (PrimaryFontTextColor == value) return;
                SetValue(PrimaryFontTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color SecondaryFontTextColor
        {
            get => (Color)GetValue(SecondaryFontTextColorProperty);
            set
            {
                if (SecondaryFontTextColor == value) return;
                SetValue(SecondaryFontTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Typed as AsyncCommand over an ICommand property, so the getter returns null if a plain
        /// ICommand is stored through the bindable property.
        /// </summary>
        public AsyncCommand ButtonCommand
        {
            get => GetValue(ButtonCommandProperty) as AsyncCommand;
            set
            {
                if (object.Equals(ButtonCommand, value)) return;
                SetValue(ButtonCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public double PrimaryOpacity
        {
            get => (double)GetValue(PrimaryOpacityProperty);
            set
            {
                if (PrimaryOpacity == value) return;
                SetValue(PrimaryOpacityProperty, value);
                OnPropertyChanged();
            }
        }

        public double SecondaryOpacity
        {
            get => (double)GetValue(SecondaryOpacityProperty);
            set
            {
                if (SecondaryOpacity == value) return;
                SetValue(SecondaryOpacityProperty, value);
                OnPropertyChanged();
            }
        }

        public double IconOpacity
        {
            get => (double)GetValue(IconOpacityProperty);
            set
            {
                if (IconOpacity == value) return;
                SetValue(IconOpacityProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// InitializeComponent creates TextLabel, FontLabel and TapCommand, which the property
        /// routing writes to directly.
        /// </summary>
        public DuoToneButtonView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Compares the changed name with each bindable property's PropertyName and copies the
        /// value onto the matching inner control. Names that match none, such as base-class
        /// properties, only reach the base call, which runs first so that bindings to this view are
        /// still notified.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == LabelTextProperty.PropertyName) TextLabel.Text = LabelText;
            else if (propertyName == LabelTextStyleProperty.PropertyName) TextLabel.Style = LabelTextStyle;
            else if (propertyName == LabelTextSizeProperty.PropertyName) TextLabel.FontSize = LabelTextSize;

            else if (propertyName == FontTextProperty.PropertyName)
            {
                // Only a single UTF-16 code unit is converted. Null, empty and multi-character
                // strings, and characters outside the basic plane (two code units), take the else
                // branch.
                if (FontText != null && FontText.Length == 1)
                {
                    // Convert first character char in string to hex string
                    byte[] bytes = Encoding.Unicode.GetBytes(FontText);
                    // Encoding.Unicode is little-endian UTF-16, so bytes[0] is the low byte and
                    // bytes[1] the high byte. Writing high then low gives the code point in hex,
                    // e.g. "A" yields bytes 0x41, 0x00 and the string "0041".
                    var hex = string.Format("{0:x2}{1:x2}", bytes[1], bytes[0]);

                    FontLabel.Icon = hex;
                }
                else
                {
                    // Anything that is not one character is passed on as given, so a caller may
                    // supply the hex code directly.
                    FontLabel.Icon = FontText;
                }
            }
            else if (propertyName == PrimaryFontTextColorProperty.PropertyName) FontLabel.PrimaryColor = PrimaryFontTextColor;
            else if (propertyName == SecondaryFontTextColorProperty.PropertyName) FontLabel.SecondaryColor = SecondaryFontTextColor;
            else if (propertyName == FontTextSizeProperty.PropertyName) FontLabel.IconSize = FontTextSize;

            else if (propertyName == ButtonCommandProperty.PropertyName) TapCommand.Command = (ICommand)GetValue(ButtonCommandProperty);

            else if (propertyName == PrimaryOpacityProperty.PropertyName) FontLabel.PrimaryOpacity = PrimaryOpacity;
            else if (propertyName == SecondaryOpacityProperty.PropertyName) FontLabel.SecondaryOpacity = SecondaryOpacity;
            else if (propertyName == IconOpacityProperty.PropertyName)
            {
                // Both tones get the same value here; a later change to PrimaryOpacity or
                // SecondaryOpacity overwrites only its own side.
                FontLabel.PrimaryOpacity = IconOpacity;
                FontLabel.SecondaryOpacity = IconOpacity;
            }
        }
    }
}

/*
 * Extends Entry with bindable display settings: a background image and its on/off switch, an
 * underline switch, a free-form state string, normal and error border colours with an error flag,
 * and a character limit. Every property wraps its BindableProperty in the same pattern. The getter
 * casts GetValue, and the setter returns on an equal value, otherwise calls SetValue and raises
 * OnPropertyChanged under the property's name. Nothing in this class acts on these values; the
 * constructor only sets when the clear button shows.
 */
namespace RalreLia.CustomRenderers
{
    using System;
    using Xamarin.Forms;

    /// <summary>
    /// Extended entry.
    /// </summary>
    public class ExtendedEntry : Entry
    {
        /// <summary>
        /// The background image property.
        /// </summary>
        public static readonly BindableProperty BackgroundImageProperty = BindableProperty.Create("BackgroundImage", typeof(string), typeof(ExtendedEntry), null);

        /// <summary>
        /// The enable background property.
        /// </summary>
        public static readonly BindableProperty EnableBackgroundProperty = BindableProperty.Create("EnableBackground", typeof(bool), typeof(ExtendedEntry), false);

        /// <summary>
        /// The disable underline property.
        /// </summary>
        public static readonly BindableProperty NoUnderlineProperty = BindableProperty.Create("NoUnderline", typeof(bool), typeof(ExtendedEntry), false);


        /// <summary>
        /// A free-form string with a null default; this class places no restriction on which values
        /// it may hold.
        /// </summary>
        public static readonly BindableProperty ExtendedStateProperty = BindableProperty.Create("ExtendedState", typeof(string), typeof(ExtendedEntry), null);

        /// <summary>
        /// TwoWay by default, so a binding on this flag also writes changes made on the control
        /// back to its source.
        /// </summary>
        public static readonly BindableProperty IsBorderErrorVisibleProperty = BindableProperty.Create("IsBorderErrorVisible", typeof(bool), typeof(ExtendedEntry), false, BindingMode.TwoWay);

        /// <summary>
        /// Both border colours default to Transparent and bind TwoWay; the error colour is kept
        /// separate from the normal border colour so the two can differ.
        /// </summary>
        public static readonly BindableProperty BorderErrorColorProperty = BindableProperty.Create("BorderErrorColor", typeof(Color), typeof(ExtendedEntry), Color.Transparent, BindingMode.TwoWay);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(ExtendedEntry), Color.Transparent, BindingMode.TwoWay);

        /// <summary>
        /// Defaults to Int32.MaxValue, in effect no limit; this class stores the number but never
        /// trims Text to it.
        /// </summary>
        public static readonly BindableProperty MaximumCharactersProperty = BindableProperty.Create("MaximumCharacters", typeof(int), typeof(ExtendedEntry), Int32.MaxValue, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the background image.
        /// </summary>
        /// <value>The background image.</value>
        public string BackgroundImage
        {
            get
            {
                return (string)GetValue(BackgroundImageProperty);
            }

            set
            {
                // Ordinal comparison treats two nulls as equal, and strings differing only in case
                // as a change: going from "a.png" to "A.png" is stored and notified.
                if (string.Equals(this.BackgroundImage, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SetValue(BackgroundImageProperty, value);

                this.OnPropertyChanged("BackgroundImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the background is enabled.
        /// </summary>
        /// <value><c>true</c> if the background is enabled; otherwise, <c>false</c>.</value>
        public bool EnableBackground
        {
            get
            {
                return (bool)GetValue(EnableBackgroundProperty);
            }

            set
            {
                // Setting the current value is a no-op, so repeated assignments of the same flag
                // raise no notification from this setter.
                if (this.EnableBackground == value)
                {
                    return;
                }

                this.SetValue(EnableBackgroundProperty, value);

                this.OnPropertyChanged("EnableBackground");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="T:RalreLia.CustomRenderers.ExtendedEntry"/> no underline.
        /// </summary>
        /// <value><c>true</c> if no underline; otherwise, <c>false</c>.</value>
        public bool NoUnderline
        {
            get
            {
                return (bool)GetValue(NoUnderlineProperty);
            }

            set
            {
                if (this.NoUnderline == value)
                {
                    return;
                }

                this.SetValue(NoUnderlineProperty, value);

                this.OnPropertyChanged("NoUnderline");
            }
        }

        public string ExtendedState {
            get
            {
                return (string)GetValue(ExtendedStateProperty);
            }

            set
            {
                // Same ordinal rule as BackgroundImage, so a state string differing only in case
                // counts as a new state.
                if (string.Equals(this.ExtendedState, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SetValue(ExtendedStateProperty, value);

                this.OnPropertyChanged("ExtendedState");
            }
        }

        public bool IsBorderErrorVisible {
            get
            {
                return (bool)GetValue(IsBorderErrorVisibleProperty);
            }

            set
            {
                if (this.IsBorderErrorVisible == value)
                {
                    return;
                }

                this.SetValue(IsBorderErrorVisibleProperty, value);

                this.OnPropertyChanged("IsBorderErrorVisible");
            }
        }

        public Color BorderErrorColor
        {
            get
            {
                return (Color)GetValue(BorderErrorColorProperty);
            }

            set
            {
                // Color equality compares components, so an equal colour built separately also
                // returns early here.
                if (this.BorderErrorColor == value)
                {
                    return;
                }

                this.SetValue(BorderErrorColorProperty, value);

                this.OnPropertyChanged("BorderErrorColor");
            }
        }
        public Color BorderColor
        {
            get
            {
                return (Color)GetValue(BorderColorProperty);
            }

            set
            {
                if (this.BorderColor == value)
                {
                    return;
                }

                this.SetValue(BorderColorProperty, value);

                this.OnPropertyChanged("BorderColor");
            }
        }

        public int MaximumCharacters
        {
            get
            {
                return (int)GetValue(MaximumCharactersProperty);
            }

            set
            {
                // Zero or a negative number is stored as given; there is no range check.
                if (this.MaximumCharacters == value)
                {
                    return;
                }

                this.SetValue(MaximumCharactersProperty, value);

                this.OnPropertyChanged("MaximumCharacters");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:RalreLia.CustomRenderers.ExtendedEntry"/> class.
        /// </summary>
        public ExtendedEntry()
        {
            // Shows the clear button only while the entry is being edited; DoneEntry and other
            // subclasses inherit this setting.
            this.ClearButtonVisibility = Xamarin.Forms.ClearButtonVisibility.WhileEditing;
        }
    }
}

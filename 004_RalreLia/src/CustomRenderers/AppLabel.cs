namespace RalreLia.CustomRenderers
{
    using Xamarin.Forms;

    public class AppLabel : Label
    {
        /// <summary>
        /// The font type that can be defined as bindable property on this label
        /// </summary>
        public enum FontType
        {
            /// <summary>
            /// Regular comes first and is the registered default.
            /// </summary>
            Regular, Medium
        };

        /// <summary>
        /// The font type property in the controls as bindable
        /// </summary>
        /// <returns>The font type property.</returns>
        public static readonly BindableProperty FontTypeProperty =
            BindableProperty.Create("FontFamilyType", typeof(FontType), typeof(AppLabel), FontType.Regular);

        /// <summary>
        /// Gets or sets the type of the font family.
        /// </summary>
        /// <value>The type of the font family.</value>
        public FontType FontFamilyType
        {
            // The property is registered as FontFamilyType, matching this CLR name rather than the
            // field name FontTypeProperty.
            get { return (FontType)GetValue(FontTypeProperty); }
            set
            {
                // Equal values return early, so re-setting the same font raises no notification.
                if (this.FontFamilyType == value)
                {
                    return;
                }
                this.SetValue(FontTypeProperty, value);

                this.OnPropertyChanged("FontFamilyType");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CustomRenderers.AppLabel"/> class.
        /// </summary>
        public AppLabel()
        {
        }
    }
}

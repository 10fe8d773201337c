/*
 * Shows a tappable row made of a text label and an SVG image loaded from embedded resources. Each
 * bindable property, once changed, reaches OnPropertyChanged, which copies its value onto the
 * matching child control: the label, the image or the tap recognizer. The child controls are
 * created by InitializeComponent, so the constructor must call it before touching them.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CustomRenderers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SVGImageView : ContentView
    {
        // Custom binding properties for Label
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create("LabelText", typeof(string), typeof(SVGImageView),
            default(string), BindingMode.TwoWay);
        /// <summary>
        /// Until this property is changed, TextLabel keeps whatever style the XAML gave it, because
        /// only a change runs the code that copies the style across.
        /// </summary>
        public static readonly BindableProperty LabelTextStyleProperty = BindableProperty.Create("LabelTextStyle", typeof(Style), typeof(SVGImageView),
            StyleHelper.FontAwesomeButtonText, BindingMode.TwoWay);

        // Custom binding properties for Image
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("ImageFile", typeof(string), typeof(SVGImageView),
            default(string), BindingMode.TwoWay);
        /// <summary>
        /// Used for both the width and the height of the image, so the image is always laid out
        /// square. With the 32.0 default, that is a 32 by 32 box.
        /// </summary>
        public static readonly BindableProperty ImageSizeProperty = BindableProperty.Create("ImageSize", typeof(double), typeof(SVGImageView),
            32.0, BindingMode.TwoWay);

        // Custom binding properties to handle TapRecognizer
        public static readonly BindableProperty ButtonCommandProperty = BindableProperty.Create("ButtonCommand", typeof(ICommand), typeof(SVGImageView),
            default(ICommand), BindingMode.TwoWay);

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set
            {
                // The comparison is ordinal and case-sensitive, so changing "deposits" to
                // "Deposits" counts as a change and updates the label.
                if (string.Equals(LabelText, value, StringComparison.Ordinal)) return;

                SetValue(LabelTextProperty, value);
                OnPropertyChanged(nameof(LabelText));
            }
        }
        public Style LabelTextStyle
        {
            get { return (Style)GetValue(LabelTextStyleProperty); }
            set
            {
                if (Equals(LabelTextStyle, value)) return;

                SetValue(LabelTextStyleProperty, value);
                OnPropertyChanged(nameof(LabelTextStyle));
            }
        }
        public string ImageFile
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set
            {
                if (string.Equals(ImageFile, value, StringComparison.Ordinal)) return;

                SetValue(ImageSourceProperty, value);
                OnPropertyChanged(nameof(ImageFile));
            }
        }
        public double ImageSize
        {
            get { return (double)GetValue(ImageSizeProperty); }
            set
            {
                // This is an exact double comparison, so 32.0 against 32.0000001 still counts as a
                // change and resizes the image.
                if (ImageSize == value) return;

                SetValue(ImageSizeProperty, value);
                OnPropertyChanged(nameof(ImageSize));
            }
        }
        public AsyncCommand ButtonCommand
        {
            // The stored value is cast to AsyncCommand here, while the tap recognizer at the end
            // of OnPropertyChanged reads it as a plain ICommand.
            get { return (AsyncCommand)GetValue(ButtonCommandProperty); }
            set
            {
                if (Equals(ButtonCommand, value)) return;

                SetValue(ButtonCommandProperty, value);
                OnPropertyChanged(nameof(ButtonCommand));
            }
        }

        /// <summary>
        /// No binding has run yet at this point, so LabelText still holds its null default and the
        /// label shows "Deposits". For the same reason ButtonCommand is null and the tap command is
        /// left unset.
        /// </summary>
        public SVGImageView()
        {
            InitializeComponent();

            // set the property for LabelText
            TextLabel.Text = string.IsNullOrWhiteSpace(this.LabelText) ? "Deposits" : this.LabelText;

            // set the property for ButtonCommand
            if (ButtonCommand != null)
                TapCommand.Command = ButtonCommand;
        }

        // Whenever one of the bindable properties changes this method is called
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // The base call runs first, so other listeners are notified before the child controls
            // are updated.
            base.OnPropertyChanged(propertyName);

            // The name is matched against each property's registered name. For the image that name
            // is "ImageFile", which is also the name the ImageFile setter raises.
            if (propertyName == LabelTextProperty.PropertyName)
            {
                TextLabel.Text = LabelText;
            }
            else if (propertyName == LabelTextStyleProperty.PropertyName)
            {
                TextLabel.Style = LabelTextStyle;
            }else if(propertyName == ImageSourceProperty.PropertyName)
            {
                // The resource name is built from ImageFile, which must include its extension:
                // "card.svg" gives "RalreLia.Resources.Images.card.svg", looked up in
                // App.RootAssembly.
                SvgImage.Source = new FFImageLoading.Forms.EmbeddedResourceImageSource($"RalreLia.Resources.Images.{ImageFile}", App.RootAssembly);
            } 
            else if (propertyName == ImageSizeProperty.PropertyName)
            {
                SvgImage.WidthRequest = ImageSize;
                SvgImage.HeightRequest = ImageSize;
            }
            else if (propertyName == ButtonCommandProperty.PropertyName)
            {
                // Reading the raw ICommand avoids the AsyncCommand cast, so any command type can
                // be bound to the tap.
                TapCommand.Command = (ICommand)GetValue(ButtonCommandProperty);
            }

        }
	
	}
}

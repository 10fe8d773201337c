/*
 * Renders every Label in the app, since it is exported for the base Label type. It sets each
 * label's typeface from "Fonts/FontAwesome.ttf" in the app assets, and it applies the element's
 * FontSize in dip. The size is set when the element attaches and again after every property
 * change.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using RalreLia.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(FontAwesomeLabelRenderer))]

namespace RalreLia.Droid.Renderers
{
    public class FontAwesomeLabelRenderer : LabelRenderer
    {
        private Context context;

        public FontAwesomeLabelRenderer(Context _context)
            : base(_context)
        {
            context = _context;
        }

        /// <summary>
        /// Applies FontSize in dip rather than sp, so the system font-scale setting does not
        /// enlarge it. It does nothing when either the control or the element is missing.
        /// </summary>
        protected void setFontSizeAgain()
        {
            var label = this.Control;
            var element = this.Element;
            if (label != null && element != null)
            {
                label.SetTextSize(ComplexUnitType.Dip, (float)element.FontSize);
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            // This call checks for nulls itself, so it can run before the Control check below.
            setFontSizeAgain();


            if (Control == null)
                return;

            try
            {
                // If the font asset cannot be loaded, the empty catch leaves the label with its
                // default typeface.
                Typeface FoundTypeface = Typeface.CreateFromAsset(context.Assets, "Fonts/FontAwesome.ttf");
                Control.SetTypeface(FoundTypeface, Android.Graphics.TypefaceStyle.Normal);
            }
            catch
            {
            }


        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // This runs on every property change, not only FontSize, and each time resets the
            // native text size to the element's FontSize.
            setFontSizeAgain();
        }


    }
}

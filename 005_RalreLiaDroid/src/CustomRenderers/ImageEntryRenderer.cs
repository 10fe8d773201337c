/*
 * Renders an ImageEntry on Android. On first attach it sets the text size, adds an optional icon
 * from a drawable resource on the left or right, and tints or hides the underline. It also loads a
 * "Roboto-" font from the app assets. After that, the renderer acts only on font size changes.
 * OnElementChanged assigns the element field before it calls GetDrawable, which reads the
 * requested image width and height from that field.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using System;
using System.ComponentModel;
using RalreLia.CustomRenderers;
using RalreLia.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using Android.Text;
using Android.Content;
using Android.Widget;
using Android;

[assembly: ExportRenderer(typeof(ImageEntry), typeof(ImageEntryRenderer))]
namespace RalreLia.Droid.CustomRenderers
{
    public class ImageEntryRenderer : EntryRenderer
    {
        ImageEntry element;
        private Context context;

        public ImageEntryRenderer(Context _context) : base(_context)
        {
            context = _context;
        }

        /// <summary>
        /// Sets the element's FontSize in dip rather than sp, so the system font-scale setting does
        /// not enlarge it. It does nothing when either the control or the element is missing.
        /// </summary>
        protected void setFontSizeAgain()
        {
            var nativeEditText = this.Control as Android.Widget.EditText;
            var element = this.Element as Entry;
            if (nativeEditText != null && element != null)
            {
                nativeEditText.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)element.FontSize);
            }
        }


        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // The renderer only configures a first attach to a new element. A re-attach or a
            // detach returns early.
            if (e.OldElement != null || e.NewElement == null)
            {
                return;
            }

            setFontSizeAgain();


            element = this.Element as ImageEntry;
            var entry = Control as FormsEditText;
            if (!string.IsNullOrEmpty(element.Image))
            {

                // Alignment values other than Left and Right add no icon.
                switch (element.ImageAlignment)
                {
                    case ImageAlignment.Left:

                        entry.SetCompoundDrawablesWithIntrinsicBounds(GetDrawable(element.Image), null, null, null);
                        break;
                    case ImageAlignment.Right:
                        entry.SetCompoundDrawablesWithIntrinsicBounds(null, null, GetDrawable(element.Image), null);
                        break;
                }

            }

            // This is a gap in pixels between the icon and the text.
            entry.CompoundDrawablePadding = 25;
            // Tinting the background drawable colours the underline with LineColor.
            Control.Background.SetColorFilter(element.LineColor.ToAndroid(), PorterDuff.Mode.SrcAtop);

            if (element.NoUnderline)
            {
                // The background is replaced with a transparent colour, so the tint applied above
                // no longer shows.
                Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
            if (!string.IsNullOrWhiteSpace(element.FontFamily))
            {
                // Only names that start with "Roboto-", in any case, are loaded from assets. For
                // example, "Roboto-Light" loads "Fonts/Roboto-Light.ttf".
                if (element.FontFamily.StartsWith("Roboto-", StringComparison.CurrentCultureIgnoreCase))
                {
                    string typeface = element.FontFamily;
                    typeface = "Fonts/" + typeface + ".ttf";
                    var tf = Android.Graphics.Typeface.CreateFromAsset(context.Assets, typeface);
                    TypefaceStyle tfs = TypefaceStyle.Normal;

                    // Only a FontAttributes value exactly equal to Bold or Italic changes the
                    // style. Any other value keeps Normal.
                    if (element.FontAttributes == FontAttributes.Bold)
                    {
                        tfs = TypefaceStyle.Bold;
                    }

                    if (element.FontAttributes == FontAttributes.Italic)
                    {
                        tfs = TypefaceStyle.Italic;
                    }

                    entry.SetTypeface(tf, tfs);
                }
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control == null)
                return;

            var element = (ImageEntry)this.Element;

            // FontSize is the only property change handled here. All other changes are left to the
            // base renderer.
            if (e.PropertyName == Entry.FontSizeProperty.PropertyName)
            {
                setFontSizeAgain();
            }
        }

        private BitmapDrawable GetDrawable(string imageEntryImage)
        {
            // The name is cut at its first dot, so "icon.png" becomes "icon". Split always returns
            // at least one element.
            string[] arr = imageEntryImage.Split(new char[] { '.' });
            if (arr.Length != 0)
            {
                imageEntryImage = arr[0];
            }
            // Looks up a drawable resource by name in the app's package. The result is 0 when no
            // resource has that name.
            var resId = this.Resources.GetIdentifier(imageEntryImage, "drawable", Context.PackageName);
            var drawable = ContextCompat.GetDrawable(Context, resId);
            var img = ((BitmapDrawable)drawable).Bitmap;
            // The bitmap is scaled to twice the requested size. For example, an ImageWidth and
            // ImageHeight of 20 give a 40 by 40 pixel bitmap, and true turns on filtering.
            return new BitmapDrawable(this.Resources, Bitmap.CreateScaledBitmap(img, element.ImageWidth * 2, element.ImageHeight * 2, true));
        }
    }
}

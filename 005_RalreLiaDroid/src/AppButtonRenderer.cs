/*
 * Renders Xamarin.Forms Buttons on Android and reapplies the element's FontSize to the native
 * control in density-independent pixels. This happens when the renderer is attached to an element
 * and again when the Font property changes. Both paths go through one helper, which does nothing
 * until the native control and the element both exist.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using RalreLia;
using RalreLia.Droid;

[assembly: ExportRenderer(typeof(Button), typeof(RalreLia.Droid.AppButtonRenderer))]
namespace RalreLia.Droid
{
    public class AppButtonRenderer : ButtonRenderer
    {
        Context context;
        public AppButtonRenderer(Context _context) : base(_context)
        {
            this.context = _context;
        }

        protected void setFontSizeAgain()
        {
            var nativeControl = Control;
            var nativeElement = Element;

            if (nativeControl != null && nativeElement != null)
            {
                // Dip units are not scaled by the system font-scale setting the way Sp units are,
                // so a FontSize of 14 stays 14 dp.
                nativeControl.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)nativeElement.FontSize);
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            setFontSizeAgain();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only a change named after Button.FontProperty reapplies the size; changes to any
            // other property leave the native text size as the base renderer set it.
            if (e.PropertyName == Button.FontProperty.PropertyName)
            {
                setFontSizeAgain();
            }
        }
    }
}

/*
 * Renders Xamarin.Forms Labels on Android and reapplies the element's FontSize to the native text
 * view in density-independent pixels. It does this when an element is attached and after every
 * element property change.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using RalreLia;
using RalreLia.Droid;

[assembly: ExportRenderer(typeof(Label), typeof(RalreLia.Droid.SYMEREXLabelRenderer))]
namespace RalreLia.Droid
{
    public class SYMEREXLabelRenderer : LabelRenderer
    {
        Context context;
        public SYMEREXLabelRenderer(Context _context) : base(_context)
        {
            this.context = _context;
        }
        protected void setFontSizeAgain()
        {
            var nativeControl = Control;
            var nativeElement = Element;

            if (nativeControl != null && nativeElement != null)
            {
                // Dip units ignore the system font-scale setting, so a FontSize of 16 stays 16 dp.
                nativeControl.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)nativeElement.FontSize);
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            setFontSizeAgain();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The size is reapplied on any property change, so a text or color change also resets
            // the native size to FontSize.
            setFontSizeAgain();
        }
    }
}

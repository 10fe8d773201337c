/*
 * Renders an ExtendedSwitch on Android and colours its native switch with the element's on and off
 * colours. OnElementChanged reads the colours into fields once, colours the track for the current
 * state and subscribes OnCheckedChange. After that, each toggle recolours the thumb and track and
 * writes the native state back to the element. Dispose removes the handler.
 */
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using Android.Content;
using RalreLia.Droid.CustomRenderers;
using Xamarin.Forms;
using RalreLia.CustomRenderers;

[assembly: ExportRenderer(typeof(RalreLia.CustomRenderers.ExtendedSwitch), typeof(ExtendedSwitchRendered))]

namespace RalreLia.Droid.CustomRenderers
{
    public class ExtendedSwitchRendered : SwitchRenderer
    {
        private Context context;
        /// <summary>
        /// These are read only when the element first attaches, and nothing here reads them again.
        /// </summary>
        private Android.Graphics.Color colorOn;
        private Android.Graphics.Color colorOff;
        private Android.Graphics.Color colorDisabled;

        public ExtendedSwitchRendered(Context _context) : base(_context)
        {
            context = _context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            // The renderer only sets up on a first attach to a new element. On a re-attach or a
            // detach it returns after the base handling, so the handler is not subscribed a second
            // time.
            if (e.OldElement != null || e.NewElement == null)
            {
                return;
            }

            ExtendedSwitch eSwitch = this.Element as ExtendedSwitch;

            colorOn = eSwitch.SwitchOnColor.ToAndroid();
            colorOff = eSwitch.SwitchOffColor.ToAndroid();
            colorDisabled = eSwitch.SwitchDisabledColor.ToAndroid();

              if (Control != null)
            {
                if (Control.Checked)
                {
                    // SrcAtop paints the colour over the track's visible pixels and keeps the
                    // track's shape.
                    Control.TrackDrawable.SetColorFilter(colorOn, PorterDuff.Mode.SrcAtop);
                }
                else
                {
                    Control.TrackDrawable.SetColorFilter(colorOff, PorterDuff.Mode.SrcAtop);
                }

                // Dispose removes this subscription.
                Control.CheckedChange += OnCheckedChange;
            }

            Element.IsToggled = Control.Checked;
        }

        private void OnCheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
        {
            if (Control.Checked)
            {
                // Multiply scales the thumb's own colours by the tint, so white areas take the
                // full colour and dark areas stay dark. The thumb is tinted only here, after a
                // toggle.
                Control.ThumbDrawable.SetColorFilter(colorOn, PorterDuff.Mode.Multiply);
                Control.TrackDrawable.SetColorFilter(colorOn, PorterDuff.Mode.SrcAtop);
            }
            else
            {
                Control.ThumbDrawable.SetColorFilter(colorOff, PorterDuff.Mode.Multiply);
                Control.TrackDrawable.SetColorFilter(colorOff, PorterDuff.Mode.SrcAtop);
            }
            // This keeps IsToggled in step with the user's native toggle.
            Element.IsToggled = Control.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is removed before the base Dispose releases the control.
            Control.CheckedChange -= OnCheckedChange;
            base.Dispose(disposing);
        }
    }
}

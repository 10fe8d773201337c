/*
 * Underlines the Android TextView behind a Label by setting its UnderlineText paint flag when
 * attached and clearing it when detached. The flag is set again whenever Text or FormattedText
 * changes. It is registered under the group "Wfb" with its class name, so shared code resolves it
 * as "Wfb.UnderlineEffect".
 */
using Android.Graphics;
using Android.Widget;
using System;
using System.ComponentModel;
using RalreLia.Effects;
using RalreLia.Droid.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ResolutionGroupName("Wfb")]
[assembly: ExportEffect(typeof(RalreLia.Droid.Effects.UnderlineEffect), nameof(RalreLia.Droid.Effects.UnderlineEffect))]
namespace RalreLia.Droid.Effects
{
    public class UnderlineEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            SetUnderline(true);
        }

        protected override void OnDetached()
        {
            SetUnderline(false);
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            // Only these two property changes set the underline again. Other properties leave the
            // flag as it is.
            if (args.PropertyName == Label.TextProperty.PropertyName ||
                args.PropertyName == Label.FormattedTextProperty.PropertyName)
            {
                SetUnderline(true);
            }
        }

        private void SetUnderline(bool underlined)
        {
            try
            {
                // When the control is not a TextView, this cast throws. The catch below logs the
                // message, and the label is left unchanged.
                var label = (TextView)Control;

                if (underlined)
                {
                    // A bitwise OR adds the underline bit and keeps the other paint flags.
                    label.PaintFlags |= PaintFlags.UnderlineText;
                }
                else
                {
                    // ANDing with the complement clears only the underline bit.
                    label.PaintFlags &= ~PaintFlags.UnderlineText;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Cannot underline Label. Error: {0}", ex.Message);
            }
        }
    }
}

/*
 * A Frame that on iOS drops padding and shadow and uses a corner radius of 1; other platforms keep
 * Frame's defaults.
 */
namespace RalreLia.CustomRenderers
{
    using Xamarin.Forms;
    public class ShadowFrame : Frame
    {
        public ShadowFrame()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                this.Padding = 0;
                this.HasShadow = false;
                this.CornerRadius = 1f;
            }
        }
    }
}

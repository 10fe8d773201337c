using Xamarin.Forms;
using Rg.Plugins.Popup.Animations;

namespace RalreLia.Helpers
{
    /// <summary>
    /// Popup animation that only fades the content and the background in and out, with no slide or
    /// scale.
    /// </summary>
    internal class UserAnimationBasicFade : FadeAnimation
    {
        public UserAnimationBasicFade()
        {
            DurationIn = DurationOut = 300;
            EasingIn = Easing.CubicOut;
            EasingOut = Easing.CubicIn;
        }
    }
}

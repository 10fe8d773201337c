/*
 * Popup animation that fades the background and slides the content between an offset and its
 * resting position. Preparing hides the page and saves the content's TranslationY. Appearing moves
 * the content to the offset, shows the page and slides it back. Disappearing saves the current
 * position and slides out, and Disposing makes the page visible again and restores the saved
 * position.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Animations.Base;
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;

namespace RalreLia.Helpers
{
    internal class UserAnimationFadeBackground : FadeBackgroundAnimation
    {
        private double _defaultTranslationY;

        public UserAnimationFadeBackground()
        {
            // Both directions last 300 ms, easing cubic-out on entry and cubic-in on exit.
            DurationIn = DurationOut = 300;
            EasingIn = Easing.CubicOut;
            EasingOut = Easing.CubicIn;
        }

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);

            page.IsVisible = false;

            if (content == null)
                return;

            _defaultTranslationY = content.TranslationY;
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);

            page.IsVisible = true;

            if (content == null)
                return;

            content.TranslationY = _defaultTranslationY;
        }

        public override async Task Appearing(View content, PopupPage page)
        {
            var tasks = new List<Task>
            {
                base.Appearing(content, page)
            };

            if (content != null)
            {
                int translationOffset = GetTopOffset(content, page);

                // The content moves to the offset before the page becomes visible below, so the
                // first visible frame already starts at the offset instead of at the resting
                // position.
                content.TranslationY = translationOffset;
                tasks.Add(content.TranslateTo(content.TranslationX, _defaultTranslationY, DurationIn, EasingIn));
            }
            page.IsVisible = true;

            // Finishes only when both the base fade and the slide have completed.
            await Task.WhenAll(tasks);
        }

        public override async Task Disappearing(View content, PopupPage page)
        {
            var tasks = new List<Task>
            {
                base.Disappearing(content, page)
            };

            if (content != null)
            {
                // Re-saved here so Disposing can return the content to where it was before sliding
                // out.
                _defaultTranslationY = content.TranslationY;
                int translationOffset = GetTopOffset(content, page);
                
                tasks.Add(content.TranslateTo(content.TranslationX, translationOffset, DurationOut, EasingOut));
            }

            await Task.WhenAll(tasks);
        }
    }
}

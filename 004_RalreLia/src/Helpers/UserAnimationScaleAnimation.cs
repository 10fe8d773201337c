/*
 * Popup animation built on the plugin's scale animation, with the same slide-from-offset handling
 * as the fade variant. Preparing hides the page and records TranslationY. Appearing places the
 * content at the offset and then shows the page while sliding it back, and Disappearing slides it
 * to the offset. Disposing restores visibility and position. The scale and background effects come
 * from the base calls, which run alongside the slide through Task.WhenAll.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

namespace RalreLia.Helpers
{
    internal class UserAnimationScaleAnimation : ScaleAnimation
    {
        private double _defaultTranslationY;

        public UserAnimationScaleAnimation()
        {
            // Entry takes 400 ms and exit 300 ms. ScaleIn 2.8 and ScaleOut 0.6 are handed to the
            // base animation, both centred, with the background animated too.
            DurationIn = 400;
            DurationOut = 300;
            EasingIn = Easing.SinInOut;
            EasingOut = Easing.SinIn;
            ScaleIn = 2.8;
            ScaleOut = 0.6;
            PositionIn = MoveAnimationOptions.Center;
            PositionOut = MoveAnimationOptions.Center;
            HasBackgroundAnimation = true;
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

                // The offset is applied before the page is shown below, so the content is never
                // visible at its resting place before sliding.
                content.TranslationY = translationOffset;
                tasks.Add(content.TranslateTo(content.TranslationX, _defaultTranslationY, DurationIn, EasingIn));
            }
            page.IsVisible = true;

            // Completes only when both the base scale animation and the slide have finished.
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
                // The current position is saved so Disposing can restore it after the slide out.
                _defaultTranslationY = content.TranslationY;
                int translationOffset = GetTopOffset(content, page);

                tasks.Add(content.TranslateTo(content.TranslationX, translationOffset, DurationOut, EasingOut));
            }

            await Task.WhenAll(tasks);
        }
    }
}

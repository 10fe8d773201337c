// Stand-in for the popup library's animations (see README): what the app's own popup animations
// derive from. Each runs on Xamarin.Forms view animations, so it needs the platform's ticker.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations.Base;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        /// <summary>
        /// The content stays in place: only its scale and fade change.
        /// </summary>
        Center
    }
}

namespace Rg.Plugins.Popup.Animations.Base
{
    /// <summary>
    /// Preparing runs before the popup shows, Appearing while it comes in, Disappearing while it
    /// goes, Disposing after it is gone. content is the page's Content and may be null.
    /// </summary>
    public interface IPopupAnimation
    {
        void Preparing(View content, PopupPage page);

        void Disposing(View content, PopupPage page);

        Task Appearing(View content, PopupPage page);

        Task Disappearing(View content, PopupPage page);
    }

    public abstract class BaseAnimation : IPopupAnimation
    {
        /// <summary>
        /// Milliseconds.
        /// </summary>
        public uint DurationIn { get; set; } = 200;

        public uint DurationOut { get; set; } = 200;

        public Easing EasingIn { get; set; } = Easing.Linear;

        public Easing EasingOut { get; set; } = Easing.Linear;

        public abstract void Preparing(View content, PopupPage page);

        public abstract void Disposing(View content, PopupPage page);

        public abstract Task Appearing(View content, PopupPage page);

        public abstract Task Disappearing(View content, PopupPage page);

        /// <summary>
        /// The vertical translation that puts content, centred on the page, just above its top edge.
        /// </summary>
        protected virtual int GetTopOffset(View content, Page page)
        {
            return -(int)((content.Height + page.Height) / 2);
        }
    }

    /// <summary>
    /// Fades the page's background colour in from transparent and back out. A page left at the
    /// default colour has nothing to fade.
    /// </summary>
    public class FadeBackgroundAnimation : BaseAnimation
    {
        Color _backgroundColor;

        public override void Preparing(View content, PopupPage page)
        {
            _backgroundColor = page.BackgroundColor;
            if (!_backgroundColor.IsDefault)
                page.BackgroundColor = WithAlpha(_backgroundColor, 0);
        }

        public override void Disposing(View content, PopupPage page)
        {
            page.BackgroundColor = _backgroundColor;
        }

        public override Task Appearing(View content, PopupPage page)
        {
            return FadeBackground(page, 0, _backgroundColor.A, DurationIn, EasingIn);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            _backgroundColor = page.BackgroundColor;
            return FadeBackground(page, _backgroundColor.A, 0, DurationOut, EasingOut);
        }

        Task FadeBackground(PopupPage page, double from, double to, uint length, Easing easing)
        {
            if (_backgroundColor.IsDefault)
                return Task.CompletedTask;
            var done = new TaskCompletionSource<bool>();
            var color = _backgroundColor;
            page.Animate("backgroundFade", alpha => page.BackgroundColor = WithAlpha(color, alpha), from, to,
                16, length, easing, (alpha, cancelled) => done.TrySetResult(!cancelled));
            return done.Task;
        }

        static Color WithAlpha(Color color, double alpha)
        {
            return new Color(color.R, color.G, color.B, alpha);
        }
    }
}

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Fades the content in and out, with the background too while HasBackgroundAnimation is set.
    /// </summary>
    public class FadeAnimation : BaseAnimation
    {
        readonly FadeBackgroundAnimation _background = new FadeBackgroundAnimation();
        double _defaultOpacity;

        public bool HasBackgroundAnimation { get; set; } = true;

        public override void Preparing(View content, PopupPage page)
        {
            if (HasBackgroundAnimation)
                _background.Preparing(content, page);
            if (content == null)
                return;
            _defaultOpacity = content.Opacity;
            content.Opacity = 0;
        }

        public override void Disposing(View content, PopupPage page)
        {
            if (HasBackgroundAnimation)
                _background.Disposing(content, page);
            if (content == null)
                return;
            content.Opacity = _defaultOpacity;
        }

        public override Task Appearing(View content, PopupPage page)
        {
            var tasks = new List<Task>();
            if (HasBackgroundAnimation)
            {
                Timed(_background);
                tasks.Add(_background.Appearing(content, page));
            }
            if (content != null)
                tasks.Add(content.FadeTo(_defaultOpacity, DurationIn, EasingIn));
            return Task.WhenAll(tasks);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            var tasks = new List<Task>();
            if (HasBackgroundAnimation)
            {
                Timed(_background);
                tasks.Add(_background.Disappearing(content, page));
            }
            if (content != null)
            {
                _defaultOpacity = content.Opacity;
                tasks.Add(content.FadeTo(0, DurationOut, EasingOut));
            }
            return Task.WhenAll(tasks);
        }

        void Timed(BaseAnimation background)
        {
            background.DurationIn = DurationIn;
            background.DurationOut = DurationOut;
            background.EasingIn = EasingIn;
            background.EasingOut = EasingOut;
        }
    }

    /// <summary>
    /// Scales the content from ScaleIn to its size as it comes in, and to ScaleOut as it goes,
    /// while fading as FadeAnimation does.
    /// </summary>
    public class ScaleAnimation : FadeAnimation
    {
        double _defaultScale;

        public double ScaleIn { get; set; } = 0.8;

        public double ScaleOut { get; set; } = 0.8;

        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Center;

        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Center;

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content == null)
                return;
            _defaultScale = content.Scale;
            content.Scale = ScaleIn;
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);
            if (content == null)
                return;
            content.Scale = _defaultScale;
        }

        public override Task Appearing(View content, PopupPage page)
        {
            var tasks = new List<Task> { base.Appearing(content, page) };
            if (content != null)
                tasks.Add(content.ScaleTo(_defaultScale, DurationIn, EasingIn));
            return Task.WhenAll(tasks);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            var tasks = new List<Task> { base.Disappearing(content, page) };
            if (content != null)
            {
                _defaultScale = content.Scale;
                tasks.Add(content.ScaleTo(ScaleOut, DurationOut, EasingOut));
            }
            return Task.WhenAll(tasks);
        }
    }
}

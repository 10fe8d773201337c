// Stand-in for the popup library's page (see README): a Xamarin.Forms ContentPage shown above the
// current page by PopupNavigation, with only the members the app uses.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Animations.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        /// <summary>
        /// When true, a tap on the background around the content closes the popup.
        /// </summary>
        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        /// <summary>
        /// Run when the popup is pushed or popped with animation; null shows and hides it at once.
        /// </summary>
        public IPopupAnimation Animation { get; set; } = new ScaleAnimation();

        /// <summary>
        /// A tap on the background, as the host reports it: closes the popup when
        /// CloseWhenBackgroundIsClicked allows it.
        /// </summary>
        public async void SendBackgroundClick()
        {
            if (CloseWhenBackgroundIsClicked && PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }

        /// <summary>
        /// A popup does not consume the back key by default, so Popup.SendBackPressed closes it. (A
        /// page's own default would try to pop a modal page instead.)
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        internal void PreparingAnimation()
        {
            Animation?.Preparing(Content, this);
        }

        internal void DisposingAnimation()
        {
            Animation?.Disposing(Content, this);
        }

        internal Task AppearingAnimation()
        {
            return Animation?.Appearing(Content, this) ?? Task.CompletedTask;
        }

        internal Task DisappearingAnimation()
        {
            return Animation?.Disappearing(Content, this) ?? Task.CompletedTask;
        }
    }
}

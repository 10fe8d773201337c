using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RalreLia.Helpers
{
    /// <summary>
    /// Extension methods that extend the navigation interface to only allow the user to go to 
    /// one new page (modal, etc) at a time
    /// </summary>
    public static class NavigationExtensions
    {
        /// <summary>
        /// Extended nav push modal supporting single nav to nav page
        /// </summary>
        public static async Task PushModalAsyncSingle(this INavigation nav, ModalNavigation page, bool animated = true)
        {
            // Modal pushes here are never animated, whatever the animated argument says.
            if (nav.ModalStack.Count == 0)
            {
                await nav.PushModalAsync(page, animated: false);
            }
            else
            {
                var TargetPageType = page.CurrentPage;

                // A push is skipped when the top modal already shows a page of the same type, so a
                // double tap cannot open it twice.
                if ((nav.ModalStack.Last() is ModalNavigation LastTargetPageType)
                        && TargetPageType.GetType().Equals(LastTargetPageType.CurrentPage.GetType()))
                {
                    //do nothing
                }
                else
                {
                    await nav.PushModalAsync(page, animated: false);
                }
            }
        }

        /// <summary>
        /// Extended nav push modal supporting single nav to nav page
        /// </summary>
        public static async Task PushModalAsyncSingle(this INavigation nav, Xamarin.Forms.NavigationPage page, bool animated = true)
        {
            if (nav.ModalStack.Count == 0)
            {
                // Only the first modal push on non-Android platforms honours the animated
                // argument.
                await nav.PushModalAsync(page, animated: (Device.RuntimePlatform == Device.Android) ? false : animated);
            }
            else
            {
                var TargetPageType = page.CurrentPage;

                if ((nav.ModalStack.Last() is Xamarin.Forms.NavigationPage  LastTargetPageType)
                        && TargetPageType.GetType().Equals(LastTargetPageType.CurrentPage.GetType()))
                {
                    //Do Nothing
                }
                else
                {
                    await nav.PushModalAsync(page, animated: false);
                }
            }
        }

        /// <summary>
        /// Skips the push when the top of the stack is already a page of the same type; pushes are
        /// never animated.
        /// </summary>
        public static async Task PushAsyncSingle(this INavigation nav, Xamarin.Forms.Page page, bool animated = true)
        {
            if (nav.NavigationStack.Count == 0
                    || nav.NavigationStack.Last().GetType().Equals(page.GetType()) == false)
            {
                // iOS-only settings are applied before pushing; on other platforms they have no
                // effect.
                page.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetLargeTitleDisplay(LargeTitleDisplayMode.Never);
                page.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
                await nav.PushAsync(page, false);
            }
        }
    }
}

using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace RalreLia.Helpers
{
    public static class PushPopupSYMEREX
    {
        /// <summary>
        /// Pushes the popup unless one of the same type is already on top of the popup stack, so a
        /// second tap does not stack the same dialog twice.
        /// </summary>
        public static async Task PushPopupAsyncSYMEREX(this PopupPage page, bool animate = true)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count > 0 && stack.Last().GetType() == page.GetType())
            {
                return;
            }
            await PopupNavigation.Instance.PushAsync(page, animate);
        }
    }
}

// Stand-in for the popup library's navigation (see README): a real stack of popup pages above the
// app's pages, which the host shows, pops and reads.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        /// <summary>
        /// Open popups, the bottom one first and the top one last.
        /// </summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        sealed class PopupStackNavigation : IPopupNavigation
        {
            readonly List<PopupPage> _stack = new List<PopupPage>();
            readonly Dictionary<PopupPage, Task> _removing = new Dictionary<PopupPage, Task>();

            public IReadOnlyList<PopupPage> PopupStack => _stack.AsReadOnly();

            /// <summary>
            /// Puts the page on top and sends it Appearing; the page below stays where it is, as
            /// a popup only covers it.
            /// </summary>
            public async Task PushAsync(PopupPage page, bool animate = true)
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));
                if (_stack.Contains(page))
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before pushing it again.");

                // Parented to the application so that its resources and page events reach it.
                if (page.Parent == null)
                    page.Parent = Application.Current;

                // The platform adds the page on the UI loop's next turn, so what the caller does
                // right after pushing (closing the popup that pushed this one) happens first.
                await Task.Yield();
                _stack.Add(page);
                if (animate)
                    page.PreparingAnimation();
                page.SendAppearing();
                if (animate)
                    await page.AppearingAnimation();
            }

            public Task PopAsync(bool animate = true)
            {
                if (_stack.Count == 0)
                    throw new IndexOutOfRangeException("No page in the popup stack.");
                return RemovePageAsync(_stack[_stack.Count - 1], animate);
            }

            /// <summary>
            /// Closes the popups from the top one down.
            /// </summary>
            public async Task PopAllAsync(bool animate = true)
            {
                if (_stack.Count == 0)
                    throw new IndexOutOfRangeException("No page in the popup stack.");
                var pages = new List<PopupPage>(_stack);
                pages.Reverse();
                foreach (var page in pages)
                {
                    if (_stack.Contains(page))
                        await RemovePageAsync(page, animate);
                }
            }

            /// <summary>
            /// Removing a page that is already on its way out waits for that same removal.
            /// </summary>
            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));
                if (_removing.TryGetValue(page, out var pending))
                    return pending;
                if (!_stack.Contains(page))
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already.");

                var removal = RemoveAsync(page, animate);
                if (!removal.IsCompleted)
                    _removing[page] = removal;
                return removal;
            }

            async Task RemoveAsync(PopupPage page, bool animate)
            {
                try
                {
                    if (animate)
                        await page.DisappearingAnimation();
                    // Off the stack before Disappearing runs, so handlers of that event see the
                    // stack without it.
                    _stack.Remove(page);
                    page.SendDisappearing();
                    if (animate)
                        page.DisposingAnimation();
                    if (page.Parent == Application.Current)
                        page.Parent = null;
                }
                finally
                {
                    _removing.Remove(page);
                }
            }
        }
    }
}

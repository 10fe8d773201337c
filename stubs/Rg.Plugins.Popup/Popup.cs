// Stand-in for the popup library's platform entry point (see README): the phone's head forwards
// the hardware back key here first.
using System;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>
        /// With a popup open, the back key goes to the top popup: unless its OnBackButtonPressed
        /// keeps it, the popup closes. Returns true when a popup took the key; otherwise
        /// backPressedHandler runs (the page's own back) and the result is false.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count > 0)
            {
                var top = stack[stack.Count - 1];
                if (!top.SendBackButtonPressed())
                    _ = PopupNavigation.Instance.RemovePageAsync(top);
                return true;
            }

            backPressedHandler?.Invoke();
            return false;
        }
    }
}

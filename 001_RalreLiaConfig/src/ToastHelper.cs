using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.Toasts;

namespace RalreLia.Config
{
    public class ToastHelper
    {
        /// <summary>
        /// Shared by every method, so each toast goes through the one notificator resolved at
        /// construction.
        /// </summary>
        IToastNotificator notificator;

        public ToastHelper()
        {
            // A platform implementation of IToastNotificator must already be registered with
            // DependencyService when the helper is constructed.
            notificator = DependencyService.Get<IToastNotificator>();
        }

        /// <summary>
        /// Duration is in seconds, so the default 3.5 becomes a 3.5-second TimeSpan; the
        /// notificator's bool result is returned unchanged.
        /// </summary>
        public async Task<bool> ShowToast(string sTitle, string sDescription, double toastDuration = 3.5)
        {
            bool tapped = await notificator.Notify(ToastNotificationType.Success, sTitle, sDescription, TimeSpan.FromSeconds(toastDuration));
            return tapped;
        }

        /// <summary>
        /// Same as ShowToast, but with the Error type.
        /// </summary>
        public async Task<bool> ShowToastError(string sTitle, string sDescription, double toastDuration = 3.5)
        {
            bool tapped = await notificator.Notify(ToastNotificationType.Error, sTitle, sDescription, TimeSpan.FromSeconds(toastDuration));
            return tapped;
        }

        public void HideAll()
        {
            notificator.HideAll();
        }
    }
}

// Stand-in for the toast plugin's contract (see README): the host registers the implementation.
using System;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public enum ToastNotificationType
    {
        Success,
        Error
    }

    public interface IToastNotificator
    {
        /// <summary>
        /// Shows a notice for duration; true when the user tapped it.
        /// </summary>
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration);

        /// <summary>
        /// Takes down every notice still shown.
        /// </summary>
        void HideAll();
    }
}

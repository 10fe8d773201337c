// Stand-in host: the phone's toast notifications (IToastNotificator). A toast is printed when it
// shows and stays up for its duration; nobody taps it, so Notify reports false.
using System;
using System.Threading.Tasks;
using Plugin.Toasts;

namespace Phone.Services
{
    public sealed class Toasts : IToastNotificator
    {
        readonly Host host;

        public Toasts(Host host)
        {
            this.host = host;
        }

        public async Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration)
        {
            host.Say("toast (" + type.ToString().ToLowerInvariant() + "): " + (string.IsNullOrEmpty(title) ? description : title + ": " + description));
            using (host.Busy())
            {
                await Task.Delay(duration);
            }

            return false;
        }

        public void HideAll()
        {
        }
    }
}
